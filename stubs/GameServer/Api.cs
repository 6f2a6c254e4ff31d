// Endpoints of the game server stand-in: one method per path, each computing "res" from the player state and the master tables.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public delegate JSONObject Handler(Call c);

// One decoded request: the inner JSON, its parameters and the player it names.
public class Call
{
	public readonly JSONObject Inner;
	// The parameters: req[0] when req is an array, else the top level (regist, new_device).
	public readonly JSONObject Req;
	public readonly List<JSONObject> ReqList;
	public readonly Master M;
	public readonly PlayerStore Store;
	public readonly DateTime Now = DateTime.Now;
	public bool Changed;
	// The id that followed the handler's path, if any ("3" of "/event_quest/event_quest/start/3").
	public string PathId;
	Player player;

	public Call(JSONObject inner, Master m, PlayerStore store)
	{
		Inner = inner;
		M = m;
		Store = store;
		JSONObject req = inner.GetField("req");
		ReqList = req != null && req.IsArray ? req.list : new List<JSONObject>();
		Req = ReqList.Count > 0 && ReqList[0].IsObject ? ReqList[0] : inner;
	}

	public long Unix { get { return new DateTimeOffset(Now).ToUnixTimeSeconds(); } }

	// The player named by user_id, checked against device_id.
	public Player P
	{
		get
		{
			if (player != null)
				return player;
			int id = 0;
			string device = null;
			if (!Inner.GetField(ref id, "user_id") || !Inner.GetField(ref device, "device_id"))
				throw new ApiError(Server.NG_REQUEST, "no user_id/device_id");
			Player p = Store.Get(id);
			if (p == null || p.device_id != device)
				throw new ApiError(Server.NG_USER_NONE, p == null ? "unknown user" : "device_id mismatch");
			return player = p;
		}
	}

	public void SetPlayer(Player p) { player = p; }

	public Player Known()
	{
		try
		{
			return P;
		}
		catch (ApiError)
		{
			return null;
		}
	}

	public string AppVer()
	{
		string v = null;
		if (Inner.GetField(ref v, "app_ver") || Req.GetField(ref v, "app_ver"))
			return v;
		Player p = Known();
		return p == null ? "" : p.app_ver;
	}

