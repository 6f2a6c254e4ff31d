/*
 * Runs the card growth presentation over the menu scene. Start hides the menu roots and shows up
 * to ten material card textures and the base card. It also sets Animator parameters for the
 * variant and whether an overlimit step happens. Update then polls the Animator state: it drives
 * the base card glow during GrowAnim, opens the overlimit panel during GrowGenkai and opens the
 * experience panel during GrowAnimUp. The experience count runs through GrowUpdate on a repeating
 * timer, with GrowNumUpdate redrawing level, gauge and skill value from the shared counters. When
 * the count ends growEnd is set, and the mouse fades out into GrowAnimEnd, which restores the
 * menu, notifies MenuDeck and destroys this object.
 */
using UnityEngine;

public class GrowAnim : MonoBehaviour {
	/// <summary>
	/// Number of material slots; the card and tex arrays and the growCard entries read in Start all
	/// use indices 0 to 9.
	/// </summary>
	const int CARD_MAX = 10;
	const int OVER_LIMIT_MAX = 5;
	const float START_BOTTOM_POS = -700.0f;	//カード画像が下から上に動くのが始まる位置
	const float START_LIGHT_POS = 1000.0f;	//カードコストが左から右に動くのが始まる位置
	const float GROW_UPDATE_FRAME = 0.025f;	//経験値カウントの更新間隔
	const float GROW_TOTAL_TIME = 1.0f;		//カードコストがカウントされる時間

	Transform		target;			//プレイヤーカード画像用のターゲット
	GameObject		animationObj;	//経験値上げるシーンのオブジェクト
	GameObject		expAnimObj;		//経験値上がるアニメ
	GameObject		genkaiObj;		//限界突破するアニメ
	GameObject		baseCardObj;	//カードオブジェクト取得用
	Param.CardData	baseCard;		//カード情報
	GameObject[]	card = new GameObject[CARD_MAX];	//経験値上げたプレイヤーカードオブジェクト
	Texture[] tex	= new Texture[CARD_MAX];			//経験値上げたプレイヤーカードテクスチャー
	GameObject[]	menuObj = new GameObject[2];		//メニューシーンのオブジェクト
	int		seChanels = 0;//カードコストが上がっているSEの番号
	int		seOn = 0;//カードコストが上がっているSEの回数
	int		debugGrowType;
	int	genkai;		//限界突破する前のカードの解放限界数値
	int	genkaiNext;		//限界突破した後のカードの解決限界数値
	int nowLevel = 1;		// 演出開始したときのカード情報
	/// <summary>
	/// nowExp and nextExp are absolute experience totals, the start and the target of the count;
	/// IncExp is how far the count has moved past nowExp.
	/// </summary>
	int nowExp = 1;
	int nextExp = 1;
	int IncExp;			// いくら経験値を加算するか？
	int growTimeCount;	// カウント用計算結果
	int levelType;
	public bool	growEnd;	// 外部から終了確認用フラグ

