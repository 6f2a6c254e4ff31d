// The game server stand-in's gacha: the line-up on offer, and draws from each gacha's pool (GACHA_POOL rows of its
// rarity group) that take the cost and add the cards to the player.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public partial class Player
{
	// The gachas whose first-draw price (GACHA.limitation_cost) this player has used up.
	public List<int> gacha_limited = new List<int>();
	public int tutorial_gacha;
}

public static partial class Handlers
{
	// Cards one draw gives, by GACHA.type_id: the gem ten-draw gives eleven (MenuGacha counts 11 for it), the AP
	// ten-draw ten; the singles (1 gem, 10 AP) and the ticket draws (4) one.
	static readonly Dictionary<int, int> DrawCount = new Dictionary<int, int> { { 1, 1 }, { 2, 11 }, { 4, 1 }, { 10, 1 }, { 11, 10 } };
	const int CardCategory = 3;
	// The tutorial progress the client sends after its gacha step (TutorialMenu.ProgressSend).
	const int TutorialGachaDone = 5;
	static readonly Random GachaRandom = new Random();

	// The gachas on offer now: active rows within their dates, one for each kind the client tells apart (type and
	// cost category); a campaign row (default_flag 0) stands in for the default one of its kind.
	static List<Row> OnOffer(Call c)
	{
		return c.M.Rows("GACHA").Where(g => g.Int("active_flag") == 1 && DrawCount.ContainsKey(g.Int("type_id"))
				&& DateTime.Parse(g["start_date"], CultureInfo.InvariantCulture) <= c.Now && DateTime.Parse(g["end_date"], CultureInfo.InvariantCulture) >= c.Now)
			.GroupBy(g => g.Int("type_id") * 1000 + g.Int("cost_item_category_id"))
			.Select(k => k.OrderBy(g => g.Int("default_flag")).ThenBy(g => g.Int("priorty")).First())
			.OrderBy(g => g.Int("priorty")).ToList();
	}

	static bool Limited(Player p, Row g) { return g.Int("limitation_flag") == 1 && !p.gacha_limited.Contains(g.Int("id")); }

	// The line-up: each gacha, whether its first-draw price is used up ("limit" 1), and its pool's featured cards;
	// "ap" is the friend-point balance and "notice" the notice of the gem gacha's banner.
	[Endpoint("/gacha/gacha/")]
	static JSONObject GachaTop(Call c)
	{
		Player p = c.P;
		List<Row> offer = OnOffer(c);
		Row gem = offer.FirstOrDefault(g => g.Int("type_id") == 1);
		JSONObject list = Arr(offer.Select(g => (object)Obj("g_id", g.Int("id"), "limit", Limited(p, g) ? 0 : 1,
			"card", Arr(c.M.Where("GACHA_POOL", "rarity_group_id", g.Int("rarity_group_id")).Where(r => r.Int("pickup") == 1)
				.Select(r => (object)Obj("item_id", r.Int("card_id")))))));
		return Arr(new object[] { Obj("gacha", list, "ap", p.ap, "notice", gem == null ? 0 : gem.Int("id")) });
	}

	[Endpoint("/gacha/gacha/gacha_main/")]
	static JSONObject GachaMain(Call c)
	{
		return Draw(c, c.Int("gacha_id"), true);
	}

	// The tutorial's one free draw of the gem gacha, before the tutorial's gacha step is reported done.
	[Endpoint("/tutorial/tutorial/gacha_main/")]
	static JSONObject TutorialGachaMain(Call c)
	{
		Player p = c.P;
		if (p.tutorial_progress >= TutorialGachaDone || p.tutorial_gacha != 0)
			throw new ApiError(NG_PARAMETER, "the tutorial's draw is done");
		JSONObject res = Draw(c, c.Int("gacha_id"), false);
		p.tutorial_gacha = 1;
		return res;
	}

	// Balance of a cost category: gems (paid and free), friend points, or the items of that category (tickets).
	static int Balance(Call c, Player p, int category)
	{
		if (c.M.Find("ITEM_CATEGORY", "id", category)["table_name"] == "item_charge_master")
			return p.comp_ball + p.free_ball;
		if (category == ApCategory)
			return p.ap;
		return p.items.Where(o => c.M.Find("ITEM", "id", o.item_id).Int("category_id") == category).Sum(o => o.count);
	}

	// Takes the cost: paid gems before free ones, as the shop tells the player.
	static void Take(Call c, Player p, int category, int cost)
	{
		if (c.M.Find("ITEM_CATEGORY", "id", category)["table_name"] == "item_charge_master")
			SpendGems(p, cost);
		else if (category == ApCategory)
			p.ap -= cost;
		else
			foreach (Owned o in p.items.Where(o => c.M.Find("ITEM", "id", o.item_id).Int("category_id") == category))
			{
				int n = Math.Min(o.count, cost);
				o.count -= n;
				cost -= n;
			}
	}

	// One draw of a gacha on offer: its count of cards, each picked by weight from the pool of its rarity group.
	static JSONObject Draw(Call c, int id, bool pay)
	{
		Player p = c.P;
		Row g = OnOffer(c).FirstOrDefault(x => x.Int("id") == id);
		if (g == null)
			throw new ApiError(NG_PARAMETER, "gacha " + id + " is not on offer");
		List<Row> pool = c.M.Where("GACHA_POOL", "rarity_group_id", g.Int("rarity_group_id")).ToList();
		if (pool.Count == 0)
			throw new ApiError(Server.NG_SERVER, "gacha " + id + " has an empty pool");
		JSONObject use = Arr(new object[0]);
		if (pay)
		{
			int category = g.Int("cost_item_category_id");
			int cost = Limited(p, g) ? g.Int("limitation_cost") : g.Int("cost");
			int before = Balance(c, p, category);
			if (before < cost)
				throw new ApiError(NG_PARAMETER, "gacha " + id + " costs " + cost + ", the player has " + before);
			Take(c, p, category, cost);
			if (g.Int("limitation_flag") == 1 && !p.gacha_limited.Contains(id))
				p.gacha_limited.Add(id);
			use.Add(Obj("item_cid", category, "use_cnt", cost, "moto_count", before));
		}
		int total = pool.Sum(r => r.Int("weight"));
		List<object> got = new List<object>();
		for (int i = 0; i < DrawCount[g.Int("type_id")]; i++)
		{
			int roll = GachaRandom.Next(total);
			Row hit = pool.First(r => (roll -= r.Int("weight")) < 0);
			AddCard(c, p, hit.Int("card_id"), 1);
			got.Add(Obj("item_cid", CardCategory, "item_id", hit.Int("card_id")));
		}
		c.Changed = true;
		return Arr(new object[] { Obj("gacha", Arr(got), "use", use) });
	}
}
