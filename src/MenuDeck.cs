/*
 * Drives the deck tab pages: browsing decks, editing slots, choosing a grow base and materials,
 * picking cards to sell, the card box and the character list. PageInit copies the shared cards and
 * decks into work lists, and edits change only those copies until DeckSave sends them and
 * DeckInfoConnectOk rebuilds them from the reply. Buttons reach OnButton, OnButtonDeckTop and
 * OnItem, which branch on the pressed object's name. Server calls get this GameObject and the
 * names of the methods to call on success or failure. nextPageName decides which branch each
 * handler takes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// デッキタブ（デッキ一覧・デッキ編集・強化・売却・カードボックス・マイキャラ）
/// </summary>
public class MenuDeck : MonoBehaviour
{
	/// <summary>
	/// Seconds for the deck slide, and also how long further deck switches stay locked after one.
	/// </summary>
	const float SCROLL_TIME = 0.15f;
	/// <summary>
	/// Cap on cards picked for sale; it is also the denominator of the selection counter on both
	/// the grow and sale pages.
	/// </summary>
	const int SELECT_MAX = 10;
	const int GROW_SELECT_MAX = 10;
	/// <summary>
	/// Values stored in CardData.Select: 0 none, 1 grow base, 2 chosen material; sale picks also
	/// use 2.
	/// </summary>
	const int GROW_SELECT_NONE = 0;
	const int GROW_SELECT_BASE = 1;
	public const int GROW_SELECT_MATERIAL = 2;
	const int DECK_MAX_CARD = 3;	// 同じキャラカードは3枚まで入る
	/// <summary>
	/// Minimum vertical drag in pixels, which must be exceeded, before a release counts as a swipe.
	/// </summary>
	const int SWIPE_CHECK_VALUE = 3;
	const int SORT_INDEX = 0;		// userData.sordType の使用位置
	/// <summary>
	/// Full page object name, "deck_" plus the page passed to PageInit; Term empties it.
	/// </summary>
	private string nextPageName;
	/// <summary>
	/// False for SCROLL_TIME after a deck switch, so repeated swipes or arrow taps cannot start
	/// another slide.
	/// </summary>
	private bool mMoveFlg;
	/// <summary>
	/// Set by any edit to the work deck data; while true, Back and footer buttons ask to save
	/// first.
	/// </summary>
	private bool changes = false;
	private int sortNum = 0;
	private int expWork = 0;
	private int coinWork = 0;
	/// <summary>
	/// UniqueIDs of the chosen grow materials or sale cards, in pick order; the grow request
	/// numbers materials in this order.
	/// </summary>
	private List<int> selectList = new List<int>();
	private int limitOverNow = 0;
	/// <summary>
	/// UniqueID of the grow base, or 0 when none is chosen.
	/// </summary>
	private int baseCardId = 0;
	private GameObject deckObj;
	/// <summary>
	/// Icon_card object of the deck slot picked for replacement; its parent is the slot, which
	/// SlotNo turns into an index.
	/// </summary>
	private GameObject tapCard = null;	// 入れ替え
	private float swipeValue;
	private bool swipeMove;
	private GameObject parent;
	/// <summary>
	/// Copies made by CreateWork; deck edits change only these until a save reply rebuilds them.
	/// </summary>
	private List<Param.CardData> workCardList = new List<Param.CardData>();
	private List<Param.DeckData> workDeckData = new List<Param.DeckData> ();
	private GameObject NowPopUp;
	/// <summary>
	/// True when the open popup is the yes/no save prompt; OnButtonDeckPopup reads it to choose its
	/// branch.
	/// </summary>
	private bool popUpConfirm;				// true:pop00(はい/いいえ)
	private GameObject listLabelObj;
	private GameObject holdFooter = null;	// 保存確認中に押されたフッター
	private string holdPage = string.Empty;	// 保存確認後に移るページ
	private string nextPageNameChange;		// フェード後に移るページ

	// ソート順（ボタンを押すたびに次へ）
	private DeckList.SORT[] sortTable = new DeckList.SORT[] {
		DeckList.SORT.GET, DeckList.SORT.REA, DeckList.SORT.LV, DeckList.SORT.B_ATK,
		DeckList.SORT.MODELS, DeckList.SORT.ATTRIBUTE, DeckList.SORT.COST };
	/// <summary>
	/// Labels matched to sortTable by index, so both arrays need the same length and order.
	/// </summary>
	private string[] sortName = new string[] {
		Texts.MENU_DECK_SORT_00, Texts.MENU_DECK_SORT_01, Texts.MENU_DECK_SORT_02, Texts.MENU_DECK_SORT_04,
		Texts.MENU_DECK_SORT_06, Texts.MENU_DECK_SORT_10, Texts.MENU_DECK_SORT_13 };

	void Awake ()
	{
		parent = GameObject.Find ("MenuParent");
	}

	void Start ()
	{
		tapCard = null;
		mMoveFlg = true;
	}

	/// <summary>
	/// Swipes are read only on the pages that show the deck base.
	/// </summary>
	void Update ()
	{
		if (nextPageName == "deck_top" || nextPageName == "deck_edit") {
			SwipeCheck ();
		}
	}

	void SwipeCheck ()
	{
		// A press counts only if a ray from the first camera hits a deck slot or the deck base
		// within 100 units; the start y is kept until release.
		if (tapCard == null && Input.GetMouseButtonDown (0) && !swipeMove && Camera.allCameras.Length > 0) {	// カード入れ替え時にはスワイプさせない
			Ray ray = Camera.allCameras [0].ScreenPointToRay (Input.mousePosition);
			RaycastHit hit = new RaycastHit ();
			if (Physics.Raycast (ray, out hit, 100f)) {
				GameObject obj = hit.collider.gameObject;
				if (obj.name.IndexOf ("sub") >= 0 || obj.name == "deckbase00" || obj.name == "leader") {
					swipeValue = Input.mousePosition.y;
					swipeMove = true;
				}
			}
		}
		if (Input.GetMouseButtonUp (0)) {
			if (swipeMove) {
				// Dragging down gives a positive dist. For example, a start y of 400 and a release
				// y of 390 give 10, which is over 3, so MoveDeckLeft runs; a drag of 3 or less
				// does nothing.
				float dist = swipeValue - Input.mousePosition.y;
				if (dist > SWIPE_CHECK_VALUE) {
					MoveDeckLeft ();
				} else if (dist < -SWIPE_CHECK_VALUE) {
					MoveDeckRight ();
				}
			}
			// Reset on every release, even without a swipe, so a later release never pairs with an
			// old start.
			swipeValue = 0f;
			swipeMove = false;
		}
	}

	public void PageInit(string pageName)
	{
		Debug.Log ("<color=red>" + pageName + "</color>");
		nextPageName = "deck_" + pageName;
		tapCard = null;
		changes = false;
		holdFooter = null;
		holdPage = string.Empty;
		selectList.Clear ();
		baseCardId = 0;
		expWork = 0;
		coinWork = 0;
		limitOverNow = 0;
		CreateWork ();

		// Each page is a child of MenuParent named by nextPageName, and its parts are found by the
		// fixed paths below.
		Transform page = parent.transform.Find (nextPageName);
		switch (pageName) {
		case "top":
			deckObj = page.Find ("deckbase00").gameObject;
			DeckDataUpdate (Share.get().save.useDeck, page.gameObject);
			break;
		case "edit":
			deckObj = page.Find ("deckbase00").gameObject;
			listLabelObj = page.Find ("listLabel").gameObject;
			listLabelObj.SetActive (true);
			DeckDataUpdate (Share.get().save.useDeck, page.gameObject);
			InitCardList (page.Find ("cardlist"), page.Find ("cardlist/Scroll View/grid/omit"));
			InitMycharList (page.Find ("cardlistMychar"));
			// Edit starts with the card list shown and no slide time, so the character list is
			// moved off-screen at once.
			SetDeckEditList (true, 0f);
			break;
		case "grow":
		case "sale":
		case "cardbox":
			deckObj = null;
			InitCardList (page.Find ("cardlist"), null);
			break;
		case "mychara":
			deckObj = null;
			InitMycharList (page.Find ("cardlistMychar"));
			break;
		}

		// 強化・売却の確認ウィンドウ
		if (pageName == "grow") {
			DeckGrow grow = gameObject.GetComponent<DeckGrow> ();
			if (grow == null) {
				grow = gameObject.AddComponent<DeckGrow> ();
			}
			grow.target = gameObject;
			grow.functionName = "DeckGrowBack";
			UpdateSelectInfo ();
		} else if (pageName == "sale") {
			DeckSale sale = gameObject.GetComponent<DeckSale> ();
			if (sale == null) {
				sale = gameObject.AddComponent<DeckSale> ();
			}
			sale.target = gameObject;
			sale.functionName = "DeckSaleBack";
			UpdateSelectInfo ();
		}

		SettingButtonDelegate ();
		Blind.StartFade (true, null, string.Empty, 0.05f);
	}

	void CreateWork()
	{
		workCardList.Clear();
		// ワークデータ
		for (int i = 0; i < Share.get().param.CardList.Count; i++) {
			Share.get().param.CardList [i].Select = 0;
			Param.CardData cd = new Param.CardData (Share.get().param.CardList [i]);
			workCardList.Add (cd);
		}
		workDeckData.Clear();
		for (int i = 0; i < Share.get().param.userData.deckData.Count; i++) {
			Param.DeckData deck = new Param.DeckData (Share.get().param.userData.deckData [i]);
			workDeckData.Add (deck);
		}
		if (Share.get().save.useDeck >= workDeckData.Count) {
			Share.get().save.useDeck = 0;
		}
	}

	// リストの参照先をページのものにして初期化
	void InitCardList(Transform listRoot, Transform omit)
	{
		// DeckList is reused across pages, so its scroll view, grid and item template are pointed
		// at this page's objects before Init. The saved sort type chooses sortNum, and if it
		// matches no entry the first is used.
		DeckList dList = gameObject.GetComponent<DeckList> ();
		dList.ListClear ();
		dList.ScrollView = listRoot.Find ("Scroll View").gameObject;
		dList.grid = listRoot.Find ("Scroll View/grid");
		dList.item = listRoot.Find ("Scroll View/grid/item");
		dList.specialItem = (omit != null) ? omit.gameObject : null;
		dList.Init (true, 0f, true);
		sortNum = 0;
		for (int i = 0; i < sortTable.Length; i++) {
			if ((int)sortTable [i] == Share.get().param.userData.sordType [SORT_INDEX]) {
				sortNum = i;
			}
		}
		dList.SetListSort (sortTable [sortNum], SORT_INDEX);
		SetSortLabel ();
		SetPageLabel ();
	}

	void InitMycharList(Transform listRoot)
	{
		MycharList mList = gameObject.GetComponent<MycharList> ();
		mList.ListClear ();
		mList.ScrollView = listRoot.Find ("Scroll View").gameObject;
		mList.grid = listRoot.Find ("Scroll View/grid");
		mList.item = listRoot.Find ("Scroll View/grid/chara");
		mList.specialItem = null;
		mList.Init (true, 0f, true);
	}

	void SetSortLabel()
	{
		Transform label = parent.transform.Find (nextPageName + "/SortButton/Label");
		if (label != null) {
			label.GetComponent<UILabel> ().text = sortName [sortNum];
		}
	}

	void SetPageLabel()
	{
		Transform label = parent.transform.Find (nextPageName + "/page/page");
		if (label != null) {
			// DeckList's page index starts at zero, so the label shows it plus one.
			label.GetComponent<UILabel> ().text = (gameObject.GetComponent<DeckList> ().GetNowPage () + 1).ToString ();
		}
	}

	// 表示中のリスト項目を描き直す
	void RefreshList()
	{
		DeckList dList = gameObject.GetComponent<DeckList> ();
		if (dList.grid == null) {
			return;
		}
		// Shown items are named after the template plus an index, such as item_12, and that index
		// is passed back to the list to fetch its data.
		string head = dList.item.name + "_";
		foreach (Transform child in dList.grid) {
			if (child.gameObject.activeSelf && child.name.StartsWith (head)) {
				int num = int.Parse (child.name.Substring (head.Length));
				SetListCardData (child.gameObject, dList.GetList (num) as Param.CardData);
			}
		}
	}

	void RefreshMycharList()
	{
		MycharList mList = gameObject.GetComponent<MycharList> ();
		if (mList.grid == null) {
			return;
		}
		string head = mList.item.name + "_";
		foreach (Transform child in mList.grid) {
			if (child.gameObject.activeSelf && child.name.StartsWith (head)) {
				int num = int.Parse (child.name.Substring (head.Length));
				SetMycharListIconData (child.gameObject, mList.GetList (num) as Param.Mycharctor);
			}
		}
	}

	// モード変更時に使用⇔3DCGモデル
	void SetDeckEditList(bool isCard = true, float moveTime = SCROLL_TIME)
	{
		// Slides the two lists in opposite directions by 650 units. Showing cards puts the card
		// list at x 0 and the character list at 650, and showing characters does the reverse. The
		// sort button is hidden while characters are shown.
		Transform cardlist = parent.transform.Find ("deck_edit/cardlist");
		Transform mycharlist = parent.transform.Find ("deck_edit/cardlistMychar");
		if( !isCard ) {
			TweenPosition.Begin( cardlist.gameObject, moveTime, new Vector3( -650, cardlist.localPosition.y, 0) );
			TweenPosition.Begin( mycharlist.gameObject, moveTime, new Vector3( 0, mycharlist.localPosition.y, 0) );
			parent.transform.Find ("deck_edit/SortButton").gameObject.SetActive(false);
		} else {
			TweenPosition.Begin( mycharlist.gameObject, moveTime, new Vector3( 650, mycharlist.localPosition.y, 0) );
			TweenPosition.Begin( cardlist.gameObject, moveTime, new Vector3( 0, cardlist.localPosition.y, 0) );
			parent.transform.Find ("deck_edit/SortButton").gameObject.SetActive(true);
		}
		// リーダー＋サブ8枠
		for (int i = 0; i < Param.MAX_DECK_CARDS; i++) {
			// Slot blinds are on while the character list is shown; index 0 is the leader and the
			// rest are sub0 onward.
			deckObj.transform.Find (SlotPath (i) + "/Icon_card/blind").gameObject.SetActive( !isCard );
		}
	}

	string SlotPath(int no)
	{
		// Slot 0 is the leader path, and slot 3 becomes subcard/sub2.
		return no == 0 ? "leader" : "subcard/sub" + (no - 1);
	}

	// デッキ枠の名前か（leader, sub0～sub7）
	bool IsSlotName(string name)
	{
		// Accepts leader, or a name starting with sub followed by a digit, so sub5 matches and
		// subcard does not.
		return name == "leader" || (name.Length > 3 && name.IndexOf ("sub") == 0 && char.IsDigit (name [3]));
	}

	int SlotNo(GameObject slot)
	{
		// Inverse of SlotPath: sub2 gives 3 and leader gives 0.
		return slot.name == "leader" ? 0 : int.Parse( slot.name.Remove( 0 , 3 ) ) + 1;
	}

	public void OnButtonDeckTop()
	{
		// The pressed button's object name picks the target page; an unknown name returns before
		// the sound plays.
		switch (UIButton.current.name) {
		case "EditButton":
			ChangeDeckPage ("deck_edit");
			break;
		case "GrowButton":
			ChangeDeckPage ("deck_grow");
			break;
		case "SaleButton":
			ChangeDeckPage ("deck_sale");
			break;
		case "CardBoxButton":
			ChangeDeckPage ("deck_cardbox");
			break;
		case "MycharButton":
			ChangeDeckPage ("deck_mychara");
			break;
		default:
			return;
		}
		Share.get().sound.PlaySound(0, 25);
	}

	public void OnButton()
	{
		var bname = UIButton.current.name;
		switch (bname) {
		case "arrowListNext":
			Share.get().sound.PlaySound(0, 25);
			MoveDeckRight ();
			break;
		case "arrowListBack":
			Share.get().sound.PlaySound(0, 25);
			MoveDeckLeft ();
			break;
		case "ButtonLeft":
			Share.get().sound.PlaySound(0, 25);
			gameObject.GetComponent<DeckList> ().PageLeft ();
			SetPageLabel ();
			break;
		case "ButtonRight":
			Share.get().sound.PlaySound(0, 25);
			gameObject.GetComponent<DeckList> ().PageRight ();
			SetPageLabel ();
			break;
		case "SortButton":
			Share.get().sound.PlaySound(0, 25);
			// Cycles through the seven sort entries, wrapping from the last back to the first.
			sortNum = (sortNum + 1) % sortTable.Length;
			gameObject.GetComponent<DeckList> ().SetListSort (sortTable [sortNum], SORT_INDEX);
			SetSortLabel ();
			break;
		case "BackButton":
			Share.get().sound.PlaySound(0, 27);
			// On the edit page, Back first cancels a slot pick, then asks to save if there are
			// changes, and only otherwise returns to deck top.
			if (nextPageName == "deck_edit" && tapCard != null) {
				// 選択解除
				tapCard = null;
				SetDeckEditList (true);
				DeckDataUpdate (Share.get().save.useDeck, parent.transform.Find (nextPageName).gameObject);
				RefreshList ();
				break;
			}
			if (nextPageName == "deck_edit" && changes) {
				holdFooter = null;
				// holdPage tells DeckInfoConnectOk, or the discard branch of the prompt, which
				// page to open once the prompt is answered.
				holdPage = "deck_top";
				OpenPopUp ("pop00", Texts.MENU_DECK_CHANGES);
				break;
			}
			ChangeDeckPage ("deck_top");
			break;
		case "SaveButton":
			Share.get().sound.PlaySound(0, 26);
			// A direct save clears any held follow-up, so the reply only refreshes the current
			// page.
			holdFooter = null;
			holdPage = string.Empty;
			DeckSave ();
			break;
		case "mychara":
			// デッキのキャラクター選択
			Share.get().sound.PlaySound(0, 25);
			tapCard = null;
			SetDeckEditList (false);
			RefreshMycharList ();
			break;
		case "GrowStart":
			Share.get().sound.PlaySound(0, 25);
			if (nextPageName == "deck_grow") {
				GrowStartCheck (UIButton.current.gameObject);
			} else if (nextPageName == "deck_sale") {
				if (selectList.Count > 0) {
					// SendMessage reaches every component on this object; MenuDeck's own
					// OnButtonSale ignores this button because its name is not Yes.
					gameObject.SendMessage ("OnButtonSale", UIButton.current.gameObject);
				}
			}
			break;
		case "BackSaleButton":
			Share.get().sound.PlaySound(0, 27);
			gameObject.SendMessage ("OnButtonSale", UIButton.current.gameObject);
			break;
		case "BackEditButton":
			Share.get().sound.PlaySound(0, 27);
			gameObject.SendMessage ("OnButtonGrow", UIButton.current.gameObject);
			break;
		default:
			// デッキ枠
			if (nextPageName == "deck_edit" && IsSlotName (bname)) {
				Share.get().sound.PlaySound(0, 25);
				OnDeckSlot (UIButton.current.gameObject);
			}
			break;
		}
	}

	// デッキ枠をタップ（入れ替え対象の選択）
	void OnDeckSlot(GameObject slot)
	{
		GameObject icon = slot.transform.Find ("Icon_card").gameObject;
		SetDeckEditList (true);
		// Tapping the picked slot again clears the pick, and tapping another slot moves the pick
		// there.
		tapCard = (tapCard == icon) ? null : icon;
		DeckDataUpdate (Share.get().save.useDeck, parent.transform.Find (nextPageName).gameObject);
		RefreshList ();
	}

	// リストのカードをタップ
	public void OnItem(GameObject obj)
	{
		DeckList dList = gameObject.GetComponent<DeckList> ();
		// ショップのリストなど、デッキ画面以外からの呼び出しは無視
		if (nextPageName == null || nextPageName.IndexOf ("deck_") != 0 || dList.grid == null || obj.transform.parent != dList.grid) {
			return;
		}
		if (!parent.transform.Find (nextPageName).gameObject.activeInHierarchy) {
			return;
		}
		string head = dList.item.name + "_";
		Param.CardData cd = dList.GetList (int.Parse (obj.name.Substring (head.Length))) as Param.CardData;

		switch (nextPageName) {
		case "deck_edit":
			SetDeckCard (cd);
			break;
		case "deck_grow":
			SelectGrowCard (cd);
			break;
		case "deck_sale":
			SelectSaleCard (cd);
			break;
		case "deck_cardbox":
			OpenCardDetail (cd);
			break;
		}
	}

	// デッキ枠から外す
	public void OnExcept(GameObject obj)
	{
		if (nextPageName != "deck_edit" || tapCard == null) {
			return;
		}
		// The slot index comes from the picked icon's parent, and index 0, the leader, cannot be
		// emptied.
		int no = SlotNo (tapCard.transform.parent.gameObject);
		// リーダーは外せない
		if (no == 0) {
			return;
		}
		Param.DeckData deck = workDeckData [Share.get().save.useDeck];
		deck.card [no] = null;
		changes = true;
		tapCard = null;
		DeckDataUpdate (Share.get().save.useDeck, parent.transform.Find (nextPageName).gameObject);
		RefreshList ();
	}

	// 選択中の枠にカードを入れる
	void SetDeckCard(Param.CardData cd)
	{
		if (tapCard == null || cd == null) {
			return;
		}
		Param.DeckData deck = workDeckData [Share.get().save.useDeck];
		int no = SlotNo (tapCard.transform.parent.gameObject);
		// 既にこのデッキに入っているカード
		if (deck.card.Where (data => data != null).Any (data => data.UniqueID == cd.UniqueID)) {
			return;
		}
		// self is the number of the card being replaced, so swapping one copy for another of the
		// same number stays allowed at the limit.
		int self = (deck.card [no] != null) ? deck.card [no].No : -1;
		int num = deck.card.Where (data => data != null).Where (data => data.No == cd.No).Count ();
		// For example, with three copies of No 7 in the deck, a fourth is refused unless the
		// target slot already holds a No 7.
		if (DECK_MAX_CARD <= num && self != cd.No) {
			return;
		}
		// コスト確認
		int cost = cd.cost;
		// The total counts the new card plus every other filled slot, and a deckcost of 0 or less
		// turns the check off. With deckcost 50, other slots at 44 and a new card costing 8, the
		// total is 52 and the popup opens.
		for (int i = 0; i < deck.card.Length; i++) {
			if (i != no && deck.card [i] != null && deck.card [i].No >= 0) {
				cost += deck.card [i].cost;
			}
		}
		if (Share.get().param.userData.deckcost > 0 && cost > Share.get().param.userData.deckcost) {
			OpenPopUp ("pop01", Texts.MENU_DECK_COST_OVER);
			return;
		}
		// Stores a copy marked as in a deck with no selection, so later changes to the list's
		// object do not carry into the deck.
		Param.CardData card = new Param.CardData (cd);
		card.Deck = true;
		card.Select = 0;
		deck.card [no] = card;
		changes = true;
		tapCard = null;
		DeckDataUpdate (Share.get().save.useDeck, parent.transform.Find (nextPageName).gameObject);
		RefreshList ();
	}

	// キャラクターリストのタップ
	public void OnButtonMycharList()
	{
		MycharList mList = gameObject.GetComponent<MycharList> ();
		string name = UIButton.current.name;
		// Character items end in _index; the number after the last underscore picks the list
		// entry, so chara_4 gives 4.
		int num = int.Parse (name.Substring (name.LastIndexOf ('_') + 1));
		Param.Mycharctor mychar = mList.GetList (num) as Param.Mycharctor;
		Share.get().sound.PlaySound(0, 25);
		switch (nextPageName) {
		case "deck_edit":
			// On the edit page the tap sets a copy of the character on the current work deck and
			// switches back to the card list.
			workDeckData [Share.get().save.useDeck].mychar = new Param.Mycharctor (mychar);
			changes = true;
			SetDeckEditList (true);
			DeckDataUpdate (Share.get().save.useDeck, parent.transform.Find (nextPageName).gameObject);
			break;
		case "deck_mychara":
			// スキルツリーへ
			for (int i = 0; i < Share.get().param.mycharList.Count; i++) {
				// Stores the shared list position of the tapped character, matched by uniqueID,
				// for the skill tree scene.
				if (Share.get().param.mycharList [i].uniqueID == mychar.uniqueID) {
					Share.get().param.selectGrowMychar = i;
					break;
				}
			}
			// UI colliders are turned off for the request. On failure DeckConnectNg turns them
			// back on, while success fades out toward the SkillTree scene.
			DpUtility.SetColliderInChildren (GameObject.Find ("UI Root"), false);
			Share.get().sceneManager.ConnectScreen ();
			GameUtility.SendMycharTree (gameObject, "MycharTreeConnectOk", "DeckConnectNg", mychar.id);
			break;
		}
	}

	void MycharTreeConnectOk()
	{
		// 返ってきたツリー情報(NetUtility.jsonData)はスキルツリーで読む
		Share.get().sceneManager.ConnectScreenFinish ();
		Blind.StartFade (false, gameObject, "MycharTreeSceneChange", 0.05f);
	}

	void MycharTreeSceneChange()
	{
		Share.get().sceneManager.SetScene ("SkillTree");
	}

	// カードデータ設定
	public void SetIconCardData( GameObject obj, Param.CardData cd )
	{
		obj = obj.transform.Find ("Icon_card").gameObject;
		// Works on the Icon_card child; a null card or a negative No hides the icon, which is how
		// empty slots are drawn.
		if (cd == null || cd.No < 0) {
			obj.SetActive (false);
			return;
		}
		obj.SetActive (true);
		obj.transform.Find ("okiniiri").gameObject.SetActive (cd.Favorite);
		obj.transform.Find ("tokko").gameObject.SetActive (cd.Special);
		obj.transform.Find ("genkai").gameObject.SetActive (cd.overLimit > 0);
		if (cd.overLimit > 0) {
			obj.transform.Find ("genkai").GetComponent<UILabel> ().text = "+" + cd.overLimit;
		}
		// FadeObjects is created once per icon and registers whichever of the three marks are
		// shown at that moment.
		FadeObjects fadeObjects = obj.GetComponent<FadeObjects>();
		if (fadeObjects == null) {
			fadeObjects = obj.AddComponent<FadeObjects> ();
			if (obj.transform.Find ("okiniiri").gameObject.activeSelf) {
				fadeObjects.SetFadeObject (obj.transform.Find ("okiniiri").GetComponent<UISprite>());
			}
			if (obj.transform.Find ("tokko").gameObject.activeSelf) {
				fadeObjects.SetFadeObject (obj.transform.Find ("tokko").GetComponent<UISprite>());
			}
			if (obj.transform.Find ("genkai").gameObject.activeSelf) {
				fadeObjects.SetFadeObject (obj.transform.Find ("genkai").GetComponent<UILabel>());
			}
		}
		obj.transform.Find ("Label").GetComponent<UILabel> ().text = GameUtility.GetLevelString (cd);
		obj.transform.Find ("card_icon").GetComponent<UITexture> ().mainTexture = GameUtility.GetCardIconTexture (cd.No);
	}

	// カードデータ設定
	public void SetListCardData( GameObject obj, Param.CardData cd )
	{
		SetIconCardData (obj, cd);
		if (cd == null) {
			return;
		}

		UIButton button = obj.GetComponent<UIButton> ();
		if (button != null) {
			EventDelegate.Add (button.onClick, gameObject.GetComponent<DeckList> ().OnButton);
		}

		UISprite frontSprite = obj.transform.Find ("Icon_card/frontSprite").GetComponent<UISprite>();
		GameObject blindObj = obj.transform.Find ("Icon_card/blind").gameObject;

		int deckno = Share.get().save.useDeck;
		// Falls back to a new DeckData when useDeck is past the work decks.
		Param.DeckData deck = (deckno < workDeckData.Count) ? workDeckData [deckno] : new Param.DeckData ();
		// このデッキに入っているか
		bool flag = deck.card.Where (data => data != null).Any(data => data.UniqueID == cd.UniqueID);
		bool leader = deck.card [0] != null && deck.card [0].UniqueID == cd.UniqueID;
		switch (nextPageName) {
		case "deck_edit":
			if (flag) {
				frontSprite.spriteName = leader ? "icon104_cardon02" : "icon104_cardon03";
				blindObj.SetActive (true);
			} else {
				frontSprite.spriteName = string.Empty;
				blindObj.SetActive (false);
				int self = -1;
				if (tapCard != null) {
					int no = SlotNo (tapCard.transform.parent.gameObject);
					if (deck.card [no] != null) {
						self = deck.card [no].No;
					}
				}
				// Uses the same copy limit as SetDeckCard, so a card the picked slot would refuse
				// is shown blinded.
				int num = deck.card.Where (data => data != null).Where (data => data.No == cd.No).Count();
				if (DECK_MAX_CARD <= num && self != cd.No) {
					blindObj.SetActive(true);
				}
			}
			break;
		case "deck_grow":
			// A selected card is always blinded. Once a base is chosen, deck cards and favorites
			// are blinded, and at 10 materials so is every other unpicked card.
			if (cd.Select > 0) {
				frontSprite.spriteName = (cd.Select == GROW_SELECT_BASE) ? "icon104_cardon05" : "icon104_cardon06";
				blindObj.SetActive (true);
			} else if (cd.Deck) {
				frontSprite.spriteName = leader ? "icon104_cardon02" : "icon104_cardon03";
				// ベース決定後はデッキのカードを素材にできない
				blindObj.SetActive (baseCardId != 0);
			} else {
				frontSprite.spriteName = string.Empty;
				blindObj.SetActive (baseCardId != 0 && (cd.Favorite || selectList.Count == GROW_SELECT_MAX));
			}
			break;
		case "deck_sale":
			if (cd.Select > 0) {
				frontSprite.spriteName = "icon104_cardon06";
				blindObj.SetActive (true);
			} else if (cd.Deck) {
				frontSprite.spriteName = leader ? "icon104_cardon02" : "icon104_cardon03";
				blindObj.SetActive (true);
			} else {
				frontSprite.spriteName = string.Empty;
				// Sale always blinds deck cards, and blinds favorites; once SELECT_MAX cards are
				// picked it also blinds every other unpicked card.
				blindObj.SetActive (cd.Favorite || selectList.Count == SELECT_MAX);
			}
			break;
		case "deck_cardbox":
			if (cd.Deck) {
				frontSprite.spriteName = leader ? "icon104_cardon02" : "icon104_cardon03";
			} else {
				frontSprite.spriteName = string.Empty;
			}
			blindObj.SetActive(false);
			break;
		}
	}

	// キャラクターリストの項目設定
	public void SetMycharListIconData( GameObject obj, Param.Mycharctor mychar )
	{
		UIButton button = obj.GetComponent<UIButton> ();
		if (button != null) {
			EventDelegate.Add (button.onClick, OnButtonMycharList);
		}
		Transform icon = obj.transform.Find ("Icon_mychara/mychara_icon");
		GameUtility.SetMycharIconTexture (mychar.id, icon.GetComponent<UITexture> ());
		icon.Find ("Label").GetComponent<UILabel> ().text = string.Format (Texts.LV_TEXT, mychar.level);
		// The element icon uses the first skill's property_id, or 0 when the character has no
		// skills.
		int att = (mychar.skill != null && mychar.skill.Count > 0) ? mychar.skill [0].property_id : 0;
		icon.Find ("Sprite").GetComponent<UISprite> ().spriteName = "icon32_element_0" + att;
		bool use = false;
		if (nextPageName == "deck_edit" && workDeckData.Count > 0) {
			// The current deck's character is marked as in use only on the edit page.
			use = workDeckData [Share.get().save.useDeck].mychar.uniqueID == mychar.uniqueID;
		}
		icon.Find ("frontSprite").gameObject.SetActive (use);
		if (use) {
			icon.Find ("frontSprite").GetComponent<UISprite> ().spriteName = "icon104_cardon03";
		}
		icon.Find ("blind").gameObject.SetActive (false);
	}

	void DeckDataUpdate(int count, GameObject page)
	{
		// Redraws the deck base for work deck number count: slot icons, the pick highlight, and
		// HP, attack and cost totals over filled slots. It also draws the leader text and
		// character, and gives every slot a long-press handler that calls SetCardDetail.
		Transform parentTrans = page.transform.Find ("deckbase00");
		if (workDeckData.Count == 0) {
			return;
		}
		Param.DeckData deck = workDeckData [count];
		int HP = 0;
		int ATK = 0;
		int cost = 0;
		for (int i = 0; i < Param.MAX_DECK_CARDS; i++) {
			Param.CardData cd = deck.card [i];
			GameObject Obj = parentTrans.Find (SlotPath (i)).gameObject;
			SetIconCardData (Obj, cd);
			Obj.transform.Find ("Icon_card/frontSprite").GetComponent<UISprite> ().spriteName =
				(tapCard != null && tapCard.transform.parent.gameObject == Obj) ? "icon104_cardon05" : "";
			if (cd != null && cd.No >= 0) {
				HP += cd.MaxHp;
				ATK += cd.AT;
				cost += cd.cost;
			}
			LongPress lp = Obj.GetComponent<LongPress> ();
			if (lp == null) {
				lp = Obj.AddComponent<LongPress> ();
			}
			lp.SetPressEndFunc (this.gameObject, "SetCardDetail");
		}

		parentTrans.Find ("decknum/num").GetComponent<UILabel> ().text = (count + 1).ToString ();
		parentTrans.Find ("HP/HP_num").GetComponent<UILabel> ().text = HP.ToString ();
		parentTrans.Find ("ATK/ATK_num").GetComponent<UILabel> ().text = ATK.ToString ();
		// Cost shows as used over limit, for example 38/50.
		parentTrans.Find ("cost/cost_num").GetComponent<UILabel> ().text = cost + "/" + Share.get().param.userData.deckcost;
		Param.CardData leader = deck.card [0];
		bool hasLeader = leader != null && leader.No >= 0;
		parentTrans.Find ("leaderskill_text").GetComponent<UILabel> ().text = hasLeader ? leader.skillText : string.Empty;
		parentTrans.Find ("Sprite/leaderskill_name").GetComponent<UILabel> ().text = hasLeader ? leader.Name : string.Empty;

		// キャラクター
		Transform mychar = parentTrans.Find ("mychara/mychara_icon");
		// A missing character, or an id of 0 or less, hides the character icon.
		if (deck.mychar != null && deck.mychar.id > 0) {
			mychar.gameObject.SetActive (true);
			GameUtility.SetMycharIconTexture (deck.mychar.id, mychar.GetComponent<UITexture> ());
			mychar.Find ("Label").GetComponent<UILabel> ().text = string.Format (Texts.LV_TEXT, deck.mychar.level);
		} else {
			mychar.gameObject.SetActive (false);
		}
	}

	// 長押しでカード詳細
	void SetCardDetail( GameObject obj )
	{
		Param.CardData cd = null;
		// A long press may come from a deck slot or from a list item named item_ plus an index;
		// other names leave cd null, and OpenCardDetail then does nothing.
		if (IsSlotName (obj.name)) {
			cd = workDeckData [Share.get().save.useDeck].card [SlotNo (obj)];
		} else if (obj.name.IndexOf ("item_") == 0) {
			cd = gameObject.GetComponent<DeckList> ().GetList (int.Parse (obj.name.Substring ("item_".Length))) as Param.CardData;
		}
		OpenCardDetail (cd);
	}

	void OpenCardDetail(Param.CardData cd)
	{
		if (cd == null || cd.No < 0) {
			return;
		}
		GameObject cardDetail = parent.transform.Find ("card_detail").gameObject;
		cardDetail.GetComponent<CardDetail> ().OpenPage (nextPageName, cd, true, gameObject, "DeckCardDetailClosed");
	}

	void DeckCardDetailClosed()
	{
		// お気に入りの変更を反映
		Param.CardData card;
		// Favorite may be changed on the detail page, so the flag is copied from the shared card
		// data into the work copies before the list is redrawn.
		for (int i = 0; i < workCardList.Count; i++) {
			card = GameUtility.GetCardData (workCardList [i].UniqueID);
			if (card != null) {
				workCardList [i].Favorite = card.Favorite;
			}
		}
		if (nextPageName != "deck_top" && nextPageName != "deck_mychara") {
			RefreshList ();
		}
	}

	// 長押しでキャラクター詳細
	void SetMycharDetailPage( GameObject obj )
	{
		string name = obj.name;
		Param.Mycharctor mychar = gameObject.GetComponent<MycharList> ().GetList (int.Parse (name.Substring (name.LastIndexOf ('_') + 1))) as Param.Mycharctor;
		parent.transform.Find ("mychara_detail").GetComponent<MycharDetail> ().OpenPage (nextPageName, mychar, null, string.Empty);
	}

	//---------------------------------
	// デッキ切り替え
	public void MoveDeckLeft()
	{
		if (mMoveFlg && workDeckData.Count > 0)
		{
			// Decks wrap around; with 4 decks, moving left from 0 sets 4 and then 3.
			if (Share.get().save.useDeck <= 0) {
				Share.get().save.useDeck = workDeckData.Count;
			}
			Share.get().save.useDeck--;
			MoveDeck (1000f);
		}
	}

	public void MoveDeckRight()
	{
		if (mMoveFlg && workDeckData.Count > 0)
		{
			// Moving right past the last deck wraps to 0.
			Share.get().save.useDeck++;
			if (Share.get().save.useDeck >= workDeckData.Count) {
				Share.get().save.useDeck = 0;
			}
			MoveDeck (-1000f);
		}
	}

	void MoveDeck(float move)
	{
		tapCard = null;
		if (nextPageName == "deck_edit") {
			SetDeckEditList (true, 0f);
			listLabelObj.SetActive(true);
		}
		DeckDataUpdate( Share.get().save.useDeck, parent.transform.Find(nextPageName).gameObject );
		// The deck base is placed 1000 units to one side and tweened back to its x over
		// SCROLL_TIME; left moves use +1000 and right moves -1000.
		float posX = deckObj.transform.localPosition.x;
		TweenPosition.Begin(deckObj, 0f, new Vector3(posX + move, deckObj.transform.localPosition.y, 0));
		TweenPosition.Begin(deckObj, SCROLL_TIME , new Vector3(posX, deckObj.transform.localPosition.y, 0));
		if (nextPageName == "deck_edit") {
			RefreshList ();
		}
		mMoveFlg = false;
		// Further moves are blocked until MoveFlgFree runs after the slide.
		Invoke ("MoveFlgFree", SCROLL_TIME);

		// 使用デッキをサーバーへ
		GameUtility.SendDeckIdUpdate (gameObject, "DeckIdConnectOk", "DeckIdConnectNg", Share.get().save.useDeck + 1);
	}

	void MoveFlgFree()
	{
		mMoveFlg = true;
	}

	void DeckIdConnectOk()
	{
		// On success, the user data and the saved file take the new index.
		Share.get().param.userData.useDeck = Share.get().save.useDeck;
		Share.get().file.Save ();
	}

	void DeckIdConnectNg()
	{
		// 使用デッキは前のまま
		Share.get().save.useDeck = Share.get().param.userData.useDeck;
		if (nextPageName == "deck_top" || nextPageName == "deck_edit") {
			DeckDataUpdate( Share.get().save.useDeck, parent.transform.Find(nextPageName).gameObject );
		}
	}

	//---------------------------------
	// デッキ保存
	void DeckSave()
	{
		// 空き枠を詰める
		for (int i = 0; i < workDeckData.Count; i++) {
			// Moves filled cards forward into empty slots and keeps their order, so [A, empty, B,
			// empty, C] becomes [A, B, C, empty, empty]. A slot is empty when it is null or its No
			// is -1, so an empty leader slot takes the first filled sub card.
			Param.CardData[] card = workDeckData [i].card;
			for (int j = 0; j < card.Length - 1; j++) {
				if (card [j] == null || card [j].No == -1) {
					for (int k = j + 1; k < card.Length; k++) {
						if (card [k] != null && card [k].No != -1) {
							card [j] = card [k];
							card [k] = null;
							break;
						}
					}
				}
			}
		}

		// Each deck becomes one object with a deck_id counted from one and card_id_1 onward; an
		// empty slot, or a UniqueID of 0 or less, sends 0.
		JSONObject jsonDeckData = new JSONObject (JSONObject.Type.ARRAY);
		for (int i = 0; i < workDeckData.Count; i++) {
			Param.DeckData deck = workDeckData [i];
			JSONObject deckData = new JSONObject (JSONObject.Type.OBJECT);
			deckData.AddField ("user_id", Share.get ().save.uId);
			deckData.AddField ("deck_id", i + 1);
			deckData.AddField ("deck_type", 0);
			deckData.AddField ("user_mycharacter_id", deck.mychar.uniqueID);
			for (int j = 0; j < Param.MAX_DECK_CARDS; j++) {
				if (deck.card [j] != null && deck.card [j].UniqueID > 0) {
					deckData.AddField ("card_id_" + (j + 1), deck.card [j].UniqueID);
				} else {
					deckData.AddField ("card_id_" + (j + 1), 0);
				}
			}
			jsonDeckData.Add (deckData);
		}
		// Input stays blocked until DeckInfoConnectOk or DeckConnectNg turns the colliders back
		// on.
		DpUtility.SetColliderInChildren (GameObject.Find ("UI Root"), false);
		Share.get().sceneManager.ConnectScreen ();
		GameUtility.SendDeckUpdate (gameObject, "DeckUpdateConnectOk", "DeckConnectNg", jsonDeckData);
	}

	void DeckUpdateConnectOk()
	{
		// 保存したデッキを取り直す
		GameUtility.SendGetDeck (gameObject, "DeckInfoConnectOk", "DeckConnectNg");
	}

	void DeckInfoConnectOk()
	{
		// The deck marks on every shared card are cleared before Connect.ConnectDeckData reads the
		// reply.
		for (int i = 0; i < Share.get().param.CardList.Count; i++) {
			Share.get().param.CardList [i].Deck = false;
		}
		Connect.ConnectDeckData ();
		Share.get().sceneManager.ConnectScreenFinish ();
		DpUtility.SetColliderInChildren (GameObject.Find ("UI Root"), true);
		changes = false;
		tapCard = null;
		// The work copies are rebuilt from the fresh data before any held footer or page change
		// runs.
		CreateWork ();

		// 保存確認から来た場合は元の操作を続ける
		if (holdFooter != null) {
			GameObject footer = holdFooter;
			holdFooter = null;
			gameObject.GetComponent<MenuController> ().OnButtonFooter (footer);
			return;
		}
		if (holdPage != string.Empty) {
			string page = holdPage;
			holdPage = string.Empty;
			ChangeDeckPage (page);
			return;
		}
		// 表示更新
		DeckDataUpdate (Share.get().save.useDeck, parent.transform.Find (nextPageName).gameObject);
		gameObject.GetComponent<DeckList> ().Init (true, 0f, true);
		gameObject.GetComponent<DeckList> ().SetListSort (sortTable [sortNum], SORT_INDEX);
	}

	void DeckConnectNg()
	{
		// Any failure in the deck, grow or sale chains ends here. Input comes back and held
		// follow-ups are dropped, while the work data and changes stay as they were.
		Share.get().sceneManager.ConnectScreenFinish ();
		DpUtility.SetColliderInChildren (GameObject.Find ("UI Root"), true);
		holdFooter = null;
		holdPage = string.Empty;
	}

	/// <summary>
	/// デッキ編集中にフッターが押された
	/// </summary>
	/// <returns>true:未保存の変更があるのでフッターを止める</returns>
	public bool CheckDeckEdit(GameObject footerBtn)
	{
		// With no unsaved edits the footer may act; during a fade, or while a popup is open, it is
		// blocked without a new prompt.
		if (!changes) {
			return false;
		}
		if (Blind.isFadeing () || NowPopUp != null) {
			return true;
		}
		holdFooter = footerBtn;
		holdPage = string.Empty;
		OpenPopUp ("pop00", Texts.MENU_DECK_CHANGES);
		return true;
	}

	//---------------------------------
	// 強化
	void SelectGrowCard(Param.CardData cd)
	{
		if (cd == null) {
			return;
		}
		// The first pick becomes the base, with no deck or favorite check. Tapping the base again
		// clears it and all materials, and tapping a material removes it. Any other card becomes a
		// material unless it is in a deck, is a favorite, or 10 materials are already chosen.
		if (baseCardId == 0) {
			// ベース選択
			cd.Select = GROW_SELECT_BASE;
			baseCardId = cd.UniqueID;
		} else if (cd.UniqueID == baseCardId) {
			// ベース解除（素材も解除）
			ClearSelect ();
		} else if (cd.Select == GROW_SELECT_MATERIAL) {
			cd.Select = GROW_SELECT_NONE;
			selectList.Remove (cd.UniqueID);
		} else {
			if (cd.Deck || cd.Favorite || selectList.Count >= GROW_SELECT_MAX) {
				return;
			}
			cd.Select = GROW_SELECT_MATERIAL;
			selectList.Add (cd.UniqueID);
		}
		UpdateSelectInfo ();
		RefreshList ();
	}

	void ClearSelect()
	{
		DeckList dList = gameObject.GetComponent<DeckList> ();
		for (int i = 0; i < Share.get().param.CardList.Count; i++) {
			Param.CardData cd = dList.GetList (i) as Param.CardData;
			if (cd != null) {
				cd.Select = GROW_SELECT_NONE;
			}
		}
		selectList.Clear ();
		baseCardId = 0;
	}

	Param.CardData GetSelectCard(int uniqueId)
	{
		DeckList dList = gameObject.GetComponent<DeckList> ();
		for (int i = 0; i < Share.get().param.CardList.Count; i++) {
			Param.CardData cd = dList.GetList (i) as Param.CardData;
			if (cd != null && cd.UniqueID == uniqueId) {
				return cd;
			}
		}
		return null;
	}

	// 選択枚数・経験値・コイン表示
	void UpdateSelectInfo()
	{
		Transform page = parent.transform.Find (nextPageName);
		// Totals are recomputed from selectList each time. On grow, each material adds exp and
		// coin, plus one limit-break step if its No matches the base; on sale, each card adds its
		// price.
		expWork = 0;
		coinWork = 0;
		limitOverNow = 0;
		Param.CardData baseCard = (baseCardId != 0) ? GetSelectCard (baseCardId) : null;
		for (int i = 0; i < selectList.Count; i++) {
			Param.CardData cd = GetSelectCard (selectList [i]);
			if (nextPageName == "deck_grow") {
				expWork += GameUtility.GetMaterialExp (cd);
				coinWork += GameUtility.GetGroeCoin (cd);
				// 同じカードで限界突破
				if (baseCard != null && cd.No == baseCard.No) {
					limitOverNow++;
				}
			} else {
				coinWork += GameUtility.GetSalePrice (cd);
			}
		}
		// Limit break is capped by what the base has left; for example, with a maximum of 5,
		// overLimit 3 and four matching materials, limitOverNow becomes 2.
		if (baseCard != null && limitOverNow > Param.LIMIT_OVER_MAX - baseCard.overLimit) {
			limitOverNow = Param.LIMIT_OVER_MAX - baseCard.overLimit;
		}
		page.Find ("select/num").GetComponent<UILabel> ().text = selectList.Count + "/" + SELECT_MAX;
		page.Find ("coin/num").GetComponent<UILabel> ().text = coinWork.ToString ();
		if (nextPageName == "deck_grow") {
			page.Find ("exp/num").GetComponent<UILabel> ().text = expWork.ToString ();
			SetIconCardData (page.Find ("base").gameObject, baseCard);
		}
	}

	void GrowStartCheck(GameObject button)
	{
		if (baseCardId == 0 || selectList.Count == 0) {
			return;
		}
		// The coin cost is checked against the held coin before the confirm step, and a shortfall
		// opens a notice popup instead.
		if (Share.get().param.userData.coin < coinWork) {
			OpenPopUp ("pop01", Texts.MENU_SHOP_COIN_EMPTY);
			return;
		}
		// 確認ウィンドウ（DeckGrow）
		gameObject.SendMessage ("OnButtonGrow", button);
	}

	// DeckGrowの確認ウィンドウのボタン
	void OnButtonGrow(GameObject obj)
	{
		// Only an object named Yes on the grow page starts the request; other objects sent here,
		// such as the start button or the BG object from GrowEnd, are ignored by this handler.
		if (obj.name != "Yes" || nextPageName != "deck_grow") {
			return;
		}
		Param.CardData baseCard = GetSelectCard (baseCardId);
		// 演出用データ
		Share.get().param.growBase = new Param.CardData (baseCard);
		for (int i = 0; i < Share.get().param.growCard.Length; i++) {
			Share.get().param.growCard [i] = (i < selectList.Count) ? GetSelectCard (selectList [i]).No : 0;
		}
		Share.get().param.growExp = expWork;
		Share.get().param.growOverlimit = limitOverNow;
		Share.get().param.growDirector = 1;

		JSONObject arrJson = new JSONObject (JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject (JSONObject.Type.OBJECT);
		// One request object holds the base id and material_id_1 onward, in selectList order.
		reqJson.AddField ("id", baseCardId);
		for (int i = 0; i < selectList.Count; i++) {
			reqJson.AddField ("material_id_" + (i + 1), selectList [i]);
		}
		arrJson.Add (reqJson);
		DpUtility.SetColliderInChildren (GameObject.Find ("UI Root"), false);
		Share.get().sceneManager.ConnectScreen ();
		GameUtility.SendCardGrow (gameObject, "GrowConnectOk", "DeckConnectNg", arrJson);
	}

	void GrowConnectOk()
	{
		// カード・コインを取り直す
		GameUtility.SendHome (gameObject, "GrowHomeConnectOk", "DeckConnectNg");
	}

	void GrowHomeConnectOk()
	{
		Connect.ConnectHone ();
		Share.get().sceneManager.ConnectScreenFinish ();
		DpUtility.SetColliderInChildren (GameObject.Find ("UI Root"), true);
		gameObject.GetComponent<MenuController> ().UpdateHeader ();
		// 強化演出（終わるとGrowEndが呼ばれる）
		GameObject growObj = new GameObject ("GrowAnim");
		growObj.AddComponent<GrowAnim> ();
	}

	/// <summary>
	/// 強化演出の終了
	/// </summary>
	public void GrowEnd()
	{
		// 演出前の確認用ウィンドウ（DeckGrowが出したもの）を閉じる
		Transform popUpParent = GameObject.Find ("PopUpParent").transform;
		// The temporary object is named BG, which this class's OnButtonGrow ignores; SendMessage
		// returns before Destroy removes it.
		for (int i = 0; i < popUpParent.childCount; i++) {
			if (popUpParent.GetChild (i).name.IndexOf ("PopUpGrowAnim") == 0) {
				GameObject bg = new GameObject ("BG");
				gameObject.SendMessage ("OnButtonGrow", bg);
				Destroy (bg);
				break;
			}
		}
		for (int i = 0; i < Share.get().param.growCard.Length; i++) {
			Share.get().param.growCard [i] = 0;
		}
		// After growing, the work data, selection and list are rebuilt from the refetched cards,
		// and the sort is applied again.
		CreateWork ();
		selectList.Clear ();
		baseCardId = 0;
		DeckList dList = gameObject.GetComponent<DeckList> ();
		dList.Init (true, 0f, true);
		dList.SetListSort (sortTable [sortNum], SORT_INDEX);
		UpdateSelectInfo ();
		SetPageLabel ();
	}

	void DeckGrowBack()
	{
		ChangeDeckPage ("deck_top");
	}

	//---------------------------------
	// 売却
	void SelectSaleCard(Param.CardData cd)
	{
		if (cd == null) {
			return;
		}
		// A picked card is released; an unpicked one is added unless it is in a deck, is a
		// favorite, or SELECT_MAX cards are already picked.
		if (cd.Select > 0) {
			cd.Select = GROW_SELECT_NONE;
			selectList.Remove (cd.UniqueID);
		} else {
			if (cd.Deck || cd.Favorite || selectList.Count >= SELECT_MAX) {
				return;
			}
			cd.Select = GROW_SELECT_MATERIAL;
			selectList.Add (cd.UniqueID);
		}
		UpdateSelectInfo ();
		RefreshList ();
	}

	// DeckSaleの確認ウィンドウのボタン
	void OnButtonSale(GameObject obj)
	{
		// Requires Yes, the sale page and at least one pick; the request holds one id object for
		// each picked card.
		if (obj.name != "Yes" || nextPageName != "deck_sale" || selectList.Count == 0) {
			return;
		}
		JSONObject arrJson = new JSONObject (JSONObject.Type.ARRAY);
		for (int i = 0; i < selectList.Count; i++) {
			JSONObject reqJson = new JSONObject (JSONObject.Type.OBJECT);
			reqJson.AddField ("id", selectList [i]);
			arrJson.Add (reqJson);
		}
		DpUtility.SetColliderInChildren (GameObject.Find ("UI Root"), false);
		Share.get().sceneManager.ConnectScreen ();
		GameUtility.SendDeckSale (gameObject, "SaleConnectOk", "DeckConnectNg", arrJson);
	}

	void SaleConnectOk()
	{
		// カード・コインを取り直す
		GameUtility.SendHome (gameObject, "SaleHomeConnectOk", "DeckConnectNg");
	}

	void SaleHomeConnectOk()
	{
		Connect.ConnectHone ();
		Share.get().sceneManager.ConnectScreenFinish ();
		DpUtility.SetColliderInChildren (GameObject.Find ("UI Root"), true);
		gameObject.GetComponent<MenuController> ().UpdateHeader ();
		CreateWork ();
		selectList.Clear ();
		DeckList dList = gameObject.GetComponent<DeckList> ();
		dList.Init (true, 0f, true);
		dList.SetListSort (sortTable [sortNum], SORT_INDEX);
		UpdateSelectInfo ();
		SetPageLabel ();
		OpenPopUp ("pop01", Texts.MENU_SALE_COM);
	}

	void DeckSaleBack()
	{
		ChangeDeckPage ("deck_top");
	}

	//---------------------------------
	void OpenPopUp(string prefabPath, string text)
	{
		// pop00 is the only prefab treated as the yes/no save prompt; any other prefab is a
		// notice.
		popUpConfirm = prefabPath == "pop00";
		NowPopUp = DpUtility.Clone ((GameObject)Resources.Load ("Prefab/" + prefabPath), GameObject.Find ("PopUpParent").transform, true);
		NowPopUp.transform.Find ("pop/text").GetComponent<UILabel> ().text = text;
		foreach (UIButton button in NowPopUp.GetComponentsInChildren<UIButton>()) {
			EventDelegate.Add (button.onClick, OnButtonDeckPopup);
		}
		// The page's colliders stay off while a popup is open, and ClosePopUp turns them back on.
		DpUtility.SetColliderInChildren (parent.transform.Find (nextPageName).gameObject, false);
	}

	void ClosePopUp()
	{
		DpUtility.SetColliderInChildren (NowPopUp, false);
		// Plays the dialog animation backward and destroys the popup when it ends; NowPopUp is
		// cleared at once, so a new popup can open before then.
		DpUtility.AnimationPlay (NowPopUp.animation, "DialogMove2", true);
		Destroy (NowPopUp, NowPopUp.animation ["DialogMove2"].length);
		NowPopUp = null;
		DpUtility.SetColliderInChildren (parent.transform.Find (nextPageName).gameObject, true);
	}

	void OnButtonDeckPopup()
	{
		string bname = UIButton.current.name;
		bool confirm = popUpConfirm;
		ClosePopUp ();
		// A notice popup only closes. For the save prompt, OkButton saves, and any other button
		// discards the edits by rebuilding the work copies, then runs the held footer or page
		// change.
		if (!confirm) {
			Share.get().sound.PlaySound(0, 26);
			return;
		}
		// デッキ変更の保存確認
		if (bname == "OkButton") {
			Share.get().sound.PlaySound(0, 26);
			DeckSave ();
		} else {
			// 保存せずに続ける
			Share.get().sound.PlaySound(0, 27);
			changes = false;
			CreateWork ();
			if (holdFooter != null) {
				GameObject footer = holdFooter;
				holdFooter = null;
				gameObject.GetComponent<MenuController> ().OnButtonFooter (footer);
			} else if (holdPage != string.Empty) {
				string page = holdPage;
				holdPage = string.Empty;
				ChangeDeckPage (page);
			}
		}
	}

	void ChangeDeckPage(string page)
	{
		// The target page is kept until the fade-out calls DeckPageChange.
		nextPageNameChange = page;
		Blind.StartFade (false, gameObject, "DeckPageChange", 0.05f);
	}

	void DeckPageChange() {
		gameObject.GetComponent<MenuController>().PageChange(nextPageNameChange);
	}

	//後片付け
	public void Term()
	{
		// Stops a pending move unlock and sets the flag directly, so the next visit can switch
		// decks at once.
		CancelInvoke ("MoveFlgFree");
		mMoveFlg = true;
		if (NowPopUp != null) {
			Destroy (NowPopUp);
			NowPopUp = null;
		}
		gameObject.GetComponent<DeckList> ().ListClear ();
		gameObject.GetComponent<MycharList> ().ListClear ();
		// Select marks on the shared cards are cleared, so grow or sale picks do not show on the
		// next visit.
		for (int i = 0; i < Share.get().param.CardList.Count; i++) {
			Share.get().param.CardList [i].Select = 0;
		}
		workCardList.Clear ();
		workDeckData.Clear ();
		selectList.Clear ();
		tapCard = null;
		changes = false;
		nextPageName = string.Empty;
		gameObject.GetComponent<MenuController>().HeaderActive(true);
		gameObject.GetComponent<MenuController>().UpdateHeader ();
	}

	void SettingButtonDelegate()
	{
		// レイを使用しない　（UIButtonを使用しています。）
		foreach (UIButton button in parent.transform.Find(nextPageName).GetComponentsInChildren<UIButton>(true)) {
			switch (button.gameObject.name) {
			case "EditButton":
			case "GrowButton":
			case "SaleButton":
			case "CardBoxButton":
			case "MycharButton":
				EventDelegate.Add( button.onClick, new EventDelegate.Callback (OnButtonDeckTop) );
				break;
			case "arrowListNext":
			case "arrowListBack":
			case "ButtonLeft":
			case "ButtonRight":
			case "BackButton":
			case "SaveButton":
			case "SortButton":
			case "mychara":
			case "leader":
			case "GrowStart":
			case "BackSaleButton":
			case "BackEditButton":
				EventDelegate.Add( button.onClick, new EventDelegate.Callback (OnButton) );
				break;
			case "item":
			case "omit":
				EventDelegate.Add( button.onClick, new EventDelegate.Callback (gameObject.GetComponent<DeckList>().OnButton) );
				break;
			default:
				if (IsSlotName (button.gameObject.name)) {
					EventDelegate.Add( button.onClick, new EventDelegate.Callback (OnButton) );
				}
				break;
			}
		}
	}

}
