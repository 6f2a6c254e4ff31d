/*
 * Gathers the game's shared client state into one object of public fields: player profile, maps
 * and quests, cards and decks, raids, missions, gifts, events, login bonuses and tutorial text,
 * with nested data classes and enums for each record. Most nested classes set their defaults in a
 * parameterless constructor, and many add a copy constructor. Some copies rebuild nested objects,
 * while others hand back the same lists or references, so a change made through a copy can show up
 * in the source. clear() allocates fresh top-level lists and resets counters and flags. The gacha,
 * menu and raid tutorial methods each empty the list built by the previous stage's method before
 * building their own.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// サーバーから取得した情報を格納する構造体
/// </summary>
[Serializable]
public class Param {

	public int gachaResultType; //! 排出結果	10/20
	public int gachaCount; //! ガチャ回数
	public int gachaDirector; //! ガチャ演出	0:確率通り1:7～10出し2:虹～7出し
	public CardData growBase; //! 育成ベースカード
	public int growExp; //! 育成経験値
	public int growOverlimit; //! 育成後限界突破値
	public int growDirector; //! 育成演出 0:いつもと同じ 1:限界突破した 2:レアリティアップした

    public int selectGrowMychar;
    public int mapMax; //! 現在解放されているマップ最大数
    /// <summary>
    /// modeMax has no initializer and clear() does not touch it, so it is null in a new Param until
    /// something assigns an array.
    /// </summary>
    public int[] modeMax; //! ストーリーの最大までいったモード
    /// <summary>
    /// DeckData() sizes its card array from this constant, so a new deck holds 9 null slots;
    /// DeckData's copy constructor instead follows the length of the source deck's array.
    /// </summary>
    public const int MAX_DECK_CARDS = 9; //! デッキに入るカード枚数最大値
    public const int LIMIT_OVER_MAX = 5; //! 限界突破最大
    /// <summary>
    /// Sizes UserData.gachTickt and bounds the loop in UserData() that zeroes it, so valid ticket
    /// indexes run from 0 to 4.
    /// </summary>
    public const int GACHE_TICKT_MAX = 5; //! ガチャチケット最大
    public const int LIMIT_ADD_VALUE = 10; //! 限界値上昇値

    public int getLoginBonus;
    public int debugUser; //! デバッグ用ユーザーID

    /// <summary>
    /// Members are numbered from 0, with OPENING = 0 through RAIDEND = 9; clear() resets
    /// tutorialCnt to 0, which is the value OPENING carries.
    /// </summary>
    public enum TUTORIAL_FLG {OPENING, NAME, MYCHAR, FIRSTQUEST, GACHA, GACHAAFTER, QUESTSELECT, QUESTCLEAR, RAIDSTART, RAIDEND };
    /// <summary>
    /// Numbering starts at 1 and the member list differs from TUTORIAL_FLG, so equal names do not
    /// share values: OPENING is 1 here but 0 there, and GACHA is 5 here but 4 there. Casting a
    /// number from one enum to the other changes its meaning.
    /// </summary>
    public enum TUTORIAL_KPI { OPENING = 1, NAME, MYCHAR, FIRSTQUEST, GACHA, SECONDQUEST, RAID};
    public int tutorialCnt; //! チュートリアルの進行度

    public int picBookNumPre;
    public int picBookNum;
    public bool forceLoginBonus;
    /// <summary>
    /// Sizes UserData.sordType, giving it 5 entries that UserData() sets to 0.
    /// </summary>
    public const int CARD_SORT_NUM = 5; //! カードソートの種類

    [SerializeField]
    public string recvServerTime;

    [SerializeField]
    public string recvTime;

    public int getPresent;
    public int getMission;

    public bool challengeRewardFlag; //! チャレンジクエスト報酬取得済みならtrue。未取得ならfalse

    /// <summary>
    /// UserData() stores NORMAL cast to int (0) in questType, so questType holds these values as
    /// plain integers.
    /// </summary>
    public enum QUEST_TYPE { NORMAL, WEEK, LIMITED, RAID };
    /// <summary>
    /// Numbering starts at 1, from NORMAL = 1 up to SS_REA = 5, while CardData() leaves Rarity at
    /// 0, which matches no member.
    /// </summary>
    public enum CARD_RARITY { NORMAL = 1, HEIGTH_NORMAL, REA, SURPER_REA, SS_REA };
    /// <summary>
    /// Numbering starts at 1, so the default int value 0 matches no member.
    /// </summary>
    public enum AGE_TYPE { SCHOOL = 1, HIGH_SCHOOL, SEIZIN };

    /// <summary>
    /// userData, mapData and eventData have no initializer; clear() is what assigns each of them a
    /// new empty instance.
    /// </summary>
    [SerializeField]
    public UserData userData;
    /// <summary>
    /// Holds the map, dungeon and quest hierarchy: each MapData lists DungeonData entries, and each
    /// DungeonData lists QuestData entries.
    /// </summary>
    public List<MapData> mapData;
    public EventData eventData;
    [System.Serializable]
    public class UserData {
        /// <summary>
        /// Sets the starting profile: lv and maxDeckCnt start at 1, NowMap at -1 and the text
        /// fields at "". NowLevel, eventId, normalGachTickt and the two ...Update flags are not
        /// assigned here and keep the C# defaults of 0 or false.
        /// </summary>
        public UserData() {
            nickName = "";
            lv = 1;
            maxStamina = 0;
            stamina = 0;
            exp = 0;
            coin = 0;
            diamond = 0;
            infoCnt = 0;
            giftCnt = 0;
            maxCard = 0;
            haveCard = 0;
            friendPoint = 0;
            dayGetFPoint = 0;
            maxDeckCnt = 1;
            useDeck = 0;
            // deckData starts as an empty list even though maxDeckCnt starts at 1, so indexing it
            // before a deck is added throws ArgumentOutOfRangeException.
            deckData = new List<DeckData>();
            follow = 0;
            followMax = 0;

            NowMap = -1;
            NowDungeon = 0;
            NowQuest = 0;

            energy = 0;
            comp_ball = 0;
            free_ball = 0;

            deckcost = 0;
            remainStaminaTime = 0;
            remainEnagyTime = 0;

            selectRaidId = 0;
            selectRaidCode = "";
            raidFirstDiscovery = false;

            isEventRaid = false;

            // The enum is cast because questType is declared int; NORMAL gives 0.
            questType = (int)QUEST_TYPE.NORMAL;
            notice = false;

            // Field initializers run before this constructor body, so gachTickt and sordType
            // already exist with GACHE_TICKT_MAX and CARD_SORT_NUM entries when these loops set
            // each one to 0.
            for (int i = 0; i < GACHE_TICKT_MAX; i++) {
                 gachTickt[i] = 0;
            }
            for(int i = 0; i < sordType.Length; i++){
                sordType[i] = 0;
            }
        }

        public string nickName;      // ニックネーム
        public int lv;               // LV
        public int maxStamina;       // スタミナ最大値
        public int stamina;          // スタミナ
        public int exp;              // 経験値
        public int coin;
        public int diamond;
        public int infoCnt;
        public int giftCnt;
        public int energy;
        public int comp_ball;
        public int free_ball;
        public int maxCard;
        public int haveCard;         // 保持カード
        public int friendPoint;      // フレンドポイント
        public int dayGetFPoint;     // 本日のフレンドポイント獲得数
        public int maxDeckCnt;       // デッキ所持数
        public int useDeck;          // 使用デッキ数
        public List<DeckData> deckData; // デッキ情報
        public int follow;           // フォロー中の数
        public int followMax;        // フォロー最大数
        public int NowMap;
        public int NowDungeon;
        public int NowQuest;
        public int NowLevel;

        public int deckcost;
        public double remainStaminaTime;
        public bool remainStaminaTimeUpdate;
        public double remainEnagyTime;
        public bool remainEnagyTimeUpdate;

        public int selectRaidId;
        public string selectRaidCode;
        public bool raidFirstDiscovery;

        public bool isEventRaid;

        public int questType;
        public int eventId;
        public bool notice;
        public int normalGachTickt;
        /// <summary>
        /// Array sizes come from the outer class's constants, so changing CARD_SORT_NUM or
        /// GACHE_TICKT_MAX resizes these arrays for every new UserData.
        /// </summary>
        public int[] sordType = new int[CARD_SORT_NUM];
        public int[] gachTickt = new int[GACHE_TICKT_MAX];
    }

    /// <summary>
    /// RELEASE2 is an alias with the same value as NEW (1), so the enum has four distinct values. A
    /// switch cannot list both NEW and RELEASE2 as cases, and converting 1 back to a name may give
    /// either one.
    /// </summary>
    [Serializable]
    public enum QuestState{
        NOT_RELEASE = 0,
        NEW = 1,
        PLAY = 2,
        CLEAR = 3,
        RELEASE2 = NEW };

    [Serializable]
    public class QuestData{
        /// <summary>
        /// A new quest starts as NOT_RELEASE (0), with no clears and mode 0.
        /// </summary>
        public QuestData(){
            questId = 0;
            clearCount = 0;
            mode = 0;
            questStetus = QuestState.NOT_RELEASE;
        }

        /// <summary>
        /// mode is copied along with the other fields, so the copy keeps the source's mode.
        /// </summary>
        public QuestData(QuestData qd){
            questId = qd.questId;
            mode = qd.mode;
            clearCount = qd.clearCount;
            questStetus = qd.questStetus;
        }

        public int questId;
        public QuestState questStetus;
        public int clearCount;
        public int mode;
    };

    [Serializable]
    public class DungeonData {
        /// <summary>
        /// Starts with an empty quest list, so a new dungeon holds no QuestData until entries are
        /// added.
        /// </summary>
        public DungeonData(){
            questData = new List<QuestData>();
        }
        public List<QuestData> questData;
    };

    [Serializable]
    public class MapData{
        /// <summary>
        /// The lists start empty and nowRegion starts at 0; hallCnt and borderLine are separate int
        /// lists, and nothing in this class ties their lengths to dungeonState.
        /// </summary>
        public MapData(){
            dungeonState = new List<DungeonData>();
            hallCnt = new List<int>();
            borderLine = new List<int>();
            nowRegion = 0;
            helpFlg = false;
        }

        public List<DungeonData> dungeonState;
        public List<int> hallCnt;
        public List<int> borderLine;
        public int nowRegion;
        public bool helpFlg;
    };

    /// <summary>
    /// Unlike the map and quest records, this class carries no [Serializable] attribute, so Unity's
    /// serializer does not store fields of this type. Note that helpFlg is an int here but a bool
    /// in MapData.
    /// </summary>
    public class EventData{
        public EventData(){
            helpFlg = 0;
            cpFlg = 0;
            fesFlg = 0;
            bannerData = new List<string>();
        }
        public int helpFlg;
        public int cpFlg;
        public int fesFlg;
        public List<string> bannerData;
    };

    [Serializable]
    public class EventQuestData{
        public EventQuestData(){
            questData = new List<QuestData>();
        }
        public int eventId;
        public int displayType;
        public int eventPoint;
        public int eventRanking;
        public string end_time;
        public List<QuestData> questData;
        /// <summary>
        /// Numbering starts at 1, from PLYAING = 1 to NO_COMMODITY = 4, so displayType's default of
        /// 0 matches no member.
        /// </summary>
        public enum DISP_TYPE{
            PLYAING = 1,
            AGGREGATE = 2,
            FINISH = 3,
            NO_COMMODITY = 4 
        };
    }

    [Serializable]
    public class RaidData {
        public int id;               //共闘ID
        public int raidBossId;		//レイドボスID
        public string name;			//ボス名
        public string discoverer;	//発見したプレイヤー名
        public int limit;		    //制限時間
        public int maxHp;			//ボスの最大HP
        public int nowHp;			//ボスの現在HP
        public float people;			//挑戦人数
        public bool request;		//フォローリクエスト
        public bool relife;		    //リライフができたか
        public bool release;		//モード解放
        public string boardCode;	//参加コード
        public int lv;				//ボスのレベル
        public int enemyId;         //敵情報
        public List<RaidItemData> itemList; //ドロップアイテム

        /// <summary>
        /// Every field starts at zero, false or "", and itemList starts as a new empty list.
        /// </summary>
        public RaidData() {
            id = 0;
            raidBossId = 0;
            name = "";
            discoverer = "";
            limit = 0;
            maxHp = 0;	
            nowHp = 0;	
            people = 0;	
            request = false;	
            relife = false;	    
            release = false;	
            boardCode = "";	
            lv = 0;			
            enemyId = 0;
            itemList = new List<RaidItemData>();
        }

        /// <summary>
        /// Copies every scalar and string field one by one; C# strings are immutable, so sharing
        /// them cannot let one object change the other's text.
        /// </summary>
        public RaidData(RaidData rd)
        {
            id = rd.id;               //共闘ID
            raidBossId = rd.raidBossId;		//レイドボスID
            name = rd.name;			//ボス名
            discoverer = rd.discoverer;	//発見したプレイヤー名
            limit = rd.limit;		    //制限時間
            maxHp = rd.maxHp;			//ボスの最大HP
            nowHp = rd.nowHp;			//ボスの現在HP
            people = rd.people;			//挑戦人数
            request = rd.request;		//フォローリクエスト
            relife = rd.relife;		    //リライフができたか
            release = rd.release;		//モード解放
            boardCode = rd.boardCode;	//参加コード
            lv = rd.lv;				//ボスのレベル
            enemyId = rd.enemyId;
            // itemList is assigned, not duplicated, so the copy and rd hold the same list object,
            // and adding or removing items through either shows in both.
            itemList = rd.itemList;
        }
    };

    /// <summary>
    /// This class also has no [Serializable] attribute, so Unity's serializer skips the entries of
    /// RaidData.itemList.
    /// </summary>
    public class RaidItemData {
        public int itemDrawId;
        public int itemType;
        public int itemId;
        public int itemCount;
        public int itemOrder;

        public RaidItemData() {
            itemDrawId = 0;
            itemType = 0;
            itemId = 0;
            itemCount = 0;
            itemOrder = 0;
        }
    }

    [System.Serializable]
    public class RaidBossData {
        public int id;           //レイドボスID
        public int maxHp;		//ボスの最大HP
        public int nowHp;		//ボスの現在HP
        public int timeRimit;	//制限時間
        public int lv;			//ボスのレベル
        public int useEnergy;
        public List<HelperData> helper;
        public List<int> damage;
        /// <summary>
        /// helper and damage start as separate empty lists, and nothing in this class keeps their
        /// lengths equal.
        /// </summary>
        public RaidBossData() {
            id = 0;
            maxHp = 0;
            nowHp = 0;
            timeRimit = 0;
            lv = 0;
            useEnergy = 0;
            helper = new List<HelperData>();
            damage = new List<int>();
        }
    };

    /// <summary>
    /// Each member's value equals the number in its name, so casting it to int gives 3 or 1.
    /// </summary>
    public enum RAID_SELECT_MODE{
        energy_3 = 3,
        energy_1 = 1
    }

    [Serializable]
    public class DeckData {
        public DeckData() {
            id = 0;
            // Array slots start as null rather than as empty CardData objects, so reading card[i]
            // on a fresh deck needs a null check.
            card = new CardData[MAX_DECK_CARDS];
            mychar = new Mycharctor();
        }
        /// <summary>
        /// Rebuilds the deck instead of sharing it: the card array is new and each slot gets its
        /// own CardData, so swapping a slot in the copy leaves dd untouched. dd, dd.card and
        /// dd.mychar must all be non-null, or the Length read or the Mycharctor copy throws
        /// NullReferenceException.
        /// </summary>
        public DeckData(DeckData dd) {
            id = dd.id;
            card = new CardData[dd.card.Length];
            for (int i = 0; i < card.Length; i++) {
                // A null source slot becomes new CardData() rather than staying null, so the copy
                // has no null slots. For example, an empty slot 3 in dd reads back in the copy
                // with No == -1 and UniqueID == -1. Each copied card still shares its skill list
                // with the source card through CardData's copy constructor.
                card[i] = dd.card[i] == null ? new CardData() : new CardData(dd.card[i]);
            }
            // Mycharctor's copy constructor shares its four lists with dd.mychar, so the copied
            // deck's character skills, properties and tree are the same list objects as the
            // source's.
            mychar = new Mycharctor(dd.mychar);
        }

        public int id;
        public Mycharctor mychar;
        public CardData[] card;
    }

    [Serializable]
    public class Skill {
        /// <summary>
        /// rate starts at 100 and odds at -1; every other field starts at 0.
        /// </summary>
        public Skill() {
            id = 0;
            level = 0;
            value = 0;
            range_type = 0;
            skill_type = 0;
            skill_subjectType = 0;
            influence_place = 0;
            targetAttribute = 0;
            rate = 100;
            turn = 0;
            effect_type = 0;
            odds = -1;
            content_id = 0;

        }
        public Skill(Skill skill) {
            id = skill.id;
            level = skill.level;
            value = skill.value;
            range_type = skill.range_type;
            skill_type = skill.skill_type;
            skill_subjectType = skill.skill_subjectType;
            influence_place = skill.influence_place;
            targetAttribute = skill.targetAttribute;
            rate = skill.rate;
            turn = skill.turn;
            effect_type = skill.effect_type;
            odds = skill.odds;
            content_id = skill.content_id;
        }
        /// <summary>
        /// Builds a Skill from an enemy skill. level is set to -1, infulence_place maps to
        /// influence_place and attribute maps to targetAttribute, while skill_eff has no
        /// counterpart and is dropped. Because EnemySkill() leaves rate and odds at 0, a Skill
        /// built from a default EnemySkill has rate 0 and odds 0, not the 100 and -1 that Skill()
        /// gives.
        /// </summary>
        public Skill(EnemySkill es) {
            id = es.id;
            level = -1;
            value = es.value;
            skill_type = es.skill_type;
            skill_subjectType = es.skill_subjectType;
            influence_place = es.infulence_place;
            targetAttribute = es.attribute;
            rate = es.rate;
            turn = es.turn;
            range_type = es.range_type;
            effect_type = es.effect_type;
            odds = es.odds;
            content_id = es.content_id;

        }

        public int id;
        public int level;
        public int value;
        public int range_type;
        public int skill_type;
        public int skill_subjectType;
        public int influence_place;
        public int targetAttribute;
        public int rate;
        public int turn;
        public int effect_type;
        public int odds;
        public int content_id;

    }

    [Serializable]
    public class CardData {
        public enum MATERIL_TYPE { NORMAL, GROW, LIMITED, EVOLUTION };
        /// <summary>
        /// UniqueID and No start at -1 while the other numbers start at 0; DeckData's copy
        /// constructor fills null slots with this default, so -1 is how such slots read after a
        /// deck copy.
        /// </summary>
        public CardData() {
            UniqueID = -1;
            No = -1;
            Name = "";
            MaxLv = 0;
            AT = 0;
            MaxHp = 0;
            PicId = 0;
            Rarity = 0;
            Models = 0;
            GrowType = 0;
            Attribute = 0;
            lv = 0;
            exp = 0;
            overLimit = 0;
            Deck = false;
            Favorite = false;
            Select = 0;
            Special = false;
            cost = 0;
            collaboration = false;
            skill = new List<Skill>();
            charctorId = 0;
            categoryId = 0;
            recovery = 0;
            type = MATERIL_TYPE.NORMAL;
            skillText = "";
        }
        /// <summary>
        /// With a null cd nothing is copied, and every field keeps its C# default rather than the
        /// values CardData() sets. UniqueID and No read 0 instead of -1, and Name, skill and
        /// skillText stay null.
        /// </summary>
        public CardData(CardData cd) {
            if (cd != null) {
                this.UniqueID = cd.UniqueID;
                this.No = cd.No;
                this.Name = cd.Name;
                this.MaxLv = cd.MaxLv;
                this.AT = cd.AT;
                this.MaxHp = cd.MaxHp;
                this.PicId = cd.PicId;
                this.Rarity = cd.Rarity;
                this.Models = cd.Models;
                this.GrowType = cd.GrowType;
                this.Attribute = cd.Attribute;
                this.lv = cd.lv;
                this.exp = cd.exp;
                this.overLimit = cd.overLimit;
                this.Deck = cd.Deck;
                this.Favorite = cd.Favorite;
                this.Select = cd.Select;
                this.Special = cd.Special;
                this.cost = cd.cost;

                this.collaboration = cd.collaboration;
                // skill is assigned by reference, so the list and the Skill objects in it are
                // shared with cd, and changes made through either card affect both.
                this.skill = cd.skill;
                this.charctorId = cd.charctorId;
                this.categoryId = cd.categoryId;
                this.recovery = cd.recovery;
                this.type = cd.type;
                this.skillText = cd.skillText;
            }
        }

        public int UniqueID;
        public int No;
        public string Name;
        public int MaxLv;
        public int AT;
        public int MaxHp;
        public int PicId;
        public int Rarity;
        public List<Skill> skill;
        public int Models;
        public int GrowType;
        public int Attribute;
        public int cost;
        public int lv;
        public int exp;
        public int overLimit;
        public bool Deck;
        public bool Favorite;        // お気に入り
        public int Select;
        public bool Special;
        public bool collaboration;
        public int charctorId;
        public int categoryId;
        public string skillText;
        public int recovery;
        public MATERIL_TYPE type;
        
    }

    /// <summary>
    /// Numbering starts at SIN = 1, with NONE = 6 and MAX = 7 as one past the last member, so a
    /// loop from SIN while below MAX visits six values, NONE included.
    /// </summary>
    public enum PROPERTY
    {
        SIN= 1,	//深夜アニメ系
        GI,		//ラブコメ系
        TAI,	//スポ根系
        IN,		//厨二系
        YOU,	//ファンタジー系
        NONE,	//属性無し
        MAX
    };

    public class MycharctorProperty {

        public MycharctorProperty() {
            property_id = 0;
            value = 0;
        }

        public int property_id;
        public int value;
    }

    [System.Serializable]
    public class MycharctorOugi {
        public MycharctorOugi() {
            id = 0;
            skill_id = 0;
            level = 0;
            property_id = 0;
            name = "";
            text = "";
            sp = 0;
            value = 0;
            attribute = 0;
            skill = new List<Skill>();
        }

        public int id;
        public int skill_id;
        public int level;
        public int property_id;
        public string name;
        public string text;
        public int sp;
        public int value;
        public int attribute;
        public List<Skill> skill;
    }

	[System.Serializable]
	public class MycharctorPassiveSkill {
		/// <summary>
		/// value is not set here and starts at 0 by C# default.
		/// </summary>
		public MycharctorPassiveSkill() {
			skill_id = 0;
			level = 0;
		}

		public int skill_id;
		public int level;
        public int value;
	}

    public class MycharctorTree {
        public MycharctorTree() {
            treeId = 0;
            treeLevel = 0;
        }

        public int treeId;
        public int treeLevel;
    }

    [System.Serializable]
    public class Mycharctor {
        /// <summary>
        /// Numbers start at 0, name at "", and all four lists as new empty lists.
        /// </summary>
        public Mycharctor() {
            uniqueID = 0;
            id = 0;
            name = "";
            level = 0;
            atk = 0;
            def = 0;
            recov = 0;
            hp = 0;
            models = 0;
            charId = 0;
            mysteryId = 0;
            affinity = 0;
            passiveSkill = new List<MycharctorPassiveSkill>();
            mycharctorProperty = new List<MycharctorProperty>();
            skill = new List<MycharctorOugi>();
            tree = new List<MycharctorTree>();
        }
        /// <summary>
        /// mc must be non-null, since every field is read from it directly.
        /// </summary>
        public Mycharctor(Mycharctor mc) {
            uniqueID = mc.uniqueID;
            id = mc.id;
            name = mc.name;
            level = mc.level;
            atk = mc.atk;
            def = mc.def;
            recov = mc.recov;
            hp = mc.hp;
            models = mc.models;
            charId = mc.charId;
            mysteryId = mc.mysteryId;
            affinity = mc.affinity;
            // These four lists are shared with mc rather than duplicated.
            passiveSkill = mc.passiveSkill;
            mycharctorProperty = mc.mycharctorProperty;
            skill = mc.skill;
            tree = mc.tree;

        }

        public int uniqueID;
        public int id;
        public string name;
        //ここから詳細情報
        public int level;
        public int atk;			// 攻撃力
        public int def;			// 守備力
        public int recov;		// 回復力
        public int hp;			// 体力
        public int models;
        public int charId;		// キャラクターのID

        public int mysteryId;	//謎ID
        public int affinity;	//仲よしレベル

        public List<MycharctorPassiveSkill> passiveSkill;		    //パッシブスキル
        public List<MycharctorProperty> mycharctorProperty;
        public List<MycharctorOugi> skill;                     //奥義
        public List<MycharctorTree> tree;
    };

    public enum MAINTENANCE{
        NONE,
        EVENT,
        RAID
    }

    public enum QUEST_LEVEL{
        NORMAL,
        HARD,
        VERYHARD
    }

    public enum GACHA_TYPE {
        NIJI,
        FRIEND,
    };

    public enum ImageType { Item, SpotItem, Character, Pet };

    public enum IMAGE {
        NIJI,
        ITEM,
        CARD,
        MYCHAR
    };

    [System.Serializable]
    public class ItemData {
        public int id;
        public int rarety; // ガチャ枠に出現する景品の中から、確率で選ぶ場合の確率 
        public int kind;
        public int param1; // カテゴリごとに変動
        public int param2; // カテゴリごとに変動
        public int count;
        public int dayLimit;
        public string gross;
        public string name;
        /// <summary>
        /// All numbers start at 0 and both strings at "".
        /// </summary>
        public ItemData(){
            id = 0;
            rarety = 0;
            kind = 0;
            param1 = 0;
            param2 = 0;
            count = 0;
            gross = "";
            name = "";
            dayLimit = 0;
        }
        /// <summary>
        /// rarety is copied too, so the copy keeps the source's weight.
        /// </summary>
        public ItemData(ItemData item){
            id = item.id;
            rarety = item.rarety;
            kind = item.kind;
            param1 = item.param1;
            param2 = item.param2;
            count = item.count;
            gross = item.gross;
            name = item.name;
            dayLimit = item.dayLimit;
        }

    }

    public class giftData {
        /// <summary>
        /// param3 starts true while every number starts at 0 and both strings at "".
        /// </summary>
        public giftData(){
            id = 0;
            kind = 0;
            param1 = 0 ;
            param2 = 0;
            param3 = true;
            count = 0;
            text ="";
            day = "";
        }
        /// <summary>
        /// Copies all eight fields; the two strings are shared, but C# strings are immutable, so
        /// neither record can alter the other's text.
        /// </summary>
        public giftData(giftData gd){
            id = gd.id;
            kind = gd.kind;
            param1 = gd.param1;
            param2 = gd.param2;
            param3 = gd.param3;
            count = gd.count;
            text = gd.text;
            day = gd.day;
        }

        public int id;
        public int kind;    // アイテム
        public int param1;
        public int param2;
        public bool param3;
        public int count;
        public string text;  // 取得説明
        public string day;   // 入手日時
    };

	[System.Serializable]
    public class MissionData{
        /// <summary>
        /// These constants are plain ints in a 0, 1, 2 sequence; the int field clear starts at 0,
        /// the same value as NOT_CLEAR.
        /// </summary>
        public const int NOT_CLEAR = 0;
        public const int CLEAR = 1;
        public const int CLEARD = 2;
        /// <summary>
        /// The empty constructor leaves every field at its C# default, so name and text are null
        /// rather than "" until assigned.
        /// </summary>
        public MissionData(){

        }
        /// <summary>
        /// Copies all eighteen fields one for one; every field is a value type or a string, so the
        /// copy shares no mutable object with md.
        /// </summary>
        public MissionData(MissionData md){
            id = md.id;
            kindId = md.kindId;
            questId = md.questId;
            releaseMissionId = md.releaseMissionId;
            categoryId = md.categoryId;
            summaryId = md.summaryId;
            missionType = md.missionType;
            maxCount = md.maxCount;
            count = md.count;
            preCount = md.preCount;
            nowClear = md.nowClear;
            bigCategory = md.bigCategory;
            name = md.name;
            text = md.text;
            day = md.day;
            view = md.view;
            clear = md.clear;
            getItem = md.getItem;
        }

        public int id;
        public int kindId;          // ミッション種別ID
        public int questId;
        public int releaseMissionId;// 解放で必要な前提クリアミッションＩＤ
        public int categoryId;
        public int summaryId;       // 概要ＩＤ 00:レベルアップで昇格、02:昇格、03:進化、04:助っ人フォロー、05:ユーザーフォロー
        public int missionType;
        public int maxCount;        // 必要値 （レベルアップミッション:進化レベル 進化・昇格ミッション:昇格後カードID 戦闘系:ダメージ　生成系　使用カウンタ）
        public int count;
        public int preCount;
        public bool nowClear;
        public int bigCategory;
        public string name;
        public string text;        
        public double day;            // クリア時の時間
        public bool view;           // アイテムを受け取ったかどうか
        public int clear;
        public bool getItem;
    };           

    [Serializable]
    public class MissionControl{
        public MissionControl(){
            mission_id = 0;
            count = 0;
            preCount = 0;
        }

        public int mission_id;
        public int count;
        public int preCount;
    }

    [Serializable]
    public class HelperData{

        /// <summary>
        /// Allocates mychar and cd so they are not null on a new helper, but name, coolDown and
        /// finalPlay stay null and the numbers start at 0.
        /// </summary>
        public HelperData(){
            mychar = new Mycharctor();
            cd = new CardData();
        }

        /// <summary>
        /// Unlike DeckData's copy, cd and mychar are assigned by reference, so the copy points at
        /// the same card and character objects as md, and edits made through either show in both.
        /// </summary>
        public HelperData(HelperData md){
            id = md.id;
            name = md.name;
            rank = md.rank;
            point = md.point;
            follow = md.follow;
            coolDown = md.coolDown;
            finalPlay = md.finalPlay;
            ougiAtt = md.ougiAtt;
            limitOver = md.limitOver;
            cd = md.cd;
            mychar = md.mychar;
        }

        public int id;
        public string name;
        public int rank;            // 現在のランク
        public int point;            // 現在の獲得ポイント
        public bool follow;         // フォロー中の場合は true
        public string coolDown;     // クールダウン（フォローを外す毎に１日設ける）
        public string finalPlay;    // 最終プレイ日（MAX_HELPPLAY_DAY以上でフォロー解除)
        public CardData cd;
        public Mycharctor mychar;
        public int limitOver; //!　助っ人限界値
        public int ougiAtt; //!　奥義属性
    }

    public class EventRewardData{
        /// <summary>
        /// The empty constructor leaves name, comment and pointName null and all numbers at 0.
        /// </summary>
        public EventRewardData(){
        }

        public EventRewardData(EventRewardData erd){
            id = erd.id;
            name = erd.name;
            comment = erd.comment;
            point = erd.point;
            pointName = erd.pointName;
            imageId = erd.imageId;
            imageType = erd.imageType;
            rankingFrom = erd.rankingFrom;
            rankingTo = erd.rankingTo;
        }
        public int id;
        public string name;
        public string comment;
        public int point;
        public string pointName;
        public int imageType;
        public int imageId;
        public int rankingFrom;
        public int rankingTo;
    }

    public class EventRankingData{
        public EventRankingData(){
            userData = new HelperData();
        }

        /// <summary>
        /// userData is shared with erd rather than duplicated, so both records point at one
        /// HelperData. Note that coolDown is a bool here but a string in HelperData.
        /// </summary>
        public EventRankingData(EventRankingData erd){
            id = erd.id;
            name = erd.name;
            rank = erd.rank;
            point = erd.point;
            pointName = erd.pointName;
            follow = erd.follow;
            coolDown = erd.coolDown;
            userData = erd.userData;
        }
        public int id;
        public string name;
        public int rank;
        public int point;
        public string pointName;
        public bool follow;
        public bool coolDown;
        public HelperData userData;
    }



    public class Infomation{
        /// <summary>
        /// All numbers start at 0 and all text fields at ""; the date and URL fields hold raw
        /// strings that this class never parses.
        /// </summary>
        public Infomation(){
            id = 0;
            information_place = 0;
            platform_id = 0;
            base_flag = 0;
            icon_type = 0;
            title = "";
            text = "";
            detail_flag = 0;
            url = "";
            banner_flag = 0;
            banner_l = "";
            banner_s = "";
            display_order = 0;
            start_date = "";
            end_date = "";
            active_flag = 0;
            update_time= "";
            create_time= "";
        }

        public int id;
        public int information_place;
        public int platform_id;
        public int base_flag;
        public int icon_type;
        public string title;
        public string text;
        public int detail_flag;
        public string url;
        public int banner_flag;
        public string banner_l;
        public string banner_s;
        public int display_order;
        public string start_date;
        public string end_date;
        public int active_flag;
        public string update_time;
        public string create_time;

    }
    [Serializable]
    public class LoginBonus{
        public LoginBonus(){
            id = 0;
            day = 0;
            isOpen = OPEN_STETUS.DISABLE;
            itemId = 0;
        }

        public LoginBonus(LoginBonus lb){
            id = lb.id;
            day = lb.day;
            isOpen = lb.isOpen;
            itemId = lb.itemId;
        }

        /// <summary>
        /// ENABLE has no explicit value and follows GET, so it is 3; a default LoginBonus starts at
        /// DISABLE (0).
        /// </summary>
        public enum OPEN_STETUS{
            DISABLE=0,  //! 未解放
            GET_VIEW=1, //! 解放済み、受取未
            GET=2,      //! 解放済み、受取済み
            ENABLE      //! 解放
        }
        public int id;
        public int day; //!　日数
        public OPEN_STETUS isOpen; //累計ログインボーナス（30日後まで）
        public int itemId; 
    }

    [Serializable]
    public class QuestGameData{
        /// <summary>
        /// skill is the one list this constructor does not allocate, so it stays null until
        /// assigned.
        /// </summary>
        public QuestGameData(){
            id = 0;
            enemy_group_id = 0;
            text = "";
            stage_count = 0;
            odds = 0;
            enemy_id = new List<int>();
            enemy_level = new List<int>();
            item = new List<ItemData>();
        }

        /// <summary>
        /// Empties the three lists in place rather than replacing them, so any other holder of
        /// enemy_id, enemy_level or item sees them emptied too. skill is left as it is, and the
        /// three lists must be non-null, as they are after the constructor.
        /// </summary>
        public void Clear(){
            id = 0;
            enemy_group_id = 0;
            stage_count = 0;
            odds = 0;
            text = "";
            enemy_id.Clear();
            enemy_level.Clear();
            item.Clear();
        }

        public int id;
        public int enemy_group_id;
        public List<int> enemy_id;
        public List<int> enemy_level;
        public int stage_count;
        public List<ItemData> item;
        public string text;
        public int odds;
        public List<Skill> skill;

    }

    public class EnemySkill {
        /// <summary>
        /// infulence_place is not assigned here and starts at 0 by C# default, like the rest.
        /// </summary>
        public EnemySkill() {
            id = 0;
            value = 0;
            skill_type = 0;
            skill_subjectType = 0;
            rate = 0;
            turn = 0;
            odds = 0;
            skill_eff = 0;
            range_type = 0;
            attribute = 0;
            effect_type = 0;
            content_id = 0;
        }

        public int id;
        public int value;
        public int skill_type;
        public int skill_subjectType; //! スキル効果発動元
        public int infulence_place; //! スキル効果発動対象
        public int rate;
        public int turn;
        public int odds;
        public int skill_eff;
        public int range_type;
        public int attribute; //! スキル属性
        public int effect_type; //! ドローカードスキル発動方法（一枚ずつ or 確率）
        public int content_id; //! ID対象(ジャンルIDや機種IDなど)
    };

    public class EnemyData{
        public EnemyData(){
        }

        public int id;
        public int hp;
        public int deffence;
        public int exp;
        public int coin;
    }


    [Serializable]
    public class UserDetailData{
        /// <summary>
        /// isFollow is not assigned and starts false; user gets a fresh UserData with its own
        /// defaults.
        /// </summary>
        public UserDetailData(){
            showId = "";
            userId = 0;
            coolDown = "";
            user = new UserData();
        }

        public string showId;
        public int userId;
        public UserData user;
        public bool isFollow;
        public string coolDown;
    }

    public int recevCnt;
    public int butRecevCnt;
    public int atackData = 0;
    public int helperNum = 0;
    public bool mapAnim = false;
    public int presentCnt = 0;
    public List<int> calenderList;

    public JSONObject resultJoson;

    public string recvResourceVer = "";

    /// <summary>
    /// Fixed sizes of 20 and 10 entries; clear() neither reallocates nor zeroes these arrays, so
    /// their contents survive a reset.
    /// </summary>
    public int[] gachaCard = new int[20];
    public int[] growCard = new int[10];

    public List<CardData> CardList;
    public List<Mycharctor> mycharList;
    public List<ItemData> ItemList;
    public List<giftData> GiftList; //! プレゼント情報
    public List<giftData> GiftLogList; //! プレゼント履歴情報
    public List<MissionData> MissionList; //!ミッション
    public List<MissionData> MissionLogList; //!ミッション履歴
    public List<MissionData> MissionDrawList; //!ミッション

    public List<HelperData> HelperList; //!　助っ人

    public List<EventRewardData> EventRewardList; //! イベント報酬
    public List<EventRankingData> EventRankingList; //! イベントランキング

    public List<Infomation> InfometionList; //! ユーザーインフォメーション

    /// <summary>
    /// Created at declaration and not touched by clear(), so its entries persist across resets.
    /// </summary>
    public Dictionary<int, string> maintList = new Dictionary<int, string>(); //! エラーページのリスト

    public List<LoginBonus> loginBonusList; //! ログインボーナス

    public List<QuestGameData> questGameData;
    public UserDetailData userDetailData;

    public List<RaidData> raidDataList;

    public RaidBossData raidBossData;
    public EventQuestData eventQuestData;
    public bool resultAnimation;
    public List<string> TutorialTextQuest;
    public List<string> TutorialTextGacha;
    public List<string> TutorialTextMenu;
    public List<string> TutorialTextRaid;
    [SerializeField]
    public string MenuTop;

    /// <summary>
    /// Replaces each list with a new object instead of emptying it in place, so any reference taken
    /// to an old list keeps its old contents after this call. The gacha and grow fields, mapMax,
    /// modeMax, the picBook and recv fields, maintList, gachaCard, growCard and the tutorial text
    /// lists are among the fields left as they were.
    /// </summary>
    public void clear(){
        userData = new UserData();
        mapData = new List<MapData>();
        eventData = new EventData();
        MenuTop = "home_top";
        CardList = new List<CardData>();
        ItemList = new List<ItemData>();
        GiftList = new List<giftData>();
        GiftLogList = new List<giftData>();
        MissionList = new List<MissionData>();
        MissionLogList = new List<MissionData>();
        MissionDrawList = new List<MissionData>();
        HelperList = new List<HelperData>();
        EventRewardList = new List<EventRewardData>();
        EventRankingList = new List<EventRankingData>();
        mycharList = new List<Mycharctor>();
        InfometionList = new List<Infomation>();
        loginBonusList = new List<LoginBonus>();
        questGameData = new List<QuestGameData>();
        userDetailData = new UserDetailData();
        raidDataList = new List<RaidData>();
        raidBossData = new RaidBossData();
        eventQuestData = new EventQuestData();
        resultAnimation = true;
        tutorialCnt = 0;
        atackData = 0;
        helperNum = 0;
        mapAnim = false;
        presentCnt = 0;
        recevCnt = 0;
        butRecevCnt = 0;
        calenderList = new List<int>();
    }

    //
    // チュートリアル
    //
    public void TutorialTextQuestInit(){
        // A new list replaces any earlier one, so calling this again rebuilds the text rather than
        // appending a second copy.
        TutorialTextQuest = new List<string>();
        TutorialTextQuest.Clear();

        // The lines are stored in display order, forty in all, so each line's index is its
        // position here, and inserting or removing one shifts every later index. Embedded \n
        // characters break a line onto several rows.
        TutorialTextQuest.Add("下にカードが3枚出てきたね。\nこれが「ドローカード」。");
        TutorialTextQuest.Add("1リール毎にデッキにセットした\n9枚の内1枚をドローするぞ。");
        TutorialTextQuest.Add("このドローカードの中から\n1枚選択するんだ！");
        TutorialTextQuest.Add("ここに表示されているのが\nカードの効果値。");
        TutorialTextQuest.Add("ここに表示されているのが\nカードのスキル効果の種類。");
        TutorialTextQuest.Add("ここに表示されているのが\n助っ人のカード。");
        TutorialTextQuest.Add("助っ人のカードは自動で選択され、\n一緒に攻撃をしてくれるぞ。");
        TutorialTextQuest.Add("今回はこの一番効果値の高い\n攻撃スキルのカードを\n選択してみよう！");
        TutorialTextQuest.Add("このように毎ターンドローされた\nカードの中から1枚を選択して\nバトルを進めていくぞ！");
        TutorialTextQuest.Add("カードには色々なスキルがある。\nその局面でベストなカードを\n選んで行こう！");
        TutorialTextQuest.Add("実は選ばれなかった2枚の\nカードにも意味があるぞ！");
        TutorialTextQuest.Add("選ばれなかった2枚がここに\n吸い込まれていったけど、これが\n「ストック」というシステム。");
        TutorialTextQuest.Add("マイキャラは強力な奥義を\n持っているけど、これを使うには\nストックポイント（SP）を\n消費しなければいけないぞ。");
        TutorialTextQuest.Add("選ばれなかった2枚のカードは\nSPに変換されてストック\nされていくというわけだ。");
        TutorialTextQuest.Add("奥義に対応した属性のカードや\nレアリティの高いカードは\nSPがより多くもらえるぞ！");
        TutorialTextQuest.Add("今回は特別にSPを満タンに\nしてあげたからさっそく\n奥義を使ってみよう！");
        TutorialTextQuest.Add("奥義を発動するにはマイキャラを\nタップした後、出したい技の\n場所へ指をスライドさせるんだ！");
        TutorialTextQuest.Add("こんな風にSPが満タンになると\nマイキャラの奥義が使えるぞ！");
        TutorialTextQuest.Add("助っ人をフォローしていると、\n助っ人のマイキャラの奥義も\n使うことができるぞ！\n使い方は自分のマイキャラと同じ。");
        TutorialTextQuest.Add("助っ人のマイキャラをタップし、\n出したい技の場所へ指を\nスライドすればOK！");
        TutorialTextQuest.Add("ただし、フォローしている助っ人\nじゃないと奥義は使えないから\nいろんな人をフォローしよう！");
        TutorialTextQuest.Add("フォローはクエストを\nクリアした後にできるぞ！\nがんばってクエストを\nクリアしよう！");
        TutorialTextQuest.Add("さあ、カードを選択してクエストを進めよう！");
        TutorialTextQuest.Add("同じカードが3枚揃ったぞ！");
        TutorialTextQuest.Add("同じキャラ、同じ機種、\n同じカテゴリのカードが\n2～3枚揃うとスキル効果に\nボーナスが上乗せされる\n「ドローボーナス」が発生するぞ！");
        TutorialTextQuest.Add("ドローボーナスを狙いやすいようにデッキを組むのも戦略だぞ！");
        TutorialTextQuest.Add("さあ、攻撃してみよう！");
        TutorialTextQuest.Add("やったね！高確演出だ！");
        TutorialTextQuest.Add("★3以上の同じカードが3枚揃うとまれに発生するぞ！");
        TutorialTextQuest.Add("高確演出が出ると3ターンの間\nスキル効果値がアップする\n「7図柄」\nが出やすくなるんだ！");
        TutorialTextQuest.Add("さあ、どんどん攻撃しよう！");
        TutorialTextQuest.Add("すごい！！\n「ドリバトRUSH」が\n発生したぞ！");
        TutorialTextQuest.Add("ドリバトRUSH中は一方的に\n敵を攻撃できるぞ！\n画面をタップしまくるんだ！！");
        TutorialTextQuest.Add("ドリバトRUSHは\n大ダメージを与えられるだけ\nではなくコインも大量に\n獲得できるぞ！");
        TutorialTextQuest.Add("ドローボーナスからの高確率で\nドリバトRUSH！\n覚えておこう！");
        TutorialTextQuest.Add("敵のHPは残りわずか！\nこのまま倒してしまおう！");
        TutorialTextQuest.Add("バグデータ回収完了！\nおめでとう！");
        TutorialTextQuest.Add("この調子でどんどん\nバグデータの回収を\nしていってね！");
        TutorialTextQuest.Add("カードはクエストクリアでも\n経験値を取得することができるぞ！");
        TutorialTextQuest.Add("今回の助っ人は練習用の\n助っ人でフォローはできないけど、\n「はい」を選択すると\nフォローできるぞ！");
    }

    public void TutorialTextGachaInit(){

        // The null check lets this run before TutorialTextQuestInit; Clear empties the quest list
        // in place, so the field keeps pointing at an empty list rather than becoming null.
        if(TutorialTextQuest != null){
            TutorialTextQuest.Clear();
        }

        // A new list is made on every call, so repeated calls rebuild the gacha text rather than
        // appending to it.
        TutorialTextGacha = new List<string>();
        TutorialTextGacha.Clear();

        // Five lines, indexes 0 to 4, in display order.
        TutorialTextGacha.Add("次はガチャを引きに行ってみよう！\n下のガチャボタンを押してね！");
        TutorialTextGacha.Add("今回は特別に1回ガチャを\n無料で引けるよ！\n内容は通常のガチャと同じ！\nさっそく引いてみよう！");
        TutorialTextGacha.Add("やったね！\n新しいカードをてにいれたぞ！\nこんな風にカードを増やして\nデッキにセットしよう。");
        TutorialTextGacha.Add("分からないことがあったら、\nメニューの中にある\n「ヘルプ」を読んでみてね。");
        TutorialTextGacha.Add("準備が整ったら\nクエストに出発だ！");
    }

    public void TutorialTextMenuInit(){

        // Empties the gacha text the same way the gacha method empties the quest text; if the
        // methods run in order, only the menu list holds entries among the quest, gacha and menu
        // lists.
        if(TutorialTextGacha != null){
            TutorialTextGacha.Clear();
        }

        TutorialTextMenu = new List<string>();
        TutorialTextMenu.Clear();

        // Four lines, indexes 0 to 3, in display order.
        TutorialTextMenu.Add("ダンジョンを選択しよう！");
        TutorialTextMenu.Add("次はクエストを選択だ！");
        TutorialTextMenu.Add("一緒にクエストに行く助っ人を\n選択しよう！");
        TutorialTextMenu.Add("早速クエストに出発だ！");
    }

    public void TutorialTextRaidInit(){

        // Empties the menu text in place; the raid list built next is not emptied by any method in
        // this class.
        if(TutorialTextMenu != null){
            TutorialTextMenu.Clear();
        }

        TutorialTextRaid = new List<string>();
        TutorialTextRaid.Clear();
        
        // Six lines, indexes 0 to 5, in display order.
        TutorialTextRaid.Add("クエストをクリアすると\nまれにレイドボスに遭遇するぞ！");
        TutorialTextRaid.Add("レイドボスはクエストに\n出現してくるバグデータたちより\nはるかに強大な力を持っているぞ！");
        TutorialTextRaid.Add("全力で立ち向かおう！");
        TutorialTextRaid.Add("おめでとう！\nレイドボスを撃破したぞ！");
        TutorialTextRaid.Add("レイドボスを倒すと\n報酬をゲットできるぞ！");
        TutorialTextRaid.Add("発見した人やトドメをさした人、\nダメージを多く与えた人には\nボーナス報酬もあるぞ！");
    }

}
