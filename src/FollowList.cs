/*
 * Drives a two-mode follow dialog on top of the ListController base: one mode pages through the
 * player's followed users, the other shows recommended users or ID-search results. Button clicks
 * all arrive in OnButton. That method starts network requests through GameUtility, naming success
 * and error callbacks in this class by string. The callbacks read NetUtility.jsonData into
 * myFollowerList or recommenFollowerList, recompute paging and re-initialise the list. The list
 * calls back into the SetObjData and ListDataUpdate overrides, which pick their source by
 * isFollowListView. PlayerDetailEnd applies follow and unfollow results from the user-detail page
 * to these lists and to the shared HelperList.
 */
using UnityEngine;
using System.Collections.Generic;
using static Param;

/// <summary>
/// インスタンス作成時
/// OnButton上の処理
/// のいづれかで手書きが必要になる
/// </summary>
public class FollowList : ListController {

	/// <summary>
	/// Users shown in search mode, filled from recommendation or ID-search responses; cleared
	/// before every new request so results do not pile up.
	/// </summary>
	private List<HelperData> recommenFollowerList ;
	/// <summary>
	/// Only the current page of followed users, at most ITEM_MAX entries as sent by the server; the
	/// total is kept separately in nowFollow.
	/// </summary>
	public List<HelperData> myFollowerList ;


	/// <summary>
	/// Paging state, 1-based; maxPage is derived from nowFollow in RefreshPageNum, and nowPage is
	/// the page last requested.
	/// </summary>
	private int maxPage;
	private int nowPage;
	/// <summary>
	/// Total follow count from the response's "user_count" field, used for the count label and page
	/// count, not the length of myFollowerList.
	/// </summary>
	private int nowFollow;
	private bool listClearFlg;

	/// <summary>
	/// Selects which list feeds the rows and which panel is visible; Closed resets it to true.
	/// </summary>
	private bool isFollowListView = true;
	
	/// <summary>
	/// Expects NetUtility.jsonData to already hold a follow-list response when opened in follow
	/// mode. Search-mode callers reach here with isFollowListView false, so the response parsing is
	/// skipped and only the panel is re-shown.
	/// </summary>
	public void Open(GameObject obj = null,string method = "" )
	{
        ITEM_MAX = 10;
		nowPage =1;
		this.gameObject.SetActive(true);
		// The collider blocks input while the open animation plays; Opend turns it off once the
		// animation has run its length.
		transform.Find("Collider").gameObject.SetActive(true);
		MenuController.PopUpBlind(true,false);

		transform.Find("Parent/FollowerObj").gameObject.SetActive(true);
		transform.Find("Parent/SearchObj").gameObject.SetActive(true);

		foreach (UIButton button in transform.GetComponentsInChildren<UIButton> ())
        {
            EventDelegate.Add(button.onClick, OnButton);

		}
	
		transform.Find("Parent/Scroll View/item").gameObject.SetActive(false);
		if(isFollowListView){
			// Rebuilds the page from "user_data"; if jsonData is null the list stays empty and the
			// count is not reset.
			myFollowerList.Clear();
			if(NetUtility.jsonData != null){
				JSONObject userData =  NetUtility.jsonData.GetField("user_data");
				nowFollow=0;
				NetUtility.jsonData.GetField(ref nowFollow , "user_count" , null);
				for(int i = 0 ; i < userData.list.Count ; i++){
					//データを作成して一覧に追加
					myFollowerList.Add(Connect.CreateFollowUser(userData.list[i] , true));
				}
			}
			// Sorted most recently played first, by CompareDay.
			myFollowerList.Sort(CompareDay);
			Share.get().sceneManager.ConnectScreenFinish();
		}
	
		ChangeDialog();
		transform.Find("Parent/Scroll View").GetComponent<UIScrollView>().ResetPosition();
		AnimationState nowA = transform.Find("Parent").GetComponent<Animation>()["DialogMove1"];
		
		// Rewinds the shared "DialogMove1" clip and plays it forward; Close plays the same clip
		// backward.
		nowA.time = 0;
		nowA.speed = 1;
		transform.Find("Parent").GetComponent<Animation>().Play();
		Invoke("Opend" , nowA.length);
		// Created on the first Open only, so results added by search or recommend callbacks are
		// kept.
		if(recommenFollowerList == null) recommenFollowerList = new List<HelperData>();
	}
	/// <summary>
	/// Named by string in Invoke, so the name must match.
	/// </summary>
	void Opend()
	{
		transform.Find("Collider").gameObject.SetActive(false);
	}
	/// <summary>
	/// Plays the open animation in reverse from its end, then hides the dialog in Closed. Unless
	/// only is true, it reopens the OtherPage screen on the Controller object.
	/// </summary>
	public void Close(bool only = false)
	{
		transform.Find("Collider").gameObject.SetActive(true);
		AnimationState nowA = transform.Find("Parent").GetComponent<Animation>()["DialogMove1"];

		nowA.time = nowA.length;
		nowA.speed = -1;
		transform.Find("Parent").GetComponent<Animation>().Play();
		Invoke("Closed" , nowA.length);
		if( only == false ){
			GameObject.Find( "Controller" ).GetComponent<OtherPage>().Open( );
		}
	}
	void Closed()
	{
		// The list is cleared only when closed from the follow view's Close button, which is where
		// listClearFlg is set.
		if(listClearFlg)
			ListClear();
		this.gameObject.SetActive(false);
		MenuController.PopUpBlind(false,false);
		isFollowListView = true;
	}

