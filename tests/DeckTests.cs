using System.IO;
using Xunit;

namespace Tests
{
	/// <summary>The deck tab from the program's start: a returning player with ten level-1 cards (cards 1..9 in every
	/// deck, card 10 in none), 11,000 coins and five 覚醒の結晶.</summary>
	public class DeckTests
	{
		const string Deck = "; tap deck; wait 2";

		[Fact]
		public void ACardPutIntoADeckAndSavedIsThereAfterARestart()
		{
			using (var play = new Play().WithReturningPlayer())
			{
				// Two subs out (costs 5 and 4), card 10 (cost 3) in: 36 - 9 + 3 = 30, the rank's limit.
				string output = play.Run(Play.Handover + Deck + "; tap EditButton; wait 2; tap sub7; tap omit; tap sub6; tap omit; tap sub6; tap item_9; wait 1; "
					+ "tap SaveButton; wait 3; show");
				Assert.Contains("deck_edit/deckbase00/cost/cost_num \"30/30\"", output);
				output = play.Run("wait 8; tap Start; wait 15" + Deck + "; show");
				Assert.Contains("deck_top/deckbase00/HP/HP_num \"5520\"", output);
				Assert.Contains("deck_top/deckbase00/cost/cost_num \"30/30\"", output);
				Assert.DoesNotContain("subcard/sub7/Icon_card/Label", output);
			}
		}

		[Fact]
		public void ACardOverTheDeckCostIsRefusedAndLeavingUnsavedAsksFirst()
		{
			using (var play = new Play().WithReturningPlayer())
			{
				string output = play.Run(Play.Handover + Deck + "; tap EditButton; wait 2; tap sub7; tap item_9; wait 1; show; tap pop01/pop/OkButton; wait 1; "
					+ "tap omit; wait 1; tap home; wait 2; show; tap pop00/pop/CanselButton; wait 3; show");
				Assert.Contains("pop01/pop/text \"コストオーバーです\"", output);
				// sub7 stays chosen after the refusal; its card taken out is unsaved, so the footer waits for an answer; without saving the home page opens.
				string asked = output.Substring(output.IndexOf("> tap home"));
				Assert.Contains("pop00/pop/text", asked.Substring(0, asked.IndexOf("> tap pop00")));
				Assert.Contains("MenuParent/deck_edit/", asked.Substring(0, asked.IndexOf("> tap pop00")));
				Assert.Contains("MenuParent/home_top", asked.Substring(asked.IndexOf("> tap pop00")));
				Assert.DoesNotContain("deck_edit_update", play.ServerLog);
			}
		}

		[Fact]
		public void ASoldCardPaysItsPriceAndACardInADeckCannotBeSold()
		{
			using (var play = new Play().WithReturningPlayer())
			{
				string output = play.Run(Play.Handover + Deck + "; tap SaleButton; wait 2; tap item_0; show; tap item_9; show; tap GrowStart; wait 1; tap Yes; wait 5; show");
				int first = output.IndexOf("> tap item_9");
				Assert.Contains("deck_sale/select/num \"0/10\"", output.Substring(0, first));
				Assert.Contains("deck_sale/coin/num \"101\"", output.Substring(first));
				string after = output.Substring(output.IndexOf("> tap Yes"));
				Assert.Contains("header_bg/coin_num \"11,101\"", after);
				Assert.Contains("pop01/pop/text \"カード売却\\n\\nカードを売却しました。\"", after);
				Assert.DoesNotContain("item_9", after);
			}
		}

		[Fact]
		public void TrainingACardGivesItTheMaterialsExperienceAndItsNewLevel()
		{
			using (var play = new Play().WithReturningPlayer())
			{
				// Card 1 (level 1) with card 10 (base_exp 100, training costs 50 coins): 100 experience is level 2 (50) and 50 on.
				string output = play.Run(Play.Handover + Deck + "; tap GrowButton; wait 2; tap item_0; tap item_9; show; tap GrowStart; wait 1; tap Yes; wait 12; show; hold 0.2; wait 2; show");
				Assert.Contains("deck_grow/exp/num \"100\"", output);
				Assert.Contains("deck_grow/coin/num \"50\"", output);
				string anim = output.Substring(output.IndexOf("> wait 12"));
				Assert.Contains("Grow2dGrowup/EXP/EXP_num \"100\"", anim);
				Assert.Contains("Grow2dGrowup/NextLv/NextLv_num \"50\"", anim);
				string after = output.Substring(output.IndexOf("> hold"));
				Assert.Contains("grid/item_0/Icon_card/Label \"Lv.2\"", after);
				Assert.Contains("header_bg/coin_num \"10,950\"", after);
				Assert.Contains("\"lv\":2,\"exp\":50", File.ReadAllText(play.Players));
			}
		}

		[Fact]
		public void ASkillTreeNodeLearnedWithItemsRaisesTheCharacterAndTheTreeKeepsIt()
		{
			using (var play = new Play().WithReturningPlayer())
			{
				string output = play.Run(Play.Handover + Deck + "; tap MycharButton; wait 2; tap chara_0; wait 6; tap ButtonClose; wait 1; "
					+ "tap skill001/skillobj; wait 1; tap ButtonLearn; wait 1; tap OkButton; wait 7; show; tap ButtonBack; wait 6; show");
				// Node 1 of レオン: attack + 50 for one 覚醒の結晶.
				Assert.Contains("mychara_detail/mycharakougeki/cardlv_num \"1,150\"", output);
				Assert.Contains("{\"item_id\":1,\"count\":4}", File.ReadAllText(play.Players));
				Assert.Contains("MenuParent/deck_mychara/", output.Substring(output.IndexOf("> tap ButtonBack")));
				// After a restart the server's character keeps the node's attack.
				output = play.Run("wait 8; tap Start; wait 15" + Deck + "; tap MycharButton; wait 2; tap chara_0; wait 6; show");
				Assert.Contains("mychara_detail/mycharakougeki/cardlv_num \"1,150\"", output);
			}
		}
	}
}
