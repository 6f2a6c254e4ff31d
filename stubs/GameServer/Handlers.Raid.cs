// The game server stand-in's raids: a raid boss found after a quest becomes a board that its finder and up to
// four other players fight until the boss's HP is gone or the board's time is up; each one's damage is kept.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

// A player on a board: the damage dealt, and the battle in progress (energy spent, helper, the boss's HP at its start).
public class RaidEntry { public int user_id, damage, battling, energy, helper, start_hp, first, ended; }

public class RaidBoard
{
	public string board_code = "";
	public int raid_boss_id, enemy_id, lv, max_hp, now_hp, owner, event_flag, finish_user;
	public long end_at;
	public string knock_down = "";
	public List<RaidEntry> entries = new List<RaidEntry>();
}

public partial class Player
{
	// The RAID_BOSS id found by the last quest cleared (0: none), until /raid/battle/first_attack/ takes it up.
	public int raid_found;
}

public partial class PlayerStore
{
	public int next_board = 1;
	public List<RaidBoard> raids = new List<RaidBoard>();
}

public static partial class Handlers
{
	public const int NG_RAID = 13001;
	public const int NG_RAID_FINISHED = 13004;
	const int RaidEntriesMax = 5;
	const int RaidTutorialFrom = 5;
	static readonly int[] RaidEnergies = { 1, 3 };
	// The rewards of a defeated boss, by ITEM_ISSUE id: to every participant, the top damage, the last blow, the finder.
	const int RaidJoinIssue = 101, RaidMvpIssue = 102, RaidFinishIssue = 103, RaidDiscoveryIssue = 102;
	static readonly Random RaidDraw = new Random();

	// A board lasts this many seconds, and a quest finds its raid boss at QUEST.raid_boss_ratio percent; the server's
	// arguments "--raid-seconds N" and "--raid-ratio N" set other values (a short raid, a sure find).
	static readonly int RaidSeconds = RaidArg("--raid-seconds", 7200);
	static readonly int RaidRatio = RaidArg("--raid-ratio", -1);

	static int RaidArg(string name, int otherwise)
	{
		string[] args = Environment.GetCommandLineArgs();
		int i = Array.IndexOf(args, name);
		return i >= 0 && i + 1 < args.Length ? int.Parse(args[i + 1], CultureInfo.InvariantCulture) : otherwise;
	}

	// For /quest/result/: whether the cleared quest finds its raid boss (the RAID_BOSS id, or 0). In the tutorial,
	// the quest after the gacha step (progress 5) always finds it: the raid tutorial follows.
	public static int RaidFound(Call c, Player p, Row quest)
	{
		int ratio = RaidRatio >= 0 ? RaidRatio : quest.Int("raid_boss_ratio");
		bool tutorial = p.tutorial_progress >= RaidTutorialFrom && p.tutorial_progress < TutorialDone;
		if (quest.Int("raid_boss_id") == 0 || !(tutorial || RaidDraw.Next(100) < ratio))
			return 0;
		p.raid_found = quest.Int("raid_boss_id");
		c.Changed = true;
		return p.raid_found;
	}

	static long RaidLeft(Call c, RaidBoard b) { return Math.Max(0, b.end_at - c.Unix); }

	static bool RaidOpen(Call c, RaidBoard b) { return b.now_hp > 0 && RaidLeft(c, b) > 0; }

	static RaidBoard Board(Call c)
	{
		string code = null;
		c.Req.GetField(ref code, "board_code");
		RaidBoard b = c.Store.raids.FirstOrDefault(x => code != null && x.board_code == code);
		if (b == null)
			throw new ApiError(NG_RAID, "no board " + code);
		return b;
	}

	// The player's battle in progress on the board.
	static RaidEntry Battling(Call c, RaidBoard b)
	{
		RaidEntry e = b.entries.FirstOrDefault(x => x.user_id == c.P.user_id && x.battling == 1);
		if (e == null)
			throw new ApiError(NG_RAID, "no battle of user " + c.P.user_id + " on " + b.board_code);
		return e;
	}

	// The boss of a RAID_BOSS row: the first enemy of its ENEMY_GROUP, at that enemy's level, with the HP of as many
	// of that enemy as a board holds players (one's grows from base_hp at level 1 to max_hp at ENEMY_GROW's max_level).
	static RaidBoard NewBoard(Call c, Player p, int raidBossId, int eventFlag)
	{
		Row boss = c.M.Find("RAID_BOSS", "id", raidBossId);
		Row group = boss == null ? null : c.M.Where("ENEMY_GROUP", "enemy_group_id", boss.Int("raid_boss_id")).FirstOrDefault();
		if (group == null)
			throw new ApiError(NG_PARAMETER, "no raid boss " + raidBossId);
		Row enemy = c.M.Find("ENEMY", "id", group.Int("enemy_id_1"));
		int lv = group.Int("enemy_level_1");
		Row grow = c.M.Where("ENEMY_GROW", "grow_type", enemy.Int("enemy_grow_type")).LastOrDefault();
		int top = grow == null ? 1 : Math.Max(2, grow.Int("max_level"));
		int hp = RaidEntriesMax * (enemy.Int("base_hp") + (enemy.Int("max_hp") - enemy.Int("base_hp")) * (Math.Min(lv, top) - 1) / (top - 1));
		RaidBoard b = new RaidBoard { board_code = "R" + (c.Store.next_board++).ToString("D6"), raid_boss_id = raidBossId, enemy_id = enemy.Int("id"),
			lv = lv, max_hp = hp, now_hp = hp, owner = p.user_id, event_flag = eventFlag, end_at = c.Unix + RaidSeconds };
		b.entries.Add(new RaidEntry { user_id = p.user_id });
		c.Store.raids.Add(b);
		c.Changed = true;
		return b;
	}

