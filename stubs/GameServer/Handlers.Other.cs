// The game server stand-in's other menu: follows (the list by pages, recommended players, the search by id, follow
// and unfollow) and serial codes (the codes this server holds, each taken up once, their rewards into the present box).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public class SerialUse { public int serial_id, user_id; public string code = ""; }

public partial class Player
{
	// The players this one follows, by user_id, in the order followed.
	public List<int> follows = new List<int>();
	// When the handover password set by /system/takeover/regist/ stops working ("": never).
	public string move_expire = "";
}

public partial class PlayerStore
{
	// The serial codes taken up, each by one player.
	public List<SerialUse> serial_used = new List<SerialUse>();
}

public static partial class Handlers
{
	public const int NG_DOOLDOWN_FINISH = 15002;
	public const int NG_FOLLOW_MAX = 15003;
	public const int NG_FOLLOW_REGISTERED = 15004;
	public const int NG_NOT_FOLLOW = 15005;
	public const int NG_SERIAL = 18001;
	public const int NG_SERIAL_USED = 18002;
	// Players a follow list page shows (FollowList.ITEM_MAX), and how many /follow/member/ recommends.
	const int FollowPage = 10;
	const int RecommendCount = 10;

	// The codes this server holds for SERIAL_CODE rows, from its arguments "--serial-code ID CODE" (any number).
	static readonly List<KeyValuePair<int, string>> HeldSerials = SerialArgs();

	static List<KeyValuePair<int, string>> SerialArgs()
	{
		string[] args = Environment.GetCommandLineArgs();
		List<KeyValuePair<int, string>> held = new List<KeyValuePair<int, string>>();
		for (int i = 0; i + 2 < args.Length; i++)
			if (args[i] == "--serial-code")
				held.Add(new KeyValuePair<int, string>(int.Parse(args[i + 1], CultureInfo.InvariantCulture), args[i + 2]));
		return held;
	}

	static List<Player> Follows(Call c, Player p)
	{
		return p.follows.Select(id => c.Store.Get(id)).Where(x => x != null).ToList();
	}

	// Another player named by target_id.
	static Player FollowTarget(Call c, Player p)
	{
		Player target = c.Store.Get(c.Int("target_id"));
		if (target == null || target == p)
			throw new ApiError(NG_PARAMETER, "no other user " + c.Int("target_id"));
		return target;
	}

	// A page of the players followed, and how many they are in all.
	[Endpoint("/follow/follow/follow_list/")]
	static JSONObject FollowListPage(Call c)
	{
		Player p = c.P;
		int page;
		if (!int.TryParse(c.PathId, NumberStyles.Integer, CultureInfo.InvariantCulture, out page))
			throw new ApiError(Server.NG_REQUEST, "no page");
		List<Player> follows = Follows(c, p);
		return Obj("user_count", follows.Count,
			"user_data", Arr(follows.Skip(Math.Max(0, page - 1) * FollowPage).Take(FollowPage).Select(x => (object)HelperJson(c, x))));
	}

	// Players not yet followed who have a character to lend, last seen first.
	[Endpoint("/follow/member/")]
	static JSONObject FollowMember(Call c)
	{
		Player p = c.P;
		IEnumerable<Player> others = c.Store.players.Where(x => x != p && !p.follows.Contains(x.user_id) && LentDeck(x) != null && LentDeck(x).mychar != 0)
			.OrderByDescending(x => x.last_login, StringComparer.Ordinal).Take(RecommendCount);
		return Arr(others.Select(x => (object)HelperJson(c, x)));
	}

	// The other player with that show id, if any: no one matches an empty or unknown id.
	[Endpoint("/follow/follow/search_user/")]
	static JSONObject FollowSearch(Call c)
	{
		Player p = c.P;
		string showId = null;
		if (!c.Req.GetField(ref showId, "show_id"))
			throw new ApiError(NG_NULL_STRING, "no show_id");
		return Arr(c.Store.players.Where(x => x != p && x.show_id != "" && x.show_id == showId.Trim()).Select(x => (object)HelperJson(c, x)));
	}