	void Start ()
	{
		//ゲットインスタンス
		Share share = Share.Instance;
		target = GameObject.Find("UI Root (3D)/Camera").transform;
		animationObj = target.Find("obj").gameObject;

		// 演出用のプレイヤーカード置き場
		var animationDumy = GameObject.Find( "root" );

		menuObj[0] = GameObject.Find("ParentObj");
		menuObj[1] = GameObject.Find("PopUpParent");
		// The menu roots stay hidden until GrowAnimEnd reactivates them.
		menuObj[0].SetActive(false);
		menuObj[1].SetActive(false);
		// 進化ベースカード情報取得
		baseCard = Share.Instance.param.growBase;
		nowLevel = baseCard.lv;

		//取得したカードデータからカードオブジェクト作成
		for(int i=0 ;i < CARD_MAX;i++)
		{
			//カードオブジェクト取得
			card[i] = animationDumy.transform.Find( "material" + i + "/cardflont00" ).gameObject;

			//画像描写
			if(Share.Instance.param.growCard[i] > 0)
			{
				//カードの画像を読んで表示する
				GameUtility.SetCardTextureL(Share.Instance.param.growCard[i],card[i].GetComponent<MeshRenderer>().renderer.material);
			}
			else
			{
				// Slots whose card id is 0 or less are hidden.
				card[i].SetActive(false);
			}
		}

		//取得したベースカードから情報を取得
		baseCardObj = GameObject.Find("BaseCard/cardflont00");

		//カードの絵枠を取得する
		GameUtility.SetCardTextureL(baseCard.No,baseCardObj.GetComponent<MeshRenderer>().renderer.material);
		//カードを二倍光らすキーフレームの処理はUpdateで実装

		//演出オブジェクト取得と初期設定
		expAnimObj = GameObject.Find("UI Root/Camera/Grow2dGrowup");
		genkaiObj = GameObject.Find("UI Root/Camera/Grow2dGenkai");
		expAnimObj.SetActive(false);
		genkaiObj.SetActive(false);

		growEnd = false;

		/* ここからアニメーション設定 */
		//Inspectorで作成したAnimatorControllerは実行時にアクセスできないから通常の変数として切り出す

		//どのカードかを設定
		SetAnimeterHashInteger(animationObj,"TakeOver",Share.Instance.param.growDirector - 1);	//アニメーターが1から数える

		//限界突破をするかを設定
		SetAnimeterBoolien(animationObj,"GrowGenkai", Share.Instance.param.growOverlimit > 0);

		//SEの時間をSetAnimeter以降じゃないと正しく設定できない可能性大
		if(Share.Instance.param.growOverlimit > 0)
		{
			// With an overlimit step the two sounds come at 2.3 and 5.3 seconds; without it one
			// sound plays at 2.5 seconds.
			Share.Instance.sound.PlaySound( 1, 101, 2.3f );
			Share.Instance.sound.PlaySound( 2, 100, 5.3f );
		}
		else
		{
			Share.Instance.sound.PlaySound( 2, 100, 2.5f );
		}

		Share.Instance.sound.PlaySound( 0, 97, 0.0f );
	}

	void Update (){
		// Once the count is done, Update only waits for the mouse: while it is held, the fade into
		// GrowAnimEnd is started.
		if( growEnd ) {
			// 演出の終了を待つ
			if( Input.GetMouseButton( 0 ) ) {
				Blind.StartFade( true, gameObject, "GrowAnimEnd", 0.05f );
			}
			return;
		}

		Animator animator = animationObj.GetComponent<Animator>();

		//ステートが遷移中でない場合、現在のステート情報、遷移中の場合は遷移先のステート情報が返る
		var animationInfo = animator.GetCurrentAnimatorStateInfo(0);

		//カードのキーフレーム取得
		if(animationInfo.IsName("GrowAnim"))
		{
			var aniStateInfo = animator.GetCurrentAnimatorStateInfo( 0 );
			float playBack = aniStateInfo.normalizedTime;
			const float START_LIGHT_FRAME = 0.6f;
			const float END_LIGHT_FRAME	 =  2.1f;

			// Glow on the base card through _MMultiplier: between normalized time 0.2 and 0.6 it
			// falls from 1.2 to 0, so at 0.4 it is 0.6.
			if( playBack < START_LIGHT_FRAME )
			{
				if( playBack > 0.2f )
				{
					float multi = ( START_LIGHT_FRAME - playBack ) * 3.0f;
					baseCardObj.GetComponent<MeshRenderer>().renderer.material.SetFloat( "_MMultiplier", multi );
				}
			}

			// The time is scaled by 2.3, so scaled 2.1 is near normalized 0.91; the glow rises
			// from 0 to 1 over the next 0.1 scaled and falls back to 0 at scaled 2.3, the clip's
			// end.
			playBack = playBack * 2.3f;
			if( playBack > END_LIGHT_FRAME )
			{
				if( playBack - END_LIGHT_FRAME < 0.1f )
				{
					float multi = ( playBack - END_LIGHT_FRAME ) * 10.0f;
					baseCardObj.GetComponent<MeshRenderer>().renderer.material.SetFloat( "_MMultiplier", multi );
				}
				else
				{
					float multi = 1.0f - ( playBack - END_LIGHT_FRAME - 0.1f ) * 10.0f;
					baseCardObj.GetComponent<MeshRenderer>().renderer.material.SetFloat( "_MMultiplier", multi );
				}
			}
		}


		// 限界突破演出中
		var stateInfo1 = animator.GetCurrentAnimatorStateInfo(0);
		// While the Animator is in GrowGenkai and the panel is inactive, a StartGenkaiAnim call is
		// queued on each frame; the activeSelf check inside it stops later calls once the panel is
		// showing.
		if(stateInfo1.IsName("GrowGenkai"))
		{
			// 限界突破演出が動いてない場合
			if(!genkaiObj.activeSelf)
			{
				// 限界突破の処理を始める(スタート)
				Invoke("StartGenkaiAnim",1.0f);
			}
		}
		// 経験値上がる演出中
		else if(animator.GetCurrentAnimatorStateInfo(0).IsName("GrowAnimUp"))
		{
			// 経験値演出が動いてない場合
			if(!expAnimObj.activeSelf)
			{
				// 経験値上げる処理を始める(スタート)
				Invoke("StartGrowAnim",0.3f);
				//経験値部分でカードにかかる光を止める
				baseCardObj.GetComponent<MeshRenderer>().renderer.material.SetFloat( "_MMultiplier", 0.0f );
			}
		}
	}

