// The game server stand-in's quests: which are open, the helpers on offer, a player's detail, and a quest's start.
using System;
using System.Collections.Generic;
using System.Linq;

public class Drop { public int category_id, target_id, count; }

public partial class Player
{
	public List<int> cleared_quests = new List<int>();
	// The quest started and not yet ended (0: none), with its level, deck and helper.
	public int playing_quest, playing_level, playing_deck, playing_helper;
	// What the enemies of the quest last started drop, as its start offered it.
	public List<Drop> playing_drops = new List<Drop>();
}

public static partial class Handlers
{
	// How many helpers besides the followed ones /quest/info/ offers.
	const int HelperOffer = 10;
	// ENEMY_GROUP's enemy columns: enemy_id_1..3 and enemy_level_1..3.
	const int GroupEnemies = 3;
	// ENEMY_DROP's drop_odds are in this many (Connect's ENEMY_ITEM_DROP_MAX).
	const int DropOddsMax = 100;
	static readonly Random StageDraw = new Random();

	static int QuestMap(Call c, Row quest) { return c.M.Find("QUEST_DUNGEON", "dungeon_id", quest.Int("dungeon_id")).Int("map_id"); }

	// A dungeon that no quest releases is open from the start, another once a cleared quest names it as
	// release_dungeon_id. Its first level opens with it, a higher level once every quest of the level below
	// on its map is cleared; within a level the quests open in order, each once the one before it is cleared.
	public static bool QuestOpen(Call c, Player p, Row quest)
	{
		int dungeon = quest.Int("dungeon_id");
		int level = quest.Int("dungeon_level");
		List<Row> quests = c.M.Rows("QUEST");
		if (quests.Any(q => q.Int("release_dungeon_id") == dungeon) && !quests.Any(q => q.Int("release_dungeon_id") == dungeon && p.cleared_quests.Contains(q.Int("id"))))
			return false;
		if (level > 0 && quests.Any(q => QuestMap(c, q) == QuestMap(c, quest) && q.Int("dungeon_level") == level - 1 && !p.cleared_quests.Contains(q.Int("id"))))
			return false;
		return !quests.Any(q => q.Int("dungeon_id") == dungeon && q.Int("dungeon_level") == level && q.Int("order") < quest.Int("order") && !p.cleared_quests.Contains(q.Int("id")));
	}

	// The deck a player lends as a helper: the first one.
	static Deck LentDeck(Player p) { return p.decks.OrderBy(d => d.id).FirstOrDefault(); }

	// A player as a helper: the leader card and the character of the lent deck.
	public static JSONObject HelperJson(Call c, Player p)
	{
		Deck deck = LentDeck(p);
		Card leader = deck == null ? null : p.cards.FirstOrDefault(x => x.id == deck.cards.FirstOrDefault(id => id != 0));
		MyChar m = deck == null ? null : p.mychars.FirstOrDefault(x => x.id == deck.mychar);
		Row skill = m == null ? null : c.M.Where("MYCHAR_SKILL", "skill_id", c.M.Find("MYCHAR", "id", m.chara_id).Int("mycharacter_skill_id")).FirstOrDefault(r => r.Int("level") == m.skill_lv);
		return Obj("user_id", p.user_id, "nickname", p.nickname, "user_rank", p.rank, "active_at", p.last_login, "help_count", 0,
			"card_id", leader == null ? 0 : leader.cid, "card_level", leader == null ? 0 : leader.lv, "char_id", m == null ? 0 : m.chara_id,
			"total_level", m == null ? 0 : m.lv, "char_sk", skill == null ? 0 : skill.Int("property_id"), "limitOver", 0, "cool_down", "");
	}

	// For each map with an open quest, the furthest open quest of each dungeon level, from level 0 on: the
	// code takes every quest of the map up to the last level's one as cleared, that one as open (so a map's
	// quests open one at a time, a level once the level below is cleared). And the other players who can help,
	// those with a character: the followed ones, and others last seen first.
	[Endpoint("/quest/info/")]
	static JSONObject QuestInfo(Call c)
	{
		Player p = c.P;
		JSONObject clear = Obj();
		foreach (Row map in c.M.Rows("MAP"))
		{
			List<Row> open = c.M.Rows("QUEST").Where(q => QuestMap(c, q) == map.Int("id") && QuestOpen(c, p, q)).ToList();
			List<object> reached = new List<object>();
			for (int level = 0; open.Any(q => q.Int("dungeon_level") == level); level++)
				reached.Add(open.Where(q => q.Int("dungeon_level") == level).Max(q => q.Int("id")));
			if (reached.Count > 0)
				clear.AddField(map["id"], Arr(reached));
		}
		List<Player> helpers = c.Store.players.Where(x => x != p && LentDeck(x) != null && LentDeck(x).mychar != 0).ToList();
		IEnumerable<Player> others = helpers.Where(x => !p.follows.Contains(x.user_id)).OrderByDescending(x => x.last_login, StringComparer.Ordinal).Take(HelperOffer);
		return Obj("clear", clear, "follow", Obj("user_data", Arr(helpers.Where(x => p.follows.Contains(x.user_id)).Select(x => HelperJson(c, x)))),
			"nora", Arr(others.Select(x => HelperJson(c, x))));
	}

