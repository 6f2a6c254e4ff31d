//定数系の記述　変更の可能性があるものは設定ファイル化後ここに項目なし
static class GameConst
{
	public const int DEFAULTNUM = -1;


	/// <summary>
	/// Readonly rather than const, so other code reads it at run time, while MYCHAR_OGI_MAX below
	/// is a const whose value is fixed into each place that uses it.
	/// </summary>
	public static readonly int MYCHARA_SKILLMAX = 3;
	public const int MYCHAR_OGI_MAX = 3;
	public static readonly int DECKCARD_MAX = 9;
	/// <summary>
	/// Same number as ENEMY_NODRAW (9999), so a test against either name cannot tell the two
	/// markers apart.
	/// </summary>
	public static readonly int NONE_STATE = 9999;
	public static readonly int ENEMY_MAX = 3;//同時に出てこられる最大数
	public static readonly int ENEMY_SKILLMAX = 5;//敵が登録できる最大スキル数
	public static readonly int ENEMYSTATUS_MAX = 3;//敵が登録できる状態異常数

	/// <summary>
	/// Empty-slot marker in the enemy layout tables below. It is an ordinary int, so code must test
	/// for it before using a cell as a coordinate or as an index into SIZELIST_STR (length 7).
	/// Static initializers run top to bottom, so this field must stay above the tables; declared
	/// after them, they would read 0.
	/// </summary>
	public static readonly int ENEMY_NODRAW = 9999;

	public static readonly int PLAYERSTATUS_MAX = 3;


	/*
	 * 敵の出現テーブル->敵組パターン数 も変更したら必ずやるように
	 * サイズテーブル->SIZESTRを参照 変更したら　必ずやるように
	 * 1,2,3,1:2,1:3,2:2,2:1,3:1
	 */
	public static readonly int[] ENEMY_NUMLIST = { 1, 2, 3, 2, 2, 1, 2, 1 };
	/// <summary>
	/// X positions for each enemy group layout. Rows are indexed by ENEMY_POSLIST and line up with
	/// ENEMY_NUMLIST, ENEMY_POSTABLE_Y, ENEMY_EFFECTPOSTABLE, ENEMY_DIEEFFECTTABLE and SIZE_TABLE
	/// row for row; columns are the ENEMY_MAX slots. Row i holds ENEMY_NUMLIST[i] positions
	/// followed by ENEMY_NODRAW, e.g. row SM (3) has count 2 and x values -163 and 147. Adding a
	/// layout means adding a row to every one of these tables and a name in ENEMY_POSLIST.
	/// </summary>
	public static readonly int[,] ENEMY_POSTABLE = { 
		{0 ,ENEMY_NODRAW, ENEMY_NODRAW}, 
		{-105,105, ENEMY_NODRAW}, 
		{-210,0,210}, 
		{-163,147, ENEMY_NODRAW}, 
		{-147,163, ENEMY_NODRAW}, 
		{0 ,ENEMY_NODRAW, ENEMY_NODRAW},
		{-158, 158, ENEMY_NODRAW},
		{0,ENEMY_NODRAW, ENEMY_NODRAW} 
	};
	/// <summary>
	/// Y positions on the same rows. Rows with a single size keep every enemy at 220; in the mixed
	/// rows the S slot sits at 164 and the M slot at 220, e.g. SM (3) is {164, 220} and MS (4) is
	/// {220, 164}.
	/// </summary>
	public static readonly int[,] ENEMY_POSTABLE_Y = { 
		{220 ,ENEMY_NODRAW, ENEMY_NODRAW}, 
		{220 ,220, ENEMY_NODRAW}, 
		{220 ,220, 220},
		{164, 220, ENEMY_NODRAW}, 
		{220, 164, ENEMY_NODRAW}, 
		{220 ,ENEMY_NODRAW, ENEMY_NODRAW},
		{220, 220, ENEMY_NODRAW},
		{220 ,ENEMY_NODRAW, ENEMY_NODRAW} 
	};


