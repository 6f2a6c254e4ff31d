/*
 * Runs the sale confirmation of the deck screen the same way as the grow flow. "GrowStart" builds
 * a confirmation pop-up under PopUpParent with its grow title hidden, and routes all its buttons
 * back to OnButtonSale. Yes and No both only close it, by playing "DialogOpen" backwards and
 * destroying it when the clip ends. "BackSaleButton" sends functionName to target.
 */
using UnityEngine;

public class DeckSale : MonoBehaviour {
	public GameObject target;
	public string functionName;

	private GameObject PupUpConfirmation;   // 確認ウィンドウ
	private AnimationState anim;	// アニメ

	// 初期化
	void Start () {
	}
	
	// 更新
	void Update () {
	}

	/// <summary>
	/// クリックボタンの処理
	/// </summary>
	private void OnButtonSale (GameObject obj) {
		switch( obj.name ) {
		case "GrowStart":           //　確認ウィンドウを開く
			// A destroyed pop-up tests as false, so a fresh one is built once the last close has
			// finished.
			if( !PupUpConfirmation ) {
				PupUpConfirmation = Instantiate( Resources.Load("Prefab/PupUpConfirmation"), new Vector3(0f,0f,0f),Quaternion.identity ) as GameObject;
				PupUpConfirmation.SetActive(true);
				PupUpConfirmation.transform.parent = GameObject.Find("PopUpParent").transform;
				PupUpConfirmation.transform.localScale = new Vector3(1f,1f,1f);
				PupUpConfirmation.transform.localPosition = new Vector3(0f,0f,0f);

				//タイトルの切り替え
				Transform wk = PupUpConfirmation.transform.Find("PupUpConfirmation_");
				// The confirmation prefab is shared with the grow flow, so the grow title is
				// hidden here.
				wk.Find("Text/Grow").gameObject.SetActive(false);

				// カードの表示
				wk = wk.Find("Card");
				for(int i=0;i<wk.childCount;i++) {
					wk.Find(string.Format("Card_{0}",i+1)).GetComponent<UISprite>().spriteName = string.Format("card_{0:D4}",i+1);
				}

				// 各ウィンドウのメッセージ変更
				foreach( UIButtonMessage um in PupUpConfirmation.transform.GetComponentsInChildren<UIButtonMessage>()) {
					um.target = gameObject;
					// With this change, the pop-up's Yes and No clicks arrive here and are told
					// apart by the button name.
					um.functionName = "OnButtonSale";
				}
			}
			break;
		case "BackSaleButton":		// 前の画面へ
			target.SendMessage(functionName);
			break;
		case "Yes":		// 「はい」
			// 確認ウィンドウを閉じる
			anim = PupUpConfirmation.GetComponentInChildren<Animation>()["DialogOpen"];
			// Starting at the clip's end with speed -1 plays the open animation in reverse, and
			// the Destroy delay matches the clip length. This needs the pop-up from GrowStart to
			// still exist.
			anim.time = anim.length;
			anim.speed = -1;
			PupUpConfirmation.GetComponentInChildren<Animation>().Play();
			Destroy(PupUpConfirmation,anim.length);
			break;
		case "No":		// 「いいえ」
			// No runs the same close as Yes.
			anim = PupUpConfirmation.GetComponentInChildren<Animation>()["DialogOpen"];
			anim.time = anim.length;
			anim.speed = -1;
			PupUpConfirmation.GetComponentInChildren<Animation>().Play();
			Destroy(PupUpConfirmation,anim.length);
			break;
		}
	}
}
