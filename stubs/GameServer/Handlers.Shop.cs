// The game server stand-in's shop: gem purchases from the store (the age answer, a minor's monthly allowance, the
// receipt check), stamina and energy recovery with items or gems, and the card box and follow slot expansions.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class Player
{
	// The age answer of the gem shop: 0 none yet, 1 and 2 minors, 3 adult.
	public int age_flag;
	// Yen spent on gems in the month purchase_period (yyyyMM).
	public int purchase_period, purchase_yen;
	// Purchase tokens already credited: a receipt counts once.
	public List<string> purchase_tokens = new List<string>();
}

public static partial class Handlers
{
	const int AgeAdult = 3;
	// What a minor may spend on gems in a month, by age answer (yen).
	static readonly Dictionary<int, int> MonthlyAllowance = new Dictionary<int, int> { { 1, 5000 }, { 2, 10000 } };
	// The client's "no limit" value for adults (MenuShop.OVER_LIMIT_PHACHESE).
	const int NoAllowance = 9999999;
	const int AndroidPlatform = 2;
	// ITEM_CATEGORY 1: gems (item_charge_master).
	const int GemCategory = 1;
	// The recovery items, as the client names them (MenuShop.MASTER_ITEM_*): full and mini.
	const int StaminaItem = 8, StaminaItemMini = 9, EnergyItem = 10, EnergyItemMini = 11;
	// Gems a full and a partial recovery cost; a partial stamina recovery gives 30 %, a partial energy one 1.
	const int FullCost = 2, PartCost = 1;
	const int StaminaPartPercent = 30, EnergyPart = 1;
	// An expansion costs 2 gems and adds 5 slots (MenuShop.CARD_UP_COST, ADD_CARD_COUNT, ...).
	const int ExpandCost = 2, ExpandSlots = 5;

	static int ShopMonth(Call c) { return c.Now.Year * 100 + c.Now.Month; }

	static int ShopSpent(Call c, Player p) { return p.purchase_period == ShopMonth(c) ? p.purchase_yen : 0; }

	// What is left of a minor's allowance this month; adults have no limit.
	static int ShopRest(Call c, Player p)
	{
		if (p.age_flag == AgeAdult)
			return NoAllowance;
		if (!MonthlyAllowance.ContainsKey(p.age_flag))
			throw new ApiError(NG_PARAMETER, "no age answer");
		return MonthlyAllowance[p.age_flag] - ShopSpent(c, p);
	}

	// Spends gems, the paid ones first (the client's gem page: "有償虹玉から先に消費されます").
	static void SpendGems(Player p, int cost)
	{
		if (p.comp_ball + p.free_ball < cost)
			throw new ApiError(NG_PARAMETER, "not enough gems");
		int paid = Math.Min(p.comp_ball, cost);
		p.comp_ball -= paid;
		p.free_ball -= cost - paid;
	}

	static int ShopHeld(Player p, int itemId)
	{
		Owned o = p.items.FirstOrDefault(i => i.item_id == itemId);
		return o == null ? 0 : o.count;
	}

	static int ShopCategory(Call c, int itemId) { return c.M.Find("ITEM", "id", itemId).Int("category_id"); }

	[Endpoint("/system/purchase/age_update/")]
	static JSONObject AgeUpdate(Call c)
	{
		Player p = c.P;
		int age = c.Int("age_flag");
		if (age != AgeAdult && !MonthlyAllowance.ContainsKey(age))
			throw new ApiError(NG_PARAMETER, "age_flag " + age);
		p.age_flag = age;
		c.Changed = true;
		return Obj("age_flag", age);
	}

	[Endpoint("/system/purchase/check/")]
	static JSONObject PurchaseCheck(Call c)
	{
		Player p = c.P;
		return Obj("rest", ShopRest(c, p));
	}

	// Credits a gem pack once the store's receipt is valid: it names the shop row's product, carries an order and
	// a purchase token not credited before and is signed, and a minor's price fits what is left of the allowance.
	[Endpoint("/system/purchase/android/")]
	static JSONObject PurchaseAndroid(Call c)
	{
		Player p = c.P;
		int shopId = c.Int("shop_id");
		Row shop = c.M.Rows("SHOP").FirstOrDefault(r => r.Int("id") == shopId && r.Int("platform_id") == AndroidPlatform && r.Int("active_flag") == 1);
		JSONObject receipt = c.Req.GetField("receipt");
		string product = null, order = null, token = null, signature = null;
		if (shop == null || receipt == null || !receipt.IsObject || !receipt.GetField(ref product, "productId") || !receipt.GetField(ref order, "orderId")
			|| !receipt.GetField(ref token, "purchaseToken") || !c.Req.GetField(ref signature, "signature"))
			throw new ApiError(NG_PARAMETER, "no such shop row or no receipt");
		if (product != shop["product_id"] || order == "" || token == "" || signature == "" || p.purchase_tokens.Contains(token))
			throw new ApiError(NG_PARAMETER, "receipt not valid for shop " + shopId);
		int price = shop.Int("price");
		if (price > ShopRest(c, p))
			throw new ApiError(NG_PARAMETER, "over the monthly allowance");
		if (p.purchase_period != ShopMonth(c))
		{
			p.purchase_period = ShopMonth(c);
			p.purchase_yen = 0;
		}
		p.purchase_yen += price;
		p.purchase_tokens.Add(token);
		p.comp_ball += shop.Int("count");
		c.Changed = true;
		return Obj("comp_ball", p.comp_ball, "free_ball", p.free_ball);
	}