	[Endpoint("/follow/follow/user_on/")]
	static JSONObject FollowOn(Call c)
	{
		Player p = c.P;
		Player target = FollowTarget(c, p);
		if (p.follows.Contains(target.user_id))
			throw new ApiError(NG_FOLLOW_REGISTERED, "already following " + target.user_id);
		if (Follows(c, p).Count >= p.max_follow)
			throw new ApiError(NG_FOLLOW_MAX, "follow slots full");
		p.follows.Add(target.user_id);
		c.Changed = true;
		return Obj("user_count", Follows(c, p).Count, "user_follow", p.max_follow);
	}

	[Endpoint("/follow/follow/user_off/")]
	static JSONObject FollowOff(Call c)
	{
		Player p = c.P;
		Player target = FollowTarget(c, p);
		if (!p.follows.Remove(target.user_id))
			throw new ApiError(NG_NOT_FOLLOW, "not following " + target.user_id);
		c.Changed = true;
		return Obj("user_count", Follows(c, p).Count, "user_follow", p.max_follow);
	}

	// Ends a followed helper's cool-down; no helper cools down here (cool_down is always empty), so there is none to end.
	[Endpoint("/follow/follow/follow_active/")]
	static JSONObject FollowActive(Call c)
	{
		Player p = c.P;
		Player target = FollowTarget(c, p);
		if (!p.follows.Contains(target.user_id))
			throw new ApiError(NG_NOT_FOLLOW, "not following " + target.user_id);
		throw new ApiError(NG_DOOLDOWN_FINISH, "no cool-down to end");
	}

	static bool SerialRunning(Call c, Row serial)
	{
		return DateTime.Parse(serial["begin_at"], CultureInfo.InvariantCulture) <= c.Now && DateTime.Parse(serial["end_at"], CultureInfo.InvariantCulture) >= c.Now;
	}

	// The serial codes running now that this player has not taken up.
	[Endpoint("/system/serialcode/enable_list/")]
	static JSONObject SerialEnableList(Call c)
	{
		Player p = c.P;
		return Arr(c.M.Rows("SERIAL_CODE").Where(r => SerialRunning(c, r) && !c.Store.serial_used.Any(u => u.user_id == p.user_id && u.serial_id == r.Int("id")))
			.Select(r => (object)Obj("id", r.Int("id"))));
	}

	// A code this server holds for the serial, not yet taken up by anyone, once per player and serial: its ITEM_ISSUE
	// rows go to the present box.
	[Endpoint("/system/serialcode/use_code/")]
	static JSONObject SerialUseCode(Call c)
	{
		Player p = c.P;
		int id = c.Int("id");
		string code = null;
		if (!c.Req.GetField(ref code, "code") || code.Trim() == "")
			throw new ApiError(NG_NULL_STRING, "no code");
		code = code.Trim();
		Row serial = c.M.Find("SERIAL_CODE", "id", id);
		if (serial == null || !SerialRunning(c, serial) || !HeldSerials.Any(h => h.Key == id && h.Value == code))
			throw new ApiError(NG_SERIAL, "no code " + code + " for serial " + id);
		if (c.Store.serial_used.Any(u => (u.serial_id == id && u.code == code) || (u.serial_id == id && u.user_id == p.user_id)))
			throw new ApiError(NG_SERIAL_USED, "code " + code + " or serial " + id + " already taken up");
		c.Store.serial_used.Add(new SerialUse { serial_id = id, user_id = p.user_id, code = code });
		foreach (Row r in c.M.Where("ITEM_ISSUE", "issue_id", serial.Int("issue_id")).Where(r => r.Int("active_flag") == 1))
			AddPresent(c, p, r.Int("category_id"), r.Int("target_id"), r.Int("item_count"), serial["title"]);
		c.Changed = true;
		return Obj("id", id, "present_count", p.presents.Count);
	}
}
