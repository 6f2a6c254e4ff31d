/*
 * Drives the helper's card and ougi side of a quest. Init copies the first deck of
 * Share.get().param.userDetailData into cards and the skill slot arrays, and adds a QuestOugi
 * component for the meter; other methods read that same deck again. Each turn UpdateHandCard draws
 * a hand card into handCard_id and updates the QuestFriendSlot visuals. The effect, sound and
 * meter methods all index cards by that id, so they expect it to be non-negative (see Blank). On
 * restart, Init and HandLot take the saved meter and hand card, and FriendSave writes nothing.
 */
using UnityEngine;


public class QuestFriend : MonoBehaviour {
    private int[] deck;                     // 先頭が入手カード
    /// <summary>
    /// An index into cards, not a card number; -1 means no hand card. GetHandCardId returns the
    /// card number at this index.
    /// </summary>
    public int handCard_id;                // 手札のカード
    private QuestFriendSlot slot;                   // 手札のスロット
        
    private GameObject attackEffect = null;

    public Param.CardData[] cards;
    
    private bool isFollow = false;  // 助っ人がフォロー
    

    /// <summary>
    /// Element attribute for each helper skill slot; MU when the deck has fewer skills than slots.
    /// </summary>
    public int[] SpSkillAttribute = new int[GameConst.MYCHARA_SKILLMAX];
    private int[] SpSkillID = new int[GameConst.MYCHARA_SKILLMAX];
    public QuestOugi ougi;
    private int[] SpSkillType = new int[GameConst.MYCHARA_SKILLMAX];
    private int[] SpSkillPower = new int[GameConst.MYCHARA_SKILLMAX];
    // リストア
    private bool reStartTurn = false;
    private GameObject help_windowObj;


    /**
     * @brief コンストラクタ
    */
    public QuestFriend()
    {

    }

    /**
     * @brief 初期化
    */
    public void Init()
    {
        // スロットの管理者
        slot = new QuestFriendSlot();
        slot.Init();

        attackEffect = GameObject.Find ( GameConst.OBJPATH.EFFECT_CAMERA + "/friend_attack_effect" );
        attackEffect.SetActive(false);

        Param.UserDetailData user = Share.get().param.userDetailData;
        
        
        GameObject name = GameObject.Find( "helper/helper_name" );
        name.GetComponent<UILabel>().text = user.user.nickName;
                
        // Whether the user follows the helper decides whether its ougi can be used (useOugi
        // below).
        this.isFollow = user.isFollow;
        //------------------------
        // フォロワーのデッキ情報
        //------------------------
        this.cards = new Param.CardData[user.user.deckData[0].card.Length];
        
        // One CardData for each card of the first deck, copied through the CardData constructor.
        for( int i = 0; i < user.user.deckData[0].card.Length; ++i)
        {
            this.cards[i] = new Param.CardData(user.user.deckData[0].card[i]);
            
            if (this.cards[i] == null)
            {
                Param.CardData cardData = new Param.CardData();
                cardData.No = 0;
                this.cards[i] = cardData;
            }
        }

        //------------------------
        // フォロワーのスキル情報
        //------------------------
        for( int i = 0; i < GameConst.MYCHARA_SKILLMAX; ++i)
        {
            // Slots past the skill count keep their SpSkillID and get attribute MU, which
            // AddOugiMeter treats as no gain.
            if (i < user.user.deckData[0].mychar.skill.Count)
            {
                this.SpSkillAttribute[i] = user.user.deckData[0].mychar.skill[i].property_id;
                this.SpSkillID[i] = user.user.deckData[0].mychar.skill[i].skill_id;
            }
            else
            {
                this.SpSkillAttribute[i] = GameConst.SKILLPROPERTY_ID.MU;
            }
        }

        // 奥義の管理者
        this.ougi = gameObject.AddComponent<QuestOugi>();
        this.ougi.Init(GameConst.OBJPATH.OUGIWINDOWHELPER, user.user.deckData[0].mychar);
        this.ougi.InitOugiGraph(GameConst.OBJPATH.OUGIGRAPHHELPER, this.SpSkillAttribute);
        this.ougi.graphMaxValue = 0.231f;
        this.ougi.useOugi = this.isFollow;

        GameObject ougiIcon = GameObject.Find(GameConst.OBJPATH.OUGIGRAPHHELPER+"/helper_icon");
        GameUtility.SetMycharIconTexture( user.user.deckData[0].mychar.id, ougiIcon.GetComponent<UITexture>() );
        
        // On restart the saved meter value replaces the freshly initialised one.
        if (reStartTurn) {
            ougi.SetMeterRestert(Share.get().save.friend_ougiMater);
        }
        
    }