	/// <summary>
	/// Effect positions per slot on the same rows. ENEMY_NODRAW becomes 9999f through the implicit
	/// int-to-float conversion, so the empty test here compares floats. The signs follow
	/// ENEMY_POSTABLE: left slot negative, right slot positive, a lone enemy at 0.
	/// </summary>
	public static readonly float[,] ENEMY_EFFECTPOSTABLE = { 
		{0 ,ENEMY_NODRAW, ENEMY_NODRAW}, 
		{-0.4f ,0.4f, ENEMY_NODRAW}, 
		{-1.7f ,0,1.7f}, 
		{-1.7f ,1.1f, ENEMY_NODRAW}, 
		{-1.1f ,1.7f, ENEMY_NODRAW}, 
		{0 ,ENEMY_NODRAW, ENEMY_NODRAW},
		{-0.55f ,0.55f, ENEMY_NODRAW},
		{0 ,ENEMY_NODRAW, ENEMY_NODRAW} 
	};


	/// <summary>
	/// Per-slot death effect ids on the same rows. Empty slots here hold -1, not ENEMY_NODRAW, so
	/// the empty check for this table differs from the other layout tables. Every single-enemy row
	/// (S, M, L) uses 5, and the three SSS slots use 1, 5 and 9.
	/// </summary>
	public static readonly int[,] ENEMY_DIEEFFECTTABLE = { 
		{ 5 , -1, -1 }, 
		{ 4 , 6 , -1 }, 
		{ 1 , 5 , 9  }, 
		{ 10, 7 , -1 }, 
		{ 3 , 11, -1 }, 
		{ 5 , -1, -1 }, 
		{ 2 , 8 , -1 }, 
		{ 5 , -1, -1 } 
	};

	//敵リストのサイズを更新したら　必ずやるように
	public static int[] SIZELIST_NUM = { 
		(int)SIZELIST.S,
		(int)SIZELIST.M,
		(int)SIZELIST.L
	};

	/// <summary>
	/// Letters are indexed by the SIZELIST value itself, not by position: S=2 gives "S", M=3 gives
	/// "M" and L=6 gives "L", while indices 0, 1, 4 and 5 are empty. A new size value above 6 needs
	/// this array lengthened, or lookups throw IndexOutOfRangeException. Not readonly, so the array
	/// and its entries can be replaced.
	/// </summary>
	public static string[] SIZELIST_STR = { 
		string.Empty, string.Empty, 
		"S", "M", 
		string.Empty, string.Empty, 
		"L"
	};

	/// <summary>
	/// Size of each slot for each ENEMY_POSLIST row, as SIZELIST values or ENEMY_NODRAW. Row names
	/// spell the sizes in slot order, e.g. SM (3) is {S, M, ENEMY_NODRAW}, which SIZELIST_STR turns
	/// into "S" and "M". The array is jagged, but every row has three entries.
	/// </summary>
	public static readonly int[][] SIZE_TABLE = new int[][] { 
		new int[] 
		{ 
			(int)SIZELIST.S, ENEMY_NODRAW, ENEMY_NODRAW 
		}, 
		new int[] 
		{ 
			(int)SIZELIST.S, 
			(int)SIZELIST.S, ENEMY_NODRAW 
		}, 
		new int[] 
		{ 
			(int)SIZELIST.S, 
			(int)SIZELIST.S,
			(int)SIZELIST.S
		}, 
		new int[] 
		{ 
			(int)SIZELIST.S, 
			(int)SIZELIST.M, ENEMY_NODRAW 
		}, 
		new int[] 
		{ 
			(int)SIZELIST.M, 
			(int)SIZELIST.S, ENEMY_NODRAW 
		}, 
		new int[] 
		{ 
			(int)SIZELIST.M, 
			ENEMY_NODRAW, 
			ENEMY_NODRAW 
		}, 
		new int[] 
		{ 
			(int)SIZELIST.M, 
			(int)SIZELIST.M, 
			ENEMY_NODRAW 
		}, 
		new int[] 
		{ 
			(int)SIZELIST.L, 
			ENEMY_NODRAW, 
			ENEMY_NODRAW 
		} 
	};

	public static readonly int DEFAULT_SKILLRATE = 100;

	public static readonly int MAXVALUE = 999999;

	/// <summary>
	/// These timing values are static but neither const nor readonly, so any code can overwrite
	/// them at run time and every later reader sees the new value.
	/// </summary>
	public static float PLAYER_REEL_SPIN_TIME = 0.65f;

