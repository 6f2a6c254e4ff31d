// The game server stand-in's end of a quest battle: its result, the challenge summary, a continue and a give-up.
using System;
using System.Collections.Generic;
using System.Linq;

public static partial class Handlers
{
	public const int NG_QUEST_PLAY = 7000;
	public const int NG_QUEST_STONE = 7001;
	// ITEM_CATEGORY of coins, as the battle reports its drops (gems are GemCategory).
	const int BattleCoinCategory = 2;
	// The MISSION rows of a quest's challenges.
	const int BattleChallengeMission = 1;

	// The quest being played, as /quest/start/ recorded it.
	static Row PlayingQuest(Call c, Player p)
	{
		Row quest = c.M.Find("QUEST", "id", p.playing_quest);
		if (p.playing_quest == 0 || quest == null || c.Int("quest_id") != p.playing_quest)
			throw new ApiError(NG_QUEST_PLAY, "quest " + c.Int("quest_id") + " is not being played");
		return quest;
	}

	// Ends the quest being played as cleared: the quest's rank exp and each reported enemy's exp and coins
	// (by its ENEMY row at its level, straight from base to max over ENEMY_GROW's levels), the coins, gems and
	// drops the battle reports, and a rank up while the exp reaches the next USER_RANK row.
	static JSONObject QuestClear(Call c, Player p, Row quest)
	{
		int exp, coin;
		List<object> items = Reward(c, p, quest, out exp, out coin);
		if (!p.cleared_quests.Contains(quest.Int("id")))
			p.cleared_quests.Add(quest.Int("id"));
		p.playing_quest = 0;
		return Arr(new object[] { Obj("get_exp", exp, "get_coin", coin, "user_rank", p.rank, "user_exp", p.exp, "raidboss_id", RaidFound(c, p, quest),
			"item", Arr(items)) });
	}

	// What a cleared quest (of QUEST or EVENT_QUEST) gives: its rank exp, each reported enemy's exp and coins by its
	// level, the coins and gems the battle reports (its coin skills and fever), and the other items it reports as far
	// as the quest's start offered them as drops; the rank rises with the exp. Returns the gems and drops given.
	static List<object> Reward(Call c, Player p, Row quest, out int exp, out int coin)
	{
		exp = quest.Int("rank_exp");
		coin = 0;
		int gems = 0;
		List<object> items = new List<object>();
		foreach (JSONObject e in c.Req.GetField("enemy").list)
		{
			Row enemy = c.M.Find("ENEMY", "id", c.Int(e, "id"));
			if (enemy == null)
				throw new ApiError(NG_PARAMETER, "no enemy " + c.Int(e, "id"));
			Row grow = c.M.Where("ENEMY_GROW", "grow_type", enemy.Int("enemy_grow_type")).LastOrDefault();
			int top = grow == null ? 1 : Math.Max(1, grow.Int("max_level") - 1);
			int lv = Math.Min(top + 1, Math.Max(1, c.Int(e, "level"))) - 1;
			exp += enemy.Int("base_exp") + (enemy.Int("max_exp") - enemy.Int("base_exp")) * lv / top;
			coin += enemy.Int("base_drop_coin") + (enemy.Int("max_drop_coin") - enemy.Int("base_drop_coin")) * lv / top;
		}
		foreach (JSONObject i in c.Req.GetField("item").list)
		{
			int count = Math.Max(0, c.Int(i, "item_count"));
			int category = c.Int(i, "category_id");
			Drop drop = p.playing_drops.FirstOrDefault(d => d.category_id == category && d.target_id == c.Int(i, "item_id") && d.count == count);
			if (category == BattleCoinCategory)
				coin += count;
			else if (category == GemCategory)
				gems += count;
			else if (drop != null)
			{
				p.playing_drops.Remove(drop);
				GrantItem(c, p, category, drop.target_id, count);
				items.Add(Obj("category_id", category, "item_id", drop.target_id, "item_count", count));
			}
		}
		p.playing_drops.Clear();
		p.coin += coin;
		p.free_ball += gems;
		p.exp += exp;
		for (Row next = c.M.Find("USER_RANK", "id", p.rank + 1); next != null && p.exp >= next.Int("total_exp"); next = c.M.Find("USER_RANK", "id", p.rank + 1))
			p.rank++;
		c.Changed = true;
		if (gems > 0)
			items.Add(Obj("category_id", GemCategory, "item_id", 1, "item_count", gems));
		return items;
	}

	[Endpoint("/quest/result/")]
	static JSONObject QuestResult(Call c)
	{
		Player p = c.P;
		return QuestClear(c, p, PlayingQuest(c, p));
	}

	// The first quest of the tutorial: its clear, and the tutorial's step ("tu") reached with it.
	[Endpoint("/tutorial/tutorial/quest_result/")]
	static JSONObject TutorialQuestResult(Call c)
	{
		Player p = c.P;
		Row quest = PlayingQuest(c, p);
		p.tutorial_progress = Math.Max(p.tutorial_progress, c.Int("tu"));
		return QuestClear(c, p, quest);
	}

	// The quest's challenges (its MISSION rows of the challenge type under its mission_summary_id): 1 where the
	// player has cleared one, 0 where not.
	[Endpoint("/mission/challenge/summary")]
	static JSONObject ChallengeSummary(Call c)
	{
		Player p = c.P;
		// The id is the quest being played: an event quest's while one is.
		Row quest = c.M.Find(p.playing_event_quest == c.Int("id") ? "EVENT_QUEST" : "QUEST", "id", c.Int("id"));
		if (quest == null)
			throw new ApiError(NG_PARAMETER, "no quest " + c.Int("id"));
		JSONObject challenge = Obj();
		foreach (Row m in c.M.Rows("MISSION").Where(m => m.Int("mission_type") == BattleChallengeMission && m.Int("summary_id") == quest.Int("mission_summary_id")))
			challenge.AddField(m["id"], p.missions.Any(x => x.mission_id == m.Int("id") && x.end_flag == 1) ? 1 : 0);
		return Obj("challenge", challenge);
	}

	// Continues the lost quest being played for r_ball gems, the paid ones spent first.
	[Endpoint("/quest/game_continue/")]
	static JSONObject QuestContinue(Call c)
	{
		Player p = c.P;
		int stones = c.Int("r_ball");
		if (p.playing_quest == 0)
			throw new ApiError(NG_QUEST_PLAY, "no quest is being played");
		if (stones <= 0 || p.comp_ball + p.free_ball < stones)
			throw new ApiError(NG_QUEST_STONE, "r_ball " + stones + " of " + (p.comp_ball + p.free_ball));
		SpendGems(p, stones);
		c.Changed = true;
		return Obj("comp_ball", p.comp_ball, "free_ball", p.free_ball);
	}

	// Gives up the quest being played: it ends without a clear or rewards.
	[Endpoint("/quest/give_up/")]
	static JSONObject QuestGiveUp(Call c)
	{
		Player p = c.P;
		PlayingQuest(c, p);
		p.playing_quest = 0;
		c.Changed = true;
		return Obj("quest_id", c.Int("quest_id"));
	}
}