	/**
	 * @brief フレンド助太刀の情報をセット
	*/
	public bool SetChangeValueStatus( int _type, int _turn, int _subjectType, int _rate, int _range )
    {
        bool _flag = false;

        return _flag;
    }

    public Param.CardData NowCardData()
    {
        // Needs a hand card: an index of -1 is out of range for the array.
        return this.cards[ this.handCard_id ];
    }

    public int GetSkillCount()
    {
        // An empty hand reports zero skills instead of indexing with -1.
        if( !Blank() ){
            return this.cards[ this.handCard_id ].skill.Count;
        }
        return 0;
    }
	/**
	 * スロットの状態をON/OFF
	*/
    public void UseSkill()
    {
        slot.UseSkill();
    }

    public void SlotSetActive( bool _bStatus )
    {
        slot.SlotSetActive( _bStatus );
    }

    public void TapSetActive( bool _bStatus )
    {
        slot.TapSetActive( _bStatus );
    }
    
    public void SlotSpinStart()
    {
        TapSetActive( false );
        slot.SlotStart();
    }

    public void SlotSpinStop()
    {
        slot.SlotStop();
    }



    /**
	 * @brief エフェクトの発生を活性化
	*/
    public void AttackEffect()
    {
        int skillId;
        Param.UserDetailData user = Share.get().param.userDetailData;
        // Uses effect_type_id of the hand card's first skill. 0 shows the shared attack effect
        // object; any other id loads that effect prefab and its sound.
        skillId = SkillUtility.GetCardSkilData(this.cards[this.handCard_id].No, 0 ).effect_type_id;
        if (skillId == 0)
        {
            attackEffect.SetActive(true);
        }
        else 
        {
            LoadAttackEffct(skillId);
            PlaySkillSe(skillId);
        }
    }
    /**
     * @brief エフェクトの発生を非活性化
    */
    public void ResetEffect()
    {
        attackEffect.SetActive( false );
    }

	/**
	 * @brief 手札のカードを更新
	*/
    public void UpdateHandCard()
    {
        this.HandLot();
        this.SetSpr();
    }

    public void FeverMode( bool _bActive )
    {
        // Slot and tap card are hidden during the fever and shown again afterwards.
        SlotSetActive( !_bActive );
        TapSetActive( !_bActive );
    }

    private void SetSpr()
    {
        if( handCard_id >= 0 ){
            // The second texture shows the next deck position, wrapping with DECKCARD_MAX; if it
            // were 5, hand 4 would show card 0 beside it.
            slot.SetSpr( this.cards[ this.handCard_id ].No  , this.cards[ (this.handCard_id + 1) % GameConst.DECKCARD_MAX ].No );
        }else{
            // Without a hand card both ids are 0, which the slot draws as the placeholder image.
            slot.SetSpr( 0 , 0 );
        }
    }

    private void HandLot()
    {
        int[] lot = new int[3];
        
        for(int i = 0; i < 3; ++i)
        {
            // Three deck positions from 0 to DECKCARD_MAX minus 1; repeats are allowed.
            lot[i] = Random.Range (0, GameConst.DECKCARD_MAX);
        }

        // チュートリアル時
        if( GameObject.Find( "Controler" ).GetComponent<TutorialQuest>() && GameObject.Find( "Controler" ).GetComponent<TutorialQuest>().TutorialFriendDraw() ){
            // During the tutorial draw this returns before choosing, so handCard_id keeps its
            // previous value.
            return;
        }
        
        
        
        // Keeps the drawn card with the highest first-skill value. The comparison is strict, so
        // ties keep the earlier card and a value of 0 is never chosen. A card numbered 0 sets -1
        // on its pass.
        int maxSkillValue = 0;
        // スキル値の大きいものを取る
        for(int i = 0; i < 3; ++i)
        {
            if( this.cards[lot[i]].No != 0 )
            {
                if( this.cards[lot[i]].skill[0].value > maxSkillValue )
                {
                    maxSkillValue = this.cards[lot[i]].skill[0].value;
                    this.handCard_id = lot[i];
                }
            }else{
                this.handCard_id = -1;
            }
        }

        // A restart overrides the draw with the saved index.
        if (this.reStartTurn) {
            this.handCard_id = Share.get().save.friend_handCard_id;
        }

    }

