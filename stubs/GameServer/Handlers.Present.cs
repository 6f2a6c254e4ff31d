// The game server stand-in's present box and missions: the presents waiting and those received, each moved into
// the player's gems, coins, items, cards or characters when received; the missions' progress, their challenges
// and their rewards, which go to the present box.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public class Present { public int id, category_id, item_id, item_cnt; public string text = "", expiration_at = "", received_at = ""; }

public partial class Player
{
	public int next_present = 1;
	// The present box, and the presents received from it (the history).
	public List<Present> presents = new List<Present>();
	public List<Present> present_log = new List<Present>();
}

public static partial class Handlers
{
	public const int NG_NONE_PRESENT = 17001;
	public const int NG_CARD_FAILD = 6100;
	// Presents a page shows (PresentList.ITEM_MAX).
	const int PresentPage = 10;
	// Days a mission reward waits in the present box.
	const int PresentDays = 30;
	// MISSION.mission_type of the beginner and the lasting missions; the other types are a quest's challenges.
	const int MissionBeginner = 0, MissionLasting = 3;
	const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

	static bool IsChallenge(Row mission) { return mission.Int("mission_type") != MissionBeginner && mission.Int("mission_type") != MissionLasting; }

	static void AddPresent(Call c, Player p, int category, int itemId, int count, string text)
	{
		p.presents.Add(new Present { id = p.next_present++, category_id = category, item_id = itemId, item_cnt = count, text = text,
			expiration_at = c.Now.AddDays(PresentDays).ToString(TimeFormat, CultureInfo.InvariantCulture) });
		c.Changed = true;
	}

	// Presents past their date leave the box; returns how many did.
	static int DropExpired(Call c, Player p)
	{
		int dropped = p.presents.RemoveAll(x => DateTime.Parse(x.expiration_at, CultureInfo.InvariantCulture) < c.Now);
		c.Changed |= dropped > 0;
		return dropped;
	}

	// The page of a list that the path names, newest first; a page before the first is the first.
	static IEnumerable<Present> PresentsOn(Call c, List<Present> list)
	{
		int page;
		if (!int.TryParse(c.PathId, NumberStyles.Integer, CultureInfo.InvariantCulture, out page))
			throw new ApiError(Server.NG_REQUEST, "no page");
		return PageOf(list, page);
	}

	static List<Present> PageOf(List<Present> list, int page)
	{
		return list.OrderByDescending(x => x.id).Skip(Math.Max(0, page - 1) * PresentPage).Take(PresentPage).ToList();
	}

	static JSONObject PresentJson(Present x, string day)
	{
		return Obj("id", x.id, "category_id", x.category_id, "item_id", x.item_id, "item_cnt", x.item_cnt, "expiration_at", day, "text", x.text);
	}

	// Moves a present into the player by its category's table; a card that the card box has no room for stays.
	static bool Receive(Call c, Player p, Present x)
	{
		Row category = c.M.Find("ITEM_CATEGORY", "id", x.category_id);
		switch (category["table_name"])
		{
			case "item_charge_master": p.free_ball += x.item_cnt; break;
			case "coin": p.coin += x.item_cnt; break;
			case "card_master":
				if (p.cards.Count + x.item_cnt > p.max_card)
					return false;
				for (int i = 0; i < x.item_cnt; i++)
					AddCard(c, p, x.item_id, 1);
				break;
			case "mycharacter_master":
				if (!p.mychars.Any(m => m.chara_id == x.item_id))
					p.mychars.Add(new MyChar { id = NewId(p), chara_id = x.item_id });
				break;
			default:
				if (x.category_id == ApCategory)
					p.ap += x.item_cnt;
				else
					AddItem(p, x.item_id, x.item_cnt);
				break;
		}
		p.presents.Remove(x);
		x.received_at = c.Now.ToString(TimeFormat, CultureInfo.InvariantCulture);
		p.present_log.Add(x);
		c.Changed = true;
		return true;
	}

	// The box's page: its presents with their last day, and how many presents past their date left it.
	[Endpoint("/item/present_box/present_list/")]
	static JSONObject PresentList(Call c)
	{
		Player p = c.P;
		int dropped = DropExpired(c, p);
		return Arr(new object[] { Obj("present_data", Arr(PresentsOn(c, p.presents).Select(x => (object)PresentJson(x, x.expiration_at))),
			"del_cnt", dropped, "present_cnt", p.presents.Count) });
	}

	// The history's page: the presents received, with the day each was.
	[Endpoint("/item/present_box/present_log/")]
	static JSONObject PresentLog(Call c)
	{
		Player p = c.P;
		return Arr(new object[] { Obj("present_data", Arr(PresentsOn(c, p.present_log).Select(x => (object)PresentJson(x, x.received_at))),
			"del_cnt", 0, "present_cnt", p.present_log.Count) });
	}

	[Endpoint("/item/present_box/individual/")]
	static JSONObject PresentReceive(Call c)
	{
		Player p = c.P;
		int id = c.Int("present_id");
		DropExpired(c, p);
		Present x = p.presents.FirstOrDefault(g => g.id == id);
		if (x == null)
			throw new ApiError(NG_NONE_PRESENT, "no present " + id);
		if (!Receive(c, p, x))
			throw new ApiError(NG_CARD_FAILD, "card box full");
		return Arr(new object[] { Obj("present_id", id) });
	}

	// Receives the presents of a page of the box; those that cannot be received stay and are counted.
	[Endpoint("/item/present_box/bulk/")]
	static JSONObject PresentBulk(Call c)
	{
		Player p = c.P;
		DropExpired(c, p);
		List<Present> page = PageOf(p.presents, c.Int("page"));
		if (page.Count == 0)
			throw new ApiError(NG_NONE_PRESENT, "no presents on page " + c.Int("page"));
		int received = page.Count(x => Receive(c, p, x));
		return Arr(new object[] { Obj("success_cnt", received, "error_cnt", page.Count - received) });
	}

	// The player's missions with progress, as /mission/mission/mission_update/ recorded them.
	[Endpoint("/mission/mission/")]
	static JSONObject Missions(Call c)
	{
		return Arr(c.P.missions.Select(MissionJson));
	}

	// Every challenge of the mission table: 1 where the player has cleared it.
	[Endpoint("/mission/challenge/get")]
	static JSONObject Challenges(Call c)
	{
		Player p = c.P;
		JSONObject challenge = Obj();
		foreach (Row m in c.M.Rows("MISSION").Where(IsChallenge))
			challenge.AddField(m["id"], p.missions.Any(x => x.mission_id == m.Int("id") && x.end_flag == 1) ? 1 : 0);
		return Obj("challenge", challenge);
	}

	// A cleared mission's reward, once: it goes to the present box.
	[Endpoint("/mission/mission/mission_item_get/")]
	static JSONObject MissionItemGet(Call c)
	{
		Player p = c.P;
		int id = c.Int("id");
		Row mission = c.M.Find("MISSION", "id", id);
		MissionState m = p.missions.FirstOrDefault(x => x.mission_id == id);
		if (mission == null || m == null || m.end_flag != 1 || m.item_get_flag != 0)
			throw new ApiError(NG_PARAMETER, "mission " + id + " not cleared or its reward taken");
		m.item_get_flag = 1;
		m.update_at = c.Now.ToString(TimeFormat, CultureInfo.InvariantCulture);
		AddPresent(c, p, mission.Int("item_type"), mission.Int("item_id"), mission.Int("count"), mission["mission"]);
		return Arr(new object[] { Obj("id", id) });
	}
}