	public static float PLAYER_ATTACK_ENDT_TIME = 1.85f;

	public static float OUGI_CUTIN_TIME = 2.0f;
	public static float OUGI_EFFECT_END_TIME = 2.0f;
	public static float OUGI_SKILL_END_TIME = 1.5f;
	public static float OUGI_END_TIME = 0.5f;

	public static int SPCARD_LOT_HPUP_NORMAL = 40;
	public static int SPCARD_LOT_HPUP_HIGH = 10;
	public static int SPCARD_LOT_ZOKUSEI = 40;
	/// <summary>
	/// Sum of the three weights above: 10 + 40 + 40 = 90. It is computed once when GameConst
	/// initializes, after those fields in textual order; changing one of them later does not update
	/// this total.
	/// </summary>
	public static int SPCARD_LOT_MAX = SPCARD_LOT_HPUP_HIGH + SPCARD_LOT_HPUP_NORMAL + SPCARD_LOT_ZOKUSEI;


	public static float ITEM_DROP_TIME = 3.0f;

	/// <summary>The quest kinds under the names the battle and the missions use; the values are Param.QUEST_TYPE's.</summary>
	public enum QUEST_TYPE { NORMAL_ID = (int)Param.QUEST_TYPE.NORMAL, WEEKLY_ID = (int)Param.QUEST_TYPE.WEEK, EVENT_ID = (int)Param.QUEST_TYPE.LIMITED }
	/// <summary>
	/// Same three values as QUEST_TYPE above under other names, so a cast through int converts
	/// between the two enums without changing the quest kind.
	/// </summary>
	public enum QUESTTYPE { NORMAL_QUEST = (int)Param.QUEST_TYPE.NORMAL, WEEKLY_QUEST = (int)Param.QUEST_TYPE.WEEK, EVENT_QUEST = (int)Param.QUEST_TYPE.LIMITED }
	public class MISSION_CATEGORY { public enum TYPE { QUEST_RANK_NUM2 = 2 } }
	public class CLEAR_CONDITION { public enum ID { ITEM_BOX_ONE = 1 } }
	/// <summary>
	/// PROGRESS are tutorialFlag indices (Param.TUTORIAL_FLG); CLEAR_FIRST_QUEST (6) is also the
	/// tutorial_progress sent when the raid is found (Param.TUTORIAL_KPI.SECONDQUEST). STEP is the
	/// server's step sent as "tu" with the quest result.
	/// </summary>
	public class TUTORIAL
	{
		/// <summary>
		/// SPIN and BATTLE have no explicit value, so they take the next integers after
		/// CLEAR_FIRST_QUEST: 7 and 8, with CLEAR_FIRST_QUEST at 6.
		/// </summary>
		public enum PROGRESS { ITEMBOX = (int)Param.TUTORIAL_FLG.FIRSTQUEST, CLEAR_FIRST_QUEST = (int)Param.TUTORIAL_FLG.QUESTSELECT, SPIN, BATTLE }
		public enum STEP { ITEM_BOX = (int)Param.TUTORIAL_KPI.FIRSTQUEST, QUEST = (int)Param.TUTORIAL_KPI.SECONDQUEST }
	}

	//ゲーム本編のシーン定義
	public class SCENE
	{
		/// <summary>
		/// No initializer, so INIT is 0. Scene ids run from 0 to 25 without gaps, with WAIT at -1
		/// and the raid rescue pair at 50 and 51, below MAX (100).
		/// </summary>
		public static readonly int INIT;							// ０シーン構成初期化
		public static readonly int WAIT = -1;								// 待機状態
		public static readonly int INTRO = 1;							// ボード初期配布
		public static readonly int WAVE = 2;
		public static readonly int ENEMYAPPER = 3;
		public static readonly int CARDDRAW = 4;					// カード引き生成
		public static readonly int SPCARD = 5;					// カード引き生成
		public static readonly int INPUTWAIT = 6;						// プレイヤーインプット待ち
		public static readonly int DRAWBONUS = 7; //カードタイプあわせボーナス演出
		public static readonly int PLAYERACTION = 8;
		public static readonly int PLAYERATTACK = 9; //攻撃を演出
		public static readonly int FRIENDACTION = 10; //フレンド決定
		public static readonly int FRIENDATTACK = 11; //フレンド攻撃
		public static readonly int ENEMYATTACK = 12; //敵のターン
		public static readonly int STATECHECK = 13; //状態異常チェック
		public static readonly int PLAYERDAMAGE = 14; //ダメージ
		public static readonly int DAMAGETOENEMY = 15; //ダメージ
		public static readonly int OUGI = 16; //必殺技演出
		public static readonly int BOSS = 17;
		public static readonly int FEVER = 18;
		public static readonly int PAUSE = 19;							// ポーズ状態
		public static readonly int GAMEOVER = 20;						// ゲームオーバー全滅
		public static readonly int CONTINUE = 21;						// ゲームコンティニュー
		public static readonly int CLEAR = 22;							// ゲームクリア
		public static readonly int RESULT = 23;						// 結果発表
		public static readonly int END = 24;							// 終了
		public static readonly int FAILURE = 25;						// 失敗
		public static readonly int RAIDRESCUEACTION = 50;
		public static readonly int RAIDRESCUEATTACK = 51;
		public static readonly int MAX = 100;
	}

