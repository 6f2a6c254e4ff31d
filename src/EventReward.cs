/*
 * Shows an event reward dialog in two modes: point rewards when modeFlg is true and ranking
 * rewards when it is false. Open stores an optional callback target and method, wires every child
 * UIButton to OnButton, sets the mode, calls Init and ChangeDialog, and plays "DialogMove1"
 * forward. ListDataUpdate fills dataList from the shared EventRewardList, filtered by mode, and
 * SetObjData fills each row to match. Close plays the clip backward, and Closed runs once it ends,
 * sending the callback, clearing the list and hiding the dialog.
 */
using UnityEngine;

public class EventReward : ListController
{
	GameObject	delegateObj;
	string		methodName;
	bool		modeFlg;

	public void Open (GameObject obj = null ,string method = "" ,bool mode = true)
	{
		delegateObj = obj;
		methodName = method;
		gameObject.SetActive (true);
		// ボタンのデリゲート設定
		UIButton[] buttons = transform.GetComponentsInChildren<UIButton> ();
		foreach (UIButton button in buttons) {
			EventDelegate.Add (button.onClick, OnButton);
		}

		// modeFlg selects which rewards ListDataUpdate keeps and how SetObjData fills a row, so
		// here and in OnButton it is assigned before Init and ChangeDialog run.
		modeFlg = mode;

		// データ初期化
		Init (true, 0f, true);
		// ボタンタイトル設定
		ChangeDialog (modeFlg);
		{
			// Rewinding to time 0 at speed 1 makes the open animation replay from the start, even
			// after Close left the clip set to play in reverse.
			AnimationState anim = transform.Find ("Parent").GetComponent<Animation> ()["DialogMove1"];
			anim.time = 0f;
			anim.speed = 1f;
			transform.Find ("Parent").GetComponent<Animation> ().Play ();	
		}
	}

	public void Close ()
	{
		// アニメーション
		AnimationState state = transform.Find ("Parent").GetComponent<Animation> ()["DialogMove1"];
		// Plays the same clip backward from its end; Closed is scheduled after state.length
		// seconds, which is when reverse playback reaches the start.
		state.time = state.length;
		state.speed = -1f;
		transform.Find ("Parent").GetComponent<Animation> ().Play ();
		Invoke ("Closed", state.length);
	}

	void Closed ()
	{
		// The callback fires only when Open received both a target object and a non-empty method
		// name, so a plain Open() sends nothing.
		if (delegateObj != null && methodName != string.Empty) {
			delegateObj.SendMessage (methodName);
		}
		ListClear ();
		gameObject.SetActive (false);
	}


	void OnButton ()
	{
		// Dispatches on the name of the clicked button's GameObject; names not listed here do
		// nothing.
		switch (UIButton.current.name) {
		case "ButtonClose":
			Close ();
			Share.get ().sound.PlaySound (0, 27);
			break;
		case "ButtonLeft":
			PageLeft ();
			// The label shows page + 1, so a page value of 0 displays as "1".
			transform.Find ("Parent/page/page").GetComponent<UILabel> ().text = (Getpage () + 1).ToString ();
			Share.get ().sound.PlaySound (0, 26);
			break;
		case "ButtonRight":
			PageRight ();
			transform.Find ("Parent/page/page").GetComponent<UILabel> ().text = (Getpage () + 1).ToString ();
			Share.get ().sound.PlaySound (0, 26);
			break;
		case "ButtonPoint":
			// Switching tabs resets the list through Init and then redraws the header for the new
			// mode.
			modeFlg = true;
			Init (true, 0f, true);
			ChangeDialog (modeFlg);
			Share.get ().sound.PlaySound (0, 26);
			break;
		case "ButtonRanking":
			modeFlg = false;
			Init (true, 0f, true);
			ChangeDialog (modeFlg);
			Share.get ().sound.PlaySound (0, 26);
			break;
		}
	}

