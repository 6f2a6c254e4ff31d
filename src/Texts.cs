/// <summary>文字列置き場</summary>
public class Texts
{

	/// <summary>
	/// Each member of this class is a string constant or a static string array, and there are no
	/// methods. Const values are copied into every call site at compile time, so code in another
	/// assembly sees a changed value only after that assembly is rebuilt. Entries that contain {n}
	/// are composite format strings for string.Format, so a literal brace in any of them must be
	/// written doubled as {{ or }}.
	/// </summary>
	public const string MENU_ACCOUNT_TITLE = "件名を入力";
	/// <summary>
	/// A three-line share text with no placeholders: a message, a download link and a hashtag,
	/// joined by \n. It is used exactly as written.
	/// </summary>
	public const string MENU_ACCOUNT = "スマホアプリ『ホシゾラ工房公式アプリ ドリバト！ -DREAM CARD BATTLE-』で一緒に遊ぼう！\nhttp://www.cardbattle.example/official_site/check_download\n#ドリバト";
	
	/// <summary>
	/// Difficulty names in order of rising difficulty, starting at index 0. The same three words
	/// also exist as MENU_QUEST_MODE_N, _H and _HH, so a change to one should be copied to the
	/// other. This is a static field, not a const, so it is read at run time, and an element
	/// assigned anywhere changes the label for every later reader.
	/// </summary>
	public static string[] MENU_QUEST_MODE = { "ノーマル", "ハード", "超ハード" };
	
	public const string MENU_TAKEOVER_TITLE = "ドリバト！ 引継ID";
	/// <summary>
	/// {0} receives the takeover ID, which sits on its own line under the heading. A blank line
	/// (\n\n) separates it from the instructions.
	/// </summary>
	public const string MENU_TAKEOVER = "引継ID\n{0}\n\n移行したい端末でドリバト！を起動後、\nタイトル画面で「データ引継」を選択し、\n引継ID、パスワードを入力してください。";

	public const string DAY_CHANGE = "日付が変わりました。";

	public const string GET_FRIEND_AP = "クエスト助っ人で\nAP{0:N0}Pをゲット！\n\n現在\u3000{1:N0}Pです。";
	
	/// <summary>
	/// Six attribute names, indexes 0 to 5, with 無 at index 0. MENU_DECK_ATTRIBUTE_0 to _5 hold the
	/// same words with 無 last, so ATTRIBUTE[n + 1] equals MENU_DECK_ATTRIBUTE_n for n from 0 to 4.
	/// A number taken from one list therefore picks a different word in the other.
	/// </summary>
	public static string[] ATTRIBUTE = { "無", "心", "技", "体", "陰", "陽" };
		/// <summary>
		/// Skill-effect labels for a nine-value index. Index 0 is empty, so a zero index shows
		/// nothing. Indexes 1 to 4 end in " + ", ready for a number to be appended, and indexes 5
		/// to 8 are whole phrases. skillLabelText holds the same labels with line breaks, so the
		/// two arrays must keep the same order and length.
		/// </summary>
		public static string[] skillText = { string.Empty, "攻撃 + ", "防御 + ", "回復 + ", "HP + ",
			"奥義追加", "奥義レベルアップ", "パッシブ追加", "パッシブレベルアップ"};
		/// <summary>
		/// The line-broken twin of skillText. Entry n here must mean the same as entry n there, or
		/// a label and its description disagree for that index.
		/// </summary>
		public static string[] skillLabelText = { string.Empty, "攻撃\n + ", "防御\n + ", "回復\n + ", "HP\n + ",
			"奥義\n追加", "奥義\nレベルアップ", "パッシブ\n追加", "パッシブ\nレベルアップ"};
	
		/// <summary>
		/// RETRY_RESOUCE and RETRY_RESOUCE_TITLE report the same resource failure but announce
		/// different recoveries: one a re-download, the other a return to the title. Pick the one
		/// that matches what follows.
		/// </summary>
		public const string RETRY_RESOUCE = "リソースの取得に失敗しました。\n再ダウンロードを行います。";
		public const string RETRY_RESOUCE_TITLE = "リソースの取得に失敗しました。\nタイトルへ戻ります。";
	
		public const string SUKILL_VALUE = "効果値";
	
		public const string MENU_MAIL_INQUIRY_TITLE = "【ホシゾラ工房公式アプリ ドリバト！ -DREAM CARD BATTLE-】お問い合わせ";
		/// <summary>
		/// The inquiry mail body takes six arguments, in order: time {0}, master ID {1}, nickname
		/// {2}, device {3}, OS {4} and app version {5}. The contact address and the content heading
		/// are fixed text, and the content is left blank for the user. Passing fewer than six
		/// arguments makes string.Format throw FormatException.
		/// </summary>
		public const string MENU_MAIL_INQUIRY_BODY = "■お問い合わせ日時\n{0}\n\n■マスターID\n{1}\n\n■ニックネーム\n{2}\n\n■連絡先メールアドレス\nsupport@cardbattle.example\n\n■お問い合わせ内容\n\n■使用端末\n{3}\n\n■OS\n{4}\n\n■アプリバージョン\n{5}";
		public const string MENU_MAIL_REQUEST_TITLE = "【ホシゾラ工房公式アプリ ドリバト！ -DREAM CARD BATTLE-】ご意見、ご要望について";
		/// <summary>
		/// Only {0}, the time, is filled in. The content heading is followed by empty lines for the
		/// user's text.
		/// </summary>
		public const string MENU_MAIL_REQUEST_BODY = "■ご意見、ご要望日時\n{0}\n\n■ご意見・ご要望内容内容\n\n";

		//ガチャ
		public const string MENU_GACHA_TITLE_DIA = "レアガチャ";
		public const string MENU_GACHA_TITLE_FRIEND = "友情ガチャ";
		public const string MENU_GACHA_TITLE_NISH = "ヌシガチャ";
		public const string MENU_GACHA_TITLE_EVENT = "イベントガチャ";
	
		/// <summary>
		/// {0} is the number of rainbow orbs to spend and {1} is how many the player owns. [FF0000]
		/// is colour markup, not a placeholder, so string.Format copies it through unchanged. For
		/// example, arguments (5, 42) end the text with 所持虹玉[FF0000]42.
		/// </summary>
		public const string MENU_GACHA_DIA = "虹玉を{0}個消費して\nガチャを行います。\n宜しいですか？\n\n所持虹玉[FF0000]{1}";
		/// <summary>
		/// Same layout as the orb version, but {0} is the AP to spend and {1} is the AP owned.
		/// </summary>
		public const string MENU_GACHA_FRIEND = "APを{0}消費して\nガチャを行います。\n宜しいですか？\n\n所持ポイント[FF0000]{1}";
		/// <summary>
		/// Ticket version: {0} is the tickets to spend and {1} is the tickets owned, followed by
		/// the counter 枚.
		/// </summary>
		public const string MENU_GACHA_NTIKECT = "ガチャチケットを{0}消費して\nガチャを行います。\n宜しいですか？\n\n所持[FF0000]{1}枚";