	/// <summary>
	/// Sub-step ids. Each group takes its own block of hundreds, from 200 up to 1709, so none of
	/// them overlaps a SCENE id, which stop at 100.
	/// </summary>
	public class SUBSCENE
	{
		public static readonly int WAVE_INIT = 200;				
		public static readonly int WAVE_NORMAL = 201;				
		public static readonly int WAVE_BOSS = 202;
		public static readonly int WAVE_RESTART = 203;

		public static readonly int INPUTWAIT_INIT = 600;
		public static readonly int INPUTWAIT_WAIT = 601;
		public static readonly int INPUTWAIT_OUGIWINDOW = 602;
		public static readonly int INPUTWAIT_OUGIWINDOWFRIEND = 603;

		public static readonly int DRAWBONUS_INIT = 700;
		public static readonly int DRAWBONUS_DRAW = 701;

		public static readonly int PLAYERACTION_CARDTAP = 800;
		public static readonly int PLAYERACTION_WAIT = 801;
		public static readonly int PLAYERACTION_WINDOWINIT = 802;
		public static readonly int PLAYERACTION_WINDOW = 803;
		public static readonly int PLAYERACTION_CONNECT = 804;

		public static readonly int PLAYERATTACK_INIT = 900;
		public static readonly int PLAYERATTACK_WAIT = 901;
		public static readonly int PLAYERATTACK_ANIMINIT = 902;
		public static readonly int PLAYERATTACK_ATTACKPLAYER = 903;
		public static readonly int PLAYERATTACK_DAMAGETOENEMY = 904;
		public static readonly int PLAYERATTACK_ALLDESTROY = 905;

		public static readonly int FRIENDATTACK_ATTACK = 1000;


		public static readonly int ENEMYATTACK_INIT = 1200;
		public static readonly int ENEMYATTACK_ENEMY1 = 1201;
		public static readonly int ENEMYATTACK_ENEMY2 = 1202;
		public static readonly int ENEMYATTACK_ENEMY3 = 1203;

		public static readonly int OUGI_START_CUTIN = 1600;
		public static readonly int OUGI_EFFECT = 1601;
		public static readonly int OUGI_ATTACK = 1602;
		public static readonly int OUGI_END = 1603;


		public static readonly int FEVER_START = 1700;
		public static readonly int FEVER_INTRO = 1701;
		public static readonly int FEVER_MAIN = 1702;
		public static readonly int FEVER_LASTATTACK_CHARGE = 1703;
		public static readonly int FEVER_LASTATTACK_MAIN = 1704;
		public static readonly int FEVER_LASTATTACK_TAPWAIT = 1705;
		public static readonly int FEVER_EXPLOSION = 1707;
		public static readonly int FEVER_RESULT = 1708;
		public static readonly int FEVER_END = 1709;

		public static readonly int MAX = 1000;

	}

