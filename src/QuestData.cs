/*
 * Holds the quest's fixed tables as static data: sound file names with index IDs into them,
 * per-card and per-enemy stat arrays, a per-wave enemy layout and rule-skill multipliers. Within
 * CARD and within ENEMY the arrays are parallel, so index n of every array describes the same card
 * or enemy, and adding one means extending every array in that class. IDs in the SOUND classes are
 * positions in their STR arrays, with MAX equal to the array length.
 */
using UnityEngine;

public class QuestData
{
    /// <summary>
    /// The global:: prefix is needed because this nested SE enum hides the outer SE name. CLICK_S
    /// and CLICK_S2 reuse the common click and cancel values, while CLICK_OK is set directly.
    /// </summary>
    public enum SE { CLICK_S = (int)global::SE.COMMON.CLICK, CLICK_OK = 26, CLICK_S2 = (int)global::SE.COMMON.CANCEL }
    int questId;
    int difficulty;
    int wave;
    int[] enemyTableData;
    int[] enemyTable;
    int[] waveDecidedFlag;
    int bossId;
    int raidId;
    int raidComeProb;
    int[] charangeId;
    int firstClearId;
    int rankExpId;

    // ゲーム開始前に使用する、クエストマスタのデータ
    public class PRE
    {
        /// <summary>
        /// Equals the row count of ENEMY.ENEMYTABLE and the lengths of WAVE_SIZEDATA and
        /// ATTACKTURN.
        /// </summary>
        public static int WAVEMAX = 3;
        public class MYCHARA
        {
            public class OUGI
            {
                /// <summary>
                /// Lists SHIN, GI and TAI only; YOU and INN, which CARD.ATTRIBUTE also uses, are
                /// left out.
                /// </summary>
                public static int[] ATTRIBUTE =
                {
                    GameConst.SKILLPROPERTY_ID.SHIN,
                    GameConst.SKILLPROPERTY_ID.GI,
                    GameConst.SKILLPROPERTY_ID.TAI
                };          // 奥義の威力を上げたい属性を入れる
            }
        }
        /// <summary>
        /// Character and model ids differ: YOSHIMUNE is 2 as a character but 1 as a model, and
        /// KUREA is 4 against 3, so the two sets must not be mixed. These are mutable statics, not
        /// const, so they cannot serve as switch case labels.
        /// </summary>
        public class CHARACTOR_ID
        {
            public static int TODOROKI = 0;
            public static int SHIZUKU = 1;
            public static int YOSHIMUNE = 2;
            public static int HAYATE = 3;
            public static int KUREA = 4;
        }
        public class MODEL_ID
        {
            public static int BANTYO = 0;
            public static int YOSHIMUNE = 1;
            public static int SHINOBI = 2;
            public static int KUREA = 3;
        }

