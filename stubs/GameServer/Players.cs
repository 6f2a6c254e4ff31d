// Player state of the game server stand-in, kept in a JSON file and saved after each change.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

public class Card { public int id, cid, lv = 1, exp, favorite, brk_ct; }
public class MyChar { public int id, chara_id, lv = 1, skill_lv = 1; }
public class Deck { public int id, mychar; public int[] cards = new int[9]; }
public class Owned { public int item_id, count; }
public class MissionState { public int mission_id, count, end_flag, item_get_flag; public string update_at = ""; }

public partial class Player
{
	public int user_id;
	public string show_id = "", device_id = "", app_ver = "", nickname = "";
	public int tutorial_progress;
	public int rank = 1, exp, coin, comp_ball, free_ball, ap, helper_ap, max_card = 100, max_follow = 20;
	// Stamina and energy as stored at the given unix time; they refill with time.
	public int stamina, energy;
	public long stamina_at, energy_at;
	public int login_days, calendar_period;
	public string last_login = "";
	public string move_id = "", move_password = "";
	public List<int> calendar_days = new List<int>();
	public int next_id = 1;
	public List<Card> cards = new List<Card>();
	public List<MyChar> mychars = new List<MyChar>();
	public List<Deck> decks = new List<Deck>();
	public List<Owned> items = new List<Owned>();
	public List<MissionState> missions = new List<MissionState>();
	public List<int> book = new List<int>();
}

public partial class PlayerStore
{
	public int next_user_id = 1;
	public List<Player> players = new List<Player>();

	public Player Get(int userId) { return players.FirstOrDefault(p => p.user_id == userId); }

	public static PlayerStore Load(string path)
	{
		if (!File.Exists(path))
			return new PlayerStore();
		return (PlayerStore)Read(new JSONObject(File.ReadAllText(path, Encoding.UTF8)), typeof(PlayerStore));
	}

	public void Save(string path)
	{
		File.WriteAllText(path + ".tmp", Write(this).ToString(), new UTF8Encoding(false));
		if (File.Exists(path))
			File.Delete(path);
		File.Move(path + ".tmp", path);
	}

	// Plain reflection mapping of public fields (int, long, string, lists, int[] and classes).
	static JSONObject Write(object o)
	{
		if (o is int || o is long)
			return new JSONObject(JSONObject.Type.NUMBER) { n = Convert.ToDouble(o) };
		if (o is string)
			return new JSONObject(JSONObject.Type.STRING) { str = (string)o };
		JSONObject j;
		if (o is IList)
		{
			j = new JSONObject(JSONObject.Type.ARRAY);
			foreach (object e in (IList)o)
				j.Add(Write(e));
			return j;
		}
		j = new JSONObject(JSONObject.Type.OBJECT);
		foreach (FieldInfo f in o.GetType().GetFields())
			j.AddField(f.Name, Write(f.GetValue(o)));
		return j;
	}

	static object Read(JSONObject j, Type t)
	{
		if (t == typeof(int))
			return (int)j.n;
		if (t == typeof(long))
			return (long)j.n;
		if (t == typeof(string))
			return j.str ?? "";
		if (t.IsArray)
		{
			Array a = Array.CreateInstance(t.GetElementType(), j.Count);
			for (int i = 0; i < j.Count; i++)
				a.SetValue(Read(j[i], t.GetElementType()), i);
			return a;
		}
		object o = Activator.CreateInstance(t);
		if (o is IList)
		{
			foreach (JSONObject e in j.list)
				((IList)o).Add(Read(e, t.GetGenericArguments()[0]));
			return o;
		}
		foreach (FieldInfo f in t.GetFields())
		{
			JSONObject v = j.GetField(f.Name);
			if (v != null && !v.IsNull)
				f.SetValue(o, Read(v, f.FieldType));
		}
		return o;
	}
}
