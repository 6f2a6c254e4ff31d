/*
 * Drives quest battles through the program: losing and continuing for a gem, being refused a
 * continue without gems, giving up, and resuming an interrupted quest from Title, including the
 * first quest resumed from an edited save. Setups change the server's players file or the
 * program's save between runs while the server is stopped. Each Run starts the program afresh on
 * the same data folder, so a later run takes up what an earlier one saved.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	public class QuestTests
	{
		/// <summary>Sets bytes of the save's tutorialFlag (DpFile's format: a count, then each field's name,
		/// its length and its bytes; a byte array is its length and its bytes), as a player who closed the
		/// app during the first quest has them: the opening done (0-2), the rest not (3-9).</summary>
		static void InTheFirstQuest(Play play)
		{
			string path = Path.Combine(play.Data, "Save.bin");
			byte[] data = File.ReadAllBytes(path);
			using (var r = new BinaryReader(new MemoryStream(data), Encoding.UTF8))
			{
				// The field count leads the save; each field is then walked by name and declared
				// length, so unknown fields are stepped over unread.
				int count = r.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					string name = r.ReadString();
					int length = r.ReadInt32();
					// Position here is the first byte of the field's value, after its name and
					// length.
					long at = r.BaseStream.Position;
					// The extra 4 skips the byte array's own Int32 length prefix, so k indexes the
					// flags themselves; the edit goes into the same buffer the reader wraps, which
					// is harmless because the reader only seeks past it.
					if (name == "tutorialFlag")
						for (int k = 3; k < 10; k++)
							data[at + 4 + k] = 0;
					// Jumping by the declared length keeps the walk aligned whatever the field's
					// type.
					r.BaseStream.Position = at + length;
				}
			}
			File.WriteAllBytes(path, data);
		}

		// The quest map's first area, its quest N, the first helper and the deck: the battle loads.
		static string ToQuest(int quest)
		{
			return "; tap Footer/quest; wait 6; tap map01_0001; wait 3; tap item_" + quest + "/quest; wait 3; tap item_0/helper; wait 3; tap questStart; wait 15";
		}

		// The forest's first quest (3), the one open.
		const string ToQuest3 = "; tap Footer/quest; wait 6; tap map01_0002; wait 3; tap item_3/quest; wait 3; tap item_0/helper; wait 3; tap questStart; wait 15";

		// Plays a card a turn until the iron dragon of quest 3's first wave (its defence takes every hit as 1) bites once.
		const string Lose = "; tap root_1; wait 10; tap root_1; wait 10";

		/// <summary>A helper, then Tester, who has cleared quests 1 and 2 and holds GEMS free gems, on the program's handover.</summary>
		static Play Quest3Player(int gems)
		{
			var play = new Play().WithServer("--returning Helper CODE2 pass2");
			play.StopServer();
			play.WithReturningPlayer();
			// The handover run saves the program's login into the data folder, so later runs in
			// these tests start with "wait 8; tap Start" and no handover.
			play.Run(Play.Handover);
			play.StopServer();
			string json = File.ReadAllText(play.Players);
			// Tester was made after Helper, so Tester's record comes later in the file and
			// LastIndexOf finds Tester's fields, not Helper's.
			int tester = json.LastIndexOf("\"cleared_quests\":[]");
			json = json.Substring(0, tester) + "\"cleared_quests\":[1,2]" + json.Substring(tester + "\"cleared_quests\":[]".Length);
			tester = json.LastIndexOf("\"free_ball\":");
			// The regex is anchored at the substring's start, which is exactly Tester's free_ball,
			// so only that one number is rewritten.
			json = json.Substring(0, tester) + Regex.Replace(json.Substring(tester), "^\"free_ball\":\\d+", "\"free_ball\":" + gems);
			File.WriteAllText(play.Players, json);
			return play.WithServer();
		}

		[Fact]
		public void ALostQuestIsContinuedForAGemAndLostAgainIsGivenUpBackToTheMenu()
		{
			// Five gems go in so the continue's held count reads 5 and, after one continue, the
			// stored count falls to 4.
			using (var play = Quest3Player(5))
			{
				string output = play.Run("wait 8; tap Start; wait 15" + ToQuest3 + Lose + "; show; tap Continue/continue/HPMAX; wait 3; show"
					+ Lose + "; tap Continue/continue/Giveup; wait 2; show; tap NormalPop/normalPop/Yes; wait 10; show");
				// The first show follows the first loss, so this slice begins on the continue
				// pop-up with life at 0.
				string lost = output.Substring(output.IndexOf("> show"));
				Assert.Contains("consol/life_PC/lifepoint \"0\"", lost);
				Assert.Contains("PopUpParent/Continue/continue/HPMAX/LabelCount \"所持数:5個\"", lost);
				Assert.Contains("POST /quest/game_continue/ user=2 cod=0", play.ServerLog);
				Assert.Contains("consol/life_PC/lifepoint \"9500\"", output.Substring(output.IndexOf("> tap Continue/continue/HPMAX")));
				string giveUp = output.Substring(output.IndexOf("> tap Continue/continue/Giveup"));
				Assert.Contains("normalPop/Text \"クエスト中に獲得していた\\nアイテムは失われてしまいます。\\nよろしいですか？\"", giveUp);
				Assert.Contains("LoadLevel: Menu", giveUp);
				Assert.Contains("POST /quest/give_up/ user=2 cod=0", play.ServerLog);
				string players = File.ReadAllText(play.Players);
				// Slicing from the last user_id and the last cleared_quests checks Tester's record
				// only.
				Assert.Contains("\"free_ball\":4,", players.Substring(players.LastIndexOf("\"user_id\"")));
				Assert.Contains("\"playing_quest\":0,", players.Substring(players.LastIndexOf("\"cleared_quests\"")));
				Assert.DoesNotContain("Exception", output);
			}
		}

		[Fact]
		public void WithTooFewGemsTheContinueSaysSoAndOpensTheGemShop()
		{
			using (var play = Quest3Player(0))
			{
				// Zero gems: the HPMAX tap must be refused on the program's side, so the server
				// never sees a game_continue.
				string output = play.Run("wait 8; tap Start; wait 15" + ToQuest3 + Lose + "; tap Continue/continue/HPMAX; wait 2; show; tap NormalPop/normalPop/Yes; wait 2; show");
				string refused = output.Substring(output.IndexOf("> tap Continue/continue/HPMAX"));
				Assert.Contains("normalPop/Text \"虹玉が足りません。\\nショップに移動します。\"", refused);
				Assert.Contains("PopUpParent/shop_pop00/shop_pop00/ButtonAge0 [button]", refused.Substring(refused.IndexOf("> tap NormalPop")));
				Assert.DoesNotContain("/quest/game_continue/", play.ServerLog);
				Assert.DoesNotContain("Exception", output);
			}
		}

		[Fact]
		public void AQuestIsGivenUpFromItsMenuAndLeftInTheMiddleIsResumedFromTitleWithTheSameHand()
		{
			using (var play = new Play().WithServer("--returning Helper CODE2 pass2"))
			{
				play.StopServer();
				play.WithReturningPlayer();
				// The run ends mid-battle, right after a card is played and shown, because Run's
				// closing quit leaves the quest unfinished.
				string first = play.Run(Play.Handover + ToQuest(1) + "; tap menu_button; wait 2; show; tap MenuPop/menuPop/Giveup; wait 2; tap NormalPop/normalPop/Yes; wait 10"
					+ ToQuest(1) + "; tap root_1; wait 12; show");
				Assert.Contains("PopUpParent/MenuPop/menuPop/Wave \"STAGE : 1 / 3\"", first);
				Assert.Contains("POST /quest/give_up/ user=2 cod=0", play.ServerLog);
				Assert.Contains("LoadLevel: Menu", first.Substring(first.IndexOf("> tap NormalPop/normalPop/Yes")));
				// The last show holds the hand, life and turn lines that the resumed battle must
				// repeat.
				string left = first.Substring(first.LastIndexOf("> show"));
				// Title finds the interrupted quest and asks to resume; OkButton accepts and
				// QuestMain loads again.
				string output = play.Run("wait 8; tap Start; wait 10; show; tap OkButton; wait 20; show");
				Assert.Contains("中断データがあります。復帰しますか？", output);
				string resumed = output.Substring(output.LastIndexOf("> show"));
				Assert.Contains("== Loading + QuestMain ==", resumed);
				// Every card point, life point and "/ato " line from before leaving must appear
				// unchanged after resuming.
				foreach (string line in left.Split('\n').Where(l => l.Contains("cardpoint_") || l.Contains("lifepoint") || l.Contains("/ato ")))
					Assert.Contains(line, resumed);
				Assert.DoesNotContain("Exception", first + output);
			}
		}

		[Fact]
		public void TheFirstQuestResumedFromTitleIsPlayedToItsClearItsResultAndTheMenu()
		{
			using (var play = new Play().WithReturningPlayer())
			{
				play.Run(Play.Handover);
				// With flags 3 to 9 cleared, the program's Title treats the player as inside the
				// first quest and loads it straight away.
				InTheFirstQuest(play);
				string output = play.Run("wait 8; tap Start; wait 30; show; " + Play.Battle(420));
				Assert.Contains("LoadLevel: QuestMain", output);
				Assert.Contains("TutorialPop/Parent/Text \"下にカードが3枚出てきたね。", output);
				Assert.Contains("LoadLevel: QuestResult", output);
				Assert.Contains("LoadLevel: Menu", output.Substring(output.IndexOf("LoadLevel: QuestResult")));
				// user=1 because this server holds Tester alone.
				Assert.Contains("/tutorial/tutorial/quest_result/ user=1 cod=0", play.ServerLog);
				string players = File.ReadAllText(play.Players);
				Assert.Contains("\"cleared_quests\":[1]", players);
				Assert.Contains("\"playing_quest\":0", players);
				Assert.DoesNotContain("Exception", output.Substring(0, output.IndexOf("LoadLevel: Menu")));
			}
		}
	}
}