        public class SOUND
        {
            /// <summary>
            /// Both prefixes end in a slash, so a name from STR is appended directly, e.g.
            /// "Sound/Bgm/" plus STR[QUEST_INTRO] gives "Sound/Bgm/bgm_quest_01_intro".
            /// </summary>
            public const string SOUND_BGM_PATH = "Sound/Bgm/";
            public const string SOUND_SE_PATH = "Sound/Se/";
            public class BGM
            {
                /// <summary>
                /// Tracks come in intro and loop pairs, except the single drum track at index 4.
                /// </summary>
                public static string[] STR = {
                                                "bgm_quest_01_intro",
                                                "bgm_quest_01_loop",
                                                "bgm_boss_01_intro",
                                                "bgm_boss_01_loop",
                                                "bgm_drum",
                                                "bgm_29_intro",
                                                "bgm_29_loop",
                                                "bgm_08_intro",
                                                "bgm_08_loop"
                };
                /// <summary>
                /// Each value is a position in STR, so inserting a name shifts every later ID and
                /// MAX (9) must track the length.
                /// </summary>
                public class ID
                {
                    public static readonly int QUEST_INTRO = 0;
                    public static readonly int QUEST_LOOP = 1;
                    public static readonly int BOSS_INTRO = 2;
                    public static readonly int BOSS_LOOP = 3;
                    public static readonly int DRUM = 4;
                    public static readonly int FEVER_INTRO = 5;
                    public static readonly int FEVER_LOOP = 6;
                    public static readonly int RAID_INTRO = 7;
                    public static readonly int RAID_LOOP = 8;
                    public static readonly int MAX = 9;
                }
            }
            public class SE
            {
                /// <summary>
                /// Order must match SE.ID: for example ID.CLEAR is 13, which selects "jin_02_win".
                /// </summary>
                public static string[] STR = {
                                                "se_101_shuffle" ,
                                                "se_102_draw" ,
                                                "se_021_shutter" ,
                                                "se_syu_syakin" ,
                                                "se_122_skill" ,
                                                "se_112_select" ,
                                                "se_zuuun" ,
                                                "se_jyan" ,
                                                "se_sya" ,
                                                "se_107_damages" ,
                                                "se_107_damagem" ,
                                                "se_110_boss" ,
                                                "se_114_defeat1" ,
                                                "jin_02_win" ,
                                                "se_spinstart" ,
                                                "se_121_kokaku" ,
                                                "se_406_stop" ,
                                                "se_fevertime_2" ,
                                                "se_rush_2" ,
                                                "se_409_coin" ,
                                                "se_410_ichigeki" ,
                                                "se_rush_5" ,
                                                "se_412_lastattack" ,
                                                "se_413_explode" ,
                                                "se_rush_4" ,
                                                "se_rush_8" ,
                                                "se_rush_9",
                                                "se_203_raidlose",
                                                "se_204_attackraid",
                                                "se_205_attack"
                };
                public class ID
                {
                    /// <summary>
                    /// ID names describe the sound's use, not the file; PURU picks
                    /// "se_101_shuffle".
                    /// </summary>
                    public static readonly int PURU = 0;
                    public static readonly int CARD = 1;
                    public static readonly int DRAW_BONUS = 2;
                    public static readonly int SYU_SYAKIN = 3;
                    public static readonly int BOW = 4;
                    public static readonly int CARD_TAP = 5;
                    public static readonly int ZUUUN = 6;
                    public static readonly int JYAN = 7;
                    public static readonly int SYA = 8;
                    public static readonly int ATTACK1 = 9;
                    public static readonly int ATTACK2 = 10;
                    public static readonly int PENA = 11;
                    public static readonly int DEAD = 12;
                    public static readonly int CLEAR = 13;
                    public static readonly int SPINSTART = 14;
                    public static readonly int SPINCHANCE = 15;
                    public static readonly int FEVER_STOP = 16;
                    public static readonly int FEVER_START = 17;
                    public static readonly int FEVER_CONSOLE = 18;
                    public static readonly int FEVER_COIN = 19;
                    public static readonly int FEVER_ICHIGEKI = 20;
                    public static readonly int FEVER_CHARGE = 21;
                    public static readonly int FEVER_LASTBUTTON = 22;
                    public static readonly int FEVER_EXPLODE = 23;
                    public static readonly int FEVER_STONE = 24;
                    public static readonly int FEVER_END_SHUTTER = 25;
                    public static readonly int FEVER_FINISH = 26;
                    public static readonly int RAID_LOSE = 27;
                    public static readonly int RAID_ATTACK_BOSS = 28;
                    public static readonly int RAID_ATTACK = 29;

                    /// <summary>
                    /// Must equal STR.Length, which is 30.
                    /// </summary>
                    public static readonly int MAX = 30;
                }
            }
        }

        public class CARD
        {
            /// <summary>
            /// Nine card slots. ID repeats per character, so slots 0 to 2 share id 0 but differ in
            /// sprite. Slot 3, for example, reads across the arrays as id 1, attribute YOU, model
            /// BANTYO, character SHIZUKU, HP 4000, skill attack 5000 and range ONE.
            /// </summary>
            public static int[] ID =
            {
                0 ,0 , 0 , 1 , 1 , 2 , 2 , 3 , 4 
            };
            /// <summary>
            /// Every slot has rarity 5.
            /// </summary>
            public static int[] RARE =
            {
                5 , 5, 5 , 5 , 5 , 5 , 5, 5, 5 
            };
            /// <summary>
            /// One sprite name per slot; unlike ID, these are all distinct.
            /// </summary>
            public static string[] SPR =
            {
                "card_0001" ,"card_0002" ,"card_0003" ,"card_0004" ,
                "card_0005" ,"card_0006" ,"card_0007" ,"card_0008" ,"card_0009" 
            };
            public static int[] ATTRIBUTE =
            {
                GameConst.SKILLPROPERTY_ID.GI ,
                GameConst.SKILLPROPERTY_ID.GI ,
                GameConst.SKILLPROPERTY_ID.GI ,
                GameConst.SKILLPROPERTY_ID.YOU ,
                GameConst.SKILLPROPERTY_ID.YOU ,
                GameConst.SKILLPROPERTY_ID.TAI ,
                GameConst.SKILLPROPERTY_ID.TAI ,
                GameConst.SKILLPROPERTY_ID.INN ,
                GameConst.SKILLPROPERTY_ID.SHIN ,
            };

            /// <summary>
            /// Slots 3 and 4 use the BANTYO model while their character is SHIZUKU, so the model
            /// cannot be derived from the character.
            /// </summary>
            public static int[] MODEL =
            {
                PRE.MODEL_ID.BANTYO ,
                PRE.MODEL_ID.BANTYO ,
                PRE.MODEL_ID.BANTYO ,
                PRE.MODEL_ID.BANTYO ,
                PRE.MODEL_ID.BANTYO ,
                PRE.MODEL_ID.YOSHIMUNE ,
                PRE.MODEL_ID.YOSHIMUNE ,
                PRE.MODEL_ID.SHINOBI ,
                PRE.MODEL_ID.KUREA ,
            };