    /// <summary>
    /// Every button routes here by its GameObject name, including buttons of the sibling menu_pop01
    /// popup once IdFindButton has hooked them. List rows are handled after the switch.
    /// </summary>
    public void OnButton()
    {

		switch(UIButton.current.name)
		{
		case "ChangeSearch":
			// Switches to search mode and requests recommendations; ConnectSearchRecoment fills
			// the list when the response arrives.
			isFollowListView = false;

			recommenFollowerList.Clear();
			Share.get().sceneManager.ConnectScreen();
			GameUtility.SendFollowerView(gameObject , "ConnectSearchRecoment" , "SearchResultError");
			transform.Find("Parent/Scroll View").GetComponent<UIScrollView>().ResetPosition();
			Share.get().sound.PlaySound(SE.CATEGORY.COMMON ,(int) SE.COMMON.CLICK , 0);
			break;
		case "Close":
			if(isFollowListView)
			{
				listClearFlg = true;
				Close();
			}
			else
			{
				// In search mode, Close returns to the follow view by re-requesting the current
				// page. ConnectOtherPageFollow is given as both the success and error callback.
				isFollowListView = true;
				Share.get().sceneManager.ConnectScreen();
				GameUtility.SendFollowList(gameObject , "ConnectOtherPageFollow" , "ConnectOtherPageFollow" , nowPage);
				transform.Find("Parent/Scroll View").GetComponent<UIScrollView>().ResetPosition();
			}
			Share.get().sound.PlaySound(SE.CATEGORY.COMMON ,(int) SE.COMMON.CANCEL , 0);
			break;
		case "Right":
			// Wraps around: with maxPage 3, Right on page 3 goes to page 1, and Left on page 1
			// goes to page 3.
			nowPage = nowPage < maxPage ? nowPage + 1 : 1;
			Share.get().sceneManager.ConnectScreen();
			GameUtility.SendFollowList(gameObject , "ConnectOtherPageFollow" , "ConnectOtherPageFollow" , nowPage);
			Share.get().sound.PlaySound(SE.CATEGORY.COMMON ,(int) SE.COMMON.CLICK , 0);
			break;
		case "Left":
			nowPage = nowPage > 1 ? nowPage - 1 : maxPage;
			Share.get().sceneManager.ConnectScreen();
			GameUtility.SendFollowList(gameObject , "ConnectOtherPageFollow" , "ConnectOtherPageFollow" , nowPage);
			Share.get().sound.PlaySound(SE.CATEGORY.COMMON ,(int) SE.COMMON.CLICK , 0);
			break;
		case "RecomendUpdateButton":
			recommenFollowerList.Clear();
			Share.get().sceneManager.ConnectScreen();
			GameUtility.SendFollowerView(gameObject , "ConnectSearchRecoment" , "SearchResultError");
			
			Share.get().sound.PlaySound(SE.CATEGORY.COMMON ,(int) SE.COMMON.CLICK , 0);
			break;
		case "IdFindButton":
			// Opens the ID-search popup, shows the player's own ID and hooks its buttons to
			// OnButton so FindButton and ButtonClose land in this switch.
			GameObject obj = transform.parent.Find("menu_pop01").gameObject;
			obj.SetActive(true);
			DpUtility.AnimationPlay(obj.transform.Find("Parent").gameObject.animation , "DialogMove1" , false , 1);
			obj.transform.Find("Parent/myID/ID_num").GetComponent<UILabel>().text = Share.get().save.GetShowId();
			foreach (var button in obj.GetComponentsInChildren<UIButton> ()) {
					EventDelegate.Add( button.onClick , OnButton );
			}
			
			Share.get().sound.PlaySound(SE.CATEGORY.COMMON ,(int) SE.COMMON.CLICK , 0);
			break;
		case "FindButton":
			isFollowListView = false;
			recommenFollowerList.Clear();
			GameObject followPage = transform.parent.Find("menu_pop01").gameObject;
			Share.get().sceneManager.ConnectScreenFinish();
			// Searches for the text typed into the popup's entry label. Colliders on the popup and
			// on this dialog stay off until SearchResult turns them back on.
			GameUtility.SendFollowerSearch(gameObject , "SearchResult" , "SearchResultError" ,
			                               followPage.transform.Find("Parent/EntryForm/Label").GetComponent<UILabel>().text);
			DpUtility.SetColliderInChildren (transform.parent.Find("menu_pop01").gameObject , false);
			DpUtility.SetColliderInChildren (gameObject , false);
			Share.get().sound.PlaySound(SE.CATEGORY.COMMON ,(int) SE.COMMON.CLICK , 0);
			break;
		case "ButtonClose":
			GameObject closeMenu = transform.parent.Find("menu_pop01").gameObject;
			// Closes the popup with its animation, disables it after the clip length, and reopens
			// this dialog in search mode with an empty result list.
			DpUtility.AnimationPlay(closeMenu.transform.Find("Parent").gameObject.animation , "DialogMove1" , true , 1);
			Invoke("MenuPopupDisable" , closeMenu.transform.Find("Parent").gameObject.animation["DialogMove1"].length);
			isFollowListView = false;
			recommenFollowerList.Clear();
			Open();
			Share.get().sound.PlaySound(SE.CATEGORY.COMMON ,(int) SE.COMMON.CANCEL , 0);
			break;
		}
		// Row objects are named objName plus the user id in SetObjData. This matches any name
		// containing "item_" and parses the text after the first five characters, so "item_123"
		// requests details for user 123. A non-numeric remainder makes int.Parse throw.
		if(UIButton.current.name.IndexOf("item_") >= 0)
		{
			string baseName = "item_";
			int id = int.Parse(UIButton.current.name.Substring(baseName.Length));
			GameUtility.SendGetUserDetail(gameObject , "ConnectUserDetail"
			                              , "ConnectUserDetailError" , id);
			Share.get().sound.PlaySound(SE.CATEGORY.COMMON ,(int) SE.COMMON.CLICK , 0);
			Share.get().sceneManager.ConnectScreen();
		}
	}

	