	//スキル発生ID
	public class SKILLTYPE_ID
	{
		/// <summary>
		/// Skill effect ids run from 1 to 17. NONE is the last value, 17, not 0, so an unset int
		/// (0) matches none of these.
		/// </summary>
		public static readonly int ATTACK = 1;
		public static readonly int HEAL = 2;
		public static readonly int ATK_BUF = 3;
		public static readonly int DEF_BUF = 4;
		public static readonly int ATK_DEBUF = 5;
		public static readonly int DEF_DEBUF = 6;
		public static readonly int PSB = 7;
		public static readonly int ADDTURN = 8;
		public static readonly int COINDROP = 9;
		public static readonly int CARDDRAW = 10;
		public static readonly int REDRAW = 11;
		public static readonly int COINGETADD = 12;
		public static readonly int RAIDCHANCEUP = 13;
		public static readonly int EXPGETADD = 14;
		public static readonly int ADD_ABNORMALSTATUS = 15;
		public static readonly int REMOVE_ABNORMALSTATUS = 16;
		public static readonly int NONE = 17;
	}

	//スキル対象ID
	public class SKILLSUBJECTTYPE_ID
	{
		/// <summary>
		/// Subject ids run from 1 to 21, with NONE last at 21. DOKU, FUUIN and MAHI (17 to 19) come
		/// in a different order from their STATUS_SPR sprites, where MAHI is status00002 and FUUIN
		/// is status00003, so a sprite name cannot be derived from these numbers by an offset.
		/// </summary>
		public static readonly int ATTACK = 1;
		public static readonly int HEAL = 2;
		public static readonly int ATK_BUF = 3;
		public static readonly int DEF_BUF = 4;
		public static readonly int ATK_DEBUF = 5;
		public static readonly int DEF_DEBUF = 6;
		public static readonly int PSV_ATTRIBUTE = 7;
		public static readonly int PSV_ATKSKILL = 8;
		public static readonly int PSV_HEALSKILL = 9;
		public static readonly int PSV_ATK_BUFSKILL = 10;
		public static readonly int PSV_DEF_BUFSKILL = 11;
		public static readonly int PSV_ATK_DEBUFSKILL = 12;
		public static readonly int PSV_DEF_DEBUFSKILL = 13;
		public static readonly int PSV_BUFSKILL = 14;
		public static readonly int PSV_DEBUFSKILL = 15;
		public static readonly int PSV_MACHINE = 16;
		public static readonly int DOKU = 17;
		public static readonly int FUUIN = 18;
		public static readonly int MAHI = 19;
		public static readonly int ABNORMAL_ALL = 20;
		public static readonly int NONE = 21;
	}

	//スキル影響場所 定数　未使用
	public class SKILLINFLUENCE_PLACE
	{
		/// <summary>
		/// NONE has no initializer and is 0; the other places run from 1 to 15.
		/// </summary>
		public static readonly int NONE;
		public static readonly int MYCHARA_ATK = 1;
		public static readonly int MYCHARA_DEF = 2;
		public static readonly int MYCHARA_HEA = 3;
		public static readonly int MYCHARA_HP = 4;
		public static readonly int CARD_ATK = 5;
		public static readonly int CARD_HEAL = 6;
		public static readonly int CARD_HP = 7;
		public static readonly int CARD_SKILLVALUE = 8;
		public static readonly int DECK_DEF = 9;
		public static readonly int DECK_NOWHP = 10;
		public static readonly int DECK_MAXHP = 11;
		public static readonly int ENEMY_HP = 12;
		public static readonly int ENEMY_ATK = 13;
		public static readonly int ENEMY_DEF = 14;
		public static readonly int DAMAGE = 15;
	}

	//対象の種類
	public class RANGE_TYPE
	{
		/// <summary>
		/// Target kinds run from 1 to 8, and none of them is 0.
		/// </summary>
		public static readonly int ALL = 1;
		public static readonly int ONE = 2;
		public static readonly int RANGE = 3;
		public static readonly int ATTRIBUTE = 4;
		public static readonly int SKILL = 5;
		public static readonly int MACHINE = 6;
		public static readonly int CATEGORY = 7;
		public static readonly int MYCHARA = 8;
	}


	//効果量の入力内容 定数　未使用
	public class EFFECT_TYPE
	{
		/// <summary>
		/// Two separate scales share values: FIXEDVALUE and ADD are both 1, and MAGNI and MUL are
		/// both 2, so a stored value only makes sense compared within the group it was stored for.
		/// </summary>
		public static readonly int FIXEDVALUE = 1;	//固定値指定
		public static readonly int MAGNI = 2;		//倍率指定

