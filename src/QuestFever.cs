/*
 * Runs the fever mode of a quest. LotFever decides whether fever happens and, before it starts,
 * how many taps it lasts, whether a rainbow gem appears and how many coins it pays; LotKoukaku and
 * LotKakuteiDraw set separate chance flags. Init must run first, since it finds the UI and effect
 * objects every other method toggles. During play, ModeStart sets up input and damage per tap,
 * FeverMain handles each tap, FeverEnd counts taps toward feverMax, and Ichigeki plays out all
 * remaining taps at once; DrawResult then shows totals and End clears the flags. After
 * SetRestart(true), the lotteries take their results from Share.get().save instead of the random
 * draw.
 */
using UnityEngine;
using System.Collections;

/**
 * @brief FEVERシステムの流れ
 * 
 * FEVER開始
 * モード開始
 *      コンソールボタン表示
 *      feverCnt →1回目のfeverTap時に表示
 * 
 *      背景の変更
 *      継続率表示
 *      
 *      タップの受付・エフェクト
 *      feverCntインクリメント→回数表示
 *      継続率なら移動。終了なら、モード終了へ
 *      
 *      モード終了
*/
public class QuestFever : MonoBehaviour {
    /// <summary>
    /// Taps taken so far: FeverEnd increments it and compares it with feverMax, and it is shown as
    /// the hit count.
    /// </summary>
    private int feverCnt;
    /// <summary>
    /// Number of taps the fever lasts, fixed by LotFever: at least 5, plus one for each failed end
    /// draw.
    /// </summary>
    private int feverMax;

    private bool bKoukaku = false;
    private bool bKakuteiDraw = false;
    private bool bFever = false;

    public QuestAnimObject console;

    private QuestAnimObject lastAttackButton = null;    // ラストアタックボタン

    private QuestAnimObject ichigekiButton = null;      // 一撃ボタン

    private GameObject feverExplosion = null;   // ボス爆散　エフェクトオブジェ
    private GameObject lastAttackEffect = null; // ラストアタック　エフェクトオブジェ
    private GameObject collider = null;

    private GameObject tapEffect = null;

    private GameObject coinPrefab = null;

    private GameObject rainbowPrefab = null;

    private GameObject resultWindow = null;

    private GameObject keizokuritsu = null;
    private GameObject hitText = null;

    // hitカウント
    private GameObject fever_bg_effect = null;
    private GameObject fever_bg = null;
    private GameObject totalHit = null;
    private GameObject totalDamage = null;
    private GameObject totalCoin = null;
    private int totalDamageNum = 0;
    private int totalCoinNum = 0;
    private int totalNijidamaNum = 0;
    /// <summary>
    /// Whether a rainbow gem is pending: set during LotFever, cleared when Ichigeki or Explosion
    /// shows it.
    /// </summary>
    private bool bNijidama = false;
    /// <summary>
    /// Damage added per tap, computed in ModeStart as a tenth of the character's attack.
    /// </summary>
    private int feverAttackAtk;

    public QuestFever()
    {
        
    }

	/**
     * @brief FEVER・確定演出　抽選
     * @param _per : 確率
    */
    public void LotKakuteiDraw(int _per)
    {
        // Lot hits with a _per percent chance; a miss leaves an earlier true value in place, since
        // nothing here sets it back to false.
        if( Lot(_per) ){
            bKakuteiDraw = true;
        }
    }


	/**
	 * @brief 高確率抽選
	 * @param _per : 確率
	*/
    public void LotKoukaku(int _per)
    {
        if( Lot(_per) ){
            bKoukaku = true;
        }

        // On restart the saved flag replaces the random draw; a saved value of 1 means true,
        // anything else false.
        if (reStartTurn) {
            bKoukaku = (Share.get().save.Koukaku == 1)? true : false;
        }
    }

    
    /**
     * @brief FEVER, 高確率抽選であるか
     * @return 抽選された・・・true
    */
    public bool IsKoukaku(){
        // Rereads the saved flag on every call while restarting, so a value set by SetKoukaku does
        // not last in that state.
        if (reStartTurn) {
            bKoukaku = (Share.get().save.Koukaku == 1)? true : false;
        }
        return bKoukaku;
    }

