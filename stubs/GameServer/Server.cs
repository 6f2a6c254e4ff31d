// Stand-in for the game's API server and resource CDN, listening on 127.0.0.1.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

public class ApiError : Exception
{
	public readonly int Code;

	public ApiError(int code, string why) : base(why) { Code = code; }
}

public static class Server
{
	// Codes the client treats as fatal (an error dialog, then back to Title).
	public const int NG_REQUEST = 3003;
	public const int NG_SERVER = 3009;
	public const int NG_USER_NONE = 5001;

	const string ResourcePrefix = "/pro/resouce/";
	// Served for every asset bundle: the art is not part of this project.
	static readonly byte[] BlankBundle = Encoding.ASCII.GetBytes("BLANK");

	static Master master;
	static PlayerStore store;
	static string storePath;

	public static int Main(string[] args)
	{
		int port;
		if (args.Length < 1 || !int.TryParse(args[0], out port))
		{
			Console.Error.WriteLine("usage: mono GameServer.exe <port> [players-file [--returning NAME HANDOVER-CODE PASSWORD]]");
			return 2;
		}
		storePath = args.Length > 1 ? args[1] : "players.json";
		master = new Master(FindMasterDir());
		store = PlayerStore.Load(storePath);
		if (args.Length > 5 && args[2] == "--returning")
		{
			Handlers.Returning(master, store, args[3], args[4], args[5]);
			store.Save(storePath);
		}
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Console.WriteLine("GameServer on http://127.0.0.1:" + port + "/ masters=" + master.Dir + " players=" + storePath);
		while (true)
		{
			HttpListenerContext ctx = listener.GetContext();
			try
			{
				Handle(ctx);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e);
			}
			finally
			{
				ctx.Response.Close();
			}
		}
	}

	static string FindMasterDir()
	{
		for (DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
		{
			string dir = Path.Combine(d.FullName, "master");
			if (File.Exists(Path.Combine(dir, "CARD_DATA.csv")))
				return dir;
		}
		throw new DirectoryNotFoundException("no master/ directory above " + AppDomain.CurrentDomain.BaseDirectory);
	}

	// Paths arrive as "//home/startup/" or "shop/shop/stamina/": repeated slashes collapse to one.
	static string Normalise(string rawUrl)
	{
		string path = rawUrl.Split('?')[0];
		return Regex.Replace("/" + path, "/{2,}", "/");
	}

	static void Handle(HttpListenerContext ctx)
	{
		string path = Normalise(ctx.Request.RawUrl);
		if (path.StartsWith(ResourcePrefix, StringComparison.Ordinal))
			Resource(ctx, path.Substring(ResourcePrefix.Length));
		else
			Api(ctx, path);
	}

	static void Resource(HttpListenerContext ctx, string key)
	{
		byte[] bytes = BlankBundle;
		if (key.StartsWith("master/", StringComparison.Ordinal))
		{
			string table = key.Substring("master/".Length);
			table = table.EndsWith(".csv", StringComparison.Ordinal) ? table.Substring(0, table.Length - 4) : "";
			bytes = master.Tables.ContainsKey(table) ? File.ReadAllBytes(Path.Combine(master.Dir, table + ".csv")) : null;
		}
		Console.WriteLine(Stamp() + ctx.Request.HttpMethod + " " + ResourcePrefix + key + (bytes == null ? " 404" : " " + bytes.Length + " bytes"));
		if (bytes == null)
		{
			ctx.Response.StatusCode = 404;
			return;
		}
		ctx.Response.ContentType = key.EndsWith(".csv", StringComparison.Ordinal) ? "text/csv; charset=utf-8" : "application/octet-stream";
		ctx.Response.ContentLength64 = bytes.Length;
		if (ctx.Request.HttpMethod != "HEAD")
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
	}

	static void Api(HttpListenerContext ctx, string path)
	{
		string body;
		using (StreamReader reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
			body = reader.ReadToEnd();
		bool cipher = true;
		int code = 0;
		string why = "";
		Call call = null;
		JSONObject res = new JSONObject(JSONObject.Type.OBJECT);
		try
		{
			JSONObject data = new JSONObject(body).GetField("data");
			if (data == null)
				throw new ApiError(NG_REQUEST, "no data field");
			JSONObject inner = data;
			if (data.IsString)
				inner = new JSONObject(_AES.Decrypt(data.str));
			else
				cipher = false;
			if (!inner.IsObject)
				throw new ApiError(NG_REQUEST, "data is not a JSON object");
			call = new Call(inner, master, store);
			Handler handler = Handlers.Find(path, out call.PathId);
			if (handler == null)
				throw new ApiError(NG_REQUEST, "unknown path");
			res = handler(call);
			if (call.Changed)
				store.Save(storePath);
		}
		catch (ApiError e)
		{
			code = e.Code;
			why = " (" + e.Message + ")";
		}
		catch (Exception e)
		{
			code = e is FormatException ? NG_REQUEST : NG_SERVER;
			why = " (" + e.GetType().Name + ": " + e.Message + ")";
		}
		Player p = call == null ? null : call.Known();
		JSONObject envelope = Envelope(code, call, p, res);
		JSONObject reply = new JSONObject(JSONObject.Type.OBJECT);
		if (cipher)
			reply.AddField("data", _AES.Encrypt(envelope.ToString()));
		else
			reply.AddField("data", envelope);
		byte[] bytes = Encoding.UTF8.GetBytes(reply.ToString());
		ctx.Response.ContentType = "application/json; charset=utf-8";
		ctx.Response.ContentLength64 = bytes.Length;
		ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
		Console.WriteLine(Stamp() + ctx.Request.HttpMethod + " " + path + " user=" + (p == null ? "-" : p.user_id.ToString()) + " cod=" + code + why);
	}

	// What NetUtility.DataAnalyzer reads around "res".
	static JSONObject Envelope(int code, Call call, Player p, JSONObject res)
	{
		DateTime now = call == null ? DateTime.Now : call.Now;
		JSONObject env = new JSONObject(JSONObject.Type.OBJECT);
		env.AddField("cod", code);
		// The client forces its update dialog (3001) when ver.app differs from its own version, so
		// ver is left out when that version is not known (a request that did not decode, or an
		// unknown user).
		string app = call == null ? "" : call.AppVer();
		if (app != "")
		{
			JSONObject ver = new JSONObject(JSONObject.Type.OBJECT);
			ver.AddField("src", master.Version);
			ver.AddField("app", app);
			env.AddField("ver", ver);
		}
		if (p != null)
		{
			Handlers.Refresh(call, p);
			JSONObject stat = new JSONObject(JSONObject.Type.OBJECT);
			stat.AddField("st", p.stamina);
			stat.AddField("st_time", Handlers.SecondsToNext(call, p.stamina, Handlers.MaxStamina(call, p), p.stamina_at, Handlers.StaminaSeconds));
			stat.AddField("en", p.energy);
			stat.AddField("en_time", Handlers.SecondsToNext(call, p.energy, Handlers.MaxEnergy(call, p), p.energy_at, Handlers.EnergySeconds));
			env.AddField("stat", stat);
		}
		env.AddField("maint", new JSONObject(JSONObject.Type.OBJECT));
		// 1 while today's login bonus is still to be taken by /home/startup/.
		env.AddField("lb", p != null && p.last_login != Handlers.Day(now) ? 1 : 0);
		env.AddField("d", 0);
		env.AddField("now", now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
		env.AddField("info", 0);
		env.AddField("res", res);
		return env;
	}

	static string Stamp() { return DateTime.Now.ToString("HH:mm:ss ", CultureInfo.InvariantCulture); }
}
