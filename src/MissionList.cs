/*
 * Shows a mission dialog that lists either active or completed missions from Share.get().param,
 * building rows through the ListController base via Init, ListDataUpdate and SetObjData. flg picks
 * the list and the row template, and each tab switch rebuilds the rows. Claiming a reward sends a
 * request and shows a popup built from the response. The popup's OK then fetches missions and
 * challenges one after the other, tracked by responseState, before rebuilding. Open and Close play
 * the same clip forward and backward while a collider blocks input.
 */
using UnityEngine;
using System.Collections.Generic;
using ItemData = ITEM;
using CardData = CARD_DATA;
using MycharacterData = MYCHAR;

public class MissionList : ListController {
	#region variable
	/// <summary>
	/// Says which of the two chained requests the shared success callback connectMissionGetOk is
	/// answering.
	/// </summary>
	private enum CONNECT_RESPONSE
	{
		MISSION,
		CHALLENGE
	};

	private const string	IMAGE_PATH = "Images/";
	/// <summary>
	/// Reward popup cloned in connectMissionItemGetOk and destroyed when its OK button is pressed.
	/// </summary>
	private GameObject		clearPopupObj;

	/// <summary>
	/// Object and method notified by SendMessage once the dialog has closed; both are set by Open.
	/// </summary>
	private GameObject		delegateObj;
	private string			methodName;

	/// <summary>
	/// true shows active missions (Mission panel, MissionDrawList); false shows completed ones
	/// (Complete panel, MissionLogList). ChangeDialog, SetObjData, ListDataUpdate and
	/// GlobalDataDelete all branch on it.
	/// </summary>
	private bool			flg;
	/// <summary>
	/// Row templates for the two tabs; ChangeDialog copies one of them into the base class's item.
	/// </summary>
	private Transform		listObj_1;
	private Transform		listObj_2;

	/// <summary>
	/// Number parsed from the pressed Receive button's parent name.
	/// </summary>
	private int				selNum;
	#endregion
	#region general
	private CONNECT_RESPONSE	responseState;
	#endregion

	#region general
	/// <summary>
	/// Both parameters have defaults so the dialog can open without a callback; Closed only
	/// notifies when the object is non-null and the method name non-empty.
	/// </summary>
	public void Open(GameObject obj = null, string method = "") {
		delegateObj = obj;
		methodName	= method;

		gameObject.SetActive(true);
		// The collider stays active until Opend runs, covering the dialog while it animates in.
		transform.Find("Collider").gameObject.SetActive(true);

		//ブラインドの表示切り替え
		MenuController.PopUpBlind(true,false);

		// ダイアログの表示切替
		transform.Find( "Parent/Mission" ).gameObject.SetActive( true );
		transform.Find( "Parent/Complete" ).gameObject.SetActive( true );

		// Every UIButton in the dialog routes to OnButton, which tells them apart by name.
		foreach (UIButton uibutton in transform.GetComponentsInChildren<UIButton>()) {
			EventDelegate.Add(uibutton.onClick, OnButton);
		}

		listObj_1 = transform.Find("Parent/Mission/item");
		listObj_2 = transform.Find("Parent/Complete/item");

		// The template row under the scroll view is hidden so it never appears as an entry.
		transform.Find("Parent/Scroll View/item").gameObject.SetActive(false);

		// テンプレートで回してオブジェクト生成
		item = listObj_1;
		// Opens on the active tab: flag and template are set before ChangeDialog and Init build
		// the rows, and the scroll view is reset afterwards so it starts at the top.
		flg = true;
		ChangeDialog();
		Init(true, 2.5f, true);
		transform.Find("Parent/Scroll View").GetComponent<UIScrollView>().ResetPosition();

		// Plays DialogMove1 forward from time 0 and calls Opend once its length has passed.
		AnimationState	aniOpen = transform.Find("Parent").GetComponent<Animation>()["DialogMove1"];
		aniOpen.time = 0.0f;
		aniOpen.speed = 1.0f;
		transform.Find("Parent").GetComponent<Animation>().Play();
		Invoke("Opend", aniOpen.length);
	}


	/** 
	 * @brief	オープン後
	*/
	private void Opend() {
		// 座標計算の為にダイアログを一旦表示切り替え
		transform.Find( "Parent/Mission" ).gameObject.SetActive( false );
		transform.Find( "Parent/Mission" ).gameObject.SetActive( true );
		
		// Input reaches the dialog only after the opening animation has ended.
		transform.Find("Collider").gameObject.SetActive(false);
	}
	
