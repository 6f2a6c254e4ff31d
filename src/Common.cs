/*
 * Holds game-wide settings as constants and statics: screen size, retry count, resource and page
 * locations, file names, encryption settings, tutorial notice codes and coin values.
 */
using UnityEngine;

public class Common {
	public const int	SCREEN_width		= 640;
	public const int	SCREEN_height		= 1136;

	public static Vector3	VEC_MENU_POS		= new Vector3(0,0,1000);	// メニュー系の Z軸位置

	public const int	OUT_ROUND_NUM		= 100;
	public const int	RETRY_COUNT			= 3;		//接続リトライ回数

	// リソースアドレス
	public static string	RESOURCE_URL	= "https://cdn.game.example/pro/resouce/";
	/// <summary>
	/// RESOURCE_URL above is a static field and can be reassigned at run time, unlike these three
	/// constants; the release constant equals its starting value.
	/// </summary>
	public const string RESOURCE_URL_RELASE			= "https://cdn.game.example/pro/resouce/";
	public const string RESOURCE_URL_DEV			= "https://cdn.game.example/dev/resouce/";
	public const string RESOURCE_URL_TES			= "https://cdn.game.example/tst/resouce/";
	
	//ASSETBUNDLEジャンル
	public class Asset{
		/// <summary>
		/// These genre indices are static ints, not constants, so they cannot be used as case
		/// labels or constant expressions.
		/// </summary>
		public static int	CARD_S	= 0;
		public static int	CARD_M	= 1;
		public static int	CARD_L	= 2;
		public static int	MAX		= 3;
		public static string[]	name	= new string[]{"card_s","card_m"};
	}

	// リソースJSONファイル
	public static string	RESOURCE_JSON_FILE	= "Data.bin";
	
	// ヘルプページ
	public const string		HELP_URL		= "home/help/index";
	
	// お知らせページ
	public const string		INFO_URL		= "home/notice/main";
	public const string		HOME_URL		= "home/notice/home";
	
	// イベントページ
	public const string		EVENT_URL		= "http://testt.game.example/home/notice/detail/";
	
	// ショップページ
	public const string		SHOP_URL		= "home/help/regal_representation_outside";
	
	// ガチャ詳細ページ
	public const string		GACHA_URL		= "home/help/regal_representation_outside";
	
	// 利用規約ページ
	public const string		TITLE_URL		= "home/help/terms_of_use_outside";
	
	public const string		GACHA_CARD_URL	= "home/notice/detail/";
	
	// セーブIDファイル名
	public static	string	SAVE_FILE	= "Save.bin";
	
	// API URL
	public const	string	URL			= "http://api.game.example/";
	// 暗号化キー
	public const	string	AESKEY		= "WWWWWWWWWWWWWWWW";
	// 暗号化フラグ
	public	static	bool	CIPHER		= true;
	
	// 全プレイヤーの識別ID
	public const	int		PLAYER_ID_ALL	= 0;

	public const string	DAILY_NAME_BASE = "MenutextDaily";

	// Notice - Tutorial
	public const int	NOTICE_TUTORIAL_RAID		= 0;
	
	public const int	NOTICE_TUTORIAL_MISSION		= 1;
	
	public const int	NOTICE_TUTORIAL_DECK_EDIT	= 2;

	public const int	NOTICE_TUTORIAL_SKILLTREE	= 3;
	
	public const int	NOTICE_TUTORIAL_DECK_GROW	= 4;
	
	public const int	NOTICE_TUTORIAL_DECK_MYCHAR	= 5;
	
	public const int	NOTICE_TUTORIAL_MAP			= 6;

	
	/// <summary>
	/// The values from here on are states rather than tutorial kinds and reuse 0 to 2, so a state
	/// and a kind share numbers and must be kept in separate variables.
	/// </summary>
	public const int	NOTICE_TUTORIAL_NONE		= 0;

	public const int	NOTICE_TUTORIAL_OPEND		= 1;
	
	public const int	NOTICE_TUTORIAL_DIALOG		= 2;
	
	
	public const int 	START_COIN					= 300;
	public const int 	CONVERSION_COIN				= 100;
	public const int 	COIN_RECOVERY_TIME			= 60;
	
	// リソースインストーラ
	public const bool	STAND_ALONE					= false;
}
