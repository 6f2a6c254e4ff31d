using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	/// <summary>The quest tab (MenuQuest): the map, a quest, a helper and a deck, the card box gate, and the events.</summary>
	public class QuestSelectTests
	{
		const string ToQuestMap = "; tap quest; wait 3";
		const string ToEventList = ToQuestMap + "; tap eventButton; wait 3";

		/// <summary>A server with two players who have played the tutorial: Friend (user 1), who can help, and Tester
		/// (user 2), the returning player the program takes up.</summary>
		static Play TwoPlayers()
		{
			Play play = new Play().WithServer("--returning Friend CODE2 pass2");
			play.StopServer();
			return play.WithReturningPlayer();
		}

		/// <summary>Where the saved record of a player lies in the server's players file: an object of its
		/// "players" array.</summary>
		static void Record(string json, string nickname, out int start, out int end)
		{
			int depth = 0;
			bool quoted = false;
			start = end = -1;
			for (int i = 0; i < json.Length; i++)
			{
				char ch = json[i];
				if (quoted)
				{
					if (ch == '\\') i++;
					else if (ch == '"') quoted = false;
					continue;
				}
				if (ch == '"') quoted = true;
				else if (ch == '{' || ch == '[')
				{
					if (++depth == 3) start = i;
				}
				else if ((ch == '}' || ch == ']') && depth-- == 3 && json.Substring(start, i - start).Contains("\"nickname\":\"" + nickname + "\""))
				{
					end = i + 1;
					return;
				}
			}
		}

		static string Player(Play play, string nickname)
		{
			string json = File.ReadAllText(play.Players);
			int start, end;
			Record(json, nickname, out start, out end);
			return json.Substring(start, end - start);
		}

		/// <summary>How many of item 1 (覚醒の結晶) Tester holds.</summary>
		static int Crystals(Play play)
		{
			Match m = Regex.Match(Player(play, "Tester"), "\\{\"item_id\":1,\"count\":(\\d+)\\}");
			return m.Success ? int.Parse(m.Groups[1].Value) : 0;
		}

		/// <summary>Changes the saved state of one player while the server is stopped.</summary>
		static void EditPlayer(Play play, string nickname, string pattern, string replacement)
		{
			play.EditPlayers(json =>
			{
				int start, end;
				Record(json, nickname, out start, out end);
				return json.Substring(0, start) + new Regex(pattern).Replace(json.Substring(start, end - start), replacement, 1) + json.Substring(end);
			});
		}

		[Fact]
		public void AReturningPlayerPicksAQuestAHelperAndADeckWinsItAndFindsItClearedAndTheNextOpen()
		{
			using (Play play = TwoPlayers())
			{
				string output = play.Run(Play.Handover + ToQuestMap + "; show; tap map01_0001; wait 2; show; tap item_1/quest; wait 2; show"
					+ "; tap item_0/helper; wait 2; show; tap questStart; wait 10; " + Play.Battle(300) + "tap Next; wait 3; tap NO; wait 15"
					+ "; tap map01_0001; wait 2; show");
				string before = output.Substring(0, output.IndexOf("LoadLevel: QuestMain"));
				// The map shows the first area only, where quest 1 is the one open.
				Assert.Contains("quest_top/map_01/ScrollView/ScrollObj/map01_0001 [button]", before);
				Assert.Contains("quest_questSelect/scroll/grid/item_1/quest/name \"はじめての戦い\"", before);
				Assert.DoesNotContain("grid/item_2/quest", before);
				// The helpers are the server's other players.
				Assert.Contains("quest_sukettoSelect/Scroll View/grid/item_0/helper/name \"Friend\"", before);
				Assert.Contains("quest_deckSelect/helper/name \"Friend\"", before);
				Assert.Contains("POST /quest/start/ user=2 cod=0", play.ServerLog);
				// Won, its result, and back on the map: quest 1 cleared, quest 2 open.
				string after = output.Substring(output.IndexOf("LoadLevel: QuestResult"));
				Assert.Contains("LoadLevel: Menu", after);
				Assert.Contains("quest_questSelect/scroll/grid/item_1/quest/clear \"CLEAR\"", after);
				Assert.Contains("quest_questSelect/scroll/grid/item_2/quest/name \"草原の奥\"", after);
				Assert.Contains("\"cleared_quests\":[1]", Player(play, "Tester"));
				Assert.DoesNotContain("Exception", Play.After(output, "tap quest"));
			}
		}

		[Fact]
		public void WithTheCardBoxFullTheQuestTabShowsTheCardBoxPopUpInsteadOfTheMap()
		{
			using (Play play = TwoPlayers())
			{
				EditPlayer(play, "Tester", "\"max_card\":100", "\"max_card\":1");
				string output = play.Run(Play.Handover + ToQuestMap + "; show");
				string map = Play.After(output, "tap quest");
				Assert.Contains("PopUpParent/PopUpCardMax(Clone)/popupBody/CardEdit [button]", map);
				Assert.Contains("PopUpParent/PopUpCardMax(Clone)/popupBody/Extension [button]", map);
				Assert.DoesNotContain("quest_top/", map);
				Assert.DoesNotContain("/quest/info/", play.ServerLog);
			}
		}

		[Fact]
		public void WithTheGrasslandsQuestsClearedTheMapShowsThemClearedAndTheForestsFirstQuestOpenAndItStarts()
		{
			using (Play play = TwoPlayers())
			{
				EditPlayer(play, "Tester", "\"cleared_quests\":\\[\\]", "\"cleared_quests\":[1,2]");
				string output = play.Run(Play.Handover + ToQuestMap + "; tap map01_0001; wait 2; show; tap BackButton; wait 2; tap map01_0002; wait 2; show"
					+ "; tap item_3/quest; wait 2; tap item_0/helper; wait 2; tap questStart; wait 10");
				string grasslands = Play.Shown(output, 1);
				Assert.Contains("grid/item_1/quest/clear \"CLEAR\"", grasslands);
				Assert.Contains("grid/item_2/quest/clear \"CLEAR\"", grasslands);
				// In the forest only its first quest shows, open and not cleared, and it starts.
				string forest = Play.Shown(output, 2);
				Assert.Contains("quest_questSelect/scroll/grid/item_3/quest/name \"森の入口\"", forest);
				Assert.DoesNotContain("item_3/quest/clear", forest);
				Assert.DoesNotContain("grid/item_4/", forest);
				Assert.Contains("POST /quest/start/ user=2 cod=0", play.ServerLog);
				Assert.Contains("LoadLevel: QuestMain", Play.After(output, "tap questStart"));
			}
		}

		[Fact]
		public void AGoblinsDropIsShownOnTheQuestsResultAndHeldByThePlayer()
		{
			using (Play play = TwoPlayers())
			{
				EditPlayer(play, "Tester", "\"cleared_quests\":\\[\\]", "\"cleared_quests\":[1]");
				play.StopServer();
				play.WithServer("--raid-ratio 0");
				int crystals = Crystals(play);
				string output = play.Run(Play.Handover + ToQuestMap + "; tap map01_0001; wait 2; tap item_2/quest; wait 2; tap item_0/helper; wait 2; tap questStart; wait 10; "
					+ Play.Battle(300) + "show");
				// Quest 2's last stage has a goblin, whose drop table gives a 覚醒の結晶 every time: the result shows it first.
				Assert.Contains("ResultParent/Result/getItem/Item/0/num \"×1\"", Play.After(output, "show"));
				Assert.Equal(crystals + 1, Crystals(play));
			}
		}

		[Fact]
		public void AnEventQuestIsWonAndItsPointsAppearInTheEventsRanking()
		{
			using (Play play = TwoPlayers())
			{
				EditPlayer(play, "Friend", "\"events\":\\[\\]", "\"events\":[{\"event_id\":2,\"point\":40,\"reward_claimed\":0}]");
				string output = play.Run(Play.Handover + ToEventList + "; tap item_2/Banner; wait 3; tap item_2/quest; wait 2; tap item_0/helper; wait 2"
					+ "; tap questStart; wait 10; " + Play.Battle(180) + "tap Next; wait 3; show; tap NO; wait 15"
					+ "; tap eventButton; wait 3; show; tap item_2/Banner; wait 3; tap ButtonRanking; wait 3; show");
				Assert.Contains("POST /event_quest/event_quest/start/2 user=2 cod=0", play.ServerLog);
				Assert.Contains("POST /event_quest/event_quest/result/2 user=2 cod=0", play.ServerLog);
				// The result shows the quest's rank exp (20) and its seven slimes' (20 each), then the Menu.
				string result = output.Substring(output.IndexOf("LoadLevel: QuestResult"));
				Assert.Contains("ResultParent/Result/exp/num \"160\"", result);
				Assert.Contains("LoadLevel: Menu", result);
				// Only the running event is on the list; the ended one holds nothing for this player.
				string back = Play.After(output, "tap eventButton");
				Assert.Contains("quest_eventSelect/scroll/grid/item_2/Banner [button]", back);
				Assert.DoesNotContain("grid/item_3/", back);
				// The quest is cleared, and its rank exp (20) times the event's magnification (1) are Tester's points,
				// second to Friend's.
				Assert.Contains("quest_limitedEvent/scroll/grid/item_2/quest/clear \"CLEAR\"", back);
				Assert.Contains("quest_limitedEvent/point/Label \"20\"", back);
				Assert.Contains("quest_limitedEvent/ranking/Label \"2位\"", back);
				Assert.Contains("Scroll View/grid/item_1/bar_follow00/name \"Friend\"", back);
				Assert.Contains("item_1/rank_other/point \"40Pt\"", back);
				Assert.Contains("Scroll View/grid/item_2/bar_follow00/name \"Tester\"", back);
				Assert.Contains("item_2/rank_other/ranking \"2位\"", back);
				Assert.Contains("item_2/rank_other/point \"20Pt\"", back);
				// The quest's point (5) was spent from the stamina, and it is no longer being played.
				string tester = Player(play, "Tester");
				Assert.Contains("\"stamina\":15,", tester);
				Assert.Contains("\"cleared_event_quests\":[2],\"playing_event_quest\":0", tester);
				Assert.DoesNotContain("Exception", Play.After(output, "tap eventButton"));
			}
		}

		[Fact]
		public void AnEndedEventsRankingRewardIsClaimedOnce()
		{
			using (Play play = TwoPlayers())
			{
				EditPlayer(play, "Tester", "\"events\":\\[\\]", "\"events\":[{\"event_id\":3,\"point\":30,\"reward_claimed\":0}]");
				int crystals = Crystals(play);
				string output = play.Run(Play.Handover + ToEventList + "; tap item_3/Banner; wait 3; show; tap Button_64_00; wait 3; show"
					+ "; tap ButtonGetRankingReward; wait 2; show; tap errorDialog/Ok; wait 2; tap ButtonClose; wait 2; tap ButtonRanking; wait 3; show");
				Assert.Contains("quest_limitedEvent/end/ranking \"1位\"", output);
				Assert.Contains("quest_event_ranking/Parent/ButtonGetRankingReward [button]", output);
				Assert.Contains("ランキング報酬\\n覚醒の結晶 3個\\nをプレゼントボックスに送りました。", output);
				Assert.Contains("\"events\":[{\"event_id\":3,\"point\":30,\"reward_claimed\":1}]", Player(play, "Tester"));
				// The reward can't be claimed again: the ranking opens without its button, and one reward of 3 came.
				string again = output.Substring(output.LastIndexOf("> show"));
				Assert.Contains("quest_event_ranking/Parent/ButtonClose [button]", again);
				Assert.DoesNotContain("ButtonGetRankingReward", again);
				Assert.Single(Regex.Matches(play.ServerLog, "rank_reward_get"));
				Assert.Equal(crystals + 3, Crystals(play));
			}
		}

		[Fact]
		public void AnEventsRewardPopUpListsItsOwnPointRewardsAndRankBands()
		{
			using (Play play = TwoPlayers())
			{
				EditPlayer(play, "Tester", "\"events\":\\[\\]", "\"events\":[{\"event_id\":3,\"point\":30,\"reward_claimed\":0}]");
				string output = play.Run(Play.Handover + ToEventList + "; tap item_2/Banner; wait 3; tap quest_limitedEvent/ButtonReward; wait 2; show"
					+ "; tap quest_event_reward/Parent/ButtonRanking; wait 2; show; tap ButtonClose; wait 2; tap BackButton; wait 3"
					+ "; tap item_3/Banner; wait 3; tap quest_limitedEvent/ButtonReward; wait 2; show");
				// Event 2's point tab: its point rewards by rising points, and the next one to reach.
				string points = Play.Shown(output, 1);
				Assert.Contains("grid/item_5/name \"虹玉\"", points);
				Assert.Contains("grid/item_5/comment \"10\"", points);
				Assert.Contains("grid/item_5/point \"収穫ポイント           50 Pt\"", points);
				Assert.Contains("grid/item_6/name \"覚醒の宝珠\"", points);
				Assert.Contains("point_name/point_name \"あと50 Ptで\\n虹玉 獲得\"", points);
				Assert.DoesNotContain("位入賞", points);
				// Its ranking tab: its rank bands.
				string ranks = Play.Shown(output, 2);
				Assert.Contains("grid/item_2/name \"覚醒の結晶\"", ranks);
				Assert.Contains("grid/item_2/point \"1 ～ 10 位入賞\"", ranks);
				Assert.Contains("grid/item_7/point \"11 ～ 50 位入賞\"", ranks);
				Assert.DoesNotContain(" Pt\"", ranks);
				// Event 3's point tab lists its own reward only.
				string other = Play.Shown(output, 3);
				Assert.Contains("grid/item_8/name \"コイン\"", other);
				Assert.Contains("grid/item_8/point \"収穫ポイント           30 Pt\"", other);
				Assert.DoesNotContain("grid/item_5/", other);
				Assert.DoesNotContain("Exception", Play.After(output, "tap item_2/Banner"));
			}
		}
	}
}
