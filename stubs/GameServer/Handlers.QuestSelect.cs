// The game server stand-in's events: the list on offer, a day or limited event's quests (start, result, continue,
// give-up), its points and ranking, and the ranking reward.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public class EventState { public int event_id, point, reward_claimed; }

public partial class Player
{
	public List<EventState> events = new List<EventState>();
	public List<int> cleared_event_quests = new List<int>();
	// The event quest started and not yet ended (0: none), and its event and helper.
	public int playing_event_quest, playing_event, playing_event_helper;
}

public static partial class Handlers
{
	public const int NG_EVENT = 8101;
	public const int NG_EVENT_REWARD = 8102;
	const int RankingTopCount = 50;
	const int RankingNearCount = 5;

	static DateTime EventDate(Row e, string col) { return DateTime.Parse(e[col], CultureInfo.InvariantCulture); }

	static bool EventRunning(Call c, Row e)
	{
		return e.Int("active_flg") == 1 && EventDate(e, "start_date") <= c.Now && EventDate(e, "end_date") >= c.Now;
	}

	static bool EventEnded(Call c, Row e) { return e.Int("active_flg") == 1 && EventDate(e, "end_date") < c.Now; }

	// An event by the id after the path, of the kind the path names: day quests (default_flag 0) or limited ones.
	static Row PathEvent(Call c, bool day)
	{
		int id;
		Row e = int.TryParse(c.PathId, out id) ? c.M.Find("EVENT", "id", id) : null;
		if (e == null || (e.Int("default_flag") == 0) != day || e.Int("active_flg") != 1)
			throw new ApiError(NG_EVENT, "no " + (day ? "day" : "limited") + " event " + c.PathId);
		return e;
	}

	static EventState PlayerEvent(Player p, int eventId)
	{
		EventState s = p.events.FirstOrDefault(x => x.event_id == eventId);
		if (s == null)
			p.events.Add(s = new EventState { event_id = eventId });
		return s;
	}

	static IEnumerable<Row> EventQuests(Call c, Row e)
	{
		List<int> dungeons = c.M.Where("EVENT_DUNGEON", "event_id", e.Int("id")).Select(d => d.Int("dungeon_id")).ToList();
		return c.M.Rows("EVENT_QUEST").Where(q => dungeons.Contains(q.Int("dungeon_id"))).OrderBy(q => q.Int("order"));
	}

	// The players with points in an event, best first; equal points share a rank.
	static List<KeyValuePair<Player, int>> Ranking(Call c, int eventId)
	{
		List<Player> ranked = c.Store.players.Where(x => x.events.Any(s => s.event_id == eventId && s.point > 0))
			.OrderByDescending(x => PlayerEvent(x, eventId).point).ThenBy(x => x.user_id).ToList();
		return ranked.Select(x => new KeyValuePair<Player, int>(x, 1 + ranked.Count(y => PlayerEvent(y, eventId).point > PlayerEvent(x, eventId).point))).ToList();
	}

	static int RankOf(Call c, Player p, int eventId)
	{
		return Ranking(c, eventId).Where(r => r.Key == p).Select(r => r.Value).FirstOrDefault();
	}

	// The reward rows of an event that a rank earns.
	static List<Row> RankRewards(Call c, Row e, int rank)
	{
		List<int> rewards = c.M.Where("QUEST_EVENT_REWARD", "event_id", e.Int("id")).Where(r => rank > 0 && r.Int("from_rank") <= rank && rank <= r.Int("to_rank"))
			.Select(r => r.Int("id")).ToList();
		return c.M.Where("QUEST_EVENT_REWARD_ITEM", "event_id", e.Int("id")).Where(r => rewards.Contains(r.Int("reward_id"))).ToList();
	}