	public void Close() {
		transform.Find("Collider").gameObject.SetActive(true);

		AnimationState	aniOpen = transform.Find("Parent").GetComponent<Animation>()["DialogMove1"];
		// Starting at the clip's end with speed -1 plays DialogMove1 backwards; Closed runs after
		// the same length.
		aniOpen.time = aniOpen.length;
		aniOpen.speed = -1.0f;
		transform.Find("Parent").GetComponent<Animation>().Play();
		Invoke("Closed", aniOpen.length);
	}
	
	
	/** 
	 * @brief	クローズ後
	*/
	private void Closed() {
		GameObject.Find("Controller").GetComponent<MenuController>().webviewFlg = true;
		// Notifies the caller before the rows are cleared and the dialog hidden.
		if(delegateObj != null && methodName != string.Empty) delegateObj.SendMessage(methodName);
		ListClear();
		
		gameObject.SetActive(false);
		
		//ブラインドの表示切り替え
		MenuController.PopUpBlind(false,false);
	}
	#endregion

	#region event
	public void OnButton() {
		// UIButton.current is the button whose onClick is running; this also covers the reward
		// popup's buttons, which are wired here too.
		switch (UIButton.current.name) {
		// The two tab buttons differ only in the flag they set before the dialog and rows are
		// rebuilt.
		case "ChangeMission":
			flg = true;
			ChangeDialog();
			Init(true, 2.5f, true);
			transform.Find("Parent/Scroll View").GetComponent<UIScrollView>().ResetPosition();
			Share.get().sound.PlaySound(0, 25, 0.0f);
			break;
		case "ChangeComplete":
			flg = false;
			ChangeDialog();
			Init(true, 2.5f, true);
			transform.Find("Parent/Scroll View").GetComponent<UIScrollView>().ResetPosition();
			Share.get().sound.PlaySound(0, 25, 0.0f);
			break;
		case "Close":
			Close();
			Share.get().sound.PlaySound(0, 27, 0.0f);
			break;
		case "Kind":
			// IDでソート
			dataList.Sort(CompareId);
			SortUpdate();
			Share.get().sound.PlaySound(0, 25, 0.0f);
			break;
		case "Complete":
			// dayでソート
			dataList.Sort(CompareParam1);
			SortUpdate();
			Share.get().sound.PlaySound(0, 25, 0.0f);
			break;
		case "Receive":
			// Colliders under the UI camera are switched off before the request. The reward popup
			// is cloned afterwards, so its own buttons are not touched by this call.
			DpUtility.SetColliderInChildren(GameObject.Find("UI Root/Camera"), false);
			// Rows are named objName plus id (see SetObjData), so the parent name is split on '_'
			// and its second piece parsed. For example, a parent named row_12 gives 12; any
			// further underscore would cut the number short.
			selNum = int.Parse(UIButton.current.transform.parent.name.Split('_')[1]);

			MISSION misson = Share.get().dataTableManager.GetMission(selNum);
			// Sends the mission record's id; the success callback is connectMissionItemGetOk.
			GameUtility.SendMissionItemGet(this.gameObject, "connectMissionItemGetOk", string.Empty, misson.id);
			Share.get().sound.PlaySound(0, 36, 0.0f);
			break;


		case "OkButton":
			DpUtility.SetColliderInChildren(GameObject.Find("UI Root/Camera"), false);

			// Plays DialogMove2 to close the popup and destroys it after that clip's length, then
			// starts the refresh chain with the mission request.
			DpUtility.AnimationPlay(clearPopupObj.animation, "DialogMove2", true, 1.0f);
			Destroy(clearPopupObj, clearPopupObj.animation["DialogMove2"].length);
			
			responseState = CONNECT_RESPONSE.MISSION;
			GameUtility.SendMission(this.gameObject, "connectMissionGetOk", "connectMissionGetNg");
			Share.get().sound.PlaySound(0, 25, 0.0f);
			break;
		}
	}
	
	
	// ==============================================
	// API接続成功
	private void	connectMissionGetOk(){
		// Both chained requests share this callback, so responseState tells which response
		// arrived. MISSION stores missions and requests challenges. CHALLENGE stores challenges,
		// resets the state to MISSION, rebuilds the rows and re-enables input.
		switch ( responseState ) {
		case CONNECT_RESPONSE.MISSION:
			Connect.ConnectMission();
			
			responseState = CONNECT_RESPONSE.CHALLENGE;
			GameUtility.SendChallenge( this.gameObject, "connectMissionGetOk", "connectMissionGetNg" );
			break;
		case CONNECT_RESPONSE.CHALLENGE:
			Connect.ConnectChallenge();
			
			responseState = CONNECT_RESPONSE.MISSION;
			
			// オブジェクトの再構築
			Init(true, 2.5f, true);
			DpUtility.SetColliderInChildren(GameObject.Find("UI Root/Camera"), true);

			Share.get().param.getPresent = 1;
			break;
		}
	}
	
	
	// ==============================================
	// API接続失敗
	private void	connectMissionGetNg(){
	}
	
	
	// ==============================================
	// アイテム取得API成功
	private void	connectMissionItemGetOk(){
		// Reads the first element of the last response; id starts at 1 and is passed by ref to
		// GetField.
		JSONObject data = NetUtility.jsonData.list[ 0 ];
		
		int	id = 1;
		data.GetField( ref id, "id" );
		
		// マイミッション番号をもとに
		MISSION mission		= Share.get().dataTableManager.GetMission( id );
		
		// 現在のミッションのアイテムのカテゴリーID
		ITEM_CATEGORY caterory	= Share.get().dataTableManager.GetItemCategoryMaster( mission.item_type );
		
		// ポップアップの内容
		clearPopupObj = (GameObject)DpUtility.Clone((GameObject)Resources.Load("Prefab/pop01"), GameObject.Find("PopUpParent").transform, false);
		// The text joins category name, count and the category's gross. A category named X with
		// count 3 and gross Y gives "X 3Y".
		clearPopupObj.transform.Find("pop/text").GetComponent<UILabel>().text = string.Format("{0}をプレゼントBOXに送りました。", caterory.name+" "+mission.count+caterory.gross);
		
		// ボタンのデリゲートを設定
		foreach (UIButton uibutton in clearPopupObj.GetComponentsInChildren<UIButton>()) {
			EventDelegate.Add(uibutton.onClick, OnButton);
		}
	}
	#endregion