    public void SetKoukaku(bool _bFlag)
    {
        bKoukaku = _bFlag; 
    }
    /**
     * @brief FEVER 抽選
     * @param _per : 確率
    */
    public void LotFever(int _per)
    {
        // On a hit, the counters are reset and the length and coin payout are drawn now, so the
        // coin total is known before any tap.
        if( Lot(_per) ){
            bFever = true;

            feverCnt = 0;
            feverMax = 5;
            totalDamageNum = 0;
            totalCoinNum = 0;

            bool bEnd = true;

            // 終了抽選
            while( bEnd )
            {
                if( LotFeverEnd()){ 
                    bEnd = false;
                }else {
                    feverMax++;
                }
            }

            // 虹玉
            for( int i = 0; i < feverMax; i++){
                // For each game there is a 1-in-1000 chance to set the gem flag; once set, it
                // stays set for the rest of the loop.
                if( Random.Range( 0, 1000 ) < 1 
                      && !bNijidama ) 
                {
                    bNijidama = true;
                }
                // Integer Random.Range excludes the upper bound, so each game adds 100 to 999
                // coins; five games give 500 to 4995.
                totalCoinNum += Random.Range(100,1000);
            }
        }

        // A restart replaces bFever, length, gem and coins with the saved state, whatever the
        // lottery drew.
        if (reStartTurn) {
            bFever = Share.get().save.bFever;
            feverMax = Share.get().save.feverGame;
            bNijidama = Share.get().save.bNijidama;
            totalCoinNum = Share.get().save.feverCoin;
        }
    }

    /**
     * @brief FEVERの抽選結果
     * @return bool
    */
    public bool IsFever()
    {
        return bFever;
    }

	public bool IsKakuteiDraw()
	{
		return bKakuteiDraw;
	}

    /**
     * @brief FEVER終了判定
    */
    public bool FeverEnd()
    {
        // Counts the current tap first, then returns true exactly when the count equals feverMax;
        // with feverMax 5 the fifth call returns true. Only equality ends the fever, so later
        // calls return false again.
        feverCnt++;

        if(feverCnt == feverMax)
        {
            return true;
        }

        return false;
    }

    public void ModeStart()
    {
        keizokuritsu.SetActive(true);

        collider.SetActive(true);

        // 10 percent, truncated to an int: attack 1234 gives 123 damage per tap.
        feverAttackAtk = (int)(QuestMyChara.atk * 0.1);

        QuestTouchController.bFeverTapKeep = false;

        bTapIchigeki = false;
        // bTapWait is static and shared; nothing in this class sets it back to false.
        bTapWait = true;
    }

    public void DrawKeizokuCnt( bool _active )
    {
        hitText.SetActive( _active );
    }

    public void DrawKeizokuInfo( bool _active )
    {
        keizokuritsu.SetActive( _active );
    }

    public void UpdateKeizokuCnt()
    {
        // The hit counter becomes visible once feverCnt reaches 1; at 0 it stays hidden.
        if( feverCnt == 1 ){
            DrawKeizokuCnt(true);
        }
        SetCountLabel( hitText, feverCnt, 3);

    }

    public void FeverMain()
    {
        // FeverTap does not advance feverCnt, so the count shown is whatever FeverEnd has reached.
        FeverTap();
        UpdateKeizokuCnt();
    }