		public const string MENU_GACHA_BOX_RESET = "ボックスの中ををリセットします。\nよろしいですか。\n";
		public const string MENU_GACHA_POINT_EMPTY = "ポイントが足りません。\nフォローしているプレイヤーと冒険に出て\nポイントをGETしよう！";
		public const string MENU_GACHA_USE_TICKET = "ガチャチケットを消費して\nガチャを行います。宜しいですか？\n";
		
		public const string MENU_GACHA_BUTTON_NIJI = "虹玉{0:N0}個";
		/// <summary>
		/// Discounted button label. {0:N0} is struck through between [s] and [/s], {1:N0} is shown
		/// in red, and [FFFFFF] switches back to white before 個. Arguments (3000, 2500) give
		/// 虹玉[s]3,000[/s][FF0000]2,500[FFFFFF]個. The plain variant above takes only one amount.
		/// </summary>
		public const string MENU_GACHA_BUTTON_NIJI_CAN = "虹玉[s]{0:N0}[/s][FF0000]{1:N0}[FFFFFF]個";
		public const string MENU_GACHA_BUTTON_AP = "AP{0:N0}P";
		public const string MENU_GACHA_BUTTON_TICK = "チケット{0:N0}枚";
		public const string MENU_GACHA_BUTTON_TICK_NUM = "{0:N0}枚";

		//結果
		public const string MENU_GACHA_CARD = "カード名:";
		/// <summary>
		/// N0 rounds to a whole number with separators, so an effect value of 1234.6 given as a
		/// double prints 1,235.
		/// </summary>
		public const string MENU_GACHA_CARD_VALUE = "スキル効果値:{0:N0}";
		public const string MENU_GACHA_CARD_SKILL = "スキル:";

		//ショップ関連
		public const string MENU_STORE_PRIZE = "価格: ￥{0:N0}";
		/// <summary>
		/// Unlike the N0 entries, {0} has no format specifier, so a count prints without group
		/// separators (1200 stays 1200).
		/// </summary>
		public const string MENU_STORE_COUNT = "{0}個";

		public const string MENU_SHOP_BUY_RESULT = "購入が完了しました。\n";
		public const string MENU_SHOP_STAMINA_MAX = "スタミナが満タンです。";
		public const string MENU_SHOP_STAMINA_RECOVERY = "スタミナが回復しました";
		public const string MENU_SHOP_ITEM_EMPTY = "アイテムが足りません。";
		public const string MENU_SHOP_SPILIT_RECOVERY = "エナジー	が回復しました";

		/// <summary>
		/// {0} is the new card-slot total after expansion. A full-width space comes before 枠.
		/// </summary>
		public const string MENU_SHOP_CARD_LIMIT_UP = "カード枠を拡張して\n{0}枠　になりました。";
		
		public const string MENU_SHOP_CARD_LIMIT = "カード購入上限に達しているため\n購入できません。";
		
		public const string MENU_SHOP_FOLLOW_LIMIT = "フォロー枠がいっぱいのため\nフォローできません。";
		/// <summary>
		/// {0} is the new follow-slot total. MENU_SHOP_FOLLOW_LIMIT refuses a follow because the
		/// slots are full, while MENU_SHOP_FOLLOW_LIMIT_MAX refuses buying more slots.
		/// </summary>
		public const string MENU_SHOP_FOLLOW_LIMIT_UP = "フォロー枠を追加して\n{0}枠　になりました。";
		public const string MENU_SHOP_FOLLOW_LIMIT_MAX = "フォロー購入上限に達しているため\n購入できません。";
		
		//フォロー削除前
		public const string FINAL_PLAY_DAY = "日前";
		/// <summary>
		/// FINAL_PLAY_DAY, _HOUR and _MINUTE are bare suffixes meaning days, hours and minutes ago,
		/// with no placeholder, so the caller writes the number in front. FINAL_PLAY further down
		/// instead puts an hour count in through {0}.
		/// </summary>
		public const string FINAL_PLAY_HOUR = "時間前";
		public const string FINAL_PLAY_MINUTE = "分前";
	
		public const string MENU_FOLLOW_RELEASE = "フォローを解除してもよろしいですか？";
		/// <summary>
		/// The message for the case where the follower is in cooldown, in which release is refused.
		/// </summary>
		public const string MENU_FOLLOW_RELEASE_COOLDOWN="クールダウン中のフォロワーは\nフォロー解除できません。";

		/// <summary>
		/// Orb recovery options: two orbs give a full recovery for both stamina and energy, while
		/// one orb gives 30% of stamina but a single point of energy. MENU_SHOP_NIJI2_STA_RECV and
		/// MENU_SHOP_NIJI2_ENA_RECV have identical text, so they can be told apart only by name.
		/// </summary>
		public const string MENU_SHOP_NIJI2_STA_RECV = "虹玉2個消費して全回復";
		public const string MENU_SHOP_NIJI1_STA_RECV = "虹玉1個消費して30％回復";
		public const string MENU_SHOP_NIJI2_ENA_RECV = "虹玉2個消費して全回復";
		public const string MENU_SHOP_NIJI1_ENA_RECV = "虹玉1個消費して1回復";
		
		/// <summary>
		/// Item-based counterparts of the four orb options above, with the same amounts: the full
		/// items restore fully, and the mini items restore 30% of stamina or one point of energy.
		/// </summary>
		public const string MENU_SHOP_STA2_RECV = "スタミナリカバーを消費して全回復";
		public const string MENU_SHOP_STA1_RECV = "スタミナリカバーミニを消費して30％回復";
		public const string MENU_SHOP_ENA2_RECV = "エナジーリカバーを消費して全回復";
		public const string MENU_SHOP_ENA1_RECV = "エナジーリカバーミニを消費して1回復";

		public const string MENU_SHOP_CANPEN_END_TITLE = "キャンペーン終了";
		public const string MENU_SHOP_CANPEN_END_BODY = "キャンペーンは終了しました。\n通常価格で購入しますか？";
		public const string MENU_SHOP_EMPTY_TITLE = "虹玉が不足しています。";
		public const string MENU_SHOP_EMPTY_BODY = "虹玉が足りません。\nショップに移動します。";

		//プレゼント　アイテムとレアを持っているか見せる
		public const string MENU_SHOP_HAVE = "所持数:{0}個";
		/// <summary>
		/// Differs from MENU_SHOP_HAVE only in the counter: 枚 for tickets instead of 個.
		/// </summary>
		public const string MENU_SHOP_HAVE_TICKET = "所持数:{0}枚";

		//問い合わせ系
		public const string MENU_SHOP_RESPONCE_ERROR = "情報の取得に失敗しました。";
		/// <summary>
		/// A longer form of MENU_SHOP_RESPONCE_ERROR that also asks the user to check account
		/// settings and try again.
		/// </summary>
		public const string MENU_SHOP_LOGIN_ERROR = "情報の取得に失敗しました。\nアカウントの設定をご確認の上、\n再度お試しください。";
		public const string MENU_SHOP_RESPONCE_CANCEL = "キャンセルしました。";

