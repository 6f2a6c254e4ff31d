// The game server stand-in's deck tab: decks and the deck in use, selling and training cards, favourites,
// and the characters' skill trees, from the player's cards, decks, characters and items with the tables.
using System;
using System.Collections.Generic;
using System.Linq;

public class TreeNode { public int chara_id, tree_id; }

public partial class Player
{
	// The deck in use, 1-based as the client sends it.
	public int use_deck = 1;
	// The skill-tree nodes each character has learned.
	public List<TreeNode> tree = new List<TreeNode>();
}

public static partial class Handlers
{
	// Param.LIMIT_OVER_MAX: a card's level cap rises at most this many times.
	const int LimitOverMax = 5;
	// A training takes at most this many materials (material_id_1..10).
	const int GrowMaterialMax = 10;
	// The skill tree's level_up_subject_id values that raise a stat: attack, defence, recovery, HP.
	const int SubjectAtk = 1, SubjectDef = 2, SubjectRecov = 3, SubjectHp = 4;

	static Card OwnedCard(Player p, int id)
	{
		Card card = p.cards.FirstOrDefault(x => x.id == id);
		if (card == null)
			throw new ApiError(NG_PARAMETER, "card " + id + " not owned");
		return card;
	}

	static bool InDeck(Player p, Card card) { return p.decks.Any(d => d.cards.Contains(card.id)); }

	// A card that may go: not in a deck and not a favourite.
	static Card Spendable(Player p, int id)
	{
		Card card = OwnedCard(p, id);
		if (InDeck(p, card) || card.favorite != 0)
			throw new ApiError(NG_PARAMETER, "card " + id + " is in a deck or a favourite");
		return card;
	}

	static Row CardRow(Call c, Card card) { return c.M.Find("CARD_DATA", "id", card.cid); }

	// CARD_EXP's total experience to reach a level of a level type (0 for a level it lacks).
	static int TotalExp(Call c, int levelType, int lv)
	{
		Row r = c.M.Rows("CARD_EXP").FirstOrDefault(x => x.Int("level_type") == levelType && x.Int("level") == lv);
		return r == null ? 0 : r.Int("total_exp");
	}

	// The card's level cap: its rarity's gate level, ten more for each overlimit.
	static int MaxLevel(Call c, Card card)
	{
		return c.M.Find("RARITY", "id", CardRow(c, card).Int("rarity_id")).Int("gate_level") + card.brk_ct * 10;
	}

	// What a material gives (GameUtility.GetMaterialExp): its experience over its level, halved, plus base_exp.
	static int MaterialExp(Call c, Card m)
	{
		float exp = m.exp;
		if (m.lv > 1)
			exp += TotalExp(c, CardRow(c, m).Int("level_type"), m.lv);
		return (int)Math.Truncate(exp / m.lv / 2 + CardRow(c, m).Int("base_exp"));
	}

	// What training with a material costs (GameUtility.GetGroeCoin).
	static int GrowCoin(Call c, Card m) { return (int)Math.Truncate(CardRow(c, m).Int("base_coin") / 2f * m.lv); }

	// What a card sells for (GameUtility.GetSalePrice).
	static int SalePrice(Call c, Card card)
	{
		float price = CardRow(c, card).Int("base_coin");
		float limitPer = card.brk_ct == 0 ? 1f : card.brk_ct / 10f + 1f;
		return (int)(Math.Truncate(price * card.lv * limitPer / 100f) + price);
	}

	// Each deck of the list replaces the deck of its id, as when the decks were made.
	[Endpoint("/card/card/deck_edit_update/")]
	static JSONObject DeckEditUpdate(Call c)
	{
		if (c.ReqList.Count == 0)
			throw new ApiError(NG_DECK, "no deck");
		foreach (JSONObject j in c.ReqList)
			if (c.Int(j, "card_id_1") == 0)
				throw new ApiError(NG_DECK, "a deck without a leader");
		return DeckInsert(c);
	}

