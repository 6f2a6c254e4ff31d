using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	/// <summary>The header's present box and mission list: missions cleared by play, their rewards sent to the present
	/// box, and presents received one at a time or a page at once.</summary>
	public class PresentTests
	{
		const string Bonuses = "; tap LoginBonus; wait 1; tap OkButton; wait 3; tap CalendarBonus; wait 1; tap OkButton; wait 3";
		const string Grid = "Parent/Scroll View/grid/";
		// The mission list opens after the mission tutorial's notice, the first time.
		const string Missions = "; tap mission_but; wait 3; tap menu_tutorial/Parent/ButtonClose; wait 3";

		static string Mission(int id, int count, int end, int got)
		{
			return "{\"mission_id\":" + id + ",\"count\":" + count + ",\"end_flag\":" + end + ",\"item_get_flag\":" + got + ",\"update_at\":\"2020-01-01 00:00:00\"}";
		}

		[Fact]
		public void AGemTenDrawClearsTwoMissionsWhoseBannersShowAndWhoseRewardsGoToThePresentBox()
		{
			using (var play = new Play().WithReturningPlayer())
			{
				string output = play.Run(Play.Handover + Bonuses
					// The box is empty: receiving all asks nothing and sends nothing.
					+ "; tap presentbox_but; wait 3; show; tap ButtonAllReceive; wait 1; show; tap ButtonClose; wait 3"
					+ "; tap Footer/gacha; wait 4; tap nijidamaGacha/TenButton; wait 1; tap pop/OkButton; wait 25; tap anim; wait 1; show; wait 2; show"
					+ Missions + "; show; tap item_1/Receive; wait 2; show; tap OkButton; wait 3; show; tap item_8/Receive; wait 2; tap OkButton; wait 3"
					+ "; tap ChangeComplete; wait 1; show; tap Close; wait 2; tap presentbox_but; wait 3; show");
				Assert.DoesNotContain("Exception", output);

				string empty = Play.Shown(output, 1);
				Assert.Contains("presentbox/Parent/ListItem/comment/PresentCount/present_num \"0\"", empty);
				Assert.Contains("presentbox/Parent/page/pageMax \"0\"", empty);
				Assert.DoesNotContain("presentbox_pop00", Play.Shown(output, 2));
				Assert.DoesNotContain("/item/present_box/bulk/", play.ServerLog);

				// The draw clears the gem-gacha mission and the ten-card mission: one banner, then the other.
				Assert.Contains("StrongParent/mission_get/name \"虹玉ガチャを引こう\"", Play.Shown(output, 3));
				Assert.Contains("StrongParent/mission_get/name \"カードを10枚手に入れよう\"", Play.Shown(output, 4));

				// The open tab: the cleared ones to receive first, then the open ones with their progress; the lasting
				// missions (type 3) stay hidden while the beginner ones are not all done.
				string list = Play.Shown(output, 5);
				Assert.Contains(Grid + "item_1/day \"虹玉 5個\"", list);
				Assert.Contains(Grid + "item_1/Receive [button]", list);
				Assert.Contains(Grid + "item_8/Receive [button]", list);
				Assert.Contains(Grid + "item_2/gauge/gauge_num \"0/1\"", list);
				Assert.True(list.IndexOf(Grid + "item_8/") < list.IndexOf(Grid + "item_2/"), list);
				Assert.DoesNotContain(Grid + "item_4/", list);

				Assert.Contains("pop01(Clone)/pop/text \"虹玉 5個をプレゼントBOXに送りました。\"", Play.Shown(output, 6));
				Assert.DoesNotContain(Grid + "item_1/", Play.Shown(output, 7).Substring(Play.Shown(output, 7).IndexOf("mission_list")));
				string finished = Play.Shown(output, 8);
				Assert.Contains(Grid + "item_1/comment \"虹玉ガチャを引こう\"", finished);
				Assert.Contains(Grid + "item_8/comment \"カードを10枚手に入れよう\"", finished);

				string box = Play.Shown(output, 9);
				Assert.Contains("presentbox/Parent/ListItem/comment/PresentCount/present_num \"2\"", box);
				Assert.Contains(Grid + "item_1/name \"虹玉 5個\"", box);
				Assert.Contains(Grid + "item_2/name \"ガチャチケット 1枚\"", box);
				Assert.Contains(Grid + "item_2/comment \"カードを10枚手に入れよう\"", box);

				JSONObject p = play.Stored();
				Assert.Equal(2, p.GetField("presents").list.Count);
				Assert.Equal(new[] { 1, 8 }, p.GetField("missions").list.Where(m => Play.Number(m, "item_get_flag") == 1).Select(m => Play.Number(m, "mission_id")));
			}
		}

		[Fact]
		public void PresentsAreReceivedOneAtATimeOrAPageAtOnceIntoThePlayerAndTheHistoryAndACardOverTheBoxStays()
		{
			using (var play = new Play().WithReturningPlayer())
			{
				// Eleven presents of a gem each, a card that the full card box (10 of 10) has no room for, and, newest, a
				// gem past its date.
				string presents = string.Join(",", Enumerable.Range(1, 13).Select(i => "{\"id\":" + i + ",\"category_id\":" + (i == 12 ? 3 : 1)
					+ ",\"item_id\":" + (i == 12 ? 1 : 0) + ",\"item_cnt\":1,\"text\":\"gift " + i + "\",\"expiration_at\":\"" + (i == 13 ? "2000" : "2099")
					+ "-12-31 23:59:59\",\"received_at\":\"\"}"));
				play.EditPlayers(s => s.Replace("\"presents\":[]", "\"presents\":[" + presents + "]").Replace("\"next_present\":1", "\"next_present\":14").Replace("\"max_card\":100", "\"max_card\":10"));
				string output = play.Run(Play.Handover + Bonuses + "; show; tap presentbox_but; wait 3; show; tap OK; wait 1; tap Right; wait 2; show"
					+ "; tap item_2/ButtonReceive; wait 1; tap YES; wait 2; show; tap OK; wait 3; show"
					+ "; tap Left; wait 2; tap item_12/ButtonReceive; wait 1; tap YES; wait 2; show; tap errorDialog/Ok; wait 3"
					+ "; tap ButtonAllReceive; wait 1; show; tap YES; wait 2; show; tap OK; wait 3; show"
					+ "; tap ButtonLog; wait 2; show; tap ButtonClose; wait 4; show");
				Assert.DoesNotContain("Exception", output);
				// The gems after the day's bonuses.
				int gems = int.Parse(Regex.Match(Play.Shown(output, 1), "header_bg/nijidama_num \"(\\d+)\"").Groups[1].Value);

				string first = Play.Shown(output, 2);
				// The present past its date has left the box, which says so once.
				Assert.Contains("presentbox_pop01/Parent/text \"使用期限の過ぎたプレゼントを\\n1件削除しました。\"", first);
				Assert.DoesNotContain(Grid + "item_13/", first);
				Assert.Contains("PresentCount/present_num \"12\"", first);
				Assert.Contains("presentbox/Parent/page/pageMax \"2\"", first);
				Assert.Contains("presentbox/Parent/Right [button]", first);
				Assert.Contains(Grid + "item_12/name \"カード 1枚\"", first);
				Assert.Contains(Grid + "item_3/name \"虹玉 1個\"", first);
				Assert.DoesNotContain(Grid + "item_2/", first);
				string second = Play.Shown(output, 3);
				Assert.Contains("presentbox/Parent/page/page \"2\"", second);
				Assert.Contains(Grid + "item_1/comment \"gift 1\"", second);

				// One: asked, received, and the page reloaded without it.
				Assert.Contains("presentbox_pop01/Parent/text \"虹玉 1個を受け取りました。\"", Play.Shown(output, 4));
				string afterOne = Play.Shown(output, 5);
				Assert.Contains("PresentCount/present_num \"11\"", afterOne);
				Assert.DoesNotContain(Grid + "item_2/", afterOne);
				// The card does not fit: the server's refusal is shown and the card stays.
				Assert.Contains("errorDialog/Text \"CODE:6100\\nカードBOXがいっぱいです。\"", Play.Shown(output, 6));

				// All of page 1: nine gems received, the card counted as not received.
				Assert.Contains("presentbox_pop00/Parent/text \"表示中のページのアイテムを\\nまとめて受け取りますか？\"", Play.Shown(output, 7));
				Assert.Contains("presentbox_pop01/Parent/text \"アイテムを9件\\n受け取りました。\\n1件のアイテムが\\n受け取れませんでした。\"", Play.Shown(output, 8));
				string afterAll = Play.Shown(output, 9);
				Assert.Contains("PresentCount/present_num \"2\"", afterAll);
				Assert.Contains(Grid + "item_12/", afterAll);
				Assert.Contains(Grid + "item_1/", afterAll);

				string log = Play.Shown(output, 10);
				Assert.Contains("LogItem/comment/PresentCount/present_num \"10\"", log);
				Assert.Contains(Grid + "item_2/comment \"gift 2\"", log);
				Assert.DoesNotContain("ButtonReceive", log);
				// Closing after receiving reloads the header: ten gems more.
				Assert.Contains("header_bg/nijidama_num \"" + (gems + 10) + "\"", Play.Shown(output, 11));

				JSONObject p = play.Stored();
				Assert.Equal(gems + 10, Play.Number(p, "free_ball"));
				Assert.Equal(10, p.GetField("cards").list.Count);
				Assert.Equal(new[] { 12, 1 }, p.GetField("presents").list.Select(x => Play.Number(x, "id")).OrderByDescending(x => x));
				Assert.Equal(10, p.GetField("present_log").list.Count);
			}
		}

		[Fact]
		public void OnceTheBeginnerMissionsAreDoneALoginClearsALastingTierItsNextTierCountsOnAndShowsOnlyAfterTheReward()
		{
			using (var play = new Play().WithReturningPlayer())
			{
				// The beginner missions done and rewarded; four days of the five-day login mission.
				string missions = string.Join(",", Mission(1, 1, 1, 1), Mission(2, 1, 1, 1), Mission(3, 1, 1, 1), Mission(4, 4, 0, 0));
				play.EditPlayers(s => s.Replace("\"missions\":[]", "\"missions\":[" + missions + "]"));
				string start = Play.Handover.Substring(0, Play.Handover.LastIndexOf("; wait 15"));
				string output = play.Run(start + string.Concat(Enumerable.Repeat("; wait 0.5; show", 30)) + Bonuses
					+ Missions + "; show; tap item_4/Receive; wait 2; tap OkButton; wait 3; show");
				Assert.DoesNotContain("Exception", output);
				// The day's first login counts: the fifth day clears mission 4, and its banner shows (lasting missions
				// announce once the beginner ones are done).
				Assert.Contains("StrongParent/mission_get/name \"5日ログインしよう\"", output);
				Assert.Contains("/mission/mission/mission_update/ user=1 cod=0", play.ServerLog);

				string list = Play.Shown(output, 31);
				Assert.Contains(Grid + "item_4/Receive [button]", list);
				Assert.Contains(Grid + "item_5/gauge/gauge_num \"0/5\"", list);
				Assert.Contains(Grid + "item_6/gauge/gauge_num \"0/3\"", list);
				// The ten-day tier waits on the five-day tier's reward.
				Assert.DoesNotContain(Grid + "item_7/", list);
				string after = Play.Shown(output, 32);
				Assert.DoesNotContain(Grid + "item_4/", after.Substring(after.IndexOf("mission_list")));
				// The same login went on to the next tier of the category.
				Assert.Contains(Grid + "item_7/gauge/gauge_num \"1/10\"", after);

				JSONObject p = play.Stored();
				JSONObject four = p.GetField("missions").list.First(m => Play.Number(m, "mission_id") == 4);
				Assert.Equal(5, Play.Number(four, "count"));
				Assert.Equal(1, Play.Number(four, "item_get_flag"));
				Assert.Equal(1, p.GetField("presents").list.Count);
			}
		}
	}
}
