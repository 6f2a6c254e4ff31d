// The game server stand-in's data handover: a code and a password issued on one device, taken up on another.
using System;
using System.Globalization;
using System.Linq;

public static partial class Handlers
{
	// The last step of the tutorial (the raid tutorial's result) that the client reports.
	const int TutorialDone = 7;
	public const int NG_TAKEOVER = 2013;
	// Days a handover password stays good.
	const int TakeOverDays = 30;

	[Endpoint("/system/takeover/")]
	static JSONObject TakeOver(Call c)
	{
		Player p = c.P;
		if (p.move_id == "")
		{
			p.move_id = "M" + p.show_id;
			c.Changed = true;
		}
		return Arr(new object[] { Obj("move_id", p.move_id) });
	}

	[Endpoint("/system/takeover/regist/")]
	static JSONObject TakeOverRegist(Call c)
	{
		Player p = c.P;
		string password = null;
		if (!c.Req.GetField(ref password, "password") || password == "" || p.move_id == "")
			throw new ApiError(NG_TAKEOVER, "no handover code or password");
		p.move_password = password;
		p.move_expire = c.Now.AddDays(TakeOverDays).ToString("yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture);
		c.Changed = true;
		return Arr(new object[] { Obj("move_id", p.move_id, "expiration_date", p.move_expire) });
	}

	// The player of the code and password moves to this device: a new device_id, the old one stops working.
	[Endpoint("/system/new_device/")]
	static JSONObject NewDevice(Call c)
	{
		string code = null, password = null, app = null;
		c.Req.GetField(ref code, "move_id");
		c.Req.GetField(ref password, "password");
		c.Req.GetField(ref app, "app_ver");
		Player p = c.Store.players.FirstOrDefault(x => x.move_id != "" && x.move_id == code && x.move_password == password
			&& (x.move_expire == "" || DateTime.ParseExact(x.move_expire, "yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture) >= c.Now));
		if (p == null)
			throw new ApiError(NG_TAKEOVER, "unknown handover code or password");
		c.SetPlayer(p);
		p.device_id = Guid.NewGuid().ToString("N");
		p.app_ver = app ?? p.app_ver;
		p.move_id = p.move_password = p.move_expire = "";
		c.Changed = true;
		return Arr(new object[] { Obj("user_id", p.user_id, "device_id", p.device_id, "tuto_flg", p.tutorial_progress >= TutorialDone ? 1 : 0, "show_id", p.show_id) });
	}

	// Makes a player who has played the tutorial through, named and with a starter character, waiting on a
	// device handover with this code and password: a returning player for a fresh install (README).
	public static void Returning(Master m, PlayerStore store, string name, string code, string password)
	{
		if (store.players.Any(x => x.move_id == code))
			return;
		Call c = new Call(Obj("regist_code", "returning", "app_ver", ""), m, store);
		Regist(c);
		Player p = c.P;
		c = new Call(Obj("req", Arr(new object[] { Obj("deck_info", Array.IndexOf(StarterChars, 1) + 1) })), m, store);
		c.SetPlayer(p);
		InitialDeck(c);
		p.nickname = name;
		p.tutorial_progress = TutorialDone;
		p.move_id = code;
		p.move_password = password;
	}
}