	//Animation Event Callバック関数
	private void OnAnim0()
	{
		//Genkai1オブジェクトアクティブ(制限解除を起動)
		ScaleUp(genkaiObj.transform.Find("bg/genkai1/onAnime").gameObject);
	}
	private void OnAnim1()
	{
		//Genkai2オブジェクトアクティブ(制限解除を起動)
		ScaleUp(genkaiObj.transform.Find("bg/genkai2/onAnime").gameObject);
	}
	private void OnAnim2()
	{
		//Genkai3オブジェクトアクティブ(制限解除を起動)
		ScaleUp(genkaiObj.transform.Find("bg/genkai3/onAnime").gameObject);
	}
	private void OnAnim3()
	{
		//Genkai4オブジェクトアクティブ(制限解除を起動)
		ScaleUp(genkaiObj.transform.Find("bg/genkai4/onAnime").gameObject);
	}
	private void OnAnim4()
	{
		//Genkai5オブジェクトアクティブ(制限解除を起動)
		ScaleUp(genkaiObj.transform.Find("bg/genkai5/onAnime").gameObject);
	}
	private void OnAnimMax()
	{
		//MAXオブジェクトアクティブ
		ScaleUp(genkaiObj.transform.Find("MAX").gameObject);
	}

	// アニメーションが終わったら限界突破オブジェクトを非アクティブにする
	private void CloseGenkai()
	{
		genkaiObj.SetActive(false);
	}

	// オブジェクトを0→1のスケールにさせる関数
	// Gameobject:アクティブにするオブジェクト
	private void ScaleUp(GameObject obj)
	{
		// Starts from zero scale and grows to full size over 0.1 seconds.
		obj.SetActive(true);
		obj.transform.localScale = Vector3.zero;
		TweenScale.Begin(obj,0.1f,Vector3.one);
	}