		//演算対象
		public static readonly int ADD = 1;
		public static readonly int MUL = 2;
	}

	//影響タイプ
	public class INFLUENCE_TYPE
	{
		/// <summary>
		/// NONE is 0 by default. The values are not contiguous (1, 3, 5, 8, 9, 10, 11), so an array
		/// indexed by them needs length 12.
		/// </summary>
		public static readonly int NONE;

		public static readonly int ALL = 1;
		public static readonly int HEAL = 3;
		public static readonly int HP = 5;
		public static readonly int ATK = 8;
		public static readonly int DEF = 9;
		public static readonly int NOWHP = 10;
		public static readonly int MAXHP = 11;
	}


	//カード種類あわせ項目定義
	public class DRAWBONUS_ID
	{
		public static int CHARACTOR = 1;
		public static int MODEL = 2;
		public static int CARD = 3;
		/// <summary>
		/// ATTRIBUTE has no initializer and is 0, so the ids cover 0 to 3 and MAX (4) is their
		/// count, e.g. the length of a per-id array. Every field here is a writable static.
		/// </summary>
		public static int ATTRIBUTE;
		public static int MAX = 4;
	}

	//攻撃判定用のカード属性
	public class SKILLPROPERTY_ID
	{
		/// <summary>
		/// NONE is -1 and ALL (no initializer) is 0. The six properties run from 1 to 6, and MAX
		/// (7) is the length an array needs to index ALL through MU. MU is 6 here, but its
		/// STATUS_SPR sprites end in 0, while SHIN to YOU end in 1 to 5, so the sprite digit equals
		/// this id only for SHIN through YOU.
		/// </summary>
		public static int NONE = -1;
		public static int SHIN = 1;
		public static int GI = 2;
		public static int TAI = 3;
		public static int INN = 4;
		public static int YOU = 5;
		public static int MU = 6;
		public static int MAX = 7;
		public static int ALL;
	}


	//カード左右中央位置定義
	public class CARDPOS_ID
	{
		/// <summary>
		/// These are const, so they can serve as switch case labels; MAX is the number of
		/// positions.
		/// </summary>
		public const int LEFT = 0;
		public const int CENTER = 1;
		public const int RIGHT = 2;
		public const int MAX = 3;
	}


	//特殊カード管理用定義
	public class SPCARD
	{
		//追加カード抽選確率
		public static int[] LOTNUM = { 50, 0, 0, 0 };
		/// <summary>
		/// Pairs with LOTNUM by index, so the order is not id order: index 1 is HPUP_NORMAL (3) and
		/// index 2 is HPUP_HIGH (2). As initialised, SEVEN has the only non-zero weight (50). The
		/// ids are copied when SPCARD initializes, so later changes to ID fields leave this array
		/// unchanged.
		/// </summary>
		public static int[] LOTID = { ID.SEVEN, ID.HPUP_NORMAL, ID.HPUP_HIGH, ID.ZOKUSEI };

		/// <summary>
		/// Ids run from 0 (BLANK, which has no initializer) to 9, the same count as the ten names
		/// in SPR.
		/// </summary>
		public class ID
		{
			public static int SEVEN = 1;//１００％7
			public static int HPUP_HIGH = 2;//１００％hp固定値増加
			public static int HPUP_NORMAL = 3;//９０～１１０％hp固定値増加
			public static int ZOKUSEI = 4;
			public static int ZOKUSEI_SIN = 5;//属性変化　シン
			public static int ZOKUSEI_GI = 6;//属性変化　ギ
			public static int ZOKUSEI_TAI = 7;//属性変化　タイ
			public static int ZOKUSEI_INN = 8;//属性変化　インン
			public static int ZOKUSEI_YOU = 9;//属性変化　ヨウ
			public static int BLANK;
		}


		//特殊カードスプライト名
		public static string[] SPR = 
			{ 
				"sp_card1", 
				"sp_card4", 
				"sp_card3", 
				"sp_card2", 
				"--------", 
				"sp_card7", 
				"sp_card6", 
				"sp_card8", 
				"sp_card5", 
				"sp_card9" 
			};
	}