	// The stamina recovery items held; the client reads them from the list's first entry.
	[Endpoint("/shop/shop/stamina/")]
	static JSONObject ShopStamina(Call c)
	{
		Player p = c.P;
		return Arr(new object[] { Obj("stamina_recover", ShopHeld(p, StaminaItem), "stamina_recover_mini", ShopHeld(p, StaminaItemMini)) });
	}

	[Endpoint("/shop/shop/energy/")]
	static JSONObject ShopEnergy(Call c)
	{
		Player p = c.P;
		return Obj("energy_recover", ShopHeld(p, EnergyItem), "energy_recover_mini", ShopHeld(p, EnergyItemMini));
	}

	// Spends what the request names, one item of the full or mini recovery item's category or 2 or 1 gems, and
	// tells whether the recovery is the full one.
	static bool ShopRecoverSpend(Call c, Player p, int fullItem, int miniItem)
	{
		int category = c.Int("item_category_id");
		int count = c.Int("item_count");
		if (category == GemCategory && (count == FullCost || count == PartCost))
		{
			SpendGems(p, count);
			return count == FullCost;
		}
		int item = category == ShopCategory(c, fullItem) ? fullItem : category == ShopCategory(c, miniItem) ? miniItem : 0;
		if (item == 0 || count != 1)
			throw new ApiError(NG_PARAMETER, "item_category_id " + category + " item_count " + count);
		if (ShopHeld(p, item) < count)
			throw new ApiError(NG_PARAMETER, "item " + item + " not held");
		AddItem(p, item, -count);
		return item == fullItem;
	}

	[Endpoint("/shop/shop/stamina_recover/")]
	static JSONObject StaminaRecover(Call c)
	{
		Player p = c.P;
		Refresh(c, p);
		int max = MaxStamina(c, p);
		if (p.stamina >= max)
			throw new ApiError(NG_PARAMETER, "stamina is full");
		bool full = ShopRecoverSpend(c, p, StaminaItem, StaminaItemMini);
		p.stamina = full ? max : Math.Min(max, p.stamina + Math.Max(1, max * StaminaPartPercent / 100));
		p.stamina_at = c.Unix;
		c.Changed = true;
		return Obj("user_stamina", p.stamina, "comp_ball", p.comp_ball, "free_ball", p.free_ball);
	}

	[Endpoint("/shop/shop/energy_recover/")]
	static JSONObject EnergyRecover(Call c)
	{
		Player p = c.P;
		Refresh(c, p);
		int max = MaxEnergy(c, p);
		if (p.energy >= max)
			throw new ApiError(NG_PARAMETER, "energy is full");
		bool full = ShopRecoverSpend(c, p, EnergyItem, EnergyItemMini);
		p.energy = full ? max : Math.Min(max, p.energy + EnergyPart);
		p.energy_at = c.Unix;
		c.Changed = true;
		return Obj("user_energy", p.energy, "comp_ball", p.comp_ball, "free_ball", p.free_ball);
	}

	[Endpoint("/shop/shop/card/")]
	static JSONObject ShopCard(Call c)
	{
		Player p = c.P;
		return Obj("max_card", p.max_card, "have_card", p.cards.Count, "cost", ExpandCost, "add", ExpandSlots);
	}

	[Endpoint("/shop/shop/max_card_up/")]
	static JSONObject MaxCardUp(Call c)
	{
		Player p = c.P;
		SpendGems(p, ExpandCost);
		p.max_card += ExpandSlots;
		c.Changed = true;
		return Obj("max_card", p.max_card, "comp_ball", p.comp_ball, "free_ball", p.free_ball);
	}

	[Endpoint("/shop/shop/follow/")]
	static JSONObject ShopFollow(Call c)
	{
		Player p = c.P;
		return Obj("user_follow", p.max_follow, "cost", ExpandCost, "add", ExpandSlots);
	}

	[Endpoint("/shop/shop/user_follow_up/")]
	static JSONObject UserFollowUp(Call c)
	{
		Player p = c.P;
		SpendGems(p, ExpandCost);
		p.max_follow += ExpandSlots;
		c.Changed = true;
		return Obj("user_follow", p.max_follow, "comp_ball", p.comp_ball, "free_ball", p.free_ball);
	}
}