	// 限界突破のアニメーションが終わった後の処理
	void StartGenkaiAnim()
	{
		if(!genkaiObj.activeSelf)
		{
			genkaiObj.SetActive(true);
			PositionUp(genkaiObj);			// 0.2秒でトップがでる
			//MAX表示は隠す
			genkaiObj.transform.Find("MAX").gameObject.SetActive(false);

			//数値変化させる部分
			genkai = baseCard.overLimit;
			// The new limit is the base card's current overlimit plus the levels gained, so 1 plus
			// 2 shows 1 to 3; GrowNumUpdate later reads genkaiNext for the level cap.
			genkaiNext = Share.Instance.param.growOverlimit + baseCard.overLimit;

			genkaiObj.transform.Find("GenkaiToppa/before_num").GetComponent<UILabel>().text = genkai.ToString();
			genkaiObj.transform.Find("GenkaiToppa/after_num").GetComponent<UILabel>().text = genkaiNext.ToString();

			//カードの解放上限値を計算してはめてる
			genkaiObj.transform.Find("MaxLevel/before_num").GetComponent<UILabel>().text = GameUtility.GetCardMaxLevel(baseCard.No, genkai).ToString();
			genkaiObj.transform.Find("MaxLevel/after_num").GetComponent<UILabel>().text = GameUtility.GetCardMaxLevel(baseCard.No, genkaiNext).ToString();

			// The panel is hidden again 1.8 seconds after it appears.
			Invoke("CloseGenkai",1.8f);
		}
	}

	// 経験値上げる処理が始まる(終わったら)
	void StartGrowAnim()
	{
		// Guards against the repeated calls Update queues while the panel is still inactive.
		if(!expAnimObj.activeSelf)
		{
			expAnimObj.SetActive(true);

			//キャラスキル演出

			PositionUp(expAnimObj.transform.Find("bg").gameObject);
			PositionUp(expAnimObj.transform.Find("Skill").gameObject);
			string skillName = string.Empty;

			// The skill's table_name selects which lookup gives its name; any other table leaves
			// the title empty.
			CARD_SKILL cardskill = SkillUtility.GetCardSkilData(baseCard.No, 0);
	
			switch(cardskill.table_name)
			{
				case "skill_master":				skillName = SkillUtility.GetSkill(cardskill.target_id, 0).name;						break;
				case "skill_abnormal_state_master":	skillName = SkillUtility.GetSkillAbromal(cardskill.target_id, 0).name;				break;
				case "skill_etc_master":			skillName = SkillUtility.GetSkillEtc(cardskill.target_id, 0).name;					break;
			}

			//カードのスキルが何か
			expAnimObj.transform.Find("Skill/title").GetComponent<UILabel>().text = skillName;

			//カードスキルの数値を表示するように
			expAnimObj.transform.Find("Skill/before_num").GetComponent<UILabel>().text = SkillUtility.GetCardSkillValue(baseCard.No, baseCard.lv, 0).ToString();
			expAnimObj.transform.Find("Skill/after_num").GetComponent<UILabel>().text = SkillUtility.GetCardSkillValue(baseCard.No, baseCard.lv, 0).ToString();

			PositionLeft(expAnimObj.transform.Find("LV").gameObject);
			PositionLeft(expAnimObj.transform.Find("NextLv").gameObject);
			PositionLeft(expAnimObj.transform.Find("gaugebg").gameObject);
			PositionLeft(expAnimObj.transform.Find("EXP").gameObject);

			//MAXとLEVELUPの表示を隠す
			expAnimObj.transform.Find("MAX").gameObject.SetActive(false);
			expAnimObj.transform.Find("LEVELUP").gameObject.SetActive(false);

			//カードの経験値系処理
			IncExp = 0;

			levelType = Share.Instance.dataTableManager.GetCardData(baseCard.No).level_type;

			// Turns the card's experience within its level into an absolute total by adding the
			// cumulative experience of its level.
			nowExp = baseCard.exp + Share.Instance.dataTableManager.GetCardExp(levelType, baseCard.lv).total_exp;

			// The target total is that plus the experience gained from the materials.
			nextExp = nowExp + Share.Instance.param.growExp;

			// LVに増加した数値はアニメーション中加算しない
			expAnimObj.transform.Find( "LV" ).GetComponent<NumberFont>().SetValue( baseCard.lv );

			// Draws the starting values once before the timer runs.
			GrowNumUpdate();

			float growAdd = 40.0f;
			int addExp = Share.Instance.dataTableManager.GetCardExp( levelType, baseCard.lv + 1 ).exp;

			// Experience per tick is the amount needed for the next level divided by 40, so at one
			// tick per 0.025 seconds a level fills in about one second; 200 needed gives 5 per
			// tick.
			growTimeCount = (int)(addExp / growAdd);

			// GrowUpdate starts after 0.2 seconds and repeats every GROW_UPDATE_FRAME until it
			// cancels itself.
			InvokeRepeating("GrowUpdate",0.2f,GROW_UPDATE_FRAME);
		}
	}