	// A limited event that has ended and whose ranking reward the player has yet to claim.
	static bool RewardWaiting(Call c, Player p, Row e)
	{
		return e.Int("default_flag") != 0 && EventEnded(c, e) && PlayerEvent(p, e.Int("id")).reward_claimed == 0
			&& RankRewards(c, e, RankOf(c, p, e.Int("id"))).Count > 0;
	}

	// The running events (display_type 0), and the ended limited events whose ranking reward the player has yet
	// to claim (display_type 1).
	[Endpoint("/home/notice/event/")]
	static JSONObject EventCheck(Call c)
	{
		Player p = c.P;
		List<object> list = new List<object>();
		foreach (Row e in c.M.Rows("EVENT"))
		{
			bool running = EventRunning(c, e);
			if (!running && !RewardWaiting(c, p, e))
				continue;
			Row info = c.M.Rows("INFOMATION").FirstOrDefault(r => r.Int("information_event_id") == e.Int("id") && r.Int("active_flag") == 1);
			list.Add(Obj("information_id", info == null ? 0 : info.Int("id"), "event_id", e.Int("id"), "display_type", running ? 0 : 1,
				"up_type", 0, "end_time", e["end_date"]));
		}
		return Arr(list);
	}

	// An event's page: the player's points and rank, and its quests with whether each was cleared. display_type
	// tells the ranking what to show: 1 the list (running), 2 only the own rank (day events), 3 the list and
	// the reward to claim (ended, with a rank that earns one), 4 the list alone (ended).
	static JSONObject EventInfo(Call c, bool day)
	{
		Player p = c.P;
		Row e = PathEvent(c, day);
		if (!EventRunning(c, e) && (day || !EventEnded(c, e)))
			throw new ApiError(NG_EVENT, "event " + e["id"] + " is not on");
		EventState s = PlayerEvent(p, e.Int("id"));
		int rank = RankOf(c, p, e.Int("id"));
		int display = day ? 2 : EventRunning(c, e) ? 1 : RewardWaiting(c, p, e) ? 3 : 4;
		JSONObject quests = Obj();
		foreach (Row q in EventQuests(c, e))
			quests.AddField(q["id"], Obj("clear", p.cleared_event_quests.Contains(q.Int("id")) ? 1 : 0, "challenge", Obj()));
		return Obj("event_id", e.Int("id"), "display_type", display, "event_point", s.point, "event_ranking", rank,
			"end_date", e["end_date"], "quest", quests);
	}

	[Endpoint("/event_quest/day_quest/info/")]
	static JSONObject DayEventInfo(Call c) { return EventInfo(c, true); }

	[Endpoint("/event_quest/event_quest/info/")]
	static JSONObject LimitedEventInfo(Call c) { return EventInfo(c, false); }

	// Starts a quest of a running event with one of the player's decks and a player as helper, for the quest's
	// point (its stamina); the enemies of each stage are drawn from its ENEMY_GROUP rows by their odds.
	static JSONObject EventStart(Call c, bool day)
	{
		Player p = c.P;
		Row e = PathEvent(c, day);
		Row quest = EventQuests(c, e).FirstOrDefault(q => q.Int("id") == c.Int("quest_id"));
		if (!EventRunning(c, e) || quest == null)
			throw new ApiError(NG_EVENT, "quest " + c.Int("quest_id") + " of event " + e["id"] + " not open");
		Deck deck = p.decks.FirstOrDefault(d => d.id == c.Int("deck_id"));
		if (deck == null)
			throw new ApiError(NG_DECK_NUM, "deck_id " + c.Int("deck_id"));
		MyChar m = p.mychars.FirstOrDefault(x => x.id == deck.mychar);
		if (m == null || m.chara_id != c.Int("mychar_id") || deck.cards.All(id => id == 0))
			throw new ApiError(NG_DECK, "deck " + deck.id + " has no character " + c.Int("mychar_id") + " or no card");
		Player helper = c.Store.Get(c.Int("follow"));
		if (helper == null || helper == p)
			throw new ApiError(NG_PARAMETER, "no helper " + c.Int("follow"));
		Refresh(c, p);
		if (p.stamina < quest.Int("point"))
			throw new ApiError(NG_PARAMETER, "stamina " + p.stamina + " < " + quest.Int("point"));
		p.stamina -= quest.Int("point");
		p.playing_event_quest = quest.Int("id");
		p.playing_event = e.Int("id");
		p.playing_event_helper = helper.user_id;
		c.Changed = true;
		return Arr(new object[] { Obj("stage", Stages(c, p, quest)) });
	}