		//虹玉足りない
		public const string MENU_GACHA_EMPTY_DIA = "虹玉が不足しているため\nガチャを引くことができません。\n虹玉を購入しますか？";
		/// <summary>
		/// Unlike MENU_GACHA_EMPTY_DIA, this ends without a purchase question.
		/// </summary>
		public const string MENU_GACHA_EMPTY_POINT = "ポイントが不足しているため\nガチャを引くことができません。";
		
		//メニュー画面
		public const string TITLE_LOGIN_BONUS_BODY = "[000099]通常ログイン [00FFFF]{0}日目 [FF0000]虹玉出現率 [00FF00]{1}倍！";
		
		//ログインボーナス
		public const string TITLE_LOGIN_BONUS_TITLE = "ログインボーナス！！";
		/// <summary>
		/// A bare month suffix, appended after a month number.
		/// </summary>
		public const string MENU_CALENFER_BONUS_MONTH = "月";
		public const string MENU_CALENFER_BONUS = "本日のカレンダーボーナス";
		public const string MENU_LOGIN_BONUS = "本日のログインボーナス";
		
		//ニックネーム
		public const string TITLE_NICKNAME_CONFIRMATION = "{0}\n\nでよろしいですか。";
		public const string TITLE_NICKNAME_NONE = "未入力です。再入力してください。";
		public const string TITLE_NICKNAME = "ニックネーム";
		public const string TITLE_NICKNAME_DEFAULT = "ドリバト";
		public const string TITLE_NICKNAME_OK = "ニックネームの変更が\n完了しました。";
		
		public const string TITLE_NICKNAME_EQUAL = "ニックネームに\n変更はありません。";
		/// <summary>
		/// {0} is the new nickname, placed alone on its own line inside 『』.
		/// </summary>
		public const string TITLE_NICKNAME_RENAME = "ニックネームを\n『{0}』\nに変更してよろしいですか？";
		//デッキ画面
		public const string MENU_DECK_CARD_SELECT = "選択中";
		public const string MENU_DECK_CARD_DECK = "デッキ\n使用中";
		public const string MENU_DECK_COST_OVER = "コストオーバーです";
		/// <summary>
		/// The text states a rule: the deck needs at least one card with an attack skill. The
		/// string itself checks nothing.
		/// </summary>
		public const string MENU_DECK_SET_ATTACK = "攻撃スキルを持っているカードを\n1枚以上セットしてください。";

		public const string MENU_GROW_REA = "★３以上のカードが含まれています。\n\n強化を開始しますか？";
	
		//強化
		public const string MENU_GROW_REA_LIMIT = "★３以上のカードが含まれています。\nベースカードが限界突破します。\n\n強化を開始しますか？";
		/// <summary>
		/// The three strengthening confirmations cover the combinations: ★3-or-higher material only
		/// (MENU_GROW_REA), limit break only (MENU_GROW_LIMIT), or both (MENU_GROW_REA_LIMIT).
		/// Choose by which of the two conditions hold.
		/// </summary>
		public const string MENU_GROW_LIMIT = "ベースカードが限界突破します。\n\n強化を開始しますか？";

		//売却
		public const string MENU_SALE_REA = "カード売却\n\n選択した[FF0000]{0}[FFFFFF]枚のカード売却します。\n売価は[FF0000]{1}[FFFFFF]コインです。\n\n★3以上のカードが含まれています。\n本当によろしいですか？\n";
		/// <summary>
		/// MENU_SALE and MENU_SALE_REA take the same arguments: {0} cards and {1} coins, each shown
		/// in red and followed by [FFFFFF] to switch back to white. MENU_SALE_REA adds only the ★3
		/// warning. Arguments (3, 900) give a price line of 売価は[FF0000]900[FFFFFF]コインです。
		/// </summary>
		public const string MENU_SALE = "カード売却\n\n選択した[FF0000]{0}[FFFFFF]枚のカード売却します。\n売価は[FF0000]{1}[FFFFFF]コインです。\n\n本当によろしいですか？\n";
		public const string MENU_SALE_COM = "カード売却\n\nカードを売却しました。";
		public const string MENU_SHOP_COIN_EMPTY = "所持金が足りません。";
		
		/// <summary>
		/// {0:D2} prints an integer with at least two digits, padding with leading zeros, so 0
		/// gives 00 and 5000 stays 5000. D is valid only for integral types, so passing a double or
		/// decimal makes string.Format throw FormatException.
		/// </summary>
		public const string MENU_SHOP_AGE_CHECK = "虹玉を買（か）うには\n「おとうさん」や「おかあさん」の\nおゆるしが必要（ひつよう）です。\n\nおゆるしはもらっていますか？\n（今月の購入可能額：{0:D2}円）";
		public const string MENU_SHOP_AGE_NG = "20歳未満（みまん）の方は、\n「おとうさん」や「おかあさん」からの\nおゆるしがなければ虹玉を買えません。\n\nおゆるしをもらってから買ってくださいね。\n";
		/// <summary>
		/// Shown when the monthly amount mentioned in MENU_SHOP_AGE_CHECK has been used up.
		/// </summary>
		public const string MENU_SHOP_AGE_BUY_NG = "1ヶ月間の虹玉を買（か）える金額\n（きんがく）に達（たっ）しているため、\nこれ以上買（か）えません";
		
		//データ引き継ぎ
		public const string MENU_OTHER_SERIAL_NONE = "シリアルコードに\n誤りがあります。";
		/// <summary>
		/// MENU_OTHER_SERIAL_NONE and _OK are the two serial results; MENU_OTHER_SERIAL_NEXT is a
		/// button word.
		/// </summary>
		public const string MENU_OTHER_SERIAL_OK = "シリアルコードの\n入力に成功しました。";
		public const string MENU_OTHER_SERIAL_NEXT = "次へ";

		/// <summary>
		/// {0} is the password expiry, shown on the last line after the ※ note.
		/// </summary>
		public const string MENU_OTHER_TAKEOVER_OK = "パスワードの設定が完了しました。\n\n他端末でアカウントを引き継いでプレイする場合は、\nアプリをダウンロードして、\nタイトル画面の「引き継ぎ」から\nこちらのID・パスワードを入力してください。\n\n※このパスワードは\n{0}まで有効です。";
		public const string MENU_OTHER_TAKEOVER_NG = "パスワードが一致しません。\nもう一度入力してください。";
		/// <summary>
		/// The text states a rule of 6 to 12 half-width alphanumeric characters. Nothing in this
		/// string checks the input.
		/// </summary>
		public const string MENU_OTHER_TAKEOVER6_NG = "半角英数字6文字～12文字で入力してください。";

		public const string TITLE_OTHER_TAKEOVE_OK = "引き継ぎが完了しました";
		
