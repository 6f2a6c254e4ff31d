/*
 * Drives the shop tab with scripted taps on a returning player whose saved server state is edited
 * before start, then checks the screen text the run prints, the server's request log and the saved
 * players file. Each test builds its player through ReturningPlayer, which rewrites JSON fields
 * with Set; output is often cut at the last "> show" so the assertions see only the final screen.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	/// <summary>The shop tab: gems through the store (which never gets paid here), the age question and a minor's monthly
	/// allowance, stamina recovery and the card box expansion.</summary>
	public class ShopTests
	{
		/// <summary>
		/// Starts with "; " so it chains onto Play.Handover; opens the shop, then its gem list.
		/// </summary>
		const string GemShop = "; tap shop; wait 2; tap itemsNijidama; wait 3";

		/// <summary>A returning player with today's login bonus taken (so the gems stay as set), the server's saved
		/// state changed field by field ("stamina", "5") before the program starts.</summary>
		static Play ReturningPlayer(params string[] fields)
		{
			Play play = new Play().WithReturningPlayer();
			play.EditPlayers(players =>
			{
				// The date goes in with its quotes because Set inserts values raw; numbers such as
				// "5" go in bare.
				players = Set(players, "last_login", "\"" + DateTime.Now.ToString("yyyy-MM-dd") + "\"");
				// Fields come in name, value pairs, so the loop steps by two.
				for (int i = 0; i < fields.Length; i += 2)
					players = Set(players, fields[i], fields[i + 1]);
				return players;
			});
			return play;
		}

		static string Set(string json, string field, string value)
		{
			// Matches the field's quoted-string value or anything up to the next comma, brace or
			// bracket, and replaces every match, so each record holding that field gets the value:
			// "stamina":12, becomes "stamina":5,.
			return Regex.Replace(json, "\"" + field + "\":(\"[^\"]*\"|[^,}\\]]*)", "\"" + field + "\":" + value);
		}

		/// <summary>
		/// The value written to purchase_period: year times 100 plus month, so the month fills the
		/// last two digits.
		/// </summary>
		static string ThisMonth { get { return (DateTime.Now.Year * 100 + DateTime.Now.Month).ToString(); } }

		[Fact]
		public void TheGemShopAsksTheAgeListsTheStoresPacksAndABuyEndsInTheStoresCancelWithNoGemsAdded()
		{
			using (var play = ReturningPlayer("free_ball", "50"))
			{
				string output = play.Run(Play.Handover + GemShop + "; show; tap ButtonAge2; wait 3; show; tap item_0/bar_item00/nijidamaBuy; wait 3; show; tap OkButton; wait 2; show");
				Assert.Contains("shop_pop00/shop_pop00/ButtonAge2 [button]", output);
				// The packs in the SHOP table's order column, at the store's prices.
				Assert.Contains("grid/item_0/bar_item00/day \"価格: ￥4,800\"", output);
				Assert.Contains("grid/item_4/bar_item00/day \"価格: ￥120\"", output);
				// The product bought is the row's, not the SHOP table's row at that index.
				Assert.Contains("IStore: Buy(com.example.game.gem052)", output);
				Assert.Contains("pop01/pop/text \"キャンセルしました。\"", output);
				// Only the text after the last show, after the cancel, so an earlier gem count
				// can't satisfy the check.
				string last = output.Substring(output.LastIndexOf("> show"));
				Assert.Contains("header_bg/nijidama_num \"50\"", last);
				Assert.DoesNotContain("/system/purchase/android/", play.ServerLog);
				Assert.Contains("\"comp_ball\":0,\"free_ball\":50", File.ReadAllText(play.Players));
			}
		}

		// ---- the age question and a minor's monthly allowance ----

		[Fact]
		public void AMinorWhoHasSpentTheMonthsAllowanceIsToldTheyCannotBuy()
		{
			using (var play = ReturningPlayer("purchase_period", ThisMonth, "purchase_yen", "5000"))
			{
				string output = play.Run(Play.Handover + GemShop + "; tap ButtonAge0; wait 3; show");
				Assert.Contains("shop_pop03/shop_pop03/text \"1ヶ月間の虹玉を買（か）える金額", output);
				Assert.DoesNotContain("nijidamaBuy", output);
				Assert.Contains("/system/purchase/check/ user=1 cod=0", play.ServerLog);
				Assert.Contains("\"age_flag\":1", File.ReadAllText(play.Players));
			}
		}

		[Fact]
		public void AMinorWithPartOfTheAllowanceLeftIsAskedForConsentAndPacksAboveItAreGuarded()
		{
			// With 8000 spent the dialog shows 2000 left; packs above that, item_0 at ¥4,800 and
			// item_1, get a guard, while item_2 keeps its buy button.
			using (var play = ReturningPlayer("purchase_period", ThisMonth, "purchase_yen", "8000"))
			{
				string output = play.Run(Play.Handover + GemShop + "; tap ButtonAge1; wait 3; show; tap ageButtonYes; wait 3; show");
				Assert.Contains("おゆるしはもらっていますか？\\n（今月の購入可能額：2000円）\"", output);
				string list = output.Substring(output.LastIndexOf("> show"));
				Assert.Contains("grid/item_0/guard [button]", list);
				Assert.Contains("grid/item_1/guard [button]", list);
				Assert.DoesNotContain("grid/item_2/guard", list);
				Assert.Contains("grid/item_2/bar_item00/nijidamaBuy [button]", list);
			}
		}

		// ---- stamina recovery and the card box ----

		[Fact]
		public void StaminaIsRecoveredAPartWithAGemAndInFullWithARecoveryItem()
		{
			using (var play = ReturningPlayer("stamina", "5", "free_ball", "50"))
			{
				string output = play.Run(Play.Handover + "; tap shop; wait 2; tap shopStamina; wait 3; show; tap Button1; wait 3; show; "
					+ "tap ButtonOk; wait 2; tap shopStamina; wait 3; tap Button0; wait 3; show");
				Assert.Contains("shop_pop20/Button0/Label \"スタミナリカバーを消費して全回復\"", output);
				Assert.Contains("shop_pop20/Button1/Label \"虹玉1個消費して30％回復\"", output);
				// Piece 1 is the popup, 2 follows the gem recovery, 3 the item recovery: 5 of 20
				// plus 30% of 20, which is 6, gives 11; one gem takes 50 to 49, and the item costs
				// no gems.
				string[] shows = output.Split(new[] { "> show" }, StringSplitOptions.None);
				Assert.Contains("stamina_num \"11/20\"", shows[2]);
				Assert.Contains("nijidama_num \"49\"", shows[2]);
				Assert.Contains("shop_pop99/text \"スタミナが回復しました\"", shows[2]);
				Assert.Contains("stamina_num \"20/20\"", shows[3]);
				Assert.Contains("nijidama_num \"49\"", shows[3]);
				Assert.Contains("{\"item_id\":8,\"count\":2}", File.ReadAllText(play.Players));
			}
		}

		[Fact]
		public void TheCardBoxIsExpandedByFiveForTwoGems()
		{
			// Two gems take 50 to 48 and 100 card slots to 105.
			using (var play = ReturningPlayer("free_ball", "50"))
			{
				string output = play.Run(Play.Handover + "; tap shop; wait 2; tap itemsCard; wait 3; tap Button0; wait 3; show");
				Assert.Contains("shop_pop99/text \"カード枠を拡張して\\n105枠　になりました。\"", output);
				Assert.Contains("nijidama_num \"48\"", output);
				Assert.Contains("\"max_card\":105", File.ReadAllText(play.Players));
			}
		}

		[Fact]
		public void WithTooFewGemsTheCardBoxIsNotExpandedAndTheGemShopIsOffered()
		{
			// One gem is below the two needed, so no max_card_up request goes out and max_card
			// stays 100; ButtonYes leads to the age question.
			using (var play = ReturningPlayer("free_ball", "1"))
			{
				string output = play.Run(Play.Handover + "; tap shop; wait 2; tap itemsCard; wait 3; tap Button0; wait 3; show; tap ButtonYes; wait 3; show");
				Assert.Contains("shop_pop04/text \"虹玉が足りません。\\nショップに移動します。\"", output);
				Assert.Contains("shop_pop00/shop_pop00/ButtonAge0 [button]", output.Substring(output.LastIndexOf("> show")));
				Assert.DoesNotContain("max_card_up", play.ServerLog);
				Assert.Contains("\"max_card\":100", File.ReadAllText(play.Players));
			}
		}
	}
}