            public static int[] CHARACTOR =
            {
                PRE.CHARACTOR_ID.TODOROKI ,
                PRE.CHARACTOR_ID.TODOROKI ,
                PRE.CHARACTOR_ID.TODOROKI ,
                PRE.CHARACTOR_ID.SHIZUKU ,
                PRE.CHARACTOR_ID.SHIZUKU ,
                PRE.CHARACTOR_ID.YOSHIMUNE ,
                PRE.CHARACTOR_ID.YOSHIMUNE ,
                PRE.CHARACTOR_ID.HAYATE ,
                PRE.CHARACTOR_ID.KUREA ,
            };

            /// <summary>
            /// HP and SKILLATK both drop from slot 0 to slot 8, e.g. 5000 and 9000 for slot 0
            /// against 1000 and 1000 for slot 8.
            /// </summary>
            public static int[] HP =
            {
                5000 ,5000 ,5000 ,4000 ,4000 ,3000 ,3000 ,2000 ,1000 ,
            };

            public static int[] SKILLATK =
            {
                9000 ,9000 ,9000 ,5000 ,5000 ,3000 ,3000 ,2000 ,1000
            };


            /// <summary>
            /// Names repeat per character, matching the grouping in CHARACTOR.
            /// </summary>
            public static string[] SKILLNAME =
            {
                "Skill Todoroki" , "Skill Todoroki" , "Skill Todoroki" 
                , "Skill Shizuku" , "Skill Shizuku"
                , "Skill Yoshimune" , "Skill Yoshimune"
                , "Skill Hayate" , "Skill Kurea"
            };

            /// <summary>
            /// The first five slots use range ONE and the last four use range ALL; the enum values
            /// are cast so they fit an int array.
            /// </summary>
            public static int[] ATTACKRANGE =
            {
                (int)GameConst.RANGE_TYPE.ONE , (int)GameConst.RANGE_TYPE.ONE , (int)GameConst.RANGE_TYPE.ONE 
                , (int)GameConst.RANGE_TYPE.ONE , (int)GameConst.RANGE_TYPE.ONE 
                , (int)GameConst.RANGE_TYPE.ALL , (int)GameConst.RANGE_TYPE.ALL 
                , (int)GameConst.RANGE_TYPE.ALL , (int)GameConst.RANGE_TYPE.ALL 
            };
        }

        public class ENEMY
        {
            /// <summary>
            /// Three entries, the same count as WAVEMAX.
            /// </summary>
            public static int[] WAVE_SIZEDATA =
            { 
                0 , 2 , 7
            };

            /// <summary>
            /// Index n here lines up with HP, ATK, ENEMYLIST and ATTACKTURN. Enemy 2, for example,
            /// has HP 200000, ATK 5000, path "Quest/enemy/00042/root" and attack turn 3.
            /// </summary>
            public static int[] ID =
            {
                0 , 1 , 2
            };

            public static int[] HP =
            {
                35000 , 100000 , 200000
            };

            public static int[] ATK =
            {
                1500 , 2500 , 5000
            };

            /// <summary>
            /// Resource paths in enemy-ID order.
            /// </summary>
            public static string[] ENEMYLIST =
            {
                "Quest/enemy/00001/root", "Quest/enemy/00002/root" , "Quest/enemy/00042/root"
            };

            /// <summary>
            /// Rows are the three waves and columns are slots, with ENEMY_NODRAW marking an empty
            /// slot. The middle row puts enemy 1 on both sides of enemy 0. Static initializers run
            /// in text order, so ID must stay declared above this table or it would still be null
            /// when read here.
            /// </summary>
            public static int[,] ENEMYTABLE =
            {
                { ID[0] , GameConst.ENEMY_NODRAW , GameConst.ENEMY_NODRAW } ,
                { ID[1] , ID[0] , ID[1] } ,
                { ID[2] , GameConst.ENEMY_NODRAW , GameConst.ENEMY_NODRAW }
            };

            /// <summary>
            /// One value per enemy ID, parallel to ATK.
            /// </summary>
            public static int[] ATTACKTURN =
            {
                1,2,3
            };
        }
    }

    /// <summary>
    /// Each array holds four multipliers: indexes 0 and 1 leave values unchanged, and 2 and 3 raise
    /// them. At index 3 CARD multiplies by 1.5, while ATTRIBUTE and CATEGORY only reach 1.2.
    /// </summary>
    public class SKILLBONUS
    {
        /** ルールスキルによって上がる倍率 */
        static public readonly float[] CARD = { 1.0f, 1.0f, 1.25f, 1.5f };
        static public readonly float[] CHARACTOR = { 1.0f, 1.0f, 1.2f, 1.4f };
        static public readonly float[] MODEL = { 1.0f, 1.0f, 1.15f, 1.3f };
        static public readonly float[] ATTRIBUTE = { 1.0f, 1.0f, 1.1f, 1.2f };
        static public readonly float[] CATEGORY = { 1.0f, 1.0f, 1.1f, 1.2f };
    }
}