		//フレンド申請
		public const string MENU_OTHER_REQUEST_DENIALN = "フレンド申請を拒否しますか？";
		public const string MENU_OTHER_REQUEST_APPROVAL = "フレンド申請を承諾しますか？";
		public const string MENU_OTHER_DENIALN_BTN = "拒否";
		public const string MENU_OTHER_APPROVAL_BTN = "承諾";
		/// <summary>
		/// {0} takes one of the two button words above, so passing 承諾 gives フレンド申請を承諾しました。
		/// </summary>
		public const string MENU_OTHER_REQUEST_OK = "フレンド申請を{0}しました。";
		
		//フレンド
		public const string MENU_OTHER_TIME = "最終プレイ:";
		public const string MENU_OTHER_COM = "フレンド確認";
		public const string MENU_OTHER_FREND_CANCEL = "解除";

		//クエスト
		public const string MENU_OTHER_QUEST_STAMINA = "消費スタミナ:";
		public const string MENU_OTHER_QUEST_STAGE = "ステージ数:";
	
		//アシスト
		public const string MENU_QUEST_FOLLOWER = "最近のアシスト:{0:N0}回";
		/// <summary>
		/// Used instead of MENU_QUEST_FOLLOWER when there is no count. It has no placeholder and
		/// prints a dash.
		/// </summary>
		public const string MENU_QUEST_FOLLOWER_ZERO = "最近のアシスト:-回";
	
		//FaceBook
		public const string MENU_QUEST_FACEBOOK = "FaceBookに投稿をしても\nよろしいですか。";
		public const string MENU_QUEST_FACEBOOK_OK = "FaceBookに投稿しました！";
	
		//難易度
		public const string MENU_QUEST_MODE_TITLE = "難易度";
		public const string MENU_QUEST_MODE_N = "ノーマル";
		public const string MENU_QUEST_MODE_H = "ハード";
		public const string MENU_QUEST_MODE_HH = "超ハード";
		/// <summary>
		/// {0} has no format specifier, so the caller controls rounding. A double of 33.3333 prints
		/// every digit.
		/// </summary>
		public const string MENU_QUEST_COMP = "（コンプリート率{0}％）";
		public const string MENU_QUEST_MAP_TITLE = "マップ";

		//イベント
		public const string MENU_EVENT_POINT_RANK_TEXT = "{0:N0}位";
		/// <summary>
		/// {0} takes an already formatted remaining-time string, not a number.
		/// </summary>
		public const string MENU_EVENT_POINT_DATE_TEXT = "イベント終了まであと {0}";
		public const string MENU_EVENT_POINT_LIMIT_TEXT = "イベント終了！";
		/// <summary>
		/// {0} is the point name and {1:N0} is the point count, so ("ポイント", 12345) gives ポイント
		/// 12,345 Pt.
		/// </summary>
		public const string MENU_EVENT_POINT_NOW_TEXT = "{0} {1:N0} Pt";
		/// <summary>
		/// MENU_EVENT_POINT_GET_TEXT and MENU_EVENT_NEXT_ITEM take the same two arguments, the
		/// remaining points and the item name. The second one breaks the line after Pt.
		/// </summary>
		public const string MENU_EVENT_POINT_GET_TEXT = "あと {0:N0} Ptで {1} 獲得!";
		public const string MENU_EVENT_RANKING_WAIT = "ランキング集計中…";
		public const string MENU_EVENT_RANKING_OUT = "ランキング外";
		public const string MENU_EVENT_LIMIT_DAY = "公開期間 {0} まで";
		public const string MENU_EVENT_POINT_NAME = "あなたの{0}";
		public const string MENU_EVENT_NEXT_ITEM = "あと{0:N0} Ptで\n{1} 獲得";
		public const string MENU_EVENT_BTN_TEXT = "ランキング報酬を\n受け取る";
		public const string MENU_EVENT_NOT_BTN_TEXT = "受け取れる報酬は\nありません";
		/// <summary>
		/// {0} is the reward name sent to the present box.
		/// </summary>
		public const string MENU_EVENT_GET_ITEM = "ランキング報酬\n{0}をプレゼントボックスに送りました。";
		public const string MENU_EVENT_PRIZE_FROM = "{0:N0} ～ {1:N0} 位入賞";
		/// <summary>
		/// The range form above takes two ranks, so (1, 10) gives 1 ～ 10 位入賞. This form takes one
		/// rank.
		/// </summary>
		public const string MENU_EVENT_PRIZE = "{0:N0} 位入賞";
		
		//アイテム画面に表示
		public const string MENU_OTHER_ITEM_TIME_EVER = "無期限";
		/// <summary>
		/// {0} is the expiry. Items with no expiry use MENU_OTHER_ITEM_TIME_EVER instead.
		/// </summary>
		public const string MENU_OTHER_ITEM_TIME = "使用期限 {0} まで";
		
		/// <summary>
		/// A bare suffix, appended after a date.
		/// </summary>
		public const string MENU_PRESENT_ITEM_TIME = "まで";
		public const string ITEM_TIME_LIMIT = "使用期限切れのアイテムを削除しました。";

		//通信
		public const string DISCONNNECT = "通信エラーです。";
		public const string OK = "OK";
		public const string CANCEL = "キャンセル";

		//ランクアップ テキスト
		public const string RANKUP_TEXT_STAMINA = "スタミナ";
		public const string RANKUP_TEXT_DECKCOST = "デッキコスト";
		public const string RANKUP_TEXT_MAXRAID = "レイド救援枠";
		public const string RANKUP_TEXT_DECKCOUNT = "デッキ枠";

		//Deck 成長タイプ
		public const string MENU_DECK_GROWTYPE_0 = "超早熟";
		public const string MENU_DECK_GROWTYPE_1 = "早熟";
		public const string MENU_DECK_GROWTYPE_2 = "普通";
		public const string MENU_DECK_GROWTYPE_3 = "晩成";
		/// <summary>
		/// The five growth types run from the earliest maturing (0) to the latest (4). The numeric
		/// suffix is the only link between a name and a type number.
		/// </summary>
		public const string MENU_DECK_GROWTYPE_4 = "超晩成";

		//Deck　属性
		public const string MENU_DECK_ATTRIBUTE_0 = "心";
		public const string MENU_DECK_ATTRIBUTE_1 = "技";
		public const string MENU_DECK_ATTRIBUTE_2 = "体";
		public const string MENU_DECK_ATTRIBUTE_3 = "陰";
		public const string MENU_DECK_ATTRIBUTE_4 = "陽";
		public const string MENU_DECK_ATTRIBUTE_5 = "無";

