/*
 * Drives a gacha menu: it asks the server for the top-page data, fills the rainbow-orb page, the
 * AP page and the ticket buttons from the reply, asks the player to confirm a draw in a popup,
 * sends the draw request, and shows the drawn cards on one of two result pages. Button handlers
 * store the pending choice in gachaId, gachaType and costPoint, and the OkButton case of
 * OnButtonGacha reads them back, so a start method must run before the popup is answered. Server
 * replies come back through callbacks passed by name (ConnectGachaTop, ConnectGachaSuccess,
 * ConnectGachaResult), which read NetUtility.jsonData. Drawn card ids live in
 * Share.get().param.gachaCard; any nonzero entry there means results are still pending, and the
 * top-page request is then skipped or replaced by the result request.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuGacha : MonoBehaviour
{
    /// <summary>
    /// Indexes the static gachaData array. MAX is the array length, 4 here, so a kind added before
    /// MAX grows the array without other changes.
    /// </summary>
    enum GACHAR_TYPE
    {
        GACHAR_NIJI, //虹玉ガチャ
        GACHAR_NIJI10, //虹玉10連ガチャ
        GACHAR_AP, //APガチャ
        GACHAR_AP10, //AP10連ガチャ
        MAX,
    }

    /// <summary>
    /// Records what the pending draw is paid with and what the next OkButton press does.
    /// GACHA_EMPTY is set after an orb shortage so that the next Ok opens the shop.
    /// GACHA_EMPTY_POINT is set after an AP shortage and has no case in the OkButton switch, so Ok
    /// then only closes the popup. NONE is set on cancel.
    /// </summary>
    enum GACHA_TYPE
    {
        GACHA_DIA,
        GACHA_FP,
        GACHA_TICKET,
        GACHA_EMPTY,
        GACHA_EMPTY_POINT,
        NONE,
    }

    /// <summary>
    /// One row per GACHAR_TYPE, filled by GetGachaData: the server gacha id, the limit value from
    /// the reply, the cost after any campaign price, the campaign flag and, for the two orb kinds
    /// only, a ready-made price label.
    /// </summary>
    struct GACHADATA
    {
        public int gachar_id;
        public int limit_id;
        public int cost;
        public bool campaign;
        public string gachaText;
    }

    /// <summary>
    /// Static, so every instance shares it and the rows keep the values from the last parsed reply
    /// until GetGachaData overwrites them.
    /// </summary>
    private static GACHADATA[] gachaData = new GACHADATA[(int)GACHAR_TYPE.MAX];
    /// <summary>
    /// Set by OnButtonTop and read only by GachaPageChange once the fade has finished.
    /// </summary>
    private string nextPageName;

    /// <summary>
    /// The popup most recently opened by OpenPopUp. Opening another one overwrites the reference
    /// without destroying the old object; the OkButton and CanselButton cases destroy it.
    /// </summary>
    private GameObject NowPopUp;
    private GameObject gachaTop;
    private GameObject gachaBg;
    private GameObject resultObj;
    private Vector3 gachaPos;
	/// <summary>
	/// Resting positions of the three info sprites in the orb page scroll, captured once in Awake.
	/// ConnectGachaTop shifts the sprites up when the ticket panel is hidden and restores these
	/// exact values when it is shown, so the shift never builds up over repeated visits.
	/// </summary>
	private Vector3 infoPos0;
	private Vector3 infoPos1;
	private Vector3 infoPos2;
    /// <summary>
    /// Price of the pending draw. OkButton compares it against the diamond or friendPoint balance.
    /// </summary>
    private int costPoint;
    private int myPoint;
    /// <summary>
    /// Kind of the pending draw, or a shortage state. See the GACHA_TYPE comment for how OkButton
    /// reads it.
    /// </summary>
    private GACHA_TYPE gachaType = GACHA_TYPE.NONE;
    /// <summary>
    /// Server gacha id sent by SendGacha when the draw is confirmed.
    /// </summary>
    private int gachaId = 0;
    /// <summary>
    /// True while the result page shows its overview (single card or icon grid) and false after an
    /// icon has been opened into the detail view. BackButton uses it to choose between leaving the
    /// results and going back to the grid.
    /// </summary>
    private bool resultExit = false;
	/// <summary>
	/// Cards shown in rotation on the orb page. GetGachaData appends to this list and never clears
	/// it, so entries build up across calls.
	/// </summary>
	private List<Param.CardData> gachaCards = new List<Param.CardData>();
	/// <summary>
	/// Armed while the spin animation is in the first part of its loop, so the card advances only
	/// once per loop.
	/// </summary>
	private bool cardSpinChenge = false;
	private GameObject spinCard;
	/// <summary>
	/// Index into gachaCards of the card on display. It wraps modulo the list count.
	/// </summary>
	private int nowCardNum = 0;
	/// <summary>
	/// Text of the "notice" field from the last top reply. The CM button appends it to the notice
	/// detail URL.
	/// </summary>
	private string gacharNoticeNum = string.Empty;
	/// <summary>
	/// POSITION_SCRERN
	/// 横画面の定数を指定してください。
	/// ただいま 650.0f
	/// </summary>
    private const float POSITION_SCREEN = 650.0f;

    /// <summary>
    /// NIJIDAMA_RESULT_PAGE
	/// 虹玉ガチャ結果画面。
    /// </summary>
    private const string NIJIDAMA_RESULT_PAGE = "gacha_nijidamaResult";

    /// <summary>
    /// AP_RESULT_PAGE
	/// AP(フレ)ガチャ結果画面。
    /// </summary>
	private const string AP_RESULT_PAGE = "gacha_apResult";
    /// <summary>
    /// Caches gachaTop and gachaBg through fixed hierarchy paths. A missing object makes Find
    /// return null and the following member access throw, so renaming these scene objects breaks
    /// the menu. The background stays hidden until PageInit.
    /// </summary>
    void Awake()
    {
        gachaTop = GameObject.Find("MenuParent").transform.Find("gacha_top").gameObject;
        gachaBg = GameObject.Find("UI Root").transform.Find("CameraGatyabg").gameObject;

		Transform scroll = gachaTop.transform.Find("reaGachaPage/scroll/scrollItem");
		infoPos0 = scroll.Find("Sprite0").localPosition;
		infoPos1 = scroll.Find("Sprite1").localPosition;
		infoPos2 = scroll.Find("Sprite2").localPosition;

        gachaBg.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// HallButton does nothing. NushiButton stores the target page and passes the method name
    /// "GachaPageChange" to Blind.StartFade as the callback, so renaming that method breaks the
    /// transition without any compile error.
    /// </summary>
    void OnButtonTop(GameObject obj)
    {
        switch (obj.name)
        {
            case "HallButton":
                break;

            case "NushiButton":
                //召喚の間
                nextPageName = "Gacha_Nushi";
                Blind.StartFade(false, this.gameObject, "GachaPageChange", 0.05f);
                break;
        }
    }

    /// <summary>
    /// OnButtonGachaRea()
    /// 
    /// 機能：
    ///   虹玉ガチャボタン段階での画面遷移やガチャ結果の開始を行う。
    /// </summary>
    public void OnButtonGachaRea()
    {
        // Relies on UIButton.current being the button whose onClick is running. The scene object
        // names are the contract between the prefab and this switch.
        switch (UIButton.current.name)
        {
            case "OneButton":
                /// <summary>
                /// GACHA(ガチャ通常)
                /// 
                /// 機能：
                ///   虹玉ガチャボタンを押して、ガチャを選択していない状態(通常時)。
                ///   パラメータのtipケットが存在するかしないかで判別。
                /// </summary>
                if (Share.get().param.userData.normalGachTickt == 0)
                {
                    // With no normal tickets, the single button draws at the NIJI orb price. With
                    // one or more tickets, it spends a ticket, and the id and cost come from the
                    // ticket-table row that GetGachaTicketType returns for the arguments shown.
                    Share.get().param.gachaResultType = 0;
                    gachaId = gachaData[(int)GACHAR_TYPE.GACHAR_NIJI].gachar_id;
                    OnButtonGachaStart(GACHA_TYPE.GACHA_DIA, 1, gachaData[(int)GACHAR_TYPE.GACHAR_NIJI].cost);
                }
                else
                {
                    Share.get().param.gachaResultType = 0;

                    GACHA data = Share.get().dataTableManager.GetGachaTicketType(4, 7);
                    gachaId = data.id;
                    OnButtonGachaStart(GACHA_TYPE.GACHA_TICKET, 1, data.cost);
                }
                Share.get().sound.PlaySound(0, 25);
                break;

            case "TenButton":
                /// <summary>
                /// Result GACHA(虹玉ガチャ通常10連)
                /// 
                /// 機能：
                ///   虹玉ガチャボタンを押して、ガチャを選択していない状態(通常時)
                ///   虹玉10連ガチャを選択した時。
                /// </summary>
                Share.get().param.gachaResultType = 0;
                // The orb ten-draw passes a count of 11, while the AP ten-draw passes 10. That
                // count becomes param.gachaCount, which later decides the single-card or icon-grid
                // layout and which event name is sent.
                gachaId = gachaData[(int)GACHAR_TYPE.GACHAR_NIJI10].gachar_id;
                OnButtonGachaStart(GACHA_TYPE.GACHA_DIA, 11, gachaData[(int)GACHAR_TYPE.GACHAR_NIJI10].cost);
                Share.get().sound.PlaySound(0, 25);
                break;

            case "Sprite1":
                // Opens the external browser at the server domain from GetDommein() followed by a
                // fixed help path.
                Application.OpenURL(Share.get().save.GetDommein() + "home/help/regal_representation_outside");
                break;

            case "CM":
				// Opens the in-app web view with a "help," prefix, and the URL ends with the
				// notice number taken from the last top-page reply.
				gameObject.GetComponent<MenuController>().OpenWebCall("help," + Share.get().save.GetDommein() + "home/notice/detail/"
					+ gacharNoticeNum);
				break;

        }

        // Ticket buttons are matched after the switch by substring, so TicketButton0,
        // TicketButton1 and so on all reach this block. Only the last character is parsed as the
        // index, so only one-digit suffixes work, and int.Parse throws if that character is not a
        // digit. An index other than 0 or 1 leaves gachaId and gachaCount as they were.
        if (UIButton.current.name.IndexOf("TicketButton") >= 0)
        {
            Share.get().param.gachaResultType = 0;
            int getIndex = int.Parse(UIButton.current.name.Substring(UIButton.current.name.Length - 1));
            // gachaType is set directly instead of going through OnButtonGachaStart, so costPoint
            // keeps its earlier value. The ticket case under OkButton does not compare costs.
            gachaType = GACHA_TYPE.GACHA_TICKET;
            switch (getIndex)
            {
                case 0:
                {
                    GACHA data = Share.get().dataTableManager.GetGachaTicketType(4, 10);
				    gachaId = data.id;
                    Share.get().param.gachaCount = 1;
					break;
                }

                case 1:
                {
                    GACHA data = Share.get().dataTableManager.GetGachaTicketType(4, 9);
				    gachaId = data.id;
                    Share.get().param.gachaCount = 1;
					break;
                }
            }

			// Every button in the popup is routed to OnButtonGacha, where OkButton sends the
			// ticket draw and CanselButton closes the popup.
			OpenPopUp("pop00", "OnButtonGacha");
			NowPopUp.transform.Find("pop/text").GetComponent<UILabel>().text = "ガチャチケットを消費して\nガチャを行います。宜しいですか？\n";
            Share.get().sound.PlaySound(0, 25);
        }
    }

    /// <summary>
    /// OnButtonGachaFriend()
    /// 
    /// 機能：
    ///   フレガチャボタン段階での画面遷移やガチャ結果の開始を行う。
    /// </summary>
    public void OnButtonGachaFriend()
    {
        // Same pattern as OnButtonGachaRea, but gachaResultType is set to 1, which later selects
        // the AP result page in ConnectGachaResult and OnButtonResult.
        switch (UIButton.current.name)
        {
            case "OneButton":
                /// <summary>
                /// GACHA(ガチャスタート)
                /// 
                /// 機能：
                ///   フレガチャボタンを押して、ガチャを選択していない状態(通常時)
                ///   フレガチャ1回ガチャを選択した時の処理。
                /// </summary>
                Share.get().param.gachaResultType = 1;
                gachaId = gachaData[(int)GACHAR_TYPE.GACHAR_AP].gachar_id;
                OnButtonGachaStart(GACHA_TYPE.GACHA_FP, 1, gachaData[(int)GACHAR_TYPE.GACHAR_AP].cost);
                Share.get().sound.PlaySound(0, 25);
                break;

            case "TenButton":
                /// <summary>
                /// GACHA(ガチャスタート)
                /// 
                /// 機能：
                ///   フレガチャボタンを押して、ガチャを選択していない状態(通常時)
                ///   フレガチャ10回ガチャを選択した時の処理。
                /// </summary>

                Share.get().param.gachaResultType = 1;
                gachaId = gachaData[(int)GACHAR_TYPE.GACHAR_AP10].gachar_id;
                OnButtonGachaStart(GACHA_TYPE.GACHA_FP, 10, gachaData[(int)GACHAR_TYPE.GACHAR_AP10].cost);
                Share.get().sound.PlaySound(0, 25);
                break;

            // No action is taken for this button.
            case "BoxResetButton":
                break;
        }
    }

    /// <summary>
    /// OnButtonGacha()
    /// 
    /// 機能：
    ///   ガチャ中のダイアログボタン。
    /// </summary>
    public void OnButtonGacha()
    {
        // Handles the two header tabs and every button of popups opened through OpenPopUp, because
        // OpenPopUp and OnButtonGachaStart pass this method's name. The case names below must
        // match the prefab object names exactly, including "CanselButton".
        Transform trans = gachaTop.transform;

		var reaGachaPage = trans.Find("reaGachaPage");
        var apGachaPage = trans.Find("apGachaPage");

        switch (UIButton.current.name)
        {
            case "ReaButton":
                /// <summary>
                /// GACHA(虹玉ボタン)
                /// 
                /// 機能：
                ///   虹玉ガチャボタンを押して、ガチャを選択していない状態(通常時)
                ///   表示されているページは、フレガチャページの場合。
                /// </summary>
				if (!reaGachaPage.gameObject.activeSelf)
				{
					// Runs only when the orb page is hidden, so tapping the active tab does not
					// replay the sound. The selected tab gets the 00 sprite variant and the other
					// tab the 01 variant, set on both the background sprite and the button's
					// normalSprite so that hover states do not bring back the old look.
					reaGachaPage.gameObject.SetActive(true);
					apGachaPage.gameObject.SetActive(false);
					trans.Find("header/ReaButton/Background").GetComponent<UISprite>().spriteName = "but176104_gatya_niji00";
					trans.Find("header/ReaButton").GetComponent<UIButton>().normalSprite = "but176104_gatya_niji00";
					trans.Find("header/OtherButton/Background").GetComponent<UISprite>().spriteName = "but176104_gatya_ap01";
					trans.Find("header/OtherButton").GetComponent<UIButton>().normalSprite = "but176104_gatya_ap01";

                    Share.get().sound.PlaySound(0, 25);
					// Turns colliders back on across the UI, undoing any disable from OpenPopUp.
					DpUtility.SetColliderInChildren(GameObject.Find("UI Root"), true);
				}
				break;

			case "OtherButton":
                /// <summary>
                /// GACHA(虹玉ボタン)
                /// 
                /// 機能：
                ///   虹玉ガチャボタンを押して、ガチャを選択していない状態(通常時)
                ///   表示されているページは、虹玉ガチャページの場合。
                /// </summary>
				if (!apGachaPage.gameObject.activeSelf)
				{
					reaGachaPage.gameObject.SetActive(false);
					// Mirror of the ReaButton case. It also refreshes the AP balance label,
					// formatted with N0 so that 12345 shows as "12,345P", and resets both button
					// item textures with the same argument.
					apGachaPage.gameObject.SetActive(true);

					GameObject headerText = trans.Find("apGachaPage/scroll/scrollItem/apGacha/ap/Sprite/Label").gameObject;
					headerText.GetComponent<UILabel>().text = string.Format("{0:N0}", Share.get().param.userData.friendPoint) + "P";

					GameUtility.SetItemTexture(16, trans.Find("apGachaPage/scroll/scrollItem/apGacha/OneButton/Item").GetComponent<UITexture>());
					GameUtility.SetItemTexture(16, trans.Find("apGachaPage/scroll/scrollItem/apGacha/TenButton/Item").GetComponent<UITexture>());

					trans.Find("header/ReaButton/Background").GetComponent<UISprite>().spriteName = "but176104_gatya_niji01";
					trans.Find("header/ReaButton").GetComponent<UIButton>().normalSprite = "but176104_gatya_niji01";
					trans.Find("header/OtherButton/Background").GetComponent<UISprite>().spriteName = "but176104_gatya_ap00";
					trans.Find("header/OtherButton").GetComponent<UIButton>().normalSprite = "but176104_gatya_ap00";

                    Share.get().sound.PlaySound(0, 25);
                    DpUtility.SetColliderInChildren(GameObject.Find("UI Root"), true);
				}
				break;

			// Plays a sound only; no draw is sent from this case.
			case "YesButton":
                /// <summary>
                /// GACHA(ガチャスタート)
                /// 
                /// 機能：
                ///   虹玉ガチャボタンを押して、ガチャを選択していない状態(通常時)
                ///   ガチャ開始申請を送る前用。
                /// </summary>
                Share.get().sound.PlaySound(0, 26);
				break;

			case "CancelEmptyButton":
                /// <summary>
                /// GACHA(/ガチャキャンセル)
                /// 
                /// 機能：
                ///   虹玉ガチャボタンを押して、ガチャを選択していない状態(通常時)
                ///   ガチャ開始申請を送る前用。
                /// </summary>
                Share.get().sound.PlaySound(0, 27);
				break;

			case "BackEmptyButton":
                /// <summary>
                /// GACHA(/ガチャ1つ戻る)
                /// 
                /// 機能：
                ///   虹玉ガチャボタンを押して、ガチャを選択していない状態(通常時)
                ///   ガチャ開始申請を送る前用。
                /// </summary>
                Share.get().sound.PlaySound(0, 27);
				break;

            case "BoxResetButton":
                break;

			case "OkButton":
                /// <summary>
                /// GACHA(ガチャを引く/ガチャスタート)
                /// 
                /// 機能：
                ///   虹玉ガチャボタンを押して、ガチャを選択していない状態(通常時)
                ///   ガチャ開始申請を送る前用。
                /// </summary>
                Destroy(NowPopUp);
                DpUtility.SetColliderInChildren(GameObject.Find("UI Root"), true);
                switch (gachaType)
                {
                    case GACHA_TYPE.GACHA_DIA:
                        // A strict comparison lets a draw with cost equal to the balance go
                        // through. For example, a cost of 50 with 30 diamonds opens the shortage
                        // popup, while a cost of 30 with 30 diamonds sends the request.
                        if (costPoint > Share.get().param.userData.diamond)
                        {
                            ///ダイヤが足りない
                            OpenPopUp("pop00", "OnButtonGacha");
                            NowPopUp.transform.Find("pop/text").GetComponent<UILabel>().text = "虹玉が足りません。\nショップに移動します。";
                            // Arms the next Ok press of the shortage popup to open the shop
                            // through the GACHA_EMPTY case below.
                            gachaType = GACHA_TYPE.GACHA_EMPTY;
                            Share.get().sound.PlaySound(0, 25);
                        }
                        else
                        {
                            //ダイヤが足りている
                            Share.get().sound.PlaySound(0, 26);
                            // retryFlg is set on the MenuController before the request.
                            // ConnectGachaSuccess and StartAction clear it again.
                            gameObject.GetComponent<MenuController>().retryFlg = true;
                            // SendGacha gets the callback names as strings. ConnectGacha then
                            // opens the connecting popup, which stays up until
                            // picBookCompleteGacha or missionUpdateCompletePicture closes it.
                            GameUtility.SendGacha(gameObject, "ConnectGachaSuccess", "ConnectGachaError", gachaId);
                            ConnectGacha();
                        }
                        break;

                    case GACHA_TYPE.GACHA_FP:
                        if (costPoint > Share.get().param.userData.friendPoint)
                        {
                            ///APが足りない
                            OpenPopUp("pop00", "OnButtonGacha");
                            NowPopUp.transform.Find("pop/text").GetComponent<UILabel>().text = "ポイントが足りません。\nフォローしているプレイヤーと冒険に出て\nポイントをGETしよう！";
                            // After an AP shortage the next Ok press finds no matching case, so it
                            // only closes the popup.
                            gachaType = GACHA_TYPE.GACHA_EMPTY_POINT;
                            Share.get().sound.PlaySound(0, 25);
                        }
                        else
                        {
                            ///APが足りている
                            Share.get().sound.PlaySound(0, 26);
                            GameUtility.SendGacha(gameObject, "ConnectGachaSuccess", "ConnectGachaError", gachaId);
                            ConnectGacha();
                        }
                        break;

                    // A ticket draw sends the request without comparing any balance.
                    case GACHA_TYPE.GACHA_TICKET:
                        Share.get().sound.PlaySound(0, 26);
                        GameUtility.SendGacha(gameObject, "ConnectGachaSuccess", "ConnectGachaError", gachaId);
                        ConnectGacha();
                        break;

                    case GACHA_TYPE.GACHA_EMPTY:
                        ///ショップを開く
                        gameObject.GetComponent<MenuShop>().openPopupName = "shop_nijidama";
                        gameObject.GetComponent<MenuShop>().OpenShop();
                        Share.get().sound.PlaySound(0, 25);
                        break;
                }
                break;

			case "CanselButton":
                /// <summary>
                /// GACHA(/ガチャキャンセル)
                /// 
                /// 機能：
                ///   虹玉ガチャボタンを押して、ガチャを選択していない状態(通常時)
                ///   ガチャ開始申請を送る前用。
                /// </summary>
                DpUtility.AnimationPlay(NowPopUp.animation, "DialogMove2", true);
                Destroy(NowPopUp, NowPopUp.animation["DialogMove2"].length);
                gachaType = GACHA_TYPE.NONE;
                DpUtility.SetColliderInChildren(GameObject.Find("UI Root"), true);
                Share.get().sound.PlaySound(0, 27);
				break;
        }
    }

    /// <summary>
    /// OnButtonResult()
    /// 
    /// 機能：
    ///   ガチャ結果画面での押したボタンで処理を分岐する。
    ///   
    /// </summary>
    private void OnButtonResult()
    {
        // Value 0 selects the orb result page and its orb prices; any other value selects the AP
        // page. The OneButton and TenButton cases below repeat a draw of the same kind as the
        // results on screen.
        bool nijidamaResultPage = Share.get().param.gachaResultType == 0;

        switch (UIButton.current.name)
        {
			// No action; ConnectGachaResult hides this arrow.
			case "Button_arrow00":
                /// <summary>
                /// ボタンが左に移動した際のボタン
                /// </summary>
                break;

            case "OneButton":
                /// <summary>
                /// ガチャが1回だった時に、その結果を表示して、
                /// 下にある灰色ボタンを押したときの処理。
                /// </summary>
                if (nijidamaResultPage)
                {
                    ///通常ガチャ
                    Share.get().param.gachaResultType = 0;
                    // Repeats the setup of the top-page OneButton without the ticket branch, so a
                    // repeated single orb draw from the results always costs orbs.
                    gachaId = gachaData[(int)GACHAR_TYPE.GACHAR_NIJI].gachar_id;
                    OnButtonGachaStart(GACHA_TYPE.GACHA_DIA, 1, gachaData[(int)GACHAR_TYPE.GACHAR_NIJI].cost);
                }
                else
                {
                    ///フレガチャ
                    Share.get().param.gachaResultType = 1;
                    gachaId = gachaData[(int)GACHAR_TYPE.GACHAR_AP].gachar_id;
                    OnButtonGachaStart(GACHA_TYPE.GACHA_FP, 1, gachaData[(int)GACHAR_TYPE.GACHAR_AP].cost);
                }
                Share.get().sound.PlaySound(0, 25);
                break;

            case "TenButton":
                //
                // 虹玉ガチャの結果10回
                //
                if (nijidamaResultPage)
                {
                    ///通常ガチャ
                    Share.get().param.gachaResultType = 0;
                    gachaId = gachaData[(int)GACHAR_TYPE.GACHAR_NIJI10].gachar_id;
                    OnButtonGachaStart(GACHA_TYPE.GACHA_DIA, 11, gachaData[(int)GACHAR_TYPE.GACHAR_NIJI10].cost);
                }
                else
                {
                    ///フレガチャ10回
                    Share.get().param.gachaResultType = 1;
                    gachaId = gachaData[(int)GACHAR_TYPE.GACHAR_AP10].gachar_id;
                    OnButtonGachaStart(GACHA_TYPE.GACHA_FP, 10, gachaData[(int)GACHAR_TYPE.GACHAR_AP10].cost);
                }
                Share.get().sound.PlaySound(0, 25);
                break;

            case "BackButton":
                // ガチャ結果から戻るボタンが押されたとき
                resultObj = gachaTop.transform.parent.Find(nijidamaResultPage ? NIJIDAMA_RESULT_PAGE : AP_RESULT_PAGE).gameObject;
                if (resultExit)
                {
                    // Clearing gachaCard makes GachaStartConnect see no pending cards, so it sends
                    // the top-page request.
                    for (int i = 0; i < Share.get().param.gachaCard.Length; ++i)
                    {
                        Share.get().param.gachaCard[i] = 0;
                    }

					// 左に移動、横に移動
                    gachaTop.SetActive(true);
                    // Slides gachaTop in from 650 to the left, then moves the result page out.
                    // Adding 650 to the result page before calling PositionRight(-650) makes the
                    // tween start at its current x and end 650 to the right, where OnFinished
                    // hides it.
                    PositionRight(gachaTop, -POSITION_SCREEN);
                    resultObj.transform.localPosition = new Vector3(resultObj.transform.localPosition.x + POSITION_SCREEN,
                                                                    resultObj.transform.localPosition.y,
                                                                    resultObj.transform.localPosition.z);
                    PositionRight(resultObj, -POSITION_SCREEN);

                    GachaStartConnect();
                }
                else
                {
                    GameObject obj;

					// 左に移動、横に移動
                    obj = resultObj.transform.Find("cardIcon").gameObject;
                    obj.SetActive(true);
                    obj.transform.localPosition = new Vector3(obj.transform.localPosition.x - POSITION_SCREEN,
                                                              obj.transform.localPosition.y,
                                                              obj.transform.localPosition.z);
                    PositionRight(obj, POSITION_SCREEN);

					// 左に移動、横に移動
                    obj = resultObj.transform.Find("card").gameObject;
                    obj.SetActive(true);
                    obj.transform.localPosition = new Vector3(obj.transform.localPosition.x - POSITION_SCREEN,
                                                              obj.transform.localPosition.y,
                                                              obj.transform.localPosition.z);
                    PositionRight(obj, POSITION_SCREEN);

					// 左に移動、横に移動
                    obj = resultObj.transform.Find("detail").gameObject;
                    obj.SetActive(true);
                    obj.transform.localPosition = new Vector3(obj.transform.localPosition.x - POSITION_SCREEN,
                                                              obj.transform.localPosition.y,
                                                              obj.transform.localPosition.z);
                    PositionRight(obj, POSITION_SCREEN);
                    // Back on the overview, so the next BackButton press leaves the results.
                    resultExit = true;
                }
                Share.get().sound.PlaySound(0, 27);
                break;
        }

        // Card icons are named Icon_card00, Icon_card01 and so on by ConnectGachaResult. The last
        // two characters are parsed as the gachaCard index, so "Icon_card07" gives 7.
        if (UIButton.current.name.IndexOf("Icon_card") >= 0)
        {
            /**
            * カードアイコン
            */
			int getIndex = int.Parse(UIButton.current.name.Substring(UIButton.current.name.Length - 2));

			// The result page is looked up again, so the handler also works if resultObj was
			// cleared by Term.
			resultObj = gachaTop.transform.parent.Find(nijidamaResultPage ? NIJIDAMA_RESULT_PAGE : AP_RESULT_PAGE).gameObject;

            GameObject obj = resultObj.transform.Find("cardIcon").gameObject;
            obj.SetActive(true);
            resultObj.transform.Find("card").gameObject.SetActive(true);
            resultObj.transform.Find("detail").gameObject.SetActive(true);

			Transform trans = obj.transform;
			// The three panels reverse the BackButton detail step. The icon grid goes from 0 to
			// 650 and is hidden, while card and detail, parked at −650 by ConnectGachaResult,
			// slide to 0 and stay visible.
			trans.localPosition = new Vector3(trans.localPosition.x + POSITION_SCREEN, trans.localPosition.y, trans.localPosition.z);
            PositionRight(trans.gameObject, -POSITION_SCREEN);

			trans = resultObj.transform.Find("card");
			trans.localPosition = new Vector3(trans.localPosition.x + POSITION_SCREEN, trans.localPosition.y, trans.localPosition.z);
            PositionRight(trans.gameObject, -POSITION_SCREEN);

			trans = resultObj.transform.Find("detail");
			trans.localPosition = new Vector3(trans.localPosition.x + POSITION_SCREEN, trans.localPosition.y, trans.localPosition.z);
			PositionRight(trans.gameObject, -POSITION_SCREEN);

            // Shows the card stored at the tapped slot. resultExit becomes false so that
            // BackButton returns to the grid.
            int cardNo = Share.get().param.gachaCard[getIndex];
            SetResultCardDetail(resultObj.transform.Find("detail"), cardNo);
            resultExit = false;
            Share.get().sound.PlaySound(0, 25);
        }
    }

    /// <summary>
    /// スライド移動する関数
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="startPos"></param>
    private void PositionRight(GameObject obj, float startPos)
    {
		Vector3 nowPos = obj.transform.localPosition;
		float endPos = nowPos.x;
		obj.transform.localPosition = new Vector3(startPos + endPos,
												  obj.transform.localPosition.y,
												  obj.transform.localPosition.z);

		TweenPosition tp = TweenPosition.Begin(obj, 0.25f, new Vector3(endPos, obj.transform.localPosition.y , 0.0f));
        // Every slide, including ones that bring a panel onto the screen, ends in OnFinished.
        EventDelegate.Add(tp.onFinished, OnFinished);
    }
        
    /// <summary>
    /// Hides the tweened object when it stops anywhere but x = 0. Panels on screen must therefore
    /// rest at x = 0, and panels parked at ±650 become inactive.
    /// </summary>
    public void OnFinished()
    {
        if (UITweener.current.transform.localPosition.x != 0.0f)
        {
            UITweener.current.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Colliders under "UI Root" are turned off before the popup is created, so the screen behind
    /// it cannot be clicked. The popup is loaded from Resources under "Prefab/", parented to
    /// PopUpParent, and set to unit scale with z at −100.
    /// </summary>
    void OpenPopUp(string prefabPath, string functionName)
    {
        DpUtility.SetColliderInChildren(GameObject.Find("UI Root"), false);
        NowPopUp = Instantiate(Resources.Load("Prefab/" + prefabPath), new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
        NowPopUp.transform.parent = GameObject.Find("PopUpParent").transform;
        NowPopUp.transform.localScale = new Vector3(1, 1, 1);
        NowPopUp.transform.localPosition = new Vector3(0.0f, 0.0f, -100.0f);
        Transform tra = NowPopUp.transform;
        UIButton[] buttons = tra.GetComponentsInChildren<UIButton>();
        foreach (UIButton btn in buttons)
        {
            // An empty delegate is appended, then entry 0 is set to this component and
            // functionName. If the prefab button already had click targets, its first one is
            // replaced and the appended empty entry remains.
            btn.onClick.Add(new EventDelegate());
            btn.onClick[0].Set(this, functionName);
        }
    }

    public void PageInit(string pageName)
    {
        // The background is shown for every page name; only "top" triggers a request.
        gachaBg.SetActive(true);
        switch (pageName)
        {
            case "top":
                ///ガチャトップへ
                bool hasCard = false;
                // Any nonzero id means a draw was shown but not dismissed. In that case the top
                // request is sent with ConnectGachaResult as both the success and error callback,
                // so the result page is rebuilt from gachaCard instead of showing the top page.
                for (int i = 0; i < Share.get().param.gachaCard.Length; ++i)
                {
                    if (Share.get().param.gachaCard[i] > 0)
                    {
                        hasCard = true;
                    }
                }
                if (!hasCard)
                {
                    GachaStartConnect();
                }
                else
                {
                    GameUtility.SendGachaTop(gameObject, "ConnectGachaResult", "ConnectGachaResult", 1);
                    return;
                }
                break;
        }
    }

    /// <summary>
    /// GachaPageChange()
    /// </summary>
    private void GachaPageChange()
    {
        // Runs as the Blind fade callback set up in OnButtonTop. It reads nextPageName, which that
        // handler stored.
        gameObject.GetComponent<MenuController>().PageChange(nextPageName);
    }

    /// <summary>
    /// Term()
    /// 
    /// </summary>
    public void Term()
    {
        // gachaCard is cleared only when a result page was opened. Leaving the menu from the top
        // page keeps whatever ids were stored.
        gachaBg.SetActive(false);
        if (resultObj != null)
        {
            resultObj.SetActive(false);
            resultObj = null;
            for (int i = 0; i < Share.get().param.gachaCard.Length; ++i)
            {
                Share.get().param.gachaCard[i] = 0;
            }
        }
    }

    /// <summary>
    /// ConnectGachaResult()
    /// </summary>
    private void ConnectGachaResult()
    {
        // Re-parses the gacha rows so that the cost labels below match the latest prices. This
        // also appends more entries to gachaCards.
        GetGachaData();
        gachaTop.SetActive(false);

        //結果ページ
		bool nijidamaResultPage = Share.get().param.gachaResultType == 0;
		resultObj = gachaTop.transform.parent.Find(nijidamaResultPage ? NIJIDAMA_RESULT_PAGE : AP_RESULT_PAGE).gameObject;
		// Shows only the result page matching gachaResultType and hides the other one. The
		// matching page's buttons get OnButtonResult added to their onClick lists.
		gachaTop.transform.parent.Find(nijidamaResultPage ? AP_RESULT_PAGE : NIJIDAMA_RESULT_PAGE).gameObject.SetActive(false);
        resultObj.SetActive(true);
        foreach (UIButton btn in resultObj.GetComponentsInChildren<UIButton>())
        {
            EventDelegate.Add(btn.onClick, OnButtonResult);
        }

        if (nijidamaResultPage)
        {
            //1回ガチャ用
            resultObj.transform.Find("OneButton/LabelItemCount").GetComponent<UILabel>().text = string.Format("虹玉{0:N0}個", gachaData[(int)GACHAR_TYPE.GACHAR_NIJI].cost);

            //10回ガチャ用
			resultObj.transform.Find("TenButton/LabelItemCount").GetComponent<UILabel>().text = string.Format("虹玉{0:N0}個", gachaData[(int)GACHAR_TYPE.GACHAR_NIJI10].cost);

			Transform oneButton = resultObj.transform.Find("OneButton/");
			Transform tenButton = resultObj.transform.Find("TenButton/");
			GameUtility.SetItemTexture(1, oneButton.Find("Item").GetComponent<UITexture>());
			GameUtility.SetItemTexture(1, tenButton.Find("Item").GetComponent<UITexture>());
		}
		else
		{
			resultObj.transform.Find("OneButton/LabelItemCount").GetComponent<UILabel>().text = string.Format("AP{0:N0}P", gachaData[(int)GACHAR_TYPE.GACHAR_AP].cost);
			resultObj.transform.Find("TenButton/LabelItemCount").GetComponent<UILabel>().text = string.Format("AP{0:N0}P", gachaData[(int)GACHAR_TYPE.GACHAR_AP10].cost);

			Transform oneButton = resultObj.transform.Find("OneButton/");
			Transform tenButton = resultObj.transform.Find("TenButton/");
			GameUtility.SetItemTexture(16, oneButton.Find("Item").GetComponent<UITexture>());
			GameUtility.SetItemTexture(16, tenButton.Find("Item").GetComponent<UITexture>());
		}

        resultObj.transform.Find("card_num").GetComponent<UILabel>().text = Share.get().param.userData.haveCard + "/" + Share.get().param.userData.maxCard;
		// The page opens on its overview, so the first BackButton press leaves the results.
		resultExit = true;

        // A single draw shows the card and detail directly at their current positions using
        // gachaCard[0], with the icon grid hidden.
        if (Share.get().param.gachaCount == 1)
        {
            resultObj.transform.Find("cardIcon").gameObject.SetActive(false);
            resultObj.transform.Find("card").gameObject.SetActive(true);
            resultObj.transform.Find("detail").gameObject.SetActive(true);

            SetResultCardDetail(resultObj.transform.Find("detail"), Share.get().param.gachaCard[0]);
        }
        else
        {
            resultObj.transform.Find("cardIcon").gameObject.SetActive(true);
            resultObj.transform.Find("card").gameObject.SetActive(true);
            resultObj.transform.Find("detail").gameObject.SetActive(true);

			Transform cardTrans = resultObj.transform.Find("card");
			// With several cards, card and detail are parked 650 to the left. Tapping an icon then
			// slides them from −650 to 0 through PositionRight.
			cardTrans.localPosition = new Vector3(cardTrans.localPosition.x - POSITION_SCREEN, cardTrans.localPosition.y, cardTrans.localPosition.z);

            Transform detailTrans = resultObj.transform.Find("detail");
            detailTrans.localPosition = new Vector3(detailTrans.localPosition.x - POSITION_SCREEN, detailTrans.localPosition.y, detailTrans.localPosition.z);

            // Fills only the first gachaCount icons. Icon names use two-digit indexes, so i = 3
            // gives "Icon_card03", which matches the two-character parse in OnButtonResult. Slots
            // holding 0 are hidden.
            for (int i = 0; i < Share.get().param.gachaCount; ++i)
            {
                Transform subObj = resultObj.transform.Find(string.Format("cardIcon/Icon_card{0:D2}", i));
                if (Share.get().param.gachaCard[i] == 0)
                {
                    subObj.gameObject.SetActive(false);
                }
                else
                {
                    subObj.gameObject.SetActive(true);
                    SetResultCardIconDetail(subObj, Share.get().param.gachaCard[i]);
                }
            }
        }

        ///左に進めるボタンを非表示
        resultObj.transform.Find("Button_arrow00").gameObject.SetActive(false);

        Blind.StartFade(true, null, string.Empty, 0.05f);

        // While tutorialFlag[5] is still 0, the tutorial controller is told that the result screen
        // is up.
        if (Share.get().save.tutorialFlag[5] == 0)
        {
            GameObject.Find("Controller").GetComponent<TutorialMenu>().GachaResult();
        }
    }

    /// <summary>
    /// SetResultCardIconDetail( obj, no )
    /// 
    /// Args.
    /// --------------------------------------
    /// Obj    [T]  [UnityEngine.Transform]  
    /// No     [N]  [int]                     
    /// --------------------------------------
    /// </summary>
    private void SetResultCardIconDetail(Transform obj, int no)
    {
        // Sets the icon texture and a rarity label in NGUI colour markup; rarity 4 gives
        // "[FFFF00]★4", drawn in yellow. The six overlay children are switched off for every icon.
        GameUtility.SetCardTextureIcon(no, obj.Find("card_icon").GetComponent<UITexture>());
        obj.Find("Label").GetComponent<UILabel>().text = "[FFFF00]★" + Share.get().dataTableManager.GetCardData(no).rarity_id;
        obj.Find("okiniiri").gameObject.SetActive(false);
        obj.Find("tokko").gameObject.SetActive(false);
        obj.Find("genkai").gameObject.SetActive(false);
        obj.Find("genkai_num").gameObject.SetActive(false);
        obj.Find("blind").gameObject.SetActive(false);
        obj.Find("frontSprite").gameObject.SetActive(false);
    }

    /// <summary>
    /// SetResultCardDetail( obj, no )
    /// 
    /// Obj    [T]  [UnityEngine.Transform]  
    /// No     [N]  [int]                     
    /// --------------------------------------
    /// </summary>
    private void SetResultCardDetail(Transform obj, int no)
    {
        // The text starts as the first skill's explanation. Each skill with a nonzero id then
        // passes through Connect.ChangeSkillText in turn with its own value, property and
        // duration, and the flag argument is true only for i = 0. Indexing skill[0] throws if the
        // skill array is empty.
        CARD_DATA data = Share.get().dataTableManager.GetCardData(no);
        CARD_SKILL[] skill = SkillUtility.GetCardSkilDatas(no);
        string skillName = skill[0].name;
        string destext = skill[0].explain;
        // The value from GetCardSkillValue with argument 1 is shown as the skill number. It also
        // replaces the table value of any skill whose level_up_flag is nonzero.
        int valuenum = SkillUtility.GetCardSkillValue(no, 1);
        for (int i = 0; i < skill.Length; ++i)
        {
            if (skill[i].id != 0 && skill[i] != null)
            {
                int persistency_to = 0;
                int property_id = 0;
                int value = 0;
                // The lookup follows the table named in the skill row. For "skill_etc_master",
                // duration and property come from GetSkill while the value comes from GetSkillEtc.
                // Any other table name leaves all three values at 0.
                switch (skill[i].table_name)
                {
                    case "skill_master":
                        persistency_to = SkillUtility.GetSkill(skill[i].target_id, 0).persistency_to;
                        property_id = SkillUtility.GetSkill(skill[i].target_id, 0).property_id;
                        value = SkillUtility.GetSkill(skill[i].target_id, 0).max_value;
                        break;
                    case "skill_abnormal_state_master":
                        persistency_to = SkillUtility.GetSkillAbromal(skill[i].target_id, 0).persistency_to;
                        property_id = SkillUtility.GetSkillAbromal(skill[i].target_id, 0).property_id;
                        value = SkillUtility.GetSkillAbromal(skill[i].target_id, 0).max_value;
                        break;
                    case "skill_etc_master":
                        persistency_to = SkillUtility.GetSkill(skill[i].target_id, 0).persistency_to;
                        property_id = SkillUtility.GetSkill(skill[i].target_id, 0).property_id;
                        value = SkillUtility.GetSkillEtc(skill[i].target_id, 0).value;
                        break;
                }
                if (skill[i].level_up_flag != 0)
                {
                    value = valuenum;
                }
                destext = Connect.ChangeSkillText(destext, (i == 0 ? true : false), value, property_id, persistency_to, data.property_id);
            }
        }
        obj.Find("card_name").GetComponent<UILabel>().text = data.name;
        obj.Find("skill/skill_name").GetComponent<UILabel>().text = skillName;
        obj.Find("skill/skill_num").GetComponent<UILabel>().text = valuenum.ToString();
        obj.Find("skill/skill_detail/Label").GetComponent<UILabel>().text = destext;
		obj.Find("skill/LabelValue").GetComponent<UILabel>().text = "効果値 :";
        // The card image goes to the "card" sibling of the detail object, so the detail transform
        // must sit next to "card" under the same parent.
        GameUtility.SetCardTextureL(no, obj.parent.Find("card").GetComponent<UITexture>());
    }

    /// <summary>
    /// GetGachaData()
    /// </summary>
    private void GetGachaData()
    {
        ///-------------------------------------- <Text json>
        //              {
        //                  "gacha" : {
        //                      "g_id" : 1,
        //                      "limit" : 0
        //                  }
        //              }
        ///--------------------------------------

        JSONObject responseData = NetUtility.jsonData.list[0].GetField("gacha");
        // Reads the "gacha" array from the first reply element. An entry may carry a "card" array,
        // and each item_id there becomes a new CardData appended to gachaCards for the rotating
        // display.
        for (int i = 0; i < responseData.list.Count; ++i)
        {
            responseData.list[i].GetField("card");
            if (responseData.list[i].GetField("card") != null)
            {
                JSONObject gacharData = responseData.list[i].GetField("card");
                for (int x = 0; x < gacharData.list.Count; ++x)
                {
                    Param.CardData card = new Param.CardData();
                    gacharData.list[x].GetField(ref card.No, "item_id");
                    gachaCards.Add(card);
                }
            }
            // Each entry's g_id is looked up in the gacha table, and its type_id picks the row: 1
            // for NIJI, 2 for NIJI10, 10 for AP and 11 for AP10. Entries of any other type are
            // skipped.
            int gachaId = 0;
            int gachaLimit = 0;
            responseData.list[i].GetField(ref gachaId, "g_id");
            responseData.list[i].GetField(ref gachaLimit, "limit");
            GACHA data = Share.get().dataTableManager.GetGacha(gachaId);
            switch (data.type_id)
            {
                case 1:
                    ///通常ガチャ
                    gachaData[(int)GACHAR_TYPE.GACHAR_NIJI].gachar_id = gachaId;
                    gachaData[(int)GACHAR_TYPE.GACHAR_NIJI].limit_id = gachaLimit;
                    gachaData[(int)GACHAR_TYPE.GACHAR_NIJI].cost = data.cost;
                    // The campaign price applies only when the table marks the gacha as limited
                    // and the reply's limit is 0. Example: cost 3000 and limitation_cost 1500
                    // store a cost of 1500 and the label "虹玉[s]3,000[/s][FF0000]1,500[FFFFFF]個",
                    // with the normal price struck out and the campaign price in red.
                    if (data.limitation_flag == 1 && gachaLimit == 0)
                    {
                        gachaData[(int)GACHAR_TYPE.GACHAR_NIJI].cost = data.limitation_cost;
						gachaData[(int)GACHAR_TYPE.GACHAR_NIJI].campaign = true;
						gachaData[(int)GACHAR_TYPE.GACHAR_NIJI].gachaText = string.Format("虹玉[s]{0:N0}[/s][FF0000]{1:N0}[FFFFFF]個", data.cost, gachaData[(int)GACHAR_TYPE.GACHAR_NIJI].cost);
                    }
                    else
                    {
						gachaData[(int)GACHAR_TYPE.GACHAR_NIJI].campaign = false;
						gachaData[(int)GACHAR_TYPE.GACHAR_NIJI].gachaText = string.Format("虹玉{0:N0}個", gachaData[(int)GACHAR_TYPE.GACHAR_NIJI].cost);
                    }
                    break;

                case 2:
                    //通常ガチャ10連
                    gachaData[(int)GACHAR_TYPE.GACHAR_NIJI10].gachar_id = gachaId;
                    gachaData[(int)GACHAR_TYPE.GACHAR_NIJI10].limit_id = gachaLimit;
                    gachaData[(int)GACHAR_TYPE.GACHAR_NIJI10].cost = data.cost;
                    if (data.limitation_flag == 1 && gachaLimit == 0)
                    {
                        gachaData[(int)GACHAR_TYPE.GACHAR_NIJI10].cost = data.limitation_cost;
                        gachaData[(int)GACHAR_TYPE.GACHAR_NIJI10].campaign = true;
						gachaData[(int)GACHAR_TYPE.GACHAR_NIJI10].gachaText = string.Format("虹玉[s]{0:N0}[/s][FF0000]{1:N0}[FFFFFF]個", data.cost, gachaData[(int)GACHAR_TYPE.GACHAR_NIJI10].cost);
                    }
                    else
                    {
                        gachaData[(int)GACHAR_TYPE.GACHAR_NIJI10].campaign = false;
						gachaData[(int)GACHAR_TYPE.GACHAR_NIJI10].gachaText = string.Format("虹玉{0:N0}個", gachaData[(int)GACHAR_TYPE.GACHAR_NIJI10].cost);
                    }
                    break;

                // The AP rows get no gachaText. Their labels are built from cost wherever they are
                // shown.
                case 10:
                    //フレガチャ
                    gachaData[(int)GACHAR_TYPE.GACHAR_AP].gachar_id = gachaId;
                    gachaData[(int)GACHAR_TYPE.GACHAR_AP].limit_id = gachaLimit;
                    gachaData[(int)GACHAR_TYPE.GACHAR_AP].cost = data.cost;
                    if (data.limitation_flag == 1 && gachaLimit == 0)
                    {
                        gachaData[(int)GACHAR_TYPE.GACHAR_AP].cost = data.limitation_cost;
                        gachaData[(int)GACHAR_TYPE.GACHAR_AP].campaign = data.limitation_flag == 1 ? true : false;
                    }
                    break;

                case 11:
                    //フレガチャ10連
                    gachaData[(int)GACHAR_TYPE.GACHAR_AP10].gachar_id = gachaId;
                    gachaData[(int)GACHAR_TYPE.GACHAR_AP10].limit_id = gachaLimit;
                    gachaData[(int)GACHAR_TYPE.GACHAR_AP10].cost = data.cost;
                    if (data.limitation_flag == 1 && gachaLimit == 0)
                    {
                        gachaData[(int)GACHAR_TYPE.GACHAR_AP10].cost = data.limitation_cost;
                        gachaData[(int)GACHAR_TYPE.GACHAR_AP10].campaign = data.limitation_flag == 1 ? true : false;
                    }
                    break;
            }
        }
    }
        
    /// <summary>
    /// ConnectGachaTop()
    /// 
    /// 機能：
    ///   ガチャ画面表示時に通信した結果が帰ってきた場合に行うUIに対する変更。
    ///   
    /// </summary>
    private void ConnectGachaTop()
    {
		// When the footer icon state differs from the saved one, it is saved to file and the
		// footer is told to refresh.
		if (GameUtility.GetGachaIcon() != Share.get().save.gachaFotterEvent)
		{
			Share.get().save.gachaFotterEvent = GameUtility.GetGachaIcon();
			Share.get().file.Save();
			gameObject.GetComponent<MenuController>().FotterEventUpdate();
		}

        GetGachaData();
		// The AP balance is replaced by the server's "ap" value. int.Parse throws if that field
		// does not print as a plain integer.
		string ap = NetUtility.jsonData.list[0].GetField("ap").ToString();
		Share.get().param.userData.friendPoint = int.Parse(ap);
		gacharNoticeNum = NetUtility.jsonData.list[0].GetField("notice").ToString();

        Transform gachaPage = gachaTop.transform;

		// Both pages are active while they are filled. GetComponentsInChildren, used below for the
		// button wiring, skips inactive objects by default. The final tab state is set further
		// down.
		gachaPage.Find("reaGachaPage").gameObject.SetActive(true);
		gachaPage.Find("apGachaPage").gameObject.SetActive(true);

        bool hasGachTicket = Share.get().param.userData.normalGachTickt > 0;

		Transform niji1 = gachaPage.Find("reaGachaPage/scroll/scrollItem/nijidamaGacha/OneButton/");
		Transform niji10 = gachaPage.Find("reaGachaPage/scroll/scrollItem/nijidamaGacha/TenButton/");
		Transform ap1 = gachaPage.Find("apGachaPage/scroll/scrollItem/apGacha/OneButton/");
		Transform ap10 = gachaPage.Find("apGachaPage/scroll/scrollItem/apGacha/TenButton/");

		niji1.Find("LabelCount").gameObject.SetActive(true);
		niji1.Find("Item").gameObject.SetActive(true);
		niji1.Find("LabelItemCount").gameObject.SetActive(true);
        
        // A player with normal tickets sees the ticket item on the single button. Further down,
        // its label is replaced with a ticket count.
        if (hasGachTicket)
        {
			GameUtility.SetItemTexture(11, niji1.Find("Item").GetComponent<UITexture>());
        }
        else
        {
			GameUtility.SetItemTexture(1, niji1.Find("Item").GetComponent<UITexture>());
        }

		GameUtility.SetItemTexture(1, niji10.Find("Item").GetComponent<UITexture>());
		niji1.Find("LabelItemCount").GetComponent<UILabel>().text = gachaData[(int)GACHAR_TYPE.GACHAR_NIJI].gachaText;
		niji10.Find("LabelItemCount").GetComponent<UILabel>().text = gachaData[(int)GACHAR_TYPE.GACHAR_NIJI10].gachaText;
		gachaPage.Find("apGachaPage/scroll/scrollItem/apGacha/OneButton/LabelItemCount").GetComponent<UILabel>().text = string.Format("AP{0:N0}P", gachaData[(int)GACHAR_TYPE.GACHAR_AP].cost);
		gachaPage.Find("apGachaPage/scroll/scrollItem/apGacha/TenButton/LabelItemCount").GetComponent<UILabel>().text = string.Format("AP{0:N0}P", gachaData[(int)GACHAR_TYPE.GACHAR_AP10].cost);

		niji1.Find("Campaign").gameObject.SetActive(gachaData[(int)GACHAR_TYPE.GACHAR_NIJI].campaign);
		niji10.Find("Campaign").gameObject.SetActive(gachaData[(int)GACHAR_TYPE.GACHAR_NIJI10].campaign);
		ap1.Find("Campaign").gameObject.SetActive(gachaData[(int)GACHAR_TYPE.GACHAR_AP].campaign);
		ap10.Find("Campaign").gameObject.SetActive(gachaData[(int)GACHAR_TYPE.GACHAR_AP10].campaign);

        if (hasGachTicket)
        {
            //ガチャチケットの数を計算
            for (int i = 0; i < Share.get().dataTableManager.gachaTable.Length; ++i)
            {
                GACHA data = Share.get().dataTableManager.GetGachaType(i);
                if (data != null)
                {
                    switch (data.type_id)
                    {
                        case 4:
						    niji1.Find("LabelItemCount").GetComponent<UILabel>().text = string.Format("チケット{0:N0}枚", data.cost);
                            break;
                    }
                }
            }
        }
		gachaPage.Find("reaGachaPage/scroll/scrollItem/nijidamaGacha/gachaTicket/gachaTicket_num").GetComponent<UILabel>().text = string.Format("{0:N0}枚", Share.get().param.userData.normalGachTickt);

		// Orb page buttons go to OnButtonGachaRea and AP page buttons to OnButtonGachaFriend. This
		// runs on every top-page reply.
		foreach (UIButton btn in gachaPage.Find("reaGachaPage").GetComponentsInChildren<UIButton>())
        {
            EventDelegate.Add(btn.onClick, OnButtonGachaRea);
        }

		foreach (UIButton btn in gachaPage.Find("apGachaPage").GetComponentsInChildren<UIButton>())
        {

			EventDelegate.Add(btn.onClick, OnButtonGachaFriend);
        }

        // The banner texture name pads picture_id to five digits, so 12 becomes "info_gc_00012_m".
        // The loop stops at the first AP row, which comes after the two orb rows in GACHAR_TYPE
        // order, so the orb banner is set before the break.
        for (int i = 0; i < gachaData.Length; ++i)
        {
            GACHA data = Share.get().dataTableManager.GetGacha(gachaData[i].gachar_id);
            if (data.type_id == 1)
            {
                ///虹玉ガチャカンペ画像セット
				Transform nijiObj = gachaPage.Find("reaGachaPage/scroll/scrollItem");
                string cmImagePath = string.Format("info_gc_{0:D5}_m", data.picture_id);
                GameUtility.SetCMTexture(cmImagePath, nijiObj.Find("CM").GetComponent<UITexture>());
            }

            if (data.type_id == 10)
            {
                ///AP(フレ)ガチャカンペ画像セット
				Transform ApObj = gachaPage.Find("apGachaPage/scroll/scrollItem");
                string cmImagePath = string.Format("info_gc_{0:D5}_m", data.picture_id);
                GameUtility.SetCMTexture(cmImagePath, ApObj.Find("CM").GetComponent<UITexture>());

                break;
            }


        }

		// The screen always opens on the orb tab, with the header sprites set to match.
		gachaPage.Find("reaGachaPage").gameObject.SetActive(true);
		gachaPage.Find("apGachaPage").gameObject.SetActive(false);
		gachaPage.Find("header/ReaButton/Background").GetComponent<UISprite>().spriteName = "but176104_gatya_niji00";
		gachaPage.Find("header/ReaButton").GetComponent<UIButton>().normalSprite = "but176104_gatya_niji00";
		gachaPage.Find("header/OtherButton/Background").GetComponent<UISprite>().spriteName = "but176104_gatya_ap01";
		gachaPage.Find("header/OtherButton").GetComponent<UIButton>().normalSprite = "but176104_gatya_ap01";

        bool hasTicket = false;
        //ガチャチケット 0-11枚目
        for (int i = 0; i < Share.get().param.userData.gachTickt.Length; ++i)
        {
			// One button per slot of gachTickt. A slot whose button does not exist is skipped.
			// Slots with tickets are enabled and unshadowed; empty slots are shadowed and their
			// collider is turned off.
			Transform buttonTrans = gachaPage.Find("reaGachaPage/scroll/scrollItem/nijidamaTicketGacha/TicketButton" + i);
			if (buttonTrans != null)
            {
				buttonTrans.Find("LabelCount").GetComponent<UILabel>().text = string.Format("所持数:{0}枚", Share.get().param.userData.gachTickt[i]);
                if (Share.get().param.userData.gachTickt[i] > 0)
                {
					buttonTrans.GetComponent<BoxCollider>().enabled = true;
					buttonTrans.Find("shadow").gameObject.SetActive(false);
                    if (!hasTicket)
                    {
                        hasTicket = true;
                    }
                }
                else
                {
					buttonTrans.Find("shadow").gameObject.SetActive(true);
					buttonTrans.GetComponent<BoxCollider>().enabled = false;
                }
            }
        }

        Transform scroll = gachaPage.Find("reaGachaPage/scroll/scrollItem");
        // With no tickets at all, the ticket panel is hidden and the three info sprites move up by
        // its height to close the gap. For example, a height of 200 moves a sprite at y = −300 to
        // y = −100. Otherwise the cached positions are restored.
        if (!hasTicket)
        {
            scroll.Find("nijidamaTicketGacha").gameObject.SetActive(false);
            float spriteHeight = scroll.Find("nijidamaTicketGacha").GetComponent<UISprite>().height;
			scroll.Find("Sprite0").localPosition = new Vector3(infoPos0.x, infoPos0.y + spriteHeight, infoPos0.z);
			scroll.Find("Sprite1").localPosition = new Vector3(infoPos1.x, infoPos1.y + spriteHeight, infoPos1.z);
			scroll.Find("Sprite2").localPosition = new Vector3(infoPos2.x, infoPos2.y + spriteHeight, infoPos2.z);
        }
        else
        {
            scroll.Find("nijidamaTicketGacha").gameObject.SetActive(true);
            scroll.Find("Sprite0").localPosition = infoPos0;
            scroll.Find("Sprite1").localPosition = infoPos1;
            scroll.Find("Sprite2").localPosition = infoPos2;
        }

		// Scrolls the orb page back to its top by resetting the scroll view, its transform and the
		// panel's clip offset.
		gachaPage.Find("reaGachaPage/scroll").GetComponent<UIScrollView>().ResetPosition();
		gachaPage.Find("reaGachaPage/scroll").localPosition = Vector3.zero;
		gachaPage.Find("reaGachaPage/scroll").GetComponent<UIPanel>().clipOffset = Vector2.zero;
		// Clearing gachaCard marks that no results are pending, so later PageInit or
		// GachaStartConnect calls request the top page again.
		for (int i = 0; i < Share.get().param.gachaCard.Length; ++i)
        {
            Share.get().param.gachaCard[i] = 0;
        }
        
        gameObject.GetComponent<MenuController>().retryFlg = false;

        Blind.StartFade(true, null, string.Empty, 0.05f);
        // Starts the rotating card display, then shows the top page one second later through
        // Invoke by method name.
        UpdateGacharCardDetail();
        Invoke("ConnectGachaTopStart", 1.0f);
    }

    /// <summary>
    /// UpdateGacharCardDetail()
    /// </summary>
    private void UpdateGacharCardDetail()
    {
        Transform gacha = gachaTop.transform;
		Transform niji = gacha.Find("reaGachaPage/scroll/scrollItem/nijidamaGacha");
        // Indexes gachaCards with nowCardNum, so it throws when the list is empty. The entry is
        // then replaced with master data at the card's maximum level for its rarity, which fills
        // the Name and skillText used by the labels.
        GameUtility.SetCardTextureL(gachaCards[nowCardNum].No, niji.Find("card").gameObject.GetComponent<UITexture>());

		// A long press on the card collider calls SetCardDetailGacha by name on this object.
		niji.Find("cardCollider").GetComponent<LongPress>().SetPressEndFunc(gameObject, "SetCardDetailGacha");
        int rarity_id = Share.get().dataTableManager.GetCardData(gachaCards[nowCardNum].No).rarity_id;
        int maxLevel = GameUtility.GetCardMaxLevel(gachaCards[nowCardNum].No, rarity_id);
        gachaCards[nowCardNum] = GameUtility.GetCardMasterData(gachaCards[nowCardNum].No, maxLevel, rarity_id);
		spinCard = niji.Find("card").gameObject;

		niji.Find("card_detail/cardname").GetComponent<UILabel>().text = "カード名:" + gachaCards[nowCardNum].Name;
		niji.Find("card_detail/cardskill_num").GetComponent<UILabel>().text = string.Format("スキル効果値:{0:N0}", SkillUtility.GetCardSkillValue(gachaCards[nowCardNum].No, maxLevel, 0));
		niji.Find("card_detail/cardskill").GetComponent<UILabel>().text = "スキル:" + gachaCards[nowCardNum].skillText;

        // Cancelling before InvokeRepeating keeps a single 0.1-second poll running, even though
        // GacharCardUpdate calls back into this method.
        CancelInvoke("GacharCardUpdate");
        InvokeRepeating("GacharCardUpdate", 0.0f, 0.1f);
    }

	private void GacharCardUpdate()
	{
		// Takes the position within the current loop of the "CardSpin" clip. Before 3.3 seconds it
		// arms the flag. After 3.3 seconds an armed flag advances the card once and disarms it, so
		// the card changes once per loop. With three cards, index 2 wraps to 0.
		float playTime = spinCard.animation["CardSpin"].time % spinCard.animation["CardSpin"].length;
		if (playTime < 3.3f)
		{
			cardSpinChenge = true;
		}
		else if (playTime > 3.3f)
		{
			if (cardSpinChenge)
			{
				++nowCardNum;
				nowCardNum %= gachaCards.Count;
				UpdateGacharCardDetail();
				cardSpinChenge = false;
			}
		}
	}

    private void ConnectGachaTopError()
    {
        // A failed top request only fades the screen back in; the connecting popup is not closed
        // here.
        Blind.StartFade(true, null, string.Empty, 0.05f);
    }

    /// <summary>
    /// ConnectGachaTopStart()
    /// </summary>
    private void ConnectGachaTopStart()
    {
        Transform trans = gachaTop.transform;
        trans.gameObject.SetActive(true);

        // Header tab buttons get OnButtonGacha only once the top page is shown, after the Invoke
        // delay from ConnectGachaTop.
        foreach (UIButton btn in trans.Find("header").gameObject.GetComponentsInChildren<UIButton>())
        {
            EventDelegate.Add(btn.onClick, OnButtonGacha);
        }

		// While tutorialFlag[4] is 0, the tutorial controller takes over. ConnectGachaSuccess sets
		// that flag to 1 after the first draw.
		if (Share.get().save.tutorialFlag[4] == 0)
		{
			GameObject.Find("Controller").GetComponent<TutorialMenu>().TutorialBranch();
		}
        gameObject.GetComponent<MenuController>().CloseConnectingPopup();
    }

    private void SetCardDetailGacha(GameObject obj)
    {
        GameObject popup = GameObject.Find("MenuParent").transform.Find("card_detail").gameObject;
        // Opens the card detail page for the card currently rotating on the orb page, passing
        // "gacha_top" as the page name.
        popup.GetComponent<CardDetail>().OpenPage("gacha_top", gachaCards[nowCardNum], false, null);
    }

    private void ConnectGacha()
    {
        // Only opens the connecting popup. It is closed at the end of the success chain in
        // picBookCompleteGacha or missionUpdateCompletePicture.
        gameObject.GetComponent<MenuController>().OpenConnectingPopup();
    }

    /// <summary>
    /// ConnectGachaError()
    /// Desc.
    /// --------------------------------------
    /// 再試行ボタン押された後のエラー時。
    /// --------------------------------------
    /// </summary>
    private void ConnectGachaError()
    {
    }
    
    /// <summary>
    /// ConnectGachaSuccess()
    /// 
    /// Desc.
    /// --------------------------------------
    /// 再試行ボタン押された際に正常Successに呼ばれるメソッド
    /// --------------------------------------
    /// </summary>
    private void ConnectGachaSuccess()
    {
		if (Share.get().save.tutorialFlag[4] == 0)
		{
			// The first successful draw completes the tutorial step checked in
			// ConnectGachaTopStart, and the flag is saved to file at once.
			Share.get().save.tutorialFlag[4] = 1;
			Share.get().file.Save();
		}

        // gachaCard is refilled from the reply. Only entries whose item category table is
        // "card_master" are stored, packed from index 0 without gaps, and other items take no
        // slot. More card entries than gachaCard.Length would throw.
        for (int i = 0; i < Share.get().param.gachaCard.Length; ++i)
        {
            Share.get().param.gachaCard[i] = 0;
        }

        int getCount = 0;
        int getRarity = 0;

        foreach (JSONObject subObj in NetUtility.jsonData.list)
        {
            subObj.GetField("gacha", (gachaList) =>
            {
                foreach (JSONObject obj in gachaList.list)
                {
                    int itemCount = 0;
                    int getId = 0;
                    int rarity = 0;
                    obj.GetField(ref itemCount, "item_cid");
                    obj.GetField(ref getId, "item_id");

                    if (Share.get().dataTableManager.GetItemCategoryMaster(itemCount).table_name == "card_master")
                    {
                        Share.get().param.gachaCard[getCount] = getId;
                        ++getCount;
                        rarity = Share.get().dataTableManager.GetCardData(getId).rarity_id;
                    }

                    // Keeps the highest rarity among the drawn cards. It selects the draw effect
                    // further down.
                    if (getRarity < rarity)
                    {
                        getRarity = rarity;
                    }
                }
            }, (name) => { Debug.LogWarning("no game sessions"); });
        }

        //残り虹玉数を減らしたことにする

        foreach (JSONObject subObj in NetUtility.jsonData.list)
        {
            // The balances are set from the server's figures instead of subtracted locally. For
            // example, moto_count 500 and use_cnt 50 set the balance to 450. The category table
            // decides the target: "item_charge_master" sets diamonds and "item_master" sets friend
            // points.
            subObj.GetField("use", (gachaList) =>
            {
                foreach (JSONObject obj in gachaList.list)
                {
                    int itemCount = 0;
                    int useCount = 0;
                    int motoCount = 0;
                    obj.GetField(ref itemCount, "item_cid");
                    obj.GetField(ref useCount, "use_cnt");
                    obj.GetField(ref motoCount, "moto_count");
                    switch (Share.get().dataTableManager.GetItemCategoryMaster( itemCount).table_name )
                    {
                        case "item_charge_master":
                            Share.get().param.userData.diamond = motoCount - useCount;
                            break;

                        case "item_master":
                            Share.get().param.userData.friendPoint = motoCount - useCount;
                            break;
                    }
                }
            }, (name) => { Debug.LogWarning("no game sessions"); });
        }

        // AP draws report the draw count to two missions, and orb draws send one of two event
        // names depending on gachaCount. A ticket draw triggers only the card-get check below.
        if (gachaType == GACHA_TYPE.GACHA_FP)
        {
            //初心者ミッション
            //フレ、ガチャ回数のミッション関連チェック
            Share.get().missionController.missionCheckBeginner2(Share.get().param.gachaCount);
            Share.get().missionController.missionCheckAssistGacha(Share.get().param.gachaCount);
        }
        else if (gachaType == GACHA_TYPE.GACHA_DIA)
        {
            //初心者ミッション
            //虹玉ガチャチェック
            Share.get().missionController.missionCheckBeginner3();
            if (Share.get().param.gachaCount == 1)
            {
                Apsalar.SendEvent("nijidama_gatyacount_one");
            }
            else
            {
                Apsalar.SendEvent("nijidama_gatyacount_ten");
            }
        }

        //ガチャミッションチェック
        Share.get().missionController.missionCheckCardGet(Share.get().param.gachaCount);

		// Picks gachaDirector from the highest rarity. Rarities 1 to 3 give 0. Rarity 4 gives 0
		// one time in 30, otherwise 2. Rarity 5 gives 2 one time in 30, otherwise 4 one time in 3
		// and 3 the rest of the time. Random.Range with integers excludes the upper bound, so
		// Range(0, 30) returns 0 to 29. Rarity 0 or above 5 leaves the previous value.
		switch (getRarity)
		{
			case 1:
			case 2:
                Share.get().param.gachaDirector = 0;
				break;

			case 3:
                Share.get().param.gachaDirector = 0;
				break;

			case 4:
                if (UnityEngine.Random.Range(0, 30) == 0)
                {
                    Share.get().param.gachaDirector = 0;
                }
                else
                {
                    Share.get().param.gachaDirector = 2;
                }
				break;

			case 5:
                if( UnityEngine.Random.Range(0, 30) == 0)
                {
                    Share.get().param.gachaDirector = 2;
                }
                else
                {
                    Share.get().param.gachaDirector = UnityEngine.Random.Range(0, 3) == 0 ? 4 : 3;
                }
				break;
		}

        gameObject.GetComponent<MenuController>().retryFlg = false;
		// The picture-book request continues the chain in picBookCompleteGacha.
		GameUtility.SendPictureBooks(gameObject, "picBookCompleteGacha", "Error");
    }


    private void picBookCompleteGacha()
    {
        // After the picture-book data is updated, a change in the collected count is reported as
        // the difference. For example, going from 120 to 123 reports 3.
        Connect.ConnectPicBook();
        {
            //カードコレクション数に変化があるならミッション報告
            int numPre = Share.get().param.picBookNumPre;
            int num = Share.get().param.picBookNum;
            if (numPre != num)
            {
                Share.get().missionController.missionCheckCardCollect(num - numPre);
            }
        }
        {
			// When a mission report is pending, the flag is cleared and the report is sent first;
			// missionUpdateCompletePicture then does the same closing steps. Either way the chain
			// ends by fading out into StartAction.
			if (Share.get().missionController.SendFlag)
			{
				Share.get().missionController.SendFlag = false;
				GameUtility.SendMissionUpdate( gameObject, "missionUpdateCompletePicture", "Error", (int)MISSION_FLAG.PICTURE);
			}else{
				gameObject.GetComponent<MenuController>().CloseConnectingPopup();
				Blind.StartFade(false, this.gameObject, "StartAction", 0.05f);
			}
        }
    }

    private void missionUpdateCompletePicture()
    {
        // Last step of the mission branch. It resets the mission state, closes the connecting
        // popup and fades out into StartAction, just like the branch in picBookCompleteGacha
        // without a report.
        GameUtility.clearMissionPreReset();
        gameObject.GetComponent<MenuController>().CloseConnectingPopup();
        Blind.StartFade(false, this.gameObject, "StartAction", 0.05f);
    }

    /// <summary>
    /// OnButtonGachaStart( gType, count, pay )
    /// 
    /// Desc.
    /// --------------------------------------
    /// ガチャの開始ボタンが押された際に開かれるメソッド。
    /// --------------------------------------
    /// Args.
    /// --------------------------------------
    /// GType  [T]  [GACHA_TYPE]  
    /// Count  [N]  [int]     
    /// Pay    [N]  [int]     
    /// --------------------------------------
    /// </summary>
    private void OnButtonGachaStart( GACHA_TYPE gType, int count, int pay )
    {
        string popUpText = string.Empty;
        int myPoint = 0;

        // Picks the confirmation template and the current balance for the payment type. The
        // numbers are inserted without thousands separators. For example, pay 3000 with 12000
        // diamonds shows "3000" and a red "12000".
        switch ( gType )
        {
            case GACHA_TYPE.GACHA_DIA:
                popUpText = "虹玉を{0}個消費して\nガチャを行います。\n宜しいですか？\n\n所持虹玉[FF0000]{1}";
                myPoint = Share.get().param.userData.diamond;
                break;

            case GACHA_TYPE.GACHA_FP:
                popUpText = "APを{0}消費して\nガチャを行います。\n宜しいですか？\n\n所持ポイント[FF0000]{1}";
                myPoint = Share.get().param.userData.friendPoint;
                break;

            case GACHA_TYPE.GACHA_TICKET:
                popUpText = "ガチャチケットを{0}消費して\nガチャを行います。\n宜しいですか？\n\n所持[FF0000]{1}枚";
				myPoint = Share.get().param.userData.normalGachTickt;
                break;
        }

        // Stores the state that OkButton reads: the price for the balance check, the payment type
        // and the draw count used later in ConnectGachaSuccess and ConnectGachaResult.
        costPoint = pay;
        gachaType = gType;
        Share.get().param.gachaCount = count;

        OpenPopUp("pop00", "OnButtonGacha");
        NowPopUp.transform.Find("pop/text").GetComponent<UILabel>().text = string.Format(popUpText, pay, myPoint);
    }

    /// <summary>
    /// StartAction()
    /// 
    /// Desc.
    /// --------------------------------------
    /// ガチャ結果表示の前に開かれるメソッド。
    /// --------------------------------------
    /// </summary>
    private void StartAction()
    {
        // Clears the retry flag and switches to the "gacha" scene, after gachaDirector and
        // gachaCard have been set by ConnectGachaSuccess.
        gameObject.GetComponent<MenuController>().retryFlg = false;
        Share.get().sceneManager.SetScene("gacha");
    }

    /// <summary>
    /// GachaActionEnd()
    /// 
    /// Desc.
    /// --------------------------------------
    /// ガチャ結果表示の終了時に呼ばれるメソッド。
    /// --------------------------------------
    /// </summary>
    private void GachaActionEnd()
    {
        // Fades the screen back in with this object as the target and no callback.
        Blind.StartFade(true, this.gameObject, string.Empty, 0.05f );
    }

    public void GachaStartConnect()
    {
        bool hasCard = false;
        // Stops at the first nonzero id. When cards are pending, the top page is not requested at
        // all.
        for (int i = 0; i < Share.get().param.gachaCard.Length; ++i)
        {
            if (Share.get().param.gachaCard[i] > 0)
            {
                hasCard = true;
                break;
            }
        }
        if( !hasCard )
        {
            // Sets the retry flag, sends the top request with ConnectGachaTop and
            // ConnectGachaTopError as callbacks, and opens the connecting popup.
            // ConnectGachaTopStart closes it.
            gameObject.GetComponent<MenuController>().retryFlg = true;
            GameUtility.SendGachaTop(gameObject, "ConnectGachaTop", "ConnectGachaTopError", 1);
            gameObject.GetComponent<MenuController>().OpenConnectingPopup();
        }
    }

    private void SetUiButtonSprite(UIButton uib, string sprite)
    {
    }

    public void TutorialGacha()
    {
        // Sets the same state as a single orb draw but skips the confirmation popup and the
        // balance check. It sends the tutorial draw request with the normal success and error
        // callbacks, so the rest of the chain is the same as a normal draw.
        Share.get().param.gachaResultType = 0;
        gachaId = gachaData[(int)GACHAR_TYPE.GACHAR_NIJI].gachar_id;

        costPoint = gachaData[(int)GACHAR_TYPE.GACHAR_NIJI].cost;
        gachaType = GACHA_TYPE.GACHA_DIA;
        Share.get().param.gachaCount = 1;

        gameObject.GetComponent<MenuController>().retryFlg = true;
        GameUtility.SendTutorialGacha(gameObject, "ConnectGachaSuccess", "ConnectGachaError", gachaData[(int)GACHAR_TYPE.GACHAR_NIJI].gachar_id );
        ConnectGacha();
    }
}
