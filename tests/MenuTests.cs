using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Tests
{
	public class MenuTests
	{
		static readonly string Master = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/GameServer/master"));

		/// <summary>The program kept running between batches of commands, so that the test can change the server's
		/// state while the game goes on (as time and the server's day move on for a player who stays in the menu).</summary>
		sealed class Session : IDisposable
		{
			readonly Process game;
			readonly StringBuilder output = new StringBuilder();
			int batches;

			public Session(Play play)
			{
				var info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Game.exe") + "\"")
				{
					UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = play.Data,
				};
				info.EnvironmentVariables["GAME_SERVER"] = "http://127.0.0.1:" + play.Port;
				info.EnvironmentVariables["GAME_DATA"] = play.Data;
				game = Process.Start(info);
				game.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
				game.BeginOutputReadLine();
			}

			/// <summary>Plays the commands and returns what they printed, once the program has played them all (it
			/// answers an unknown command, sent last, in turn).</summary>
			public string Run(string commands)
			{
				string mark = "unknown command: sync" + ++batches;
				int start;
				lock (output) start = output.Length;
				game.StandardInput.Write(commands.Replace("; ", "\n") + "\n" + mark.Substring(17) + "\n");
				game.StandardInput.Flush();
				for (var until = DateTime.Now.AddSeconds(120); DateTime.Now < until; Thread.Sleep(50))
					lock (output)
					{
						int end = output.ToString().IndexOf(mark, start, StringComparison.Ordinal);
						if (end >= 0) return output.ToString(start, end - start);
					}
				throw new TimeoutException("the program did not play: " + commands);
			}

			public void Dispose()
			{
				game.StandardInput.Close();
				if (!game.WaitForExit(20000)) game.Kill();
			}
		}

		static string Label(string output, string path)
		{
			Match m = Regex.Match(output, Regex.Escape(path) + " \"([^\"]*)\"");
			Assert.True(m.Success, path + " is not shown in:\n" + output);
			return m.Groups[1].Value;
		}

		static string[][] Rows(string table) { return File.ReadAllLines(Path.Combine(Master, table + ".csv")).Skip(1).Select(l => l.Split(',')).ToArray(); }

		/// <summary>What the bonus result shows for an issue's first item, from the masters: the category's name (none for
		/// coins, whose table the client does not name), the count and the category's unit.</summary>
		static string IssueText(string issueId)
		{
			string[] item = Rows("ITEM_ISSUE").First(r => r[1] == issueId && r[7] == "1");
			string[] category = Rows("ITEM_CATEGORY").First(r => r[0] == item[2]);
			return (category[3] == "coin" ? "" : category[1]) + " " + item[4] + category[2];
		}

		const string Bonuses = "tap LoginBonus; wait 1; tap OkButton; wait 3; tap CalendarBonus; wait 1; tap OkButton; wait 3";

		[Fact]
		public void AReturningPlayersStartShowsTheHomePageAndTheFooterChangesPages()
		{
			using (var play = new Play().WithReturningPlayer())
			{
				// A second deck with the first card only: the battle tab must show the deck in use, the first.
				play.EditPlayers(s => Regex.Replace(s, "(\"decks\":\\[\\{\"id\":1,\"mychar\":(\\d+),\"cards\":\\[(\\d+),[^\\]]*\\]\\})\\]",
					"$1,{\"id\":2,\"mychar\":$2,\"cards\":[$3,0,0,0,0,0,0,0,0]}]"));
				string output = play.Run(Play.Handover + "; show; " + Bonuses + "; tap deck; wait 3; show; tap battle; wait 3; show; tap home; wait 3; show");
				Assert.Contains("MenuParent/home_top/flag/card_name", Play.After(output, "show"));
				string deck = Play.After(output, "tap deck"), battle = Play.After(output, "tap battle"), home = Play.After(output, "tap home");
				Assert.Equal(Label(deck, "deck_top/deckbase00/HP/HP_num"), Label(battle, "battle_top/deckbase00/HP/HP_num"));
				Assert.Equal("1", Label(battle, "battle_top/deckbase00/decknum/num"));
				Assert.DoesNotContain("deck_top/", battle);
				Assert.Contains("WebView: https://api.game.example/home/notice/home", home);
				Assert.DoesNotContain("battle_top/", home);
				Assert.DoesNotContain("Exception", output);
			}
		}

		[Fact]
		public void TheStartupRepliesLoginAndCalendarBonusesAreShownFromTheMastersAndReachThePlayer()
		{
			using (var play = new Play().WithReturningPlayer())
			{
				string output = play.Run(Play.Handover + "; show; tap LoginBonus; wait 1; show; tap OkButton; wait 3; tap CalendarBonus; wait 1; show; tap OkButton; wait 3");
				// The starter's 10,000 coins and the first day's bonus (BONUS 1 gives ITEM_ISSUE 1).
				Assert.Equal("11,000", Label(output, "header_bg/coin_num"));
				string login = Play.After(output, "tap LoginBonus");
				Assert.Equal("本日のログインボーナス", Label(login, "LoginBonus_ResultItem/parent/title"));
				Assert.Equal(IssueText("1"), Label(login, "LoginBonus_ResultItem/parent/Item1/comment"));
				string calendar = Play.After(output, "tap CalendarBonus");
				DateTime now = DateTime.Now;
				string[] today = Rows("BONUS_CALENDER").First(r => r[1] == now.ToString("yyyyMM", CultureInfo.InvariantCulture) && r[2] == now.Day.ToString(CultureInfo.InvariantCulture));
				Assert.Equal("本日のカレンダーボーナス", Label(calendar, "LoginBonus_ResultItem/parent/title"));
				Assert.Equal(IssueText(today[3]), Label(calendar, "LoginBonus_ResultItem/parent/Item1/comment"));
				// Then the news.
				Assert.Contains("WebView: https://api.game.example/home/notice/main", Play.After(calendar, "tap OkButton"));
				Assert.Contains("\"login_days\":1,", File.ReadAllText(play.Players));
				Assert.DoesNotContain("Exception", output);
			}
		}

		[Fact]
		public void TheDayChangeSendsStartupAndReturnsToTitleWhereTheNewDaysBonusWaits()
		{
			using (var play = new Play().WithReturningPlayer())
			using (var game = new Session(play))
			{
				game.Run(Play.Handover + "; " + Bonuses);
				// The server's day turns while the player stays in the menu: they came last yesterday.
				play.EditPlayers(s => Regex.Replace(s, "\"last_login\":\"[^\"]*\"", "\"last_login\":\"2000-01-01\""));
				// A page's request brings the reply's "lb"; the next footer tap sends /home/startup/.
				string output = game.Run("tap quest; wait 3; tap home; wait 3; show");
				Assert.Equal("日付が変わりました。", Label(output, "PopUpParent/pop01/pop/text"));
				Assert.Contains("POST /home/startup/", play.ServerLog.Substring(play.ServerLog.LastIndexOf("GameServer on", StringComparison.Ordinal)));
				output = game.Run("tap OkButton; wait 10; tap Start; wait 15; tap LoginBonus; wait 1; show");
				Assert.Contains("LoadLevel: Title", output);
				Assert.Equal(IssueText("2"), Label(output, "LoginBonus_ResultItem/parent/Item1/comment"));
				Assert.Contains("\"login_days\":2,", File.ReadAllText(play.Players));
				Assert.DoesNotContain("Exception", output);
			}
		}

		[Fact]
		public void SpentStaminaRefillsOverTimeAndThePauseSchedulesTheFullRefillNotice()
		{
			using (var play = new Play().WithReturningPlayer())
			using (var game = new Session(play))
			{
				game.Run(Play.Handover + "; " + Bonuses);
				// Three points spent, the next one due in a few seconds (the menu's timer runs on the device's clock).
				long at = DateTimeOffset.Now.ToUnixTimeSeconds() - 300 + 8;
				play.EditPlayers(s => Regex.Replace(s, "\"stamina\":\\d+,(.*)\"stamina_at\":\\d+", "\"stamina\":17,${1}\"stamina_at\":" + at));
				string output = game.Run("tap quest; wait 2; tap home; wait 2; show");
				Assert.Equal("17/20", Label(output, "header_bg/stamina_text/stamina_num"));
				Assert.Matches("^00:00:0[1-8]$", Label(output, "header_bg/stamina_text/stamina_sec"));
				Thread.Sleep(9000);
				output = game.Run("wait 1; show; pause; resume");
				Assert.Equal("18/20", Label(output, "header_bg/stamina_text/stamina_num"));
				// Away from the game, the device is to tell when stamina is full again: 2 points of 300 s.
				Assert.Contains("Android: com.obdador.localnotifi.LocalNotifi.sendNotification(スタミナが全回復しました。,600,0)", Play.After(output, "pause"));
				Assert.Contains("Android: com.obdador.localnotifi.LocalNotifi.stopNotification(1)", Play.After(output, "resume"));
			}
		}

		// ---- error paths of the menu's requests (Share.BaseReceiver) ----

		[Fact]
		public void ALoginThatLosesTheServerRetriesThenOffersTitleOrRetryAndARetryGoesOn()
		{
			using (var play = new Play().WithReturningPlayer())
			using (var game = new Session(play))
			{
				// Back to Title by a day change, in the same run: the menu's bundles are downloaded already.
				game.Run(Play.Handover + "; " + Bonuses);
				play.EditPlayers(s => Regex.Replace(s, "\"last_login\":\"[^\"]*\"", "\"last_login\":\"2000-01-01\""));
				// The server goes away after Title's login, as the Menu loads, before the menu's login.
				string loaded = game.Run("tap quest; wait 3; tap home; wait 3; tap OkButton; wait 10; tap Start");
				for (int i = 0; i < 200 && !loaded.Contains("LoadLevel: Menu"); i++)
					loaded += game.Run("wait 0.05");
				play.StopServer();
				string output = game.Run("wait 10; show");
				Assert.Contains("errorDialog/Text \"接続に失敗しました。", output);
				// Each OK retries the request; the third failure in a row offers Title or another try.
				for (int i = 0; i < 2; i++)
				{
					output = game.Run("tap errorDialog/Ok; wait 3; show");
					Assert.Contains("errorDialog/Text \"接続に失敗しました。", output);
					Assert.DoesNotContain("TitleOrRetryDialog", output);
				}
				output = game.Run("tap errorDialog/Ok; wait 3; show");
				Assert.Contains("TitleOrRetryDialog/RetryError_/GoTitle [button]", output);
				play.WithServer();
				output = game.Run("tap Retry; wait 10; show");
				Assert.Contains("MenuParent/home_top/flag/card_name", output);
				Assert.DoesNotContain("Exception", output);
			}
		}
	}
}