		/// <summary>
		/// Fourteen sort-key labels numbered 00 to 13. The two-digit suffix pairs each label with a
		/// sort number.
		/// </summary>
		public const string MENU_DECK_SORT_00 = "入手順";
		public const string MENU_DECK_SORT_01 = "レア";
		public const string MENU_DECK_SORT_02 = "レベル";
		public const string MENU_DECK_SORT_03 = "最大レベル";
		public const string MENU_DECK_SORT_04 = "AT";
		public const string MENU_DECK_SORT_05 = "DF";
		public const string MENU_DECK_SORT_06 = "機種";
		public const string MENU_DECK_SORT_07 = "名前";
		public const string MENU_DECK_SORT_08 = "ATエクステンド";
		public const string MENU_DECK_SORT_09 = "DFエクステンド";
		public const string MENU_DECK_SORT_10 = "属性";
		public const string MENU_DECK_SORT_11 = "成長タイプ";
		public const string MENU_DECK_SORT_12 = "消費スタミナ";
		public const string MENU_DECK_SORT_13 = "コスト";

		public const string MENU_DECK_OMAKASE_TITLE = "おまかせ編成";
		public const string MENU_DECK_OMAKASE_TEXT = "スキル数値の高いカードで\nデッキを編成します。";
		public const string MENU_DECK_CHANGES = "デッキの変更を\n保存しますか？";

		//プレゼント
		public const string MENU_PRESENT_DIALOG = "プレゼントを受け取りました。";

		public const string MENU_NUSHI_SECRET = "未開放";
		public const string MENU_NUSHI_EMPTY = "えんぷてぃ";

		public const string MENU_SERIAL_OK = "シリアルコードを確認しました。\nプレゼントボックスから\n特典の受け取りができます。";
		public const string MENU_SERIAL_NG = "シリアルコードに誤りがあります。\nご確認の上、\n再度お試しください。";
		/// <summary>
		/// The three serial-code results: accepted, wrong code, and past the end time.
		/// </summary>
		public const string MENU_SERIAL_OVER = "終了時刻を過ぎています。\nこちらのシリアルコード受け付けを\n終了しました。";

		public const string DECK_POPUP_MY = "使用するデッキを選んでください";
		public const string DECK_POPUP_FRIEND = "フレンドのデッキを選択してください";

		public const string POPUP_BUTTON_YES = "はい";
		public const string POPUP_BUTTON_NO = "いいえ";

		public const string GACHA_GOTO_NEXT = "続けてガチャを引きますか？";


		public const string MAX_HP = "最大HP:{0:N0}";
		public const string MAX_ATK = "最大ATK:{0:N0}";

		//プレゼント系
		public const string PRESENT_ALL_RECEIVE = "表示中のページのアイテムを\nまとめて受け取りますか？";
		/// <summary>
		/// {0} is the number of items received.
		/// </summary>
		public const string PRESENT_ALL_RECEIVE_END = "アイテムを{0}件\n受け取りました。";
		public const string PRESENT_ALL_RECEIVE_BAD = "{1}件のアイテムが\n受け取れませんでした。";

		/// <summary>
		/// PRESENT_RECEIVE and PRESENT_RECEIVE_END start with the particle を, so they are appended
		/// directly after an item name.
		/// </summary>
		public const string PRESENT_RECEIVE = "を受け取りますか？";
		public const string PRESENT_RECEIVE_END = "を受け取りました。";
		public const string PRESENT_RECEIVE_ERROR = "すでに受け取り済みです。";
		/// <summary>
		/// {0} is the number of expired presents deleted.
		/// </summary>
		public const string PRESENT_TIME_LIMIT = "使用期限の過ぎたプレゼントを\n{0}件削除しました。";
		public const string MISSION_ACHIEVEMENT = "{0}をプレゼントBOXに送りました。";
		public const string RESTRT = "中断データがあります。復帰しますか？\n\n注意\nクエストに入る際に\n消費したスタミナは戻りません。";
		
		public const string LV_TEXT = "Lv.{0}";
		public const string RANK_TEXT = "ランク:{0}";
		
		public const string AP_TEXT = "AP +{0}P";
		
		/// <summary>
		/// {0} is a count of hours. This differs from FINAL_PLAY_HOUR, which is a bare suffix.
		/// </summary>
		public const string FINAL_PLAY = "最終プレイ:{0}時間前";
		
		/// <summary>
		/// {0} is the user name, followed by the honorific さん.
		/// </summary>
		public const string USER_DETAIL_DECK = "{0}さんのデッキ";
		
		public const string MAX_STRING = "MAX";
		
		public const string RESULT_GET_AP = "AP {0} P獲得!";
		public const string RESULT_AP = "現在のAP {0} P";
		
		public const string RESULT_STATUS_UP = "{0}　→　{1}";
		public const string RESULT_FOLLOW = "{0}さんを\nフォローしますか？";
		//助っ人
		public const string HELPER_SELECT = "助っ人を選択してください";
		public const string DECK_SELECT = "デッキを選択してください";
	
		public const string MENU_TREE_REINBOW_COUNT = "虹玉{0}個で習得する";
		/// <summary>
		/// MENU_TREE_REINBOW_COUNT prints {0} plain, while this entry groups digits with N0.
		/// </summary>
		public const string MENU_TREE_REINBOW_MY_COUNT = "虹玉所持数:{0:N0}個";


		//ネットワークエラー関連
		public const string NET_session = "セッションエラーです。";
		public const string NET_maintenance = "メンテナンス中です。";
		public const string NET_version = "最新バージョンをダウンロードします。";
		/// <summary>
		/// {0} is the error code, placed in parentheses after a blank line.
		/// </summary>
		public const string NET_error_account = "通信エラーです。\n\n(code:{0})";
		public const string NET_resrouce_download = "最新リソースをダウンロードします。";
		public const string NET_return_title = "タイトルへ戻ります。";
		public const string NET_kenkai = "接続に失敗しました。\n通信環境の良い場所で\nお試しください。";

		//レイド関連
		public const string MENU_QUEST_RAID_NO_MY_FRAME = "[発見レイド枠]";
		public const string MENU_QUEST_RAID_NO_OTHER_FRAME = "[救援要請枠]";
		public const string MENU_QUEST_RAID_NO_APPEARANCE = "現在、発見したレイドはいません";
		public const string MENU_QUEST_RAID_NO_RELIFE = "現在、救援要請はありません";
		/// <summary>
		/// {0} is the rank at which the raid slot opens.
		/// </summary>
		public const string MENU_QUEST_RAID_NO_RELEASE = "ランク{0}でレイド表示枠解放";
		public const string MENU_QUEST_RAID_DISCOVERER = "発見者:";
		/// <summary>
		/// Each part uses D2, so (1, 5, 9) gives 残り時間 01:05:09. The arguments must be integers, or
		/// string.Format throws FormatException.
		/// </summary>
		public const string MENU_QUEST_RAID_TIMERIMIT = "残り時間 {0:D2}:{1:D2}:{2:D2}";
		/// <summary>
		/// {0} takes an already formatted time string.
		/// </summary>
		public const string RAID_TIMERIMIT = "残り {0}";
		public const string RAID_DAMAGE = "ダメージ";
		public const string RAID_TIMEUP_TEXT = "時間切れになりました。\nレイド待機画面へ戻ります。";

