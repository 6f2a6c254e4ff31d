/*
 * Drives the game client through scripts of taps, waits and screen dumps, starting from a
 * returning player after the handover, and checks the gacha tab's labels in the printed output. It
 * then checks the server's stored player file for gems, cards and used campaign prices. Each test
 * cuts the output at a marker such as "> show" or "> tap anim" so that an assertion only looks at
 * the screens after that step.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	/// <summary>The gacha tab: draws with gems, friend points or a ticket, the reveal in the gacha scene and the result page.</summary>
	public class GachaTests
	{
		/// <summary>
		/// Appended after Play.Handover: it opens the gacha tab from the footer and gives it four
		/// seconds to load.
		/// </summary>
		const string GachaTab = "; tap Footer/gacha; wait 4";
		/// <summary>
		/// Path prefix of the gem gacha's controls as they appear in a show dump.
		/// </summary>
		const string GemPage = "MenuParent/gacha_top/reaGachaPage/scroll/scrollItem/nijidamaGacha/";

		/// <summary>
		/// The paid and free gems are summed because a draw may take from either kind.
		/// </summary>
		static int Gems(JSONObject p) { return Play.Number(p, "comp_ball") + Play.Number(p, "free_ball"); }

		[Fact]
		public void AGemTenDrawFromTheGachaTabTakesTheCampaignPriceAndEndsOnTheResultPageWithElevenNewCards()
		{
			using (var play = new Play().WithReturningPlayer())
			{
				string output = play.Run(Play.Handover + GachaTab + "; show; tap nijidamaGacha/TenButton; wait 1; show; "
					+ "tap pop/OkButton; wait 25; tap anim; wait 12; show");
				// The first ten-draw is at its campaign price: the full price struck out.
				Assert.Contains(GemPage + "TenButton/LabelItemCount \"虹玉[s]50[/s][FF0000]45[FFFFFF]個\"", output);
				// Captures the gems held as shown on the confirmation popup before the draw, so
				// later checks can subtract the 45 spent.
				Match confirm = Regex.Match(output, "pop00\\(Clone\\)/pop/text \"虹玉を45個消費して.*所持虹玉\\[FF0000\\](\\d+)\"");
				Assert.True(confirm.Success, output);
				int before = int.Parse(confirm.Groups[1].Value);
				Assert.Contains("LoadLevel: gacha", output);
				// The reveal turns the eleven cards over in turn, each with its voice.
				Assert.Equal(11, Regex.Matches(output, "<color=red>c_\\d+</color>").Count);

				string result = Play.After(output, "show");
				// Keeps only the text from the last "== " heading on, which is the last screen
				// dumped.
				result = result.Substring(result.LastIndexOf("== "));
				// Eleven result icons, 00 through 10, each with a rarity star.
				for (int i = 0; i <= 10; i++)
					Assert.Contains(string.Format("gacha_nijidamaResult/cardIcon/Icon_card{0:D2}/Label \"[FFFF00]★", i), result);
				Assert.Contains("header_bg/nijidama_num \"" + (before - 45) + "\"", result);
				// The campaign price is used up: the next ten-draw is at the full price.
				Assert.Contains("gacha_nijidamaResult/TenButton/LabelItemCount \"虹玉50個\"", result);
				Assert.DoesNotContain("Exception", output);

				JSONObject p = play.Stored();
				Assert.Equal(before - 45, Gems(p));
				// The returning player's ten cards plus the eleven just drawn.
				Assert.Equal(10 + 11, p.GetField("cards").list.Count);
				Assert.Contains(8, p.GetField("gacha_limited").list.Select(j => (int)j.n));
			}
		}

		[Fact]
		public void ADrawWithTooFewGemsShowsTheGamesMessageAndItsOkOpensTheGemShopWithNothingDrawn()
		{
			using (var play = new Play().WithReturningPlayer())
			{
				// The server is stopped while its players file is edited, so that it reads
				// free_ball 3 when it starts again.
				play.StopServer();
				string players = File.ReadAllText(play.Players);
				players = Regex.Replace(players, "\"free_ball\":\\d+", "\"free_ball\":3");
				File.WriteAllText(play.Players, players);
				play.WithServer();
				string output = play.Run(Play.Handover + GachaTab + "; tap nijidamaGacha/TenButton; wait 1; tap pop/OkButton; wait 1; show; tap pop/OkButton; wait 3; show");
				string shortOf = Play.After(output, "show");
				Assert.Contains("pop00(Clone)/pop/text \"虹玉が足りません。\\nショップに移動します。\"", shortOf);
				// Dropping the first character skips the current "> show", so the search finds the
				// next one.
				string shop = Play.After(shortOf.Substring(1), "show");
				Assert.Contains("IStore: Create(callback_ShopConnect)", shortOf);
				Assert.Contains("shop_pop00/shop_pop00/ButtonAge0 [button]", shop);
				Assert.DoesNotContain("LoadLevel: gacha", output);
				Assert.DoesNotContain("Exception", output);
				// The card count is unchanged, so the refused draw added nothing.
				Assert.Equal(10, play.Stored().GetField("cards").list.Count);
			}
		}

		[Fact]
		public void TheRevealOfAFriendPointDrawWaitsAtItsLastCardUntilATapThenShowsThatCardAndTooFewPointsOnlyGiveANotice()
		{
			using (var play = new Play().WithReturningPlayer())
			{
				string output = play.Run(Play.Handover + GachaTab + "; tap header/OtherButton; wait 1; tap apGacha/OneButton; wait 1; "
					+ "tap pop/OkButton; wait 15; show; tap anim; wait 12; show; "
					+ "tap gacha_apResult/OneButton; wait 1; tap pop/OkButton; wait 1; show; tap pop/OkButton; wait 1; show");
				string reveal = Play.After(output, "show");
				// The first dump is taken while the gacha scene is still loading.
				Assert.StartsWith("> show\n== Loading + gacha ==", reveal.Replace("\r", ""));
				// The card turned over plays its voice once, with no further card after it.
				string[] voices = Regex.Matches(output, "<color=red>(c_\\d+)</color>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
				Assert.Single(voices);

				JSONObject p = play.Stored();
				Assert.Equal(0, Play.Number(p, "ap"));
				JSONObject card = p.GetField("cards").list.Last();
				// The voice played is named after the new card's cid, padded to three digits.
				Assert.Equal(voices[0], string.Format("c_{0:D3}", Play.Number(card, "cid")));
				Assert.Contains("LoadLevel: Menu", Play.After(output, "tap anim"));
				string result = Play.After(reveal.Substring(1), "show");
				Assert.Contains("gacha_apResult/detail/card_name \"", result);
				Assert.Contains("gacha_apResult/OneButton/LabelItemCount \"AP200P\"", result);

				// With the campaign price used up, the points fall short: the notice's OK only closes it.
				string notice = Play.After(result.Substring(1), "show");
				Assert.Contains("pop00(Clone)/pop/text \"ポイントが足りません。", notice);
				string closed = Play.After(notice.Substring(1), "show");
				Assert.DoesNotContain("pop00(Clone)", closed);
				Assert.DoesNotContain("IStore", closed);
				// Only the first draw loaded the gacha scene; the refused second draw did not.
				Assert.Equal(1, Regex.Matches(output, "LoadLevel: gacha").Count);
				Assert.DoesNotContain("Exception", output);
			}
		}
	}
}