	static JSONObject Participant(Call c, RaidBoard b, RaidEntry e)
	{
		JSONObject j = HelperJson(c, c.Store.Get(e.user_id));
		j.AddField("damage", e.damage);
		return j;
	}

	// The boss as a battle sees it: res[0] = {enemy_id, max_hp, now_hp, time, board_code, participant}.
	static JSONObject BossJson(Call c, RaidBoard b)
	{
		return Arr(new object[] { Obj("enemy_id", b.enemy_id, "max_hp", b.max_hp, "now_hp", b.now_hp, "time", RaidLeft(c, b), "board_code", b.board_code,
			"raid_boss_id", b.raid_boss_id, "participant", Arr(b.entries.Select(e => Participant(c, b, e)))) });
	}

	// A board as the raid list shows it.
	static JSONObject BoardJson(Call c, RaidBoard b)
	{
		JSONObject j = Obj("raid_boss_id", b.raid_boss_id, "nickname", c.Store.Get(b.owner).nickname, "board_code", b.board_code, "endtime", RaidLeft(c, b),
			"max_hp", b.max_hp, "now_hp", b.now_hp);
		List<RaidEntry> others = b.entries.Where(e => e.user_id != b.owner).ToList();
		for (int i = 0; i < RaidEntriesMax - 1; i++)
			j.AddField("entry" + (i + 1), i < others.Count ? others[i].user_id : 0);
		j.AddField("drop_item", Arr(new object[0]));
		return j;
	}

	// Starts the player's battle on an open board, for 1 or 3 energy, with a helper.
	static void Enter(Call c, RaidBoard b, Player p)
	{
		int energy = c.Int("energy");
		if (Array.IndexOf(RaidEnergies, energy) < 0)
			throw new ApiError(NG_PARAMETER, "energy " + energy);
		if (c.Store.Get(c.Int("follow")) == null)
			throw new ApiError(NG_PARAMETER, "no helper " + c.Int("follow"));
		if (!RaidOpen(c, b))
			throw new ApiError(NG_RAID_FINISHED, "board " + b.board_code + " is over");
		RaidEntry e = b.entries.FirstOrDefault(x => x.user_id == p.user_id);
		if (e == null && b.entries.Count >= RaidEntriesMax)
			throw new ApiError(NG_RAID, "board " + b.board_code + " is full");
		if (e != null && e.battling == 1)
			throw new ApiError(NG_RAID, "already in battle on " + b.board_code);
		Refresh(c, p);
		if (p.energy < energy)
			throw new ApiError(NG_PARAMETER, "energy " + p.energy + " < " + energy);
		if (p.energy >= MaxEnergy(c, p))
			p.energy_at = c.Unix;
		p.energy -= energy;
		if (e == null)
			b.entries.Add(e = new RaidEntry { user_id = p.user_id });
		e.battling = 1;
		e.energy = energy;
		e.helper = c.Int("follow");
		e.start_hp = b.now_hp;
		e.first = b.owner == p.user_id && e.ended == 0 ? 1 : 0;
		c.Changed = true;
	}

	// The finder's board for the boss its last quest found.
	[Endpoint("/raid/battle/first_attack/")]
	static JSONObject RaidFirstAttack(Call c)
	{
		Player p = c.P;
		int id = c.Int("raid_boss_id");
		if (id == 0 || p.raid_found != id)
			throw new ApiError(NG_RAID, "raid boss " + id + " was not found");
		p.raid_found = 0;
		return BossJson(c, NewBoard(c, p, id, c.Int("event")));
	}

	// The boards the player found, those it joined, and those of others still open to join.
	[Endpoint("/raid/info/")]
	static JSONObject RaidInfo(Call c)
	{
		Player p = c.P;
		List<RaidBoard> open = c.Store.raids.Where(b => RaidOpen(c, b)).ToList();
		IEnumerable<RaidBoard> discover = open.Where(b => b.owner == p.user_id);
		IEnumerable<RaidBoard> joined = open.Where(b => b.owner != p.user_id && b.entries.Any(e => e.user_id == p.user_id));
		IEnumerable<RaidBoard> board = open.Where(b => b.entries.All(e => e.user_id != p.user_id) && b.entries.Count < RaidEntriesMax);
		return Obj("raid", Obj("discover", Arr(discover.Select(b => BoardJson(c, b))), "participated", Arr(joined.Select(b => BoardJson(c, b))),
			"board", Arr(board.Select(b => BoardJson(c, b)))));
	}