		//オープニング
		public const string OPENING_TEXT_01 = "　　　　　　　　突然の落雷によって\n　　　　　 重大なバグが発生してしまった\n　　　　　　　　スロット世界・・・";
		/// <summary>
		/// The leading full-width spaces pad each opening line. The padding is part of the value,
		/// so changing the wording also shifts the alignment.
		/// </summary>
		public const string OPENING_TEXT_02 = "　　　　 大量発生したバグデータ達と戦って\n　　　　　　　　平穏を取り戻そう！";
		public const string OPENING_TEXT_03 = "　　　　　 まずはキミの名前を教えてね！";
		public const string OPENING_TEXT_04 = "　　　　　　キミのような生身の人間では\n　　 バグデータと直接戦うことはできない・・・";
		public const string OPENING_TEXT_05 = "　　　　　　そこで力を貸してくれるのが\n　　 大きなパワーを持っているヒーローたちだ！";
	
		public const string OPENING_TEXT_06 = "　　　 好きなヒーローを選んでタップしてね！\n　　　　　　　キミに力を貸してくれる\n　　　　　\"マイキャラ\"になってくれるよ！\n";
		public const string OPENING_TEXT_07 = "　　　キミの\"マイキャラ\"はこのヒーローかな？";
		public const string OPENING_TEXT_08 = "　　　　　 では\"マイキャラ\"の力を借りて\n　　　バグデータとのバトルに挑戦してみよう！";
		
		//バトル画面
		public const string QUEST_ENEMY_ATTACK_RED = "[FF0000]あと";
		/// <summary>
		/// Both entries are a colour tag followed by the same word; only the tag differs.
		/// </summary>
		public const string QUEST_ENEMY_ATTACK_BLACK = "[FFFFFF]あと";
		//戦闘ログ部分
		public const string QUEST_TEXTWINDOW_PLAYER = "自分";
		/// <summary>
		/// The player and enemy words name the subject of a log line. The entries that follow begin
		/// with a particle, so a line is built as subject + suffix, for example 敵 + が毒にかかった！.
		/// QUEST_TEXTWINDOW_ADDTURN and QUEST_TEXTWINDOW_NOEFFECT are whole sentences and need no
		/// subject.
		/// </summary>
		public const string QUEST_TEXTWINDOW_ENEMY = "敵";
		public const string QUEST_TEXTWINDOW_ATKBUF = "の攻撃力があがった！";
		public const string QUEST_TEXTWINDOW_DEFBUF = "の防御力があがった！";
		public const string QUEST_TEXTWINDOW_ATKDEBUF = "の攻撃力がさがった！";
		public const string QUEST_TEXTWINDOW_DEFDEBUF = "の防御力がさがった！";
		public const string QUEST_TEXTWINDOW_MAHI_ON = "がマヒにかかった！";
		public const string QUEST_TEXTWINDOW_MAHI_OFF = "のマヒがなおった！";
		public const string QUEST_TEXTWINDOW_DOKU_ON = "が毒にかかった！";
		public const string QUEST_TEXTWINDOW_DOKU_OFF = "の毒が治った！";
		public const string QUEST_TEXTWINDOW_FUINN_ON = "が封印にかかった！";
		public const string QUEST_TEXTWINDOW_FUINN_OFF = "の封印がなおった！";
		public const string QUEST_TEXTWINDOW_ABNORAML_OFF = "の状態異常がなおった！";
		public const string QUEST_TEXTWINDOW_ADDTURN = "相手の行動を妨害した！";
		public const string QUEST_TEXTWINDOW_COINDROP = "からコインをぶんどった！";
		public const string QUEST_TEXTWINDOW_NO_COINDROP = "からコインをぶんどれない！";
		public const string QUEST_TEXTWINDOW_NOEFFECT = "効果がなかった！";
		public const string QUEST_OUGI_NONE = "未習得";
		public const string QUEST_OUGI_NOT_USE = "使用不可";
	
		//スキルツリー部分
		public const string SKILL_TREE_ITEM_COUNT = "所持:{0}";
		public const string SKILL_TREE_ITEM_NOT = "アイテムが足りません";
		public const string SKILL_TREE_OGI = "奥義";
		public const string SKILL_TREE_PASSIVE = "パッシブ";
		/// <summary>
		/// Starts with two line breaks so it can be appended after a skill description.
		/// </summary>
		public const string SKILL_TREE_GET = "\n\nこちらを習得しますか？";

		public const string MENU_DECK_SORT_ATK = "攻";
		public const string MENU_DECK_SORT_HP = "HP";
		public const string MENU_DECK_SORT_RECOV = "回";
		public const string MENU_DECK_SORT_TOTAL = "合";

		//チュートリアル
		public const string TUTORIAL_QUEST_01 = "下にカードが3枚出てきたね。\nこれが「ドローカード」。";
		/// <summary>
		/// Tutorial lines are numbered in the order they appear. Inserting a step means renumbering
		/// or adding a suffix.
		/// </summary>
		public const string TUTORIAL_QUEST_02 = "1リール毎にデッキにセットした\n9枚の内1枚をドローするぞ。";
		public const string TUTORIAL_QUEST_03 = "このドローカードの中から\n1枚選択するんだ！";
		public const string TUTORIAL_QUEST_04 = "ここに表示されているのが\nカードの効果値。";
		public const string TUTORIAL_QUEST_05 = "ここに表示されているのが\nカードのスキル効果の種類。";
		public const string TUTORIAL_QUEST_06 = "ここに表示されているのが\n助っ人のカード。";
		public const string TUTORIAL_QUEST_07 = "助っ人のカードは自動で選択され、\n一緒に攻撃をしてくれるぞ。";
		public const string TUTORIAL_QUEST_08 = "今回はこの一番効果値の高い\n攻撃スキルのカードを\n選択してみよう！";
	
		public const string TUTORIAL_QUEST_09 = "このように毎ターンドローされた\nカードの中から1枚を選択して\nバトルを進めていくぞ！";
		
		public const string TUTORIAL_QUEST_10 = "カードには色々なスキルがある。\nその局面でベストなカードを\n選んで行こう！";
		public const string TUTORIAL_QUEST_11 = "実は選ばれなかった2枚の\nカードにも意味があるぞ！";
		public const string TUTORIAL_QUEST_12 = "選ばれなかった2枚がここに\n吸い込まれていったけど、これが\n「ストック」というシステム。";
		public const string TUTORIAL_QUEST_13 = "マイキャラは強力な奥義を\n持っているけど、これを使うには\nストックポイント（SP）を\n消費しなければいけないぞ。";
		public const string TUTORIAL_QUEST_14 = "選ばれなかった2枚のカードは\nSPに変換されてストック\nされていくというわけだ。";
		public const string TUTORIAL_QUEST_15 = "奥義に対応した属性のカードや\nレアリティの高いカードは\nSPがより多くもらえるぞ！";
		public const string TUTORIAL_QUEST_16 = "今回は特別にSPを満タンに\nしてあげたからさっそく\n奥義を使ってみよう！";
		