	/// <summary>
	/// Success callback for the user-detail request. It opens the UserDitail page with the first
	/// deck of the fetched user and the current mode. It passes this object with the method names
	/// "ChengeUserDetail" and "PlayerDetailEnd" for the UserDitail page to call back.
	/// </summary>
	void ConnectUserDetail(){

		Share.get().sceneManager.ConnectScreenFinish();
		Connect.ConnectUserDetail(false);
		
		//invokeを使用しても良かったがUserDetail終了時に呼び出す関数を指定できないので今回の方法を採用する
		GameObject.Find("Controller").GetComponent<UserDitail>().OpenPage("menu_followlist" ,Share.get().param.userDetailData.user.deckData[0] , isFollowListView ,gameObject, "ChengeUserDetail");
		GameObject.Find("Controller").GetComponent<UserDitail>().SetEndDelagete(gameObject , "PlayerDetailEnd");
	}
	void ConnectUserDetailError(){
		
	}
	
	/// <summary>
	/// Called from UserDitail by name to hide this dialog and its blind while the detail page is
	/// shown.
	/// </summary>
	private void ChengeUserDetail()
	{
		this.gameObject.SetActive(false);
		MenuController.PopUpBlind(false,false);
	}
	
	/// <summary>
	/// Runs when the detail page ends and applies its followSteteus result. FOLLOW marks or adds
	/// the user in the shared HelperList and adds them to myFollowerList. FOLLOW_OUT clears the
	/// follow flag and removes the user from the shown list. Both refresh an open quest
	/// helper-select list.
	/// </summary>
	void PlayerDetailEnd(){

		switch(GameObject.Find("Controller").GetComponent<UserDitail>().followSteteus){
		case (int)PartyParam.HelperTabType.FOLLOW:

			bool isFlag = false;
			// Finds the user in the shared helper list; isFlag records whether they were already
			// there, so the entry from the recommend list is not added twice.
			for(int i = 0 ; i < Share.get().param.HelperList.Count ; i++){
				if(Share.get().param.HelperList[i].id == Share.get().param.userDetailData.userId){
					Share.get().param.HelperList[i].follow = true;
					isFlag = true;
					break;
				}
			}
			for(int i = 0 ; i < recommenFollowerList.Count ; i++)
            {
                //サムネの中にサーバーから帰ってきた中にデータがあったそのデータを入れる
				if(((HelperData)recommenFollowerList[i]).id == Share.get().param.userDetailData.userId)
                {
					if(!isFlag)
                    {
                        //助っ人に新たに作成したデータを入れる
						HelperData helper = (HelperData)recommenFollowerList[i];
						helper.follow = true;
						Share.get().param.HelperList.Add(helper);
						Share.get().param.HelperList.Sort(CompareDay);
					}
					myFollowerList.Add(recommenFollowerList[i]);
					break;
				}
			}

			// Removes the user from whichever list the current mode shows, so in search mode a
			// newly followed user leaves the recommendations.
			GlobalDataDelete(Share.get().param.userDetailData.userId);
			myFollowerList.Sort(CompareDay);
			Init(true , 0.0f , true);
			GameObject findObj = GameObject.Find("quest_sukettoSelect");
			if(findObj != null){
				findObj.GetComponentInChildren<HelperList>().Init(true , 0.0f , true );
			}
			
			
			break;
		case (int)PartyParam.HelperTabType.FOLLOW_OUT:

			for(int i = 0 ; i < Share.get().param.HelperList.Count ; i++){
				
				if(Share.get().param.HelperList[i].id == Share.get().param.userDetailData.userId){
					Share.get().param.HelperList[i].follow = false;
					
					//クエスト助っ人選択画面で開かれている場合の更新
					findObj = GameObject.Find("quest_sukettoSelect");
					if(findObj != null){
						findObj.GetComponentInChildren<HelperList>().Init(true , 0.0f , true );
					}
					
					break;
				}
			}
			
			GlobalDataDelete(Share.get().param.userDetailData.userId);
			// Keeps the total in step with the unfollow before paging is recalculated.
			nowFollow--;
			// The page just emptied, so the code steps back one page, no lower than page 1, and
			// refetches it. The return skips RefreshPageNum and the blind below, which
			// BackDetailPage handles once the response arrives.
			if(myFollowerList.Count == 0)
            {
				Blind.CancelFade();
				GameObject.Find("Controller").GetComponent<MenuController>().retryFlg = true;
				nowPage = (nowPage - 1) > 0 ? nowPage - 1 : 1;
				GameUtility.SendFollowList(gameObject , "BackDetailPage" , ""  ,  nowPage );
				return;
			}
			
			// When the new total is a multiple of ITEM_MAX the page boundaries have moved, so the
			// page is refetched. For example, 11 to 10 follows on page 1 of 2. Otherwise the
			// remaining rows are redrawn locally.
			if(nowFollow % ITEM_MAX == 0)
            {
				Blind.CancelFade();
				GameUtility.SendFollowList(gameObject , "BackDetailPage" , ""  ,  nowPage );
			}
			else
            {
				Init(true , 0.0f , true);
			}
			break;
		}
		RefreshPageNum();
		MenuController.PopUpBlind(true,false);
	}
    /// <summary>
    /// もう一度ConnectFollowListパケットで同じ情報を取得してListコントローラーを初期化する
    /// </summary>
    void BackDetailPage(){

		// Rebuilds the follow list from the fresh response, then restarts the fade and blind that
		// PlayerDetailEnd cancelled before sending the request.
		ConnectOtherPageFollow();
		Blind.StartFade(true);
		MenuController.PopUpBlind(true,false);
	}
	void MenuPopupDisable()
	{
		transform.parent.Find("menu_pop01").gameObject.SetActive(false);
	}
	/// <summary>
	/// Shows the panel for the current mode. Paging arrows appear only in follow mode with more
	/// than one page, and the follow mode also refreshes the labels and list.
	/// </summary>
	void ChangeDialog()
	{
		Transform followerObj = transform.Find("Parent/FollowerObj");
		Transform searchObj = transform.Find("Parent/SearchObj");

		if(isFollowListView)
		{
			followerObj.gameObject.SetActive(true);
			searchObj.gameObject.SetActive(false);
			RefreshPageNum();
			transform.Find("Parent/Left").gameObject.SetActive(maxPage > 1);
			transform.Find("Parent/Right").gameObject.SetActive(maxPage > 1);
			transform.Find("Parent/page").gameObject.SetActive(true);
			
			if(myFollowerList.Count > 0 )
				followerObj.Find("NoItem").gameObject.SetActive(false);
			else
				followerObj.Find("NoItem").gameObject.SetActive(true);
			Init(true , 0.0f , true);
		}
		else
		{
			followerObj.gameObject.SetActive(false);
			searchObj.gameObject.SetActive(true);
			transform.Find("Parent/Left").gameObject.SetActive(false);
			transform.Find("Parent/Right").gameObject.SetActive(false);
			transform.Find("Parent/page").gameObject.SetActive(false);
		}
	}
	
	
	void SearchResultError()
	{
		
	}
	/// <summary>
	/// Success callback for the ID search. It re-enables input, closes the popup and appends each
	/// element of the top-level jsonData array as a non-followed user. Unlike the follow response,
	/// the users are not under "user_data". It then reopens this dialog, which stays in search mode
	/// because FindButton cleared isFollowListView.
	/// </summary>
	void SearchResult()
	{
		Share.get().sceneManager.ConnectScreenFinish();
		DpUtility.SetColliderInChildren (transform.parent.Find("menu_pop01").gameObject, true);
		DpUtility.SetColliderInChildren (gameObject, true);
		GameObject closeMenu = transform.parent.Find("menu_pop01").gameObject;
        //ダイアログをもう一度動かして消えるアニメーションを動かしている
		DpUtility.AnimationPlay(closeMenu.transform.Find("Parent").gameObject.animation , "DialogMove1" , true , 1);
		Invoke("MenuPopupDisable" , closeMenu.transform.Find("Parent").gameObject.animation["DialogMove1"].length);
		
		//検索して成功なので値がはいっている
		int maxCnt = 0;
		JSONObject userData =  NetUtility.jsonData;
		for(int i = 0 ; i < NetUtility.jsonData.list.Count  ; i++){
			//データを作成して一覧に追加
			
			recommenFollowerList.Add(Connect.CreateFollowUser(userData.list[i] , false));
		}
		maxCnt = recommenFollowerList.Count;
		// Only a non-empty result is sorted; an empty one shows the NoItem marker instead.
		if( maxCnt > 0 ){
			transform.Find("Parent/SearchObj/NoItem").gameObject.SetActive(false);
			recommenFollowerList.Sort(CompareDay);
		}else{
			transform.Find("Parent/SearchObj/NoItem").gameObject.SetActive(true);
		}
		
		Init(true , 0.0f , true);
		Open();
	}
	/// <summary>
	/// Success callback for the recommendation request. It shows the search panel first, forces the
	/// arrows off, and then fills recommenFollowerList from the top-level jsonData array in the
	/// same way SearchResult does.
	/// </summary>
	void ConnectSearchRecoment()
	{
		Share.get().sceneManager.ConnectScreenFinish();
		ChangeDialog();
		transform.Find("Parent/Left").gameObject.SetActive(false);
		transform.Find("Parent/Right").gameObject.SetActive(false);
		int maxCnt = 0;

		JSONObject userData =  NetUtility.jsonData;
		for(int i = 0 ; i < NetUtility.jsonData.list.Count  ; i++){
			//データを作成して一覧に追加
			
			recommenFollowerList.Add(Connect.CreateFollowUser(userData.list[i] , false));
		}
		maxCnt = recommenFollowerList.Count;
		if( maxCnt > 0 ){
			transform.Find("Parent/SearchObj/NoItem").gameObject.SetActive(false);
			recommenFollowerList.Sort(CompareDay);
		}else{
			transform.Find("Parent/SearchObj/NoItem").gameObject.SetActive(true);
		}
		Init(true , 0.0f , true);
	}
	/// <summary>
	/// Callback for a follow-list page request, also used as its error callback and by
	/// BackDetailPage. It replaces myFollowerList with the page's users and updates nowFollow and
	/// the paging labels. Then it redraws the current mode.
	/// </summary>
	void ConnectOtherPageFollow()
	{
		myFollowerList.Clear();
		if(NetUtility.jsonData != null){

			JSONObject userData =  NetUtility.jsonData.GetField("user_data");
			nowFollow=0;
			NetUtility.jsonData.GetField(ref nowFollow , "user_count" , null);
			for(int i = 0 ; i < userData.list.Count ; i++){
				//データを作成して一覧に追加
				myFollowerList.Add(Connect.CreateFollowUser(userData.list[i] , true));
			}
			myFollowerList.Sort(CompareDay);
			//フォロワーのページ数の再計算
			RefreshPageNum();
		}
		Share.get().sceneManager.ConnectScreenFinish();
		ChangeDialog();
		int num = 0;
		num = myFollowerList.Count;
		// This toggles the search panel's NoItem marker by the follow count; the follow panel's
		// own marker is set in ChangeDialog.
		if( num > 0 ){
			transform.Find("Parent/SearchObj/NoItem").gameObject.SetActive(false);
		}else{
			transform.Find("Parent/SearchObj/NoItem").gameObject.SetActive(true);
		}
		Init(true , 0.0f , true);
		string followCount = nowFollow + "人/" + Share.get().param.userData.followMax + "人";
		transform.Find("Parent/FollowerObj/comment/Sprite/follow_num").GetComponent<UILabel>().text = followCount;
	}
	//フォロワーのページ数の最大を計算
	int GetMaxPage(){
		int num = Share.get().param.presentCnt / ITEM_MAX;
		int mod = Share.get().param.presentCnt % ITEM_MAX;
		
		if(mod > 0)
			num++;
		
		return num;
		
	}
	/// <summary>
	/// Updates the "followed/max" label and derives maxPage by ceiling division, so 21 follows at
	/// 10 per page give 2 + 1 = 3 pages. It then clamps nowPage to maxPage. With zero follows both
	/// become 0, because the reset to page 1 needs nowFollow &gt; 0.
	/// </summary>
	void RefreshPageNum()
	{
        //フォロワーの人数表示の書式
		string followCount = nowFollow + "人/" + Share.get().param.userData.followMax + "人";
		transform.Find("Parent/FollowerObj/comment/Sprite/follow_num").GetComponent<UILabel>().text = followCount;

		maxPage = nowFollow / ITEM_MAX;
		maxPage += nowFollow % ITEM_MAX <= 0 ? 0 : 1 ;
		nowPage = nowPage <= maxPage ? nowPage : maxPage;

		if(nowFollow > 0 &&  nowPage <= 0){
			nowPage = 1;
		}
		transform.Find("Parent/page/page").GetComponent<UILabel>().text = nowPage.ToString();
		transform.Find("Parent/page/pageMax").GetComponent<UILabel>().text = maxPage.ToString();
	}