	//0.2秒でオブジェクトに対して移動させる関数
	//obj:エフェクトつけたいオブジェクト
	void PositionUp(GameObject obj)
	{
		float localpos;
		localpos = obj.transform.localPosition.y;

		// Drops the object to y -700 and tweens it back to its stored y in 0.2 seconds; the tween
		// target has x and z at 0.
		obj.transform.localPosition = new Vector3(obj.transform.localPosition.x,START_BOTTOM_POS,obj.transform.localPosition.z);

		TweenPosition.Begin(obj,0.2f,new Vector3(0,localpos,0));
	}

	//0.15秒でオブジェクトに対して移動させる関数
	//obj:エフェクトつけたいオブジェクト
	void PositionLeft(GameObject obj)
	{
		float localpos;
		localpos = obj.transform.localPosition.x;

		// Moves the object to x = 1000 - x and tweens it back to its original x in 0.15 seconds,
		// so x 100 starts at 900; the target z is 0.
		obj.transform.localPosition = new Vector3(START_LIGHT_POS - localpos,obj.transform.localPosition.y,obj.transform.localPosition.z);

		TweenPosition.Begin(obj,0.15f,new Vector3(localpos,obj.transform.localPosition.y,0.0f));
	}

	// 経験値の数値を計算するアップデート
	void GrowUpdate()
	{
		// アニメーションをスキップ
		if( Input.GetMouseButton( 0 ) )
		{
			// Holding the mouse jumps the count to the target; the next tick then takes the last
			// branch and stops the timer.
			IncExp = nextExp - nowExp;
			GrowNumUpdate();
		}
		else if(IncExp + nowExp < nextExp)
		{
			// Adds at most growTimeCount and stops exactly at the target, so the shown total never
			// passes nextExp.
			for( int i = 0; i < growTimeCount; ++i )
			{
				++IncExp;
				if( IncExp + nowExp >= nextExp ) { break; }
			}
			GrowNumUpdate();
		}
		else
		{
			// growEnd makes Update wait for the mouse that leaves the presentation.
			growEnd = true;
			CancelInvoke("GrowUpdate");
			return;
		}
	}