		public const string TUTORIAL_QUEST_17 = "奥義を発動するにはマイキャラを\nタップした後、出したい技の\n場所へ指をスライドさせるんだ！";
		
		public const string TUTORIAL_QUEST_18 = "こんな風にSPが満タンになると\nマイキャラの奥義が使えるぞ！";
		public const string TUTORIAL_QUEST_19 = "助っ人をフォローしていると、\n助っ人のマイキャラの奥義も\n使うことができるぞ！\n使い方は自分のマイキャラと同じ。";
		public const string TUTORIAL_QUEST_20 = "助っ人のマイキャラをタップし、\n出したい技の場所へ指を\nスライドすればOK！";
		public const string TUTORIAL_QUEST_21 = "ただし、フォローしている助っ人\nじゃないと奥義は使えないから\nいろんな人をフォローしよう！";
		public const string TUTORIAL_QUEST_22 = "フォローはクエストを\nクリアした後にできるぞ！\nがんばってクエストを\nクリアしよう！";
		
		public const string TUTORIAL_QUEST_23 = "さあ、カードを選択してクエストを進めよう！";
		public const string TUTORIAL_QUEST_24 = "同じカードが3枚揃ったぞ！";
		public const string TUTORIAL_QUEST_25 = "同じキャラ、同じ機種、\n同じカテゴリのカードが\n2～3枚揃うとスキル効果に\nボーナスが上乗せされる\n「ドローボーナス」が発生するぞ！";
		public const string TUTORIAL_QUEST_26 = "ドローボーナスを狙いやすいようにデッキを組むのも戦略だぞ！";
	
		public const string TUTORIAL_QUEST_27 = "さあ、攻撃してみよう！";
		
		public const string TUTORIAL_QUEST_28 = "やったね！高確演出だ！";
		public const string TUTORIAL_QUEST_29 = "★3以上の同じカードが3枚揃うとまれに発生するぞ！";
		public const string TUTORIAL_QUEST_30 = "高確演出が出ると3ターンの間\nスキル効果値がアップする\n「7図柄」\nが出やすくなるんだ！";
		public const string TUTORIAL_QUEST_31 = "さあ、どんどん攻撃しよう！";
		
		public const string TUTORIAL_QUEST_32 = "すごい！！\n「ドリバトRUSH」が\n発生したぞ！";
		public const string TUTORIAL_QUEST_33 = "ドリバトRUSH中は一方的に\n敵を攻撃できるぞ！\n画面をタップしまくるんだ！！";
		public const string TUTORIAL_QUEST_34 = "ドリバトRUSHは\n大ダメージを与えられるだけ\nではなくコインも大量に\n獲得できるぞ！";
		public const string TUTORIAL_QUEST_35 = "ドローボーナスからの高確率で\nドリバトRUSH！\n覚えておこう！";
		
		public const string TUTORIAL_QUEST_36 = "敵のHPは残りわずか！\nこのまま倒してしまおう！";
		
		public const string TUTORIAL_QUEST_37 = "バグデータ回収完了！\nおめでとう！";
		public const string TUTORIAL_QUEST_38 = "この調子でどんどん\nバグデータの回収を\nしていってね！";
		public const string TUTORIAL_QUEST_39 = "カードはクエストクリアでも\n経験値を取得することができるぞ！";
		public const string TUTORIAL_QUEST_40 = "今回の助っ人は練習用の\n助っ人でフォローはできないけど、\n「はい」を選択すると\nフォローできるぞ！";
		
		//ガチャチュートリアル
		public const string TUTORIAL_GACHA_01 = "次はガチャを引きに行ってみよう！\n下のガチャボタンを押してね！";
		public const string TUTORIAL_GACHA_02 = "今回は特別に1回ガチャを\n無料で引けるよ！\n内容は通常のガチャと同じ！\nさっそく引いてみよう！";
		public const string TUTORIAL_GACHA_03 = "やったね！\n新しいカードをてにいれたぞ！\nこんな風にカードを増やして\nデッキにセットしよう。";
		public const string TUTORIAL_GACHA_04 = "分からないことがあったら、\nメニューの中にある\n「ヘルプ」を読んでみてね。";
		public const string TUTORIAL_GACHA_05 = "準備が整ったら\nクエストに出発だ！";
		
		//メニューチュートリアル
		public const string TUTORIAL_MENU_01 = "ダンジョンを選択しよう！";
		public const string TUTORIAL_MENU_02 = "次はクエストを選択だ！";
		public const string TUTORIAL_MENU_03 = "一緒にクエストに行く助っ人を\n選択しよう！";
		public const string TUTORIAL_MENU_04 = "早速クエストに出発だ！";
		
		//レイドチュートリアル
		public const string TUTORIAL_RAID_01 = "クエストをクリアすると\nまれにレイドボスに遭遇するぞ！";
		public const string TUTORIAL_RAID_02 = "レイドボスはクエストに\n出現してくるバグデータたちより\nはるかに強大な力を持っているぞ！";
		public const string TUTORIAL_RAID_03 = "全力で立ち向かおう！";
		public const string TUTORIAL_RAID_04 = "おめでとう！\nレイドボスを撃破したぞ！";
		public const string TUTORIAL_RAID_05 = "レイドボスを倒すと\n報酬をゲットできるぞ！";
		public const string TUTORIAL_RAID_06 = "発見した人やトドメをさした人、\nダメージを多く与えた人には\nボーナス報酬もあるぞ！";
		

		/// <summary>
		/// A message for the raid entry point before quest 1-1 is cleared.
		/// </summary>
		public const string TUTORIAL_LIMIT_RAID = "クエストの1-1を\nクリア後に解放されます。";

		public const string DRAWBONUS_TEXT_1 = "属性";
		public const string DRAWBONUS_TEXT_2 = "キャラ";
		public const string DRAWBONUS_TEXT_3 = "機種";
		public const string DRAWBONUS_TEXT_4 = "カード";
		/// <summary>
		/// Ends with a space, so an appended number reads ✕ 3.
		/// </summary>
		public const string FEVER_TEXT_1 = "✕ ";
		public const string PEOPLE_TEXT = "人";

		//クエストギブアップ
		public const string QUEST_GIVEUP = "クエスト中に獲得していた\nアイテムは失われてしまいます。\nよろしいですか？";
		public const string RAID_GIVEUP = "諦めてもよろしいですか？";
		
		/// <summary>
		/// A bare suffix, appended after a turn number.
		/// </summary>
		public const string QUEST_TURN = "ターン目";

		public const string NONE_RESTRT = "ホームへ";

		public const string LOCAL_NOTIFI_STAMINA = "スタミナが全回復しました。";
		public const string LOCAL_NOTIFI_ENERGY = "エナジーが全回復しました。";

		/// <summary>
		/// Two ASCII spaces, not full-width ones.
		/// </summary>
		public const string SPACE = "  ";