	/**
	 * @brief FEVERでのタップ処理
	*/
    public void FeverTap()
    {
        Share.get().sound.PlaySound( (int)GameConst.SOUND_PLAYER_ID.QUEST, 105);

        // The coin and the tap effect spawn at the same random point, within ±1 on x and y, at
        // depth 3.
        float _x = Random.Range( -1.0f, 1.0f );
        float _y = Random.Range( -1.0f, 1.0f );

        Instantiate( coinPrefab , new Vector3(_x, _y, 3), Quaternion.identity);
        Instantiate( tapEffect, new Vector3(_x, _y, 3), Quaternion.identity);

        // Damage only accumulates here; DrawResult displays it.
        totalDamageNum += feverAttackAtk;

        GameMain.debugRightStr += "\n FeverTap [" + totalDamageNum + "+=" + feverAttackAtk + "] \n";
    }

    /**
     * @brief 一撃ボタン
     * @param _active : 表示活性
    */
    public void IchigekiButton( bool _active )
    {
        ichigekiButton.GobjSetActive( _active );
    }

	/**
	  * @brief FEVERタップの遅延
	 **/
    private IEnumerator LastAttackTapWait()
    {
        // Yields once per frame until bTapWait becomes false, and does nothing else.
        while( bTapWait )
        {
            yield return null;
        }
    }


	/**
	 * @brief FEVERタップラストアタック タップ開始
	 * @param _bActive ON/OFF
	*/
    public void Charge(bool _bActive)
    {
        // The input quad is turned off in both cases; only the charge effect follows _bActive.
        collider.SetActive( false );

        lastAttackEffect.SetActive( _bActive );
    }

	/**
	 * @brief FEVERタップ ラストアタック時
	*/
    public void LastAttack(bool _bActive)
    {
        // Only when showing the button does this disable input and start waiting on bTapWait;
        // hiding just hides the button.
        if( _bActive ){
            collider.SetActive(false);
            
            bTapWait = true;
            StartCoroutine( "LastAttackTapWait" );

        }

        lastAttackButton.GobjSetActive( _bActive );
    }
    public static bool bTapWait;

    public static bool bTapIchigeki = false;

    /**
     * @brief FEVERタップ 一撃発動時
    */
    public void Ichigeki()
    {
        // Plays the remaining taps in one go. FeverEnd counts each tap before FeverTap runs, so
        // starting from feverCnt 2 of 5, two taps play and the loop stops as the count reaches 5.
        while( false == FeverEnd() ){
            FeverTap();
        }

        // 虹玉が出現してた
        if( bNijidama ){
            
            Share.get().sound.PlaySound( (int)GameConst.SOUND_PLAYER_ID.QUEST, 110);

            Instantiate( rainbowPrefab , new Vector3(0 , -0.75f , 3 ) , Quaternion.identity );
            Instantiate( tapEffect, new Vector3(0, -0.75f, 3), Quaternion.identity);
            // The gem is counted and cleared here, so Explosion will not show it a second time.
            totalNijidamaNum++;
            bNijidama = false;
        }
    }

    public int IchigekiCnt(){
        // Taps left: feverMax 8 with feverCnt 3 gives 5.
        return ( feverMax - feverCnt );
    }
    /**
     * @brief FEVERタップ ボス爆散時
    */
    public void Explosion()
    {
        // 虹玉が出現してた
        if( bNijidama ){
            
            Share.get().sound.PlaySound( (int)GameConst.SOUND_PLAYER_ID.QUEST, 110 );

            Instantiate( rainbowPrefab , new Vector3(0 , -0.8f , 3 ) , Quaternion.identity );
            Instantiate( tapEffect, new Vector3(0, -0.8f, 3), Quaternion.identity);
            totalNijidamaNum++;
            bNijidama = false;
        }

        // The boss burst effect is cloned under the effect camera and kept in feverExplosion, so
        // DrawResult(false) can destroy it.
        GameObject effectObj = GameObject.Find( GameConst.OBJPATH.EFFECT_CAMERA );
        GameObject prefab = SkillUtility.LoadSkillEff( 401 );
        feverExplosion = DpUtility.Clone(prefab, effectObj.transform, true);
    }
    private bool reStartTurn = false;
    /**
     * @brief FEVERの終了
    */
    public void End()
    {
        bFever = false;
        bKakuteiDraw = false;
        bKoukaku = false;
        DrawKeizokuCnt(false);

        // Only the background is hidden here; fever_bg_effect is left to SetBgEffect.
        fever_bg.SetActive( false );

        collider.SetActive( true );
    }

