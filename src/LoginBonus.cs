/*
 * Runs the daily bonus popups on the menu screen one after another. OpenLoginBonus picks the first
 * step: the login bonus grid if any entry is waiting to be shown, otherwise the AP dialog, the
 * notice page or the header menu close. Tapping the login grid opens a shared result dialog that
 * lists the granted items. Its button leads to the calendar grid, whose tap reuses the same result
 * dialog and then ends with the AP dialog or the notice page. issue_id carries the grant group
 * from whichever grid was drawn last to the result code that looks it up.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
public class LoginBonus : MonoBehaviour {

	MenuController menuControl;
	Transform popUpParent;
	List<int> itemList;
	/// <summary>
	/// Grant group id. LoginBonusPopUp or OnButton sets it, and both result methods read it to
	/// filter itemIssueTable.
	/// </summary>
	int issue_id;
	/// <summary>
	/// AP dialog created by OpenApDialog; OnButtonAp animates it out and destroys it.
	/// </summary>
	GameObject popupObj;

	// Use this for initialization
	void Start () {
		menuControl = gameObject.GetComponent<MenuController> ();

		//親取得
		popUpParent = GameObject.Find ("PopUpParent").transform;

		itemList = new List<int> ();
	}

	//ログインボーナス処理開始
	public void OpenLoginBonus(){
		//着てないか判定
		for (int i = 0; i < Share.get().param.loginBonusList.Count; i++) {
			// Only the first GET_VIEW entry matters here. The popup walks the whole list itself,
			// so returning keeps it from being opened twice.
			Param.LoginBonus loginbonus = Share.get().param.loginBonusList[i];
			if( loginbonus.isOpen == Param.LoginBonus.OPEN_STETUS.GET_VIEW ){
				LoginBonusPopUp();
				return;
			}
		}

		// When no login bonus is pending, the order is: unshown AP first, then the notice page
		// (the flag is cleared so it opens once), else on home_top the header menu is closed.
		if (Share.get ().param.userData.dayGetFPoint != 0) {
			MenuController.PopUpBlind (true, false);
			gameObject.GetComponent<WebViewController> ().CloseWebView ();
			OpenApDialog ();
		} else if (Share.get ().param.userData.notice) {
			Share.get ().param.userData.notice = false;
			gameObject.GetComponent<MenuController> ().OpenWebCall ("help,"+Share.get().save.GetDommein()+"home/notice/main");

		} else {
			if (Share.get ().param.MenuTop == "home_top") {
				gameObject.GetComponent<MenuController> ().webviewFlg = true;
				gameObject.GetComponent<MenuController> ().HeaderMenuClose ();
			}
		}
	}

	//ログインボーナスのポップアップ
	void LoginBonusPopUp(){
		//ポップアップ出す
		DpUtility.Clone(Resources.Load("Prefab/LoginBonus") as GameObject, popUpParent.transform, true);
		
		MenuController.PopUpBlind(true, false);
		gameObject.GetComponent<WebViewController> ().CloseWebView ();

		// Looked up after the clone above, because the grid lives inside the new LoginBonus
		// instance.
		Transform transform = popUpParent.Find ("LoginBonus/parent");
		//各ボーナスの描画処理
		for (int i = 0; i < Share.get().param.loginBonusList.Count; i++) {
			Param.LoginBonus loginbonus = Share.get().param.loginBonusList[i];
			// The texture slot is chosen by list position (i+1), while the switch below addresses
			// the slot by the entry's day field. The two line up only when the list is ordered by
			// day starting at 1.
			GameUtility.SetItemTexture(loginbonus.itemId, transform.Find("LoginBonusday" + (i+1) +"/Item").GetComponent<UITexture>());
			
			// DISABLE hides the slot's LoginBonus overlay, GET_VIEW animates the slot and records
			// its id, GET only collects the item, and ENABLE is left as drawn. With several
			// GET_VIEW entries, the last one's id wins.
			switch( loginbonus.isOpen ){
			case Param.LoginBonus.OPEN_STETUS.DISABLE:
				transform.Find("LoginBonusday" + loginbonus.day + "/LoginBonus").gameObject.SetActive(false);
				break;
			case Param.LoginBonus.OPEN_STETUS.GET_VIEW:
				DpUtility.AnimationPlay(transform.Find("LoginBonusday" + loginbonus.day).animation, "LoginBonus", false, 1.0f);
				itemList.Add(loginbonus.itemId);
				issue_id = loginbonus.id;
				break;
			case Param.LoginBonus.OPEN_STETUS.GET:
				itemList.Add(loginbonus.itemId);
				break;
			case Param.LoginBonus.OPEN_STETUS.ENABLE:
				break;
			}
		}

		// Polls LoginBonusResult every 0.016 s after a 2 s delay, so taps in the first two seconds
		// are ignored. The poller cancels itself on the first tap.
		InvokeRepeating("LoginBonusResult",2.0f,0.016f);

		//ミッション処理上でポップアップ出したフラグ立てる
		Share.get ().missionController.ClearPopupFlag = true;
	}

	/// <summary>
	/// On the first mouse-button-down, slides the login grid out and destroys it once DialogMove2
	/// has played. It then fills the LoginBonus_ResultItem dialog with the active grants of
	/// issue_id and wires the dialog's buttons to OnButton.
	/// </summary>
	void LoginBonusResult(){
		//1回タッチされるまで待つ
		if( Input.GetMouseButtonDown(0) == true ){
			Transform transform = popUpParent.Find ("LoginBonus");
			//終わったら消す
			DpUtility.AnimationPlay(transform.Find("parent").animation, "DialogMove2", true, 1.0f);
			StartCoroutine(menuControl.DestroyObject(transform.gameObject, transform.Find("parent").animation["DialogMove2"].length));

			transform = popUpParent.Find("LoginBonus_ResultItem");
			transform.gameObject.SetActive(true);
			transform.Find("parent/title").GetComponent<UILabel>().text = "本日のログインボーナス";
			DpUtility.AnimationPlay(transform.Find("parent").animation, "DialogMove2", false, 1.0f);
			DpUtility.SetColliderInChildren(popUpParent.Find("LoginBonus_ResultItem/parent").gameObject, true);
			UIButton[] buttons = transform.GetComponentsInChildren<UIButton>();
			foreach (UIButton button in buttons) {
				EventDelegate.Add(button.onClick, OnButton);
			}
			
			// Gathers the ids of active ITEM_ISSUE rows in this grant group, in table order. An
			// empty list hides every item slot below.
			List<int> itemids = new List<int>();
			//付与の内容取得
			foreach(ITEM_ISSUE item in Share.get().dataTableManager.itemIssueTable){
				if( item.issue_id ==issue_id && item.active_flag ==1){
					itemids.Add(item.id);
				}
			}
			
			//表示切替
			int i =0;
			// Visits every descendant whose name contains Item, in hierarchy order. The first
			// itemids.Count of them are filled and the rest hidden; for example, 2 grants over 4
			// slots shows slots 1-2 and hides 3-4.
			foreach( Transform child in transform.Find("parent").GetComponentsInChildren<Transform>() ){
				if( child.name.IndexOf("Item") >=0 ){
					if (i >= itemids.Count) {
						child.gameObject.SetActive(false);
					}else{
						ITEM_ISSUE item = Share.get().dataTableManager.GetItemIssue(itemids[i]);
						string table_name = Share.get().dataTableManager.GetItemCategoryMaster(item.category_id).table_name;
						string gross = Share.get().dataTableManager.GetItemCategoryMaster(item.category_id).gross;
						string getItemName = string.Empty;
						// table_name decides how the icon and name are resolved. Charge rows use
						// fixed texture 1 and the category name; item_master uses the item's image
						// with the category name; card and mycharacter rows use their own icon and
						// name. Any other table leaves the icon as it was and the name empty.
						switch(table_name){
						case "item_charge_master"://ライフ
							GameUtility.SetItemTexture(1, child.GetComponent<UITexture>());
							getItemName = Share.get().dataTableManager.GetItemCategoryMaster(item.category_id).name;
							break;
						case "item_master":
							GameUtility.SetItemTexture(Share.get().dataTableManager.GetItemMaster(item.target_id).image, child.GetComponent<UITexture>());
							getItemName = Share.get().dataTableManager.GetItemCategoryMaster(item.category_id).name;
							break;
						case "card_master":	
							GameUtility.SetCardTextureIcon(Share.get().dataTableManager.GetCardData(item.target_id).id,child.GetComponent<UITexture>());
							getItemName = Share.get().dataTableManager.GetCardData(item.target_id).name;
							break;
						case "mycharacter_master":
							GameUtility.SetMycharIconTexture(Share.get().dataTableManager.GetMychar(item.target_id).id,child.GetComponent<UITexture>());
							getItemName = Share.get().dataTableManager.GetMychar(item.target_id).name;
							break;
						}
						
						// The label reads name, a space, the count, then the category's gross
						// suffix; for example, name A, count 3 and gross x give "A 3x".
						child.Find("comment").GetComponent<UILabel>().text = getItemName + " "+ item.item_count + gross;
					}
					i++;
				}
			}
			
			// Stops the poller so the tap is handled only once.
			CancelInvoke("LoginBonusResult");
		}
	}
	/// <summary>
	/// Closes the AP dialog. It opens the notice page if one is pending; otherwise, on home_top, it
	/// closes the header menu, and it releases the blind. It then animates the dialog out, turns
	/// off its colliders so it can't be tapped again, and destroys it after the animation's length.
	/// </summary>
	public void OnButtonAp(){
		if (Share.get ().param.userData.notice) {
			Share.get ().param.userData.notice = false;
			gameObject.GetComponent<MenuController> ().OpenWebCall ("help,"+Share.get().save.GetDommein()+"home/notice/main");
		} else {
			if (Share.get ().param.MenuTop == "home_top") {
				gameObject.GetComponent<MenuController> ().webviewFlg = true;
				gameObject.GetComponent<MenuController> ().HeaderMenuClose ();
			}
			MenuController.PopUpBlind (false, true);
		}
		DpUtility.AnimationPlay (popupObj.animation, "DialogMove2", true, 1.0f);
		DpUtility.SetColliderInChildren (popupObj, false);
		Destroy (popupObj, popupObj.animation ["DialogMove2"].length);
	}
	/// <summary>
	/// Hides the result dialog (disabled, not destroyed, because the calendar step reuses it) and
	/// clears loginBonusList so the login grid is not shown again. It then opens and fills the
	/// calendar grid and starts its tap poller.
	/// </summary>
	void OnButton(){
		DpUtility.SetColliderInChildren (popUpParent.Find ("LoginBonus_ResultItem/parent").gameObject, false);
		DpUtility.AnimationPlay (popUpParent.Find ("LoginBonus_ResultItem/parent").animation, "DialogMove2", true, 1.0f);
		StartCoroutine(menuControl.DisableObject(popUpParent.Find("LoginBonus_ResultItem").gameObject, popUpParent.Find("LoginBonus_ResultItem/parent").animation["DialogMove2"].length));
		//ログインボーナス処理と、カレンダー処理のポップアップ用
		Share.get().param.loginBonusList.Clear ();

		DpUtility.Clone (Resources.Load ("Prefab/CalendarBonus") as GameObject, popUpParent.transform, true);

		Transform parentTransform = popUpParent.Find ("CalendarBonus/parent");
		DpUtility.AnimationPlay (parentTransform.animation, "DialogMove2", false, 1.0f);

		// Year*100+Month builds the key compared with each row's period; month 7 gives year*100+7.
		int nowDatekey = 0;
		//カレンダーボーナス判定
		//今が何月かのデータ格納する
		int nowDate = GameUtility.GetNowDateTime().Year * 100 + GameUtility.GetNowDateTime().Month;
		//検索しライン生成する
		for (int cn = 0; cn < Share.get().dataTableManager.calenderTabl.Length; cn++) {
			// nowDatekey becomes the first row of this month, and the fill below steps forward
			// from it, so a month's rows must be contiguous. If nothing matches, it stays 0; row
			// 0's period then differs from nowDate, so every slot is blanked.
			if( nowDate == Share.get().dataTableManager.calenderTabl[cn].period){
				nowDatekey = cn;
				break;
			}
		}

		int calenderTablCount = 0;
		// Fills Bonusday1 to Bonusday42. Slots before the first row's day_num stay blank, and from
		// there each slot takes the next row until the table ends or the period changes. For
		// example, day_num 3 blanks slots 1-2 and puts row nowDatekey in slot 3.
		for( int i =0; i < 42; i++){
			Transform targt = parentTransform.Find ("Bonusday" + (i+1));
			bool is_notbonus = false;
			if( ( i+1 ) < Share.get().dataTableManager.calenderTabl[nowDatekey].day_num ){
				is_notbonus = true;
			}else{
				int targetKey = nowDatekey + calenderTablCount;
				if( Share.get().dataTableManager.calenderTabl.Length <= targetKey ){
					is_notbonus = true;
				}else if( nowDate != Share.get().dataTableManager.calenderTabl[targetKey].period ){
					is_notbonus = true;
				}
			}
			//検索データが無い場合は終了
			if( is_notbonus ){
				targt.Find("flame").gameObject.SetActive(false);
				targt.Find("day").GetComponent<UILabel>().text = string.Empty;
				targt.Find("checkmark").gameObject.SetActive(false);
				targt.Find("Item").gameObject.SetActive(false);
			}else{
				BONUS_CALENDER calenderTable = Share.get().dataTableManager.calenderTabl[ nowDatekey + calenderTablCount ];
				// UILabel reads the bracketed hex prefix as a color tag, which tints holiday days.
				string color = calenderTable.holiday_flag == 1 ? "[FF8EAE]" : "[FFFFFF]";
				//表示切替
				targt.Find("flame").gameObject.SetActive(calenderTable.deco_flag == 1? true:false);
				targt.Find("Item").gameObject.SetActive(true);
				targt.Find("day").GetComponent<UILabel>().text = color + calenderTable.day.ToString();
				
				GameUtility.SetItemTexture(calenderTable.image_file, targt.Find("Item").GetComponent<UITexture>());
				// The check mark shows for days already in calenderList.
				targt.Find("checkmark").gameObject.SetActive( Share.get().param.calenderList.Contains( calenderTable.day ));
				//当日判定
				DateTime nowdate =  GameUtility.GetNowDateTime();
				// Today's row supplies issue_id for CalenderBonusResult. If no row matches today,
				// issue_id keeps the value left by the login bonus step.
				if( nowdate.Day == calenderTable.day ){
					issue_id = calenderTable.issue_id;
				}
				// Advances only on filled slots, so blank leading slots don't use up rows.
				calenderTablCount ++;
			}
		}
		parentTransform.Find("month/month_num").GetComponent<UILabel>().text = GameUtility.GetNowDateTime().Month + "月";
		// The same 2 s delayed tap poller as the login grid.
		InvokeRepeating("CalenderBonusResult", 2.0f, 0.016f);
	}
	/// <summary>
	/// Handles the tap the same way as LoginBonusResult, but for the calendar grid. It titles the
	/// result dialog for the calendar and uses the issue_id chosen in OnButton.
	/// </summary>
	void CalenderBonusResult(){
		//1回タッチされるまで待つ
		if( Input.GetMouseButtonDown(0) == true ){
			Transform transform = popUpParent.Find ("CalendarBonus");
			//終わったら消す
			DpUtility.AnimationPlay(transform.Find("parent").animation, "DialogMove2", true, 1.0f);
			StartCoroutine(menuControl.DestroyObject (transform.gameObject, transform.Find ("parent").animation ["DialogMove2"].length));
			
			transform = popUpParent.Find("LoginBonus_ResultItem");
			transform.gameObject.SetActive(true);
			transform.Find("parent/title").GetComponent<UILabel>().text = "本日のカレンダーボーナス";
			DpUtility.AnimationPlay(transform.Find("parent").animation, "DialogMove2", false, 1.0f);
			DpUtility.SetColliderInChildren(popUpParent.Find("LoginBonus_ResultItem/parent").gameObject, true);
			UIButton[] buttons = transform.GetComponentsInChildren<UIButton>();
			foreach (UIButton button in buttons) {
				// Clears the OnButton handler added in LoginBonusResult, so the reused buttons run
				// only OnButtonEnd.
				button.onClick.Clear();
				EventDelegate.Add(button.onClick, OnButtonEnd);
			}
			
			List<int> itemids = new List<int>();
			//付与の内容取得
			foreach(ITEM_ISSUE item in Share.get().dataTableManager.itemIssueTable){
				if( item.issue_id ==issue_id && item.active_flag ==1){
					itemids.Add(item.id);
				}
			}
			
			//表示切替
			int i =0;
			// GetComponentsInChildren skips inactive children. Slots hidden during the login
			// result therefore stay hidden here, and filling starts at the first slot that is
			// still active.
			foreach( Transform child in transform.Find("parent").GetComponentsInChildren<Transform>() ){
				if( child.name.IndexOf("Item") >=0 ){
					if (i >= itemids.Count) {
						child.gameObject.SetActive(false);
					}else{
						ITEM_ISSUE item = Share.get().dataTableManager.GetItemIssue(itemids[i]);
						string table_name = Share.get().dataTableManager.GetItemCategoryMaster(item.category_id).table_name;
						string gross = Share.get().dataTableManager.GetItemCategoryMaster(item.category_id).gross;
						string getItemName = string.Empty;
						switch(table_name){
						case "item_charge_master"://ライフ
							GameUtility.SetItemTexture(1, child.GetComponent<UITexture>());
							getItemName = Share.get().dataTableManager.GetItemCategoryMaster(item.category_id).name;
							break;
						case "item_master":
							GameUtility.SetItemTexture(Share.get().dataTableManager.GetItemMaster(item.target_id).image, child.GetComponent<UITexture>());
							getItemName = Share.get().dataTableManager.GetItemCategoryMaster(item.category_id).name;
							break;
						case "card_master":	
							GameUtility.SetCardTextureIcon(Share.get().dataTableManager.GetCardData(item.target_id).id,child.GetComponent<UITexture>());
							getItemName = Share.get().dataTableManager.GetCardData(item.target_id).name;
							break;
						case "mycharacter_master":
							GameUtility.SetMycharIconTexture(Share.get().dataTableManager.GetMychar(item.target_id).id,child.GetComponent<UITexture>());
							getItemName = Share.get().dataTableManager.GetMychar(item.target_id).name;
							break;
						}
						
						child.Find("comment").GetComponent<UILabel>().text = getItemName + " "+ item.item_count + gross;
					}
					i++;
				}
			}
			
			CancelInvoke("CalenderBonusResult");
		}
	}
	/// <summary>
	/// Hides the result dialog and moves on to the next popup. notice is set true first, so with no
	/// AP to show the notice page opens and the flag is cleared again. Otherwise the AP dialog
	/// opens and its button later handles the notice.
	/// </summary>
	void OnButtonEnd(){
		DpUtility.SetColliderInChildren (popUpParent.Find ("LoginBonus_ResultItem/parent").gameObject, false);
		DpUtility.AnimationPlay (popUpParent.Find ("LoginBonus_ResultItem/parent").animation, "DialogMove2", true, 1.0f);
		StartCoroutine(menuControl.DisableObject(popUpParent.Find("LoginBonus_ResultItem").gameObject, popUpParent.Find("LoginBonus_ResultItem/parent").animation["DialogMove2"].length));
		Share.get ().param.userData.notice = true;
		if (Share.get ().param.userData.dayGetFPoint != 0) {
			OpenApDialog ();
		} else if (Share.get ().param.userData.notice) {
			Share.get ().param.userData.notice = false;
			gameObject.GetComponent<MenuController>().OpenWebCall("help,"+Share.get().save.GetDommein()+"home/notice/main");
		} else {
			MenuController.PopUpBlind(false, true);
			if (Share.get ().param.MenuTop == "home_top") {
				gameObject.GetComponent<MenuController> ().webviewFlg = true;
				gameObject.GetComponent<MenuController> ().HeaderMenuClose ();
			}
		}
		Share.get ().sound.PlaySound (0, 26, 0);
	}

	void missionUpdateCompleteLogin(){
		GameUtility.clearMissionPreReset();
	}
	
	void missionUpdateLoginError(){

	}
	/// <summary>
	/// Shows dayGetFPoint and friendPoint with N0 grouping (1500 becomes 1,500), then zeroes
	/// dayGetFPoint so the dialog appears only once. Every button in the dialog runs OnButtonAp.
	/// </summary>
	public void OpenApDialog(){
		popupObj = DpUtility.Clone ((GameObject)Resources.Load ("Prefab/pop01"), popUpParent, true);
		popupObj.transform.Find ("pop/text").GetComponent<UILabel> ().text = string.Format ("クエスト助っ人で\nAP{0:N0}Pをゲット！\n\n現在　{1:N0}Pです。", Share.get().param.userData.dayGetFPoint, Share.get().param.userData.friendPoint);
		Share.get ().param.userData.dayGetFPoint = 0;

		UIButton[] buttons = popupObj.GetComponentsInChildren<UIButton>();
		foreach (UIButton button in buttons) {
			EventDelegate.Add(button.onClick, OnButtonAp);
		}
	}
}