	[Endpoint("/event_quest/day_quest/start/")]
	static JSONObject DayEventStart(Call c) { return EventStart(c, true); }

	[Endpoint("/event_quest/event_quest/start/")]
	static JSONObject LimitedEventStart(Call c) { return EventStart(c, false); }

	// The started event quest is won: it counts as cleared, the event's points grow by the quest's rank_exp
	// times the event's magnification, and it gives what a quest's clear gives (QuestClear): the quest's rank
	// exp and each reported enemy's exp and coins, the coins, gems and drops the battle reports, and a rank up. The
	// reply is a quest result's, which GameMain and QuestResult read alike for every kind of quest; an event
	// quest finds no raid boss.
	static JSONObject EventResult(Call c, bool day)
	{
		Player p = c.P;
		Row e = PathEvent(c, day);
		if (p.playing_event != e.Int("id") || p.playing_event_quest != c.Int("quest_id"))
			throw new ApiError(NG_EVENT, "quest " + c.Int("quest_id") + " of event " + e["id"] + " was not started");
		Row quest = c.M.Find("EVENT_QUEST", "id", p.playing_event_quest);
		int exp, coin;
		List<object> items = Reward(c, p, quest, out exp, out coin);
		PlayerEvent(p, e.Int("id")).point += quest.Int("rank_exp") * Math.Max(1, e.Int("magnification"));
		if (!p.cleared_event_quests.Contains(quest.Int("id")))
			p.cleared_event_quests.Add(quest.Int("id"));
		p.playing_event_quest = p.playing_event = p.playing_event_helper = 0;
		return Arr(new object[] { Obj("get_exp", exp, "get_coin", coin, "user_rank", p.rank, "raidboss_id", 0, "raid_type", 0, "item", Arr(items)) });
	}

	[Endpoint("/event_quest/day_quest/result/")]
	static JSONObject DayEventResult(Call c) { return EventResult(c, true); }

	[Endpoint("/event_quest/event_quest/result/")]
	static JSONObject LimitedEventResult(Call c) { return EventResult(c, false); }

	// A lost event quest goes on for 1 or 2 gems, while it is being played.
	static JSONObject EventContinue(Call c, bool day)
	{
		Player p = c.P;
		Row e = PathEvent(c, day);
		int gems = c.Int("r_ball");
		if (p.playing_event != e.Int("id") || p.playing_event_quest == 0)
			throw new ApiError(NG_EVENT, "no quest of event " + e["id"] + " is being played");
		if (gems < 1 || gems > 2 || p.free_ball + p.comp_ball < gems)
			throw new ApiError(NG_PARAMETER, "r_ball " + gems + " of " + (p.free_ball + p.comp_ball));
		SpendGems(p, gems);
		c.Changed = true;
		return Obj("comp_ball", p.comp_ball, "free_ball", p.free_ball);
	}

	[Endpoint("/event_quest/day_quest/game_continue/")]
	static JSONObject DayEventContinue(Call c) { return EventContinue(c, true); }

	[Endpoint("/event_quest/event_quest/game_continue/")]
	static JSONObject LimitedEventContinue(Call c) { return EventContinue(c, false); }