	//いくら経験値を加算するかで処理する
	void GrowNumUpdate()
	{
		// Everything is recomputed from the absolute total, so a skip and a normal tick are drawn
		// the same way.
		var nowtotalExp = IncExp + nowExp;

		int overlimit = baseCard.overLimit;

		// With an overlimit step the level cap uses genkaiNext, the value StartGenkaiAnim stored.
		if( Share.Instance.param.growOverlimit > 0 )
		{
			overlimit = genkaiNext;
		}

		// カードのレベル上限解放用計算
		var maxLevel = GameUtility.GetCardMaxLevel( baseCard.No, overlimit );

		// GetLv maps the total to a level; nowLevel holds the level drawn last, so a change means
		// at least one level was crossed since the previous tick.
		var Lv = GameUtility.GetLv( levelType, nowtotalExp );
		//次のレベルに上がっているならば処理する
		if ( nowLevel != Lv )
		{
			Share.Instance.sound.PlaySound( 7, 42, 0.0f );
			// レベルが上限に達した場合
			if( maxLevel == Lv )
			{
				// Reaching the cap shows MAX, otherwise LEVELUP; each tween is reset before
				// playing so it replays on every level-up.
				expAnimObj.transform.Find( "LV" ).GetComponent<NumberFont>().SetValue( Lv );

				// MAXを表示
				expAnimObj.transform.Find("MAX").gameObject.SetActive(true);
				var anim = expAnimObj.transform.Find("MAX").gameObject;
				anim.GetComponent<TweenAlpha>().ResetToBeginning();
				anim.GetComponent<TweenPosition>().ResetToBeginning();
				anim.GetComponent<TweenAlpha>().PlayForward();
				anim.GetComponent<TweenPosition>().PlayForward();
			}
			else
			{
				expAnimObj.transform.Find("LEVELUP").gameObject.SetActive(true);
				var anim = expAnimObj.transform.Find("LEVELUP").gameObject;
				anim.GetComponent<TweenAlpha>().ResetToBeginning();
				anim.GetComponent<TweenPosition>().ResetToBeginning();
				anim.GetComponent<TweenAlpha>().PlayForward();
				anim.GetComponent<TweenPosition>().PlayForward();
			}

			float growAdd = 40.0f;
			int addExp = Share.Instance.dataTableManager.GetCardExp( levelType, Lv )
				.exp;

			// The per-tick step is recalculated from the exp value for the new level.
			growTimeCount = (int)(addExp / growAdd);

			int number = SkillUtility.GetCardSkillValue( baseCard.No, Lv, 0 );

			expAnimObj.transform.Find("Skill/after_num").GetComponent<UILabel>().text = number.ToString();
		}

		nowLevel = Lv;

		// Experience inside the current level: the total minus the cumulative amount for this
		// level.
		var nowtotalLevelExp = nowtotalExp - Share.Instance.dataTableManager.GetCardExp( levelType, nowLevel ).total_exp;

		int maxExp = 0;

		// At the cap maxExp stays 0, and the remaining-to-next label shows 0.
		if( nowLevel < maxLevel )
		{
			maxExp = Share.Instance.dataTableManager.GetCardExp( levelType, nowLevel + 1 ).exp;
		}

		expAnimObj.transform.Find("EXP/EXP_num").GetComponent<UILabel>().text = nowtotalExp.ToString();
		expAnimObj.transform.Find("gaugebg").GetComponent<UIProgressBar>().value = (float)nowtotalLevelExp/maxExp;
		expAnimObj.transform.Find("NextLv/NextLv_num").GetComponent<UILabel>().text = maxExp != 0 ? ( maxExp-nowtotalLevelExp ).ToString() : "0";

		expAnimObj.transform.Find( "LV" ).GetComponent<NumberFont>().SetValue( nowLevel );

		//カードコストのSEを設定する
		if(seOn == 0)
		{
			// seOn cycles 0, 1, 2, so the count sound plays on every third redraw, rotating over
			// channels 0 to 4.
			Share.Instance.sound.PlaySound(0 + seChanels, 32, 0.0f);
			seChanels++;
			seChanels = seChanels % 5;
		}
		seOn++;
		seOn = seOn % 3;
	}

	void SetAnimeterHashInteger(GameObject obj,string hash, int num)
	{
		var anim = obj.GetComponent<Animator>();
		var animHash = Animator.StringToHash(hash);
		//ステートの設定
		anim.SetInteger(animHash,num);
	}

	void SetAnimeterBoolien(GameObject obj,string hash, bool flg)
	{
		var anim = obj.GetComponent<Animator>();
		var animHash = Animator.StringToHash(hash);
		//ステートの設定
		anim.SetBool(animHash,flg);
	}

	/// <summary>
	/// Fade callback: restores the menu roots hidden in Start, tells MenuDeck the growth has
	/// finished and removes this presentation.
	/// </summary>
	void GrowAnimEnd() {
		menuObj[0].SetActive( true );
		menuObj[1].SetActive( true );
		GameObject.Find("Controller").GetComponent<MenuDeck>().GrowEnd();
		Destroy( gameObject );
	}
}
