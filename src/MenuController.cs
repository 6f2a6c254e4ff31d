/*
 * Runs the menu scene from login to page navigation. Start gathers the header, the footer and
 * every page under MenuParent and PopUpParent, hides them, and disables all colliders. StartMenu
 * then waits for master data and, when tutorialFlag[5] is 1, for resource downloads before
 * HomeConnect walks a chain of server requests; each reply re-enters HomeConnect at the next step
 * of homeConnectKind. When the chain reaches NONE, MenuIniteFinish loads the sound bundles and
 * ConnectResponse shows the first page. From then on PageChange swaps pages by the text before the
 * underscore in a page name, and Update counts stamina and energy recovery from tick timestamps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class MenuController : MonoBehaviour {
    /**
     * スタミナ回復時間
     * 5分
     */
    private const float STAMINA_UPDATE_TIME = 300;

    /**
     * エナジー回復時間
     * 30分
     */
    private const float ENERGY_UPDATE_TIME = 1800;

    /**
     * エナジーMAX
     */
    public const int ENAGRY_MAX = 3;

	//ページ名

    public const string HOME_STR = "home";
    /// <summary>
    /// Section prefixes, shared with HOME_STR. OnButtonFooter matches footer object names against
    /// them, and PageChange and OpenWebCall match the text before '_' or ',' against them.
    /// </summary>
    public const string QUEST_STR = "quest";
    public const string DECK_STR = "deck";
    public const string GACGA_STR = "gacha";
    public const string BATTLE_STR = "battle";
    public const string SHOP_STR = "shop";
    /// <summary>
    /// Appended to a footer name to form that section's top page. For example, "quest" + "_top"
    /// gives "quest_top", which OnButtonFooter uses to ignore a press on the page already shown.
    /// </summary>
    public const string TOP_STR = "_top";
	
	//ページ管理クラス

    GameObject footerObj;
    GameObject headerObj;
    /// <summary>
    /// Badge objects under the present and mission header buttons. Start hides them and Update
    /// turns them on or off from param.getPresent and param.getMission.
    /// </summary>
    GameObject presentBangObj;
    GameObject missionBangObj;
    /// <summary>
    /// Every child of MenuParent, then every child of PopUpParent, in child order, all set inactive
    /// in Start. PageChange and GetPageObj search it by name and take the first match.
    /// </summary>
    List<GameObject> pageList = new List<GameObject> ();
    /// <summary>
    /// Empty until ConnectResponse sets it. PageChange reads it to Term and hide the leaving page
    /// before overwriting it, and OnButtonFooter and OpenWebCall branch on it.
    /// </summary>
    public	string nowPage = string.Empty;  //現在のページ名

    /// <summary>
    /// Set before a blind fade starts. The pageChange callback reads it when the fade finishes, so
    /// the last value written before the fade ends is the page opened.
    /// </summary>
    string nextPageName;

	//カードMAXポップアップ管理クラス

    GameObject CardMaxPopUp;
    Transform popUpParent;
    GameObject popupError;
    
	//スタミナ管理用

    string staminaRemaing = string.Empty;   
    /// <summary>
    /// Holds DateTime.Now.Ticks (100 ns units) at the start of the current stamina recovery
    /// interval. Zero means unset, and Update then replaces it with now.
    /// </summary>
    long   staminaTimeNano;    

    /**
     * エナジー管理用
     */
    long   EnagyTimeNano;   

    /// <summary>
    /// Flipped by the touchStetus header button and passed to StetusBer.SetStatusBar.
    /// </summary>
    bool statusBar;    //ステータスバーの表示非表示

    /// <summary>
    /// Exists only while the account button is held. Update writes countdowns into it whenever it
    /// is non-null.
    /// </summary>
    GameObject touchAccountObj;     //アカウントステータスページ
    /// <summary>
    /// One slot shared by the retry, day-change and tutorial popups. OnButtonPop00 and
    /// OnButtonTutorialNotice act on whichever popup was cloned last.
    /// </summary>
    GameObject popupObj;    //リソース不足ポップアップ


    // リトライで再ログインフラグ
    public bool retryFlg;

    // webviedを開いているときにエラーが発生した時用
    public bool webviewFlg;

    // ログインAPI起動時の通信フラグ
    HOME_CONNECT_KIND homeConnectKind = HOME_CONNECT_KIND.USER;
    
    /// <summary>
    /// ログイン時のAPIの種別
    /// </summary>
    enum HOME_CONNECT_KIND
    {
        /// <summary>
        /// The steps run in this order, except that DECKCHECK jumps straight to PICBOOKCHECK when
        /// the deck count already matches. NONE is the last step, and MenuConnectError checks for
        /// it to tell a login-chain failure from a later one.
        /// </summary>
        USER = 0,           // ユーザー情報
        LOGINBONUS,         // ログインボーナス
        DECKCHECK,          // 個数制限チェック
        DECKCHENGE,         // デッキ情報取ってく
        DECKUPDATE,         // デッキ情報取ってく
        PICBOOKCHECK,       // 図鑑情報けっけー！
        NONE
    }

    /// <summary>
    /// Chooses the phase in connectMissionOk: the mission reply comes first, then the challenge
    /// reply.
    /// </summary>
    CONNECT_RESPONSE responseState;

	//通信後の挙動タイプ

    enum CONNECT_RESPONSE
    {
        MISSION,    //ミッションポップアップ   
        CHALLENGE,  //チャレンジ  
    }

    /// <summary>
    /// Wires the header, back button, page list and layout, then leaves every collider under UI
    /// Root disabled. Nothing can be tapped until ConnectResponse enables them again.
    /// </summary>
    void Start () {
    	
    	//シェア

        Share.get ();
		
		
		//フッター

        footerObj = GameObject.Find ("Footer");
		
		//ヘッダー
		
        headerObj = GameObject.Find ("Header");

        // These paths must exist under Header, or Start throws before the page list is built.
        presentBangObj = headerObj.transform.Find ("header_bg/presentbox_but/bang").gameObject;
        missionBangObj = headerObj.transform.Find ("header_bg/mission_but/bang").gameObject;
        presentBangObj.SetActive (false);
        missionBangObj.SetActive (false);
        
        //戻るボタン  

        base.gameObject.AddComponent (typeof(DpBackButton));

        // Menu pages are registered first and all start hidden. ConnectResponse later activates
        // the one named by param.MenuTop.
        Transform menuParent = GameObject.Find ("MenuParent").transform;
        for (int i = 0; i < menuParent.childCount; i++) {
            pageList.Add (menuParent.GetChild (i).gameObject);
            menuParent.GetChild (i).gameObject.SetActive (false);
        }
        
        //ポップアップページ

        popUpParent = GameObject.Find ("PopUpParent").transform;
        // Popup pages join the same list after the menu pages. A name present in both parents
        // therefore resolves to the MenuParent object.
        for (int i = 0; i < popUpParent.childCount; i++) {
            pageList.Add (popUpParent.GetChild (i).gameObject);
            popUpParent.GetChild (i).gameObject.SetActive (false);
        }
       
        // デッキカード、デッキキャラの前回保存しておいた使用デッキを設定
        Share.get ().param.userData.useDeck = Share.get ().save.useDeck;

        // Every UIButton under the header shares OnButtonHeader, which switches on the pressed
        // button's object name.
        foreach (UIButton buttons in headerObj.GetComponentsInChildren<UIButton> ()) {
            //ボタンのコールバック
            EventDelegate.Add (buttons.onClick, OnButtonHeader);
        }

        //ブラインドアップ

        Blind.StartFade (false, null, string.Empty, 1.0f);
        
        //テーブルデータ読み込みは水の中

        if (Share.get ().dataTableManager.dataState != DataTableManager.DATA_STATE.DATA_COMPLETE) {
            // Set only while master data is incomplete. StartMenu then polls dataState until it
            // reports DATA_COMPLETE.
            Share.get ().dataTableManager.ChackStart = true;
        }
        
        //縦長レスポンシブ対応

        if (((float)Screen.height / (float)Screen.width) <= 1.5f) {
            // Screens at most 1.5 times as tall as wide use a 720 reference width and an anchored
            // footer. A 1280x1920 portrait screen gives 1.5 and takes this branch; a 1080x1920
            // screen gives about 1.78 and keeps the scene defaults.
            GameObject.Find ("UI Root").GetComponent<UIRoot> ().manualWidth = 720;
            footerObj.GetComponent<UIAnchor> ().enabled = true;
        }
        
        
        //リソース初期化
        
        //既にデータ存在していたらローディング
        if(Share.get ().save.tutorialFlag[5] == 1) {
            // The same tutorialFlag[5] == 1 test selects InitLoad here and the download coroutine
            // in StartMenu. Any other value takes Init and goes straight to login.
            Share.get().resource.InitLoad();
        }
        else {
            Share.get().resource.Init();
        }       

        //webviewを使ったかのフラグ
        webviewFlg = false;

        //PopUPが開いているとき（サーバー接続中も）はボタンのコライダーを無効化しておく
        DpUtility.SetColliderInChildren (GameObject.Find ("UI Root"), false);
        
        // The rest of setup runs as a coroutine across frames; Start returns right away.
        StartCoroutine ("StartMenu");
    }

    /// <summary>
    /// マスターデータロードが終わるまで通信を行わない
    /// </summary>
    IEnumerator StartMenu () {
        //ローディング！

        Share.get ().sceneManager.ConnectScreen (null);

        // Polls once per frame and shows progress as count/total, for example "Loading...12/40",
        // until master data is complete.
        while (Share.get ().dataTableManager.dataState != DataTableManager.DATA_STATE.DATA_COMPLETE) {
            Share.get ().sceneManager.loadingString = "Loading..." + Share.get ().dataTableManager.dataCounter + "/" + Share.get ().dataTableManager.GetMasterLength ();
            yield return null;
        }

        // Then waits for a pending scene load. SceneManager clears nowLoading one second after a
        // level finishes loading.
        while (Share.get().sceneManager.nowLoading) {
            yield return null;
        }
        
        // ダウンロードフラグ
        if (Share.get ().save.tutorialFlag [5] == 1) {
            StartCoroutine ("ResouceDownLoad");
        } 
        // ネクストログイン
        else {
            // Setting retryFlg means a failure inside the login chain makes ConnectError fall back
            // to OnButtonRetray.
            retryFlg = true;
            HomeConnect ();
        }
    }
    
    /// <summary>
    /// 全て（ロードが終わるまで通信を行わない）
    /// </summary>
    IEnumerator ResouceDownLoad () {
        // Shows the not-cached count and downloaded bytes every frame until all resources are
        // present. If isRetry is seen, it shows a popup whose button sends the game to the Title
        // scene and ends the coroutine without logging in.
        while (!Share.get().resource.IsAllDownload())  {
            //読み込み状態
            Share.get().sceneManager.loadingString = "DownLoading..." + Share.get().resource.notCashCount + "/" + Share.get().resource.notCashCountMax;
            Share.get().sceneManager.lodingSubString = true;
            Share.get ().sceneManager.loadingSubString = Share.get().resource.downloadBype + " bytes";

            if (Share.get().resource.isRetry) {
                popupObj = DpUtility.Clone ((GameObject)Resources.Load ("Prefab/pop01"), popUpParent, true);
                popupObj.transform.Find ("pop/text").GetComponent<UILabel> ().text = "リソースの取得に失敗しました。\n再ダウンロードを行います。";
                foreach (UIButton buttons in popupObj.GetComponentsInChildren<UIButton> ()) {
                    EventDelegate.Add (buttons.onClick, OnButtonPop00);
                }
                Share.get().sceneManager.ConnectScreenFinish ();
                yield break;
            }

            yield return null;
        }

        // Checked once more after the loop, so a failure flagged on the frame the last download
        // ends still stops the login.
        if (Share.get().resource.isRetry) {
            popupObj = DpUtility.Clone ((GameObject)Resources.Load ("Prefab/pop01"), popUpParent, true);
            popupObj.transform.Find ("pop/text").GetComponent<UILabel> ().text = "リソースの取得に失敗しました。\n再ダウンロードを行います。";
            foreach (UIButton buttons in popupObj.GetComponentsInChildren<UIButton> ()) {
                EventDelegate.Add (buttons.onClick, OnButtonPop00);
            }
            Share.get().sceneManager.ConnectScreenFinish ();
            yield break;
        }
        
        // Clears the download progress text before the login chain starts.
        Share.get().sceneManager.loadingString = string.Empty;
        // ログイン
        retryFlg = true;
        HomeConnect ();
    }
    
    /**
     * 通信エラーしたかのチェック
     */
    void MenuConnectError() {
        //通信（APIを叩きに行く）結果がエラーの時はNG

        switch (Share.get().network.GetStatusString()) {
        //タイムアウト
        case "NG_TIMEOUT":
            // Timeout and no-signal errors pass no delegate. ConnectError then picks
            // OnButtonRetray or OnButtonConnect from retryFlg.
            ConnectError(true, "通信エラーです。\n\n(code:{0})");
            CloseConnectingPopup();
            MenuController.PopUpBlind(true);
            break;
        //圏外なのでログインできません
        case "NG_KENGAI":
            ConnectError(true, "接続に失敗しました。\n通信環境の良い場所で\nお試しください。");
            CloseConnectingPopup();
            MenuController.PopUpBlind(true);
            break;
        case "NG":
            // During the login chain the step is reset to USER, so the delegated HomeConnect call
            // restarts the whole sequence from the account request.
            if (homeConnectKind != MenuController.HOME_CONNECT_KIND.NONE) {
                homeConnectKind = MenuController.HOME_CONNECT_KIND.USER;
                ConnectError(true, string.Format("通信エラーです。\n\n(code:{0})", -1), this, "HomeConnect");
            }
            else {
                // delegateObj is null here, so ConnectError ignores the method name and uses its
                // retryFlg fallback. After the chain, retryFlg is false, so that fallback is
                // OnButtonConnect.
                ConnectError(true, "通信エラーです。\n\n(code:{0})", null, "OnButtonRetray");
            }
            CloseConnectingPopup();
            MenuController.PopUpBlind(true);
            break;
        default:
            // Any other status, including success, is only logged.
            Debug.Log("<color=red>MenuConnectError:" + Share.get().network.GetStatusString() + "</color>");
            break;
        }
    }

    /// <summary>
    /// 順番にサーバーへ問い合わせます
    /// </summary>
    void HomeConnect () {
        //次の種別に変更
        switch (homeConnectKind) {
        // Each request passes "HomeConnect" as its success callback, so the step is advanced
        // before sending and the reply re-enters at the next case. Steps with nothing to send
        // recurse at once. For example, USER sends the account request with the kind already set
        // to LOGINBONUS, and the reply runs the LOGINBONUS case.
        case HOME_CONNECT_KIND.USER :                   //ログイン（アカウントステータス）
            homeConnectKind = HOME_CONNECT_KIND.LOGINBONUS;
            GameUtility.SendHome (gameObject, "HomeConnect", "MenuConnectError");
            break;

        case HOME_CONNECT_KIND.LOGINBONUS:              // ログインボーナス
            // Applies the reply of the USER request before the login bonus flag is read.
            Connect.ConnectHone ();
            if (Share.get ().getLoginBonusFlag) {
                Share.get ().getLoginBonusFlag = false;
                Share.get ().missionController.missionCheckLogin ();
                Apsalar.SendEvent("common_login");
            }
            homeConnectKind = HOME_CONNECT_KIND.DECKCHECK;
            // With a mission update pending, the update's reply enters DECKCHECK; otherwise
            // DECKCHECK runs now.
            if (Share.get ().missionController.SendFlag) {
                GameUtility.SendMissionUpdate (gameObject, "HomeConnect", "MenuConnectError", 32768);
            } else {
                HomeConnect ();
            }
            break;

        case HOME_CONNECT_KIND.DECKCHECK:              // デッキ総数のチェック
            // The pending flag is cleared only here, after the update's reply, and a clear popup
            // check is queued for the next Update.
            if (Share.get ().missionController.SendFlag) {
                Share.get ().missionController.SendFlag = false;
                GameUtility.clearMissionPreReset ();
                Share.get ().missionController.ClearPopupFlag = true;
            }
            // The allowed number of decks comes from the rank table entry for the user's current
            // level.
            Share.get ().param.userData.maxDeckCnt = Share.get ().dataTableManager.GetUserRank (Share.get ().param.userData.lv).deck_count;

            // クライアントのデッキ最大数返却数との比較
            if (Share.get ().param.userData.deckData.Count != Share.get ().param.userData.maxDeckCnt) {
                JSONObject jsonDeckData = new JSONObject (JSONObject.Type.ARRAY);
                // Deck 0 must exist here; it is the template for every added deck.
                Param.DeckData baseDeck = Share.get ().param.userData.deckData [0];
                for (int i = 0; i < Share.get ().param.userData.maxDeckCnt; ++i) {
                    if (Share.get ().param.userData.deckData.Count < i + 1) {
                        JSONObject deckData = new JSONObject (JSONObject.Type.OBJECT);
                        Share.get ().param.userData.deckData.Add (baseDeck);
                        deckData.AddField ("user_id", Share.get ().save.uId);
                        deckData.AddField ("deck_id", i + 1);
                        deckData.AddField ("deck_type", 0);
                        deckData.AddField ("user_mycharacter_id", baseDeck.mychar.uniqueID);
                        // Nine card slots, numbered card_id_1 to card_id_9; an empty slot is sent
                        // as id 0.
                        for (int ii = 0; ii < 9; ++ii) {
                            if (baseDeck.card [ii] != null) {
                                deckData.AddField ("card_id_" + (ii + 1), baseDeck.card [ii].UniqueID);
                            } else {
                                deckData.AddField ("card_id_" + (ii + 1), 0);
                            }
                        }
                        jsonDeckData.Add (deckData);
                    }
                }
                // Its reply enters DECKCHENGE, which reloads every deck from the server.
                GameUtility.SendDeckInsert (gameObject, "HomeConnect", "MenuConnectError", jsonDeckData);
                homeConnectKind = HOME_CONNECT_KIND.DECKCHENGE;
            } else {
                // The counts already match, so both deck steps are skipped.
                homeConnectKind = HOME_CONNECT_KIND.PICBOOKCHECK;
                HomeConnect ();
            }
            break;

        //デッキの情報を取ってきます
        case HOME_CONNECT_KIND.DECKCHENGE:
            // The fetched decks are applied by Connect.ConnectDeckData in the DECKUPDATE step that
            // the reply enters.
            GameUtility.SendGetDeck (gameObject, "HomeConnect", "MenuConnectError");
            homeConnectKind = HOME_CONNECT_KIND.DECKUPDATE;
            break;
        
        case HOME_CONNECT_KIND.DECKUPDATE:
            Connect.ConnectDeckData ();
            homeConnectKind = HOME_CONNECT_KIND.PICBOOKCHECK;
            HomeConnect ();
            break;
        
        case HOME_CONNECT_KIND.PICBOOKCHECK:           // 図鑑情報取得
            homeConnectKind = HOME_CONNECT_KIND.NONE;
            // The picture book list is requested only when both counts are zero. NONE repeats the
            // same test to decide whether to apply the reply.
            if (Share.get ().param.picBookNumPre == 0 &&
                Share.get ().param.picBookNum == 0) {
                GameUtility.SendPictureBooks (gameObject, "HomeConnect", "MenuConnectError");    
            } else {
                HomeConnect ();
            }       
            break;
        
        case HOME_CONNECT_KIND.NONE :
            if (Share.get ().param.picBookNumPre == 0 &&
                Share.get ().param.picBookNum == 0) {
                Connect.ConnectPicBook ();
            }
            // Login is done: from here on, connection errors without a delegate fall back to
            // OnButtonConnect instead of a reconnect.
            retryFlg = false;
            StartCoroutine ("MenuIniteFinish");
            break;
        }
    }

    //終わったで！戻ってこーい！

    IEnumerator MenuIniteFinish () {
        // サウンドのアセットバンドルを読み込む
        if (Share.get ().sound.bundleBgmMenu == null) {
            // Each of the three sound bundles is loaded only while its slot is still null. The
            // coroutine waits for the download before storing the bundle, so bundles loaded on an
            // earlier visit are skipped.
            int bundleNum = Share.get ().resource.GetAssetBundleNum ("other/BGM_MENU");
            yield return StartCoroutine (Share.get ().resource.GetAssetBundle (bundleNum));
            Share.get ().sound.bundleBgmMenu = Share.get ().asset [bundleNum].bundle;
        }
        if (Share.get ().sound.bundleSe == null) {
            int bundleNum = Share.get ().resource.GetAssetBundleNum ("other/SE");
            yield return StartCoroutine (Share.get ().resource.GetAssetBundle (bundleNum));
            Share.get ().sound.bundleSe = Share.get ().asset [bundleNum].bundle;
        }
        if (Share.get ().sound.bundleVoice == null) {
            int bundleNum = Share.get ().resource.GetAssetBundleNum ("other/VOICE");
            yield return StartCoroutine (Share.get ().resource.GetAssetBundle (bundleNum));
            Share.get ().sound.bundleVoice = Share.get ().asset [bundleNum].bundle;
        }
        Share.get ().sceneManager.ConnectScreenFinish ();
		// Waits 0.35 seconds after closing the loading screen before the first page is built.
		yield return new WaitForSeconds (0.35f);
        ConnectResponse ();
        GameObject.Find("LocalNotifi").GetComponent<gameLocalNotifi>().setSending();
        DpNGUIUtility.SetMultiTouch (false);
    }

    //ローディングまで出来たら（戻ってきたら）次の画面へ遷移

    void ConnectResponse () {
    	
    	//ホームページ
        Transform pageParent = GameObject.Find ("MenuParent").transform;
        // The starting page comes from param.MenuTop, and MenuParent must have a child with
        // exactly that name.
        nowPage = Share.get ().param.MenuTop;
        
        //ログイン上げ
        bool tutorialOpen = false;
        if (Share.get ().save.tutorialFlag[5] == 1) { 
            tutorialOpen = true;
        }
        
        // nowPage already equals the target, so PageChange first runs Term for this same section
        // and hides the page. It then shows the page again through pageList and runs PageInit.
        pageParent.Find (Share.get ().param.MenuTop).gameObject.SetActive (true);
        PageChange (nowPage);
        headerObj.SetActive (true);
        // Called after the header is shown, because UpdateHeader does nothing while the header is
        // inactive.
        UpdateHeader ();
        Transform footerParent = GameObject.Find ("Footer").transform; 
        // Every footer badge is hidden first; FotterEventUpdate then turns on the ones that apply.
        footerParent.Find ("home/bang").gameObject.SetActive (false);
        footerParent.Find ("home/Icon_kopanda00").gameObject.SetActive (false);
        footerParent.Find ("shop/bang").gameObject.SetActive (false);
        footerParent.Find ("shop/Icon_kopanda00").gameObject.SetActive (false);
        footerParent.Find ("quest/bang").gameObject.SetActive (false);
        footerParent.Find ("quest/MarkFooterEvent").gameObject.SetActive (false);
        footerParent.Find ("quest/Icon_kopanda00").gameObject.SetActive (false);
        footerParent.Find ("deck/bang").gameObject.SetActive (false);
        footerParent.Find ("deck/MarkFooterCampaign").gameObject.SetActive (false);
        footerParent.Find ("deck/Icon_kopanda00").gameObject.SetActive (false);
        footerParent.Find ("gacha/bang").gameObject.SetActive (false);
        footerParent.Find ("gacha/MarkFooterNew").gameObject.SetActive (false);
        footerParent.Find ("gacha/Icon_kopanda00").gameObject.SetActive (false);
        FotterEventUpdate ();     
        // Starts the stamina interval now, so Update measures elapsed time from the menu's first
        // frame.
        staminaTimeNano = System.DateTime.Now.Ticks;

        //PopUpが開いているかどうかを確認して Colliderを有効化
        DpUtility.SetColliderInChildren (GameObject.Find ("UI Root"), true);

        Share.get ().missionController.ClearPopupFlag = true;

        // Only these starting pages change the BGM, and deck_mychara hides the header instead. Any
        // other page keeps the current track.
        if (nowPage == "home_top")
            Share.get ().sound.PlaySoundBgm (7, false);
        else if (nowPage == "gacha_top") {
            Share.get ().sound.PlaySoundBgm (20, false);
            Share.get().missionController.ClearPopupFlag = true;
        }
        else if (nowPage == "quest_top")
            Share.get ().sound.PlaySoundBgm (8, true);
        else if (nowPage == "quest_raidSelect")
            Share.get ().sound.PlaySoundBgm (8, true);
        else if (nowPage == "deck_mychara") {
            headerObj.SetActive (false);
        }

        if (tutorialOpen) {
			// Sent by method name, so any component on this object that defines OpenLoginBonus
			// handles it.
			gameObject.SendMessage("OpenLoginBonus");
        }

        Share.get ().sceneManager.CloseSceneShutter ();
        
        Share.get().resource.EnemyCashClear();
    }

    /// <summary>
    /// アイコンから更新
    /// </summary>
    public void FotterEventUpdate () {
        
        Transform footerParent = GameObject.Find ("Footer").transform;
        
        // The gacha mark shows while the current gacha icon value differs from the value stored in
        // save. The quest mark below follows the same rule.
        if (GameUtility.GetGachaIcon () != Share.get().save.gachaFotterEvent) {
            footerParent.Find ("gacha/MarkFooterNew").gameObject.SetActive (true);
            footerParent.Find ("gacha/Icon_kopanda00").gameObject.SetActive (true);
        } else {
            footerParent.Find ("gacha/MarkFooterNew").gameObject.SetActive (false);
            footerParent.Find ("gacha/Icon_kopanda00").gameObject.SetActive (false);
        }
        
        if (GameUtility.GetEventIcon () != Share.get().save.questFotterEvent) {
            footerParent.Find ("quest/MarkFooterEvent").gameObject.SetActive (true);
            footerParent.Find ("quest/Icon_kopanda00").gameObject.SetActive (true);
        } else {
            footerParent.Find ("quest/MarkFooterEvent").gameObject.SetActive (false);
            footerParent.Find ("quest/Icon_kopanda00").gameObject.SetActive (false);
        }

        // フェス切り替え分をバグらせないために初期化

        Share.get ().param.eventData.fesFlg = 0;
        
        // The shop badge is turned on at the first shop entry that is active, inside its start/end
        // window, and flagged default. This loop never turns the badge off.
        for (int i = 0; i < Share.get().dataTableManager.shopTable.Length; ++i) {
        
            if (Share.get().dataTableManager.shopTable [i].active_flag == 1 && GameUtility.NtpDateTimeCheck (Share.get().dataTableManager.shopTable [i].start_at,
                                                                                                             Share.get().dataTableManager.shopTable [i].end_at)) {
                if (Share.get().dataTableManager.shopTable [i].default_flag == 1) {
                    footerParent.Find ("shop/bang").gameObject.SetActive (true);
                    break;
                }
            }
        }
    }
    
    /// <summary>
    /// Coroutine helper for callers to start with StartCoroutine; it deactivates the object after
    /// the delay.
    /// </summary>
    public IEnumerator DisableObject (GameObject obj, float time) {
        yield return new WaitForSeconds(time);
        obj.SetActive (false);
        yield return null;
    }


    /// <summary>
    /// Same as DisableObject, but destroys the object after the delay.
    /// </summary>
    public IEnumerator DestroyObject (GameObject obj, float time) {
        yield return new WaitForSeconds(time);
        Destroy (obj);
        yield return null;
    }

    //ステータス
    
    public void UpdateHeader () {
        // Returns at once while the header is hidden, so callers must call it again after showing
        // the header.
        if (!headerObj.activeSelf) {
            return;
        }
        Transform statusFrame = headerObj.transform.Find ("header_bg");
        // A level below 1 is treated as 1 for the rank lookups, but the rank label shows the raw
        // level.
        int lvPara = Share.get ().param.userData.lv > 0 ? Share.get ().param.userData.lv : 1;
        statusFrame.Find ("user_name").GetComponent<UILabel> ().text = Share.get ().param.userData.nickName;
        statusFrame.Find ("coin_num").GetComponent<UILabel> ().text = string.Format("{0:N0}", Share.get ().param.userData.coin);
        statusFrame.Find ("nijidama_num").GetComponent<UILabel> ().text = Share.get ().param.userData.diamond.ToString();
        statusFrame.Find ("rank_text/rank_num").GetComponent<UILabel> ().text = Share.get ().param.userData.lv.ToString ();
        USER_RANK nowRank = Share.get ().dataTableManager.GetUserRank (lvPara);
        USER_RANK nextRank = Share.get ().dataTableManager.GetUserRank (lvPara + 1);
        // A null next rank means the current rank is the highest. It is shown as 0 remaining with
        // a full gauge.
        if (nextRank != null) {
            //	今のランクの開始時からのexp
            int rankExp = Share.get ().param.userData.exp - nowRank.total_exp;
            // nextRank.exp is the size of the current rank's span. For example, total_exp 1000,
            // exp 1250 and next exp 500 give rankExp 250, 250 shown as remaining, and a gauge of
            // 0.5.
            statusFrame.Find ("exp_text/exp_num").GetComponentInChildren<UILabel> ().text = string.Format("{0:N0}", (nextRank.exp - rankExp)) ;
            statusFrame.Find ("exp_text/exp_gauge").GetComponent<UIProgressBar> ().value 
                = (float)rankExp / (float)nextRank.exp;
        } else {
            //	最大ランク
            statusFrame.Find ("exp_text/exp_num").GetComponentInChildren<UILabel> ().text = "0";
            statusFrame.Find ("exp_text/exp_gauge").GetComponent<UIProgressBar> ().value = 1f;
        }
        //	スタミナ
        statusFrame.Find ("stamina_text/stamina_num").GetComponentInChildren<UILabel> ().text 
            = Share.get ().param.userData.stamina + "/" + Share.get ().param.userData.maxStamina;
        //	スタミナ回復時間
        statusFrame.Find ("stamina_text/stamina_gauge").GetComponent<UIProgressBar> ().value 
            = (float)Share.get ().param.userData.stamina / (float)Share.get ().param.userData.maxStamina;
        // At full stamina the countdown text is cleared; otherwise the label shows whatever Update
        // last stored.
        if (Share.get ().param.userData.stamina == Share.get ().param.userData.maxStamina) {
            staminaRemaing = string.Empty;
        }
        statusFrame.Find ("stamina_text/stamina_sec").GetComponent<UILabel> ().text = staminaRemaing;
        //	エナジー
        for (int i = 0; i < ENAGRY_MAX; i++) {
            // Energy icons sprit1 to sprit3: icon i+1 is shown when i < energy, so energy 2 shows
            // the first two.
            statusFrame.Find ("sprit" + (i + 1)).gameObject.SetActive (i < Share.get ().param.userData.energy);
        }       
    }

    /// <summary>
    /// Each frame this syncs the header badges, then, once master data is complete, advances
    /// stamina and energy recovery and checks for mission clear popups.
    /// </summary>
    void Update () {
        // ヘッダー要素の表示切替
        if (headerObj.activeSelf) {
            //ミッション
            if (Share.get ().param.getMission == 1 && !missionBangObj.activeSelf) {
                missionBangObj.SetActive (true);
            } else if (Share.get ().param.getMission == 0 && missionBangObj.activeSelf) {
                missionBangObj.SetActive (false);
            }
            //プレゼントボックス
            if (Share.get ().param.getPresent == 1 && !presentBangObj.activeSelf) {
                presentBangObj.SetActive (true);
            } else if (Share.get ().param.getPresent == 0 && presentBangObj.activeSelf) {
                presentBangObj.SetActive (false);
            }
        }

        // 時間表記系
        if (Share.get ().dataTableManager != null) {
            // The recovery timers and the mission popup check wait until master data is complete.
            // They also stop if the data table manager is missing.
            if (Share.get ().dataTableManager.dataState != DataTableManager.DATA_STATE.DATA_COMPLETE) {
                return;
            }
        } else {
            Debug.Log ("!!! Share.get().dataTableManager null !!!");
            return;
        }

        // スタミナ管理
        if (Share.get ().param.userData.stamina < Share.get ().param.userData.maxStamina) {
            // スタミナ減っていたら時間を更新
            if (Share.get ().param.userData.remainStaminaTimeUpdate) {
                // A set remainStaminaTimeUpdate restarts the interval from now; the flag is
                // consumed here.
                staminaTimeNano = System.DateTime.Now.Ticks;
                Share.get ().param.userData.remainStaminaTimeUpdate = false;
            }
            // これは保険
            if (staminaTimeNano == 0) {
                // Replaces a zero start tick with now, so elapsed time is never measured from tick
                // zero.
                staminaTimeNano = System.DateTime.Now.Ticks;   
            }

              
            //更新開始

                long nowTime = System.DateTime.Now.Ticks - staminaTimeNano;
                // Example: 1,500,000,000 elapsed ticks is 150 seconds.
                float spendTime = nowTime / 10000000f;  //1秒＝10000000tick    
                //回復時間を服務分差し引く
                if (spendTime >= Share.get ().param.userData.remainStaminaTime) {
                    // Adds one point and restarts a full 300-second interval from now. A single
                    // frame therefore adds at most one point, however much time has passed.
                    Share.get ().param.userData.stamina += 1;
                    staminaTimeNano = System.DateTime.Now.Ticks;
                    Share.get ().param.userData.remainStaminaTime = STAMINA_UPDATE_TIME;
                }
                //余った秒をremainingに
                float remaining = (float)Share.get ().param.userData.remainStaminaTime - spendTime;
                int remainingM = (int)(remaining / 60.0f);  //分
                // Header countdown for the current interval as hh:mm:ss. For example, 125.7
                // seconds left gives remainingM 2 and shows 00:02:05.
                string s = string.Format ("{0:D2}:{1:D2}:{2:D2}", remainingM / 60, remainingM % 60, (int)(remaining - remainingM * 60));
                
                
                int maxStamina = Share.get ().param.userData.maxStamina;
                int stamina = Share.get ().param.userData.stamina;
                // Time to full adds one whole interval for each missing point beyond the current
                // one. For example, max 50 and stamina 47 give 3*300-300 = 600 seconds, so with
                // 125.7 seconds left the total is 12+2 minutes, shown as 00:14:05.
                float nokori = (maxStamina - stamina) * STAMINA_UPDATE_TIME - STAMINA_UPDATE_TIME;
                
                int restRemainingM = (int)(nokori / 60.0f) + remainingM;
                int restRemaining2M = (int)(remaining - remainingM * 60);
                
                // The header and the account popup redraw only when the text changes, so about
                // once a second rather than every frame.
                if (headerObj.activeSelf && staminaRemaing != s) {
                    staminaRemaing = s;
                    UpdateHeader ();     
                    if (touchAccountObj != null) {
                        touchAccountObj.transform.Find ("statusStaminaTime").GetComponent<UILabel> ().text = string.Format ("{0:D2}:{1:D2}:{2:D2}", restRemainingM / 60, restRemainingM % 60, restRemaining2M);
                    }
                }
                
                // 最大値だったら更新して終わり
                if (Share.get ().param.userData.stamina == Share.get ().param.userData.maxStamina) {
                    // Reaching the maximum redraws the header, which clears the countdown.
                    UpdateHeader ();
                }

        } else {         
            // スタミナMAXだったらupdateHederの時、直す
            Share.get ().param.userData.stamina = Share.get ().param.userData.maxStamina;
        }


        // エナジー = 時間でどれだけ回復するか
        if (Share.get ().param.userData.energy < MenuController.ENAGRY_MAX) {
            // エナージ減っていたら時間を更新
            if (Share.get ().param.userData.remainEnagyTimeUpdate) {
                // Energy follows the same timer rules as stamina, with its own start tick and
                // flags.
                EnagyTimeNano = System.DateTime.Now.Ticks;
                Share.get ().param.userData.remainEnagyTimeUpdate = false;
            }
            // これは保険
            if (EnagyTimeNano == 0) {
                EnagyTimeNano = System.DateTime.Now.Ticks;   
            }

            //更新開始

                long nowTime = System.DateTime.Now.Ticks - EnagyTimeNano;
                float spendTime = nowTime / 10000000f;  //1秒＝10000000tick    
                //回復時間を服務分差し引く
                if (spendTime >= Share.get ().param.userData.remainEnagyTime) {
                    // Uses a 1800-second interval and a cap of ENAGRY_MAX (3). The header redraws
                    // only when a point is gained.
                    Share.get ().param.userData.energy += 1;
                    EnagyTimeNano = System.DateTime.Now.Ticks;
                    Share.get ().param.userData.remainEnagyTime = ENERGY_UPDATE_TIME;
                    if (headerObj.activeSelf) {
                        UpdateHeader ();     
                    }
                }
                //余った秒をremainingに
                float remaining = (float)Share.get ().param.userData.remainEnagyTime - spendTime;
                int remainingM = (int)(remaining / 60.0f);  //分

                int maxEnagy = MenuController.ENAGRY_MAX;
                int enagy = Share.get ().param.userData.energy;
                float nokori = 0;
                int restRemainingM = 0;
                int restRemaining2M = 0;

                // Example: energy 1 of 3 adds 2*1800-1800 = 1800 seconds on top of the current
                // interval's remainder.
                nokori = (maxEnagy - enagy) * ENERGY_UPDATE_TIME - ENERGY_UPDATE_TIME;

                restRemainingM = (int)(nokori / 60.0f) + remainingM;
                restRemaining2M = (int)(remaining - remainingM * 60);

                // The energy countdown is written only to the account popup, and only while that
                // popup exists.
                if (touchAccountObj != null) {
                    touchAccountObj.transform.Find ("statusEnagyTime").GetComponent<UILabel> ().text = string.Format ("{0:D2}:{1:D2}:{2:D2}", restRemainingM / 60, restRemainingM % 60, restRemaining2M);
                }
        } else {         
            // エナジーMAXだったらupdateHederの時、直す
            Share.get ().param.userData.energy = MenuController.ENAGRY_MAX;
        }
        
        // Runs last in the frame, and is not reached on frames that returned early for incomplete
        // master data.
        MissionClearPopUp ();
    }

    
    public void OnButtonHeader () {
        // Dispatches on the pressed button's object name; names not listed here do nothing.
        switch (UIButton.current.name) {
        case "presentbox_but":
            // The web view is closed before the request and webviewFlg is set, so HeaderMenuClose
            // or ConnectError can reload the home web view afterwards.
            gameObject.GetComponent<WebViewController> ().CloseWebView ();
            Share.get ().sceneManager.ConnectScreen (null);
            webviewFlg = true;
            GameUtility.SendPresentList (gameObject, "connectPresentOk", "Error", 1);
            Share.get ().sound.PlaySound (0, 25, 0.0f);
            break;
        case "mission_but":
            //チュートリアルプレゼント

            if (!OpenTutorialNotice (1)) {
                gameObject.GetComponent<WebViewController> ().CloseWebView ();
                Share.get ().sceneManager.ConnectScreen (null);
                // connectMissionOk is entered twice, once for the mission reply and once for the
                // challenge reply.
                responseState = CONNECT_RESPONSE.MISSION;
                webviewFlg = true;
                GameUtility.SendMission (gameObject, "connectMissionOk", string.Empty);
            }
            Share.get ().sound.PlaySound (0, 25, 0.0f);
            break;
        case "menu_but":
            gameObject.GetComponent<WebViewController> ().CloseWebView ();
            gameObject.GetComponent<OtherPage> ().Open (null, string.Empty);
            Share.get ().sound.PlaySound (0, 25, 0.0f);
            break;
        case "touchStetus":
            statusBar = !statusBar;
            StetusBer.SetStatusBar (statusBar);
            Share.get ().sound.PlaySound (0, 25, 0.0f);
            break;
        case "touchAccount":
            // Tapping touchAccount does nothing; the press and release handlers show and hide the
            // account status.
            break;
        case "shop_nijidama_but" :
            nextPageName = "shop_top";
            Share.get ().sound.PlaySoundBgm (7, false);
            Share.get ().sound.PlaySound (0, 25, 0.0f);
            // When the fade ends, pageChange opens nextPageName.
            Blind.StartFade (false, gameObject, "pageChange", 0.05f);
            break;
        }
        
    }
    /// <summary>
    /// プレゼントボックスを開く通信完了後
    /// </summary>
    void OpenPresent () {
        // Reached from the "presentbox" web command. webviewFlg stays set here, so closing the
        // list on home_top reloads the home web view.
        Connect.ConnectPresentBox (Connect.PRESENT.GET, false);
        gameObject.GetComponent<WebViewController> ().CloseWebView ();
        popUpParent.Find ("presentbox").GetComponent<PresentList> ().Open (gameObject, "HeaderMenuClose");
    }
    /// <summary>
    /// アカウントステータスページを開く(長押し)
    /// </summary>
    public void OnButtonHeaderAccountPress () {
        // Builds the popup once per press. The countdowns use the same formula as Update, with
        // 00:00:00 shown when a value is at its maximum.
        if (touchAccountObj == null) {
            touchAccountObj = DpUtility.Clone ((GameObject)Resources.Load ("Prefab/subHeaderStatus"), GameObject.Find ("touchAccount").transform, false);
            //スタミナ
            long nowTime = System.DateTime.Now.Ticks - staminaTimeNano;
            float spendTime = nowTime / 10000000f;  //1秒＝10000000tick    
            //余った秒をremainingに
            float remaining = (float)Share.get ().param.userData.remainStaminaTime - spendTime;
            int remainingM = (int)(remaining / 60.0f);  //分

            int maxStamina = Share.get ().param.userData.maxStamina;
            int stamina = Share.get ().param.userData.stamina;
            float nokori = 0;
            int restRemainingM = 0;
            int restRemaining2M = 0;

            //一緒だったら処理しない（マックスの時）  
            if (maxStamina != stamina) {
                nokori = (maxStamina - stamina) * STAMINA_UPDATE_TIME - STAMINA_UPDATE_TIME;

                restRemainingM = (int)(nokori / 60.0f) + remainingM;
                restRemaining2M = (int)(remaining - remainingM * 60);
            } else {
                restRemainingM = 0;
                restRemaining2M = 0;
            }

            //エナジー
            nowTime = System.DateTime.Now.Ticks - EnagyTimeNano;
            spendTime = nowTime / 10000000f;  //1秒＝10000000tick    
            //余った秒をremainingに
            remaining = (float)Share.get ().param.userData.remainEnagyTime - spendTime;
            remainingM = (int)(remaining / 60.0f);  //分

            int maxEnagy = MenuController.ENAGRY_MAX;
            int enagy = Share.get ().param.userData.energy;
            float nokoriEnagy = 0;
            int restEnagyM = 0;
            int restEnagy2M = 0;

            if (maxEnagy != enagy) {
                nokoriEnagy = (maxEnagy - enagy) * ENERGY_UPDATE_TIME - ENERGY_UPDATE_TIME;
                   
                restEnagyM = (int)(nokoriEnagy / 60.0f) + remainingM;
                restEnagy2M = (int)(remaining - remainingM * 60);
            } else {
                restEnagyM = 0;
                restEnagy2M = 0;
            }


            touchAccountObj.transform.Find ("statusStaminaTime").GetComponent<UILabel> ().text = string.Format ("{0:D2}:{1:D2}:{2:D2}", restRemainingM / 60, restRemainingM % 60, restRemaining2M);
            touchAccountObj.transform.Find ("statusEnagyTime").GetComponent<UILabel> ().text = string.Format ("{0:D2}:{1:D2}:{2:D2}", restEnagyM / 60, restEnagyM % 60, restEnagy2M);
        }
    }
    /// <summary>
    /// アカウントステータスページを閉じる
    /// </summary>
    public void OnButtonHeaderAccountRelease () {
        // Unity's bool test on the object also covers one that was already destroyed.
        if (touchAccountObj) {
            Destroy (touchAccountObj);
            touchAccountObj = null;
        }
    }

    /// <summary>
    /// Success callback of the header present request; clears webviewFlg before opening the list.
    /// </summary>
    void connectPresentOk () {
        webviewFlg = false;
        popUpParent.Find ("presentbox").GetComponent<PresentList> ().Open (gameObject, "HeaderMenuClose");
    }
    
    /// <summary>
    /// The first reply applies missions and chains the challenge request with this same callback.
    /// The second reply applies challenges, opens the list and closes the loading screen.
    /// </summary>
    void connectMissionOk () {
        switch (responseState) {
        case CONNECT_RESPONSE.MISSION:
            Connect.ConnectMission ();
            responseState = CONNECT_RESPONSE.CHALLENGE;
            GameUtility.SendChallenge (gameObject, "connectMissionOk", string.Empty);
            break;
        case CONNECT_RESPONSE.CHALLENGE:
            Connect.ConnectChallenge ();
            gameObject.GetComponent<WebViewController> ().CloseWebView ();
            popUpParent.Find ("mission_list").GetComponent<MissionList> ().Open (gameObject, "HeaderMenuClose");
            Share.get ().sceneManager.ConnectScreenFinish ();
            webviewFlg = false;
            break;
        }
    }
    /// <summary>
    /// presentに何か処理をしたら呼ばれる
    /// </summary>
    public void HeaderMenuClose () {
        // Only on home_top is the web view reloaded, and only if a header action closed it; the
        // flag is cleared on home either way.
        if (nowPage == "home_top") {
            if (webviewFlg) {
                gameObject.GetComponent<MenuHome> ().LoadHomeWebView ();
            }
            webviewFlg = false;
        }
    }

    //フッター押下

    public void OnButtonFooter (GameObject obj){

        //同一ページなら何もしない
        if (nowPage == obj.name + TOP_STR) {
            // A press on the footer of the page already shown, such as quest while on quest_top,
            // is ignored. A subpage such as quest_raidSelect still navigates.
            return;
        }
        
        //デッキ編集中に他のページ開こうとしたら該当デッキ編集ページのカスタムメソッド発動
        if (nowPage == "deck_edit" && gameObject.GetComponent<MenuDeck> ().CheckDeckEdit (obj)) {
            // A true result from CheckDeckEdit means the deck editor takes over this navigation.
            return;
        }


        //遷移の途中で押すと、リセットされるのでだめ
        if (Blind.isFadeing ()) {
            // Presses during a fade are dropped, so nextPageName cannot change under a running
            // transition.
            return;
        }

        // 日付が変わっていた場合の処理
        if (DayChengeCheck()) {
            // When the login bonus is due, DayChengeCheck sends a startup request and the
            // navigation is dropped. On home the web view is closed first.
            if (nowPage == "home_top") {
                gameObject.GetComponent<WebViewController> ().CloseWebView ();
            }
            return;
        }
        
        switch (obj.name) {
        case HOME_STR:    //お知らせ
            nextPageName = "home_top";
            // A pending notice opens the notice page through OpenWebCall instead of reloading
            // home, and the flag is consumed.
            if (Share.get ().param.userData.notice) { 
                gameObject.GetComponent<MenuController> ().OpenWebCall ("help," + Share.get ().save.GetDommein () + "home/notice/main");
                Share.get ().param.userData.notice = false;
            } else {
                gameObject.GetComponent<MenuHome> ().LoadHomeWebView ();
            }
            Share.get ().sound.PlaySoundBgm (7, false);
            Share.get ().sound.PlaySound (0, 25, 0.0f);
            break;
        case QUEST_STR:    //クエスト
            //カードカンスト時はポップアップ
            if (Share.get ().param.userData.haveCard >= Share.get ().param.userData.maxCard) {
                // At or above card capacity the quest section is blocked and the card-max popup is
                // shown, with no fade.
                gameObject.GetComponent<WebViewController> ().CloseWebView ();
                CardMaxPopup ();
                return;
            }
            Share.get ().sound.PlaySoundBgm (8, true);
            Share.get ().sound.PlaySound (0, 25, 0.0f);
            nextPageName = "quest_top";
            break;
        case DECK_STR:    //デッキ
            nextPageName = "deck_top";
            Share.get ().sound.PlaySoundBgm (7, false);
            Share.get ().sound.PlaySound (0, 25, 0.0f);
            break;
        case GACGA_STR:    //ガチャ
            nextPageName = "gacha_top";
            Share.get ().sound.PlaySoundBgm (20, false);
            Share.get ().sound.PlaySound (0, 25, 0.0f);
            break;
        case BATTLE_STR:    //バトル
            nextPageName = "battle_top";
            break;
        case SHOP_STR:    //ショップ
            nextPageName = "shop_top";
            Share.get ().sound.PlaySoundBgm (7, false);
            Share.get ().sound.PlaySound (0, 25, 0.0f);
            break;
        }
        
		//内部で使用している
        Blind.StartFade (false, gameObject, "pageChange", 0.05f);
    }
    
    /// <summary>
    /// カード枚数が、最大数の状態でクエストボタンを押した時
    /// </summary>
    void OnButtonCardMax (GameObject obj) {
        // All three buttons close the popup; CardEdit and Extension also start a fade to the deck
        // or shop top page.
        switch (obj.name) {
        case "CardMaxClose":     //ポップアップを閉じる
            break;
        case "CardEdit":     //デッキ一覧へ
            nextPageName = "deck_top";
            Blind.StartFade (false, gameObject, "pageChange", 0.05f);
            break;
        case "Extension":     //カード倉庫拡張
            nextPageName = "shop_top";
            Blind.StartFade (false, gameObject, "pageChange", 0.05f);
            break;
        }
        Share.get ().sound.PlaySound (0, 25, 0.0f);
        DpUtility.SetColliderInChildren (CardMaxPopUp, false);
        // Setting time to the clip length with speed -1 plays the opening animation in reverse.
        AnimationState anim = CardMaxPopUp.GetComponentInChildren<Animation> () ["DialogOpen"];
        anim.time = anim.length;
        anim.speed = -1;
        CardMaxPopUp.GetComponentInChildren<Animation> ().Play ();
        // Once destroyed, CardMaxPopUp tests false in Unity, so CardMaxPopup builds a new popup
        // next time.
        Destroy (CardMaxPopUp, anim.length);
    }

    /// <summary>
    /// Fade callback; opens whatever nextPageName holds at the moment the fade finishes.
    /// </summary>
    void pageChange () {
        PageChange (nextPageName);
    }


    /// <summary>
    /// ページ遷移時の動作
    /// </summary>
    public void PageChange (string nextPage) {
        // Clears the card cache and unloads unused assets on every page change, before the new
        // page loads.
        Share.get().resource.CardCashClear();
        Resources.UnloadUnusedAssets();     

        //戻るボタン初期化
        gameObject.GetComponent<DpBackButton> ().delegateObj = null;
        gameObject.GetComponent<DpBackButton> ().methodName = null;
        
        GameObject MenuParent = GameObject.Find ("MenuParent");
        //リセット

        string[] nowPageName = nowPage.Split ('_');
        // Only names with exactly one underscore have a footer button and a section component to
        // Term. For example, "deck_top" resets the sprite to but104_deck00 and calls
        // MenuDeck.Term.
        if (nowPageName.Length == 2) {
            footerObj.transform.Find (nowPageName [0]).GetComponent<UISprite> ().spriteName = "but104_" + nowPageName [0] + "00";
            switch (nowPageName [0]) {
            case HOME_STR:     
                gameObject.GetComponent<MenuHome> ().Term ();
                break;
            case QUEST_STR:     
                gameObject.GetComponent<MenuQuest> ().Term ();
                break;
            case DECK_STR:     
                gameObject.GetComponent<MenuDeck> ().Term ();
                break;
            case GACGA_STR:     
                gameObject.GetComponent<MenuGacha> ().Term ();
                break;
            case BATTLE_STR:     
                gameObject.GetComponent<MenuButtle> ().Term ();
                break;
            case SHOP_STR:     
                gameObject.GetComponent<MenuShop> ().Term ();
                break;
            }
        }
        // The leaving page is looked up under MenuParent only, and must be found there when
        // nowPage is set.
        if (nowPage != string.Empty) {
            MenuParent.transform.Find (nowPage).gameObject.SetActive (false);
        }
        //新規ページ開始
        string[] nextPageName = nextPage.Split ('_');
        
        // Example: "quest_top" activates the pageList entry with that name, sets the quest footer
        // sprite to suffix 01 and calls MenuQuest.PageInit("top").
        if (nextPageName.Length == 2) {
            //把握してます
            for (int i = 0; i < pageList.Count; i++) {
                if (pageList [i].name == nextPage) {
                    pageList [i].SetActive (true);
                    footerObj.transform.Find (nextPageName [0]).GetComponent<UISprite> ().spriteName = "but104_" + nextPageName [0] + "01";
                    break;
                }
            }
            switch (nextPageName [0]) {
            case HOME_STR:     //お知らせ
                gameObject.GetComponent<MenuHome> ().PageInit (nextPageName [1]);
                break;
            case QUEST_STR:     //クエスト
                gameObject.GetComponent<MenuQuest> ().PageInit (nextPageName [1]);
                break;
            case DECK_STR:     //デッキ
                gameObject.GetComponent<MenuDeck> ().PageInit (nextPageName [1]);
                MenuParent = popUpParent.gameObject;
                break;
            case GACGA_STR:     //ガチャ
                gameObject.GetComponent<MenuGacha> ().PageInit (nextPageName [1]);
                break;
            case BATTLE_STR:     //バトル
                gameObject.GetComponent<MenuButtle> ().PageInit (nextPageName [1]);
                break;
            case SHOP_STR:     //ショップ
                gameObject.GetComponent<MenuShop> ().PageInit (nextPageName [1]);
                break;
            }
        } else {
            //ポップアップかその他ページとして起動
            gameObject.GetComponent<OtherPage> ().PageInit (nextPage);
            MenuParent.transform.Find (nextPage).gameObject.SetActive (true);
        }
        // Updated last, so the Term calls above still saw the old page.
        nowPage = nextPage;
    }
    /// <summary>
    /// ページのオブジェクトを返します
    /// </summary>
    public GameObject GetPageObj (string name) {
        // Linear search by name that returns the first match, menu pages before popup pages.
        for (int i = 0; i < pageList.Count; i++) {
            if (pageList [i].name == name) {
                return pageList [i];
            }
        }
        // Null when no registered page has that name.
        return null;
    }
    public void FooterActive (bool active) {
        footerObj.SetActive (active);
    }
    public void HeaderActive (bool active) {
        headerObj.SetActive (active);
    }
    /// <summary>
    /// カードがMAXになったら呼ばれる
    /// </summary>
    public void CardMaxPopup () {
        // Builds the popup once and reuses it while it exists. Every UIButtonMessage in it sends
        // OnButtonCardMax to this object.
        if (!CardMaxPopUp) {
            CardMaxPopUp = Instantiate (Resources.Load ("Prefab/PopUpCardMax"), new Vector3 (0,0,0), Quaternion.identity) as GameObject;
            CardMaxPopUp.transform.parent = popUpParent;
            CardMaxPopUp.transform.localScale = new Vector3 (1, 1, 1);
            Transform child = CardMaxPopUp.transform;
            foreach (UIButtonMessage buttons in child.GetComponentsInChildren<UIButtonMessage> ()) {
                buttons.target = gameObject;
                buttons.functionName = "OnButtonCardMax";
            }
        }
        CardMaxPopUp.SetActive (true);
    }
    
    /// <summary>
    /// Static entry point that finds the MenuController on the object named Controller; that object
    /// must exist.
    /// </summary>
    public static void PopUpBlind (bool open, bool forceOpen = false) {
		GameObject.Find ("Controller").GetComponent<MenuController>().PopBlind(open, forceOpen);
	}

    void PopBlind (bool open, bool forceOpen = false) {
        Transform popUpRoot = GameObject.Find ("PopUpParent").transform;
        
        //開く時
        if (open) {
            // Opening shows and animates the blind only if it is hidden, but always enables its
            // colliders.
            if (!popUpRoot.Find ("PopBlind").gameObject.activeSelf) {
                popUpRoot.Find ("PopBlind").gameObject.SetActive (true);
                Transform popBlind = popUpRoot.Find ("PopBlind/popBlind");
                DpUtility.AnimationPlay (popBlind.animation, "PopBlind", false);
                popBlind.GetComponent<UISprite> ().Update ();
            }
            DpUtility.SetColliderInChildren (popUpRoot.Find ("PopBlind").gameObject, true);
        } else {
            //プールが空だったら閉じる
            int openPopup = 0;
            // Closing counts active PopUpParent children other than PopBlind. With none open, or
            // forceOpen set, the blind plays in reverse and is hidden after the clip; one dialog
            // still active keeps it up.
            for (int i = 0; i < popUpRoot.childCount; i++) {
                if (GameObject.Find ("PopUpParent").transform.GetChild (i).gameObject.activeSelf) {
                    if (GameObject.Find ("PopUpParent").transform.GetChild (i).name != "PopBlind") {
                        ++openPopup;        
                    }
                }
            }
            if (openPopup < 1 || forceOpen) {
                Transform popBlind = popUpRoot.Find ("PopBlind/popBlind");
                DpUtility.AnimationPlay (popBlind.animation, "PopBlind", true);
                Invoke ("PopUpBlindClosed", popBlind.animation ["PopBlind"].length);
            }
        }
    }

    /// <summary>
    /// Invoked after the reverse blind animation; hides PopBlind.
    /// </summary>
    void PopUpBlindClosed () {
        GameObject.Find ("PopUpParent").transform.Find ("PopBlind").gameObject.SetActive (false);
    }
    
    /// <summary>
    /// 通信エラー時の処理
    /// </summary>
    public void ConnectError (bool open, string text, MonoBehaviour delegateObj = null, string method = "") {
        // On an OK status with code 13004 or 13005, MenuQuest moves to the raid result before the
        // callback runs.
        switch (Share.get ().network.GetStatusString ()) {
        case "OK":
            switch (NetUtility.code) {
            //クエストロスでは画面遷移
            case 13004:
            case 13005:
                gameObject.GetComponent<MenuQuest>().RaidResultMove();
                break;
            }
            break;
        }
        
        // A delegate with a method name takes the callback. Otherwise OnButtonRetray or
        // OnButtonConnect runs on this object, chosen by retryFlg.
        if (delegateObj != null && method != string.Empty) {
            delegateObj.SendMessage (method);
        } else {
            if (retryFlg) {
                method = "OnButtonRetray";
            } else {
                method = "OnButtonConnect";
            }
            SendMessage (method);
        }
        // A header action that closed the home web view reopens it and hides the blind directly.
        if (webviewFlg && nowPage == "home_top") {
            gameObject.GetComponent<WebViewController> ().CloseWebView ();
            gameObject.GetComponent<MenuHome> ().LoadHomeWebView ();
            GameObject.Find ("PopUpParent").transform.Find ("PopBlind").gameObject.SetActive (false);
        }
        webviewFlg = false;
    }

    /// <summary>
    /// Fallback after a connection error outside login: re-enables camera colliders and clears the
    /// back button's delegate.
    /// </summary>
    public void OnButtonConnect () {
        DpUtility.SetColliderInChildren (GameObject.Find ("UI Root/Camera"), true);
        //戻るボタンのデリゲートクリア
        gameObject.GetComponent<DpBackButton> ().Clear ();
    }

    /// <summary>
    /// Fallback during login: sets the shared retry flag, reconnects and shows the loading screen.
    /// </summary>
    public void OnButtonRetray () {
        Share.get().retryFlg = true;
        GameUtility.Reconnect();
        Share.get ().sceneManager.ConnectScreen (null);
    }

    /// <summary>
    /// 時間のかかる通信をしたらローディングを開いておく
    /// </summary>
    public void OpenConnectingPopup () {
        // Pairs with CloseConnectingPopup, which closes the loading screen and re-enables the same
        // colliders.
        Share.get ().sceneManager.ConnectScreen (null);
        DpUtility.SetColliderInChildren (GameObject.Find ("UI Root/Camera"), false);
    }
    
    /// <summary>
    /// ローディングを閉じる
    /// </summary>
    public void CloseConnectingPopup () {
        Share.get ().sceneManager.ConnectScreenFinish ();
        DpUtility.SetColliderInChildren (GameObject.Find ("UI Root/Camera"), true);
    }

    void OnEnable () {
    }

    /// <summary>
    /// PopBlindを指定した時間が立った時に、明日時を待つ
    /// </summary>
    public static IEnumerator PopUpBlindWait (float time) {
        // Static coroutine; a MonoBehaviour must start it, as OnButtonTutorialNotice does.
        yield return  new WaitForSeconds (time);
        PopUpBlind (false);
    }

    /// <summary>
    /// ミッション完了ならポップアップ出す
    /// </summary>
    public void MissionClearPopUp () {
        //クリアポップアップの表示不可能
        if (!Share.get ().missionController.ClearPopupFlag) {
            // Runs only when requested by ClearPopupFlag.
            return;
        }
        // The flag is consumed first, so each request runs the check once.
        Share.get ().missionController.ClearPopupFlag = false;
        Transform popUpParent = GameObject.Find ("StrongParent").transform.Find ("mission_get").transform;
        // While a clear popup is still showing nothing happens, and the flag stays false until
        // closePopUp sets it.
        if (!popUpParent.gameObject.activeInHierarchy) {
            List<Param.MissionData> ListMission = Share.get ().param.MissionList;
            // Takes every mission marked nowClear, clears the mark on each one reached, and shows
            // the first one not filtered out. Types 1 and 2 are always skipped, and type 3 is
            // skipped until BeginerCompFlag is set. Missions after the shown one keep their mark.
            List<Param.MissionData> MissionList = ListMission.FindAll ((Param.MissionData x) => {
                bool nowClear = true;
                return x.nowClear == nowClear;
            });
            int count = MissionList.Count;
            for (int i = 0; i < count; ++i) {
                MISSION mData = Share.get ().dataTableManager.GetMission (MissionList [i].id);
                MissionList [i].nowClear = false;
				if( mData.mission_type == 1){
					continue;
				}
				if( mData.mission_type == 2){
					continue;
				}
				if( mData.mission_type == 3 && !Share.get ().missionController.BeginerCompFlag ){
					continue;
				}
                popUpParent.gameObject.SetActive (true);
                popUpParent.Find ("MissionIcon").GetComponent<UISprite> ().spriteName = string.Format ("icon104_mission{0:D2}", MissionList [i].bigCategory);
                popUpParent.Find ("name").GetComponent<UILabel> ().text = mData.mission;
                // closePopUp runs after the MissionClear clip and calls this method again, so the
                // remaining marked missions show one after another.
                Invoke ("closePopUp", popUpParent.animation ["MissionClear"].clip.length);
                break;   
            }
            // The sound plays whenever any mission was marked, even if every one was filtered out.
            if (count != 0) {
                Share.get ().sound.PlaySound (0, 37, 0.0f);
            }
        }
    }

    void closePopUp () {
        GameObject.Find ("StrongParent").transform.Find ("mission_get").gameObject.SetActive (false);
        Share.get ().missionController.ClearPopupFlag = true;
        MissionClearPopUp ();
    }
    
    /// <summary>
    /// バトルなどの遷移で、　「バトル前の参照ページ」を残したい場合に、　クエストTOPへの遷移に対応する為にページを返します
    /// </summary>
    public string GetNowMenuPage () {
        // Lets other scenes record the page to come back to.
        return nowPage;
    }

    /// <summary>
    /// 日付が変わっていた時の処理
    /// </summary>
    public bool DayChengeCheck () {
        bool ret = false;
        // getLoginBonus == 1 sends a startup request with LoginOk and LoginNG as callbacks and
        // returns true, so callers can abandon their action.
        if (Share.get ().param.getLoginBonus == 1) {
            ret = true;
            GameUtility.SendStartup (gameObject, "LoginOk", "LoginNG");
        }
        return ret;
    }

    /// <summary>
    /// LoginOK
    /// </summary>
    void LoginOk () {
        // Applies the login bonus. A pending mission update is sent first and the day-change popup
        // comes from its reply. The popup's button then goes to the Title scene.
        Connect.ConnectLoginBonus ();
        
        if (Share.get ().missionController.SendFlag) {
            Share.get ().missionController.SendFlag = false;
            GameUtility.SendMissionUpdate (gameObject, "missionUpdateCompleteMenuController", "missionUpdateCompleteMenuControllerError", 32768);
        } else {
            popupObj = DpUtility.Clone ((GameObject)Resources.Load ("Prefab/pop01"), popUpParent, true);
            popupObj.transform.Find ("pop/text").GetComponent<UILabel> ().text = "日付が変わりました。";
            foreach (UIButton buttons in popupObj.GetComponentsInChildren<UIButton> ()) {
                EventDelegate.Add (buttons.onClick, OnButtonPop00);
            }
        }
    }

    void missionUpdateCompleteMenuController () {
        GameUtility.clearMissionPreReset ();
        popupObj = DpUtility.Clone ((GameObject)Resources.Load ("Prefab/pop01"), popUpParent, true);
        popupObj.transform.Find ("pop/text").GetComponent<UILabel> ().text = "日付が変わりました。";
        foreach (UIButton buttons in popupObj.GetComponentsInChildren<UIButton> ()) {
            EventDelegate.Add (buttons.onClick, OnButtonPop00);
        }
    }

    /// <summary>
    /// missionUpdateCompleteMenuControllerError
    /// </summary>
    void missionUpdateCompleteMenuControllerError () {
    }

    /// <summary>
    /// Plays DialogMove2 in reverse, destroys popupObj after the clip, blocks its buttons and
    /// starts a change to the Title scene.
    /// </summary>
    public void OnButtonPop00 () {
        DpUtility.AnimationPlay (popupObj.animation, "DialogMove2", true);
        Destroy (popupObj, popupObj.animation ["DialogMove2"].length);
        DpUtility.SetColliderInChildren (popupObj, false);
        Share.get ().sceneManager.SetScene ("Title");
        Share.get ().sound.PlaySound (0, 25, 0.0f);
    }

    /// <summary>
    /// ウェブから送られてきたイベントで、イベントページへ移動
    /// </summary>
    public void OpenWebCall (string message) {
        // Messages take the form "command,argument". The text before the first comma is the
        // command; a message with no comma, or one starting with a comma, is used whole.
        int commarPosition = message.IndexOf (",");
        string delistr = message;
        if (commarPosition > 0) {
            delistr = message.Substring (0, commarPosition);
        }

        // ウィンドウ終了

        if (popUpParent.Find ("menu_news").gameObject.activeSelf ||
            popUpParent.Find ("menu_help").gameObject.activeSelf) {
            // With news or help open, commands other than help, the two mail commands and URL
            // close that menu. Otherwise the web view is closed.
            if (delistr != "help" && delistr != "mail_inquiry" && delistr != "mail_request" && delistr != "URL") {
                gameObject.GetComponent<OtherPage> ().OnButtonMenuClose ();
            }
        } else {
            gameObject.GetComponent<WebViewController> ().CloseWebView ();
        }

        switch (delistr) {
        case GACGA_STR:
            // Footer commands reuse OnButtonFooter, including its guards.
            OnButtonFooter (footerObj.transform.Find (GACGA_STR).gameObject);
            break;
        case QUEST_STR:
            OnButtonFooter (footerObj.transform.Find (QUEST_STR).gameObject);
            break;
        case DECK_STR:
            OnButtonFooter (footerObj.transform.Find (DECK_STR).gameObject);
            break;
        case SHOP_STR:
            OnButtonFooter (footerObj.transform.Find (SHOP_STR).gameObject);
            break;
        case "presentbox":
            Share.get ().sceneManager.ConnectScreen (null);
            webviewFlg = true;
            // The present list reply goes to OpenPresent, and webviewFlg set here lets closing it
            // reload the home view.
            GameUtility.SendPresentList (gameObject, "OpenPresent", "WebEventDetailConnect_NG", 1);
            Share.get ().sound.PlaySound (0, 25, 0.0f);
            break;
        case "mission":
            Share.get ().sceneManager.ConnectScreen (null);
            responseState = CONNECT_RESPONSE.MISSION;
            webviewFlg = true;
            GameUtility.SendMission (gameObject, "connectMissionOk", "WebEventDetailConnect_NG");
            Share.get ().sound.PlaySound (0, 25, 0.0f);
            break;
		case "itembox":
			Share.get ().sceneManager.ConnectScreen (null);
			GameUtility.SendGetItem (gameObject, "ConnectWebOpenItemData", "WebEventDetailConnect_NG");
			Share.get ().sound.PlaySound (0, 25, 0.0f);
			break;
        case "event":   //idを送られてくるので、開く
            Share.get ().sound.PlaySound (0, 25, 0.0f);
            webviewFlg = true;
            //チュートリアル未完了時はダイアログ
            if (Share.get ().save.tutorialFlag [Share.get ().save.tutorialFlag.Length - 1] == 0) {
                // An unfinished last tutorial flag blocks event pages with a dialog.
                webviewFlg = false;
                gameObject.GetComponent<WebViewController> ().CloseWebView ();
                gameObject.GetComponent<TutorialMenu> ().TutorialLimitDialogOpen ();
                return;
            }
            //カードカンスト時はポップアップ
            if (Share.get ().param.userData.haveCard >= Share.get ().param.userData.maxCard) {
                webviewFlg = false;
                gameObject.GetComponent<WebViewController> ().CloseWebView ();
                CardMaxPopup ();
                return;
            }
            // The argument must parse as an int event id; for example, "event,12" gives 12.
            int eventId = int.Parse (message.Split (',') [1]);
            EVENT webEve = Share.get ().dataTableManager.GetEventQuest (eventId);
            int informationId = 0;
            // default_flag 0 targets quest_dayEvent with a weekly detail request; other events
            // target quest_limitedEvent. WebEventDetailConnect starts the fade on success.
            if (webEve.default_flag == 0) {
                nextPageName = "quest_dayEvent";
                GameUtility.SendWeekEventDetail (gameObject, "WebEventDetailConnect", "WebEventDetailConnect_NG", eventId);
            } else {
                nextPageName = "quest_limitedEvent";
                GameUtility.SendEventDetail (gameObject, "WebEventDetailConnect", "WebEventDetailConnect_NG", eventId);
            }
            
            //インフォメーションIDが必要
            Transform ee = GameObject.Find ("MenuParent").transform.Find ("quest_eventSelect/scroll");
            EventList _eventList = ee.GetComponent<EventList> ();
            
            // information_id comes from the event select list and stays 0 when the id is not
            // listed.
            for (int i = 0; i < _eventList.list.Count; i++) {
                EventList.EventListData _eventData = _eventList.list [i];
                if (_eventData.event_id == eventId) {
                    informationId = _eventList.list [i].information_id;
                    break;
                }
            }
            gameObject.GetComponent<MenuQuest> ().SetEventPageMoveData (webEve, informationId, MenuQuest.BACK_BUTTON_PAGE.limitedEvent_1);
            break;
        case "help":
		    gameObject.GetComponent<OtherPage>().OpenInfo(message.Split (',') [1]);
			break;
        case "URL":
            if (!popUpParent.Find ("menu_news").gameObject.activeSelf &&
                !popUpParent.Find ("menu_help").gameObject.activeSelf) {
                if (nowPage == "home_top") {
                    gameObject.GetComponent<MenuHome> ().LoadHomeWebView ();
                }
            }
            // Only the text between the first and second comma is opened.
            Application.OpenURL (message.Split (',') [1]);
            break;
        case "mail_inquiry":
            //サポートページ
            if (!popUpParent.Find ("menu_news").gameObject.activeSelf && !popUpParent.Find ("menu_help").gameObject.activeSelf) {
                if (nowPage == "home_top") {
                    gameObject.GetComponent<MenuHome> ().LoadHomeWebView ();
                }
            }
            string to = "support@mail.example";
            string title = "【公式アプリ ドリバト！ -DREAM CARD BATTLE-】お問い合わせ" + GameUtility.GetNowDateTime ().ToString ();

            // 機種名を取得(ドリバトスヨミ(機)= C2-B-A211_J)
            string[] baseName;
            // The body gets the last space-separated word of the device model, and the OS text
            // before the first '/' with the Android prefix and all spaces removed.
            baseName = SystemInfo.deviceModel.Split (' ');
            string deviceModel = baseName [baseName.Length - 1];
            // OSを取得
            string[] osName = SystemInfo.operatingSystem.Split ('/');

            string body = string.Format (
                "■お問い合わせ日時\n{0}\n\n■マスターID\n{1}\n\n■ニックネーム\n{2}\n\n■連絡先メールアドレス\nsupport@mail.example\n\n■お問い合わせ内容\n\n■使用端末\n{3}\n\n■OS\n{4}\n\n■アプリバージョン\n{5}",
                GameUtility.GetNowDateTime ().ToString (),
                Share.get ().save.GetShowId (),
                Share.get ().param.userData.nickName, 
                deviceModel,
                osName [0].Replace ("Android OS ", string.Empty).Replace (" ",string.Empty),
                AppVersion.GetAppVersionName ());
            // 角カッコのエラー回避
            body = System.Uri.EscapeDataString (body);
            // Subject and body are percent-encoded so the mailto URL stays valid.
            title = System.Uri.EscapeDataString (title);

            Application.OpenURL ("mailto:" + to + "?subject=" + title + "&body=" + body);
            break;
        case "mail_request":
            //サポートページ
            if (!popUpParent.Find ("menu_news").gameObject.activeSelf && !popUpParent.Find ("menu_help").gameObject.activeSelf) {
                if (nowPage == "home_top") {
                    gameObject.GetComponent<MenuHome> ().LoadHomeWebView ();
                }
            }
            string to_request = "request@mail.example";
            string title_request = "【公式アプリ ドリバト！ -DREAM CARD BATTLE-】ご意見、ご要望について" + GameUtility.GetNowDateTime ().ToString ();
            string body_request = string.Format (
                                      "■ご意見、ご要望日時\n{0}\n\n■ご意見・ご要望内容内容\n\n",GameUtility.GetNowDateTime().ToString());
            // 角カッコのエラー回避
            body_request = System.Uri.EscapeDataString (body_request);
            title_request = System.Uri.EscapeDataString (title_request);

            Application.OpenURL ("mailto:" + to_request + "?subject=" + title_request + "&body=" + body_request);
            break;
        }
    }

    /// <summary>
    /// Applies the event quest data, then fades to the page chosen in OpenWebCall.
    /// </summary>
    void WebEventDetailConnect () {
        Connect.ConnectEventQuest ();
        Blind.StartFade (false, gameObject, "pageChange", 0.05f);
    }

    /// <summary>
    /// Uses the error table message when the code is known, otherwise a generic text with the code.
    /// Closing the dialog runs HomeDialogClose.
    /// </summary>
    void WebEventDetailConnect_NG () {
        string errorStr = string.Empty;
        ERROR error = Share.get ().dataTableManager.GetError (NetUtility.code);
        if (error != null) {
            errorStr = "CODE:" + NetUtility.code + "\n" + error.error_message;
        } else {
            errorStr = string.Format ("通信エラーです。\n\n(code:{0})", NetUtility.code);
        }
        Share.get ().dlg.Open (errorStr, this, "HomeDialogClose");
    }

    void HomeDialogClose () {
        // GameObject.Find sees only active objects, so the notice web view is reopened only while
        // home_top is shown.
        if (GameObject.Find ("home_top") != null) { 
            gameObject.GetComponent<WebViewController> ().OpenWebView (Share.get ().save.GetDommein () + "home/notice/home");
        }
    }
    /// <summary>
    /// メンテか時にメンテ中か返します
    /// </summary>
    public string MaintenanceCheck (int mainteId) {
        // A dictionary's Keys and Values enumerate in matching order, so index i pairs them.
        // Returns the message for mainteId, or empty when it is not listed.
        int[] keys = Share.get ().param.maintList.Keys.ToArray ();
        string[] values = Share.get ().param.maintList.Values.ToArray ();
        for (int i = 0; i < Share.get ().param.maintList.Count; i++) {
            if (keys [i] == mainteId) {
                return values [i];
            }
        }
        return string.Empty;
    }

    #region チュートリアル通知周り
    /// <summary>
    /// チュートリアル通知開く
    /// </summary>
    public bool OpenTutorialNotice (int num) {
        // Returns false once notice num has been seen (value 1). Otherwise it builds the popup,
        // picks the images for num 0 to 6, marks the notice and returns true.
        if (Share.get ().save.noticeTutorial[num] == 1) {
            return false;
        }
        popupObj = DpUtility.Clone ((GameObject)Resources.Load ("Prefab/menu_tutorial"), popUpParent.transform, true);
        Transform tutorialTex = popupObj.transform.Find ("Parent/bg/scroll");
        switch (num) {
        case 0://雑魚狩りチュートリアル
            tutorialTex.Find ("tex0").GetComponent<UITexture> ().mainTexture = Resources.Load ("Images/tutorial_raid_00") as Texture;
            tutorialTex.Find ("tex0").GetComponent<UITexture> ().MakePixelPerfect ();
            tutorialTex.Find ("tex1").gameObject.SetActive (false);
            break;
        case 1://ミッションチュートリアル
            tutorialTex.Find ("tex0").GetComponent<UITexture> ().mainTexture = Resources.Load ("Images/tutorial_mission_00") as Texture;
            tutorialTex.Find ("tex0").GetComponent<UITexture> ().MakePixelPerfect ();
            tutorialTex.Find ("tex1").gameObject.SetActive (false);
            break;
        case 2://デッキチュートリアル
            tutorialTex.Find ("tex0").GetComponent<UITexture> ().mainTexture = Resources.Load ("Images/tutorial_deck_00_00") as Texture;
            tutorialTex.Find ("tex0").GetComponent<UITexture> ().MakePixelPerfect ();
            tutorialTex.Find ("tex1").gameObject.SetActive (true);
            tutorialTex.Find ("tex1").GetComponent<UITexture> ().mainTexture = Resources.Load ("Images/tutorial_deck_00_01") as Texture;
            tutorialTex.Find ("tex1").GetComponent<UITexture> ().MakePixelPerfect ();
            // Places tex1 below tex0 at y = -(tex0 height - tex0 y). For example, tex0 at y 0 with
            // height 800 puts tex1 at y -800.
            tutorialTex.Find ("tex1").localPosition = new Vector3 (tutorialTex.Find ("tex1").localPosition.x,
                                                                   -(tutorialTex.Find ("tex0").GetComponent<UITexture> ().height - tutorialTex.Find ("tex0").localPosition.y),
                                                                   tutorialTex.Find ("tex1").localPosition.z);
            break;
        case 3://マイキャラチュートリアル
            tutorialTex.Find ("tex0").GetComponent<UITexture> ().mainTexture = Resources.Load ("Images/tutorial_mychara_01") as Texture;
            tutorialTex.Find ("tex0").GetComponent<UITexture> ().MakePixelPerfect ();
            tutorialTex.Find ("tex1").gameObject.SetActive (false);
            tutorialTex.Find ("tex1").GetComponent<UITexture> ().MakePixelPerfect ();
            break;
        case 4://カードチュートリアル
            tutorialTex.Find ("tex0").GetComponent<UITexture> ().mainTexture = Resources.Load ("Images/tutorial_card_00_00") as Texture;
            tutorialTex.Find ("tex0").GetComponent<UITexture> ().MakePixelPerfect ();
            tutorialTex.Find ("tex1").gameObject.SetActive (true);
            tutorialTex.Find ("tex1").GetComponent<UITexture> ().mainTexture = Resources.Load ("Images/tutorial_card_00_01") as Texture;
            tutorialTex.Find ("tex1").GetComponent<UITexture> ().MakePixelPerfect ();
            tutorialTex.Find ("tex1").localPosition = new Vector3 (tutorialTex.Find ("tex1").localPosition.x,
                                                                   -(tutorialTex.Find ("tex0").GetComponent<UITexture> ().height - tutorialTex.Find ("tex0").localPosition.y),
                                                                   tutorialTex.Find ("tex1").localPosition.z);
            break;
        case 5://マイキャラチュートリアル
            tutorialTex.Find ("tex0").GetComponent<UITexture> ().mainTexture = Resources.Load ("Images/tutorial_mychara_00") as Texture;
            tutorialTex.Find ("tex0").GetComponent<UITexture> ().MakePixelPerfect ();
            tutorialTex.Find ("tex1").gameObject.SetActive (false);
            break;
        case 6://クエストチュートリアル
            tutorialTex.Find ("tex0").GetComponent<UITexture> ().mainTexture = Resources.Load ("Images/tutorial_quest_00") as Texture;
            tutorialTex.Find ("tex0").GetComponent<UITexture> ().MakePixelPerfect ();
            tutorialTex.Find ("tex1").gameObject.SetActive (false);
            break;
        }
        //ボタンイベントの登録
       foreach (UIButton buttons in popupObj.GetComponentsInChildren<UIButton> ()) {
            EventDelegate.Add (buttons.onClick, OnButtonTutorialNotice);
        }
        
        // The mission notice is marked 2 instead of 1, so OnButtonTutorialNotice also opens the
        // mission list.
        Share.get ().save.noticeTutorial [num] = 1;
        //ミッションチュートリアルの説明ダイアログを消したらミッション開いて
        if (num == 1) {
            Share.get ().save.noticeTutorial [num] = 2;
            if (nowPage == "home_top") {
                gameObject.GetComponent<WebViewController> ().CloseWebView ();
            }
        }
        DpUtility.SetActiveDelay (this, popupObj.transform.Find("Collider").gameObject, popupObj.transform.Find("Parent").animation["DialogMove1"].length, false);
        PopUpBlind (true);
        return true;
    }
    /// <summary>
    /// チュートリアルダイアログの戻るが押されたら
    /// </summary>
    public void OnButtonTutorialNotice () {
        // Reverses DialogMove1 and destroys the popup after it. Notice state 2 opens missions and
        // settles to 1, the save is written, and the blind closes once the animation ends.
        DpUtility.AnimationPlay (popupObj.transform.Find("Parent").animation, "DialogMove1", true);
        Destroy (popupObj , popupObj.transform.Find("Parent").animation["DialogMove1"].length);
        DpUtility.SetColliderInChildren (popupObj, false);
        //最初のチュートリアル終わったらみっしょんを開いてあげて
        if (Share.get ().save.noticeTutorial [1] == 2) {
            OpenWebCall ("mission");
            Share.get ().save.noticeTutorial [1] = 1;
        }
        Share.get ().file.Save ();
        StartCoroutine (PopUpBlindWait (popupObj.transform.Find("Parent").animation["DialogMove1"].length));
    }
    #endregion
}
