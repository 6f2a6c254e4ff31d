/*
 * Starts the program with no server behind it: the title page shows after eight seconds, and
 * tapping Start ends in the connection-failed dialog.
 */
using Xunit;

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void TheProgramStartsAndShowsTheTitlePage()
		{
			using (var play = new Play())
			{
				string output = play.Run("wait 8; show");
				Assert.Contains("== Title ==", output);
				Assert.Contains("PageParent/Title/Start [button]", output);
				Assert.Contains("\"Version:", output);
				Assert.DoesNotContain("Exception", output);
			}
		}

		[Fact]
		public void StartWithNoServerEndsInTheConnectionFailedDialog()
		{
			using (var play = new Play())
			{
				string output = play.Run("wait 8; tap Start; wait 3; show");
				Assert.Contains("接続に失敗しました", output);
				Assert.DoesNotContain("Exception", output);
			}
		}
	}
}
