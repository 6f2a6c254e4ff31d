/*
 * Runs the player's side of a three-reel card battle turn. It builds a deck from the user's
 * selected deck data and draws three random hand positions. It flags reels that share a category,
 * character, machine or card id, and turns each card's base skill value into a shown value through
 * passive, match-bonus, buff/debuff and flat additions. Incoming enemy skills pass through
 * attribute, defense and a per-turn random swing before hp.SubNum is called, while status effects
 * live in parallel fixed-length slot arrays with turn counters. Init must run first, and
 * SetRestart(true) beforehand makes the lot and hand methods reload what PlayerSave stored in
 * Share.get().save.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestPlayer : MonoBehaviour
{

    /// <summary>
    /// Sized to GameConst.DECKCARD_MAX in Init and filled by PreDeckLot, which adds a QuestCard
    /// component for every position. A null entry in the user's deck data becomes a blank card with
    /// cardId -1 and a single zero skill, so later code indexes deck[...] .data[0] without null
    /// checks.
    /// </summary>
    public QuestCard[] deck;							// マイデッキ

    /// <summary>
    /// Deck positions shown on the three reels: index 0 left, 1 center, 2 right, matching the
    /// effect object paths. Per-card lookups go through deck[handCard_id[i]].data[0], so these must
    /// hold valid deck positions before SetHandCardParam, CheckBonus or the per-reel accessors run.
    /// </summary>
    public int[] handCard_id;							// ハンドカード

    public QuestPlayerSlot slot;                        // スロット
    private QuestProgressBar hp;
    private UILabel hpLabel;						    // HPラベル
    /// <summary>
    /// Sum of MaxHp over the non-null deck cards, accumulated in PreDeckLot. Init adds
    /// myChara.GetHp() to it for the maximum given to hp.Init, so PreDeckLot must run before that
    /// call.
    /// </summary>
    private int cardHpSum;								// カード体力合計

    public QuestMyChara myChara;							// マスターマイデッキ

    private GameObject reelEffect;
    private GameObject reelEffectBlack;
    private GameObject koukakuReelEffect;

    private int defenceValue;			// 防御力


    // 描画関連
    private GameObject[] skillValueObj;


    // スキル威力関連
    public int[] skillValue;
    public int[] skillValueBase;
    private UILabel[] skillValueLabel;//
    /// <summary>
    /// skillRange, skillType, skillSubjectType, skillEffectType and skillAttribute are per-reel
    /// copies of the current card's skill fields, written by SetHandCardParam and read by CalcPsv,
    /// CalcAtkBufDebuf and the accessors. A blank reel is skipped there and keeps whatever the
    /// previous hand left.
    /// </summary>
    private int[] skillRange;
    private int[] skillType;
    private int[] skillSubjectType;
    private int[] skillEffectType;
    private GameObject[] skillIcon;
    private int[] skillAttribute;

    // 発動可能ボーナス
    private GameObject[] bonusCategory;
    /// <summary>
    /// Per-reel match flags returned by CheckBonus and rebuilt in UpdateHandCard. They feed the
    /// CalcDrawBonus multipliers and decide which shutter object at the same index DrawBonus shows.
    /// </summary>
    private bool[] bonusCategoryFlag;
    private GameObject[] bonusCharactor;
    private bool[] bonusCharactorFlag;
    private GameObject[] bonusModel;
    private bool[] bonusModelFlag;
    private GameObject[] bonusCard;
    private bool[] bonusCardFlag;
    /// <summary>
    /// rretEffectFlag[i] is set true when reel i has at least one match flag and false when it has
    /// none. A reel whose first skill id is 0 is skipped, so its flag stays as an earlier call left
    /// it.
    /// </summary>
    private GameObject[] rretEffect;
    private bool[] rretEffectFlag;
    private QuestAnimObject bonusTextParent;
    private GameObject[] bonusTextLabelObj;
    private UILabel[] bonusTextLabel;

    // ダメージ
    private QuestAnimObject damageLabel;

    // special card
    public bool[] bSpCard;
    /// <summary>
    /// -1 means no special card on that reel; otherwise a GameConst.SPCARD.ID value. Ids above
    /// ZOKUSEI all count as the ZOKUSEI kind in SpCardKind and CheckSpCardZokusei.
    /// </summary>
    private int[] spCardId;
    public int[] ougiAddId;				// 奥義ゲージ追加カードID
    /// <summary>
    /// Number of reels that won the special-card lot this turn; the winning flags are packed into
    /// the lowest indexes, and SetSpr passes this count to the slot.
    /// </summary>
    private int thisTurnSpCardNum;				// 表示するスペシャルカード
    private GameObject[] spEffect_SEVEN;
    private GameObject[] spEffect_HPUPNORMAL;
    private GameObject[] spEffect_HPUPHIGH;

    // ステータス
    private int[] statusType;
    private int[] statusSubjectType;
    /// <summary>
    /// The status arrays all have GameConst.PLAYERSTATUS_MAX entries, one per status slot:
    /// bStatusIcon[i] marks slot i as in use and the other arrays at i describe it. New statuses
    /// take the lowest free index, and UpdateStatusIcon moves later slots down when one expires.
    /// </summary>
    private bool[] bStatusIcon;
    private GameObject[] statusIcon;
    private int[] statusValue;
    /// <summary>
    /// Turns left; counting down to 0 frees the slot. SetAbnormalStatus stores -1 for DOKU, which
    /// decrements carry further from 0, so DOKU stays until RecoveryAbnormalStatus sets the count
    /// to 1.
    /// </summary>
    private int[] statusTurn;
    private int[] statusAttribute;
    private int[] statusInfluence;
    private int[] statusRange;
    private int[] statusEffectType;


    // 引いたカード合計ステータス
    private int totalBonusHp;
    /// <summary>
    /// totalBonusAtk and totalBonusRecov sum the AT and recovery of the real deck cards in
    /// PreDeckLot. SetHandCardParam adds totalBonusAtk to attack values and totalBonusRecov to the
    /// other skill types.
    /// </summary>
    private int totalBonusAtk;
    private int totalBonusDef;
    private int totalBonusRecov;

    /// <summary>
    /// Random 0 to 99 drawn by LotThisTurnLotNum, or the saved value on restart. SetAbnormalStatus
    /// compares it with the incoming skill's rate, so it must be drawn before enemy status skills
    /// land this turn.
    /// </summary>
    private int thisTurnLotNum;
    /// <summary>
    /// True after LotHand when all three drawn cards have cardId -1; the tutorial branches set it
    /// false without drawing.
    /// </summary>
    private bool allBlank;
    /// <summary>
    /// Per-reel markers set by SetHandCardParam when attack buffs or debuffs raised or lowered the
    /// first skill's value; UpdateskillValueLabel picks the label colour tag from them.
    /// </summary>
    private bool[] thisTurnSkillBuf = new bool[3];
    private bool[] thisTurnSkillDeBuf = new bool[3];

    /// <summary>
    /// Delay step in seconds for the bonus shutter reveals in DrawBonus: a reveal scheduled with
    /// times = n waits n * openTime, e.g. n = 2 waits 1.0 second.
    /// </summary>
    public float openTime = 0.5f;
    private GameObject attackEffect;        //プレイヤー攻撃エフェクト

    private GameObject help_windowObj;

    /// <summary>
    /// Set through SetRestart. When true, Init, LotThisTurnLotNum, LotHand and LotSPCard take their
    /// values from Share.get().save, and PlayerSave writes nothing.
    /// </summary>
    private bool reStartTurn = false;
    public float passiveValue = 0.0f;

    private bool bAbnoramlState = false;

    private GameObject rescueAtkEffect;

    // 付帯情報
    private int abnoramlStateType;
    private int abnoramlStateSubjectType;
    /// <summary>
    /// Damage swing in percent, redrawn in UpdateHandCard as (int)Random.Range(-3f, 3f). The cast
    /// truncates toward zero, so 0 covers the whole open range -1 to 1 and ±3 occurs only at the
    /// exact end points.
    /// </summary>
    private int skillValueRange;
    private GameObject fuuinEffect;
    /// <summary>
    /// Most frequent attribute 0 to 5 among the deck cards, chosen in PreDeckLot, or 0 when the top
    /// count is tied. CalcAttributeBonus and the DEF buff/debuff attribute filter compare against
    /// it.
    /// </summary>
    private int playerAttribute;    //味方の属性

    /// <summary>
    /// Set by SetAbnormalStatus for a FUUIN status and cleared in UpdateStatusIcon when that slot's
    /// turns run out; SlotSpinStop(bool) checks it before drawing the restrict_card overlay.
    /// </summary>
    public bool bFuuin;


    /*
        初期化---------------------------------------------------------------------------------
    */

    public void Init()
    {
        // The order below matters: arrays and scene lookups first, then the slot, then PreDeckLot
        // to fill deck, then myChara, because hp.Init needs both cardHpSum and myChara.GetHp().
        // GameObject.Find returns only active objects, so each effect is looked up before it is
        // deactivated here.
        deck = new QuestCard[GameConst.DECKCARD_MAX];
        /// <summary>プレイヤーのデッキ情報</summary>
        handCard_id = new int[3];
        /// <summary>スロットイン後、カード停止時に表示されているカード</summary>
        ///
        bSpCard = new bool[3];
        spCardId = new int[3];


        // This object is deactivated without being kept; reelEffect refers to REEL_EFFECT2
        // instead, and SlotSpinStart turns that one on.
        GameObject.Find(GameConst.OBJPATH.REEL_EFFECT).SetActive(false);
        reelEffect = GameObject.Find(GameConst.OBJPATH.REEL_EFFECT2);

        //コールナイトレア6以上選択時の虹色オーラ
        koukakuReelEffect = GameObject.Find(GameConst.OBJPATH.EFFECT_CAMERA + "/ui_effect_reel_koukaku");
        koukakuReelEffect.SetActive(false);

        reelEffectBlack = GameObject.Find(GameConst.OBJPATH.REEL_EFFECT_BLACK);
        reelEffectBlack.SetActive(false);

        bonusCategory = new GameObject[3];
        bonusCategoryFlag = new bool[3];
        bonusCharactor = new GameObject[3];
        bonusCharactorFlag = new bool[3];
        bonusModel = new GameObject[3];
        bonusModelFlag = new bool[3];
        bonusCard = new GameObject[3];
        bonusCardFlag = new bool[3];
        rretEffect = new GameObject[3];
        rretEffectFlag = new bool[3];

        // skill  atk
        skillValueObj = new GameObject[3];
        skillValueLabel = new UILabel[3];
        skillValue = new int[3];
        skillValueBase = new int[3];
        skillRange = new int[3];
        skillAttribute = new int[3];
        skillType = new int[3];
        skillSubjectType = new int[3];
        skillEffectType= new int[3];
        skillIcon = new GameObject[3];

        // 各ボーナス
        bonusCategory[0] = GameObject.Find(GameConst.OBJPATH.BONUS_EFFECT + "/left/shutter_control/category");
        bonusCategory[1] = GameObject.Find(GameConst.OBJPATH.BONUS_EFFECT + "/center/shutter_control/category");
        bonusCategory[2] = GameObject.Find(GameConst.OBJPATH.BONUS_EFFECT + "/right/shutter_control/category");
        bonusCharactor[0] = GameObject.Find(GameConst.OBJPATH.BONUS_EFFECT + "/left/shutter_control/chara");
        bonusCharactor[1] = GameObject.Find(GameConst.OBJPATH.BONUS_EFFECT + "/center/shutter_control/chara");
        bonusCharactor[2] = GameObject.Find(GameConst.OBJPATH.BONUS_EFFECT + "/right/shutter_control/chara");
        bonusModel[0] = GameObject.Find(GameConst.OBJPATH.BONUS_EFFECT + "/left/shutter_control/type");
        bonusModel[1] = GameObject.Find(GameConst.OBJPATH.BONUS_EFFECT + "/center/shutter_control/type");
        bonusModel[2] = GameObject.Find(GameConst.OBJPATH.BONUS_EFFECT + "/right/shutter_control/type");
        bonusCard[0] = GameObject.Find(GameConst.OBJPATH.BONUS_EFFECT + "/left/shutter_control/card");
        bonusCard[1] = GameObject.Find(GameConst.OBJPATH.BONUS_EFFECT + "/center/shutter_control/card");
        bonusCard[2] = GameObject.Find(GameConst.OBJPATH.BONUS_EFFECT + "/right/shutter_control/card");
        rretEffect[0] = GameObject.Find(GameConst.OBJPATH.RRET_EFFECT + "/left");
        rretEffect[1] = GameObject.Find(GameConst.OBJPATH.RRET_EFFECT + "/center");
        rretEffect[2] = GameObject.Find(GameConst.OBJPATH.RRET_EFFECT + "/right");

        spEffect_HPUPNORMAL = new GameObject[3];
        spEffect_HPUPNORMAL[0] = GameObject.Find(GameConst.OBJPATH.EFFECT_CAMERA + "/SPcard_hart_S/left");
        spEffect_HPUPNORMAL[1] = GameObject.Find(GameConst.OBJPATH.EFFECT_CAMERA + "/SPcard_hart_S/center");
        spEffect_HPUPNORMAL[2] = GameObject.Find(GameConst.OBJPATH.EFFECT_CAMERA + "/SPcard_hart_S/right");
        spEffect_HPUPHIGH = new GameObject[3];
        spEffect_HPUPHIGH[0] = GameObject.Find(GameConst.OBJPATH.EFFECT_CAMERA + "/SPcard_hart_L/left");
        spEffect_HPUPHIGH[1] = GameObject.Find(GameConst.OBJPATH.EFFECT_CAMERA + "/SPcard_hart_L/center");
        spEffect_HPUPHIGH[2] = GameObject.Find(GameConst.OBJPATH.EFFECT_CAMERA + "/SPcard_hart_L/right");
        spEffect_SEVEN = new GameObject[3];
        spEffect_SEVEN[0] = GameObject.Find(GameConst.OBJPATH.EFFECT_CAMERA + "/SPcard_seven/left");
        spEffect_SEVEN[1] = GameObject.Find(GameConst.OBJPATH.EFFECT_CAMERA + "/SPcard_seven/center");
        spEffect_SEVEN[2] = GameObject.Find(GameConst.OBJPATH.EFFECT_CAMERA + "/SPcard_seven/right");
        skillIcon[0] = GameObject.Find(GameConst.OBJPATH.CONSOLE_CAMERA + "/consol/srot/card_parameter/skill_icon1");
        skillIcon[1] = GameObject.Find(GameConst.OBJPATH.CONSOLE_CAMERA + "/consol/srot/card_parameter/skill_icon2");
        skillIcon[2] = GameObject.Find(GameConst.OBJPATH.CONSOLE_CAMERA + "/consol/srot/card_parameter/skill_icon3");

        //封印演出
        fuuinEffect = GameObject.Find(GameConst.OBJPATH.EFFECT2D_CAMERA + "/restrict_card");
        // restrict_card starts hidden; FuuinDraw reactivates this root before it toggles the left,
        // center and right children.
        fuuinEffect.SetActive(false);

        // The skill icons stay hidden until SetSkillIcon shows them and scales them in.
        for(int i = 0; i < 3; i++)
        {
            skillIcon[i].SetActive(false);
        }

        // Hides the three special-card effect sets; with false, the HpUp methods do not spawn
        // HealEffectBar clones.
        HpUpHighEffect(false);
        HpUpNormalEffect(false);
        SevenUpEffect(false);

        // プレイヤースロットイン開始
        slot = new QuestPlayerSlot();
        slot.Init();

        // Must run before hp.Init below, since it accumulates cardHpSum and sets playerAttribute,
        // which CalcAttributeBonus reads on the first hit.
        PreDeckLot();	// デッキ要素からランダム取り出し、引くカード（画像情報）を抽選

        // 各ボーナス
        for (int i = 0; i < 3; i++)
        {
            bonusCharactor[i].SetActive(false);
            bonusModel[i].SetActive(false);
            bonusCard[i].SetActive(false);
            rretEffect[i].SetActive(false);
        }
        bonusTextParent = new QuestAnimObject();
        bonusTextParent.Init(GameConst.OBJPATH.CONSOLE_CAMERA + "/bonus_txt");

        // One message panel per GameConst.DRAWBONUS_ID value, found by the 1-based names
        // mespanel1/Label1, mespanel2/Label2 and so on, and hidden until used.
        bonusTextLabelObj = new GameObject[GameConst.DRAWBONUS_ID.MAX];
        bonusTextLabel = new UILabel[GameConst.DRAWBONUS_ID.MAX];
        for (int i = 0; i < GameConst.DRAWBONUS_ID.MAX; i++)
        {
            bonusTextLabelObj[i] = GameObject.Find(GameConst.OBJPATH.CONSOLE_CAMERA + "/bonus_txt/mespanel" + (i + 1));
            bonusTextLabel[i] = GameObject.Find(GameConst.OBJPATH.CONSOLE_CAMERA + "/bonus_txt/mespanel" + (i + 1) + "/Label" + (i + 1)).GetComponent<UILabel>();
            bonusTextLabelObj[i].SetActive(false);
        }
        bonusTextParent.GobjSetActive(false);


        for (int i = 0; i < 3; i++)
        {
            // Labels cardpoint_1 to cardpoint_3 map to reel positions 0 to 2; the values start at
            // 0 and the labels hidden until UpdateskillValueLabel.
            skillValueObj[i] = GameObject.Find(GameConst.OBJPATH.CONSOLE_CAMERA + "/consol/srot/card_parameter/cardpoint_" + (i + 1));
            skillValueLabel[i] = skillValueObj[i].GetComponent<UILabel>();
            skillValue[i] = 0;
            skillValueObj[i].SetActive(false);
        }


        // マイキャラ戦闘準備
        myChara = gameObject.AddComponent<QuestMyChara>();
        myChara.Init();

        hp = gameObject.AddComponent<QuestProgressBar>();
        hp.Init(GameConst.OBJPATH.PLAYER_HP, cardHpSum + myChara.GetHp());
        hpLabel = GameObject.Find(GameConst.OBJPATH.PLAYER_HP + "/lifepoint").GetComponent<UILabel>();
        UpdateHpLabel();

        damageLabel = new QuestAnimObject();
        // damageLabel shows both damage and heal numbers; callers select the look with the DAMAGE
        // or HEAL trigger after SetDamageLabel writes the digits.
        damageLabel.Init(GameConst.OBJPATH.CONSOLE_CAMERA + "/pc_life_dammage");
        damageLabel.GobjSetActive(false);

        attackEffect = GameObject.Find(GameConst.OBJPATH.EFFECT_CAMERA + "/player_attack_effect");
        attackEffect.SetActive(false);
        
        ougiAddId = new int[3];

        defenceValue = 0;

        // ステータスアイコン
        statusIcon = new GameObject[GameConst.PLAYERSTATUS_MAX];
        bStatusIcon = new bool[GameConst.PLAYERSTATUS_MAX];
        statusType = new int[GameConst.PLAYERSTATUS_MAX];
        statusSubjectType = new int[GameConst.PLAYERSTATUS_MAX];
        statusValue = new int[GameConst.PLAYERSTATUS_MAX];
        statusRange = new int[GameConst.PLAYERSTATUS_MAX];
        statusTurn = new int[GameConst.PLAYERSTATUS_MAX];
        statusAttribute = new int[GameConst.PLAYERSTATUS_MAX];
        statusInfluence = new int[GameConst.PLAYERSTATUS_MAX];
        statusEffectType = new int[GameConst.PLAYERSTATUS_MAX];

        // Every status slot starts unused with NONE types and a hidden icon; restart data, if any,
        // is applied afterwards.
        for (int j = 0; j < GameConst.PLAYERSTATUS_MAX; j++)
        {
            statusIcon[j] = GameObject.Find(GameConst.OBJPATH.CONSOLE_CAMERA + "/consol/pc_status_icon/status_icon" + (j + 1));
            statusIcon[j].SetActive(false);
            bStatusIcon[j] = false;
            statusType[j] = GameConst.SKILLTYPE_ID.NONE;
            statusSubjectType[j] = GameConst.SKILLSUBJECTTYPE_ID.NONE;
        }

        // Starts a coroutine that loads the other/skillEff asset bundle; Init returns without
        // waiting for it.
        int bundleSkillNum = Share.get().resource.GetAssetBundleNum("other/skillEff");
        StartCoroutine(Share.get().resource.GetAssetBundle(bundleSkillNum));

        // リトライ時
        if (reStartTurn)
        {
            // On restart, hp, the ougi meter, the damage swing and the status arrays come from the
            // save. Icons are reshown only for slots whose saved icon number is nonzero, using the
            // number UpdateStatusIcon stored.
            hp.SetValue(Share.get().save.playerHp);
            UpdateHpLabel();

            myChara.ougi.SetMeterRestert(Share.get().save.ougiMater);
            skillValueRange = Share.get().save.playerDamageCorrection;

            bStatusIcon = Share.get().save.bStatusIcon;
            statusType = Share.get().save.statusType;
            statusSubjectType = Share.get().save.statusSubjectType;
            statusTurn = Share.get().save.statusTurn;
            statusAttribute = Share.get().save.statusAttribute;
            statusInfluence = Share.get().save.statusInfluence;
            statusValue = Share.get().save.statusValue;
            statusRange = Share.get().save.statusRange;
            statusEffectType = Share.get().save.statusEffectType;

            for (int i = 0; i < GameConst.PLAYERSTATUS_MAX; i++)
            {
                if (Share.get().save.stetusIconNum[i] != 0)
                {
                    statusIcon[i].SetActive(true);
                    // The sprite name is status plus the number padded to five digits, e.g. 3
                    // gives status00003 and 10020 gives status10020.
                    statusIcon[i].GetComponent<UISprite>().spriteName = "status" + string.Format("{0:D5}", Share.get().save.stetusIconNum[i]);
                }
            }
        }
    }

    //コウカク判定
    public bool KoukakuChance()
    {
        // True only when the three reels map to equal QuestData.PRE.CARD.ID entries and the first
        // card's rare is at least 3; comparing 0 with 1 and 1 with 2 covers all three by
        // transitivity.
        bool chance = true;

        for (int i = 0; i < 2; i++)
        {
            if (QuestData.PRE.CARD.ID[handCard_id[i]] != QuestData.PRE.CARD.ID[handCard_id[i+1]])
            {
                chance = false;
            }
        }

        if( chance == true && deck[handCard_id[0]].data[0].rare < 3)
        {
            chance = false;
        }

        return chance;
    }
    public bool IsEndCalcHp()
    {
        return hp.IsEndCalc();
    }

    public int GetSkillCount(int _tapPos)
    {
        // Count of skills on the card at the tapped reel; SetHandCardParam skips reels whose card
        // has no skill at the requested index.
        return deck[handCard_id[_tapPos]].data[0].skill.Count;
    }

    /*
            HP計算---------------------------------------------------------------------------------
        */

    /// <summary>
    /// プレイヤーのHp計算
    /// 予測回避あり。
    /// </summary>
    public void Damage(Param.Skill _enemySkill, int _skillNum)
    {
        // Damage is built in a fixed order: base value, tutorial cut, attribute multiplier,
        // defense subtraction, then the per-turn swing. Example: 1000 with attribute bonus 2.0
        // gives 2000, defense 300 leaves 1700, and swing -2 adds (int)(-34.0) for 1666.
        int value = 0;							// スキル効果後の最終ダメージ値完成まで一時預り変数

        value = _enemySkill.value;														// スキル効果値そのもの(100% or 40% or 986)

        // With a TutorialQuest component on the Controler object, damage is cut to a third and
        // capped so hp.getNum() - value is 1; e.g. 600 against 150 current becomes 200 and then
        // 149.
        if (GameObject.Find("Controler").GetComponent<TutorialQuest>())
        {
            value = value / 3;
            if (hp.getNum() - value <= 0)
            {
                value = hp.getNum() - 1;
            }
        }

        /// その属性間の相性によるダメージボーナス計算
        float attributeBonus = 1.0f;
        // A targetAttribute of 0 or below skips the attribute step and keeps the multiplier at
        // 1.0, so the integer value is left untouched.
        if (_enemySkill.targetAttribute > 0)
        {
            attributeBonus = CalcAttributeBonus(_enemySkill.targetAttribute);
            GameMain.debugRightStr += " * AttributeBonus[" + CalcAttributeBonus(_enemySkill.targetAttribute) + "]";
        }
        if (attributeBonus != 1.0f)
        {
            value = (int)(value * attributeBonus);
            GameMain.debugRightStr += "val= [" + value + "]";
        }

        // ディフェンス
        value = DefCalc(value);
        GameMain.debugRightStr += "val= [" + value + "]";

        // ダメージの上ぶれ下ぶれ
        GameMain.debugRightStr += " * 上ぶれ下ぶれ[" + skillValueRange + "]";
        // skillValueRange is a percent of the current value; 2 on 500 adds 10, and the cast
        // truncates toward zero for fractional products.
        value += (int)(value * (skillValueRange / 100f));

        // A negative total becomes 1; a total of exactly 0 is kept as 0.
        if (value < 0)
        {
            value = 1;
        }

        SetDamageLabel(value);
        GameMain.debugRightStr += "] = [" + value + "]";

        // 防御式調整後最終ダメージ値完成
        hp.SubNum(value);											// HP減少
        StartCoroutine(ColoutineUpdateHpLabel());

        // ダメージ表示
        damageLabel.GobjSetActive(true);
        damageLabel.SetTrigger("DAMAGE");

        // damageRate compares the final damage with hp.getMax(): above 0.7, above 0.4 or otherwise
        // selects one of three sounds; e.g. 300 against 1000 is 0.3 and takes the last branch.
        float damageRate = (float)value / (float)hp.getMax();
        // ダメージ音
        if (damageRate > 0.7f)
        {
            Share.get().sound.PlaySound(0, 56, 0f);
        }
        else if (damageRate > 0.4f)
        {
            Share.get().sound.PlaySound(0, 57, 0f);
        }
        else
        {
            Share.get().sound.PlaySound(0, 58, 0f);
        }

    }

    /// <summary>
    /// Defense starts at myChara.GetDef(), applies MAGNI status slots and then FIXEDVALUE ones
    /// through CalcDefBufDebuf, and is subtracted only when positive. Example: 200 with a 50 MAGNI
    /// DEF_BUF becomes 300, a 40 FIXEDVALUE DEF_DEBUF makes 260, so 1000 becomes 740. The result
    /// can be negative.
    /// </summary>
    public int DefCalc(int _value)
    {
        GameMain.debugRightStr += " - 敵 buf/debuf[ ";
        int defTotal = CalcDefBufDebuf(myChara.GetDef(), GameConst.EFFECT_TYPE.MAGNI);
        defTotal = CalcDefBufDebuf(defTotal, GameConst.EFFECT_TYPE.FIXEDVALUE);
        GameMain.debugRightStr += "] def[ " + myChara.GetDef() + "->" + defTotal + "]";
        _value = _value - (defTotal <= 0 ? 0 : defTotal);
        return _value;
    }

    /// <summary>
    ///　エレメントによるボーナスを計算する
    /// </summary>
    /// <param name="_enemyAttribute"></param>
    /// <returns></returns>
    public float CalcAttributeBonus(int _enemyAttribute)
    {
        // Returns 1.0 when either side is MU or both are equal. INN and YOU against each other
        // give 2.0, while INN or YOU against one of the remaining attributes stays 1.0 in both
        // directions. Among the rest, enemy SHIN on GI, GI on TAI and TAI on SHIN give 0.5, and
        // other unequal pairs 2.0, e.g. enemy GI on a SHIN player.
        float attributeBonus = 1.0f;

        if (_enemyAttribute != GameConst.SKILLPROPERTY_ID.MU
            && playerAttribute != GameConst.SKILLPROPERTY_ID.MU)
        {
            if(_enemyAttribute != playerAttribute)
            {
                if(_enemyAttribute == GameConst.SKILLPROPERTY_ID.INN
                    || _enemyAttribute == GameConst.SKILLPROPERTY_ID.YOU)
                {
                    if (playerAttribute == GameConst.SKILLPROPERTY_ID.INN
                        || playerAttribute == GameConst.SKILLPROPERTY_ID.YOU)
                    {
                        attributeBonus = 2.0f;
                    }
                }
                else
                {
                    if (playerAttribute == GameConst.SKILLPROPERTY_ID.INN
                        || playerAttribute == GameConst.SKILLPROPERTY_ID.YOU)
                    {
                        // 不利
                    }
                    else
                    {
                        if (_enemyAttribute == GameConst.SKILLPROPERTY_ID.SHIN && playerAttribute == GameConst.SKILLPROPERTY_ID.GI
                            || _enemyAttribute == GameConst.SKILLPROPERTY_ID.GI && playerAttribute == GameConst.SKILLPROPERTY_ID.TAI
                            || _enemyAttribute == GameConst.SKILLPROPERTY_ID.TAI && playerAttribute == GameConst.SKILLPROPERTY_ID.SHIN)
                        {
                            // 不利
                            attributeBonus = 0.5f;
                        }
                        else
                        {
                            // 有利
                            attributeBonus = 2.0f;
                        }

                    }
                }
            }
        }

        return attributeBonus;
    }

    /*
        異常状態処理
    */

    /// <summary>
    /// 異常状態処理セット
    /// </summary>
    public bool SetAbnormalStatus(Param.Skill _skill)
    {
        int skillType = _skill.skill_type;
        int subjectType = _skill.skill_subjectType;
        int turn = _skill.turn;
        // rate is divided by 100 and compared with thisTurnLotNum; e.g. rate 3000 gives 30, so
        // lots 0 to 30 succeed, 31 of 100. Integer division drops the remainder, so 3099 also
        // gives 30.
        int rate = _skill.rate / 100;
        int range = _skill.range_type;

        // もし、毒のステータスが重複している場合、かからない
        for (int i = 0; i < GameConst.PLAYERSTATUS_MAX; i++)
        {
            // A subject type already held by a used slot blocks the new status whatever its
            // skill_type, and returns false before the lot is compared.
            if (bStatusIcon[i] == true)
            {
                if (_skill.skill_subjectType == statusSubjectType[i])
                {
                    return false;    // アイコンが同じ場合返却
                }
            }
        }

        if (thisTurnLotNum <= rate)
        {
            // FUUIN, MAHI and DOKU replace the skill's own turn count with 5, 3 and -1; other
            // subject types keep _skill.turn as given.
            if (_skill.skill_subjectType == GameConst.SKILLSUBJECTTYPE_ID.FUUIN)
            {
                turn = 5;   // 幻惑は5ターン
                if(!bFuuin)
                {
                    bFuuin = true;
                }
            }
            else if (_skill.skill_subjectType == GameConst.SKILLSUBJECTTYPE_ID.MAHI)
            {
                turn = 3;   // 麻痺は3ターン
            }
            else if (_skill.skill_subjectType == GameConst.SKILLSUBJECTTYPE_ID.DOKU)
            {
                turn = -1;  // 毒は無限（追従処理）
            }

            // Stored in the lowest free slot; UpdateStatusIcon then redraws the icons without
            // counting any turns.
            for (int i = 0; i < GameConst.PLAYERSTATUS_MAX; i++)
            {
                if (bStatusIcon[i] == false)
                {
                    bStatusIcon[i] = true;
                    statusType[i] = _skill.skill_type;
                    statusSubjectType[i] = _skill.skill_subjectType;
                    statusTurn[i] = turn;
                    statusAttribute[i] = _skill.targetAttribute;
                    statusInfluence[i] = _skill.influence_place;
                    statusValue[i] = _skill.value;
                    statusRange[i] = _skill.range_type;
                    statusEffectType[i] = _skill.effect_type;
                    break;
                }
            }

            UpdateStatusIcon();
            return true;
        }
        return false;
    }

    /// <summary>
    /// 異常状態回復
    /// </summary>
    /// <param name="type">種類</param>
    /// <returns>成功: ture</returns>
    public bool RecoveryAbnormalStatus(int _type = -1)
    {
        // With the default -1, each used DOKU, MAHI or FUUIN slot is set to 1 turn; with a given
        // subject type, matching slots are set to 1. The UpdateStatusIcon call below counts
        // ADD_ABNORMALSTATUS slots down, so those at 1 reach 0 and are freed, while other
        // ADD_ABNORMALSTATUS slots also lose one turn.
        bool retFlg = false;

        for (int i = 0; i < GameConst.PLAYERSTATUS_MAX; i++)
        {
            if (bStatusIcon[i] == true)
            {
                if (_type == -1)
                {
                    if (statusSubjectType[i] == GameConst.SKILLSUBJECTTYPE_ID.DOKU
                        || statusSubjectType[i] == GameConst.SKILLSUBJECTTYPE_ID.MAHI
                        || statusSubjectType[i] == GameConst.SKILLSUBJECTTYPE_ID.FUUIN)
                    {
                        statusTurn[i] = 1;
                        retFlg = true;
                    }
                }
                else if (statusSubjectType[i] == _type)
                {
                    statusTurn[i] = 1;
                }
            }
        }

        UpdateStatusIcon(true, GameConst.SKILLTYPE_ID.ADD_ABNORMALSTATUS);
        return retFlg;
    }
    /*
        回復
    */

    /// <summary>
    /// 回復
    /// </summary>
    /// <param name="_value">回復する固定値</param>
    public void Heal(int _value, bool _spCard = false)
    {
        // Wraps a plain amount in a FIXEDVALUE skill so the main overload applies it unchanged.
        Param.Skill skill = new Param.Skill();
        skill.effect_type = GameConst.EFFECT_TYPE.FIXEDVALUE;
        skill.value = _value;
        Heal(skill, _spCard);
    }

    public void Heal(Param.Skill _skill, bool _bSpCard = false)
    {
        int value = 0;
        int effectType;

        // Special cards force FIXEDVALUE, so their value is taken as an amount even when
        // effect_type says otherwise; SpHeal relies on this.
        if (_bSpCard)
        {
            effectType = GameConst.EFFECT_TYPE.FIXEDVALUE;
        }
        else
        {
            effectType = _skill.effect_type;
        }

        if (effectType == GameConst.EFFECT_TYPE.FIXEDVALUE)
        {
            value = _skill.value;
            GameMain.debugRightStr += "[Heal] FIXEDVALUE[" + _skill.value + "]\n";
        }
        else if (effectType == GameConst.EFFECT_TYPE.MAGNI)
        {
            // MAGNI heals a percent of hp.getMax() or hp.getNum(): value 20 with a maximum of 3000
            // gives (int)(20 * 30.0) = 600. Any other influence_place leaves the heal at 0.
            if (_skill.influence_place == GameConst.INFLUENCE_TYPE.MAXHP)
            {
                value += (int)(_skill.value * (0.01f * hp.getMax()));
                GameMain.debugRightStr += "[Heal] MAGNI max[" + _skill.value + "*" + 0.01f * hp.getMax() + "]\n";
            }
            else if (_skill.influence_place == GameConst.INFLUENCE_TYPE.NOWHP)
            {
                value += (int)(_skill.value * (0.01f * hp.getNum()));
                GameMain.debugRightStr += "[Heal] MAGNI now[" + _skill.value + "*" + 0.01f * hp.getNum() + "]\n";
            }
        }

        // The label shows the amount before the GameConst.MAXVALUE cap that follows.
        SetDamageLabel(value);

        damageLabel.GobjSetActive(true);
        damageLabel.SetTrigger("HEAL");
        if (value > GameConst.MAXVALUE)
        {
            value = GameConst.MAXVALUE;
        }

        hp.AddNum(value);						// hpを回復させる

        // Spawns a heal effect clone, then ColoutineUpdateHpLabel refreshes the number each frame
        // until hp.IsEndCalc() is true.
        HealEffectBar();

        StartCoroutine(ColoutineUpdateHpLabel());
    }


    // 封印演出
    void FuuinDraw(bool _bDraw, int _pos = -1)
    {
        // The root has to be active before the children are reached through GameObject.Find, which
        // skips inactive objects. _pos -1 handles left, center and right together; 0, 1 and 2
        // handle one child; and a child is toggled only when its activeSelf differs from _bDraw.
        if (fuuinEffect.activeSelf == false)
        {
            fuuinEffect.SetActive(true);
        }

        // 全表示
        if (_pos == -1)
        {
            if (_bDraw != GameObject.Find(GameConst.OBJPATH.EFFECT2D_CAMERA + "/restrict_card").transform.Find("left").gameObject.activeSelf)
            {
                GameObject.Find(GameConst.OBJPATH.EFFECT2D_CAMERA + "/restrict_card").transform.Find("left").gameObject.SetActive(_bDraw);
            }
            if (_bDraw != GameObject.Find(GameConst.OBJPATH.EFFECT2D_CAMERA + "/restrict_card").transform.Find("center").gameObject.activeSelf)
            {
                GameObject.Find(GameConst.OBJPATH.EFFECT2D_CAMERA + "/restrict_card").transform.Find("center").gameObject.SetActive(_bDraw);
            }
            if (_bDraw != GameObject.Find(GameConst.OBJPATH.EFFECT2D_CAMERA + "/restrict_card").transform.Find("right").gameObject.activeSelf)
            {
                GameObject.Find(GameConst.OBJPATH.EFFECT2D_CAMERA + "/restrict_card").transform.Find("right").gameObject.SetActive(_bDraw);
            }
        }
        else if (_pos == 0)   // left
        {
            if (_bDraw != GameObject.Find(GameConst.OBJPATH.EFFECT2D_CAMERA + "/restrict_card").transform.Find("left").gameObject.activeSelf)
            {
                GameObject.Find(GameConst.OBJPATH.EFFECT2D_CAMERA + "/restrict_card").transform.Find("left").gameObject.SetActive(_bDraw);
            }
        }
        else if (_pos == 1) // center
        {
            if (_bDraw != GameObject.Find(GameConst.OBJPATH.EFFECT2D_CAMERA + "/restrict_card").transform.Find("center").gameObject.activeSelf)
            {
                GameObject.Find(GameConst.OBJPATH.EFFECT2D_CAMERA + "/restrict_card").transform.Find("center").gameObject.SetActive(_bDraw);
            }
        }
        else if (_pos == 2) // right
        {
            if (_bDraw != GameObject.Find(GameConst.OBJPATH.EFFECT2D_CAMERA + "/restrict_card").transform.Find("right").gameObject.activeSelf)
            {
                GameObject.Find(GameConst.OBJPATH.EFFECT2D_CAMERA + "/restrict_card").transform.Find("right").gameObject.SetActive(_bDraw);
            }
        }
    }

    /// <summary>
    /// Refreshes the HP label once per frame while hp.IsEndCalc() is false, then once more after it
    /// finishes so the final number is shown.
    /// </summary>
    IEnumerator ColoutineUpdateHpLabel()
    {
        while (!hp.IsEndCalc())
        {
            UpdateHpLabel();
            yield return null;
        }
        UpdateHpLabel();
        yield break;
    }

    public void UpdateHpLabel()
    {
        hpLabel.text = string.Empty + hp.getNum();
    }

    /// <summary>
    /// Writes _num into up to six digit sprites c1 to c6, least significant digit in c1, and hides
    /// the unused ones. Example: 1234 sets c1 to c4 to d4, d3, d2, d1 and hides c5 and c6; 0 shows
    /// d0 in c1; 1234567 shows only its lowest six digits.
    /// </summary>
    public void SetDamageLabel(int _num)
    {
        damageLabel.GobjSetActive(true);
        int num = _num;
        int digit = 6;
        GameObject damObj;
        bool flg = true;
        num = _num;
        for (int damCnt = 0; damCnt < digit; damCnt++)
        {
            damObj = damageLabel.gObj.transform.FindChild("c" + (damCnt + 1)).gameObject;
            if (flg)
            {
                damObj.GetComponent<UISprite>().spriteName = "d" + (num % 10);
                // The digits are given a transparent colour here; the DAMAGE or HEAL trigger set
                // by the caller follows.
                damObj.GetComponent<UISprite>().color = new Color(0, 0, 0, 0);
                damObj.SetActive(true);
                if (num < 10)
                {
                    flg = false;
                }
                else
                {
                    num = num / 10;
                }
            }
            else
            {
                damObj.SetActive(false);
            }
        }
    }

    public void SlotObjActive(bool _bStatus)
    {
        slot.SlotObjActive(_bStatus);
    }

    /// <summary>
    /// Every label is shown with an NGUI colour tag: green where thisTurnSkillBuf is set, red where
    /// thisTurnSkillDeBuf is set, white otherwise.
    /// </summary>
    public void UpdateskillValueLabel(int skillNum = 0)
    {
        for (int i = 0; i < 3; i++)
        {
            skillValueObj[i].SetActive(true);
            skillValueLabel[i].text = skillValue[i].ToString();
            if (thisTurnSkillBuf[i])
            {
                skillValueLabel[i].text = "[00FF00]" + skillValue[i].ToString();
            }
            else if (thisTurnSkillDeBuf[i])
            {
                skillValueLabel[i].text = "[FF0000]" + skillValue[i].ToString();
            }
            else
            {
                skillValueLabel[i].text = "[FFFFFF]" + skillValue[i].ToString();
            }
        }
    }

    /// <summary>
    /// 現在選択中のカードデータを取得
    /// </summary>
    public QuestCard.Data NowCardData(int _tapPos)
    {
        float bonus = 0;							// ボーナス値
        
        // Builds a QuestCard.Data from the card's first data entry and sets skill[0].value to the
        // computed skillValue for that reel.
        QuestCard.Data data = new QuestCard.Data(deck[handCard_id[_tapPos]].data[0]);
        data.skill[0].value = skillValue[_tapPos];			// スキル効果値

        return data;
    }

    /// <summary>
    /// These accessors read the per-reel arrays SetHandCardParam fills, so they reflect the hand
    /// from the last UpdateHandCard.
    /// </summary>
    public int SkillAttribute(int _tapPos)
    {   
        return skillAttribute[_tapPos];
    }

    public int AttackRange(int _tapPos)
    {
        return skillRange[_tapPos];
    }

    public int SkillAtk(int _tapPos)
    {
        return skillValue[_tapPos];
    }
    /*
        消滅ルーレットを描画--------------------------------------------------------------------------------------
    */
    /// <summary>
    /// ボーナスリストに値を足す
    /// </summary>
    /// <param name="_pos"></param>
    public int CalcDrawBonus(int skillValue, int _pos)
    {
        // Each match type flagged for this reel multiplies the value by its QuestData.SKILLBONUS
        // table entry, indexed by how many reels share that flag. Example: two reels share a
        // character and the entry at index 2 is 1.2, so 500 becomes 600. BonusCnt returns up to 3,
        // so each table needs four entries; the final cast truncates.
        float value = skillValue;

        GameMain.debugRightStr += " bonus[";
        if (bonusCategoryFlag[_pos] == true)
        {
            value = value * QuestData.SKILLBONUS.CATEGORY[BonusCnt(bonusCategoryFlag)];
            GameMain.debugRightStr += " categor * " + QuestData.SKILLBONUS.CATEGORY[BonusCnt(bonusCategoryFlag)];
        }
        if (bonusCharactorFlag[_pos] == true)
        {
            value = value * QuestData.SKILLBONUS.CHARACTOR[BonusCnt(bonusCharactorFlag)];
            GameMain.debugRightStr += " char * " + QuestData.SKILLBONUS.CHARACTOR[BonusCnt(bonusCharactorFlag)];
        }
        if (bonusModelFlag[_pos] == true)
        {
            value = value * QuestData.SKILLBONUS.MODEL[BonusCnt(bonusModelFlag)];
            GameMain.debugRightStr += " models * " + QuestData.SKILLBONUS.MODEL[BonusCnt(bonusModelFlag)];
        }
        if (bonusCardFlag[_pos] == true)
        {
            value = value * QuestData.SKILLBONUS.CARD[BonusCnt(bonusCardFlag)];
            GameMain.debugRightStr += " card * " + QuestData.SKILLBONUS.CARD[BonusCnt(bonusCardFlag)];
        }

        return (int)value;
    }

    /// <summary>
    /// Counts the true entries among the first three of _bonus, giving 0 to 3.
    /// </summary>
    public int BonusCnt(bool[] _bonus)
    {
        int num = 0;
        for (int i = 0; i < 3; i++)
        {
            if (_bonus[i] == true)
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// Sets the rret flag per reel, shows the shutters that match the flags, then reports one
    /// mission event per distinct match type present and schedules delayed reveal coroutines.
    /// Reveals follow the order category, machine, character, card.
    /// </summary>
    public void DrawBonus()
    {
        // catagory
        for (int i = 0; i < 3; i++)
        {
            if (bonusCategoryFlag[i] == true 
                || bonusCharactorFlag[i] == true
                || bonusModelFlag[i] == true 
                || bonusCardFlag[i] == true)
            {
                // A reel whose first skill id is 0 is skipped, so its rret flag keeps its earlier
                // value.
                if (deck[handCard_id[i]].data[0].skill[0].id == 0)
                {
                    continue;
                }
                rretEffectFlag[i] = true;
            }
            else
            {
                rretEffectFlag[i] = false;
            }
        }
        // Shutters are activated straight from the flags before the delayed reveals; DrawBonusDraw
        // later activates them again and fires their ON trigger.
        for (int i = 0; i < 3; i++)
        {
            rretEffect[i].SetActive(rretEffectFlag[i]);

            bonusCategory[i].SetActive(bonusCategoryFlag[i]);
            bonusCharactor[i].SetActive(bonusCharactorFlag[i]);
            bonusModel[i].SetActive(bonusModelFlag[i]);
            bonusCard[i].SetActive(bonusCardFlag[i]);
        }

        bool bCategoty = false;
        bool bCharactor = false;
        bool bModel = false;
        bool bCard = false;
        int bonusTotalValue = 0;
        int times = 0;
        // Each match type is counted once however many reels carry it; e.g. category on reels 0
        // and 2 with card on reels 0 and 1 gives bonusTotalValue 2 and two missionDrawBonus calls.
        for (int i = 0; i < 3; i++)
        {
            if (bonusCategoryFlag[i] == true && bCategoty == false)
            {
                bCategoty = true;
                bonusTotalValue++;
                Share.get().missionController.missionDrawBonus();
            }
            if (bonusCharactorFlag[i] == true && bCharactor == false)
            {
                bCharactor = true;
                bonusTotalValue++;
                Share.get().missionController.missionDrawBonus();
            }
            if (bonusModelFlag[i] == true && bModel == false)
            {
                bModel = true;
                bonusTotalValue++;
                Share.get().missionController.missionDrawBonus();
            }
            if (bonusCardFlag[i] == true && bCard == false)
            {
                bCard = true;
                bonusTotalValue++;
                Share.get().missionController.missionDrawBonus();
            }
        }

        // Each pass handles the first pending type in the order category, machine, character,
        // card, starts its shutter coroutines after times * openTime and plays a sound whose
        // arguments are offset by times.
        for (int i = 0; i < bonusTotalValue; i++)
        {
            if (bCategoty == true)
            {
                bCategoty = false;
                for (int j = 0; j < 3; j++)
                {
                    if (bonusCategoryFlag[j] == true)
                    {
                        StartCoroutine(DrawBonusDraw(bonusCategory[j], (times * openTime)));
                        Share.get().sound.PlaySound(0 + times, 45 + times, times * openTime);
                    }
                }
                for (int j = 0; j < 3; j++)
                {
                    if (bonusCategoryFlag[j] == true)
                    {
                        times++;
                        break;
                    }
                }




            }
            else if (bModel == true)
            {
                bModel = false;
                for (int j = 0; j < 3; j++)
                {
                    if (bonusModelFlag[j] == true)
                    {
                        StartCoroutine(DrawBonusDraw(bonusModel[j], (times * openTime)));
                        Share.get().sound.PlaySound(0 + times, 45 + times, times * openTime);
                    }
                }
                for (int j = 0; j < 3; j++)
                {
                    if (bonusCategoryFlag[j] == true)
                    {
                        times++;
                        break;
                    }
                }
            }
            else if (bCharactor == true)
            {
                bCharactor = false;
                for (int j = 0; j < 3; j++)
                {
                    if (bonusCharactorFlag[j] == true)
                    {
                        StartCoroutine(DrawBonusDraw(bonusCharactor[j], (times * openTime)));
                        Share.get().sound.PlaySound(0 + times, 45 + times, times * openTime);
                    }
                }
                for (int j = 0; j < 3; j++)
                {
                    if (bonusCategoryFlag[j] == true)
                    {
                        times++;
                        break;
                    }
                }
            }
            else if (bCard == true)
            {
                bCard = false;
                for (int j = 0; j < 3; j++)
                {
                    if (bonusCardFlag[j] == true)
                    {
                        StartCoroutine(DrawBonusDraw(bonusCard[j], (times * openTime)));
                        Share.get().sound.PlaySound(0 + times, 45 + times, times * openTime);
                    }
                }
                for (int j = 0; j < 3; j++)
                {
                    if (bonusCategoryFlag[j] == true)
                    {
                        times++;
                        break;
                    }
                }
            }
        }

        // The message panels end hidden after the reveals are scheduled.
        for (int i = 0; i < GameConst.DRAWBONUS_ID.MAX; i++)
        {
            bonusTextLabelObj[i].SetActive(false);
        }
    }
    /// <summary>
    /// Waits the given seconds, activates the object and fires the ON trigger of its Animator; the
    /// object must carry an Animator.
    /// </summary>
    private IEnumerator DrawBonusDraw(GameObject obj, float wait)
    {
        yield return new WaitForSeconds(wait);
        obj.SetActive(true);

        Animator anim = obj.GetComponent<Animator>();
        anim.SetTrigger("ON");
        yield break;
    }


    /// <summary>
    /// Collects the named field of the three hand cards and marks reels sharing a value with
    /// another reel; CATEGORY also matches through category groups, and an unknown _str leaves all
    /// three false.
    /// </summary>
    public bool[] CheckBonus(string _str)
    {
        bool[] bCheck = new bool[3];
        for (int i = 0; i < 3; i++)
        {
            bCheck[i] = false;
        }
        
        if (_str == "CATEGORY")
        {
            int[] categoryId = new int[3] { deck[handCard_id[0]].data[0].category, deck[handCard_id[1]].data[0].category, deck[handCard_id[2]].data[0].category };
            bCheck = LineCheckCategory(categoryId);
        }
        else if (_str == "CHARACTOR")
        {
            int[] charactorId = new int[3] { deck[handCard_id[0]].data[0].charactor, deck[handCard_id[1]].data[0].charactor, deck[handCard_id[2]].data[0].charactor };
            bCheck = LineCheck(charactorId);
        }
        else if (_str == "MODEL")
        {
            int[] models = new int[3] { deck[handCard_id[0]].data[0].machine, deck[handCard_id[1]].data[0].machine, deck[handCard_id[2]].data[0].machine };
            bCheck = LineCheck(models);
        }
        else if (_str == "CARD")
        {
            int[] cardId = new int[3] { deck[handCard_id[0]].data[0].cardId, deck[handCard_id[1]].data[0].cardId, deck[handCard_id[2]].data[0].cardId };
            bCheck = LineCheck(cardId);
        }
        // Blank reels are cleared afterwards, since their shared -1 values would otherwise match
        // each other.
        for (int i = 0; i < 3; i++)
        {
            if (deck[handCard_id[i]].data[0].cardId == -1)
            {
                bCheck[i] = false;
            }
        }
        return bCheck;
    }
    /// <summary>
    /// 数値の一致判定
    /// </summary>
    private bool[] LineCheck(int[] val)
    {
        // Marks both members of each equal pair; e.g. 5, 7, 5 gives true, false, true and 4, 4, 4
        // gives all three true.
        bool[] bCheck = new bool[3];
        if (val[0] == val[1])
        {
            bCheck[0] = true;
            bCheck[1] = true;
        }
        if (val[1] == val[2])
        {
            bCheck[1] = true;
            bCheck[2] = true;
        }
        if (val[0] == val[2])
        {
            bCheck[0] = true;
            bCheck[2] = true;
        }
        return bCheck;
    }

    /// <summary>
    /// Adds group matches to the exact ones: two reels also match when a chategory_id in one's
    /// group list equals one in the other's. Reel 0 is compared with 1 and 2 only while still
    /// unflagged, and 1 with 2 only while one of them is unflagged.
    /// </summary>
    private bool[] LineCheckCategory(int[] val)
    {
        bool[] bCheck = LineCheck(val);

        // A null group list is treated as having no groups, so that reel can then match only
        // exactly.
        CATEGORY_GROUP[] groupId_0 = Share.get().dataTableManager.GetCategoryGroups(val[0]);
        CATEGORY_GROUP[] groupId_1 = Share.get().dataTableManager.GetCategoryGroups(val[1]);
        CATEGORY_GROUP[] groupId_2 = Share.get().dataTableManager.GetCategoryGroups(val[2]);

        if(groupId_0 != null && bCheck[0] == false)
        {
            for (int i = 0; i < groupId_0.Length; i++)
            {
                if(groupId_1 != null)
                {
                    for(int j = 0; j < groupId_1.Length; j++)
                    {
                        if (groupId_0[i].chategory_id == groupId_1[j].chategory_id)
                        {
                            bCheck[0] = true;
                            bCheck[1] = true;
                            break;
                        }
                    }
                }

                if (groupId_2 != null)
                {
                    for (int j = 0; j < groupId_2.Length; j++)
                    {
                        if (groupId_0[i].chategory_id == groupId_2[j].chategory_id)
                        {
                            bCheck[0] = true;
                            bCheck[2] = true;
                            break;
                        }
                    }
                }
            }
        }

        if (bCheck[1] == false || bCheck[2] == false)
        {
            if (groupId_1 != null)
            {
                for (int i = 0; i < groupId_1.Length; i++)
                {

                    if (groupId_2 != null)
                    {
                        for (int j = 0; j < groupId_2.Length; j++)
                        {
                            if (groupId_1[i].chategory_id == groupId_2[j].chategory_id)
                            {
                                bCheck[1] = true;
                                bCheck[2] = true;
                                break;
                            }
                        }
                    }
                }
            }
        }

        


        return bCheck;
    }

    /// <summary>
    /// Hides the damage label, turns the slot objects off and on again, and shows the spinning reel
    /// effect with the black overlay hidden.
    /// </summary>
    public void SlotSpinStart()
    {
        damageLabel.GobjSetActive(false);
        SlotObjActive(false);
        SlotObjActive(true);
        reelEffect.SetActive(true);
        reelEffectBlack.SetActive(false);
    }

    /// <summary>
    /// Stops the reels, shows the special-card marker where bSpCard is set, then reveals bonuses
    /// and refreshes the value labels; UpdateHandCard must already have set the hand and flags.
    /// </summary>
    public void SlotSpinStop()
    {
        slot.SlotStop();

        for (int i = 0; i < 3; i++)
        {
            if (bSpCard[i] == true)
            {
                slot.SpCardDraw(i, true);
            }
            else
            {
                slot.SpCardDraw(i, false);
            }
        }
        DrawBonus();
        UpdateskillValueLabel();
    }

    /// <summary>
    /// The fever variant passes the special-card arrays to the slot and skips DrawBonus while
    /// _bFever is true. When bFuuin is set, reels holding a special card above ZOKUSEI also get the
    /// restrict_card overlay.
    /// </summary>
    public void SlotSpinStop(bool _bFever)
    {
        slot.SlotStop(_bFever, bSpCard, spCardId);

        for (int i = 0; i < 3; i++)
        {
            if (bSpCard[i] == true)
            {
                slot.SpCardDraw(i, true);
                if(bFuuin && CheckSpCardZokusei(i))     // 演出
                {
                    FuuinDraw(true, i);
                }
            }
            else
            {
                slot.SpCardDraw(i, false);
            }
        }

        if (_bFever == false)
        {
            DrawBonus();
        }
        UpdateskillValueLabel();
    }

    public void SlotDraw(bool _bStatus)
    {
        slot.SlotDraw(_bStatus);
        DrawBonusActive(_bStatus);
    }

    /// <summary>
    /// Besides the alpha variant of SlotDraw, this recomputes the rret flags as DrawBonus does,
    /// overriding the blanket setting DrawBonusActive just made.
    /// </summary>
    public void SlotDraw(bool _bStatus, float _alpha)
    {
        slot.SlotDraw(_bStatus, _alpha);
        DrawBonusActive(_bStatus);

        for (int i = 0; i < 3; i++)
        {
            if (bonusCategoryFlag[i] == true || bonusCharactorFlag[i] == true
                || bonusModelFlag[i] == true || bonusCardFlag[i] == true)
            {
                if (deck[handCard_id[i]].data[0].skill[0].id == 0)
                {
                    continue;
                }
                rretEffectFlag[i] = true;
            }
            else
            {
                rretEffectFlag[i] = false;
            }
            rretEffect[i].SetActive(rretEffectFlag[i]);
        }
    }

    /// <summary>
    /// Draws 0 to 99 for this turn; on restart the saved number replaces it, so SetAbnormalStatus
    /// compares against the value recorded before.
    /// </summary>
    public void LotThisTurnLotNum()
    {
        thisTurnLotNum = Random.Range(0, 100);

        // リスタート時
        if (reStartTurn)
        {
            thisTurnLotNum = Share.get().save.thisTurnLotNum;
        }
    }

    /// <summary>
    /// Toggles the character, machine and card shutters and the rret effects together; category
    /// shutters are left as they are.
    /// </summary>
    public void DrawBonusActive(bool _bStatus)
    {
        for (int i = 0; i < 3; i++)
        {
            bonusCharactor[i].SetActive(_bStatus);
            bonusModel[i].SetActive(_bStatus);
            bonusCard[i].SetActive(_bStatus);
            rretEffect[i].SetActive(_bStatus);
        }
    }



    



    /// <summary>
    /// Showing the labels also resets their alpha to 1, undoing a fade set through the float
    /// overload.
    /// </summary>
    public void SkillValueDraw(bool _bStatus)
    {
        for (int i = 0; i < 3; i++)
        {
            skillValueObj[i].SetActive(_bStatus);
            if (_bStatus == true)
            {
                skillValueLabel[i].alpha = 1;
            }
        }
    }

    public void SkillValueDraw( float _alpha)
    {
        for (int i = 0; i < 3; i++)
        {
            skillValueLabel[i].alpha = _alpha;
        }
    }

    /// <summary>
    /// buf/debufをステータスに１つセットする
    /// </summary>
    public bool SetBufDeBufChangeValueStatus(Param.Skill _skill, int _skillNum)
    {
        int tap = QuestManager.tapCardPos;
        bool bReWrite = false;
        bool ret = true;
        int type = _skill.skill_type;
        int subjectType = _skill.skill_subjectType;
        bool rewriteflag = false;   // 上書きフラグ
        int rewritePos = -1;        // 上書き場所

        // DEF buffs and debuffs aimed at one attribute apply only when it equals playerAttribute,
        // while ALL passes; this is the method's single false return.
        if (type == GameConst.SKILLTYPE_ID.DEF_BUF || type == GameConst.SKILLTYPE_ID.DEF_DEBUF)
        {
            if (_skill.targetAttribute != GameConst.SKILLPROPERTY_ID.ALL)
            {
                if(playerAttribute != _skill.targetAttribute)  // 自属性と防御デバフが違う場合
                {
                    return false;   // 何もせず終了
                }
            }
        }

        // 上書き検証（攻撃役割）
        if (type == GameConst.SKILLTYPE_ID.ATK_BUF || type == GameConst.SKILLTYPE_ID.ATK_DEBUF)
        {
            // A new attack buff or debuff overwrites the highest-index used slot holding either
            // kind, so a buff can replace a debuff; without one, the lowest free slot is used
            // below.
            for (int i = 0; i < GameConst.PLAYERSTATUS_MAX; i++)
            {
                if (bStatusIcon[i] == true)
                {
                    if (statusType[i] == GameConst.SKILLTYPE_ID.ATK_BUF || statusType[i] == GameConst.SKILLTYPE_ID.ATK_DEBUF)
                    {
                        rewritePos = i;
                        rewriteflag = true;
                    }
                }
            }
        }
        // 上書き検証（防御役割）
        if (type == GameConst.SKILLTYPE_ID.DEF_BUF || type == GameConst.SKILLTYPE_ID.DEF_DEBUF)
        {
            for (int i = 0; i < GameConst.PLAYERSTATUS_MAX; i++)
            {
                if (bStatusIcon[i] == true)
                {
                    if (statusType[i] == GameConst.SKILLTYPE_ID.DEF_BUF || statusType[i] == GameConst.SKILLTYPE_ID.DEF_DEBUF)
                    {
                        rewritePos = i;
                        rewriteflag = true;
                    }
                }
            }
        }
        

        if (rewriteflag == true)   // 上書きが必要
        {

            statusType[rewritePos] = type;
            statusSubjectType[rewritePos] = subjectType;
            statusValue[rewritePos] = _skill.value;
            // The count is stored as turn + 1; e.g. a 3-turn buff is stored as 4 and is freed by
            // the fourth StatusMain decrement.
            statusTurn[rewritePos] = _skill.turn + 1;
            statusAttribute[rewritePos] = _skill.targetAttribute;
            statusInfluence[rewritePos] = _skill.influence_place;
            statusRange[rewritePos] = _skill.range_type;
            statusEffectType[rewritePos] = _skill.effect_type;

            GameMain.debugRightStr += "ReWrite SetBufDeBuf[" + statusValue[rewritePos] + "] turn [ " + _skill.turn + " ] Attribute[" + _skill.targetAttribute + "] skillType[" + type + "]\n";

            rewriteflag = false;
        }
        else                        // 基本置き場から
        {
            for (int i = 0; i < GameConst.PLAYERSTATUS_MAX; i++)
            {
                if (bStatusIcon[i] == false)
                {
                    bStatusIcon[i] = true;
                    statusType[i] = type;
                    statusSubjectType[i] = subjectType;
                    statusValue[i] = _skill.value;
                    statusTurn[i] = _skill.turn + 1;
                    statusAttribute[i] = _skill.targetAttribute;
                    statusInfluence[i] = _skill.influence_place;
                    statusEffectType[i] = _skill.effect_type;
                    statusRange[i] = _skill.range_type;
                    GameMain.debugRightStr += "SetBufDeBuf[" + statusValue[i] + "] turn [ " + _skill.turn + " ] Attribute[" + _skill.targetAttribute + "] skillType[" + type + "]\n";
                    break;
                }
            }
        }

        UpdateStatusIcon();
        return true;
    }

    /// <summary>
    /// Decrements the turn of every used slot; with _subjectType DOKU, each used slot also deals 5%
    /// of hp.getMax(), e.g. 150 of 3000. Slots reaching 0 are freed without compaction, and the
    /// UpdateStatusIcon call then hides their icons. Returns whether any slot was in use.
    /// </summary>
    public bool StatusMain(int _pos = -1, int _subjectType = -1)
    {
        bool isActive = false;

        for(int i = 0; i < GameConst.PLAYERSTATUS_MAX; i++)
        {
            if (bStatusIcon[i] == true)
            {
                isActive = true;
                statusTurn[i] --;
                if (_subjectType == GameConst.SKILLSUBJECTTYPE_ID.DOKU)
                {
                    int val = (int)(hp.getMax() * 0.05f);
                    SetDamageLabel(val);
                    damageLabel.SetTrigger("DAMAGE");
                    hp.SubNum(val);
                }
                else if (_subjectType == GameConst.SKILLSUBJECTTYPE_ID.MAHI)
                {

                }
            }
            if (statusTurn[i] == 0)
            {
                bStatusIcon[i] = false;
            }
        }

        UpdateStatusIcon();
        return isActive;
    }

    /// <summary>
    /// With _bCalcTurn false it only redraws used slots, saving each sprite number to
    /// stetusIconNum, and hides unused visible icons. With _bCalcTurn true it counts down slots of
    /// _type, and of _subjectType when nonzero, frees and compacts expired ones, applies DOKU
    /// damage to the survivors and redraws no used slot. Returns whether a slot matched.
    /// </summary>
    public bool UpdateStatusIcon(bool _bCalcTurn = false, int _type = 0, int _subjectType = 0)
    {
        bool bRet = false;

        int spriteNum = 0;
        int attributeNum = 0;
        bool bFuuin = false;
        if (this.bFuuin) bFuuin = true;

        for(int i = 0; i < GameConst.PLAYERSTATUS_MAX; i++)
        {
            // ターン計算
            if (bStatusIcon[i] && _bCalcTurn != false)
            {
                if (statusType[i] == _type && (_subjectType == 0 || statusSubjectType[i] == _subjectType))
                {
                    bRet = true;
                    // With _subjectType 0, DOKU slots are counted down as well; with a specific
                    // subject type, a DOKU slot skips the decrement and keeps its count.
                    if (_subjectType == 0 || statusSubjectType[i] != GameConst.SKILLSUBJECTTYPE_ID.DOKU)
                    {
                        statusTurn[i]--;
                        if (statusTurn[i] == 0)
                        {
                            bStatusIcon[i] = false;
                            statusType[i] = -1;
                            // Expiry of a FUUIN slot clears the bFuuin field, ending the overlay
                            // check in SlotSpinStop(bool).
                            if(statusSubjectType[i] == GameConst.SKILLSUBJECTTYPE_ID.FUUIN)
                            {
                                this.bFuuin = false;
                            }
                            statusSubjectType[i] = -1;

                            // When a slot expires, later active slots shift down to fill the gap.
                            // The same index is then checked again, so the shifted slots are
                            // still processed this call.
                            for (int j = 1; j < GameConst.PLAYERSTATUS_MAX; j++)
                            {
                                if (bStatusIcon[j] == true)
                                {
                                    if (bStatusIcon[j - 1] == false)
                                    {
                                        statusIcon[j - 1].GetComponent<UISprite>().spriteName = statusIcon[j].GetComponent<UISprite>().spriteName;
                                        Share.get().save.stetusIconNum[j - 1] = spriteNum + statusAttribute[j];
                                        bStatusIcon[j - 1] = true;
                                        statusType[j - 1] = statusType[j];
                                        statusSubjectType[j - 1] = statusSubjectType[j];
                                        statusValue[j - 1] = statusValue[j];
                                        statusRange[j - 1] = statusRange[j];
                                        statusTurn[j - 1] = statusTurn[j];
                                        statusAttribute[j - 1] = statusAttribute[j];
                                        statusInfluence[j - 1] = statusInfluence[j];
                                        statusEffectType[j - 1] = statusEffectType[j];
                                        bStatusIcon[j] = false;
                                        statusType[j] = -1;
                                        statusIcon[j - 1].SetActive(true);
                                        statusIcon[j].SetActive(false);
                                    }
                                }
                            }
                            // The slot now at this index is processed on the next pass.
                            i--;
                            continue;
                        }
                    }

                    // DOKU damage is 5% of hp.getMax() truncated, e.g. 2999 gives 149, and it also
                    // fires the console DAMAGE animation.
                    if (statusSubjectType[i] == GameConst.SKILLSUBJECTTYPE_ID.DOKU)
                    {
                        int val = (int)(hp.getMax() * 0.05f);
                        GameMain.debugRightStr += " player poison[" + val + "]\n";
                        SetDamageLabel(val);
                        damageLabel.SetTrigger("DAMAGE");
                        hp.SubNum(val);
                        GameObject.Find(GameConst.OBJPATH.CONSOLE_CAMERA + "/consol").GetComponent<Animator>().SetTrigger("DAMAGE");
                    }
                    else if (_subjectType == GameConst.SKILLSUBJECTTYPE_ID.MAHI)
                    {

                    }
                    else if(_subjectType == GameConst.SKILLSUBJECTTYPE_ID.FUUIN)
                    {

                    }
                }
            }
            else if (bStatusIcon[i] == true)
            {
                statusIcon[i].SetActive(true);

                // 属性
                if (statusType[i] == GameConst.SKILLTYPE_ID.ATK_BUF 
                    || statusType[i] == GameConst.SKILLTYPE_ID.ATK_DEBUF 
                    || statusType[i] == GameConst.SKILLTYPE_ID.DEF_BUF 
                    || statusType[i] == GameConst.SKILLTYPE_ID.DEF_DEBUF)
                {
                    // For the four ATK/DEF buff and debuff types the attribute constant is added
                    // to the base sprite number, e.g. base 10000 plus an attribute value of 2
                    // gives status10002.
                    if (statusAttribute[i] == GameConst.SKILLPROPERTY_ID.SHIN)
                    {
                        attributeNum = GameConst.SKILLPROPERTY_ID.SHIN;
                    }
                    else if (statusAttribute[i] == GameConst.SKILLPROPERTY_ID.GI)
                    {
                        attributeNum = GameConst.SKILLPROPERTY_ID.GI;
                    }
                    else if (statusAttribute[i] == GameConst.SKILLPROPERTY_ID.TAI)
                    {
                        attributeNum = GameConst.SKILLPROPERTY_ID.TAI;
                    }
                    else if (statusAttribute[i] == GameConst.SKILLPROPERTY_ID.INN)
                    {
                        attributeNum = GameConst.SKILLPROPERTY_ID.INN;
                    }
                    else if (statusAttribute[i] == GameConst.SKILLPROPERTY_ID.YOU)
                    {
                        attributeNum = GameConst.SKILLPROPERTY_ID.YOU;
                    }
                }
                else
                {
                    // それ以外にステータスが増えた際はここに書く
                    attributeNum = 0;
                }

                // ADD_ABNORMALSTATUS slots take small numbers chosen by subject type, while buff
                // and debuff subject types take bases spaced by ten starting at 10000.
                if (statusType[i] == GameConst.SKILLTYPE_ID.ADD_ABNORMALSTATUS)
                {
                    if (statusSubjectType[i] == GameConst.SKILLSUBJECTTYPE_ID.MAHI)
                    {
                        spriteNum = 2;
                    }
                    else if (statusSubjectType[i] == GameConst.SKILLSUBJECTTYPE_ID.DOKU)
                    {
                        spriteNum = 1;
                    }
                    else if (statusSubjectType[i] == GameConst.SKILLSUBJECTTYPE_ID.FUUIN)
                    {
                        spriteNum = 3;
                    }
                }
                else if (statusSubjectType[i] == GameConst.SKILLSUBJECTTYPE_ID.ATK_BUF)
                {
                    spriteNum = 10000;
                }
                else if (statusSubjectType[i] == GameConst.SKILLSUBJECTTYPE_ID.ATK_DEBUF)
                {
                    spriteNum = 10010;
                }
                else if (statusSubjectType[i] == GameConst.SKILLSUBJECTTYPE_ID.DEF_BUF)
                {
                    spriteNum = 10020;
                }
                else if (statusSubjectType[i] == GameConst.SKILLSUBJECTTYPE_ID.DEF_DEBUF)
                {
                    spriteNum = 10030;
                }
                
                statusIcon[i].GetComponent<UISprite>().spriteName = "status" + string.Format("{0:D5}", (spriteNum + attributeNum));
                // The saved number lets Init rebuild the sprite on restart without recomputing it.
                Share.get().save.stetusIconNum[i] = spriteNum + attributeNum;
            }
            else if (bStatusIcon[i] == false && statusIcon[i].activeSelf == true)
            {
                Share.get().save.stetusIconNum[i] = 0;
                statusIcon[i].SetActive(false);
            }
        }

        return bRet;
    }

    /// <summary>
    /// A card skill effect_type_id of 0 shows the scene's shared attack effect; other ids clone a
    /// loaded skill effect and play its sound.
    /// </summary>
    public void AttackEffect(int _pos, bool voiceOn)
    {
        int effectId = SkillUtility.GetCardSkilData(deck[handCard_id[_pos]].data[0].cardId, 0).effect_type_id;

        if (effectId == 0)
        {
            attackEffect.SetActive(true);
        }
        else
        {
            LoadAttackEffct(effectId);
            PlaySkillSe(effectId, voiceOn);
        }
    }

    public void AttackOugiEffect(int _pos)
    {
        int skillId = myChara.GetSkillEffectId(_pos);
        LoadAttackEffct(skillId);
        PlaySkillOugiSe(skillId);
    }

    /// <summary>
    /// entry 1 loads effect id 64, entry 2 loads 65, and so on.
    /// </summary>
    public void AttackRescueAtkEffect(int entry)
    {
        LoadAttackEffct(64 + entry - 1);
    }

    /// <summary>
    /// Clones the loaded effect under the effect camera and adds a DestroyObject component to the
    /// clone through DpUtility.AddComponentOnce.
    /// </summary>
    private void LoadAttackEffct(int skillId)
    {
        GameObject effectCamera;
        GameObject useEffect = null;
        effectCamera = GameObject.Find(GameConst.OBJPATH.EFFECT_CAMERA);

        useEffect = SkillUtility.LoadSkillEff(skillId);

        DpUtility.AddComponentOnce<DestroyObject>(
         DpUtility.Clone(
            useEffect,
            effectCamera.transform,
            true));
    }

    public void AttackEffect()
    {
        attackEffect.SetActive(true);
    }

    public void ResetEffect()
    {

    }

    public void UseSkill()
    {
        DrawBonusActive(false);
        SkillValueDraw(false);
        slot.UseSkill();
    }

    public void ReelEffectBlack(bool _active)
    {
        reelEffectBlack.SetActive(_active);
    }

    public void SetCardCollider(bool _flag)
    {
        slot.SetCardCollider(_flag);
    }

    /// <summary>
    /// Per-turn order matters: values are cleared, special cards are lotted, the hand is drawn,
    /// match flags are built from the new hand, and only then SetHandCardParam runs, since
    /// CalcDrawBonus reads those flags. The damage swing for Damage is redrawn last.
    /// </summary>
    public void UpdateHandCard()
    {
        for (int i = 0; i < skillValue.Length; i++)
        {
            skillValue[i] = 0;
        }
        LotSPCard();
        LotHand();
        bonusCategoryFlag = CheckBonus("CATEGORY");
        bonusCharactorFlag = CheckBonus("CHARACTOR");
        bonusModelFlag = CheckBonus("MODEL");
        bonusCardFlag = CheckBonus("CARD");
        SetHandCardParam();

        // ダメージ幅
        skillValueRange = (int)Random.Range(-3.0f, 3.0f);
    }

    /// <summary>
    /// The fever variant runs the same sequence without LotSPCard, so the special-card state from
    /// LotSPCard(bool) is kept.
    /// </summary>
    public void UpdateHandCard(bool _bFever)
    {
        for (int i = 0; i < skillValue.Length; i++)
        {
            skillValue[i] = 0;
        }
        LotHand();
        bonusCategoryFlag = CheckBonus("CATEGORY");
        bonusCharactorFlag = CheckBonus("CHARACTOR");
        bonusModelFlag = CheckBonus("MODEL");
        bonusCardFlag = CheckBonus("CARD");
        SetHandCardParam();

        // ダメージ幅
        skillValueRange = (int)Random.Range(-3.0f, 3.0f);
    }

    /// <summary>
    /// For each non-blank reel with a skill at _skillNum: base value, times CalcPsv, match bonuses,
    /// then for ATTACK the buffs/debuffs plus myChara.GetAtk() + totalBonusAtk, or for other types
    /// myChara.GetRecov() + totalBonusRecov, capped at GameConst.MAXVALUE. Example: 100 times 1.2
    /// is 120, a 1.5 match gives 180, a +20 buff 200, plus 50 and 30 gives 280.
    /// </summary>
    public void SetHandCardParam(int _skillNum = 0)
    {
        int atkFormer = 0;      //バフデバフ前の攻撃力
        int val = 0;

        for (int i = 0, j = 3; i < j; i++)
        {
            // Buff markers are reset only for the first skill; later skill indexes keep what the
            // first pass set.
            if (_skillNum == 0)
            {
                // スキルの威力ボーナス
                thisTurnSkillBuf[i] = false;
                thisTurnSkillDeBuf[i] = false;
            }

            // Blank reels keep skillValue 0 from UpdateHandCard and the previous hand's skill
            // arrays.
            if (deck[handCard_id[i]].data[0].skill[0].id == 0)   // ブランク
            {
                continue;
            }

            if (_skillNum >= deck[handCard_id[i]].data[0].skill.Count)  // 効果が無いスキル2でも飛ばす
            {
                continue;
            }

            GameMain.debugRightStr += "--------- lavelpos[" + i + ", ID:" + deck[handCard_id[i]].data[0].cardId + "]";

            // 基本ステータス情報更新
            skillRange[i] = deck[handCard_id[i]].data[0].skill[_skillNum].range_type;
            skillAttribute[i] = deck[handCard_id[i]].data[0].attribute;
            skillType[i] = deck[handCard_id[i]].data[0].skill[_skillNum].skill_type;
            skillSubjectType[i] = deck[handCard_id[i]].data[0].skill[_skillNum].skill_subjectType;
            skillEffectType[i] = SkillUtility.GetSkill(deck[handCard_id[i]].data[0].skill[_skillNum].id, 0).effect_type;
            val = deck[handCard_id[i]].data[0].skill[_skillNum].value; //  威力の基礎

            string debugStr = GameMain.debugRightStr;
            GameMain.debugRightStr = debugStr + "skillNum" + _skillNum + " base[" + val + "]";

            debugStr = GameMain.debugRightStr;
            GameMain.debugRightStr = debugStr +"* Psv[" + CalcPsv(i) + "]";
            // CalcPsv reads skillType, skillRange and skillAttribute for this reel, so those must
            // be assigned above before it runs.
            val = (int)(CalcPsv(i) * val);                                                                         // パッシブ補正

            val = CalcDrawBonus(val, i);                                                                        //描画ユニット数補正               

            if (skillType[i] == GameConst.SKILLTYPE_ID.ATTACK)
            {
                GameMain.debugRightStr += "] buf/debuf[";
                atkFormer = val;
                val = CalcAtkBufDebuf(i, val, GameConst.EFFECT_TYPE.MAGNI);
                val = CalcAtkBufDebuf(i, val, GameConst.EFFECT_TYPE.FIXEDVALUE);

                debugStr = GameMain.debugRightStr;
                GameMain.debugRightStr = debugStr + "+ mycharATK[" + myChara.GetAtk() + "]+ CARD TOTAL ATK[" + totalBonusAtk;
                // The marker compares against the value before buffs and debuffs, e.g. 180 raised
                // to 200 sets thisTurnSkillBuf; the flat chara addition comes after, so it never
                // sets a marker.
                if (_skillNum == 0 && skillType[i] == GameConst.SKILLTYPE_ID.ATTACK)
                {
                    if (val > atkFormer)
                    {
                        thisTurnSkillBuf[i] = true;
                    }
                    else if (val < atkFormer)
                    {
                        thisTurnSkillDeBuf[i] = true;
                    }
                }
                val += myChara.GetAtk() + totalBonusAtk;													// マイキャラスキル固定値加算                
            }
            else
            {
                // 回復力情報
                debugStr = GameMain.debugRightStr;
                GameMain.debugRightStr = debugStr + "] myChara.GetRecov[" + myChara.GetRecov() + "] cards[" + totalBonusRecov + "]";
                val += myChara.GetRecov() + totalBonusRecov;
            }

            // 威力値代入
            if (val > GameConst.MAXVALUE)
            {
                val = GameConst.MAXVALUE;
            }

            skillValue[i] = val;

            debugStr = GameMain.debugRightStr;
            GameMain.debugRightStr = debugStr + "] = " + skillValue[i] + "\n";
        }
    }

    /// <summary>
    /// The flat amount SetHandCardParam adds to attack values, without the buffs or match bonuses.
    /// </summary>
    public int CalcMyCharaBonus()
    {
        int val = 0;
        val = myChara.GetAtk() + totalBonusAtk;
        return val;
    }

    /// <summary>
    /// Starts at 1.0 and adds base_value / 100 for each myChara passive whose target skill matches
    /// this reel, e.g. matches of 10 and 15 give 1.25. For ADDTURN, REMOVE_ABNORMALSTATUS or
    /// MYCHARA-range skills the check breaks on the first passive, so they get 1.0.
    /// </summary>
    private float CalcPsv(int _pos)
    {
        float val = 1.0f;
        for (int i = 0; i < myChara.GetPsvSkill().Count; i++)
        {
            bool appry = false;
            // Each passive is looked up by its skill_id and level, and its target_id gives the
            // SKILL whose subject_type picks the matching rule below.
            MYCHAR_PASSIVE myCharPassive = Share.get().dataTableManager.GetMycharPassive(
                myChara.GetPsvSkill(i).skill_id,
                myChara.GetPsvSkill(i).level);

            SKILL skill = SkillUtility.GetSkill(myCharPassive.target_id, 0);

            if (skillType[_pos] == GameConst.SKILLTYPE_ID.ADDTURN || skillType[_pos] == GameConst.SKILLTYPE_ID.REMOVE_ABNORMALSTATUS)    // ターン数スキルは影響を受けない
            {
                break;
            }

            if (skillRange[_pos] == GameConst.RANGE_TYPE.MYCHARA)                // 範囲カードは影響を受けない
            {
                break;
            }

            if (skill.subject_type == GameConst.SKILLSUBJECTTYPE_ID.PSV_ATTRIBUTE)
            {
                if (skillAttribute[_pos] == skill.property_id
                    || skillAttribute[_pos] == GameConst.SKILLPROPERTY_ID.ALL)
                {
                    appry = true;
                }
            }
            else if (skill.subject_type == GameConst.SKILLSUBJECTTYPE_ID.PSV_MACHINE)
            {
                if (deck[handCard_id[_pos]].data[0].machine == skill.machine_group_id)
                {
                    appry = true;
                }
            }
            else if (skill.subject_type == GameConst.SKILLSUBJECTTYPE_ID.PSV_BUFSKILL)
            {
                if (skillType[_pos] == GameConst.SKILLTYPE_ID.ATK_BUF
                    || skillType[_pos] == GameConst.SKILLTYPE_ID.DEF_BUF)
                {
                    appry = true;
                }
            }
            else if (skill.subject_type == GameConst.SKILLSUBJECTTYPE_ID.PSV_DEBUFSKILL)
            {
                if (skillType[_pos] == GameConst.SKILLTYPE_ID.ATK_DEBUF
                    || skillType[_pos] == GameConst.SKILLTYPE_ID.DEF_DEBUF)
                {
                    appry = true;
                }
            }
            else if (skill.subject_type == GameConst.SKILLSUBJECTTYPE_ID.PSV_ATKSKILL)
            {
                if (skillType[_pos] == GameConst.SKILLTYPE_ID.ATTACK)
                {
                    appry = true;
                }
            }
            else if (skill.subject_type == GameConst.SKILLSUBJECTTYPE_ID.PSV_HEALSKILL)
            {
                if (skillType[_pos] == GameConst.SKILLTYPE_ID.HEAL)
                {
                    appry = true;
                }
            }
            else if (skill.subject_type == GameConst.SKILLSUBJECTTYPE_ID.PSV_ATK_BUFSKILL)
            {
                if (skillType[_pos] == GameConst.SKILLTYPE_ID.ATK_BUF
                    || skillType[_pos] == GameConst.SKILLTYPE_ID.DEF_BUF)
                {
                    appry = true;
                }
            }
            else if (skill.subject_type == GameConst.SKILLSUBJECTTYPE_ID.PSV_DEF_BUFSKILL)
            {
                if (skillType[_pos] == GameConst.SKILLTYPE_ID.ATK_BUF
                    || skillType[_pos] == GameConst.SKILLTYPE_ID.DEF_BUF)
                {
                    appry = true;
                }
            }
            else if (skill.subject_type == GameConst.SKILLSUBJECTTYPE_ID.PSV_ATK_DEBUFSKILL)
            {
                if (skillType[_pos] == GameConst.SKILLTYPE_ID.ATK_DEBUF
                    || skillType[_pos] == GameConst.SKILLTYPE_ID.DEF_DEBUF)
                {
                    appry = true;
                }
            }
            else if (skill.subject_type == GameConst.SKILLSUBJECTTYPE_ID.PSV_DEBUFSKILL)
            {
                if (skillType[_pos] == GameConst.SKILLTYPE_ID.ATK_DEBUF
                    || skillType[_pos] == GameConst.SKILLTYPE_ID.DEF_DEBUF)
                {
                    appry = true;
                }
            }

            if (appry)
            {
                val += skill.base_value * 0.01f;
            }
        }

        return val;
    }

    /// <summary>
    /// Only used DEF buff/debuff slots of the requested effect type count. FIXEDVALUE adds or
    /// subtracts statusValue; MAGNI sets the result from the input value times (1 + v/100) for a
    /// buff or v/100 for a debuff, e.g. 200 with a 30 buff gives 260 and with a 70 debuff 140.
    /// </summary>
    private int CalcDefBufDebuf(int _value, int _effectType)
    {
        int value = _value;

        for (int i = 0; i < GameConst.PLAYERSTATUS_MAX; i++)
        {
            if (bStatusIcon[i] == true)
            {
                if (statusType[i] == GameConst.SKILLTYPE_ID.DEF_BUF || statusType[i] ==  GameConst.SKILLTYPE_ID.DEF_DEBUF)       // 防御バフデバフのみ
                {
                    if (_effectType == statusEffectType[i])
                    {
                        if (statusEffectType[i] == GameConst.EFFECT_TYPE.FIXEDVALUE)
                        {
                            if (statusType[i] == GameConst.SKILLTYPE_ID.DEF_BUF)
                            {
                                value += statusValue[i];
                            }
                            else if (statusType[i] == GameConst.SKILLTYPE_ID.DEF_DEBUF)
                            {
                                value -= statusValue[i];
                            }

                            GameMain.debugRightStr += " +[" + statusValue[i] + "]";
                        }
                        else if (statusEffectType[i] == GameConst.EFFECT_TYPE.MAGNI)
                        {
                            if (statusType[i] == GameConst.SKILLTYPE_ID.DEF_BUF)
                            {
                                value = (int)(_value * ((0.01f * statusValue[i]) + 1.0f));
                                GameMain.debugRightStr += " *[" + (0.01f * statusValue[i] + 1.0f) + "]";
                            }
                            else if (statusType[i] == GameConst.SKILLTYPE_ID.DEF_DEBUF)
                            {
                                value = (int)(_value * (0.01f * statusValue[i]));
                                GameMain.debugRightStr += " *[" + 0.01f * statusValue[i] + "]";
                            }
                        }
                    }


                }
            }
        }

        return value;
    }

    /// <summary>
    /// Only used ATK buff/debuff slots of the requested effect type are read. Slots with another
    /// range and a specific attribute are skipped; for the rest, inRange is set by an attribute or
    /// ALL match and is not reset between slots. MAGNI works on the running value: 100 with a 20
    /// buff then a 50 debuff gives 60.
    /// </summary>
    private int CalcAtkBufDebuf(int _handPos, int _value, int _effectType)
    {
        bool inRange = false;
        for (int i = 0; i < GameConst.PLAYERSTATUS_MAX; i++)
        {
            if (bStatusIcon[i] == true)
            {
                if (statusType[i] != GameConst.SKILLTYPE_ID.ATK_BUF && statusType[i] != GameConst.SKILLTYPE_ID.ATK_DEBUF)       // 攻撃バフデバフのみ
                {
                    continue;
                }

                if (_effectType != statusEffectType[i])
                {
                    continue;
                }

                // 判定
                if (statusRange[i] == GameConst.RANGE_TYPE.ATTRIBUTE || statusAttribute[i] == GameConst.SKILLPROPERTY_ID.ALL)
                {
                    if (skillAttribute[_handPos] == statusAttribute[i] || statusAttribute[i] == GameConst.SKILLPROPERTY_ID.ALL)
                    {
                        inRange = true;
                    }
                }
                else
                {
                    continue;
                }


                if (inRange)
                {
                    if (statusEffectType[i] == GameConst.EFFECT_TYPE.FIXEDVALUE)
                    {
                        if (statusType[i] == GameConst.SKILLTYPE_ID.ATK_BUF)
                        {
                            _value += statusValue[i];
                        }
                        else if (statusType[i] == GameConst.SKILLTYPE_ID.ATK_DEBUF)
                        {
                            _value -= statusValue[i];
                        }

                        GameMain.debugRightStr += " +[" + statusValue[i] + "]";
                    }
                    else if (statusEffectType[i] == GameConst.EFFECT_TYPE.MAGNI)
                    {
                        if (statusType[i] == GameConst.SKILLTYPE_ID.ATK_BUF)
                        {
                            _value = (int)(_value * ((0.01f * statusValue[i]) + 1.0f));
                            GameMain.debugRightStr += " *[" + (0.01f * statusValue[i] + 1.0f) + "]";
                        }
                        else if (statusType[i] == GameConst.SKILLTYPE_ID.ATK_DEBUF)
                        {
                            _value = (int)(_value * (0.01f * statusValue[i]));
                            GameMain.debugRightStr += " *[" + 0.01f * statusValue[i] + "]";
                        }
                    }
                }
            }
        }
        return _value;
    }

    private float CalcSpFeverCard()
    {
        float _spCardPoint = 1.0f;

        for (int i = 0; i < 3; i++)
        {
            if(spCardId[i] == GameConst.SPCARD.ID.SEVEN)
            {
                _spCardPoint *= 1.05f * (i + 1);
            }
        }

        return _spCardPoint;
    }

    /// <summary>
    /// Multiplies by 1.1 once for each machine in the matched affinity's group that equals the
    /// reel's card machine, truncating each time; e.g. 1000 with one match gives 1100. Affinity
    /// rows are read by 1-based index up to the table length.
    /// </summary>
    public int CalcMycharaCompat(int _value, int _pos)
    {
        for (int i = 0; i < Share.get().dataTableManager.mycharAffinityTabl.Length; i++)
        {
            if (Share.get().dataTableManager.GetMycharAffinity((i + 1)).affinity_id == myChara.mychar.affinity)
            {
                MACHINE_GROUP[] machineGroup = Share.get().dataTableManager.GetMachineGroups((Share.get().dataTableManager.GetMycharAffinity((i + 1)).machine_id));
                GameMain.debugRightStr += "affinity[";
                for (int n = 0; n < machineGroup.Length; n++)
                {
                    if (deck[handCard_id[_pos]].data[0].machine == Share.get().dataTableManager.GetMachine(machineGroup[n].machine_id).id)
                    {
                        _value = (int)(_value * 1.1f);
                        GameMain.debugRightStr += "1.1f";
                    }
                }
                GameMain.debugRightStr += "]";
            }
        }

        return _value;
    }

    /// <summary>
    /// Indexes QuestData.PRE.CARD by the deck position, not by the card's cardId.
    /// </summary>
    public int GetHandCardId(int _pos)
    {
        return QuestData.PRE.CARD.ID[handCard_id[_pos]];
    }

    public string GetHandCardSkillName(int _pos)
    {
        return QuestData.PRE.CARD.SKILLNAME[handCard_id[_pos]];
    }

    /// <summary>
    /// Hands the current deck, hand and special-card state to the slot for its sprites; call after
    /// UpdateHandCard so they match the new hand.
    /// </summary>
    public void SetSpr()
    {
        slot.SetSpr(deck, handCard_id);
        slot.SetSpSpr(bSpCard, spCardId, thisTurnSpCardNum);
    }
    //
    // special card
    //
    public int SpCardId(int _cardPos)
    {
        return spCardId[_cardPos];
    }

    public bool AllBlank()
    {
        return allBlank;
    }

    /// <summary>
    /// -1 means no reel is tapped and counts as not blank; otherwise blank means cardId -1 at that
    /// reel.
    /// </summary>
    public bool CheckBlank(int _tapPos)
    {
        if (_tapPos == -1)
        {
            return false;
        }

        if(deck[handCard_id[_tapPos]].data[0].cardId == -1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    //ハンド抽選
    private void LotHand()
    {
        // allBlank starts true and is cleared by the first non-blank draw below.
        allBlank = true;

        int hand = 0;
        bool lotBlankFlag = false;

        // 初期化
        for (int i = 0; i < 3; i++)
        {
            // 9999 marks an undrawn position; the tutorial branches below return before any random
            // draw.
            handCard_id[i] = 9999;
        }

        // When a TutorialQuest or TutorialRaid component on Controler reports true from its draw
        // method, the random draw is skipped and allBlank is false.
        if (GameObject.Find("Controler").GetComponent<TutorialQuest>() &&
            GameObject.Find("Controler").GetComponent<TutorialQuest>().TutorialCardDraw2())
        {
            allBlank = false;
            return;
        }

        if (GameObject.Find("Controler").GetComponent<TutorialRaid>() &&
            GameObject.Find("Controler").GetComponent<TutorialRaid>().TutorialCardDraw())
        {
            allBlank = false;
            return;
        }


        // ハンド抽選
        for (int i = 0; i < 3; i++)
        {
            lotBlankFlag = false;
            hand = 0;

            // Integer Random.Range excludes its maximum, so positions run 0 to DECKCARD_MAX - 1;
            // reels are drawn independently, so two can hold the same deck position.
            hand = Random.Range(0, GameConst.DECKCARD_MAX);
            handCard_id[i] = hand;

            // ブランクカード引いていない場合
            if (deck[handCard_id[i]].data[0].cardId != -1)
            {
                allBlank = false;
            }
        }

        // リトライ時
        if (reStartTurn)
        {
            // On restart the saved positions replace the drawn ones.
            handCard_id = Share.get().save.handCard_id;
        }

        // デバッグ文字列
        GameMain.debugRightStr += "\n------------- SELECT CARD -------------\n";
    }
    /// <summary>
    /// Random.Range(0, 100) yields 0 to 99, so _per 30 succeeds on 30 values; 0 never succeeds and
    /// 100 or more always does.
    /// </summary>
    public bool Lot100(int _per)
    {
        if (Random.Range(0, 100) < _per)
        {
            return true;
        }
        return false;
    }
    private bool Lot1000(int _num)
    {
        if (Random.Range(0, 1000) < _num)
        {
            return true;
        }
        return false;
    }
    //デッキ抽選
    private void PreDeckLot()
    {
        // Cards come from the deck selected by userData.useDeck.
        int useDeck = Share.get().param.userData.useDeck;


        GameMain.debugRightStr += "----- CARDS -----\n";
        int[] checkAttribute = new int[6];      //自属性
        // プレイヤー画像デッキ作成
        for (int i = 0; i < GameConst.DECKCARD_MAX; i++)
        {
            // A QuestCard component is added for every position, blank or not, so deck holds no
            // null entries.
            deck[i] = gameObject.AddComponent<QuestCard>();
            Param.CardData cardData = Share.get().param.userData.deckData[useDeck].card[i];
            if (cardData != null)
            {
                cardData = new Param.CardData(Share.get().param.userData.deckData[useDeck].card[i]);
                deck[i].Init(
                    (int)cardData.No,
                    cardData.Attribute, //属性の変数です
                    cardData.Models,
                    cardData.charctorId,
                    cardData.categoryId,
                    cardData.MaxHp,
                    cardData.skill, // SKILL.ID:(ID:09999,level:0,value:0,range:0,type:0)
                    "Images/Card/card" + string.Format("card_{0:D5}", cardData.No) + "_384",
                    cardData.Rarity
                        );

                GameMain.debugRightStr += "No." + cardData.No + " - Attri." + cardData.Attribute + " - Model." + cardData.Models + " - Charactor." + cardData.charctorId + " - Categoryid." + cardData.categoryId + " - MaxHp." + cardData.MaxHp + " SkillValue." + cardData.skill[0].value + " recovery." + cardData.recovery + "\n";
                // Only real cards add to the HP, attack and recovery totals and to the attribute
                // counts.
                cardHpSum += cardData.MaxHp;
                defenceValue += cardData.MaxHp;

                // 情報を取る
                totalBonusHp += cardData.MaxHp;				// ボーナス計算
                totalBonusAtk += cardData.AT;				// ボーナス計算
                totalBonusRecov += cardData.recovery;

                // Attributes 0 to 5 are counted; any other value is not counted.
                switch (cardData.Attribute)
                {
                    case 0:
                        checkAttribute[0]++;
                        break;
                    case 1:
                        checkAttribute[1]++;
                        break;
                    case 2:
                        checkAttribute[2]++;
                        break;
                    case 3:
                        checkAttribute[3]++;
                        break;
                    case 4:
                        checkAttribute[4]++;
                        break;
                    case 5:
                        checkAttribute[5]++;
                        break;
                }
            }
            else
            {
                // ブランク
                List<Param.Skill> skill = new List<Param.Skill>();
                // A blank gets one skill with id 0 and cardId -1, which SetHandCardParam,
                // CheckBonus, DrawBonus and CheckBlank test for.
                Param.Skill skill01 = new Param.Skill();
                skill01.id = 0;
                skill01.level = 0;
                skill01.value = 0;
                skill01.range_type = 0;
                skill01.skill_type = 0;
                skill01.skill_subjectType = 0;
                skill01.influence_place = 0;
                skill01.targetAttribute = 0;
                skill01.rate = 0;
                skill01.turn = 0;
                skill.Add(skill01);

                deck[i].Init(
                    -1,
                    -1, //属性の変数です
                    -1,
                    -1,
                    -1,
                    -1,
                    skill, // SKILL.ID:(ID:09999,level:0,value:0,range:0,type:0)
                    "null",
                    -1
                    );
            }
        }

        // Takes the first attribute with the highest count, then falls back to 0 if another
        // attribute ties it. Example: counts 1,4,4,0,0,1 give 0; counts 2,5,1,0,0,0 give 1; an
        // all-blank deck gives 0.
        int maxVival = 0;
        for (int i = 0; i < 6; i++)   //どれだけ引いたか
        {
            if (checkAttribute[i] > checkAttribute[maxVival])
            {
                maxVival = i;
            }
        }
        for (int i = 0; i < 6; i++) //一位と二位の一致を確認
        {
            if (maxVival != i)
            {

                if (checkAttribute[maxVival] == checkAttribute[i])
                {
                    maxVival = 0;
                    break;
                }
            }
        }

        playerAttribute = maxVival;
    }

    /// <summary>
    /// Clones the heal_effect prefab from Resources under the effect camera with a DestroyObject
    /// component; each call creates another clone.
    /// </summary>
    public void HealEffectBar()
    {
        GameObject effectCamera = GameObject.Find(GameConst.OBJPATH.EFFECT_CAMERA);
        GameObject healEffect = DpUtility.Clone(Resources.Load("Quest/effects/heal_effect") as GameObject, effectCamera.transform, true);
        healEffect.AddComponent<DestroyObject>();
    }

    /// <summary>
    /// Also shows or hides the restrict_card overlay at that reel when its special card id is above
    /// ZOKUSEI.
    /// </summary>
    public void SpCardDraw(int _pos, bool _bDraw)
    {
        slot.SpCardDraw(_pos, _bDraw);

        if (CheckSpCardZokusei(_pos))     // 演出
        {
            FuuinDraw(_bDraw, _pos);
        }
    }

    public void SpCardDraw(bool _bDraw)
    {
        slot.SpCardDraw(_bDraw);
    }

    /// <summary>
    /// Ids above ZOKUSEI come from the ZOKUSEI + 1..5 draw in the special-card lots, since
    /// Random.Range(1, 6) excludes 6.
    /// </summary>
    public bool CheckSpCardZokusei(int _pos)
    {
        if (spCardId[_pos] > GameConst.SPCARD.ID.ZOKUSEI)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// _heal is a fraction of hp.getMax(): 0.3 of 3000 heals 900, applied as a fixed special-card
    /// amount.
    /// </summary>
    public void SpHeal(float _heal)
    {
        int val = (int)(hp.getMax() * _heal);
        Heal(val, true);
    }

    /// <summary>
    /// With true, HealEffectBar runs once per reel, creating three heal clones.
    /// </summary>
    public void HpUpHighEffect(bool _bActive)
    {
        for (int i = 0; i < 3; i++)
        {
            spEffect_HPUPHIGH[i].SetActive(_bActive);
            if (_bActive)
            {
                HealEffectBar();
            }
        }
    }
    public void HpUpHighEffect(bool _bActive, int _pos)
    {
        spEffect_HPUPHIGH[_pos].SetActive(_bActive);
        if (_bActive)
        {
            HealEffectBar();
        }
    }
    public void HpUpNormalEffect(bool _bActive)
    {
        for (int i = 0; i < 3; i++)
        {
            spEffect_HPUPNORMAL[i].SetActive(_bActive);
            if (_bActive)
            {
                HealEffectBar();
            }
        }
    }
    public void HpUpNormalEffect(bool _bActive, int _pos)
    {
        spEffect_HPUPNORMAL[_pos].SetActive(_bActive);
        if (_bActive)
        {
            HealEffectBar();
        }
    }

    public void SevenUpEffect(bool _bActive)
    {
        for (int i = 0; i < 3; i++)
        {
            spEffect_SEVEN[i].SetActive(_bActive);
        }
    }

    /// <summary>
    /// Maps a special reel to ZOKUSEI for ids above it, or to HPUP_HIGH or HPUP_NORMAL; 9999 is
    /// returned for a non-special reel or an id matching none of these.
    /// </summary>
    public int SpCardKind(int _cardPos)
    {
        int spCardId = this.spCardId[_cardPos];
        if (bSpCard[_cardPos] == true)
        {
            if (spCardId > GameConst.SPCARD.ID.ZOKUSEI)
            {
                return GameConst.SPCARD.ID.ZOKUSEI;
            }
            if (spCardId == GameConst.SPCARD.ID.HPUP_HIGH)
            {
                return GameConst.SPCARD.ID.HPUP_HIGH;
            }
            if (spCardId == GameConst.SPCARD.ID.HPUP_NORMAL)
            {
                return GameConst.SPCARD.ID.HPUP_NORMAL;
            }
        }

        return 9999;
    }

    /// <summary>
    /// スペシャルカードのいずれかがでる抽選をする
    /// </summary>
    public void LotSPCard()
    {
        // thisTurnSpCardNum both counts the hits and gives the index where the next true goes.
        thisTurnSpCardNum = 0;

        for (int i = 0; i < 3; i++)
        {
            // Each slot has a 5% chance. Every slot clears its own index first, and hits are
            // then packed to the front.
            spCardId[i] = -1;
            bSpCard[i] = false;
            if (UnityEngine.Random.Range(0, 100) < 5)
            {
                bSpCard[thisTurnSpCardNum] = true;
                thisTurnSpCardNum++;
            }
        }

        // 5%で3枚のスペシャルカードが出る、そのカードの種類を決める
        int rLot = UnityEngine.Random.Range(0, 100);
        // A single draw rLot sets the kind for every hit: 0-44 HPUP_NORMAL, 45-54 HPUP_HIGH, 55-99
        // ZOKUSEI plus 1 to 5, with each hit drawing its own offset.
        for (int i = 0; i < thisTurnSpCardNum; i++)
        {
            if (rLot < 45)
            {
                spCardId[i] = GameConst.SPCARD.ID.HPUP_NORMAL;
            }
            else if (rLot < 55)
            {
                spCardId[i] = GameConst.SPCARD.ID.HPUP_HIGH;
            }
            else if (rLot < 100)
            {
                spCardId[i] = (GameConst.SPCARD.ID.ZOKUSEI + UnityEngine.Random.Range(1, 6));
            }
        }

        // リトライ時
        if (reStartTurn)
        {
            // On restart the saved arrays replace the lot result.
            spCardId = Share.get().save.spCard_id;
            bSpCard = Share.get().save.bSpCard;
        }
    }

    /// <summary>
    /// Fever makes all three reels special with id 1. Otherwise it matches the plain overload, but
    /// splits rLot from 0 to SPCARD_LOT_MAX by the GameConst SPCARD_LOT weights; e.g. weights 45,
    /// 10, 45 give the same ranges as there. An rLot beyond the three weights leaves the id at -1.
    /// </summary>
    public void LotSPCard(bool bFever)
    {
        thisTurnSpCardNum = 0;

        if (bFever)
        {
            for (int i = 0; i < 3; i++)
            {
                bSpCard[i] = true;
                spCardId[i] = 1;
                thisTurnSpCardNum = 3;
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                spCardId[i] = -1;
                bSpCard[i] = false;
                if (UnityEngine.Random.Range(0, 100) < 5)
                {
                    bSpCard[thisTurnSpCardNum] = true;
                    thisTurnSpCardNum++;
                }
            }

            // 5%で3枚のスペシャルカードが出る、そのカードの種類を決める
            int rLot = UnityEngine.Random.Range(0, GameConst.SPCARD_LOT_MAX);
            int useCnt = 0;
            for (int i = 0; i < thisTurnSpCardNum; i++)
            {
                if (rLot < (GameConst.SPCARD_LOT_HPUP_NORMAL + useCnt))
                {
                    spCardId[i] = GameConst.SPCARD.ID.HPUP_NORMAL;
                }
                else if (rLot < ((GameConst.SPCARD_LOT_HPUP_NORMAL + GameConst.SPCARD_LOT_HPUP_HIGH) + useCnt))
                {
                    spCardId[i] = GameConst.SPCARD.ID.HPUP_HIGH;
                }
                else if (rLot < ((GameConst.SPCARD_LOT_HPUP_NORMAL + GameConst.SPCARD_LOT_HPUP_HIGH + GameConst.SPCARD_LOT_ZOKUSEI) + useCnt))
                {
                    spCardId[i] = (GameConst.SPCARD.ID.ZOKUSEI + UnityEngine.Random.Range(1, 6));
                }
            }
        }

        // リトライ時
        if (reStartTurn)
        {
            spCardId = Share.get().save.spCard_id;
            bSpCard = Share.get().save.bSpCard;
        }
    }

    private int LotSpKind()
    {
        int miniLot = 0;
        int lotSuccese = 0;

        miniLot = UnityEngine.Random.Range(0, 100);
        for (int i = 0; i < 4; i++)
        {
            lotSuccese += GameConst.SPCARD.LOTNUM[i];

            if (miniLot < lotSuccese)
            {
                return GameConst.SPCARD.LOTID[i];
            }
        }

        return 9999;
    }

    public bool IsHpZero()
    {
        return hp.IsZero();
    }

    /// <summary>
    /// For each non-blank, unselected reel, adds the card's rare to every non-MU
    /// myChara.SpSkillAttribute entry, doubled where the entry equals the card's attribute.
    /// Example: rare 3 of attribute A and rare 4 of B with entries A, B give 10 and 11.
    /// SpSkillAttribute must not be longer than GameConst.MYCHARA_SKILLMAX.
    /// </summary>
    public void AddOugiMeter(int selectPos)
    {
        int[] ougAddId = new int[GameConst.MYCHARA_SKILLMAX];

        for (int i = 0; i < 3; i++)
        {
            // ブランクの場合飛ばす
            if (CheckBlank(i) == true)
            {
                continue;
            }

            // 選択してる場合飛ばす
            if (selectPos == i) // ここに選択中の人が入る
            {
                continue;
            }

            for (int j = 0; j < myChara.SpSkillAttribute.Length; j++)
            {
                if (myChara.SpSkillAttribute[j] != GameConst.SKILLPROPERTY_ID.MU)
                {
                    int rare = deck[handCard_id[i]].data[0].rare;
                    if (myChara.SpSkillAttribute[j] == deck[handCard_id[i]].data[0].attribute)
                    {
                        rare *= 2;
                    }
                    ougAddId[j] += rare;
                }
            }
        }

        // ゲージに足す
        for (int i = 0; i < myChara.SpSkillAttribute.Length; i++)
        {
            if (ougAddId[i] != 0)
            {
                myChara.ougi.AddMator(i, ougAddId[i], 1.15f);
            }
        }

    }

    /// <summary>
    /// Adds value to every entry whose attribute equals attri, with MU entries matched too when
    /// attri is MU.
    /// </summary>
    public void AddOugiMeter(int value, int attri,float time = 0)
    {
        for (int i = 0; i < myChara.SpSkillAttribute.Length; i++)
        {
            if (myChara.SpSkillAttribute[i] == attri)
            {
                myChara.ougi.AddMator(i, value, time);
            }
        }
    }

    // スキル説明
    public void CreateSkillWindow(int _pos)
    {
        // Nothing opens for a blank reel. Text comes from the user's deck data at the hand
        // position and the title from the card's skill data; each call clones a new window, and
        // only the latest is kept for CloseSkillWindow.
        if (CheckBlank(_pos) == false)
        {
            string text = Share.get().param.userData.deckData[Share.get().param.userData.useDeck].card[handCard_id[_pos]].skillText;
            string title = SkillUtility.GetCardSkilData(deck[handCard_id[_pos]].data[0].cardId, 0).name;

            Transform questCameraObj = GameObject.Find(GameConst.OBJPATH.EFFECT2D_CAMERA).transform;

            help_windowObj = DpUtility.Clone(Resources.Load("Prefab/help_window") as GameObject, questCameraObj, true);
            help_windowObj.transform.Find("Label1").GetComponent<UILabel>().text = title;
            help_windowObj.transform.Find("Label2").GetComponent<UILabel>().text = text;
        }
    }

    public void CloseSkillWindow()
    {
        GameObject.Destroy(help_windowObj);
        help_windowObj = null;
    }

    /// <summary>
    /// The sprite name joins the card attribute and a type number, both padded to two digits:
    /// attribute 2 with HEAL gives skill_02_03, and types without a branch use 1. Each icon
    /// restarts at 0.01 scale and tweens to 1 over 0.35 seconds.
    /// </summary>
    public void SetSkillIcon()
    {
        for (int i = 0; i < 3; i++)
        {
            // アイコン許し
            if (skillIcon[i].activeSelf == false)
            {
                skillIcon[i].SetActive(true);
            }
            int att = deck[handCard_id[i]].data[0].attribute;
            int skillType = deck[handCard_id[i]].data[0].skill[0].skill_type;
            int num = 1;
            if (skillType == GameConst.SKILLTYPE_ID.ATTACK)
            {
                num = 1;
            }
            else if (skillType == GameConst.SKILLTYPE_ID.HEAL)
            {
                num = 3;
            }
            else if (skillType == GameConst.SKILLTYPE_ID.ATK_BUF)
            {
                num = 4;
            }
            else if (skillType == GameConst.SKILLTYPE_ID.DEF_BUF)
            {
                num = 5;
            }
            else if (skillType == GameConst.SKILLTYPE_ID.ATK_DEBUF)
            {
                num = 6;
            }
            else if (skillType == GameConst.SKILLTYPE_ID.DEF_DEBUF)
            {
                num = 8;
            }

            skillIcon[i].GetComponent<UISprite>().spriteName = "skill_" + string.Format("{0:D2}", att) + "_" + string.Format("{0:D2}", num);
            DpUtility.AddComponentOnce<TweenScale>(skillIcon[i]);
            skillIcon[i].transform.localScale = new Vector3(0.01f, 0.01f, 0.01F);
            TweenScale.Begin(skillIcon[i], 0.35f, Vector3.one);
        }
    }
    
    /// <summary>
    /// A voice number of 0 plays nothing and returns false; otherwise c_ plus the number padded to
    /// three digits is played, e.g. 7 gives c_007.
    /// </summary>
    public bool PlayCardVoice(int _pos)
    {
        bool ret = false;
        int cardId = deck[handCard_id[_pos]].data[0].cardId;
        int cardVoice = Share.get().dataTableManager.GetCardData(cardId).voice;
        if(cardVoice != 0)
        {
            ret = true;
            string voicePath = "c_" + string.Format("{0:D3}", cardVoice);
            Share.get().sound.PlaySoundEx((int)SEQ_QUEST.VOICE_SKILL, 0, voicePath, 0.0f);
        }

        return ret;
    }

    /// <summary>
    /// Ids 40-45, 46-51, 52-57 and 58-63 each share the sound of their first id, e.g. 49 plays
    /// se_skill_46. With voiceOn the SE volume is halved from its current level; otherwise the
    /// master volume is reset from save.seVolume * 10.
    /// </summary>
    private void PlaySkillSe(int skillSoundId, bool voiceOn)
    {
        if(skillSoundId >= 40 && skillSoundId <= 45)
        {
            skillSoundId = 40;
        }
        else if (skillSoundId >= 46 && skillSoundId <= 51)
        {
            skillSoundId = 46;
        }
        else if (skillSoundId >= 52 && skillSoundId <= 57)
        {
            skillSoundId = 52;
        }
        else if (skillSoundId >= 58 && skillSoundId <= 63)
        {
            skillSoundId = 58;
        }

        string voicePath = "se_skill_" + string.Format("{0:D2}", skillSoundId);
        Share.get().sound.PlaySoundEx((int)SEQ_QUEST.SE_SKILL, (int)SE_QUEST.SKILL_COMMON, voicePath, 0.0f);

        // カード使用時ボイスボリューム半分
        if (voiceOn)
        {
            float seVolume = Share.get().sound.getVolume((int)SEQ_QUEST.SE_SKILL) / 2.0f;
            Share.get().sound.setVolume((int)SEQ_QUEST.SE_SKILL, seVolume);
        }
        else
        {
            Share.get().sound.setMasterVolume((int)SEQ_QUEST.SE_SKILL, (int)(Share.get().save.seVolume * 10));
        }
    }

    /// <summary>
    /// The id is padded to three digits, e.g. 5 gives se_ougi_005.
    /// </summary>
    private void PlaySkillOugiSe(int skillSoundId)
    {
        string voicePath = "se_ougi_" + string.Format("{0:D3}", skillSoundId);
        Share.get().sound.PlaySoundEx((int)SEQ_QUEST.SE_SKILL, (int)SE_QUEST.SKILL_COMMON, voicePath, 0.0f);
    }

    public int getPlayerNowHp()
    {
        return hp.getNum();
    }

    public int getPlayerMaxHp()
    {
        return hp.getMax();
    }


    /// <summary>
    /// Picks a reel for automatic play from HP bands relative to myChara.GetHp(). Above 80% it
    /// prefers reels whose heal is 0, falling back to heal cards; from 70% to 80% and from 50% to
    /// 70% it looks for a heal card first with about 20% and 50% odds, else takes any reel; lower
    /// bands prefer heal cards.
    /// </summary>
    public int getCardChoice()
    {
        int chooseNumber = 0;
        int myCharaMaxHp = myChara.GetHp();
        int playerNow = getPlayerNowHp();
        List<cardChoiceStates> choiceData = new List<cardChoiceStates>();

        for (int i = 0; i < 3; i++)
        {
            cardChoiceStates gottenStates = new cardChoiceStates();          //選択した時のステータス
            gottenStates.id = i;
            for (int j = 0, c = 1; j < c; j++)
            {
                QuestCard.Data gottenCard = NowCardData(i);
                int skillType = gottenCard.skill[j].skill_type;
                int skillCategory = gottenCard.skill[j].skill_subjectType;
                int skillRate = gottenCard.skill[j].rate;
                int skillTurn = gottenCard.skill[j].turn;

                gottenStates.heal = 0;

                if (skillType == GameConst.SKILLTYPE_ID.ATTACK)
                {
                }
                else if (skillType == GameConst.SKILLTYPE_ID.HEAL)
                {
                    gottenStates.heal = gottenCard.skill[j].value;
                }


                // Blank reels get heal -1, so neither the heal > 0 nor the heal == 0 filter can
                // pick them.
                if (gottenCard.cardId == -1)
                {
                    MonoBehaviour.print("blank!! is " + i);
                    gottenStates.heal = -1;
                }
            }
            choiceData.Add(gottenStates);
        }

        // At exactly 80%, 70% or 50% the strict comparisons all fail and the last branch runs.
        if ((playerNow > myCharaMaxHp * 0.8))
        {
            List<cardChoiceStates> PickUpHeal
        = choiceData.FindAll(
        delegate (cardChoiceStates a)
        {
            return a.heal == 0;
        }
        );

            if (PickUpHeal.Count == 0)
            {
                PickUpHeal = choiceData.FindAll(
                    delegate (cardChoiceStates a)
                    {
                        return a.heal > 0;
                    }
                    );


                chooseNumber = PickUpHeal[UnityEngine.Random.Range(0, PickUpHeal.Count)].id;
            }
            else
            {
                chooseNumber = PickUpHeal[UnityEngine.Random.Range(0, PickUpHeal.Count)].id;
            }
        }
        else if ((myCharaMaxHp * 0.8 > playerNow) && (playerNow > myCharaMaxHp * 0.7))
        {
            // Random.Range(0, 101) yields 0 to 100, so values below 20 happen 20 times in 101.
            int anything = UnityEngine.Random.Range(0, 101);
            if (anything < 20)
            {

                List<cardChoiceStates> PickUpHeal
  = choiceData.FindAll(
    delegate (cardChoiceStates a)
    {
        return a.heal > 0;
    }
  );

                if (PickUpHeal.Count == 0)
                {
                    PickUpHeal = choiceData.FindAll(
        delegate (cardChoiceStates a)
        {
            return a.heal == 0;
        }
        );


                    chooseNumber = PickUpHeal[UnityEngine.Random.Range(0, PickUpHeal.Count)].id;
                }
                else
                {
                    chooseNumber = PickUpHeal[UnityEngine.Random.Range(0, PickUpHeal.Count)].id;
                }
            }
            else
            {
                chooseNumber = UnityEngine.Random.Range(0, 3);
            }
        }
        else if (myCharaMaxHp * 0.7 > playerNow && (playerNow > myCharaMaxHp * 0.5))
        {
            int anything = UnityEngine.Random.Range(0, 101);
            if (anything < 50)
            {

                List<cardChoiceStates> PickUpHeal
    = choiceData.FindAll(
    delegate (cardChoiceStates a)
    {
        return a.heal > 0;
    }
  );

                if (PickUpHeal.Count == 0)
                {
                    PickUpHeal = choiceData.FindAll(
        delegate (cardChoiceStates a)
        {
            return a.heal == 0;
        }
        );


                    chooseNumber = PickUpHeal[UnityEngine.Random.Range(0, PickUpHeal.Count)].id;
                }
                else
                {
                    chooseNumber = PickUpHeal[UnityEngine.Random.Range(0, PickUpHeal.Count)].id;
                }
            }
            else
            {
                chooseNumber = UnityEngine.Random.Range(0, 3);
            }
        }
        else
        {


            List<cardChoiceStates> PickUpAtk
= choiceData.FindAll(
    delegate (cardChoiceStates a)
    {
        return a.heal > 0;
    }
  );

            if (PickUpAtk.Count == 0)
            {
                PickUpAtk = choiceData.FindAll(
    delegate (cardChoiceStates a)
    {
        return a.heal == 0;
    }
    );


                chooseNumber = PickUpAtk[UnityEngine.Random.Range(0, PickUpAtk.Count)].id;
            }
            else
            {
                chooseNumber = PickUpAtk[UnityEngine.Random.Range(0, PickUpAtk.Count)].id;
            }
        }

        return chooseNumber;
    }

    /// <summary>
    /// Candidate record for getCardChoice: id is the reel position and heal is the heal value, 0
    /// for other skill types and -1 for blanks.
    /// </summary>
    public class cardChoiceStates
    {
        public int id;
        public int atk;
        public int heal;

        public cardChoiceStates()
        {
            id = 0;
            atk = 0;
            heal = 0;
        }
    }

    /// <summary>
    /// Adds hp.getMax() and fires the HEAL trigger, leaving the digit sprites as SetDamageLabel
    /// last wrote them.
    /// </summary>
    public void HpMAX()
    {
        damageLabel.GobjSetActive(true);
        damageLabel.SetTrigger("HEAL");

        hp.AddNum(hp.getMax());

        HealEffectBar();

        StartCoroutine(ColoutineUpdateHpLabel());
    }

    /// <summary>
    /// Must be set before Init and the per-turn lots for the saved state to be used.
    /// </summary>
    public void SetRestart(bool flg)
    {
        reStartTurn = flg;
    }

    /// <summary>
    /// Reads each reel's first skill targetAttribute through NowCardData.
    /// </summary>
    public int[] GetHandCardsAttribute()
    {
        int[] ret = new int[3];
        for(int i = 0; i < 3; i++)
        {
            ret[i] = NowCardData(i).skill[0].targetAttribute;
        }
        return ret;
    }

    /// <summary>
    /// Stores the turn state that Init, LotHand, LotSPCard and LotThisTurnLotNum reload on restart,
    /// and resets inputSelect to -1; nothing is written while reStartTurn is true.
    /// </summary>
    public void PlayerSave()
    {
        if(reStartTurn == false)
        {
            Share.get().save.inputSelect = -1;
            Share.get().save.handCard_id = handCard_id;
            Share.get().save.spCard_id = spCardId;
            Share.get().save.bSpCard = bSpCard;
            Share.get().save.bStatusIcon = bStatusIcon;
            Share.get().save.statusType = statusType;
            Share.get().save.statusSubjectType = statusSubjectType;
            Share.get().save.statusTurn = statusTurn;
            Share.get().save.statusAttribute = statusAttribute;
            Share.get().save.statusInfluence = statusInfluence;
            Share.get().save.statusValue = statusValue;
            Share.get().save.statusRange = statusRange;
            Share.get().save.statusEffectType = statusEffectType;
            Share.get().save.playerHp = hp.getNum();
            Share.get().save.ougiMater = myChara.ougi.ougiSp;
            Share.get().save.playerDamageCorrection = skillValueRange;
            Share.get().save.thisTurnLotNum = thisTurnLotNum;
        }
    }

}