		/// <summary>
		/// Six arguments across three lines. On each line the odd-numbered argument prints before
		/// the even-numbered one, so with {0} = 12 and {1} = [FF0000] the first line reads 合計虹玉
		/// [FF0000]12.
		/// </summary>
		public const string MENU_NIJIDAMA = "合計虹玉    {1}{0}個\n\n有償虹玉    {3}{2}個\n\n無償虹玉    {5}{4}個";
		/// <summary>
		/// Begins with a colour tag, so the whole note is drawn in that colour.
		/// </summary>
		public const string MENU_NIJIDAMA_INFO = "[FF1111]※有償虹玉から先に消費されます";


		//Apsalarイベント
		public const string APSALAR_EVENT_TUTORIAL_MOVIE = "tutorial_1_movie_complete";
		/// <summary>
		/// From here on, the APSALAR_EVENT_ constants are ASCII identifiers rather than display
		/// text, so they must not be translated. The tutorial keys are numbered 1 to 7 in step
		/// order.
		/// </summary>
		public const string APSALAR_EVENT_TUTORIAL_NICKNAME = "tutorial_2_nickname_complete";
		public const string APSALAR_EVENT_TUTORIAL_MYCHARA = "tutorial_3_mychara_complete";
		public const string APSALAR_EVENT_TUTORIAL_QUEST = "tutorial_4_quest_complete";
		public const string APSALAR_EVENT_TUTORIAL_GACHA = "tutorial_5_gacha_complete";
		public const string APSALAR_EVENT_TUTORIAL_RAIDQUEST = "tutorial_6_raidquest_complete";
		public const string APSALAR_EVENT_TUTORIAL_RAIDBOSS = "tutorial_7_raidboss_complete";
		
		public const string APSALAR_EVENT_LOGIN = "common_login";
		
		/// <summary>
		/// The trailing comments give the meaning of each key. STAMINA1 is the orb stamina
		/// recovery, and STAMINA2 is the mini recovery.
		/// </summary>
		public const string APSALAR_EVENT_USEDCOUNT_STAMINA1 = "nijidama_usedcount_stamina1";			//虹玉でスタミナ回復
		public const string APSALAR_EVENT_USEDCOUNT_STAMINA2 = "nijidama_usedcount_stamina2";			//虹玉で mini スタミナ回復
		/// <summary>
		/// ENERGY1 is the orb energy recovery, and ENERGY2 is the mini one.
		/// </summary>
		public const string APSALAR_EVENT_USEDCOUNT_ENERGY1	 = "nijidama_usedcount_energy1";			//虹玉で エナジー回復 
		public const string APSALAR_EVENT_USEDCOUNT_ENERGY2  = "nijidama_usedcount_energy2";			//虹玉で mini エナジー回復
		public const string APSALAR_EVENT_USEDCOUNT_COOLDOWN = "nijidama_usedcount_cooldown";			//虹玉で クールダウン
		public const string APSALAR_EVENT_USEDCOUNT_CONTINUE = "nijidama_usedcount_continue";			//虹玉でコンティニュー
		public const string APSALAR_EVENT_USEDCOUNT_CARDSTOCK = "nijidama_usedcount_cardstock";			//虹玉でカードストック追加
		public const string APSALAR_EVENT_USEDCOUNT_FOLLOW = "nijidama_usedcount_follow";			//虹玉でフォロー追加
		public const string APSALAR_EVENT_USEDCOUNT_MYCHARA = "nijidama_usedcount_mychara";			//虹玉でマイキャラ追加
		
		public const string APSALAR_EVENT_NIJI_FREE = "nijidama_getcount_free";						//無料虹玉所持人数
		/// <summary>
		/// The three getcount keys separate free orbs, bought orbs and orbs bought as a gift.
		/// </summary>
		public const string APSALAR_EVENT_NIJI_BUY	= "nijidama_getcount_buy";							//有料虹玉購入人数
		public const string APSALAR_EVENT_NIJI_GIFT = "nijidama_getcount_buygift";						//プレゼント購入	
		
		/// <summary>
		/// ONE, TEN and FIRST separate a single orb gacha, a ten-pull and the first gacha.
		/// </summary>
		public const string APSALAR_EVENT_NIJIGATYA_ONE = "nijidama_gatyacount_one";					//虹玉ガチャ/単発
		public const string APSALAR_EVENT_NIJIGATYA_TEN = "nijidama_gatyacount_ten";					//虹玉ガチャ/10連
		public const string APSALAR_EVENT_NIJIGATYA_FIRST = "nijidama_gatyacount_first";				//虹玉ガチャ/初回ガチャ
		
		/// <summary>
		/// The suffixes N, W and L mean normal, weekly and limited quests, and the same split is
		/// used for the clear counts below.
		/// </summary>
		public const string APSALAR_EVENT_QUEST_PLAYCOUNT_N = "normal_quest_playcount";					//ノーマルクエストプレイ回数
		public const string APSALAR_EVENT_QUEST_PLAYCOUNT_W = "weekly_quest_playcount";					//週間クエストプレイ回数
		public const string APSALAR_EVENT_QUEST_PLAYCOUNT_L = "limited_quest_playcount";				//期間限定クエストプレイ回数
		
		public const string APSALAR_EVENT_QUEST_CLEAR_N = "normal_quest_clearcount";					//ノーマルクエストクリア回数
		public const string APSALAR_EVENT_QUEST_CLEAR_W = "weekly_quest_clearcount";					//週間クエストクリア回数
		public const string APSALAR_EVENT_QUEST_CLEAR_L = "limited_quest_clearcount";					//期間限定クエストクリア回数
		
		public const string APSALAR_EVENT_QUEST_GAMEOVER = "quest_gameovercount";						//ゲームオーバー回数
		/// <summary>
		/// CONTINUE1 and CONTINUE2 count the first and second continue separately.
		/// </summary>
		public const string APSALAR_EVENT_QUEST_CONTINUE1 = "quest_continuecount1";					//コンティニュー回数 1stコンティニュー
		public const string APSALAR_EVENT_QUEST_CONTINUE2 = "quest_continuecount2";					//コンティニュー回数 2ndコンティニュー
		
		/// <summary>
		/// ONE and THREE are named after the energy a normal raid attack consumes, 1 or 3.
		/// </summary>
		public const string APSALAR_EVENT_RAID_ENERGY_ONE = "raid_attackenergy_one";					//レイドボスへの通常攻撃 エナジー消費1
		public const string APSALAR_EVENT_RAID_ENERGY_THREE = "raid_attackenergy_three";				//レイドボスへの通常攻撃 エナジー消費3
		public const string APSALAR_EVENT_RAID_ENCOUNT = "raid_encount";								//レイド遭遇回数
		public const string APSALAR_EVENT_RAID_BUSTER = "raid_buster";									//レイドボス撃破回数
		public const string APSALAR_EVENT_RAID_ESCAPE = "raid_escape";									//レイドボス撤退回数

	};