	#region PrivateMethod
	/** 
	 * 完了か進行中かでダイアログ更新
	*/
	void ChangeDialog() {
		// Each branch swaps the row template and sets the grid cell height to the template
		// sprite's height so rows are spaced to fit. It then shows the matching panel and shows
		// NoItem when the source list is empty. NoItem checks the whole shared list, not the
		// filtered rows.
		if(flg) {
			item = listObj_1;
			grid.GetComponent<UIGrid>().cellHeight = item.GetComponent<UISprite>().height;
			transform.Find("Parent/Mission").gameObject.SetActive(true);
			transform.Find("Parent/Complete").gameObject.SetActive(false);
			if(Share.get().param.MissionDrawList.Count > 0) {
				transform.Find("Parent/Mission/NoItem").gameObject.SetActive(false);
			} else {
				transform.Find("Parent/Mission/NoItem").gameObject.SetActive(true);
			}
		} else {
			item = listObj_2;
			grid.GetComponent<UIGrid>().cellHeight = item.GetComponent<UISprite>().height;
			transform.Find("Parent/Mission").gameObject.SetActive(false);
			transform.Find("Parent/Complete").gameObject.SetActive(true);
			if(Share.get().param.MissionLogList.Count > 0) {
				transform.Find("Parent/Complete/NoItem").gameObject.SetActive(false);
			} else {
				transform.Find("Parent/Complete/NoItem").gameObject.SetActive(true);
			}
		}
	}
	