	[Endpoint("/raid/battle/start/")]
	static JSONObject RaidStart(Call c)
	{
		RaidBoard b = Board(c);
		Enter(c, b, c.P);
		return BossJson(c, b);
	}

	// Takes up the player's battle in progress again (after the app was closed in it).
	[Endpoint("/raid/battle/comeback/")]
	static JSONObject RaidComeback(Call c)
	{
		RaidBoard b = Board(c);
		// The finder who closed the app before entering the board it found (in the raid tutorial, Title takes the
		// raid up at once) enters it now.
		RaidEntry found = b.entries.FirstOrDefault(x => x.user_id == c.P.user_id && b.owner == x.user_id && x.battling == 0 && x.ended == 0);
		if (found != null && RaidOpen(c, b))
		{
			found.battling = found.first = 1;
			found.start_hp = b.now_hp;
			c.Changed = true;
		}
		Battling(c, b);
		return BossJson(c, b);
	}

	// One attack's damage while the board is open; the boss's HP after everyone's damage comes back.
	[Endpoint("/raid/battle/fighting/")]
	static JSONObject RaidFighting(Call c)
	{
		RaidBoard b = Board(c);
		RaidEntry e = Battling(c, b);
		JSONObject v = c.Req.GetField("damage");
		if (v == null || !v.IsNumber || v.n < 0)
			throw new ApiError(NG_PARAMETER, "damage");
		if (RaidOpen(c, b))
		{
			int damage = (int)Math.Min(b.now_hp, v.n);
			e.damage += damage;
			b.now_hp -= damage;
			if (b.now_hp == 0)
			{
				b.finish_user = e.user_id;
				b.knock_down = c.Now.ToString("yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture);
			}
			c.Changed = true;
		}
		return BossJson(c, b);
	}

	[Endpoint("/raid/battle/result/")]
	static JSONObject RaidResult(Call c) { return RaidEnd(c); }

	[Endpoint("/raid/battle/first_result/")]
	static JSONObject RaidFirstResult(Call c) { return RaidEnd(c); }

	// Ends the player's battle. A defeated boss gives each participant its rewards once, with their first result
	// after the defeat: the join reward, and the top damage's, the last blow's and the finder's to whom they fall.
	static JSONObject RaidEnd(Call c)
	{
		Player p = c.P;
		RaidBoard b = Board(c);
		RaidEntry e = Battling(c, b);
		e.battling = 0;
		c.Changed = true;
		JSONObject reward = Obj();
		int mvp = b.entries.OrderByDescending(x => x.damage).First().user_id;
		if (b.now_hp == 0)
		{
			reward = Obj("mvp_user", mvp, "discovery_user", b.owner, "finish_user", b.finish_user,
				"join_item", RaidReward(c, p, RaidJoinIssue, e.ended == 0), "mvp_item", RaidReward(c, p, RaidMvpIssue, e.ended == 0 && mvp == p.user_id),
				"finish_item", RaidReward(c, p, RaidFinishIssue, e.ended == 0 && b.finish_user == p.user_id),
				"discovery_item", RaidReward(c, p, RaidDiscoveryIssue, e.ended == 0 && b.owner == p.user_id));
			e.ended = 1;
		}
		JSONObject damage = Obj();
		foreach (RaidEntry x in b.entries)
			damage.AddField(x.user_id.ToString(), x.damage);
		JSONObject info = Obj("participant", Arr(b.entries.Select(x => Participant(c, b, x))), "damage_summary", damage,
			"raid_name", c.M.Find("ENEMY", "id", b.enemy_id)["name"], "enemy_id", b.enemy_id, "first", e.first, "max_hp", b.max_hp,
			"before_hp", e.start_hp, "after_hp", b.now_hp, "reward", reward);
		if (b.now_hp == 0)
			info.AddField("knock_down", b.knock_down);
		Player helper = c.Store.Get(e.helper);
		JSONObject follow = helper == null || helper == p ? new JSONObject() : Arr(new object[] { HelperJson(c, helper) });
		return Obj("result", Obj("ap", p.ap, "follow", follow), "raid_info", info);
	}

	// The reward of an ITEM_ISSUE row, granted when it falls to the player.
	static JSONObject RaidReward(Call c, Player p, int issueId, bool grant)
	{
		Row r = c.M.Where("ITEM_ISSUE", "issue_id", issueId).First();
		if (grant)
			Grant(c, p, issueId);
		return Obj("item_id", r.Int("target_id"), "category_id", r.Int("category_id"), "item_count", r.Int("item_count"));
	}
}