	/**
	 * 助っ人が何もせず終えることが出来るか
	*/
    public bool Blank()
    {
        if( handCard_id < 0 )
            return true;
        else
            return false;
    }

	/**
	 * 攻撃範囲
	*/
    public int AttackRange()
    {
        // Reads fixed tables by hand index rather than from the card data.
        return QuestData.PRE.CARD.ATTACKRANGE[ this.handCard_id ];
    }

	/**
	 * スキル属性
	*/
    public int SkillAttribute()
    {
        // Always SHIN, whatever the hand card is.
        return GameConst.SKILLPROPERTY_ID.SHIN;
    }

	/**
	 * スキル攻撃力
	*/
    public int SkillAtk()
    {
        return QuestData.PRE.CARD.SKILLATK[ this.handCard_id ];
    }

    /**
     * スキル名
    */
    public string GetHandCardSkillName( int _pos )
    {
        return QuestData.PRE.CARD.SKILLNAME[ this.handCard_id ];
    }


	/**
	 * デバッグ用のデッキ
	*/
    private void PreDeckLot()
    {
        for(int i = 0; i < GameConst.DECKCARD_MAX; i++){
            deck[i] = i;
            string buf = "deck No." + i + " - InDeckCardNum " + deck[i];
        }
    }
    
    
    public int GetHandCardId()
    {
        return this.cards[ this.handCard_id ].No;
    }


    /**
     * @brief 奥技ゲージ増加(引数はデフォのスキル増加量のみ）
     * @param pos スキルスロットのID
    */
    public void AddOugiMeter(int pos)
    {
        // MU slots give nothing. Otherwise the base gain is the card's rarity, doubled when slot
        // and card attribute match: rarity 4 matching gives 8.
        if (this.SpSkillAttribute[pos] != GameConst.SKILLPROPERTY_ID.MU )
        {
            int value = this.cards[ this.handCard_id ].Rarity;
            
            if (this.SpSkillAttribute[pos] == this.cards[this.handCard_id].Attribute )
            {
                value = value * 2;
            }
            this.ougi.AddMator( pos , value , 1.15f );
        }
    }

    /**
     * @brief 奥技ゲージ増加
     * @param pos スキルスロットのID
     * @param val 増加量
    */
    public void AddOugiMeter(int pos , int val )
    {
        // 属性一致しなければ、回数は増えない
        if (this.SpSkillAttribute[pos] != GameConst.SKILLPROPERTY_ID.MU && this.SpSkillAttribute[pos] == this.cards[this.handCard_id].Attribute)
        {
            // Only matching, non-MU slots add val; the one-argument form still adds the rarity on
            // a mismatch.
            this.ougi.AddMator( pos , val, 1.15f );
        }
    }


    
    /**
     * @brief エフェクトの発生
     * @param pos スキルスロット
    */
    public void AttackOugiEffect( int _pos )
    {
        Param.UserDetailData user = Share.get().param.userDetailData;
        MYCHAR_SKILL skillData;
        // Effect and sound come from the table entry for the helper character's skill in slot _pos
        // at its level.
        skillData = Share.get().dataTableManager.GetMycharSkill( user.user.deckData[0].mychar.skill[_pos].skill_id, user.user.deckData[0].mychar.skill[_pos].level );
        
        int skillId = skillData.effect_type_id;
        LoadAttackEffct(skillId);
        PlaySkillOugiSe(skillId);
    }
    
    public void AttackRescueAtkEffect(int entry)
    { 
        // Rescue effects are numbered from 64: entry 1 loads 64 and entry 2 loads 65.
        LoadAttackEffct(64+entry-1);
    }

	/**
     * @brief エフェクトを再生
     * @param skillId 効果ID
	 */
    private void LoadAttackEffct(int skillId)
    {
        GameObject effectObj = GameObject.Find( GameConst.OBJPATH.EFFECT_CAMERA );

        GameObject prefab = SkillUtility.LoadSkillEff( skillId );
        // The clone is parented under the effect camera and gets a DestroyObject component once.
        DpUtility.AddComponentOnce<DestroyObject>(DpUtility.Clone(prefab, effectObj.transform, true));
    }
    