    /**
     * @brief FEVERの結果画面
     * @param _bActive リザルト
    */
    public void DrawResult( bool _bActive )
    {
        // ボスは見せてるので、入力を止められない
        if( !_bActive ){
            collider.SetActive( false );
        }
        
        // Labels are written whether the window opens or closes; hits use 3 digits, damage and
        // coins 7.
        SetCountLabel( totalHit    , feverCnt , 3 );
        SetCountLabel( totalDamage , totalDamageNum , 7 );
        SetCountLabel( totalCoin   , totalCoinNum , 7 );
        
        resultWindow.SetActive( _bActive );

        // リザルトが活性したら、順にダメージ・コイン表示する
        if( _bActive ){
            // Both units are hidden first, so the coroutines below can reveal damage after 0.1 s
            // and coins after 0.2 s.
            resultWindow.transform.Find( unitOfDamage ).gameObject.SetActive (false);
            resultWindow.transform.Find( unitOfCoin ).gameObject.SetActive (false);

            StartCoroutine( RemainResult(resultWindow.transform.Find( unitOfDamage ).gameObject, 0.1f) );
            StartCoroutine( RemainResult(resultWindow.transform.Find( unitOfCoin ).gameObject,   0.2f) );

            GameMain.debugRightStr += "\n QuestFeverResult feverCnt=[" + feverCnt + "] totalDamageNum[" + totalDamageNum + "] totalCoinNum[" + totalCoinNum + "]\n";
        

        }else{
            // ボスのエフェクトを消す
            if( feverExplosion != null ){
                Destroy( feverExplosion );
                feverExplosion = null;
            }
        }
    }

    /**
     * @brief 待ち時間の後に表示する
     * @param obj : 表示するゲームオブジェ
     * @param wait : 待ち時間
    */
    private IEnumerator RemainResult( GameObject obj , float wait )
    {
        yield return new WaitForSeconds( wait );

        obj.SetActive ( true );
    }

    public void ConsoleHide( bool _bActive )
    {
        console.GobjSetActive( _bActive );
    }

    public void ScreenFocus()
    {
        console.SetTrigger("FOCUS");
    }

    public void SetBgEffect( bool _bActive )
    {
        fever_bg_effect.SetActive( _bActive );
        fever_bg.SetActive( _bActive );
    }

    private bool LotFeverEnd()
    {
        // Random.Range(0,100) yields 0 to 99, so this hits 5% of the time.
        if( Random.Range(0 , 100) < 5 )
        {
            return true;
        }

        return false;
    }

    private bool Lot(int _per)
    {
        // Same scale: _per 30 gives 30%, 0 or less never hits, and 100 or more always hits.
        if( Random.Range(0 , 100) < _per)
        {
            return true;
        }
        return false;
    }