	//=====================================
	// リストのデータ関連
	//=====================================
	
	/// <summary>
	/// アイテムの見た目を与えられたデータに合わせる
	/// </summary>
	/// <param name="obj">Object.</param>
	protected override void SetObjData(Transform obj , int dataNum)
	{
		HelperData data = (HelperData)dataList[dataNum];
		
		// This name is what OnButton parses to get the user id when the row is clicked.
		obj.name = objName + data.id;
		
		GameUtility.SetCardTextureIcon(data.cd.No , obj.Find("Icon_card/card_icon").GetComponent<UITexture>());
		
		// Both branches fill the same row layout. Follow mode hides the "Pt" bonus label. Search
		// mode shows "AP +10P" on rows whose user is followed.
		if(isFollowListView){
			obj.Find("Icon_card/tokko").gameObject.SetActive(data.cd.Special);
			obj.Find("Icon_card/Label").GetComponent<UILabel> ().text = GameUtility.GetLevelString(data.cd.No , data.cd.lv , data.limitOver);
			obj.Find("name").GetComponent<UILabel> ().text =data.name ;
			obj.Find("rank").GetComponent<UILabel> ().text = "ランク:" + data.rank.ToString() ;
			obj.Find("Pt").gameObject.SetActive(false);
			
			//遠征メニューから配置メニュー(主にフォロワー編成)へレイアウト変更に伴い、フォロー状態はサムネと同じ状態を維持するように改修する対応
			//優先度順に記載
			obj.Find("Pattern_follow").gameObject.SetActive(data.follow);
			
			// A point value of 0 is shown as "-" rather than "0"; non-zero values get thousands
			// separators through the "N0" format.
			if(data.point != 0)
				obj.Find("comment2").GetComponent<UILabel>().text = "最近のアシスト:"+ data.point.ToString("N0")+"回";
			else
				obj.Find("comment2").GetComponent<UILabel>().text = "最近のアシスト:-回";
			obj.Find("comment").GetComponent<UILabel>().text = "最終プレイ:" + data.finalPlay ;
			
			//クールダウンが必要な助っ人の場合
			obj.Find("CoolDown").gameObject.SetActive(data.coolDown != null);
			obj.Find("CoolDown/num").GetComponent<UILabel>().text = data.coolDown ;
			obj.Find("Icon_card/genkai_num").gameObject.SetActive(false);
			obj.Find("Icon_card/genkai").gameObject.SetActive(false);
			obj.Find("Icon_card/okiniiri").gameObject.SetActive(false);
			
			obj.Find("Icon_mychara/mychara_icon/frontSprite").gameObject.SetActive(false);
			obj.Find("Icon_mychara/mychara_icon/blind").gameObject.SetActive(false);
			obj.Find("Icon_mychara/mychara_icon/Label").GetComponent<UILabel>().text = "Lv." + data.mychar.level ;
			// The sprite name is plain concatenation, so ougiAtt 3 gives "icon32_element_03".
			obj.Find("Icon_mychara/mychara_icon/Sprite").GetComponent<UISprite>().spriteName = "icon32_element_0" + data.ougiAtt ;
			GameUtility.SetMycharIconTexture(data.mychar.id , obj.Find("Icon_mychara/mychara_icon").GetComponent<UITexture>());
		}else{
			obj.Find("Icon_card/tokko").gameObject.SetActive(data.cd.Special);
			obj.Find("Icon_card/Label").GetComponent<UILabel> ().text = GameUtility.GetLevelString(data.cd.No , data.cd.lv , data.limitOver);
			obj.Find("name").GetComponent<UILabel> ().text =data.name ;
			obj.Find("rank").GetComponent<UILabel> ().text = "ランク:" +data.rank.ToString() ;
			
			//遠征メニューから配置メニュー(主にフォロワー編成)へレイアウト変更に伴い、フォロー状態はサムネと同じ状態を維持するように改修する対応
			//優先度順に記載
			obj.Find("Pt").gameObject.SetActive(data.follow);
			obj.Find("Pattern_follow").gameObject.SetActive(data.follow);
			if(data.follow)
				obj.Find("Pt").GetComponent<UILabel> ().text = "AP +" + 10 + "P";
			
			if(data.point != 0)
				obj.Find("comment2").GetComponent<UILabel>().text = "最近のアシスト:"+ data.point.ToString("N0")+"回";
			else
				obj.Find("comment2").GetComponent<UILabel>().text = "最近のアシスト:-回";
			obj.Find("comment").GetComponent<UILabel>().text = "最終プレイ:" +data.finalPlay ;
			
			//クールダウンが必要な助っ人の場合
			obj.Find("CoolDown").gameObject.SetActive(data.coolDown != null);
			obj.Find("CoolDown/num").GetComponent<UILabel>().text = data.coolDown ;
			obj.Find("Icon_card/genkai").gameObject.SetActive(false);
			obj.Find("Icon_card/genkai_num").gameObject.SetActive(false);
			obj.Find("Icon_card/genkai").gameObject.SetActive(false);
			obj.Find("Icon_card/okiniiri").gameObject.SetActive(false);
			
			obj.Find("Icon_mychara/mychara_icon/frontSprite").gameObject.SetActive(false);
			obj.Find("Icon_mychara/mychara_icon/blind").gameObject.SetActive(false);
			obj.Find("Icon_mychara/mychara_icon/Label").GetComponent<UILabel>().text = "Lv." + data.mychar.level ;
			obj.Find("Icon_mychara/mychara_icon/Sprite").GetComponent<UISprite>().spriteName = "icon32_element_0" + data.ougiAtt ;
			GameUtility.SetMycharIconTexture(data.mychar.id , obj.Find("Icon_mychara/mychara_icon").GetComponent<UITexture>());
		}
	}
    