	/** 
	 * リストに入れるオブジェクトを受け取ってコンポーネントの処理を行う
	*/
	protected override void SetObjData(Transform obj, int dataNum) {
		// Active rows get reward, progress and icon; completed rows get only name, text and icon.
		if (flg) {
			Param.MissionData	m = (Param.MissionData)dataList[dataNum];

			MISSION mission		= Share.get().dataTableManager.GetMission(m.id);

			obj.Find("name").GetComponent<UILabel>().text		= m.name;
			obj.Find("comment").GetComponent<UILabel>().text	= m.text;
			// clear == 1 marks a finished mission: show the clear marker and Receive button, hide
			// the gauge.
			obj.Find("clear").gameObject.SetActive(m.clear == 1);
			obj.Find("Receive").gameObject.SetActive(m.clear == 1);
			obj.Find("gauge").gameObject.SetActive(!(m.clear == 1));
			// D2 pads to two digits, so bigCategory 3 selects icon104_mission03.
			obj.Find("MissionIcon").GetComponent<UISprite>().spriteName = string.Format( "icon104_mission{0:D2}", m.bigCategory );

			string gross = string.Empty;
			ITEM_CATEGORY caterory	= Share.get().dataTableManager.GetItemCategoryMaster(mission.item_type);
			gross = caterory.gross;

			obj.Find("day").GetComponent<UILabel>().text		= caterory.name+" "+mission.count+gross;

			if (m.clear != 1) {
				obj.Find("gauge/gauge_num").GetComponent<UILabel>().text			= m.count+"/"+mission.max_count;
				// Float casts avoid integer division: count 3 of max_count 10 gives 0.3.
				obj.Find("gauge/gauge_gauge").GetComponent<UIProgressBar>().value	= (float)m.count/(float)mission.max_count;
			}
			
			// アイテムの表示
			int itemId				= Share.get().dataTableManager.GetMission(m.id).item_id;
			// The reward icon depends on the category's table; a table name not listed leaves the
			// texture unchanged, and the charge case always uses item texture 1.
			switch ( caterory.table_name ) {
			case "item_charge_master":	// 課金ポイント/インフィニットオーブ
				GameUtility.SetItemTexture( 1, obj.Find("Item").GetComponent<UITexture>() );
				break;
			case "item_master":			// アイテム
				ItemData itemData = Share.get().dataTableManager.GetItemMaster( itemId );
				GameUtility.SetItemTexture( itemData.image, obj.Find("Item").GetComponent<UITexture>() );
				break;
			case "card_master":			// カード
				CardData c = (CardData)Share.get().dataTableManager.GetCardData(itemId);
				GameUtility.SetCardTextureIcon( c.id, obj.Find("Item").GetComponent<UITexture>() );
				break;
			case "mycharacter_master":	// マイキャラ
				MycharacterData mychar = Share.get().dataTableManager.GetMychar(itemId);
				GameUtility.SetMycharIconTexture( mychar.id, obj.Find("Item").GetComponent<UITexture>() );
				break;
			}
			
			// The Receive handler recovers the id from this name.
			obj.name = objName + m.id;
		} else {
			Param.MissionData m = (Param.MissionData)dataList[dataNum];
			
			obj.Find("name").GetComponent<UILabel>().text		= m.name;
			obj.Find("comment").GetComponent<UILabel>().text	= m.text;
			obj.Find("MissionIcon").GetComponent<UISprite>().spriteName = string.Format( "icon104_mission{0:D2}", m.bigCategory );
			
			obj.name = objName+m.id;
		}
	}
	
	/** 
	 * データ更新オーバーライド
	*/
	protected override void ListDataUpdate() {
		// グローバルパラメータからリストを作る
		if (flg) {
			// The active list keeps only entries with view set and getItem unset, each wrapped in
			// a new MissionData.
			for (int index = 0; index < Share.get().param.MissionDrawList.Count; ++index) {
				Param.MissionData addData = new Param.MissionData(Share.get().param.MissionDrawList[index]);
				if (addData.view && !addData.getItem) {
					dataList.Add(addData);
				}
			}
		}
		else {
			// The completed list takes every log entry unfiltered.
			for (int index = 0; index < Share.get().param.MissionLogList.Count; ++index) {
				Param.MissionData addData = new Param.MissionData(Share.get().param.MissionLogList[index]);
				dataList.Add(addData);
			}
		}
	}
	
	/** 
	 * ワーキングデータの削除
	*/
	override protected bool WorkDataDelete(object data, int id) {
		// Matches a working entry by id so the base class can remove it.
		if ( ((Param.MissionData)data).id == id) {
			return true;
		}
		return false;
	}
	
	/** 
	 * グローバルデータの削除
	*/
	override protected void GlobalDataDelete(int id) {
		// Removes the first shared entry with that id from the list flg selects and returns; if
		// nothing matches, the list is unchanged.
		if (flg) {
			for (int i = 0; i < Share.get().param.MissionDrawList.Count; ++i) {
				if (Share.get().param.MissionDrawList[i].id == id) {
					Share.get().param.MissionDrawList.Remove(Share.get().param.MissionDrawList[i]);
					return;
				}
			}
		}
		else {
			for (int i = 0; i < Share.get().param.MissionLogList.Count; ++i) {
				if (Share.get().param.MissionLogList[i].id == id) {
					Share.get().param.MissionLogList.Remove(Share.get().param.MissionLogList[i]);
					return;
				}
			}
		}
	}
	
	/** 
	 * IDでソート
	*/
	public int CompareId( object x, object y ) {
		Param.MissionData x1 = x as Param.MissionData;
		Param.MissionData y1 = y as Param.MissionData;

		// Returns -1, 1 or 0 so Sort puts lower ids first.
		if (x1.id < y1.id) {
			return -1;
		} else if (x1.id > y1.id) {
			return 1;
		} else {
			return 0;
		}
	}
	
	/** 
	 * dayでソート、同じならIDでソート
	*/
	public int CompareParam1( object x, object y ) {
		Param.MissionData x1 = x as Param.MissionData;
		Param.MissionData y1 = y as Param.MissionData;
		
		// An earlier day sorts first; equal days fall back to CompareId, so same-day ids 5 and 2
		// order as 2, 5.
		if (x1.day < y1.day) {
			return -1;
		} else if (x1.day > y1.day) {
			return 1;
		} else {
			return CompareId(x, y);
		}
	}
	#endregion
}