	[Endpoint("/card/card/deck_change/")]
	static JSONObject DeckChange(Call c)
	{
		Player p = c.P;
		int deck = c.Int("use_deck");
		if (!p.decks.Any(d => d.id == deck))
			throw new ApiError(NG_DECK_NUM, "use_deck " + deck);
		p.use_deck = deck;
		c.Changed = true;
		return Obj("use_deck", deck);
	}

	// Sells every card of the list, all or none, for their prices in coins.
	[Endpoint("/card/card/card_box_sale/")]
	static JSONObject CardBoxSale(Call c)
	{
		Player p = c.P;
		List<Card> sold = new List<Card>();
		foreach (JSONObject j in c.ReqList)
		{
			Card card = Spendable(p, c.Int(j, "id"));
			if (sold.Contains(card))
				throw new ApiError(NG_PARAMETER, "card " + card.id + " twice");
			sold.Add(card);
		}
		if (sold.Count == 0)
			throw new ApiError(NG_PARAMETER, "no card");
		int coin = sold.Sum(x => SalePrice(c, x));
		p.coin += coin;
		p.cards.RemoveAll(sold.Contains);
		c.Changed = true;
		return Obj("get_coin", coin, "user_coin", p.coin);
	}

	// Trains the card "id" with the materials material_id_1.. for their coins: the base gains their experience up to
	// its level cap, and each material of the same card raises that cap once (up to LimitOverMax).
	[Endpoint("/card/card/card_box_compose/")]
	static JSONObject CardBoxCompose(Call c)
	{
		Player p = c.P;
		Card card = OwnedCard(p, c.Int("id"));
		List<Card> materials = new List<Card>();
		for (int i = 1; i <= GrowMaterialMax && c.Req.GetField("material_id_" + i) != null; i++)
		{
			Card m = Spendable(p, c.Int("material_id_" + i));
			if (m == card || materials.Contains(m))
				throw new ApiError(NG_PARAMETER, "material " + m.id + " twice or the base");
			materials.Add(m);
		}
		if (materials.Count == 0)
			throw new ApiError(NG_PARAMETER, "no material");
		int coin = materials.Sum(m => GrowCoin(c, m));
		if (p.coin < coin)
			throw new ApiError(NG_PARAMETER, "coin " + p.coin + " < " + coin);
		int levelType = CardRow(c, card).Int("level_type");
		int exp = card.exp + TotalExp(c, levelType, card.lv) + materials.Sum(m => MaterialExp(c, m));
		card.brk_ct = Math.Min(LimitOverMax, card.brk_ct + materials.Count(m => m.cid == card.cid));
		int max = MaxLevel(c, card);
		int lv = c.M.Rows("CARD_EXP").Where(r => r.Int("level_type") == levelType && r.Int("total_exp") <= exp && r.Int("level") <= max)
			.Select(r => r.Int("level")).DefaultIfEmpty(1).Max();
		card.lv = lv;
		card.exp = lv >= max ? 0 : exp - TotalExp(c, levelType, lv);
		p.coin -= coin;
		p.cards.RemoveAll(materials.Contains);
		c.Changed = true;
		return Obj("card", CardJson(c, card), "user_coin", p.coin);
	}

	[Endpoint("/card/card/favorite/")]
	static JSONObject Favorite(Call c)
	{
		Player p = c.P;
		Card card = OwnedCard(p, c.Int("id"));
		int favorite = c.Int("favorite");
		if (favorite != 0 && favorite != 1)
			throw new ApiError(NG_PARAMETER, "favorite " + favorite);
		card.favorite = favorite;
		c.Changed = true;
		return Obj("id", card.id, "favorite", favorite);
	}

	// The character of a MYCHAR id that the player owns.
	static MyChar OwnedChara(Call c, Player p)
	{
		int chara = c.Int("mycharacter_id");
		MyChar m = p.mychars.FirstOrDefault(x => x.chara_id == chara);
		if (m == null)
			throw new ApiError(NG_PARAMETER, "mycharacter " + chara + " not owned");
		return m;
	}