	/// <summary>
	/// DOKU, MAHI and FUUIN use status00001 to status00003. The status1xxxx names put the kind in
	/// the tens digit (0 attack buff, 1 attack debuff, 2 defense buff, 3 defense debuff) and the
	/// property in the units digit, from MU 0 through YOU 5.
	/// </summary>
	public class STATUS_SPR
	{
		public static readonly string DOKU = "status00001";
		public static readonly string MAHI = "status00002";
		public static readonly string FUUIN = "status00003";

		public static readonly string MU_ATK_BUF = "status10000";
		public static readonly string SHIN_ATK_BUF = "status10001";
		public static readonly string GI_ATK_BUF = "status10002";
		public static readonly string TAI_ATK_BUF = "status10003";
		public static readonly string INN_ATK_BUF = "status10004";
		public static readonly string YOU_ATK_BUF = "status10005";

		public static readonly string MU_ATK_DEBUF = "status10010";
		public static readonly string SHIN_ATK_DEBUF = "status10011";
		public static readonly string GI_ATK_DEBUF = "status10012";
		public static readonly string TAI_ATK_DEBUF = "status10013";
		public static readonly string INN_ATK_DEBUF = "status10014";
		public static readonly string YOU_ATK_DEBUF = "status10015";

		public static readonly string MU_DEF_BUF = "status10020";
		public static readonly string SHIN_DEF_BUF = "status10021";
		public static readonly string GI_DEF_BUF = "status10022";
		public static readonly string TAI_DEF_BUF = "status10023";
		public static readonly string INN_DEF_BUF = "status10024";
		public static readonly string YOU_DEF_BUF = "status10025";

		public static readonly string MU_DEF_DEBUF = "status10030";
		public static readonly string SHIN_DEF_DEBUF = "status10031";
		public static readonly string GI_DEF_DEBUF = "status10032";
		public static readonly string TAI_DEF_DEBUF = "status10033";
		public static readonly string INN_DEF_DEBUF = "status10034";
		public static readonly string YOU_DEF_DEBUF = "status10035";

	}




	public class SOUND
	{
		public static readonly int SAMETIMING_PLAYMAX = 12;
		/// <summary>
		/// Audio source slots come in three contiguous blocks: BGM 0 to 2, VOICE 3 to 7 and SE 8 to
		/// 12. Each *_MAX is the exclusive end of its block and equals the first index of the next
		/// block.
		/// </summary>
		public class AUDIOSOURCE
		{
			public static int BGM1 = 0; //スロットバトル
			public static int BGM2 = 1; //キャラクターリスト，ガチャ
			public static int BGM3 = 2; //ホーム
			public static int BGM_MAX = 3;

			public static int VOICE1 = 3; //キャラクター
			public static int VOICE2 = 4;
			public static int VOICE3 = 5;
			public static int VOICE4 = 6;
			public static int VOICE5 = 7;
			public static int VOICE_MAX = 8;

			public static int SE1 = 8;
			public static int SE2 = 9;
			public static int SE3 = 10;
			public static int SE4 = 11;
			public static int SE5 = 12;
			public static int SE_MAX = 13;

			public static int TOTAL = 14;
			/// <summary>
			/// Copies SE1 (8) once at initialization; reassigning SE1 later does not change SE.
			/// </summary>
			public static int SE = SE1;
		}
	}
	/// <summary>The Sound channels that the battle's players use, as SEQ_QUEST names them for the player.</summary>
	public enum SOUND_PLAYER_ID { QUEST = 1, FRIEND_SKILL = (int)SEQ_QUEST.SE_SKILL, FRIEND_VOICE = (int)SEQ_QUEST.VOICE_SKILL }
	/// <summary>
	/// A const here requires SoundManager.TYPE.SE to be a compile-time constant, and its value is
	/// fixed into every use of SOUND_TYPE.SE.
	/// </summary>
	public class SOUND_TYPE { public const int SE = SoundManager.TYPE.SE; }
	public class FADE_TYPE { public const int NONE = 0; }
	public class ANIMATORPARAM
	{
		/// <summary>
		/// No initializer, so it is 0.
		/// </summary>
		public static readonly int USESKILL1;
	}