	// A player as another sees them: the lent deck's cards by slot (false where empty) and characters.
	[Endpoint("/user/detail/")]
	static JSONObject UserDetail(Call c)
	{
		Player p = c.P;
		Player target = c.Store.Get(c.Int("target_id"));
		if (target == null)
			throw new ApiError(NG_PARAMETER, "no user " + c.Int("target_id"));
		Deck deck = LentDeck(target);
		MyChar m = deck == null ? null : target.mychars.FirstOrDefault(x => x.id == deck.mychar);
		JSONObject cards = Obj("user_mycharacter_id", m == null ? 0 : m.chara_id);
		for (int i = 0; i < DeckSlots; i++)
		{
			Card card = deck == null ? null : target.cards.FirstOrDefault(x => x.id == deck.cards[i] && x.id != 0);
			cards.AddField((i + 1).ToString(), card == null ? Val(false) : CardJson(c, card));
		}
		return Obj("show_id", target.show_id, "nickname", target.nickname, "rank", target.rank, "cost", Rank(c, target).Int("deck_cost"),
			"user_id", target.user_id, "cool_down", "", "deck", cards, "mychar_info", Arr(target.mychars.Select(x => MyCharJson(c, x))));
	}

	// Starts an open quest at its level with one of the player's decks and a player as helper, for the quest's
	// stamina; the enemies of each stage are drawn from its ENEMY_GROUP rows by their odds.
	[Endpoint("/quest/start/")]
	static JSONObject QuestStart(Call c)
	{
		Player p = c.P;
		Row quest = c.M.Find("QUEST", "id", c.Int("quest_id"));
		if (quest == null || quest.Int("dungeon_level") != c.Int("dungeon_level") || !QuestOpen(c, p, quest))
			throw new ApiError(NG_PARAMETER, "quest " + c.Int("quest_id") + " level " + c.Int("dungeon_level") + " not open");
		Deck deck = p.decks.FirstOrDefault(d => d.id == c.Int("deck_id"));
		if (deck == null)
			throw new ApiError(NG_DECK_NUM, "deck_id " + c.Int("deck_id"));
		MyChar m = p.mychars.FirstOrDefault(x => x.id == deck.mychar);
		if (m == null || m.chara_id != c.Int("mychar_id") || deck.cards.All(id => id == 0))
			throw new ApiError(NG_DECK, "deck " + deck.id + " has no character " + c.Int("mychar_id") + " or no card");
		Player helper = c.Store.Get(c.Int("follow"));
		if (helper == null)
			throw new ApiError(NG_PARAMETER, "no helper " + c.Int("follow"));
		Refresh(c, p);
		if (p.stamina < quest.Int("stamina"))
			throw new ApiError(NG_PARAMETER, "stamina " + p.stamina + " < " + quest.Int("stamina"));
		p.stamina -= quest.Int("stamina");
		p.playing_quest = quest.Int("id");
		p.playing_level = quest.Int("dungeon_level");
		p.playing_deck = deck.id;
		p.playing_helper = helper.user_id;
		c.Changed = true;
		return Arr(new object[] { Obj("stage", Stages(c, p, quest)) });
	}

	// Each stage's enemies, drawn from the quest's ENEMY_GROUP rows of that stage by their odds, and what they
	// drop: each ENEMY_DROP row of an enemy's drop_item_group_id whose levels hold the enemy's, drawn by its
	// drop_odds (the code drops every item offered, from the enemy in slot drop_id); kept for the result.
	static JSONObject Stages(Call c, Player p, Row quest)
	{
		JSONObject stages = Obj();
		p.playing_drops.Clear();
		for (int stage = 1; stage <= quest.Int("stage_count"); stage++)
		{
			List<Row> groups = c.M.Where("ENEMY_GROUP", "enemy_group_id", quest.Int("enemy_group_id")).Where(g => g.Int("stage_count") == stage).ToList();
			int draw = StageDraw.Next(Math.Max(1, groups.Sum(g => g.Int("odds"))));
			Row group = groups.FirstOrDefault(g => (draw -= g.Int("odds")) < 0) ?? groups.FirstOrDefault();
			if (group == null)
				throw new ApiError(Server.NG_SERVER, "no ENEMY_GROUP " + quest.Int("enemy_group_id") + " stage " + stage);
			JSONObject info = Obj("id", group.Int("id"), "enemy_group_id", group.Int("enemy_group_id"), "stage_count", stage, "odds", group.Int("odds"), "text", quest["text"]);
			List<object> drops = new List<object>();
			for (int i = 1; i <= GroupEnemies; i++)
			{
				int lv = group.Int("enemy_level_" + i);
				info.AddField("enemy_id_" + i, group.Int("enemy_id_" + i));
				info.AddField("enemy_level_" + i, lv);
				Row enemy = c.M.Find("ENEMY", "id", group.Int("enemy_id_" + i));
				foreach (Row d in c.M.Where("ENEMY_DROP", "drop_item_group_id", enemy == null ? 0 : enemy.Int("drop_item_group_id"))
					.Where(d => d.Int("level_from") <= lv && lv <= d.Int("level_to") && StageDraw.Next(DropOddsMax) < d.Int("drop_odds")))
				{
					p.playing_drops.Add(new Drop { category_id = d.Int("category_id"), target_id = d.Int("target_id"), count = d.Int("count") });
					drops.Add(Obj("drop_item_group_id", d.Int("drop_item_group_id"), "drop_odds", d.Int("drop_odds"), "level_from", d.Int("level_from"),
						"level_to", d.Int("level_to"), "count", d.Int("count"), "category_id", d.Int("category_id"), "drop_id", i, "target_id", d.Int("target_id")));
				}
			}
			stages.AddField(stage.ToString(), Obj("enemy_info", info, "drop_item", Arr(drops)));
		}
		return stages;
	}
}