    public void Init()
    {
        // Objects found here are cached for later toggling, and most start hidden, so every other
        // method needs Init to have run.
        ichigekiButton = new QuestAnimObject();
        ichigekiButton.Init( GameConst.OBJPATH.UIROOT +"/front_Camera/777_fever/fever_mask/ichigeki_button" );
        ichigekiButton.GobjSetActive( false );

        console = new QuestAnimObject();
        console.Init( GameConst.OBJPATH.UIROOT +"/front_Camera/777_fever/fever_mask" );

        lastAttackButton = new QuestAnimObject();
        lastAttackButton.Init( GameConst.OBJPATH.UIROOT +"/front_Camera/777_fever/last_attack" );
        lastAttackButton.GobjSetActive( false );

        lastAttackEffect = GameObject.Find (  GameConst.OBJPATH.EFFECT_CAMERA + "/lastattack_charge" );
        lastAttackEffect.SetActive( false );

        collider = GameObject.Find ( GameConst.OBJPATH.CONSOLE_CAMERA + "/collision_quad" );
        collider.SetActive( false );

        coinPrefab = (GameObject)Resources.Load( "Quest/coin" );

        rainbowPrefab = (GameObject)Resources.Load( "Quest/rainbow_gem" );

        tapEffect = (GameObject)Resources.Load( "Quest/tap_effect" );

        totalHit = GameObject.Find ( GameConst.OBJPATH.UIROOT +"/front_Camera/777_fever/result/hit/parent" );
        
        totalDamage = GameObject.Find ( GameConst.OBJPATH.UIROOT +"/front_Camera/777_fever/result/total_damage/parent" );
        totalDamageNum = 0;

        totalCoin = GameObject.Find ( GameConst.OBJPATH.UIROOT +"/front_Camera/777_fever/result/coins_get/parent" );
        totalCoinNum = 0;

        totalNijidamaNum = 0;

        resultWindow = GameObject.Find ( GameConst.OBJPATH.UIROOT +"/front_Camera/777_fever/result" );
        resultWindow.SetActive( false );

        keizokuritsu = GameObject.Find ( GameConst.OBJPATH.UIROOT +"/front_Camera/777_fever/keizokuritsu" );
        keizokuritsu.SetActive( false );

        hitText = GameObject.Find( GameConst.OBJPATH.UIROOT+"/front_Camera/777_fever/hit_text"  );
        hitText.SetActive( false );

        
        fever_bg_effect = GameObject.Find( "bgeffect Camera/effect/fever_bg_effect" );
        fever_bg_effect.SetActive( false );
        
        fever_bg = GameObject.Find ( GameConst.OBJPATH.BG_CAMERA+"/fever_bg" );
        fever_bg.SetActive( false );


        bKoukaku = false;
        bKakuteiDraw = false;

        // Both flags were just cleared; a restart then restores Koukaku from the save.
        if (reStartTurn) {
             bKoukaku = (Share.get().save.Koukaku == 1)? true : false;
        }
    }

    private const string unitOfDamage = "total_damage";
    private const string unitOfCoin = "coins_get";

    /**
     * @brief 結果表示・ヒットカウントの表示
     * @param gobj : 親ゲームオブジェ
     * @param num : 数値
     * @param digitMax : 最大桁数
    */
    public void SetCountLabel( GameObject _parent, int _num ,int _digitMax)
    {

        int digit = _num;

        GameObject digitObj;
        bool createFlag=true;

        // Children digit1 to digitN hold ones, tens, hundreds and so on. One decimal digit is used
        // per child until the remainder is below 10, and later children are hidden. For example,
        // 42 with 3 digits shows 2 in digit1 and 4 in digit2 and hides digit3; 0 shows a single 0;
        // digits beyond _digitMax are not shown.
        for( int i = 0; i < _digitMax; i ++){
            digitObj = _parent.transform.FindChild("digit"+(1+i)).gameObject;

            // 先頭から
            if( createFlag ){
                
                // The sprite name is rush_num plus the current ones digit.
                digitObj.GetComponent<UISprite>().spriteName = "rush_num" + ( digit % 10 );
                digitObj.SetActive(true);

                // 余剰０で描けたので
                if( digit< 10 ){
                    createFlag=false;
                }else{
                    digit /= 10;
                }
            // 以降非表示
            }else{
                digitObj.SetActive(false);
            }
        }
    }
    public bool GetNijidama(){ 
        return bNijidama;
    }
    public int GetGameMax()
    {
        return feverMax; 
    }
    /// <summary>
    /// Must be set before Init and the lottery calls for the saved values to take effect.
    /// </summary>
    public void SetRestart(bool flg) {
        reStartTurn = flg;
    }
    public int GetTotalCoin(){return totalCoinNum;}
}