	static bool Learned(Player p, MyChar m, int treeId) { return p.tree.Any(t => t.chara_id == m.chara_id && t.tree_id == treeId); }

	// The stat a character's learned nodes add (subject: SubjectAtk..SubjectHp).
	public static int TreeBonus(Call c, MyChar m, int subject)
	{
		Player p = c.P;
		return c.M.Rows("MYCHAR_SKILL_LV_UP").Where(r => r.Int("mycharacter_id") == m.chara_id && r.Int("level_up_subject_id") == subject
			&& Learned(p, m, r.Int("skill_tree_id"))).Sum(r => r.Int("value"));
	}

	static JSONObject TreeJson(Player p, MyChar m)
	{
		return Arr(p.tree.Where(t => t.chara_id == m.chara_id).OrderBy(t => t.tree_id).Select(t => (object)Obj("tree_id", t.tree_id)));
	}

	[Endpoint("/card/mycharacter/mycharacter_tree/")]
	static JSONObject MycharTree(Call c)
	{
		Player p = c.P;
		return TreeJson(p, OwnedChara(c, p));
	}

	// Learns a node whose way in is learned (the node before it, or the node it branches off) with the table's
	// items (item_flag 0) or gems (1), paid gems first.
	[Endpoint("/card/mycharacter/mycharacter_strengthen/")]
	static JSONObject MycharStrengthen(Call c)
	{
		Player p = c.P;
		MyChar m = OwnedChara(c, p);
		int treeId = c.Int("tree_id");
		int useGems = c.Int("item_flag");
		Row node = c.M.Find("MYCHAR_SKILL_TREE_MASTER", "id", treeId);
		Row cost = c.M.Rows("MYCHAR_SKILL_TREE_ITEM").FirstOrDefault(r => r.Int("mycharacter_id") == m.chara_id && r.Int("skill_tree_id") == treeId);
		if (node == null || cost == null || (useGems != 0 && useGems != 1))
			throw new ApiError(NG_PARAMETER, "tree_id " + treeId + " item_flag " + useGems);
		int way = node.Int("diverge_id") > 0 ? node.Int("diverge_id") : treeId - 1;
		if (Learned(p, m, treeId) || (way > 0 && !Learned(p, m, way)))
			throw new ApiError(NG_PARAMETER, "tree_id " + treeId + " learned or not reachable");
		if (useGems == 1)
		{
			int gems = cost.Int("charge_item_count");
			if (gems <= 0 || p.comp_ball + p.free_ball < gems)
				throw new ApiError(NG_PARAMETER, "gems " + (p.comp_ball + p.free_ball) + " < " + gems);
			SpendGems(p, gems);
		}
		else
		{
			int[] ids = cost["item_id"].Split('|').Select(int.Parse).ToArray();
			int[] counts = cost["count"].Split('|').Select(int.Parse).ToArray();
			for (int i = 0; i < counts.Length; i++)
				if (counts[i] > 0 && p.items.Where(o => o.item_id == ids[i]).Sum(o => o.count) < counts[i])
					throw new ApiError(NG_PARAMETER, "item " + ids[i] + " short");
			for (int i = 0; i < counts.Length; i++)
				if (counts[i] > 0)
					AddItem(p, ids[i], -counts[i]);
		}
		p.tree.Add(new TreeNode { chara_id = m.chara_id, tree_id = treeId });
		c.Changed = true;
		return Obj("tree", TreeJson(p, m), "mychar", MyCharJson(c, m));
	}

	// The item box, as the skill tree reads it again after learning a node.
	[Endpoint("/item/item/")]
	static JSONObject SkillTreeItemBox(Call c)
	{
		Player p = c.P;
		return Arr(new object[] { Obj("del_flag", 0, "item", Arr(p.items.Where(i => i.count > 0).Select(i => (object)Obj("item_id", i.item_id, "item_count", i.count)))) });
	}
}
