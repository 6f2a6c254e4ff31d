/*
 * Exercises the header's other menu for a returning player. Menu taps through both bonus popups
 * before opening it. Each test runs one long command string, then slices the output with
 * Play.Shown to check the n-th dump in order. The server's log and players file show what reached
 * the server. Follow tests use WithFriend so there is a second player to find, and serial tests
 * start the server with a registered serial code.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	/// <summary>The header's other menu: follows (search by id, the profile, follow and unfollow), serial codes, the
	/// settings, the name, the data handover to a fresh install and the invitations.</summary>
	public class OtherTests
	{
		const string Menu = "; tap LoginBonus; wait 1; tap OkButton; wait 3; tap CalendarBonus; wait 1; tap OkButton; wait 3; tap menu_but; wait 2";
		// The server's second player, Friend (user 2), by the show id the server gives user 2.
		const string FriendId = "125456795";
		const string FindFriend = "; tap follow; wait 3; tap ChangeSearch; wait 3; tap IdFindButton; wait 2; type menu_pop01/Parent/EntryForm/Label ";
		const string Serial = "; tap serial; wait 3; tap item_1/bar_CM; wait 2";
		const string Send = "; tap SendButton; wait 3";

		/// <summary>Tester, who takes the handover code CODE1, and another returning player, Friend.</summary>
		static Play WithFriend(Func<string, string> edit = null)
		{
			// The server started for the tester is stopped and started again with an argument that
			// adds a second returning player under its own handover code and password.
			Play play = new Play().WithReturningPlayer();
			play.StopServer();
			play.WithServer("--returning Friend CODE2 pass2");
			// The optional edit to the players file is made after the restart; null skips it.
			if (edit != null)
				play.EditPlayers(edit);
			return play;
		}

		// ---- follows ----

		[Fact]
		public void APlayerFoundByIdIsFollowedFromTheProfileAndUnfollowedFromTheFollowList()
		{
			using (var play = WithFriend())
			{
				// Visits the found profile, confirms a follow, closes to the follow list, reopens
				// the profile and unfollows. The five shows are checked in that order below.
				string output = play.Run(Play.Handover + Menu + FindFriend + FriendId + "; tap FindButton; wait 3; tap item_2; wait 3; show; "
					+ "tap FollowButton; wait 1; show; tap OkButton; wait 4; tap menu_followlist/Parent/Close; wait 3; show; "
					+ "tap item_2; wait 3; show; tap FollowOutButton; wait 1; tap OkButton; wait 4; show");
				string profile = Play.Shown(output, 1);
				Assert.Contains("user_detail/name \"Friend\"", profile);
				Assert.Contains("user_detail/id \"125456795\"", profile);
				Assert.Contains("user_detail/FollowButton [button]", profile);
				Assert.Contains("pop00/pop/text \"Friendさんを\\nフォローしますか？\"", Play.Shown(output, 2));
				string followed = Play.Shown(output, 3);
				// The count is shown against the max_follow limit, 20 for an unedited player.
				Assert.Contains("FollowerObj/comment/Sprite/follow_num \"1人/20人\"", followed);
				Assert.Contains("grid/item_2/name \"Friend\"", followed);
				Assert.Contains("user_detail/FollowOutButton [button]", Play.Shown(output, 4));
				string unfollowed = Play.Shown(output, 5);
				Assert.Contains("follow_num \"0人/20人\"", unfollowed);
				Assert.DoesNotContain("item_2", unfollowed);
				// The log records each request path with the user and a result code; 0 here, and
				// the error's code in the refused follow below.
				Assert.Contains("/follow/follow/user_on/ user=1 cod=0", play.ServerLog);
				Assert.Contains("/follow/follow/user_off/ user=1 cod=0", play.ServerLog);
				Assert.Contains("\"follows\":[]", File.ReadAllText(play.Players));
			}
		}

		[Fact]
		public void AnEmptyOrOwnIdFindsNoOneAndAFullFollowListIsRefusedByTheServer()
		{
			// With max_follow set to 0, any follow exceeds the limit, so the server answers CODE
			// 15003.
			using (var play = WithFriend(players => players.Replace("\"max_follow\":20", "\"max_follow\":0")))
			{
				// FindFriend ends in the type command, so appending nothing searches with an empty
				// id. The second search uses the tester's own id. Both must list no one, while the
				// recommended list still yields a user to follow.
				string output = play.Run(Play.Handover + Menu + FindFriend + "; tap FindButton; wait 3; show; "
					+ "tap IdFindButton; wait 2; type menu_pop01/Parent/EntryForm/Label 124456792; tap FindButton; wait 3; show; "
					+ "tap RecomendUpdateButton; wait 3; tap item_2; wait 3; tap FollowButton; wait 1; tap OkButton; wait 3; show; "
					+ "tap errorDialog/Ok; wait 2; tap user_detail/Close; wait 3; show");
				Assert.DoesNotContain("grid/item_", Play.Shown(output, 1));
				Assert.DoesNotContain("grid/item_", Play.Shown(output, 2));
				Assert.Contains("/follow/follow/search_user/ user=1 cod=0", play.ServerLog);
				Assert.Contains("errorDialog/Text \"CODE:15003\\nフォロー枠がいっぱいのため\\nフォローできません。\"", Play.Shown(output, 3));
				Assert.Contains("/follow/follow/user_on/ user=1 cod=15003", play.ServerLog);
				// The profile takes taps again after the refusal, and closes back to the search view.
				Assert.Contains("SearchObj/RecomendUpdateButton [button]", Play.Shown(output, 4));
				Assert.Contains("\"follows\":[]", File.ReadAllText(play.Players));
			}
		}

		// ---- serial codes ----

		[Fact]
		public void AHeldSerialCodeSendsItsRewardToThePresentBoxAndAnUnknownOneIsRefused()
		{
			// The server starts with the returning tester and one serial code registered under
			// SERIAL_CODE 1.
			using (var play = new Play().WithServer("--returning Tester CODE1 pass1 --serial-code 1 DASH2024"))
			{
				// A wrong code is refused with CODE 18001. After OK the registered code is
				// accepted, and its reward then appears in the present box.
				string output = play.Run(Play.Handover + Menu + Serial + "; show; type menu_pop02/Parent/EntryForm/Label WRONG" + Send + "; show; "
					+ "tap errorDialog/Ok; wait 2; type menu_pop02/Parent/EntryForm/Label DASH2024" + Send + "; show; tap pop01(Clone)/pop/OkButton; wait 2; "
					+ "tap presentbox_but; wait 3; show");
				Assert.Contains("item_1/bar_CM/day \"2099-12-31 23:59:59\"", Play.Shown(output, 1));
				Assert.Contains("errorDialog/Text \"CODE:18001\\nシリアルコードに誤りがあります。", Play.Shown(output, 2));
				Assert.Contains("pop01(Clone)/pop/text \"シリアルコードを確認しました。\\nプレゼントボックスから\\n特典の受け取りができます。\"", Play.Shown(output, 3));
				// SERIAL_CODE 1's ITEM_ISSUE 103: one gem, under the serial's title.
				string box = Play.Shown(output, 4);
				Assert.Contains("grid/item_1/name \"虹玉 1個\"", box);
				Assert.Contains("grid/item_1/comment \"スタートダッシュコード\"", box);
			}
		}

		[Fact]
		public void AnEmptyCodeIsRefusedAndATakenUpCodeCannotBeUsedAgainNorIsItsSerialOfferedAgain()
		{
			using (var play = new Play().WithServer("--returning Tester CODE1 pass1 --serial-code 1 DASH2024"))
			{
				// Sending with nothing typed gives CODE 2009. The code is then used once and sent
				// again from the same serial entry for CODE 18002. After closing and reopening,
				// the serial list shows no entry.
				string output = play.Run(Play.Handover + Menu + Serial + Send + "; show; tap errorDialog/Ok; wait 2; "
					+ "type menu_pop02/Parent/EntryForm/Label DASH2024" + Send + "; tap pop01(Clone)/pop/OkButton; wait 2; "
					+ "tap item_1/bar_CM; wait 2" + Send + "; show; tap errorDialog/Ok; wait 2; tap CloseButton; wait 2; "
					+ "tap menu_SerialCode/Parent/ButtonClose; wait 2" + Serial + "; show");
				Assert.Contains("errorDialog/Text \"CODE:2009\\n必須項目が入力されていません。\"", Play.Shown(output, 1));
				Assert.Contains("errorDialog/Text \"CODE:18002\\nこのシリアルコードはすでに使用されています。\"", Play.Shown(output, 2));
				Assert.DoesNotContain("bar_CM", Play.Shown(output, 3));
				Assert.Matches("\"presents\":\\[\\{[^\\]]*\\}\\]", File.ReadAllText(play.Players));
			}
		}

		// ---- settings, name, handover, invitations ----

		[Fact]
		public void TheBgmVolumeIsKeptAfterARestart()
		{
			using (var play = new Play().WithReturningPlayer())
			{
				// The music slider is set to 0.3 and the panel closed; the second run restarts the
				// game, so the value must survive the restart.
				play.Run(Play.Handover + Menu + "; tap option; wait 2; slide menu_option/Parent/music 0.3; tap menu_option/Parent/ButtonClose; wait 2");
				string output = play.Run("wait 8; tap Start; wait 15; tap menu_but; wait 2; tap option; wait 2; show");
				// The untouched se slider must still read 1, so only the changed volume moved.
				Assert.Contains("menu_option/Parent/music [slider] 0.3", output);
				Assert.Contains("menu_option/Parent/se [slider] 1", output);
			}
		}

		[Fact]
		public void TheNameIsChangedOnTheServerAndInTheHeaderAndAnUnchangedNameIsNotSent()
		{
			using (var play = new Play().WithReturningPlayer())
			{
				// Typing the current name gives a no-change popup, then a new name is confirmed.
				// The log must hold exactly one successful nickname request, so the unchanged name
				// was never sent.
				string output = play.Run(Play.Handover + Menu + "; tap account; wait 2; type EntryFormName/Label Tester; tap nameButton; wait 1; show; "
					+ "tap OkButton; wait 2; type EntryFormName/Label Hikari; tap nameButton; wait 1; tap OkButton; wait 3; show");
				Assert.Contains("pop01/pop/text \"ニックネームに\\n変更はありません。\"", Play.Shown(output, 1));
				string renamed = Play.Shown(output, 2);
				Assert.Contains("pop01/pop/text \"ニックネームの変更が\\n完了しました。\"", renamed);
				Assert.Contains("header_bg/user_name \"Hikari\"", renamed);
				Assert.Single(Regex.Matches(play.ServerLog, "/user/nickname/ user=1 cod=0"));
				Assert.Contains("\"nickname\":\"Hikari\"", File.ReadAllText(play.Players));
			}
		}

		[Fact]
		public void AHandoverCodeAndPasswordIssuedInTheMenuContinueThePlayerOnAFreshInstall()
		{
			using (var play = new Play().WithReturningPlayer())
			{
				string output = play.Run(Play.Handover + Menu + "; tap account; wait 2; tap dataTakeButton; wait 2; show; "
					+ "type EntryFormPassword/Label secret7; type EntryFormRePassword/Label secret7; tap takeSend; wait 2; show");
				// The handover code is read from the id field. \w+ needs at least one character,
				// so an empty field fails the match, and the check below then fails.
				string code = Regex.Match(Play.Shown(output, 1), "EntryFormId/Label \"(\\w+)\"").Groups[1].Value;
				Assert.NotEqual("", code);
				Assert.Contains("pop02/pop/text \"パスワードの設定が完了しました。", Play.Shown(output, 2));
				// The expiry must appear as year/month/day hour:minute inside the popup text.
				Assert.Matches("このパスワードは\\\\n\\d{4}/\\d\\d/\\d\\d \\d\\d:\\d\\dまで有効です。", Play.Shown(output, 2));

				// A new install: the game's save and tables gone, the server's players kept.
				foreach (string f in Directory.GetFiles(play.Data))
					if (Path.GetFileName(f) != "players.json")
						File.Delete(f);
				foreach (string d in Directory.GetDirectories(play.Data))
					Directory.Delete(d, true);
				// The standard handover script is rewritten with the new code and password.
				// Reaching the Menu as the tester without the Opening, plus a new_device request,
				// shows the account carried over.
				output = play.Run(Play.Handover.Replace("CODE1", code).Replace("pass1", "secret7") + "; show");
				Assert.Contains("== Menu + Loading ==", output);
				Assert.Contains("header_bg/user_name \"Tester\"", output);
				Assert.DoesNotContain("LoadLevel: Opening", output);
				Assert.Contains("/system/new_device/ user=1 cod=0", play.ServerLog);
			}
		}

		[Fact]
		public void AHandoverPasswordMustMatchAndBeSixHalfWidthCharactersOrNothingIsSent()
		{
			using (var play = new Play().WithReturningPlayer())
			{
				// Three attempts each end in a popup: mismatched passwords, a three-letter
				// password, and full-width characters. None of them may send the takeover
				// registration.
				string output = play.Run(Play.Handover + Menu + "; tap account; wait 2; tap dataTakeButton; wait 2; "
					+ "type EntryFormPassword/Label secret7; type EntryFormRePassword/Label secret8; tap takeSend; wait 2; show; tap pop01/pop/OkButton; wait 2; "
					+ "type EntryFormPassword/Label abc; type EntryFormRePassword/Label abc; tap takeSend; wait 2; show; tap pop01/pop/OkButton; wait 2; "
					+ "type EntryFormPassword/Label ｓｅｃｒｅｔ７; type EntryFormRePassword/Label ｓｅｃｒｅｔ７; tap takeSend; wait 2; show");
				Assert.Contains("pop01/pop/text \"パスワードが一致しません。\\nもう一度入力してください。\"", Play.Shown(output, 1));
				Assert.Contains("pop01/pop/text \"半角英数字6文字～12文字で入力してください。\"", Play.Shown(output, 2));
				Assert.Contains("pop01/pop/text \"半角英数字6文字～12文字で入力してください。\"", Play.Shown(output, 3));
				Assert.DoesNotContain("/system/takeover/regist/", play.ServerLog);
			}
		}

		[Fact]
		public void TheInviteTextIsSharedByMailTwitterAndLineCopiedOnALongPressAndFacebookNeverSignsIn()
		{
			using (var play = new Play().WithReturningPlayer())
			{
				// Mail, Twitter and LINE each open a prefilled URL, and FB is tapped but must
				// produce no posting text. The one-second hold on the invite form copies the text
				// to the clipboard.
				string output = play.Run(Play.Handover + Menu + "; tap account; wait 2; tap MailButton; tap TwitterButton; tap LineButton; "
					+ "tap FBButton; wait 1; hold friend/EntryForm 1; wait 1; show");
				// The shared text is percent-escaped as it is in the opened URLs, so the same
				// fragment can be matched in all three.
				string text = Uri.EscapeDataString("で一緒に遊ぼう！\nhttp://www.cardbattle.example/official_site/check_download\n#ドリバト");
				Assert.Contains("OpenURL: mailto:sample@sample.com?subject=", output);
				Assert.Matches("OpenURL: mailto:.*&body=.*" + Regex.Escape(text), output);
				Assert.Matches("OpenURL: http://twitter.com/intent/tweet\\?text=.*" + Regex.Escape(text), output);
				Assert.Matches("OpenURL: http://line.naver.jp/R/msg/text/\\?.*" + Regex.Escape(text), output);
				Assert.Contains("Android: android.content.ClipData.newPlainText(simple text,スマホアプリ『サンプル社公式アプリ", output);
				Assert.DoesNotContain("FaceBookに投稿", output);
			}
		}
	}
}
