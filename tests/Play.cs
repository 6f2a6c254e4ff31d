using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;

namespace Tests
{
	/// <summary>Runs the program as a player would, with typed commands, and the game server stand-in beside it.</summary>
	public sealed class Play : IDisposable
	{
		static readonly string Here = AppDomain.CurrentDomain.BaseDirectory;
		static readonly string Root = Path.GetFullPath(Path.Combine(Here, "../../../.."));
		public readonly string Data = Path.Combine(Path.GetTempPath(), "play-" + Guid.NewGuid().ToString("N"));
		public readonly int Port = FreePort();
		Process server;
		public string ServerLog = "";

		public Play() { Directory.CreateDirectory(Data); }

		static int FreePort()
		{
			var l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		public string Players { get { return Path.Combine(Data, "players.json"); } }

		/// <summary>Starts the server stand-in on this play's port, keeping its players in this play's folder.</summary>
		public Play WithServer(string args = "")
		{
			string exe = Path.Combine(Root, "stubs/GameServer/bin/Debug/net48/GameServer.exe");
			server = Start(exe, Port + " \"" + Players + "\" " + args, null);
			server.OutputDataReceived += (s, e) => { lock (this) ServerLog += e.Data + "\n"; };
			server.BeginOutputReadLine();
			for (int i = 0; i < 100; i++)
			{
				try { using (var c = new TcpClient("127.0.0.1", Port)) return this; }
				catch (SocketException) { Thread.Sleep(100); }
			}
			throw new Exception("the server stand-in did not start");
		}

		/// <summary>Plays the commands from the program's start and returns what it printed.</summary>
		public string Run(string commands)
		{
			var p = Start(Path.Combine(Here, "Game.exe"), "", Data);
			p.StandardInput.Write(commands.Replace("; ", "\n") + "\nquit\n");
			p.StandardInput.Close();
			var error = p.StandardError.ReadToEndAsync();
			string output = p.StandardOutput.ReadToEnd();
			if (!p.WaitForExit(120000)) p.Kill();
			return output + error.Result;
		}

		Process Start(string exe, string args, string data)
		{
			var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + args)
			{
				UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = data != null, WorkingDirectory = Data,
			};
			info.EnvironmentVariables["GAME_SERVER"] = "http://127.0.0.1:" + Port;
			if (data != null) info.EnvironmentVariables["GAME_DATA"] = data;
			return Process.Start(info);
		}

		/// <summary>The commands that take a returning player (made by the server with --returning) onto a fresh
		/// install through Title's data handover, then start the game: the Menu home loads.</summary>
		public const string Handover = "wait 8; tap InheritingButton; wait 1; "
			+ "type PopUpParent/Inheriting/popupBody/Invitation/BG/Field CODE1; type PopUpParent/Inheriting/popupBody/name/BG/Field pass1; "
			+ "tap SendButton; wait 3; tap OkButton; wait 10; tap Start; wait 15";

		/// <summary>Starts the server with a returning player named Tester, waiting on the handover code CODE1.</summary>
		public Play WithReturningPlayer() { return WithServer("--returning Tester CODE1 pass1"); }

		public void StopServer()
		{
			server.Kill();
			server.WaitForExit();
		}

		/// <summary>Changes the server's saved players while it is stopped, then starts it again.</summary>
		public void EditPlayers(Func<string, string> edit)
		{
			StopServer();
			File.WriteAllText(Players, edit(File.ReadAllText(Players)));
			WithServer();
		}

		/// <summary>The server's saved record of its first player.</summary>
		public JSONObject Stored() { return new JSONObject(File.ReadAllText(Players)).GetField("players").list[0]; }

		/// <summary>Taps on whatever the battle shows for SECONDS, a second apart: the tutorial's text, the middle card,
		/// the fever's screen and its last attack.</summary>
		public static string Battle(int seconds)
		{
			return string.Concat(System.Linq.Enumerable.Repeat("tap ReplicaButton/button; tap root_2; tap collision_quad; tap last_attack; wait 1; ", seconds));
		}

		public static int Number(JSONObject o, string field) { return (int)o.GetField(field).n; }

		/// <summary>What the program printed from the command on.</summary>
		public static string After(string output, string command) { return output.Substring(output.IndexOf("> " + command, StringComparison.Ordinal)); }

		/// <summary>What the program printed from the n-th "show" on (1-based) to the next.</summary>
		public static string Shown(string output, int n)
		{
			MatchCollection shows = Regex.Matches(output, "^> show$", RegexOptions.Multiline);
			int end = n < shows.Count ? shows[n].Index : output.Length;
			return output.Substring(shows[n - 1].Index, end - shows[n - 1].Index);
		}

		public void Dispose()
		{
			if (server != null && !server.HasExited) server.Kill();
			try { Directory.Delete(Data, true); } catch (IOException) { }
		}
	}
}