    public int[] GetHandCardsAttribute()
    {
        int[] attributes = new int[1];
        // Only the hand card's first-skill target attribute, as a one-element array.
        attributes[0] = cards[this.handCard_id].skill[0].targetAttribute;
        return attributes;
    }
    
	/**
     * @brief 攻撃SEをの再生
     * @param num 効果ID
	 */
    private void PlaySkillSe( int skillSoundId )
    {   
        
        // 範囲攻撃
        if( skillSoundId >= 40 && skillSoundId <= 45)
        {
            // Each of the four six-id ranges 40-45, 46-51, 52-57 and 58-63 plays the sound of its
            // first id; 49 plays se_skill_46.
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
        // D2 pads to two digits: 7 becomes se_skill_07.
        string name = string.Format("se_skill_{0:D2}", skillSoundId) ;
        Share.get().sound.PlaySoundEx( (int)GameConst.SOUND_PLAYER_ID.FRIEND_SKILL , (int)QuestSoundId.KEY.SKILL , name);
    }
    
	/**
     * @brief 奥義使用時の攻撃SEをの再生
     * @param num 効果ID
	 */
    private void PlaySkillOugiSe( int skillSoundId )
    {
        // Ougi sounds use three digits: 5 becomes se_ougi_005.
        string name = string.Format("se_ougi_{0:D3}", skillSoundId) ;
        Share.get().sound.PlaySoundEx( (int)GameConst.SOUND_PLAYER_ID.FRIEND_SKILL , (int)QuestSoundId.KEY.SKILL , name);
    }
    
    
    /**
     * @brief 再開時以外はセーブをする
    */
    public void FriendSave()
    {
        // Saving is skipped during a restart, so the hand and meter loaded from the save stay
        // there unchanged.
        if (!reStartTurn) {
            Share.get().save.friend_handCard_id = handCard_id;
            Share.get().save.friend_ougiMater = ougi.ougiSp;
        }
    }

    /**
     * @brief オゥギボイスの再生
     * @param pos スキルスロット
    */
    public void OugiVoice( int _pos )
    {
        PlayVoice( 3 , _pos );
    }
    
    private void PlayVoice( int basePos, int pos )
    {
        Param.UserDetailData user = Share.get().param.userDetailData;
        
        // The voice name is m_ plus the two-digit character id and the two-digit sum of pos and
        // basePos; id 7, pos 1, base 3 gives m_0704.
        string voice = "m_" + string.Format("{0:D2}", user.user.deckData[0].mychar.id) + string.Format("{0:D2}", pos + basePos );
        Share.get().sound.PlaySoundEx( (int)GameConst.SOUND_PLAYER_ID.FRIEND_VOICE , (int)QuestSoundId.KEY.VOICE , voice);
    }
    
    public void SetRestart(bool flg) {
        reStartTurn = flg;
    }

    
    // 奥義演出とボイスの再生
    public void OugiDraw(GameObject _effectCameraGobj, int num)
    {
        Param.UserDetailData user = Share.get().param.userDetailData;

        // num counts from 1, so skill slot num-1 is used; the voice index is that skill's id minus
        // 1, which PlayVoice offsets by 3.
        ougi.Draw(_effectCameraGobj, num, user.user.deckData[0].mychar.skill[num-1].id);

        OugiVoice( user.user.deckData[0].mychar.skill[num-1].id-1 );
        
    }


    // カードスキルの表示
    public void CreateSkillWindow()
    {
        // No window is built without a hand card, since handCard_id would then be -1.
        if( !Blank() ) {
            Param.UserDetailData user = Share.get().param.userDetailData;

            // The text comes from the deck card at the hand index, and the name from the skill
            // table by card number.
            string skillText  = user.user.deckData[0].card[ handCard_id ].skillText;
            string skillName  = SkillUtility.GetCardSkilData( GetHandCardId() , 0).name ;

            Transform transform = GameObject.Find(GameConst.OBJPATH.EFFECT2D_CAMERA).transform ;
            help_windowObj = DpUtility.Clone((GameObject)Resources.Load("Prefab/help_window"), transform, true);
            help_windowObj.transform.Find( "Label1" ).GetComponent<UILabel>().text = skillName;
            help_windowObj.transform.Find( "Label2" ).GetComponent<UILabel>().text = skillText;
        }
    }
    // カードスキルの非表示化
    public void CloseSkillWindow()
    {
        Object.Destroy( help_windowObj );
        help_windowObj = null;
    }
}
