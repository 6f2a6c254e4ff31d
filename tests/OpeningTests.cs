/*
 * Plays a new player's Opening against a fresh server: the story is skipped or watched, a nickname
 * is entered and the starter character is picked. The server's stored player is then read through
 * Play.Stored to check what was saved. The constants build the command strings. ToOpening starts
 * the game and Skip jumps past the story. Name types into the field, then taps both the name
 * button and the confirmation popup.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
	/// <summary>The Opening after a new player's first start: the story, the name, the starter character, then the tutorial quest.</summary>
	public class OpeningTests
	{
		const string ToOpening = "wait 8; tap Start; wait 15";
		const string Skip = "tap SkipButton; tap SkipOk; wait 10";
		const string Field = "NickName/popupName/name/BG/Field";

		static string Name(string name) { return "type " + Field + " " + name + "; tap NameButton; wait 1; tap NickNameOk; wait 3"; }

		// The server's stored player.
		[Fact]
		public void ANewPlayerSkipsTheStoryNamesThemselvesAndPicksACharacterAndTheTutorialQuestStartsWithThatDeck()
		{
			using (var play = new Play().WithServer())
			{
				// The carousel starts on the first character: a tap on the second turns to it, a second tap picks it.
				string output = play.Run(ToOpening + "; " + Skip + "; " + Name("Alice") + "; wait 10; "
					+ "tap MycharaIcon02; wait 2; show; tap MycharaIcon02; wait 2; tap MyCharOk; wait 10");
				Assert.Contains("mychara_detail/mychara_name/mychara_name \"ミナ\"", output);
				// Checks stop at the scene change, so only the Opening's output is searched for
				// exceptions.
				int change = output.IndexOf("LoadLevel: QuestMain");
				Assert.True(change > 0, output);
				Assert.DoesNotContain("Exception", output.Substring(0, change));

				// The stored player must hold the typed nickname and exactly one character, with
				// chara_id 2 from the second icon. The first deck must use that character's id.
				JSONObject p = play.Stored();
				Assert.Equal("Alice", p.GetField("nickname").str);
				JSONObject mychar = p.GetField("mychars").list.Single();
				Assert.Equal(2, Play.Number(mychar, "chara_id"));
				Assert.Equal(Play.Number(mychar, "id"), Play.Number(p.GetField("decks").list[0], "mychar"));
				// The tutorial quest was started with that deck, with no stamina spent.
				Assert.Equal(1, Play.Number(p, "playing_quest"));
				Assert.Equal(1, Play.Number(p, "playing_deck"));
				Assert.Equal(20, Play.Number(p, "stamina"));
				// Progress is 3 here, against 1 in the tests that stop before a name is accepted.
				Assert.Equal(3, Play.Number(p, "tutorial_progress"));
			}
		}

		[Fact]
		public void ANameTheServerRefusesShowsItsMessageAndBringsTheNamePopupBack()
		{
			using (var play = new Play().WithServer())
			{
				// A sixteen-letter name is refused by the server with CODE 2012. After OK the
				// popup returns, and a shorter second name is accepted, shown and stored.
				string output = play.Run(ToOpening + "; " + Skip + "; " + Name("ABCDEFGHIJKLMNOP") + "; show; tap errorDialog/Ok; wait 2; "
					+ Name("Bob") + "; show");
				Assert.Contains("errorDialog/Text \"CODE:2012\\nそのニックネームは使用できません。\"", output);
				string after = output.Substring(output.IndexOf("tap errorDialog/Ok"));
				Assert.Contains("InputName01/name \"\"Bob\"\"", after);
				Assert.Contains("window00/Label \"　　　　　　キミのような生身の人間では", after);
				Assert.Equal("Bob", play.Stored().GetField("nickname").str);
				Assert.DoesNotContain("Exception", output);
			}
		}

		// ---- the branches the opening rests on ----

		[Fact]
		public void AnEmptyNameLeavesTheNamePopupOpenAndSendsNothing()
		{
			using (var play = new Play().WithServer())
			{
				// The second type command carries no text and clears the field, so the name button
				// is tapped with an empty name. The popup stays, no confirmation or error appears,
				// and progress stays at 1.
				string output = play.Run(ToOpening + "; " + Skip + "; type " + Field + " Alice; type " + Field + "; tap NameButton; wait 1; show");
				string shown = output.Substring(output.LastIndexOf("> show"));
				Assert.Contains("NickName/popupName/NameButton [button]", shown);
				Assert.DoesNotContain("InputName01", shown);
				Assert.DoesNotContain("errorDialog", shown);
				Assert.Equal(1, Play.Number(play.Stored(), "tutorial_progress"));
			}
		}

		[Fact]
		public void TheStoryWatchedToItsEndGoesOnToTheNamePopup()
		{
			using (var play = new Play().WithServer())
			{
				// The first show comes right after arrival and must still offer the skip button.
				// After 25 more seconds the story has ended and the name prompt is shown.
				string output = play.Run(ToOpening + "; show; wait 25; show");
				int first = output.IndexOf("> show"), second = output.LastIndexOf("> show");
				Assert.Contains("2Dobj/SkipButton [button]", output.Substring(first, second - first));
				Assert.Contains("window00/Label \"　　　　　 まずはキミの名前を教えてね！\"", output.Substring(second));
				Assert.Contains("NickName/popupName/NameButton [button]", output.Substring(second));
				Assert.Equal(1, Play.Number(play.Stored(), "tutorial_progress"));
				Assert.DoesNotContain("Exception", output);
			}
		}

		[Fact]
		public void APlayerWhoLeftAfterNamingComesBackToTheCharacterChoice()
		{
			using (var play = new Play().WithServer())
			{
				// The first run stops right after naming. The second start resumes at the
				// character choice on the first character, with no story or name popup.
				play.Run(ToOpening + "; " + Skip + "; " + Name("Alice"));
				string output = play.Run(ToOpening + "; wait 10; show");
				string shown = output.Substring(output.LastIndexOf("> show"));
				Assert.Contains("MycharaIcon01Parent/MycharaIcon01 [button]", shown);
				Assert.Contains("mychara_name/mychara_name \"レオン\"", shown);
				Assert.DoesNotContain("SkipButton", shown);
				Assert.DoesNotContain("NameButton", shown);
				Assert.DoesNotContain("Exception", output);
			}
		}
	}
}