	// The event quest being played ends without a clear or points; its stamina stays spent.
	static JSONObject EventGiveUp(Call c, bool day)
	{
		Player p = c.P;
		Row e = PathEvent(c, day);
		if (p.playing_event != e.Int("id") || p.playing_event_quest != c.Int("quest_id"))
			throw new ApiError(NG_EVENT, "quest " + c.Int("quest_id") + " of event " + e["id"] + " is not being played");
		p.playing_event_quest = p.playing_event = p.playing_event_helper = 0;
		c.Changed = true;
		return Obj();
	}

	[Endpoint("/event_quest/day_quest/give_up/")]
	static JSONObject DayEventGiveUp(Call c) { return EventGiveUp(c, true); }

	[Endpoint("/event_quest/event_quest/give_up/")]
	static JSONObject LimitedEventGiveUp(Call c) { return EventGiveUp(c, false); }

	static JSONObject RankingJson(Call c, List<KeyValuePair<Player, int>> rows, int eventId)
	{
		return Arr(new object[] { Obj("ranking", Arr(rows.Select(r =>
		{
			JSONObject j = HelperJson(c, r.Key);
			j.AddField("event_ranking", r.Value);
			j.AddField("event_point", PlayerEvent(r.Key, eventId).point);
			return (object)j;
		}))) });
	}

	// The best RankingTopCount players of a limited event.
	[Endpoint("/event_quest/event_quest/ranking_top/")]
	static JSONObject RankingTop(Call c)
	{
		Player p = c.P;
		Row e = PathEvent(c, false);
		return RankingJson(c, Ranking(c, e.Int("id")).Take(RankingTopCount).ToList(), e.Int("id"));
	}

	// The players ranked around the player (RankingNearCount either side); none while the player has no points.
	[Endpoint("/event_quest/event_quest/ranking_near/")]
	static JSONObject RankingNear(Call c)
	{
		Player p = c.P;
		Row e = PathEvent(c, false);
		List<KeyValuePair<Player, int>> all = Ranking(c, e.Int("id"));
		int at = all.FindIndex(r => r.Key == p);
		List<KeyValuePair<Player, int>> near = at < 0 ? new List<KeyValuePair<Player, int>>()
			: all.Skip(Math.Max(0, at - RankingNearCount)).Take(RankingNearCount * 2 + 1).ToList();
		return RankingJson(c, near, e.Int("id"));
	}

	// Once a limited event has ended, the reward of the player's final rank, once.
	[Endpoint("/event_quest/event_quest/rank_reward_get/")]
	static JSONObject RankRewardGet(Call c)
	{
		Player p = c.P;
		Row e = PathEvent(c, false);
		if (!EventEnded(c, e))
			throw new ApiError(NG_EVENT_REWARD, "event " + e["id"] + " has not ended");
		EventState s = PlayerEvent(p, e.Int("id"));
		List<Row> items = RankRewards(c, e, RankOf(c, p, e.Int("id")));
		if (s.reward_claimed != 0 || items.Count == 0)
			throw new ApiError(NG_EVENT_REWARD, s.reward_claimed != 0 ? "reward already claimed" : "no reward for this rank");
		foreach (Row r in items)
			GrantItem(c, p, r.Int("category_id"), r.Int("item_id"), r.Int("item_count"));
		s.reward_claimed = 1;
		c.Changed = true;
		return Arr(items.Select(r => (object)Obj("item", Obj("category_id", r.Int("category_id"), "item_id", r.Int("item_id"), "item_count", r.Int("item_count")))));
	}

	// Gives one reward by its category's table, as Grant gives an ITEM_ISSUE row.
	static void GrantItem(Call c, Player p, int category, int itemId, int count)
	{
		switch (c.M.Find("ITEM_CATEGORY", "id", category)["table_name"])
		{
			case "item_charge_master": p.free_ball += count; break;
			case "coin": p.coin += count; break;
			case "card_master":
				for (int i = 0; i < count; i++)
					AddCard(c, p, itemId, 1);
				break;
			default:
				if (category == ApCategory)
					p.ap += count;
				else
					AddItem(p, itemId, count);
				break;
		}
	}
}