	/// <summary>
	/// Scene hierarchy paths. Later fields concatenate earlier ones, and static initializers run
	/// top to bottom, so a base such as UIROOT must stay above its users. Moved below them, it
	/// would still be null when they are built, and those paths would lose their prefix.
	/// </summary>
	public class OBJPATH
	{
		public static readonly string SCENEPARENT = "scene_parent";
		public static readonly string EFFECT_CAMERA = "effect_Camera";
		public static readonly string MAIN_CAMERA = "Main_camera";
		/// <summary>
		/// Same string as REEL_EFFECT: "effect_Camera/ui_effect_reel".
		/// </summary>
		public static readonly string ENEMY_EFFECT_CAMERA = EFFECT_CAMERA + "/ui_effect_reel";

		public static readonly string UIROOT = "UI Root";
		public static readonly string EFFECT2D_CAMERA = UIROOT + "/2d_efect_Camera";
		public static readonly string CONSOLE_CAMERA = UIROOT + "/consol_Camera";
		public static readonly string BG_CAMERA = UIROOT + "/bg_Camera";


		public static readonly string SLOT_PARENT = CONSOLE_CAMERA + "/consol/srot/Scroll_View";
		public static readonly string SLOT_TAPCARD = EFFECT2D_CAMERA + "/card_tap_efect";

		/// <summary>
		/// The final segment is "Scroll View" with a space, while SLOT_PARENT uses "Scroll_View";
		/// each must match its object's name exactly. This path lies under the object at
		/// OUGIGRAPHHELPER (consol/helper).
		/// </summary>
		public static readonly string FRIENDSLOT_PARENT = CONSOLE_CAMERA + "/consol/helper/Scroll View";
		public static readonly string FRIENDSLOT_TAPCARD = EFFECT2D_CAMERA + "/helper_card_effect";




		public static readonly string REEL_EFFECT = EFFECT_CAMERA + "/ui_effect_reel";
		public static readonly string REEL_EFFECT2 = SLOT_PARENT + "/reel_root/card_efect";
		public static readonly string REEL_EFFECT_BLACK = SLOT_PARENT + "/dark_mask";
		public static readonly string BONUS_EFFECT = CONSOLE_CAMERA + "/consol/srot/drow_bonus_shutter";
		public static readonly string RRET_EFFECT = EFFECT2D_CAMERA + "/bonus_effect";
		public static readonly string PLAYER_HP = CONSOLE_CAMERA + "/consol/life_PC";
		public static readonly string STAGEINFO = EFFECT2D_CAMERA + "/stage_info";
		public static readonly string ENEMYPARENT = CONSOLE_CAMERA + "/enemy";

		public static readonly string SKILLTEXT = UIROOT + "/front_Camera/short_txt_window";
		public static readonly string SKILLLABEL = UIROOT + "/front_Camera/short_txt_window/Label";



		public static readonly string SHUTTER = CONSOLE_CAMERA + "/consol/s_skill_efect";
		public static readonly string SHUTTER_EFFECT = EFFECT2D_CAMERA + "/s_skill_efect_root";

		public static readonly string CONSOLE = CONSOLE_CAMERA + "/consol";

		public static readonly string OUGIWINDOW = CONSOLE_CAMERA + "/ougi_button_pc";
		public static readonly string OUGIWINDOWHELPER = CONSOLE_CAMERA + "/ougi_button_helper";

		public static readonly string OUGIGRAPH = CONSOLE_CAMERA + "/consol/ougi_graph_pc";
		public static readonly string OUGIGRAPHHELPER = CONSOLE_CAMERA + "/consol/helper";

	}

	/// <summary>
	/// Row indices into the enemy layout tables above. The names spell the slot sizes in order, and
	/// MAX (8) is the row count. They are const, so they work as switch labels.
	/// </summary>
	public class ENEMY_POSLIST
	{
		public const int S = 0;
		public const int SS = 1;
		public const int SSS = 2;
		public const int SM = 3;
		public const int MS = 4;
		public const int M = 5;
		public const int MM = 6;
		public const int L = 7;
		public const int MAX = 8;
	}

	/// <summary>
	/// Each size is the index of its letter in SIZELIST_STR. As fields of a nested class, these are
	/// initialized on first access, so GameConst's tables can read them even though they are
	/// declared after those tables.
	/// </summary>
	public class SIZELIST
	{
		public static readonly int S = 2;
		public static readonly int M = 3;
		public static readonly int L = 6;
	}
}