	void ChangeDialog (bool flg)
	{
		Transform parent = transform.Find ("Parent").transform;
		if (flg) {
			// 切り替え
			parent.Find ("point_name").gameObject.SetActive (true);
			parent.Find ("ranking_title").gameObject.SetActive (false);
			transform.Find ("Parent/NoItem").gameObject.SetActive (false);

			// ポイント
			parent.Find ("point_name/point").GetComponent<UILabel>().text = string.Format ("{0} {1:N0} Pt", string.Empty, Share.get().param.eventQuestData.eventPoint);

			// 獲得までのポイント
			parent.Find ("point_name/point_name").gameObject.SetActive (false);
			// Shows the first entry in list order whose point requirement the player has not
			// reached; for example, eventPoint 1200 with entries 1000, 1500 and 3000 gives 1500
			// and a gap of 300. If every entry is reached, the hint label stays hidden.
			for (int i = 0; i < dataList.Count; i++) {
				Param.EventRewardData rdata = (Param.EventRewardData)dataList [i];
				// 未到達のポイント報酬なら
				if (rdata.point != 0 && Share.get ().param.eventQuestData.eventPoint < rdata.point) {
					parent.Find ("point_name/point_name").gameObject.SetActive (true);
					int gap = rdata.point - Share.get ().param.eventQuestData.eventPoint;
					parent.Find ("point_name/point_name").GetComponent<UILabel> ().text = string.Format ("あと{0:N0} Ptで\n{1} 獲得", gap, rdata.name);
					break;
				}
			}
		} else {
			// 切り替え
			parent.Find ("point_name").gameObject.SetActive (false);
			parent.Find ("ranking_title").gameObject.SetActive (true);

			// ランキング
			string rank = Share.get ().param.eventQuestData.eventPoint <= 0 ? "-" : Share.get ().param.eventQuestData.eventRanking.ToString();
			parent.Find ("ranking_title/ranking").GetComponent<UILabel>().text = string.Format ("{0:N0}位", rank);

			transform.Find ("Parent/NoItem").gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Exposes the inherited page value; OnButton adds one to it for display.
	/// </summary>
	public int Getpage()
	{
		return page;
	}

	override protected void SetObjData (Transform obj, int dataNum)
	{
		if (modeFlg) {
			Param.EventRewardData rdata = (Param.EventRewardData)dataList [dataNum];
			// 名前
			obj.Find ("name").GetComponent<UILabel> ().text = rdata.name;
			// 説明
			obj.Find ("comment").GetComponent<UILabel> ().text = rdata.comment != "0" ? rdata.comment : string.Empty;
			// 必要ポイント
			obj.Find ("point").GetComponent<UILabel> ().text = string.Format ("{0:S} {1,12:N0} Pt", rdata.pointName, rdata.point);
			// 画像
			switch (rdata.imageType) {
			// Item and SpotItem both use the item texture and Character uses the card icon; Pet
			// and any other type leave the Item texture unchanged.
			case (int)Param.ImageType.Item:
				GameUtility.SetItemTexture (rdata.imageId, obj.Find ("Item").GetComponent<UITexture> ());
				break;
			case (int)Param.ImageType.SpotItem:
				GameUtility.SetItemTexture (rdata.imageId, obj.Find ("Item").GetComponent<UITexture> ());
				break;

			case (int)Param.ImageType.Character:
				GameUtility.SetCardTextureIcon (rdata.imageId, obj.Find ("Item").GetComponent<UITexture> ());
				break;
			case (int)Param.ImageType.Pet:
				break;
			}
			// The row object is renamed to objName followed by the reward id.
			obj.name = objName + rdata.id;
		} else {
			Param.EventRewardData rdata = (Param.EventRewardData)dataList [dataNum];
			// 名前
			obj.Find ("name").GetComponent<UILabel> ().text = rdata.name;
			// 説明
			obj.Find ("comment").GetComponent<UILabel> ().text = rdata.comment;
			// 必要ポイント
			if (rdata.rankingFrom != rdata.rankingTo) {
				obj.Find ("point").GetComponent<UILabel> ().text = string.Format ("{0:N0} ～ {1:N0} 位入賞", rdata.rankingFrom, rdata.rankingTo);
			} else {
				obj.Find ("point").GetComponent<UILabel> ().text = string.Format ("{0:N0} 位入賞", rdata.rankingFrom);	
			}

			// 画像
			switch (rdata.imageType) {
			case (int)Param.ImageType.Item:
				GameUtility.SetItemTexture (rdata.imageId, obj.Find ("Item").GetComponent<UITexture> ());
				break;
			case (int)Param.ImageType.SpotItem:
				GameUtility.SetItemTexture (rdata.imageId, obj.Find ("Item").GetComponent<UITexture> ());
				break;
				
			case (int)Param.ImageType.Character:
				GameUtility.SetCardTextureIcon (rdata.imageId, obj.Find ("Item").GetComponent<UITexture> ());
				break;
			case (int)Param.ImageType.Pet:
				break;
			}
			obj.name = objName + rdata.id;
		}
	}
	/// <summary>
	/// 表示モードに応じた報酬データを一覧に追加する。
	/// </summary>
	override protected void ListDataUpdate ()
	{
		// Point mode keeps entries with point > 0 and ranking mode keeps entries with point == 0,
		// so an entry with a negative point appears in neither mode. Each kept entry is added as a
		// new EventRewardData built from the shared entry.
		if (modeFlg) {
			for (int i = 0; i < Share.get().param.EventRewardList.Count; i++) {
				Param.EventRewardData reward = new Param.EventRewardData (Share.get().param.EventRewardList[i]);
				if (reward.point > 0) {
					dataList.Add (reward);
				}
			}
		} else {
			for (int i = 0; i < Share.get().param.EventRewardList.Count; i++) {
				Param.EventRewardData reward = new Param.EventRewardData (Share.get().param.EventRewardList[i]);
				if (reward.point == 0) {
					dataList.Add (reward);
				}
			}
		}
	}
}