	// A parameter sent as a number or as a numeric string (the client sends some as strings).
	public int Int(JSONObject from, string name)
	{
		JSONObject v = from.GetField(name);
		int n;
		if (v != null && v.IsNumber)
			return (int)v.n;
		if (v != null && v.IsString && int.TryParse(v.str, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
			return n;
		throw new ApiError(Server.NG_REQUEST, "missing number " + name);
	}

	public int Int(string name) { return Int(Req, name); }
}

// Marks a handler in any part of Handlers with the path it answers; a path that ends in '/' also
// answers that path followed by an id ("/quest/event/start/" + id), which the handler reads with c.PathId.
[AttributeUsage(AttributeTargets.Method)]
public class EndpointAttribute : Attribute
{
	public readonly string Path;
	public EndpointAttribute(string path) { Path = path; }
}

public static partial class Handlers
{
	public const int NG_PARAM = 2010;
	public const int NG_NULL_STRING = 2009;
	public const int NG_NICKNAME_EMPTY = 2011;
	public const int NG_NICKNAME = 2012;
	public const int NG_DECK_NUM = 6011;
	public const int NG_DECK = 6012;
	public const int NG_PARAMETER = 8001;

	public const int StaminaSeconds = 300;
	public const int EnergySeconds = 1800;
	const int NicknameMax = 12;
	const int DeckSlots = 9;
	// ITEM_ISSUE rows with this issue_id are what a new player starts with.
	const int StarterIssue = 900;
	// The opening's starter decks 1 to 3 (deck_info) and their MYCHAR: the client sends the carousel's
	// first two characters as decks 2 and 1 (OpeningStory.OpeningEnd).
	static readonly int[] StarterChars = { 2, 1, 3 };
	// ITEM_CATEGORY 4 (AP points) is an item_master category, but it is kept as a balance.
	const int ApCategory = 4;
	static readonly string[] OtherBundles = { "BGM", "BGM_MENU", "SE", "VOICE", "skillEff", "dungeonicon", "Map", "Mychara", "MycharaIcon", "CM", "RaidIcon", "MycharaSkill", "Item" };

	public static readonly Dictionary<string, Handler> Table = new Dictionary<string, Handler>
	{
		{ "/user/regist/", Regist },
		{ "/home/ver_check/", VerCheck },
		{ "/system/download/parts_check/", PartsCheck },
		{ "/system/download/resource/", Resource },
		{ "/home/startup/", Startup },
		{ "/home/home/", Home },
		{ "/system/picture_book/", PictureBook },
		{ "/card/card/deck_edit_insert/", DeckInsert },
		{ "/card/card/card_deck_info/", DeckInfo },
		{ "/mission/mission/mission_update/", MissionUpdate },
		{ "/tutorial/tutorial/", Tutorial },
		{ "/user/nickname/", Nickname },
		{ "/tutorial/tutorial/initial_deck/", InitialDeck },
	};

	static Handlers()
	{
		foreach (System.Reflection.MethodInfo m in typeof(Handlers).GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
			foreach (EndpointAttribute e in m.GetCustomAttributes(typeof(EndpointAttribute), false))
				Table[e.Path] = (Handler)Delegate.CreateDelegate(typeof(Handler), m);
	}

	// The handler for a path: its own, or that of the path without a trailing id.
	public static Handler Find(string path, out string id)
	{
		Handler h;
		id = null;
		if (Table.TryGetValue(path, out h))
			return h;
		string trimmed = path.TrimEnd('/');
		int cut = trimmed.LastIndexOf('/');
		if (cut > 0 && Table.TryGetValue(trimmed.Substring(0, cut + 1), out h))
			id = trimmed.Substring(cut + 1);
		return h;
	}

	// ---- JSON helpers ----

	public static JSONObject Obj(params object[] kv)
	{
		JSONObject j = new JSONObject(JSONObject.Type.OBJECT);
		for (int i = 0; i < kv.Length; i += 2)
			j.AddField((string)kv[i], Val(kv[i + 1]));
		return j;
	}

	static JSONObject Val(object v)
	{
		if (v is JSONObject)
			return (JSONObject)v;
		if (v is string)
			return new JSONObject(JSONObject.Type.STRING) { str = (string)v };
		if (v is bool)
			return new JSONObject(JSONObject.Type.BOOL) { b = (bool)v };
		if (v == null)
			return new JSONObject();
		return new JSONObject(JSONObject.Type.NUMBER) { n = Convert.ToDouble(v) };
	}

	public static JSONObject Arr(IEnumerable<object> items)
	{
		JSONObject j = new JSONObject(JSONObject.Type.ARRAY);
		foreach (object o in items)
			j.Add(Val(o));
		return j;
	}

	// ---- player rules ----

	public static string Day(DateTime t) { return t.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture); }

	static Row Rank(Call c, Player p) { return c.M.Find("USER_RANK", "id", p.rank); }

	public static int MaxStamina(Call c, Player p) { return Rank(c, p).Int("max_stamina"); }

	public static int MaxEnergy(Call c, Player p) { return Rank(c, p).Int("max_reid"); }

	// Stamina and energy gain one point per period while below their maximum.
	public static void Refresh(Call c, Player p)
	{
		Regen(c.Unix, ref p.stamina, ref p.stamina_at, MaxStamina(c, p), StaminaSeconds);
		Regen(c.Unix, ref p.energy, ref p.energy_at, MaxEnergy(c, p), EnergySeconds);
	}

	static void Regen(long now, ref int value, ref long at, int max, int period)
	{
		if (value >= max)
		{
			at = now;
			return;
		}
		long gained = (now - at) / period;
		value = (int)Math.Min(max, value + gained);
		at = value >= max ? now : at + gained * period;
	}

	public static long SecondsToNext(Call c, int value, int max, long at, int period)
	{
		return value >= max ? 0 : period - (c.Unix - at);
	}

	static int NewId(Player p) { return p.next_id++; }

	static int AddCard(Call c, Player p, int cid, int lv)
	{
		if (c.M.Find("CARD_DATA", "id", cid) == null)
			throw new ApiError(Server.NG_SERVER, "no CARD_DATA " + cid);
		Card card = new Card { id = NewId(p), cid = cid, lv = Math.Max(1, lv) };
		p.cards.Add(card);
		if (!p.book.Contains(cid))
			p.book.Add(cid);
		return card.id;
	}

	static void AddItem(Player p, int itemId, int count)
	{
		Owned o = p.items.FirstOrDefault(i => i.item_id == itemId);
		if (o == null)
			p.items.Add(o = new Owned { item_id = itemId });
		o.count += count;
	}

	// Gives the player every active ITEM_ISSUE row of an issue, by the category's table.
	static void Grant(Call c, Player p, int issueId)
	{
		foreach (Row r in c.M.Where("ITEM_ISSUE", "issue_id", issueId).Where(r => r.Int("active_flag") == 1))
		{
			int count = r.Int("item_count");
			int category = r.Int("category_id");
			switch (c.M.Find("ITEM_CATEGORY", "id", category)["table_name"])
			{
				case "item_charge_master": p.free_ball += count; break;
				case "coin": p.coin += count; break;
				case "card_master":
					for (int i = 0; i < count; i++)
						AddCard(c, p, r.Int("target_id"), r.Int("item_level"));
					break;
				case "mycharacter_master":
					if (!p.mychars.Any(m => m.chara_id == r.Int("target_id")))
						p.mychars.Add(new MyChar { id = NewId(p), chara_id = r.Int("target_id") });
					break;
				default:
					if (category == ApCategory)
						p.ap += count;
					else
						AddItem(p, r.Int("target_id"), count);
					break;
			}
		}
		c.Changed = true;
	}

	// ---- JSON views of the player ----

	// The value a card skill has at a card level: base at level 1, max at the grow type's last
	// level, straight between.
	static JSONObject CardSkill(Call c, Row cs, int lv)
	{
		int baseValue = 0, maxValue = 0, place = 0;
		int target = cs.Int("target_id");
		switch (cs["table_name"])
		{
			case "skill_master":
			case "skill_abnormal_state_master":
				Row s = c.M.Find(cs["table_name"] == "skill_master" ? "SKILL" : "SKILL_ABNORMAL", "id", target);
				baseValue = s.Int("base_value");
				maxValue = s.Int("max_value");
				place = s.Int("influence_place");
				break;
			case "skill_etc_master":
				baseValue = maxValue = c.M.Find("SKILL_ETC", "id", target).Int("value");
				break;
		}
		Row grow = c.M.Where("SKILL_CARD_GROW", "grow_type", cs.Int("skill_card_grow_type")).LastOrDefault();
		int top = grow == null ? 1 : grow.Int("max_level");
		int val = lv >= top ? maxValue : baseValue + (maxValue - baseValue) * (lv - 1) / Math.Max(1, top - 1);
		return Obj("skill_id", cs.Int("skill_id"), "lv_up_skill_id", lv, "val", val, "influence_place", place);
	}

	static JSONObject CardJson(Call c, Card card)
	{
		int skill = c.M.Find("CARD_DATA", "id", card.cid).Int("skill_id");
		return Obj("id", card.id, "cid", card.cid, "crd_lv", card.lv, "favorite_flag", card.favorite, "card_exp", card.exp,
			"picup_flag", 0, "brk_ct", card.brk_ct, "crd_sk", Arr(c.M.Where("CARD_SKILL", "skill_id", skill).Select(cs => CardSkill(c, cs, card.lv))));
	}

	static JSONObject MyCharJson(Call c, MyChar m)
	{
		Row r = c.M.Find("MYCHAR", "id", m.chara_id);
		return Obj("id", m.id, "chara_id", m.chara_id, "offense_pw", r.Int("base_offense_power") + TreeBonus(c, m, SubjectAtk),
			"def_pw", r.Int("base_defense_power") + TreeBonus(c, m, SubjectDef), "recuperative_pw", r.Int("base_recuperative_power") + TreeBonus(c, m, SubjectRecov),
			"hp", r.Int("base_hp") + TreeBonus(c, m, SubjectHp), "total_lv", m.lv,
			"chara_skill", Arr(new object[] { Obj("skill_id", r.Int("mycharacter_skill_id"), "level", m.skill_lv) }),
			"chara_passive_skill", Arr(new object[0]));
	}

	static JSONObject DeckJson(Deck d)
	{
		JSONObject j = Obj("id", d.id);
		for (int i = 0; i < DeckSlots; i++)
			j.AddField("cid" + (i + 1), d.cards[i]);
		j.AddField("user_mychara_id", d.mychar);
		return j;
	}

	static JSONObject MissionJson(MissionState m)
	{
		return Obj("mission_id", m.mission_id, "count", m.count, "end_flag", m.end_flag, "item_get_flag", m.item_get_flag, "update_at", m.update_at);
	}

	// ---- endpoints ----

	// Makes a player from USER_RANK 1 and the starter ITEM_ISSUE rows, with one deck of the first cards.
	static JSONObject Regist(Call c)
	{
		string code = null, app = null;
		if (!c.Inner.GetField(ref code, "regist_code") || code == "" || !c.Inner.GetField(ref app, "app_ver"))
			throw new ApiError(Server.NG_REQUEST, "no regist_code/app_ver");
		Player p = new Player { user_id = c.Store.next_user_id++, device_id = Guid.NewGuid().ToString("N"), app_ver = app };
		p.show_id = ((123456789L + p.user_id * 1000003L) % 1000000000L).ToString("D9");
		c.SetPlayer(p);
		p.stamina = MaxStamina(c, p);
		p.energy = MaxEnergy(c, p);
		p.stamina_at = p.energy_at = c.Unix;
		Grant(c, p, StarterIssue);
		Deck deck = new Deck { id = 1 };
		for (int i = 0; i < DeckSlots && i < p.cards.Count; i++)
			deck.cards[i] = p.cards[i].id;
		p.decks.Add(deck);
		c.Store.players.Add(p);
		c.Changed = true;
		return Obj("user_id", p.user_id, "show_id", p.show_id, "device_id", p.device_id);
	}

	static JSONObject VerCheck(Call c)
	{
		string app = null;
		if (!c.Req.GetField(ref app, "app_ver"))
			throw new ApiError(Server.NG_REQUEST, "no app_ver");
		if (c.P.app_ver != app)
		{
			c.P.app_ver = app;
			c.Changed = true;
		}
		return Obj();
	}

	// Every master table, plus the asset bundles the masters name (all blank placeholders here).
	static JSONObject PartsCheck(Call c)
	{
		Player p = c.P;
		JSONObject url = Obj();
		foreach (KeyValuePair<string, int> t in c.M.Versions)
			url.AddField("master/" + t.Key, t.Value);
		List<string> bundles = OtherBundles.Select(b => "other/" + b).ToList();
		bundles.AddRange(c.M.Rows("CARD_DATA").Select(r => string.Format("card/c{0:D5}", r.Int("id"))));
		bundles.AddRange(c.M.Rows("ENEMY").Select(r => string.Format("Enemy/{0:D5}", r.Int("enemy_picture_id"))));
		bundles.AddRange(c.M.Rows("QUEST").Select(r => string.Format("Bg/{0:D4}bg", r.Int("background_id"))));
		foreach (string b in bundles.Distinct())
			url.AddField(b, 1);
		return Obj("url", url);
	}

	// The client reads nothing from this reply.
	static JSONObject Resource(Call c)
	{
		Player p = c.P;
		return Obj();
	}

	// The first call of a day moves the login-bonus day on and grants it, and today's calendar bonus.
	static JSONObject Startup(Call c)
	{
		Player p = c.P;
		// AP earned as a quest helper since the last call is paid out here.
		int gotAp = p.helper_ap;
		p.ap += gotAp;
		p.helper_ap = 0;
		c.Changed |= gotAp != 0;
		JSONObject res = Obj("get_ap", gotAp, "user_ap", p.ap);
		string today = Day(c.Now);
		if (p.last_login != today)
		{
			List<Row> bonuses = c.M.Rows("BONUS").Where(r => r.Int("active_flag") == 1 && r.Int("type") == 0
				&& DateTime.Parse(r["begin_at"], CultureInfo.InvariantCulture) < c.Now && DateTime.Parse(r["end_at"], CultureInfo.InvariantCulture) > c.Now)
				.OrderBy(r => r.Int("lapsed_days")).ToList();
			if (bonuses.Count > 0)
			{
				p.login_days = p.login_days % bonuses.Max(r => r.Int("lapsed_days")) + 1;
				Row bonus = bonuses.FirstOrDefault(r => r.Int("lapsed_days") >= p.login_days) ?? bonuses[0];
				Grant(c, p, bonus.Int("id"));
				res.AddField("id_list", Arr(new object[] { bonus.Int("id") }));
			}
			int period = c.Now.Year * 100 + c.Now.Month;
			if (p.calendar_period != period)
			{
				p.calendar_period = period;
				p.calendar_days.Clear();
			}
			Row day = c.M.Rows("BONUS_CALENDER").FirstOrDefault(r => r.Int("period") == period && r.Int("day") == c.Now.Day);
			if (day != null && !p.calendar_days.Contains(c.Now.Day))
			{
				Grant(c, p, day.Int("issue_id"));
				p.calendar_days.Add(c.Now.Day);
			}
			p.last_login = today;
			c.Changed = true;
		}
		res.AddField("day_list", Arr(p.calendar_days.Cast<object>()));
		return res;
	}

	static JSONObject Home(Call c)
	{
		Player p = c.P;
		Refresh(c, p);
		Row rank = Rank(c, p);
		JSONObject home = Obj("nickname", p.nickname, "user_rank", p.rank, "user_exp", p.exp, "user_stamina", p.stamina,
			"user_coin", p.coin, "present_count", p.presents.Count, "info", 0, "user_energy", p.energy, "max_stamina", rank.Int("max_stamina"),
			"max_card", p.max_card, "max_deck", rank.Int("deck_count"), "user_follow", p.max_follow,
			"user_deck_cost", rank.Int("deck_cost"), "comp_ball", p.comp_ball, "free_ball", p.free_ball);
		JSONObject items = Obj("del_flag", 0, "item", Arr(p.items.Where(i => i.count > 0).Select(i => Obj("item_id", i.item_id, "item_count", i.count))));
		return Arr(new object[] { Obj("home", home, "card", Arr(p.cards.Select(x => CardJson(c, x))),
			"mychar", Arr(p.mychars.Select(m => MyCharJson(c, m))), "deck", Arr(p.decks.Select(DeckJson)),
			"mission", Arr(p.missions.Select(MissionJson)), "item", items, "get_present", p.presents.Count > 0 ? 1 : 0) });
	}

	static JSONObject PictureBook(Call c)
	{
		Player p = c.P;
		return Arr(new object[] { Obj("get_count", p.book.Count, "main", Arr(p.book.Select(id => Obj("card_id", id)))) });
	}

	// req is a list of whole decks; each replaces the deck of the same id. All are checked first.
	static JSONObject DeckInsert(Call c)
	{
		Player p = c.P;
		int count = Rank(c, p).Int("deck_count");
		List<Deck> decks = new List<Deck>();
		foreach (JSONObject j in c.ReqList)
		{
			Deck d = new Deck { id = c.Int(j, "deck_id"), mychar = c.Int(j, "user_mycharacter_id") };
			if (d.id < 1 || d.id > count)
				throw new ApiError(NG_DECK_NUM, "deck_id " + d.id);
			if (d.mychar != 0 && !p.mychars.Any(m => m.id == d.mychar))
				throw new ApiError(NG_DECK, "mychar " + d.mychar + " not owned");
			for (int i = 0; i < DeckSlots; i++)
			{
				int id = d.cards[i] = c.Int(j, "card_id_" + (i + 1));
				if (id != 0 && (!p.cards.Any(x => x.id == id) || Array.IndexOf(d.cards, id) < i))
					throw new ApiError(NG_DECK, "card " + id + " not owned or twice");
			}
			decks.Add(d);
		}
		foreach (Deck d in decks)
		{
			p.decks.RemoveAll(x => x.id == d.id);
			p.decks.Add(d);
		}
		p.decks.Sort((a, b) => a.id - b.id);
		c.Changed = true;
		return Arr(p.decks.Select(DeckJson));
	}

	static JSONObject DeckInfo(Call c) { return Arr(c.P.decks.Select(DeckJson)); }

	static JSONObject MissionUpdate(Call c)
	{
		Player p = c.P;
		foreach (JSONObject j in c.ReqList)
		{
			int id = c.Int(j, "mission_id");
			Row mission = c.M.Find("MISSION", "id", id);
			if (mission == null)
				throw new ApiError(NG_PARAMETER, "no mission " + id);
			MissionState m = p.missions.FirstOrDefault(x => x.mission_id == id);
			if (m == null)
				p.missions.Add(m = new MissionState { mission_id = id });
			m.count = Math.Max(0, c.Int(j, "now_count"));
			m.end_flag = m.count >= mission.Int("max_count") ? 1 : 0;
			m.update_at = c.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}
		p.missions.Sort((a, b) => a.mission_id - b.mission_id);
		c.Changed = true;
		return Arr(p.missions.Select(MissionJson));
	}

	static JSONObject Tutorial(Call c)
	{
		Player p = c.P;
		int step = c.Int("tutorial_progress");
		if (step < 0)
			throw new ApiError(NG_PARAM, "tutorial_progress " + step);
		if (step > p.tutorial_progress)
		{
			p.tutorial_progress = step;
			c.Changed = true;
		}
		return Obj("tutorial_progress", p.tutorial_progress);
	}

	static JSONObject Nickname(Call c)
	{
		Player p = c.P;
		JSONObject v = c.Req.GetField("nickname");
		if (v == null)
			throw new ApiError(NG_NULL_STRING, "no nickname");
		if (!v.IsString)
			throw new ApiError(NG_PARAM, "nickname is not a string");
		string name = v.str.Trim();
		if (name == "")
			throw new ApiError(NG_NICKNAME_EMPTY, "empty nickname");
		if (name.Length > NicknameMax || name.Any(char.IsControl))
			throw new ApiError(NG_NICKNAME, "bad nickname");
		p.nickname = name;
		c.Changed = true;
		return Obj("nickname", name);
	}

	// Gives the chosen starter character and puts it on every deck that has none. Repeating the
	// same choice is harmless; a different second choice is refused.
	static JSONObject InitialDeck(Call c)
	{
		Player p = c.P;
		int deck = c.Int("deck_info");
		if (deck < 1 || deck > StarterChars.Length || c.M.Find("MYCHAR", "id", StarterChars[deck - 1]) == null)
			throw new ApiError(NG_PARAM, "deck_info " + deck);
		int chara = StarterChars[deck - 1];
		if (p.mychars.Count > 0 && !p.mychars.Any(m => m.chara_id == chara))
			throw new ApiError(NG_PARAM, "starter already chosen");
		if (p.mychars.Count == 0)
		{
			MyChar m = new MyChar { id = NewId(p), chara_id = chara };
			p.mychars.Add(m);
			foreach (Deck d in p.decks.Where(d => d.mychar == 0))
				d.mychar = m.id;
			c.Changed = true;
		}
		return Obj("mychar", Arr(p.mychars.Select(m => MyCharJson(c, m))), "deck", Arr(p.decks.Select(DeckJson)));
	}
}
