/*
 * Checks the paths out of Title. A new player is registered and sent to the Opening. A returning
 * player reaches the menu with the server's values and text from the downloaded master tables. A
 * save whose user the server no longer has ends in the error dialog and a return to Title.
 */
using System.IO;
using Xunit;

namespace Tests
{
	public class LoginTests
	{
		[Fact]
		public void ANewPlayerIsRegisteredAndReachesTheOpening()
		{
			using (var play = new Play().WithServer())
			{
				string output = play.Run("wait 8; tap Start; wait 15");
				Assert.Contains("LoadLevel: Opening", output);
				Assert.Contains("\"user_id\":1", File.ReadAllText(play.Players));
			}
		}

		[Fact]
		public void AReturningPlayerReachesTheMenuHomeWithTheServersValuesAndTheMasterTables()
		{
			using (var play = new Play().WithReturningPlayer())
			{
				string output = play.Run(Play.Handover + "; show");
				Assert.Contains("== Menu", output);
				Assert.Contains("header_bg/user_name \"Tester\"", output);
				Assert.Contains("header_bg/stamina_text/stamina_num \"20/20\"", output);
				// The home page's card text comes from the downloaded CARD_DATA table.
				Assert.Contains("home_top/flag/card_name \"雷の魔導士\"", output);
				Assert.DoesNotContain("Exception", output);
			}
		}

		[Fact]
		public void ASaveWhoseUserTheServerDoesNotKnowEndsInTheErrorDialogAndTitle()
		{
			using (var play = new Play().WithServer())
			{
				play.Run("wait 8; tap Start; wait 15");
				// Stopping the server, deleting its players file and starting it again keeps the
				// game's local save while the server forgets user 1.
				play.StopServer();
				File.Delete(play.Players);
				play.WithServer();
				string output = play.Run("wait 8; tap Start; wait 5; show; tap errorDialog/Ok; wait 5");
				Assert.Contains("ErrorDialog(Clone)/errorDialog/Text \"ユーザー情報が見つかりません。", output);
				Assert.Contains("LoadLevel: Title", output.Substring(output.IndexOf("tap errorDialog/Ok")));
				Assert.DoesNotContain("Exception", output);
			}
		}
	}
}
