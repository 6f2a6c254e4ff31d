/*
 * Drives the game with scripted command strings and checks the printed scene dump. It covers the
 * touch effect and the home page tips after a returning player's handover, and the character
 * carousel's swipe threshold during the Opening. Each test has its own disposable Play and also
 * checks that no exception was printed.
 */
using Xunit;

namespace Tests
{
	/// <summary>The first commit's components that the scenes and prefabs hold: the touch effect, the home page's banner
	/// carousel, and the swipe over the Opening's character carousel.</summary>
	public class ComponentTests
	{
		const string Name = "mychara_detail/mychara_name/mychara_name";

		[Fact]
		public void AReturningPlayersHomePageRunsItsBannerCarouselAndATapSparklesUnderTheFinger()
		{
			using (var play = new Play().WithReturningPlayer())
			{
				string output = play.Run(Play.Handover + "; show; tap home_top; wait 6; show");
				// The last menu dump splits the output. Before it, nothing may have emitted
				// particles; after it, the tap's effect and the tips text must both appear.
				int second = output.LastIndexOf("== Menu");
				Assert.True(second > 0, output);
				Assert.DoesNotContain("[emitted", output.Substring(0, second));
				Assert.Contains("touchEff(Clone)/Particle System [emitted 1]", output.Substring(second));
				Assert.Contains("home_top/tips/tips_text", output.Substring(second));
				Assert.DoesNotContain("Exception", output);
			}
		}

		[Fact]
		public void TheCharacterCarouselTurnsOnlyForASwipeOfTenPixelsOrMoreAndTurnsBackTheOtherWay()
		{
			using (var play = new Play().WithServer())
			{
				string output = play.Run("wait 8; tap Start; wait 15; tap SkipButton; tap SkipOk; wait 10; "
					+ "type NickName/popupName/name/BG/Field Alice; tap NameButton; wait 1; tap NickNameOk; wait 13; "
					+ "swipe MycharaIcon01 -9 0; wait 2; show; swipe MycharaIcon01 -100 0; wait 2; show; swipe MycharaIcon01 100 0; wait 2; show");
				// Splitting on the scene header gives a leading chunk plus one piece per show. The
				// check therefore expects four pieces: the -9 pixel swipe keeps the first
				// character, -100 turns to the second, and +100 turns back.
				string[] shows = output.Split(new[] { "Opening ==" }, System.StringSplitOptions.None);
				Assert.True(shows.Length == 4, output);
				Assert.Contains(Name + " \"レオン\"", shows[1]);
				Assert.Contains(Name + " \"ミナ\"", shows[2]);
				Assert.Contains(Name + " \"レオン\"", shows[3]);
				Assert.DoesNotContain("Exception", output);
			}
		}
	}
}
