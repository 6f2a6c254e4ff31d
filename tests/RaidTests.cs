using System.IO;
using Xunit;

namespace Tests
{
	public class RaidTests
	{
		// A second returning player to lend a helper, then Tester, whose quests always find their raid boss.
		static Play WithRaidPlayers(string args = "")
		{
			var play = new Play().WithServer("--returning Helper CODE2 pass2");
			play.StopServer();
			return play.WithServer("--returning Tester CODE1 pass1 --raid-ratio 100 " + args);
		}

		// Tester clears the first quest with the helper on auto, finds the raid boss, and goes on from the quest's result
		// to the raid list; then enters the raid found with the helper.
		const string ToRaid = Play.Handover + "; tap Footer/quest; wait 3; tap map01_0001; wait 3; tap item_1/quest; wait 3; "
			+ "tap item_0/helper; wait 3; tap questStart; wait 15; tap auto_button; wait 150; tap Next; wait 3; tap NO; wait 15; "
			+ "show; tap item_0/raid; wait 3; tap item_0/helper; wait 3; tap questStart; wait 15";

		[Fact]
		public void ARaidBossFoundAfterAQuestIsFoughtUntilItsHpIsGoneAndTheResultGivesItsRewards()
		{
			using (var play = WithRaidPlayers())
			{
				string output = play.Run(ToRaid + "; show; tap auto_button; wait 200; tap Next; wait 3; show; tap OK; wait 1; tap NO; wait 10; show");
				Assert.Contains("quest_raidSelect/scroll/grid/item_0/raid/raid_name/hp_gauge_bg/hp_num \"23020 / 23020\"", output);
				Assert.Contains("== Loading + RaidMain ==", output);
				Assert.Contains("LoadLevel: RaidResult", output);
				// The one participant dealt all the HP and holds every reward: 500 coins, 20 + 20 AP and a gem.
				Assert.Contains("Collaborator_0/comment \"23020ダメージ\"", output);
				Assert.Contains("ResultSuketto/base/result/nowAP_num \"現在のAP 140 P\"", output);
				Assert.Contains("== Menu", output.Substring(output.LastIndexOf("tap NO")));
				Assert.Contains("\"now_hp\":0", File.ReadAllText(play.Players));
				Assert.DoesNotContain("Exception", output);
			}
		}

		[Fact]
		public void ARaidWhoseTimeRunsOutEndsLostAndShowsTheBossHpLeft()
		{
			using (var play = WithRaidPlayers("--raid-seconds 90"))
			{
				string output = play.Run(ToRaid + "; wait 90; show");
				string result = output.Substring(output.LastIndexOf("> show"));
				Assert.Contains("== Loading + RaidResult ==", result);
				Assert.Contains("Result/damage/hp/maxNum \"23020\"", result);
				Assert.Contains("Result/damage/hp/nowNum \"23020\"", result);
				Assert.Contains("\"battling\":0", File.ReadAllText(play.Players));
				Assert.DoesNotContain("Exception", output);
			}
		}

		[Fact]
		public void ARaidLeftInTheMiddleIsResumedFromTitle()
		{
			using (var play = WithRaidPlayers())
			{
				play.Run(ToRaid + "; tap root_1; wait 12");
				string output = play.Run("wait 8; tap Start; wait 10; show; tap OkButton; wait 20; show");
				Assert.Contains("中断データがあります", output);
				Assert.Contains("LoadLevel: RaidMain", output);
				Assert.Contains("TimeRimit/Label", output.Substring(output.LastIndexOf("> show")));
				Assert.Contains("/raid/battle/comeback/ user=2 cod=0", play.ServerLog);
				Assert.DoesNotContain("Exception", output);
			}
		}
	}
}
