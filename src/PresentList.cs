/*
 * Runs a popup that pages through the player's pending presents or the log of received ones,
 * ITEM_MAX rows per page, and lets the player receive one present or the whole shown page. Open
 * shows the popup and wires the buttons to OnButton. Each confirm dialog is opened by DialogOpen
 * with the name of the method its buttons should call. A confirmed receive sends a request whose
 * reply runs a chain: result dialog, list refetch, picture-book fetch, mission checks, then the
 * result dialog closes. The fields flg, pageNum, selectId and nowDialog/closeDialog are shared
 * along that chain and must stay in step with it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


/// <summary>
/// A ListController subclass whose rows come from dataList, filled by ListDataUpdate and drawn one
/// row at a time by SetObjData; Open sets ITEM_MAX to 10 rows per page.
/// </summary>
public class PresentList : ListController {
	/// <summary>
	/// With methodName, notified by SendMessage in Closed, but only when both were passed to Open.
	/// </summary>
	GameObject	delegateObj;
	string		methodName;
	/// <summary>
	/// Gift id of the row chosen for single receive; -1 means a bulk receive or no choice, which
	/// ConnectPresentOkEnd uses to decide what to count.
	/// </summary>
	int			selectId;
	/// <summary>
	/// Dialog last opened by DialogOpen.
	/// </summary>
	Transform	nowDialog;
	/// <summary>
	/// Kept apart from nowDialog so NowDialogClosed, run later by Invoke, hides the dialog whose
	/// close animation started even if another dialog opened meanwhile.
	/// </summary>
	Transform	closeDialog;
	int			dialogKind;
	/// <summary>
	/// Name label text of the chosen row, reused in the confirm text and the result text.
	/// </summary>
	string		recvItemName;
	int			getPageItemCount;
	/// <summary>
	/// True shows presents and false shows the log; it picks the global list ListDataUpdate copies,
	/// the request used for paging, and the date text in SetObjData.
	/// </summary>
	bool 	flg;
	/// <summary>
	/// Current page, counted from 1.
	/// </summary>
	int 	pageNum;
	/// <summary>
	/// Set after any successful receive so Close refreshes home and challenge data before the popup
	/// closes.
	/// </summary>
	bool	homeRefresh;
	/// <summary>
	/// Number of cards in the received gifts, totalled before the list is refetched and passed to
	/// the mission check in picBookCompletePresent.
	/// </summary>
	int			getCardnum;

	/// <summary>
	/// Tells UpdateConnect which of its two chained replies it is handling.
	/// </summary>
	CONNECT_RESPONSE	responseState;

	enum CONNECT_RESPONSE
	{
		HOME,
		CHALLENGE,
	}

	/// <summary>
	/// Both parameters are optional; with an empty method name nothing is notified on close.
	/// </summary>
	public void Open(GameObject obj = null, string method = "")
	{
		ITEM_MAX = 10;
		delegateObj = obj;
		methodName = method;

		// The Collider object blocks taps until Opend runs at the end of the open animation.
		gameObject.SetActive(true);
		transform.Find("Collider").gameObject.SetActive(true);
		MenuController.PopUpBlind(true, false);
		transform.Find("Parent/ListItem").gameObject.SetActive(true);
		transform.Find("Parent/LogItem").gameObject.SetActive(true);

			//	ボタンイベントを追加
			foreach(UIButton btn in transform.GetComponentsInChildren<UIButton>())
			{
				EventDelegate.Add(btn.onClick, OnButton);
			}

		flg = true;
		homeRefresh = false;
		Init(true, 0f, true);

		//------------------------------------
		//ポップアップなめらか共通化利用時
		//------------------------------------
		AnimationState state = transform.Find("Parent").GetComponent<Animation>()["DialogMove1"];

		// Time 0 and speed 1 play the clip forward; Close plays the same clip backward by starting
		// at its length with speed -1.
		state.time	= 0f;
		state.speed	= 1f;

		transform.Find("Parent").GetComponent<Animation>().Play();
		
		// Invoke calls by name after the clip's length, so Opend runs as the animation ends.
		Invoke("Opend", state.length);

		// The list is initialised once now and again 0.1 s later.
		Invoke("OpenInit", 0.1f);
		pageNum = 1;

		// Page arrows appear only when there are more than ITEM_MAX presents, e.g. 11 presents
		// make 2 pages and show them, while 10 hide them.
		transform.Find("Parent/Left").gameObject.SetActive( Share.get().param.presentCnt > ITEM_MAX );
		transform.Find("Parent/Right").gameObject.SetActive( Share.get().param.presentCnt > ITEM_MAX );

		// Uses the present data already held in Share.get().param, with no new request.
		ChangePresent();

	}

	//開いた直後の処理（２重タップ対策）
	void Opend()
	{
		DpUtility.SetColliderInChildren(gameObject, true);
		transform.Find("Collider").gameObject.SetActive(false);
		selectId = -1;
	}
	void OpenInit()
	{
		Init(true, 0f, true);
	}

	/// <summary>
	/// ポップアップを閉じる
	/// </summary>
	public void Close()
	{
		//ホーム通信フラグ
		if(homeRefresh)
		{
			// Instead of animating at once, starts the home request; UpdateConnect plays the close
			// animation once the challenge reply arrives.
			responseState = CONNECT_RESPONSE.HOME;
			GameUtility.SendHome(gameObject, "UpdateConnect", "ConnectUpdateNg");
			Share.get().sceneManager.ConnectScreen(gameObject);
		}
		else
		{
			transform.Find("Collider").gameObject.SetActive(true);
			AnimationState state = transform.Find("Parent").GetComponent<Animation>()["DialogMove1"];
			state.time	= state.length;
			state.speed	= -1f;
			transform.Find("Parent").GetComponent<Animation>().Play();
			Invoke("Closed", state.length);
		}
	}

	private void Closed()
	{
		// Done before the caller is notified and before the list is cleared and the popup hidden.
		GameObject.Find ("Controller").GetComponent<MenuController> ().webviewFlg = true;
		if(delegateObj != null && methodName != string.Empty)
		{
			delegateObj.SendMessage(methodName);
		}
		ListClear();
		gameObject.SetActive(false);
		MenuController.PopUpBlind(false, false);
	}

	/// <summary>
	/// Reply handler for two requests in turn: the HOME reply is applied and the challenge request
	/// is sent with this same handler, and the CHALLENGE reply closes the popup and drops the
	/// connect screen.
	/// </summary>
	void UpdateConnect()
	{
		//レスポンスが返ってきた裏で再接続
		switch( responseState )
		{
			case CONNECT_RESPONSE.HOME:
				Connect.ConnectHone();
				responseState = CONNECT_RESPONSE.CHALLENGE;
				GameUtility.SendChallenge(gameObject, "UpdateConnect", "ConnectUpdateNg");
				break;
			case CONNECT_RESPONSE.CHALLENGE:
				Connect.ConnectChallenge();
				AnimationState state = transform.Find("Parent").GetComponent<Animation>()["DialogMove1"];
				state.time	= state.length;
				state.speed	= -1f;
				transform.Find("Parent").GetComponent<Animation>().Play();
				Invoke("Closed", state.length);

				transform.Find("Collider").gameObject.SetActive(true);
				Share.get().sceneManager.ConnectScreenFinish();

				// Only the gacha top page needs its connection restarted after the refresh.
				string page = GameObject.Find("Controller").GetComponent<MenuController>().GetNowMenuPage();
				switch( page )
				{
				case "gacha_top":
					GameObject.Find("Controller").GetComponent<MenuGacha>().GachaStartConnect();
					break;
				}

				//	ヘッダー更新
				GameObject.Find("Controller").GetComponent<MenuController>().UpdateHeader();
				break;
		}
	}

	/// <summary>
	/// ボタン機能
	/// </summary>
	public void OnButton(){
		// Every button under the popup lands here, so the clicked button's object name picks the
		// action.
		switch(UIButton.current.name)
		{
			case "ButtonClose":
				Share.get().sound.PlaySound( 0, (int)SoundID.E_SE.E_SE_BACK, 0f );
				Close();

			break;
			case "ButtonAllReceive":
				// Bulk receive does nothing when the shown page has no gifts.
				if(Share.get().param.GiftList.Count <= 0)
				{
					return;
				}
				dialogKind = 0;
				// The confirm text speaks of the shown page, and the request in
				// OnButtonPresentDialog sends pageNum to match.
				DialogOpen("presentbox_pop00", "OnButtonPresentDialog", "表示中のページのアイテムを\nまとめて受け取りますか？");
				selectId = -1;
				Share.get().sound.PlaySound( 0, (int)SoundID.E_SE.E_SE_DECIDE, 0f );
			break;
			case "ButtonReceive":
				dialogKind = 2;
				// SetObjData names each row objName plus the gift id, and the id is read back as
				// the part after the first underscore, e.g. a row named "row_42" gives 42, so
				// objName must hold a single underscore, at its end.
				selectId = int.Parse( UIButton.current.transform.parent.name.Split('_')[1] );
				recvItemName = UIButton.current.transform.parent.Find("name").GetComponent<UILabel>().text;
				DialogOpen("presentbox_pop00", "OnButtonGetItemDialog", recvItemName + "を受け取りますか？");
				Share.get().sound.PlaySound( 0, (int)SoundID.E_SE.E_SE_DECIDE, 0f );
				break;
			case "ButtonLog":
				flg = false;
				ChangeDialog(false);
				Share.get().sound.PlaySound( 0, (int)SoundID.E_SE.E_SE_DECIDE, 0f );
				break;
			case "ButtonList":
				flg = true;
				ChangeDialog(true);
				Share.get().sound.PlaySound( 0, (int)SoundID.E_SE.E_SE_DECIDE, 0f );
				break;
		//ページ
			case "Left":
				// Wraps from page 1 to the last page; with no presents GetMaxPage is 0 and nothing
				// is sent.
				if(pageNum == 1)
				{
					if(GetMaxPage() == 0) return;
					pageNum = GetMaxPage();
				}
				else
				{
					pageNum--;
				}
				Share.get().sceneManager.ConnectScreen(null);
				
				// The reply handler refreshes the shown page; both directions size pages from
				// presentCnt, whichever mode is shown.
				if(flg)	GameUtility.SendPresentList(gameObject, "ConnectListUpdate", "Error", pageNum);
				else	GameUtility.SendOldPresentList(gameObject, "ConnectLogUpdate", "Error", pageNum);
				Share.get().sound.PlaySound( 0, (int)SoundID.E_SE.E_SE_DECIDE, 0f );
				
				break;
			
			case "Right":
				// Wraps from the last page to 1, e.g. with 25 presents there are 3 pages and Right
				// on page 3 asks for page 1.
				if(GetMaxPage() == 0) return;
				if(pageNum < GetMaxPage())
				{
					pageNum++;
				}
				else
				{
					pageNum = 1;
				}
				Share.get().sceneManager.ConnectScreen(null);
				
				if(flg)	GameUtility.SendPresentList(gameObject, "ConnectListUpdate", "Error", pageNum);
				else	GameUtility.SendOldPresentList(gameObject, "ConnectLogUpdate", "Error", pageNum);
				Share.get().sound.PlaySound( 0, (int)SoundID.E_SE.E_SE_DECIDE, 0f );
				break;
			
			case "page":
				PageMove(page + 10);
				transform.Find("Parent/page/page").GetComponent<UILabel>().text = (page + 1).ToString("0");

				//	サウンド再生
				Share.get().sound.PlaySound( 0, (int)SoundID.E_SE.E_SE_DECIDE, 0f );
				break;
			
		}
	}

	void OnButtonPresentDialog()
	{
		switch(UIButton.current.name)
		{
			case "YES":
				Share.get().sceneManager.ConnectScreen(null);
				// Stops a second tap from sending again; NowDialogClose turns the dialog's
				// colliders back on.
				UIButton.current.GetComponent<BoxCollider>().enabled = false;
				GameUtility.SendGetPresentItemAll(gameObject, "ConnectPresentAllOk", "ConnectPresent_NG", pageNum);
				Share.get().sound.PlaySound( 0, (int)SoundID.E_SE.E_SE_DECIDE_SUB, 0f );
				break;
			case "NO":
				NowDialogClose();
				Share.get().sound.PlaySound( 0, (int)SoundID.E_SE.E_SE_BACK, 0f );
				break;
		}
	}
	void OnButtonGetItemDialog()
	{
		switch(UIButton.current.name)
		{
			case "YES":
				Share.get().sceneManager.ConnectScreen(null);
				Share.get().sound.PlaySound( 0, (int)SoundID.E_SE.E_SE_DECIDE_SUB, 0f );
				// Same guard as bulk receive; the request below carries selectId, so it must still
				// hold the chosen row's id.
				UIButton.current.GetComponent<BoxCollider>().enabled = false;
				GameUtility.SendGetPresentItem(gameObject, "ConnectPresentOk", "ConnectPresent_NG", selectId);
				break;
			case "NO":
				NowDialogClose();
				Share.get().sound.PlaySound( 0, (int)SoundID.E_SE.E_SE_BACK, 0f );
				break;
		}
	}
	void OnButtonGetComplete()
	{
		switch(UIButton.current.name)
		{
			case "OK":
				NowDialogClose();
				Share.get().sound.PlaySound( 0, (int)SoundID.E_SE.E_SE_DECIDE, 0f );
				break;
		}
	}

	void ConnectPresent_NG()
	{
		string text = string.Empty;
		ERROR error;
		// Looks the last response code up in the error table and shows its message with the code,
		// or a generic text with the code when no entry exists.
		error = Share.get().dataTableManager.GetError(NetUtility.code);
		if(error != null)
		{
			text = "CODE:" + NetUtility.code + "\n" + error.error_message;
		}
		else
		{
			text = string.Format("通信エラーです。\n\n(code:{0})", NetUtility.code);
		}
		NowDialogClose();
		// Closing the error dialog calls Refresh, which refetches page 1 of the present list.
		Share.get().dlg.Open(text, this, "Refresh");
		Blind.Barrier(false);
	}

	void Refresh()
	{
		ChangeDialog(true);
	}

	/// <summary>
	/// Dialogs are shared objects under PopUpParent, so every button's handlers are cleared and
	/// replaced with one delegate to the named method of this object; each use sets its own
	/// callback.
	/// </summary>
	void DialogOpen(string dialogName, string delegateMethod, string text = "")
	{
		nowDialog = GameObject.Find("PopUpParent").transform.Find(dialogName);
		nowDialog.gameObject.SetActive(true);
		EventDelegate del = new EventDelegate(this, delegateMethod);
			//	ボタンイベントを追加
			foreach(UIButton btn in nowDialog.GetComponentsInChildren<UIButton>())
			{
				btn.onClick.Clear();
				btn.onClick.Add(del);
			}
			// An empty text keeps whatever the label already shows.
			if(text != string.Empty)
			{
				nowDialog.Find("Parent/text").GetComponent<UILabel>().text = text;
			}

		//------------------------------------
		//ポップアップなめらか共通化利用時
		//------------------------------------
		AnimationState state = nowDialog.GetComponentInChildren<Animation>()["DialogMove2"];

		state.time	= 0f;
		state.speed	= 1f;
		
		nowDialog.GetComponentInChildren<Animation>().Play();

		// Drawn 20 above its parent panel so it sits over the popup.
		nowDialog.GetComponent<UIPanel>().depth = nowDialog.parent.GetComponent<UIPanel>().depth + 20;
		// ButtonGuard blocks taps until DialogOpend runs as the open animation ends.
		nowDialog.Find("ButtonGuard").gameObject.SetActive(true);

		Invoke("DialogOpend", state.length);
	}

	//開いた直後の処理（２重タップ対策））
	void DialogOpend()
	{
		nowDialog.Find("ButtonGuard").gameObject.SetActive(false);
	}

	/// <summary>
	/// Plays the open clip backward, re-enables colliders the YES and OK handlers turned off, and
	/// guards taps until NowDialogClosed hides the dialog.
	/// </summary>
	void NowDialogClose()
	{
		closeDialog = nowDialog;
		AnimationState state = closeDialog.GetComponentInChildren<Animation>()["DialogMove2"];

		state.time	= state.length;
		state.speed	= -1f;

		closeDialog.GetComponentInChildren<Animation>().Play();
		
		Invoke("NowDialogClosed", state.length);
		DpUtility.SetColliderInChildren(closeDialog.gameObject, true);
		closeDialog.Find("ButtonGuard").gameObject.SetActive(true);
	}
	void NowDialogClosed()
	{
		closeDialog.gameObject.SetActive(false);
	}

	public void DialogClose(string dialogName)
	{
		closeDialog = GameObject.Find("PopUpParent").transform.Find(dialogName);
		NowDialogClose();
	}

	/// <summary>
	/// Always asks for page 1; the reply runs ChangePresent or ChangeLog.
	/// </summary>
	void ChangeDialog(bool present)
	{
		if(present)
		{
			Share.get().sceneManager.ConnectScreen(null);
			GameUtility.SendPresentList(gameObject, "ChangePresent", "Error", 1);
		}
		else
		{
			Share.get().sceneManager.ConnectScreen(null);
			GameUtility.SendOldPresentList(gameObject, "ChangeLog", "Error", 1);
		}
	}

	void ChangePresent()
	{
		Share.get().sceneManager.ConnectScreenFinish();
		// Applies the received present data before the labels below read Share.get().param.
		Connect.ConnectPresentBox(Connect.PRESENT.GET, false);
		transform.Find("Parent/ListItem").gameObject.SetActive(true);
		transform.Find("Parent/LogItem").gameObject.SetActive(false);
		UILabel uilabel = transform.Find("Parent/ListItem/comment/PresentCount/present_num").GetComponent<UILabel>();
		uilabel.text = Share.get().param.presentCnt.ToString();

		uilabel = transform.Find("Parent/page/page").GetComponent<UILabel>();
		// The base page index counts from 0, so it is shown plus 1, e.g. index 0 shows "1"; an
		// empty list shows the raw index.
		if( Share.get().param.GiftList.Count == 0 )
			uilabel.text = (Getpage()).ToString();
		else
			uilabel.text = (Getpage() + 1).ToString();

uilabel = transform.Find("Parent/page/pageMax").GetComponent<UILabel>();
uilabel.text = GetMaxPage().ToString();

		if(Share.get().param.GiftList.Count > 0)
			transform.Find("Parent/ListItem/NoItem").gameObject.SetActive(false);
		else
			transform.Find("Parent/ListItem/NoItem").gameObject.SetActive(true);
		//ページ表示

		transform.Find("Parent/Left").gameObject.SetActive( Share.get().param.presentCnt > ITEM_MAX );
		transform.Find("Parent/Right").gameObject.SetActive( Share.get().param.presentCnt > ITEM_MAX );
		// Reset because the request behind this call asked for page 1.
		pageNum = 1;
		Init(true, 0f, true);
		// Tells the player how many expired presents were removed, if any.
		DeletePresentDialog();
	}
	void ChangeLog()
	{
		Share.get().sceneManager.ConnectScreenFinish();
		Connect.ConnectPresentBox(Connect.PRESENT.LOG, false);
		transform.Find("Parent/ListItem").gameObject.SetActive(false);
		transform.Find("Parent/LogItem").gameObject.SetActive(true);
		UILabel uilabel = transform.Find("Parent/LogItem/comment/PresentCount/present_num").GetComponent<UILabel>();
		uilabel.text = Share.get().param.presentCnt.ToString();

		uilabel = transform.Find("Parent/page/page").GetComponent<UILabel>();
		if( Share.get().param.GiftLogList.Count == 0 )
			uilabel.text = (Getpage()).ToString();
		else
			uilabel.text = (Getpage() + 1).ToString();

uilabel = transform.Find("Parent/page/pageMax").GetComponent<UILabel>();
uilabel.text = GetMaxPage().ToString();

		if(Share.get().param.GiftLogList.Count > 0)
			transform.Find("Parent/LogItem/NoItemLog").gameObject.SetActive(false);
		else
			transform.Find("Parent/LogItem/NoItemLog").gameObject.SetActive(true);
		//ページ表示

		transform.Find("Parent/Left").gameObject.SetActive( Share.get().param.presentCnt > ITEM_MAX );
		transform.Find("Parent/Right").gameObject.SetActive( Share.get().param.presentCnt > ITEM_MAX );
		pageNum = 1;
		Init(true, 0f, true);
	}

	/// <summary>
	/// Returns the base class's page field.
	/// </summary>
	public int Getpage()
	{
		int count = page;
		return count;
	}

	//Bottunの表示変更
	protected override void SetObjData(Transform obj, int dataNum)
	{
		// dataNum indexes dataList, which ListDataUpdate filled with giftData copies.
		Param.giftData pg = (Param.giftData)dataList[dataNum];
		string name = Share.get().dataTableManager.GetItemCategoryMaster(pg.kind).name;
		string gross = Share.get().dataTableManager.GetItemCategoryMaster(pg.kind).gross;

		int imageID;

		// The category's table picks the icon source: charge items always use image 1 ("item00001"
		// via D5 padding), shop items use the image of item param1, and cards and characters use
		// param1 as their id; any other table leaves the icon unchanged. Present rows add "まで"
		// after the date and log rows show it as is.
		switch( Share.get().dataTableManager.GetItemCategoryMaster(pg.kind).table_name )
		{
			//コイン
		case "item_charge_master":
			GameUtility.SetItemTexture(string.Format("item{0:D5}", 1), obj.Find("Item").GetComponent<UITexture>());
			break;
			//商品
		case "item_master":
			imageID = Share.get().dataTableManager.GetItemMaster(pg.param1).image;
			GameUtility.SetItemTexture(string.Format("item{0:D5}", imageID), obj.Find("Item").GetComponent<UITexture>());
			break;
			//カード
		case "card_master":
			GameUtility.SetCardTextureIcon(pg.param1, obj.Find("Item").GetComponent<UITexture>());
			break;
			//アクター
		case "mycharacter_master":
			GameUtility.SetMycharIconTexture(pg.param1, obj.Find("Item").GetComponent<UITexture>());
			break;
		}

		//Presentページ
		if(flg)
		{
			//名前
			obj.Find("name").GetComponent<UILabel>().text = name + " " + pg.count + gross;
			//説明文
			obj.Find("comment").GetComponent<UILabel>().text = pg.text;
			//受け取り期限
			obj.Find("day").GetComponent<UILabel>().text = pg.day + "まで";
			//受け取りボタン表示
			obj.Find("ButtonReceive").gameObject.SetActive(true);
			//識別名
			obj.name = objName + pg.id;

		}//Logページ
		else
		{
			//名前
			obj.Find("name").GetComponent<UILabel>().text = name + " " + pg.count + gross;
			//説明文
			obj.Find("comment").GetComponent<UILabel>().text = pg.text;
			//受け取り期限
			obj.Find("day").GetComponent<UILabel>().text = pg.day;
			//受け取りボタン表示
			obj.Find("ButtonReceive").gameObject.SetActive(true);
			obj.Find("ButtonReceive").gameObject.SetActive(false);
			//識別名
			obj.name = objName + pg.id;
		}

	}

	/// <summary>
	/// Appends a copy of each entry of GiftList or GiftLogList to dataList, the list chosen by flg.
	/// </summary>
	protected override void ListDataUpdate()
	{
		if (flg) {
			
			for (int i = 0; i < Share.get().param.GiftList.Count; i++) {

				Param.giftData giftData = new Param.giftData (Share.get().param.GiftList [i]);

				dataList.Add (giftData);
			}
		} else {
			for (int i = 0; i < Share.get().param.GiftLogList.Count; i++) {
				
				Param.giftData giftLogData = new Param.giftData (Share.get().param.GiftLogList [i]);

				dataList.Add (giftLogData);
			}
		}
	}

	/// <summary>
	/// A row matches when its gift id equals the given id.
	/// </summary>
	protected override bool WorkDataDelete(object data, int id)
	{
		if(((Param.giftData)data).id == id)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Removes the first entry with the given id from the list chosen by flg; later duplicates
	/// stay.
	/// </summary>
	protected override void GlobalDataDelete(int id)
	{
		if (flg) {
			for(int i = 0; i < Share.get().param.GiftList.Count; i++)
			{
				if(Share.get().param.GiftList[i].id == id)
				{
					Share.get().param.GiftList.Remove(Share.get().param.GiftList[i]);
					break;
				}
			}
		} else {
			for(int i = 0; i < Share.get().param.GiftLogList.Count; i++)
			{
				if(Share.get().param.GiftLogList[i].id == id)
				{
					Share.get().param.GiftLogList.Remove(Share.get().param.GiftLogList[i]);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Orders gifts by id; the other comparers fall back to it on ties, so equal kinds or params
	/// still give a fixed order.
	/// </summary>
	public int CompareId( System.Object x, System.Object y)
	{
		Param.giftData a1 = x as Param.giftData;
		Param.giftData a2 = y as Param.giftData;

		if (a1.id < a2.id)
		{
			return -1;
		}
		else if (a1.id > a2.id)
		{
			return 1;
		}
		else
		{
			return 0;
		}
	}

	public int CompareKind( System.Object x, System.Object y)
	{
		Param.giftData a1 = x as Param.giftData;
		Param.giftData a2 = y as Param.giftData;

		if (a1.kind < a2.kind)
		{
			return -1;
		}
		else if (a1.kind > a2.kind)
		{
			return 1;
		}
		else
		{
			return CompareId( x, y );
		}
	}

	public int CompareParam1( System.Object x, System.Object y)
	{
		Param.giftData a1 = x as Param.giftData;
		Param.giftData a2 = y as Param.giftData;

		if (a1.param1 < a2.param1)
		{
			return -1;
		}
		else if (a1.param1 > a2.param1)
		{
			return 1;
		}
		else
		{
			return CompareId( x, y );
		}
	}

	public int CompareParam2( System.Object x, System.Object y)
	{
		Param.giftData a1 = x as Param.giftData;
		Param.giftData a2 = y as Param.giftData;

		if (a1.param2 < a2.param2)
		{
			return -1;
		}
		else if (a1.param2 > a2.param2)
		{
			return 1;
		}
		else
		{
			return CompareId( x, y );
		}
	}

	/// <summary>
	/// Replaces the confirm dialog with the result dialog, whose OK button runs
	/// ConnectPresentOkEnd.
	/// </summary>
	void ConnectPresentOk()
	{
		Share.get().sceneManager.ConnectScreenFinish();
		NowDialogClose();
		DialogOpen("presentbox_pop01", "ConnectPresentOkEnd", recvItemName + "を受け取りました。");
	}

	/// <summary>
	/// Counts the received cards from GiftList, which still holds the pre-receive data because the
	/// list is only refetched at the end of this method.
	/// </summary>
	void ConnectPresentOkEnd()
	{
		getCardnum = 0;

		homeRefresh = true;
		UIButton.current.GetComponent<BoxCollider>().enabled = false;
		Debug.Log("selectId:" + selectId);
		// Bulk receive totals every card gift in the list, while single receive counts only the
		// row whose id matches.
		if(selectId == -1)
		{
			for(int i = 0; i < Share.get().param.GiftList.Count; i++)
			{
				Debug.Log("<color=yellow>GiftList["+i+"] kind:" + Share.get().param.GiftList[i].kind + " count:" + Share.get().param.GiftList[i].count + "</color>");
				//cardだったら
				if(Share.get().param.GiftList[i].kind == ITEM_CATEGORY.CATEGORY_CARD)
				{
					getCardnum += Share.get().param.GiftList[i].count;
				}
			}
		}
		else
		{
			for(int i = 0; i < Share.get().param.GiftList.Count; i++)
			{
				Debug.Log("id:" + Share.get().param.GiftList[i].id + " == " + selectId);
				if(Share.get().param.GiftList[i].id == selectId)
				{
					Debug.Log("<color=yellow>GiftList["+i+"] kind:" + Share.get().param.GiftList[i].kind + " count:" + Share.get().param.GiftList[i].count + "</color>");
					//cardだったら
					if(Share.get().param.GiftList[i].kind == ITEM_CATEGORY.CATEGORY_CARD)
					{
						getCardnum += Share.get().param.GiftList[i].count;
					}
					break;
				}
			}
		}

		Share.get().sceneManager.ConnectScreen(null);

		//ページを戻す
		int pn = Share.get().param.GiftList.Count > 1 ? pageNum : pageNum - 1;
		GameUtility.SendPresentList(gameObject, "ConnectListUpdateGetAfter", "Error", pn);
	}

	/// <summary>
	/// Applies the bulk result first, since the text below reads recevCnt and butRecevCnt from it.
	/// </summary>
	void ConnectPresentAllOk()
	{
		Share.get().sceneManager.ConnectScreenFinish();
		NowDialogClose();
		Connect.ConnectPresentBulkReceive();

		string dialogText;
		// Adds the count that could not be received only when it is nonzero.
		if(Share.get().param.butRecevCnt == 0)
		{
			dialogText = string.Format("アイテムを{0}件\n受け取りました。", Share.get().param.recevCnt);
		}
		else
		{
			dialogText = string.Format("アイテムを{0}件\n受け取りました。\n{1}件のアイテムが\n受け取れませんでした。", Share.get().param.recevCnt, Share.get().param.butRecevCnt);
		}
		
		DialogOpen("presentbox_pop01", "ConnectPresentAllOkEnd", dialogText);
	}

	void ConnectPresentAllOkEnd()
	{
		getCardnum = 0;
		for(int i = 0; i < Share.get().param.GiftList.Count; i++)
		{
			//cardだったら
			if(Share.get().param.GiftList[i].kind == ITEM_CATEGORY.CATEGORY_CARD)
			{
				getCardnum += Share.get().param.GiftList[i].count;
			}
		}

		homeRefresh = true;
		UIButton.current.GetComponent<BoxCollider>().enabled = false;
		//ページを戻す
		int pagecnt = Share.get().param.presentCnt - Share.get().param.recevCnt + Share.get().param.butRecevCnt;
		int pageMax = pagecnt / ITEM_MAX;
		int pageMod = pagecnt % ITEM_MAX;
		if(pageMax < pageNum && pageMod == 0)
		{
			pageNum--;
		}

		GameUtility.SendPresentList(gameObject, "ConnectListUpdateGetAfter", "Error", pageNum);
	}

	void ConnectListUpdate()
	{
		ConnectListUpdate(false);
	}

	/// <summary>
	/// Applies the list reply, clamps pageNum to the last page and shows that page in both page
	/// labels when clamped.
	/// </summary>
	void ConnectListUpdate(bool getAfter)
	{
		Connect.ConnectPresentBox(Connect.PRESENT.GET, false);
		if(pageNum > GetMaxPage())
		{
			pageNum = GetMaxPage();
			transform.Find("Parent/page/page").GetComponent<UILabel>().text = pageNum.ToString();
			transform.Find("Parent/page/pageMax").GetComponent<UILabel>().text = pageNum.ToString();
		}
		else
		{
			transform.Find("Parent/page/page").GetComponent<UILabel>().text = pageNum.ToString();
		}
		UILabel uilabel = transform.Find("Parent/ListItem/comment/PresentCount/present_num").GetComponent<UILabel>();
		uilabel.text = Share.get().param.presentCnt.ToString();
		Init(true, 0f, true);
		// After a receive the connect screen stays up, since the chain goes on to the picture-book
		// request.
		if(!getAfter)
		{
			Share.get().sceneManager.ConnectScreenFinish();
		}
		DeletePresentDialog();

		transform.Find("Parent/Left").gameObject.SetActive( Share.get().param.presentCnt > ITEM_MAX );
		transform.Find("Parent/Right").gameObject.SetActive( Share.get().param.presentCnt > ITEM_MAX );
		// The empty notice follows presentCnt from the new reply.
		transform.Find("Parent/ListItem/NoItem").gameObject.SetActive( Share.get().param.presentCnt == 0 );
	}

	//受け取り後
	void ConnectListUpdateGetAfter()
	{
		ConnectListUpdate(true);
		int pageMax = Share.get().param.presentCnt / ITEM_MAX;
		int pageMod = Share.get().param.presentCnt % ITEM_MAX;
		if(pageMax < pageNum && pageMod == 0)
		{
			transform.Find("Parent/page/pageMax").GetComponent<UILabel>().text = pageNum.ToString();
		}
		else
		{
			transform.Find("Parent/page/pageMax").GetComponent<UILabel>().text = GetMaxPage().ToString();
		}

		GameUtility.SendPictureBooks(gameObject, "picBookCompletePresent", "Error");
	}

	/// <summary>
	/// Applies the picture-book reply and reports gained cards and the change in the collected
	/// count to the mission controller.
	/// </summary>
	void picBookCompletePresent()
	{
		//コンプリート、ミッション完了フラグ
		Connect.ConnectPicBook();

		//図鑑のチェック
		int beforePic = Share.get().param.picBookNumPre;
		int afterPic = Share.get().param.picBookNum;

		if(getCardnum > 0)
			Share.get().missionController.missionCheckCardGet(getCardnum);

		if(beforePic != afterPic)
			Share.get().missionController.missionCheckCardCollect(afterPic - beforePic);

		// When the mission controller wants a send, the result dialog closes in
		// missionUpdateCompletePresent; otherwise it closes here.
		if(Share.get().missionController.SendFlag)
		{
			Share.get().missionController.SendFlag = false;
			//全部更新
			GameUtility.SendMissionUpdate(gameObject, "missionUpdateCompletePresent", "Error", 0x8000);
		}
		else
		{
			Share.get().sceneManager.ConnectScreenFinish();
			NowDialogClose();
		}
		Share.get().sound.PlaySound( 0, (int)SoundID.E_SE.E_SE_GET_ITEM, 0f );
	}

	/// <summary>
	/// Last step of the receive chain when missions were sent.
	/// </summary>
	void missionUpdateCompletePresent()
	{
		//今回クリア、投稿したミッションの前回の進捗を更新
		GameUtility.clearMissionPreReset();
		//ミッションクリアフラグ更新
		Share.get().missionController.ClearPopupFlag = true;

		Share.get().sceneManager.ConnectScreenFinish();
		NowDialogClose();
	}

	/// <summary>
	/// Reply to log paging; unlike the present path it does not clamp pageNum or change the arrows.
	/// </summary>
	void ConnectLogUpdate()
	{
		Connect.ConnectPresentBox(Connect.PRESENT.LOG, false);
		transform.Find("Parent/page/page").GetComponent<UILabel>().text = pageNum.ToString();
		Init(true, 0f, true);
		Share.get().sceneManager.ConnectScreenFinish();
	}

	void ConnectUpdateNg()
	{
	}

	void ConnectPresentNg()
	{
	}

	/// <summary>
	/// Shows the count of presents deleted for expiry, whose OK button simply closes the dialog.
	/// </summary>
	void DeletePresentDialog()
	{
		if(Share.get().save.presentDeleteCnt > 0)
		{
			DialogOpen("presentbox_pop01", "NowDialogClose", string.Format("使用期限の過ぎたプレゼントを\n{0}件削除しました。", Share.get().save.presentDeleteCnt));
			// Zeroed and saved so the same count is shown only once.
			Share.get().save.presentDeleteCnt = 0;
			Share.get().file.Save();
		}
	}

	/// <summary>
	/// Rounds presentCnt up to whole pages, e.g. 25 presents give 2 full pages plus a remainder of
	/// 5, so 3; 20 give 2, and 0 give 0.
	/// </summary>
	int GetMaxPage()
	{
		int pageMax = Share.get().param.presentCnt / ITEM_MAX;
		int pageMod = Share.get().param.presentCnt % ITEM_MAX;
		if(pageMod > 0)	pageMax++;
		
		return pageMax;
	}
}
