using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Tests
{
	/// <summary>A new player's whole tutorial: the Opening, the first quest, the gacha, the quest select, the raid and its result.</summary>
	public class TutorialTests
	{
		/// <summary>The Opening skipped, the name Alice, the second character: the tutorial quest loads.</summary>
		const string Opening = "wait 8; tap Start; wait 15; tap SkipButton; tap SkipOk; wait 10; "
			+ "type NickName/popupName/name/BG/Field Alice; tap NameButton; wait 1; tap NickNameOk; wait 13; "
			+ "tap MycharaIcon02; wait 2; tap MycharaIcon02; wait 2; tap MyCharOk; wait 10; ";

		static string Text(int taps, string wait)
		{
			return string.Concat(Enumerable.Repeat("tap ReplicaButton/button; wait " + wait + "; ", taps));
		}

		/// <summary>The save's tutorialFlag (DpFile's format: a count, then each field's name, its length and its
		/// bytes; a byte array is its length and its bytes).</summary>
		static byte[] Flags(Play play)
		{
			using (var r = new BinaryReader(File.OpenRead(Path.Combine(play.Data, "Save.bin")), Encoding.UTF8))
			{
				int count = r.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					string name = r.ReadString();
					byte[] field = r.ReadBytes(r.ReadInt32());
					if (name == "tutorialFlag")
						return field.Skip(4).ToArray();
				}
			}
			return null;
		}

		/// <summary>From a new player's start to the raid list after the tutorial's second quest, which found the raid boss.</summary>
		static readonly string RaidList = Opening + Play.Battle(420)
			// The draw's reveal, its result's texts; the progress sent, the Menu reloads.
			+ "tap anim; wait 12; " + Text(3, "2")
			// The quest select: the map's area, the top quest, the first helper, the deck's start.
			+ "tap Footer/quest; wait 3; " + Text(3, "2") + "show; " + Text(1, "15")
			// The second quest on auto finds the raid boss; its result goes on to the raid list.
			+ "tap auto_button; wait 90; tap Next; wait 3; tap NO; wait 15; ";

		/// <summary>The raid tutorial in the raid: its texts, a card that fells the boss, the last text; the result's
		/// texts; back to the Menu's raid list.</summary>
		static readonly string RaidTutorial = Text(3, "2") + "tap root_2; wait 10; show; " + Text(1, "15") + "show; " + Text(2, "2")
			+ "tap Next; wait 3; tap OK; wait 1; tap NO; wait 10; ";

		[Fact]
		public void ANewPlayersTutorialRunsThroughTheGachaTheQuestSelectAndTheRaidToTheMenuWithEveryFlagSet()
		{
			// Friend is another player of the server: the helper of the tutorial's second quest and its raid.
			using (var play = new Play().WithServer("--returning Friend CODE2 pass2"))
			{
				string output = play.Run(RaidList + "tap item_0/raid; wait 3; tap item_0/helper; wait 3; tap questStart; wait 15; " + RaidTutorial
					// With the tutorial over, the events are open.
					+ "tap BackButton; wait 2; tap eventButton; wait 3; show");
				Assert.Contains("LoadLevel: gacha", output);
				Assert.Contains("POST /tutorial/tutorial/gacha_main/ user=2 cod=0", play.ServerLog);
				Assert.Contains("TutorialPop/Parent/Text \"早速クエストに出発だ！\"", output);
				Assert.Contains("POST /quest/start/ user=2 cod=0", play.ServerLog);
				Assert.Contains("POST /raid/battle/start/ user=2 cod=0", play.ServerLog);
				string raid = output.Substring(output.IndexOf("LoadLevel: RaidMain"));
				Assert.Contains("TutorialPop/Parent/Text \"おめでとう！\\nレイドボスを撃破したぞ！\"", raid);
				Assert.Contains("LoadLevel: RaidResult", raid);
				Assert.Contains("TutorialPop/Parent/Text \"レイドボスを倒すと\\n報酬をゲットできるぞ！\"", raid);
				Assert.Contains("LoadLevel: Menu", raid.Substring(raid.IndexOf("LoadLevel: RaidResult")));
				string events = output.Substring(output.LastIndexOf("> show"));
				Assert.Contains("MenuParent/quest_eventSelect/", events);
				Assert.DoesNotContain("errorDialog/Text", events);
				Assert.DoesNotContain("Exception", output);

				Assert.Equal(Enumerable.Repeat((byte)1, 10), Flags(play));
				JSONObject alice = new JSONObject(File.ReadAllText(play.Players)).GetField("players").list.Single(p => p.GetField("nickname").str == "Alice");
				Assert.Equal(7, (int)alice.GetField("tutorial_progress").n);
			}
		}

		[Fact]
		public void ARaidTutorialLeftBeforeItsRaidIsTakenUpFromTitleAndRunsToItsEnd()
		{
			using (var play = new Play().WithServer("--returning Friend CODE2 pass2"))
			{
				play.Run(RaidList);
				string output = play.Run("wait 8; tap Start; wait 25; show; " + RaidTutorial);
				Assert.Contains("POST /raid/battle/comeback/ user=2 cod=0", play.ServerLog);
				string raid = output.Substring(output.IndexOf("LoadLevel: RaidMain"));
				Assert.Contains("TutorialPop/Parent/Text \"おめでとう！\\nレイドボスを撃破したぞ！\"", raid);
				Assert.Contains("LoadLevel: Menu", raid.Substring(raid.IndexOf("LoadLevel: RaidResult")));
				Assert.DoesNotContain("errorDialog/Text", output);
				Assert.Equal(Enumerable.Repeat((byte)1, 10), Flags(play));
			}
		}
	}
}
