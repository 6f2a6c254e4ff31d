/*
 * Drives a deck menu. It fills working lists from the shared card list and deck data, draws one
 * deck's leader and sub cards with HP and ATK totals, and marks card list entries according to the
 * current page. PageInit("top") is the entry point; it sets nextPageName, which later decides the
 * list marks, which card list CardListData reads, and which page's colliders a pop-up turns off.
 * Vertical swipes on deck cards call MoveDeckLeft or MoveDeckRight, which step
 * Share.get().save.useDeck with wrap-around and redraw. ButtleResponce packs each working deck and
 * writes both working lists back to the shared data; Term empties them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MenuButtle : MonoBehaviour
{
	/// <summary>
	/// Seconds for the deck slide tween, and also how long deck moves stay locked after one starts.
	/// </summary>
	const float SCROLL_TIME = 0.15f;
	/// <summary>
	/// Number of selections at which deck_grow and deck_sale blind every card that is neither
	/// selected nor in the deck.
	/// </summary>
	const int SELECT_MAX = 10;
	const int GROW_SELECT_MAX = 10;
	/// <summary>
	/// Values of CardData.Select: 0 means none, and on deck_grow SetListCardData gives 1 and 2 the
	/// cardon05 and cardon06 marks.
	/// </summary>
	const int GROW_SELECT_NONE = 0;
	const int GROW_SELECT_BASE = 1;
	public const int GROW_SELECT_MATERIAL = 2;
	const int DECK_MAX_CARD = 3;	// 同じキャラカードは3枚まで入る
	/// <summary>
	/// Smallest vertical drag, in screen pixels and in either direction, for a release to count as
	/// a swipe.
	/// </summary>
	const int SWIPE_CHECK_VALUE = 3;
	/// <summary>
	/// Key of the page in use; SetListCardData, CardListData, OpenPopUp, ClosePopUp and
	/// SettingButtonDelegate all branch on it or look up by it.
	/// </summary>
	private string nextPageName;
	private GameObject mLeft;
	private GameObject mRight;
	/// <summary>
	/// Gate for deck moves: false from the start of a move until MoveFlgFree runs SCROLL_TIME
	/// later.
	/// </summary>
	private bool mMoveFlg;
	private bool changes = false;
	private int mMoveCnt = 0;
	private int sortNum = 0;
	private int expWork = 0;
	private int coinWork = 0;
	private int selectCnt = 0;
	private int tapCardUniqId = 0;
	private List<int> selectList = new List<int>();
	private int limitOverNow = 0;
	private int baseCardId = 0;
	private GameObject deckObj;
	/// <summary>
	/// While this is set, no swipe can start, and SetListCardData reads its parent's name to find
	/// the deck slot being replaced.
	/// </summary>
	private GameObject tapCard = null;	// 入れ替え
	private Transform[] cardData = new Transform[9];
	private SwipeCheck sc = new SwipeCheck();
	/// <summary>
	/// Screen y where the swipe press landed; swipeMove says a swipe is in progress.
	/// </summary>
	private float swipeValue;
	private bool swipeMove;
	private GameObject parent;
	/// <summary>
	/// Working cards and decks built by CreateWork; edits stay here until ButtleResponce writes
	/// them back.
	/// </summary>
	private List<Param.CardData> workCardList = new List<Param.CardData>();
	private List<Param.DeckData> workDeckData = new List<Param.DeckData> ();
	private GameObject NowPopUp;
	private GameObject rootObject;
	/// <summary>
	/// Effect objects that EffectFunction shows one at a time, in turn.
	/// </summary>
	private List<GameObject> effStatus = new List<GameObject>();
	private GameObject listLabelObj;

	private Texture swapCard;

	void Awake ()
	{
		// Later Find calls under parent all depend on MenuParent being found here.
		parent = GameObject.Find ("MenuParent");
		rootObject = GameObject.Find ("UI Root/Camera");
	}

	void Start ()
	{
		tapCard = null;
		// Allows the first deck move; MoveDeckLeft and MoveDeckRight do nothing while this flag is
		// false.
		mMoveFlg = true;
	}

	void Update ()
	{
		SwipeCheck ();
	}

	/// <summary>
	/// A press starts a swipe only when no swap card is tapped and only when the ray from the first
	/// camera hits, within 100 units, an object named deckbase00 or leader or one whose name
	/// contains "sub". On release, the start y minus the end y picks the move; screen y grows
	/// upward, so a downward drag gives a positive distance. Example: a press at y=400 and a
	/// release at 390 give 10, which is over 3, so MoveDeckLeft runs; a release at 402 gives -2 and
	/// nothing happens.
	/// </summary>
	void SwipeCheck ()
	{
		if (tapCard == null && Input.GetMouseButtonDown (0) && !swipeMove) {	// カード入れ替え時にはスワイプさせない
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
				float dist = swipeValue - Input.mousePosition.y;
				swipeValue = 0f;
				swipeMove = false;
				if (dist > SWIPE_CHECK_VALUE) {
					MoveDeckLeft ();
				} else if (dist < -SWIPE_CHECK_VALUE) {
					MoveDeckRight ();
				}
			}
			// Swipe state is cleared on every release, including one that began off the deck.
			swipeValue = 0f;
			swipeMove = false;
		}
	}

	void SwipeFunc ()
	{
		// タップ位置からレイを飛ばす
		Ray ray = Camera.allCameras [0].ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;
		hit = new RaycastHit ();
		// ヒットしたオブジェクトの情報を格納する
		if (Physics.Raycast (ray, out hit, 100)) {
			Transform trans = hit.collider.transform;
		}
	}

	/// <summary>
	/// The first active entry is hidden, and the next one is shown with its TweenAlpha restarted;
	/// after the last entry it wraps to index 0. Example: with three entries and index 2 active,
	/// index 0 becomes active. If no entry is active, nothing changes. The break stops after one
	/// step, so the entry just shown is not advanced again in the same call.
	/// </summary>
	public void EffectFunction ()
	{
		for (int i = 0; i < effStatus.Count; i++) {
			if (effStatus [i].activeSelf) {
				effStatus [i].SetActive (false);
				if (i == effStatus.Count - 1) {
					effStatus [0].SetActive (true);
					effStatus [0].GetComponent<TweenAlpha> ().ResetToBeginning ();
					effStatus [0].GetComponent<TweenAlpha> ().PlayForward ();
				} else {
					effStatus [i + 1].SetActive (true);
					effStatus [i + 1].GetComponent<TweenAlpha> ().ResetToBeginning ();
					effStatus [i + 1].GetComponent<TweenAlpha> ().PlayForward ();
				}
				break;
			}
		}
	}

	public void PageInit(string pageName)
	{
		Debug.Log ("<color=red>" + pageName + "</color>");
		// Only "top" is handled; any other name is only logged.
		switch (pageName) {
		case "top":
			DeckTopConnect ();
			break;
		}
	}

	void DeckTopConnect()
	{
		InitDeckTop ();
	}

	void InitDeckTop()
	{
		nextPageName = "battle_top";
		// DeckButtleDataUpdate reads workDeckData[useDeck], so the working lists must be built
		// first.
		CreateWork();
		Blind.StartFade (true, null, string.Empty, 0.05f);
		DeckButtleDataUpdate (Share.get().save.useDeck, parent.transform.Find ("battle_top").gameObject);
		// isCP is fixed false here, so the CP object is hidden and its day label is left
		// untouched.
		bool isCP = false;
		parent.transform.Find ("deck_top/CP").gameObject.SetActive (isCP);
		if (isCP) {
			parent.transform.Find ("deck_top/CP/CP_day").GetComponent<UILabel>().text = "";
		}

		// ボタン設定
		foreach (UIButton button in parent.transform.Find(nextPageName).GetComponentsInChildren<UIButton>()) {
			// Each UIButton under battle_top reports clicks to OnButtonButtleTop, which tells them
			// apart by object name.
			EventDelegate.Add (button.onClick, new EventDelegate.Callback (OnButtonButtleTop));
		}
	}

	void CreateWork()
	{
		// Both working lists are rebuilt from scratch, so any unsaved edits are dropped.
		workCardList.Clear();
		// ワークデータ
		for (int i = 0; i < Share.get().param.CardList.Count; i++) {
			// Select is cleared on every shared card before its working entry is made, so no
			// selection mark carries over.
			Share.get().param.CardList [i].Select = 0;
			Param.CardData cd = new Param.CardData (Share.get().param.CardList [i]);
			workCardList.Add (cd);
		}
		workDeckData.Clear();
		for (int i = 0; i < Share.get().param.userData.deckData.Count; i++) {
			Param.DeckData deck = new Param.DeckData (Share.get().param.userData.deckData [i]);
			workDeckData.Add (deck);
		}
	}

	public void OnButtonButtleTop()
	{
		// UIButton.current names the button whose click is being handled.
		var bname = UIButton.current.name;
		switch (bname) {
		case "RankButton":
			break;
		case "ButtleButton":
			break;
		case "PresentButton":
			break;
		case "DeckButton":
			break;
		case "ResultButton":
			break;
		}
	}

	// モード変更時に使用⇔3DCGモデル
	void SetDeckEditList(bool isCard = true, float moveTime = SCROLL_TIME)
	{
		// With isCard false, the card list slides to x=-650 and the character list to x=0, and the
		// sort button is hidden; with true, the character list slides to x=650 and the card list
		// back to 0, and the sort button shows. MoveDeckLeft and MoveDeckRight pass 0 for moveTime
		// to make the change at once.
		if( !isCard ) {
			Vector3 pos = parent.transform.Find ("deck_edit/cardlist").localPosition;
			TweenPosition.Begin( parent.transform.Find ("deck_edit/cardlist").gameObject, moveTime, new Vector3( -650, pos.y, 0) );
			pos = parent.transform.Find ("deck_edit/cardlistMychar").localPosition;
			TweenPosition.Begin( parent.transform.Find ("deck_edit/cardlistMychar").gameObject, moveTime, new Vector3( 0, pos.y, 0) );
			parent.transform.Find ("deck_edit/SortButton").gameObject.SetActive(false);
		} else {
			Vector3 pos = parent.transform.Find ("deck_edit/cardlist").localPosition;
			TweenPosition.Begin( parent.transform.Find ("deck_edit/cardlistMychar").gameObject, moveTime, new Vector3( 650, pos.y, 0) );
			pos = parent.transform.Find ("deck_edit/cardlistMychar").localPosition;
			TweenPosition.Begin( parent.transform.Find ("deck_edit/cardlist").gameObject, moveTime, new Vector3( 0, pos.y, 0) );
			parent.transform.Find ("deck_edit/SortButton").gameObject.SetActive(true);
		}
		// Slots sub0 through sub8 under deckObj are blinded while the character list shows, so
		// deckObj must hold a deck object with those children.
		for (int i = 0; i < 9; i++) {
			GameObject cardObj = deckObj.transform.Find ("subcard/sub"+i+"/Icon_card").gameObject;
			cardObj.transform.Find("blind").gameObject.SetActive( !isCard );
		}
	}
		
	/// <summary>
	/// Packs each working deck toward the front: every empty slot (null, or No of -1) takes the
	/// first filled slot after it, and that slot becomes null. Example: [A, null, B, C] becomes [A,
	/// B, null, C] at j=1, then [A, B, C, null] at j=2.
	/// </summary>
	void ButtleResponce()
	{
		// デッキ情報整理
		for (int i = 0; i < workDeckData.Count; i++) {
			Param.DeckData deck = workDeckData[i];
			// The outer index stops one short of the end because the last slot has nothing after
			// it to pull forward.
			for (int j = 0; j < deck.card.Length - 1; j++) {
				Param.CardData card = deck.card [j];
				if (card == null || card.No == -1) {
					for (int k = j + 1; k < deck.card.Length; k++) {
						Param.CardData nextCard = deck.card [k];
						if (nextCard != null && nextCard.No != -1) {
							deck.card [j] = nextCard;
							deck.card [k] = null;
							break;
						}
					}
				}
			}
			workDeckData [i] = deck;
		}
		// The old shared lists are cleared before new List instances built from the working ones
		// replace them, so any other holder of the old lists sees them empty.
		Share.get().param.userData.deckData.Clear ();
		Share.get().param.userData.deckData = new List<Param.DeckData> (workDeckData);
		Share.get().param.CardList.Clear();
		Share.get().param.CardList = new List<Param.CardData>(workCardList);

		// 表示更新
		DeckButtleDataUpdate( Share.get().save.useDeck, parent.transform.Find("deck_edit").gameObject );
	}

	void ButtleResponceNg()
	{
	}

	/// <summary>
	/// Handles the buttons that SettingButtonDelegate routes here, by object name.
	/// </summary>
	public void OnButton()
	{
		var bname = UIButton.current.name;
		switch (bname) {
		case "arrowListNext":
		case "arrowListBack":
			break;

		case "BackButton":
		case "SortButton":
			break;
		}
	}
		
	// カードデータ設定
	public void SetIconCardData( GameObject obj, Param.CardData cd )
	{
		// Works on the Icon_card child of obj; a null card or one with a negative No hides the
		// icon and leaves the rest as it was.
		obj = obj.transform.Find ("Icon_card").gameObject;
		if (cd == null || cd.No < 0) {
			obj.SetActive (false);
			return;
		}
		obj.SetActive (true);
		obj.transform.Find ("okiniiri").gameObject.SetActive (cd.Favorite);
		obj.transform.Find ("tokko").gameObject.SetActive (false);
		obj.transform.Find ("genkai").gameObject.SetActive (cd.overLimit > 0);
		if (cd.overLimit > 0) {
			obj.transform.Find ("genkai").GetComponent<UILabel> ().text = "+" + cd.overLimit;
		}
		// FadeObjects is added only once per icon, and only the marks active at that first call
		// are registered; later calls skip registration, so a mark switched on afterwards is not
		// faded.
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
		// The name label and both skill sprites are blanked; only the icon texture comes from the
		// card, looked up by cd.No.
		string cardNameStr = string.Empty;
		obj.transform.Find ("Label").GetComponent<UILabel> ().text = cardNameStr;
		obj.transform.Find ("leaderskill").GetComponent<UISprite> ().spriteName = "";
		obj.transform.Find ("activeskill").GetComponent<UISprite> ().spriteName = "";
		obj.transform.Find ("card_icon").GetComponent<UITexture> ().mainTexture = GameUtility.GetCardIconTexture (cd.No);
	}

	// カードデータ設定
	public void SetListCardData( GameObject obj, Param.CardData cd )
	{
		// Draws the base icon first, then sets the frontSprite mark and the blind overlay by
		// nextPageName; on pages not listed, both keep their previous state.
		SetIconCardData (obj, cd);

		UISprite frontSprite = obj.transform.Find ("Icon_card/frontSprite").GetComponent<UISprite>();
		GameObject blindObj = obj.transform.Find ("Icon_card/blind").gameObject;

		int deckno = Share.get().save.useDeck;
		// flag is true when a card with this UniqueID sits in the current working deck; null slots
		// are skipped.
		bool flag = workDeckData[deckno].card.Where (data => data != null).Any(data => data.UniqueID == cd.UniqueID);
		switch (nextPageName) {
		case "deck_edit":
			// On deck_edit, a card counts as in use only when its Deck field and flag both agree.
			if (cd.Deck && flag) {
				frontSprite.GetComponent<UISprite> ().spriteName = "icon104_cardon03";
				blindObj.SetActive (true);
			} else {
				frontSprite.GetComponent<UISprite> ().spriteName = string.Empty;
				blindObj.SetActive (false);
				Param.DeckData deck = workDeckData [deckno];
				int self = -1;

				if (tapCard != null) {
					// Slot index of the tapped card: "leader" is 0, and "subN" drops its first
					// three characters, so "sub4" gives 4+1=5.
					int no = tapCard.transform.parent.name == "leader" ? 0 : int.Parse( tapCard.transform.parent.name.Remove( 0 , 3 ) ) + 1;
					if (deck.card [no] != null) {
						self = deck.card [no].No;
					}
				}
				for (int j = 0; j < deck.card.Length; j++) {
					// Blinds the card when the deck already holds DECK_MAX_CARD cards with its No,
					// unless the tapped slot holds that same No, since a swap within one character
					// does not raise the count. Example: with three No 12 cards in the deck, every
					// No 12 list card is blinded unless the tapped slot holds No 12.
					int num = deck.card.Where (data => data != null).Where (data => data.No == cd.No).Count();
					if (DECK_MAX_CARD <= num && self != cd.No) {
						blindObj.SetActive(true);
						break;
					}
				}
			}
			break;
		case "deck_grow":
			if (cd.Select > 0) {
				switch (cd.Select) {
				case 1:
					frontSprite.GetComponent<UISprite> ().spriteName = "icon104_cardon05";
					break;
				case 2:
					frontSprite.GetComponent<UISprite> ().spriteName = "icon104_cardon06";
					break;
				}
				blindObj.SetActive (true);
			} else {
				if (cd.Deck) {
					// Slot 0 is the leader, so its card gets the leader mark and other deck cards
					// get the in-use mark; they are blinded only while a swap card is tapped.
					if (workDeckData [deckno].card [0].UniqueID == cd.UniqueID) {
						frontSprite.GetComponent<UISprite> ().spriteName = "icon104_cardon02";	// リーダー
					} else {
						frontSprite.GetComponent<UISprite> ().spriteName = "icon104_cardon03";	// 使用中
					}
                    blindObj.SetActive( tapCard != null);
				} else {
					frontSprite.GetComponent<UISprite> ().spriteName = string.Empty;
                    // Cards that are neither in the deck nor selected are blinded once SELECT_MAX
                    // cards are selected, which blocks an eleventh.
                    blindObj.SetActive(selectList.Count == SELECT_MAX);
				}
			}
			break;
		case "deck_sale":
			// Unlike deck_grow, deck_sale always blinds deck cards so they cannot be picked.
			if (cd.Select > 0) {
				Debug.Log ("<color=red>" + cd.Select + "</color>");
				frontSprite.GetComponent<UISprite> ().spriteName = "icon104_cardon06";
				blindObj.SetActive (true);
			} else {
				if (cd.Deck) {
					if (workDeckData [deckno].card [0].UniqueID == cd.UniqueID) {
						frontSprite.GetComponent<UISprite> ().spriteName = "icon104_cardon02";	// リーダー
					} else {
						frontSprite.GetComponent<UISprite> ().spriteName = "icon104_cardon03";	// 使用中
					}
                    blindObj.SetActive(true);
				} else {
					frontSprite.GetComponent<UISprite> ().spriteName = string.Empty;
                    blindObj.SetActive(selectList.Count == SELECT_MAX);
				}
			}
			break;
		case "deck_cardbox":
	        // deck_cardbox shows the marks but never blinds a card.
	        if (cd.Deck) {
	            if (workDeckData[deckno].card[0].UniqueID == cd.UniqueID) {
	                frontSprite.GetComponent<UISprite> ().spriteName = "icon104_cardon02";	// リーダー
	            } else {
	                frontSprite.GetComponent<UISprite> ().spriteName = "icon104_cardon03";	// 使用中
	            }
	        } else {
	            frontSprite.GetComponent<UISprite> ().spriteName = string.Empty;
	        }
	        blindObj.SetActive(false);
			break;
		}
	}

	void DeckButtleDataUpdate(int count, GameObject parent = null)
	{
		// The parent parameter hides the field; callers pass the page object that holds
		// deckbase00. Slot 0 maps to leader and slot i to sub(i-1), for the nine entries of
		// cardData.
		Transform parentTrans = parent.transform.Find ("deckbase00");
		int showDeck = count;
		int HP = 0;
		int SP = 0;
		int ATK = 0;
		for (int i = 0; i < cardData.Length; i++) {
			// Cards come from the deck the count argument names (callers pass useDeck), the one the
			// deck number label shows.
			Param.CardData cd = workDeckData [showDeck].card [i];
			GameObject Obj = parentTrans.Find ("leader").gameObject;
			if (i != 0) {
				Obj = parentTrans.Find ("subcard/sub" + (i - 1)).gameObject;
			}
			SetIconCardData (Obj, cd);
			// Deck slots show no in-use or leader mark, so frontSprite is cleared when it exists.
			var obj = Obj.transform.Find ("Icon_card/frontSprite");
			if (obj != null) {
				obj.gameObject.GetComponent<UISprite> ().spriteName = "";
			}
			// Every non-null card adds its MaxHp and AT, including one with a negative No that
			// SetIconCardData hides.
			if (cd != null) {
				HP += cd.MaxHp;
				ATK += cd.AT;
			}
			// LongPress is added once per slot, but its end handler is set again by method name on
			// every redraw.
			LongPress lp = Obj.GetComponent<LongPress> ();
			if (lp == null) {
				lp = Obj.AddComponent<LongPress> ();
			}
			lp.SetPressEndFunc (this.gameObject, "SetCardDetailButtle");

			// On deck_edit, every slot's blind is cleared here.
			if (nextPageName == "deck_edit") {
				Obj.transform.Find ("Icon_card/blind").gameObject.SetActive(false);
			}
		}

		// The deck number label is 1-based: useDeck 0 shows "1".
		parentTrans.Find ("decknum/num").GetComponent<UILabel> ().text = (count + 1).ToString ();
		parentTrans.Find ("HP/HP_num").GetComponent<UILabel> ().text = HP.ToString ();
		parentTrans.Find ("ATK/ATK_num").GetComponent<UILabel> ().text = ATK.ToString ();
		parentTrans.Find ("SP/ATK_num").GetComponent<UILabel> ().text = "SP:" + SP.ToString ();
		parentTrans.Find ("leaderskill_text").GetComponent<UILabel> ().text = ATK.ToString ();
		parentTrans.Find ("Sprite/leaderskill_name").GetComponent<UILabel> ().text = ATK.ToString ();
	}

	void SetCardDetailButtle( GameObject obj )
	{
		GameObject cardDetail = GameObject.Find ("MenuParent").transform.Find ("card_detail").gameObject;
		// Resolves the long-pressed object to a card. "leader" is slot 0 of the current working
		// deck. For names containing "sub", only the last character is parsed, so "sub7" opens
		// slot 8. Names containing "item_" index workCardList by the digits after the prefix, so
		// "item_23" opens entry 23. The "sub" test comes first.
		switch (obj.name) {
		case "leader":
			cardDetail.GetComponent<CardDetail> ().OpenPage (nextPageName, workDeckData [Share.get().save.useDeck].card [0], false, null, string.Empty);
			break;
		default:
			if (obj.name.IndexOf ("sub") >= 0 ) {
				int subNo = int.Parse (obj.name.Substring (obj.name.Length - 1));
				cardDetail.GetComponent<CardDetail> ().OpenPage (nextPageName, workDeckData [Share.get().save.useDeck].card [subNo + 1], false, null, string.Empty);
			} else if (obj.name.LastIndexOf ("item_") >= 0) {
				string last = "item_";
				int lastIndex = int.Parse (obj.name.Substring (last.Length));
				cardDetail.GetComponent<CardDetail> ().OpenPage (nextPageName, workCardList [lastIndex], false, null, string.Empty);
			}
			break;
		}
	}

	public void MoveDeckLeft()
	{
		// Steps to the previous deck: list positions snap back to card mode at once, the deck is
		// redrawn into deck_edit, and the list entries are refreshed.
		if (mMoveFlg)
		{
			// 事前データ用意
			SetDeckEditList (true, 0f);
			// Wraps below zero: with 5 decks, useDeck 0 is set to 5 and then decremented to 4.
			if (Share.get().save.useDeck <= 0) {
				Share.get().save.useDeck = Share.get().param.userData.maxDeckCnt;
			}
			Share.get().save.useDeck--;
			// デッキ内容を更新
			DeckButtleDataUpdate( Share.get().save.useDeck, parent.transform.Find("deck_edit").gameObject );
			if ((mMoveCnt = mMoveCnt % 2) == 0) {
				// Snaps the deck object 1000 units right, then tweens it back over SCROLL_TIME, so
				// the new deck slides in from the right.
				float posX = deckObj.transform.localPosition.x;
				TweenPosition.Begin(deckObj, 0f, new Vector3(posX + 1000f, deckObj.transform.localPosition.y, 0));
				TweenPosition.Begin(deckObj, SCROLL_TIME , new Vector3(posX, deckObj.transform.localPosition.y, 0));
			} else {
				float posX = deckObj.transform.localPosition.x;
				TweenPosition.Begin(deckObj, 0f, new Vector3(posX + 1000f, deckObj.transform.localPosition.y, 0));
				TweenPosition.Begin(deckObj, SCROLL_TIME , new Vector3(posX, deckObj.transform.localPosition.y, 0));
			}
			DeckList dList = gameObject.GetComponent<DeckList> ();
			// リスト変更
			for (int i = 0; i < workCardList.Count; i++) {
				// Entry i of the current page maps to card i plus the page times ITEM_MAX;
				// GetListObj gives null for entries not shown, and those are skipped.
				int num = i + dList.GetNowPage () * dList.ITEM_MAX;
				GameObject obj = gameObject.GetComponent<DeckList> ().GetListObj (num);
				if (obj != null) {
					SetListCardData (obj, workCardList [num]);
				}
			}
			mMoveCnt++;
			// Locks further moves until the invoked MoveFlgFree runs; clearing tapCard drops any
			// pending swap, since the deck under it changed.
			mMoveFlg = false;
			Invoke ("MoveFlgFree", SCROLL_TIME);
			listLabelObj.SetActive(true);
			tapCard = null;
		}
	}

	public void MoveDeckRight()
	{
		if (mMoveFlg)
		{
			// 事前データ用意
			SetDeckEditList (true, 0f);
			// Wraps past the last deck: with 5 decks, useDeck 4 becomes 0.
			Share.get().save.useDeck++;
			if (Share.get().save.useDeck >= Share.get().param.userData.maxDeckCnt) {
				Share.get().save.useDeck = 0;
			}
			// デッキ内容を更新
			DeckButtleDataUpdate( Share.get().save.useDeck, parent.transform.Find("deck_edit").gameObject );
			if ((mMoveCnt = mMoveCnt % 2) == 0) {
				float posX = deckObj.transform.localPosition.x;
				// Mirror of MoveDeckLeft: the deck starts 1000 units left, so it slides in from
				// the left.
				TweenPosition.Begin(deckObj, 0f, new Vector3(posX - 1000f, deckObj.transform.localPosition.y, 0));
				TweenPosition.Begin(deckObj, SCROLL_TIME , new Vector3(posX, deckObj.transform.localPosition.y, 0));
			} else {
				float posX = deckObj.transform.localPosition.x;
				TweenPosition.Begin(deckObj, 0f, new Vector3(posX - 1000f, deckObj.transform.localPosition.y, 0));
				TweenPosition.Begin(deckObj, SCROLL_TIME , new Vector3(posX, deckObj.transform.localPosition.y, 0));
			}
			DeckList dList = gameObject.GetComponent<DeckList> ();
			// リスト変更
			for (int i = 0; i < workCardList.Count; i++) {
				int num = i + dList.GetNowPage () * dList.ITEM_MAX;
				GameObject obj = gameObject.GetComponent<DeckList> ().GetListObj (num);
				if (obj != null) {
					SetListCardData (obj, workCardList [num]);
				}
			}
			mMoveCnt--;
			mMoveFlg = false;
			Invoke("MoveFlgFree", SCROLL_TIME);
			listLabelObj.SetActive(true);
			tapCard = null;
		}
	}
	/// <summary>
	/// Called through Invoke by the deck moves to lift the move lock.
	/// </summary>
	void MoveFlgFree()
	{
		mMoveFlg = true;
	}

	void OpenPopUp(string prefabPath, string functionName)
	{
		// プレハブからインスタンスを生成
		NowPopUp = Instantiate(Resources.Load("Prefab/" + prefabPath), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		NowPopUp.transform.parent = GameObject.Find ("PopUpParent").transform;
		NowPopUp.transform.localScale = new Vector3(1, 1, 1);
		NowPopUp.transform.localPosition = new Vector3(0, 0, -100f);
		Transform pobj = NowPopUp.transform;
		foreach (UIButton button in pobj.GetComponentsInChildren<UIButton>())
		{
			button.onClick.Add (new EventDelegate ());
			button.onClick[0].Set(this, functionName);
		}
		// Colliders on the current page stay off until ClosePopUp, so nothing behind the pop-up
		// can be touched.
		DpUtility.SetColliderInChildren (parent.transform.Find (nextPageName).gameObject, false);
	}

	void ClosePopUp()
	{
		// ポップアップアニメーションを再生
		DpUtility.AnimationPlay(NowPopUp.animation, "DialogMove1", true, 1.0f);
		Destroy(NowPopUp, NowPopUp.animation["DialogMove1"].length);
		DpUtility.SetColliderInChildren (parent.transform.Find (nextPageName).gameObject, true);
	}

	Param.CardData CardListData( int num )
	{
		// deck_edit reads the working list so unsaved edits show; other pages read the shared
		// list.
		return nextPageName == "deck_edit" ? workCardList [num] : Share.get().param.CardList [num] ;
	}

	void ButtlePageChange() {
		// Passes nextPageName to MenuController to switch pages.
		gameObject.GetComponent<MenuController>().PageChange(nextPageName);
	}

	//後片付け
	public void Term()
	{
		// After this the working lists are empty, so anything that reads workDeckData needs
		// CreateWork to run again.
		gameObject.GetComponent<DeckList> ().ListClear ();
		workCardList.Clear ();
		workDeckData.Clear ();
		gameObject.GetComponent<MenuController>().HeaderActive(true);
		gameObject.GetComponent<MenuController>().UpdateHeader ();
	}

	void SettingButtonDelegate()
	{
		// レイを使用しない　（UIButtonを使用しています。）
		foreach (UIButton button in parent.transform.Find(nextPageName).GetComponentsInChildren<UIButton>()) {
			// List arrows, back and sort go to OnButton, item and omit go to DeckList.OnButton,
			// and other buttons get no handler here.
			switch (button.gameObject.name) {
			case "arrowListNext":
			case "arrowListBack":
			case "BackButton":
			case "SortButton":
				EventDelegate.Add( button.onClick, new EventDelegate.Callback (OnButton) );
				break;
			case "item":
			case "omit":
				EventDelegate.Add( button.onClick, new EventDelegate.Callback (gameObject.GetComponent<DeckList>().OnButton) );
				break;
			}
		}
	}

}
