/*
 * Shows the player's item inventory as a popup list built on ListController. Open makes the popup
 * visible, blocks input with the Collider object and the popup blind, and fills dataList from the
 * shared ItemList. It sorts dataList by the remembered sortKind, enables or disables the sort
 * buttons, and plays DialogMove1 forward. After the clip, Opend may show a one-time notice that
 * expired items were deleted, then lifts the input block. Close plays the clip backward and
 * schedules Closed, which clears and hides the list. The comparers give the limit, category and id
 * orders used by the sort buttons.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アイテム一覧
/// 
/// 2013/12/02
/// </summary>
public class ItemList : ListController {
	/// <summary> ソート方法 </summary>
	int sortKind = 0;		// 0:limit, 1:category

	/// <summary>
	/// オープン.
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="method">Method.</param>
	public void Open(GameObject obj = null, string method = ""){
		// The Collider stays active until Opend turns it off, so taps are swallowed while the
		// dialog slides in.
		gameObject.SetActive(true);
		transform.Find("Collider").gameObject.SetActive(true);
		MenuController.PopUpBlind(true);
		
		/* OnButton */
		foreach(UIButton button in transform.GetComponentsInChildren<UIButton>()){
			// Every child button is routed to OnButton, which dispatches on the button's name
			// rather than on the delegate.
			EventDelegate.Add(button.onClick,new EventDelegate.Callback(OnButton));
		}
		
		InitMini();
		// ListDataUpdate only appends copies of the shared ItemList entries; it does not clear
		// dataList itself.
		ListDataUpdate();
		
		// Sorting runs before Init so the first laid-out rows already follow the order chosen last
		// time the popup was used.
		switch(sortKind){
		case 0:
			dataList.Sort(CompareLimit2);
			break;
		case 1:
			dataList.Sort(CompareCategory);
			break;
		}
		
		Init(false, 0, true);
		
		// With an empty inventory, both sort buttons lose their collider and UIButton, get the
		// same sprite, and the NoItem label is shown instead.
		if(Share.get().param.ItemList.Count > 0){
			transform.Find("Parent/Limit").GetComponent<BoxCollider>().enabled = true;
			transform.Find("Parent/Limit").GetComponent<UIButton>().enabled = true;
			transform.Find("Parent/Limit/Background").GetComponent<UISprite>().spriteName = "but64_01";
			transform.Find("Parent/Kind").GetComponent<BoxCollider>().enabled = true;
			transform.Find("Parent/Kind").GetComponent<UIButton>().enabled = true;
			transform.Find("Parent/Kind/Background").GetComponent<UISprite>().spriteName = "but64_00";
			transform.Find("Parent/NoItem").gameObject.SetActive(false);
		} else {
			transform.Find("Parent/Limit").GetComponent<BoxCollider>().enabled = false;
			transform.Find("Parent/Limit").GetComponent<UIButton>().enabled = false;
			transform.Find("Parent/Limit/Background").GetComponent<UISprite>().spriteName = "but64_03";
			transform.Find("Parent/Kind").GetComponent<BoxCollider>().enabled = false;
			transform.Find("Parent/Kind").GetComponent<UIButton>().enabled = false;
			transform.Find("Parent/Kind/Background").GetComponent<UISprite>().spriteName = "but64_03";
			transform.Find("Parent/NoItem").gameObject.SetActive(true);
		}
		
		// Time 0 with speed 1 plays the clip forward from its start. Opend is timed to the clip
		// length, so the clip decides when input unlocks.
		AnimationState animation = transform.Find("Parent").GetComponent<Animation>()["DialogMove1"];
		animation.time = 0;
		animation.speed = 1;
		transform.Find("Parent").GetComponent<Animation>().Play();
		Invoke("Opend",animation.length);
	}
	
	/// <summary>
	/// The counter is reset to 0 and saved before the notice appears, so the notice shows once per
	/// batch of deletions. The Collider is turned off whether or not a notice is shown.
	/// </summary>
	private void Opend(){
		/* 古いアイテムが削除されたときの通知ダイアログ表示 */
		if(Share.get().save.itemDeleteCnt > 0){
			Share.get().save.itemDeleteCnt = 0;
			Share.get().file.Save();
			Transform dialog = GameObject.Find("PopUpParent").transform.Find("presentbox_pop01");
			dialog.gameObject.SetActive(true);
			
			/* destroy中の問題がおきないように onBtnを入れ替え */
			EventDelegate click = new EventDelegate(this,"OnButton");
			// Clearing before adding leaves each button of the shared popup with only this
			// component's OnButton, whose OK case closes it.
			foreach(UIButton button in dialog.GetComponentsInChildren<UIButton>()){
				button.onClick.Clear();
				button.onClick.Add(click);
			}
			
			dialog.Find("Parent/text").GetComponent<UILabel>().text = "使用期限切れのアイテムを削除しました。";
			
			AnimationState animation = dialog.GetComponentInChildren<Animation>()["DialogMove2"];
			animation.time = 0;
			animation.speed = 1;
			dialog.GetComponentInChildren<Animation>().animation.Play();
			// Depth 400 and the ButtonGuard keep the notice above the list, and unclickable until
			// DialogOpend runs after the clip.
			dialog.GetComponent<UIPanel>().depth = 400;
			dialog.Find("ButtonGuard").gameObject.SetActive(true);
			Invoke("DialogOpend",animation.length);
		}
		transform.Find("Collider").gameObject.SetActive(false);
	}
	
	private void DialogOpend(){
		// GameObject.Find only returns active objects, so this relies on the notice still being
		// shown when the timer fires.
		GameObject.Find("presentbox_pop01").transform.Find("ButtonGuard").gameObject.SetActive(false);
	}
	
	/// <summary>
	/// 隠す.
	/// </summary>
	public void Close(){
		// The Collider is re-enabled to block input while DialogMove1 plays backward from its end
		// (time = length, speed -1).
		transform.Find("Collider").gameObject.SetActive(true);
		AnimationState animation = transform.Find("Parent").GetComponent<Animation>()["DialogMove1"];
		animation.time = animation.length;
		animation.speed = -1;
		transform.Find("Parent").GetComponent<Animation>().Play();
		Invoke("Closed",animation.length);
		
		// OtherPage opens right away, not after Closed, so it appears while this dialog is still
		// animating out.
		GameObject.Find("Controller").GetComponent<OtherPage>().Open();
	}
	
	private void Closed(){
		// Runs only after the reverse clip has finished, so the rows stay visible during the exit
		// animation.
		ListClear();
		gameObject.SetActive(false);
		MenuController.PopUpBlind(false);
	}
	
	/* ---------------------------------------------------
		OnButton
	-------------------------------------------------- */
	public void OnButton(){
		// UIButton.current is the button that raised the click, so the scene object names select
		// the action.
		switch(UIButton.current.name){
		case "ButtonClose":
			Share.get().sound.PlaySound(0,27);
			Close();
			break;
		case "Kind":
			Share.get().sound.PlaySound(0,25);
			// The new order is pushed onto the existing rows by SortUpdate and remembered in
			// sortKind for the next Open.
			dataList.Sort(CompareCategory);
			SortUpdate();
			sortKind = 1;
			break;
		case "Limit":
			Share.get().sound.PlaySound(0,25);
			dataList.Sort(CompareLimit2);
			SortUpdate();
			sortKind = 0;
			break;
		// OK belongs to the expired-item notice: its clip plays backward, the guard blocks repeat
		// presses, and NowDialogClosed hides it afterwards.
		case "OK":
			Transform dialog = GameObject.Find("PopUpParent").transform.Find("presentbox_pop01");

			AnimationState animation = dialog.GetComponentInChildren<Animation>()["DialogMove2"];
			animation.time = animation.length;
			animation.speed = -1;
			dialog.GetComponentInChildren<Animation>().animation.Play();
			Invoke("NowDialogClosed",animation.length);
			dialog.Find("ButtonGuard").gameObject.SetActive(true);
			break;
		}
	}
	
	private void NowDialogClosed(){
		// Found by name, which works because the notice is still active until this call hides it.
		GameObject.Find("presentbox_pop01").SetActive(false);
	}
	
	/* ---------------------------------------------------
		SetObjData
	-------------------------------------------------- */
	protected override void SetObjData(Transform obj,int dataNum){
		Param.ItemData data = (Param.ItemData)dataList[dataNum];
		// The master record, looked up by id, supplies the comment text, the image and the end_at
		// expiry string.
		ITEM itemData = Share.get().dataTableManager.GetItemMaster(data.id);
		
		// Count and gross are concatenated with no separator between them, after a space following
		// the name.
		obj.Find("name").GetComponent<UILabel>().text = data.name + " " + data.count + data.gross;
		
		obj.Find("comment").GetComponent<UILabel>().text = itemData.text;
		
		// Only dayLimit exactly 1 shows an expiry, with the last three characters of end_at cut
		// off.
		if(data.dayLimit == 1){
			obj.Find("day").gameObject.SetActive(true);
			obj.Find("day").GetComponent<UILabel>().text = string.Format("使用期限 {0} まで",itemData.end_at.Substring(0,itemData.end_at.Length -3));
		} else {
			obj.Find("day").gameObject.SetActive(false);
		}
		
		GameUtility.SetItemTexture(itemData.image,obj.Find("Item").GetComponent<UITexture>());
		obj.Find("Item").GetComponent<UITexture>().Update();		// 誰かが参照していたら表示が更新される(IconMaterialがあるため)
		
		// Renaming with the item id lets a row be matched to its entry by name.
		obj.name = objName + data.id;
	}
	
	/* ---------------------------------------------------
		ListDataUpdate
	-------------------------------------------------- */
	protected override void ListDataUpdate(){
		for(int i = 0; i < Share.get().param.ItemList.Count; i++){
			Param.ItemData data = new Param.ItemData(Share.get().param.ItemList[i]);
			dataList.Add(data);
		}
	}
	
	/* ---------------------------------------------------
		WorkDataDelete
	-------------------------------------------------- */
	protected override bool WorkDataDelete(object data,int id){
		// True when this working entry carries the given id.
		if(((Param.ItemData)data).id == id){
			return true;
		}
		return false;
	}
	
	/* ---------------------------------------------------
		GlobalDataDelete
	-------------------------------------------------- */
	protected override void GlobalDataDelete(int id){
		// Only the first entry with a matching id is removed; later duplicates remain.
		for(int i = 0; i < Share.get().param.ItemList.Count; i++){
			if(Share.get().param.ItemList[i].id == id){
				Share.get().param.ItemList.Remove(Share.get().param.ItemList[i]);
				break;
			}
		}
	}
	
	/* ---------------------------------------------------
	   比較用
	-------------------------------------------------- */
	public int CompareId(object x,object y){
		// Ascending id; equal ids fall through to CompareLimit.
		Param.ItemData itemX = x as Param.ItemData;
		Param.ItemData itemY = y as Param.ItemData;
		if(itemX.id < itemY.id){
			return -1;
		} else if(itemX.id > itemY.id){
			return 1;
		} else {
			return CompareLimit(x,y);
		}
	}

	/* ---------------------------------------------------
	   比較用
	-------------------------------------------------- */
	public int CompareCategory(object x,object y){
		// Ascending kind, then ascending master order, and an entry without master data goes
		// before one that has it. Ties are broken by the earlier parsed end_at, unless both have
		// dayLimit 0, which compares equal.
		Param.ItemData itemX = x as Param.ItemData;
		Param.ItemData itemY = y as Param.ItemData;
		if(itemX.kind < itemY.kind){
			return -1;
		} else if(itemX.kind > itemY.kind){
			return 1;
		} else {
			ITEM x_data = Share.get().dataTableManager.GetItemMaster(itemX.id);
			ITEM y_data = Share.get().dataTableManager.GetItemMaster(itemY.id);
			if(x_data != null && y_data == null)
				return 1;
			else if(x_data == null && y_data != null)
				return -1;
			if(x_data.order > y_data.order){
				return 1;
			} else if(x_data.order < y_data.order){
				return -1;
			} else {
				if(itemX.dayLimit == 0 && itemY.dayLimit == 0){
					return 0;
				}
				System.DateTime x_time = System.DateTime.Parse(x_data.end_at);
				System.DateTime y_time = System.DateTime.Parse(y_data.end_at);
				if(x_time > y_time){
					return 1;
				} else if(x_time < y_time){
					return -1;
				} else {
					return 0;
				}
			}
		}
	}
	
	/* ---------------------------------------------------
	   比較用
	-------------------------------------------------- */
	private int CompareLimit(object x,object y){
		// Higher dayLimit goes first, e.g. 1 before 0. Two 0s are equal; otherwise the earlier
		// parsed end_at goes first.
		Param.ItemData itemX = x as Param.ItemData;
		Param.ItemData itemY = y as Param.ItemData;
		if(itemX.dayLimit < itemY.dayLimit){
			return 1;
		} else if(itemX.dayLimit > itemY.dayLimit){
			return -1;
		} else {
			if(itemX.dayLimit == 0){
				return 0;
			}
			ITEM x_data = Share.get().dataTableManager.GetItemMaster(itemX.id);
			ITEM y_data = Share.get().dataTableManager.GetItemMaster(itemY.id);
			if(x_data != null && y_data == null)
				return 1;
			else if(x_data == null && y_data != null)
				return -1;
			System.DateTime x_time = System.DateTime.Parse(x_data.end_at);
			System.DateTime y_time = System.DateTime.Parse(y_data.end_at);
			if(x_time > y_time){
				return 1;
			} else if(x_time < y_time){
				return -1;
			} else {
				return 0;
			}
		}
	}
	
	/* ---------------------------------------------------
	   比較用
	-------------------------------------------------- */
	private int CompareLimit2(object x,object y){
		// Same order as CompareLimit, but ties go to CompareId, so the list order is stable, e.g.
		// two unlimited items with ids 5 and 3 put 3 first.
		Param.ItemData itemX = x as Param.ItemData;
		Param.ItemData itemY = y as Param.ItemData;
		if(itemX.dayLimit < itemY.dayLimit){
			return 1;
		} else if(itemX.dayLimit > itemY.dayLimit){
			return -1;
		} else {
			if(itemX.dayLimit == 0){
				return CompareId(x,y);
			}
			ITEM x_data = Share.get().dataTableManager.GetItemMaster(itemX.id);
			ITEM y_data = Share.get().dataTableManager.GetItemMaster(itemY.id);
			if(x_data != null && y_data == null)
				return 1;
			else if(x_data == null && y_data != null)
				return -1;
			System.DateTime x_time = System.DateTime.Parse(x_data.end_at);
			System.DateTime y_time = System.DateTime.Parse(y_data.end_at);
			if(x_time > y_time){
				return 1;
			} else if(x_time < y_time){
				return -1;
			} else {
				return CompareId(x,y);
			}
		}
	}
	
}