	/// <summary>
	/// リストの情報を更新
	/// </summary>
	protected override void ListDataUpdate()
	{
		// Appends a new HelperData built from each entry of the active source list, so the rows
		// hold instances separate from myFollowerList and recommenFollowerList.
		if(isFollowListView)
		{
			for( int i = 0; i < myFollowerList.Count; i++ )
			{
                //サーバーから取得した
				HelperData data = new HelperData((HelperData)myFollowerList[i]);
				dataList.Add(data);
			}
		}
		else
		{
			for( int i = 0; i < recommenFollowerList.Count; i++ )
			{
				HelperData data = new HelperData((HelperData)recommenFollowerList[i]);             
				dataList.Add(data);
			}
		}
	}
	
	/// <summary>
	/// リストから要素を削除する時の条件の追加
	/// </summary>
	/// <returns><c>true</c>, if data delete was worked, <c>false</c> otherwise.</returns>
	/// <param name="data">Data.</param>
	protected override bool WorkDataDelete(object data , int id)
	{
		// Rows are matched for deletion by user id alone.
		if(((HelperData)data).id == id)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// グローバルの方のデータを削除したいときに呼び出す
	/// </summary>
	/// <param name="id">Identifier.</param>
	protected override void GlobalDataDelete(int id)
	{
		// Removes only the first entry with this id, and only from the list of the current mode.
		if(isFollowListView)
		{
			for(int i = 0 ; i < myFollowerList.Count ; i++)
			{
				if(((HelperData)myFollowerList[i]).id == id)
				{
					myFollowerList.Remove(myFollowerList[i]);
					break;
				}
			}
		}
		else
		{
			for(int i = 0 ; i < recommenFollowerList.Count ; i++)
			{
				if(((HelperData)recommenFollowerList[i]).id == id)
				{
					recommenFollowerList.Remove(recommenFollowerList[i]);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Orders last-play strings of the form "N日前" (days), "N時間前" (hours) and "N分前" (minutes) so the
	/// most recent comes first. Minutes come before hours, and hours before days. Within one unit,
	/// the smaller number comes first. For example "5分前" against "2時間前" gives -1, and "3日前" against
	/// "1日前" gives 1. Pairs with an unrecognised form, or equal values, return 0. A non-numeric
	/// remainder makes int.Parse throw.
	/// </summary>
	public static int CompareDay(object x, object y)
	{
		HelperData planetX = x as HelperData;
		HelperData planetY = y as HelperData;
		
		//日前
		if(planetX.finalPlay.IndexOf("日前") >= 0 ){
			if(planetY.finalPlay.IndexOf("日前") >= 0 ){
				//日前 * 日前
				if(int.Parse(planetX.finalPlay.Replace("日前" , "")) < int.Parse(planetY.finalPlay.Replace("日前" , "")))
					return -1;
				else if(int.Parse(planetX.finalPlay.Replace("日前" , "")) > int.Parse(planetY.finalPlay.Replace("日前" , "")))
					return 1;
			}
			else{
				//日前 * 時間 or 日前 * 分
				if(planetY.finalPlay.IndexOf("時間前") >= 0 )
					return 1;
				// A day value is always older than any hour or minute value, so it sorts after
				// them.
				if(planetY.finalPlay.IndexOf("分前") >= 0 )
					return 1;
			}
		}
		else if(planetX.finalPlay.IndexOf("時間前") >= 0 ){
			if(planetY.finalPlay.IndexOf("日前") >= 0 ){
				//時間 * 日前
				return -1;
			}
			else if(planetY.finalPlay.IndexOf("時間前") >= 0 ){
				//時間 * 時間
				if(int.Parse(planetX.finalPlay.Replace("時間前" , "")) < int.Parse(planetY.finalPlay.Replace("時間前" , "")))
					return -1;
				else if(int.Parse(planetX.finalPlay.Replace("時間前" , "")) > int.Parse(planetY.finalPlay.Replace("時間前" , "")))
					return 1;
			}
			else if(planetY.finalPlay.IndexOf("分前") >= 0 ){
				//時間 * 分
				return 1;
			}			
		}
		else if(planetX.finalPlay.IndexOf("分前") >= 0 ){
			if(planetY.finalPlay.IndexOf("日前") >= 0 ){
				//分 * 日前
				return -1;
			}
			else if(planetY.finalPlay.IndexOf("時間前") >= 0 ){
				//分 * 時間
				return -1;
			}
			else if(planetY.finalPlay.IndexOf("分前") >= 0 ){
				//分 * 分前
				if(int.Parse(planetX.finalPlay.Replace("分前" , "")) < int.Parse(planetY.finalPlay.Replace("分前" , "")))
					return -1;
				else if(int.Parse(planetX.finalPlay.Replace("分前" , "")) > int.Parse(planetY.finalPlay.Replace("分前" , "")))
					return 1;
			}			
		}
		
		// Reached for equal values and for strings matching none of the three suffixes.
		return 0;
	}
}
