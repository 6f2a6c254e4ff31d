/*
 * Runs the grow flow of the deck screen through one button handler that picks its action from the
 * clicked object's name. "GrowStart" builds a confirmation pop-up under PopUpParent and points
 * every UIButtonMessage inside it back at OnButtonGrow, so its Yes and No clicks come back here.
 * Yes closes the confirmation and opens the grow animation pop-up; that pop-up's BG click closes
 * it in turn. Each close plays the "DialogOpen" clip backwards and destroys the pop-up when the
 * clip ends.
 */
using UnityEngine;

public class DeckGrow : MonoBehaviour {
	public GameObject target;
	public string functionName;

	private GameObject PupUpConfirmation;   // 育成確認ウィンドウ
	private GameObject PupUpGrowAnim;       // 育成アニメウィンドウ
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
	private void OnButtonGrow (GameObject obj) {
		switch( obj.name ) {
		case "GrowStart":           //　育成開始
			// Unity treats a destroyed object as false here. A click while a pop-up exists does
			// nothing, and a click after its close finishes builds a fresh one.
			if( !PupUpConfirmation ) {
				PupUpConfirmation = Instantiate( Resources.Load("Prefab/PupUpConfirmation"), new Vector3(0f,0f,0f),Quaternion.identity ) as GameObject;
				PupUpConfirmation.SetActive(true);
				PupUpConfirmation.transform.parent = GameObject.Find("PopUpParent").transform;
				PupUpConfirmation.transform.localScale = new Vector3(1f,1f,1f);
				PupUpConfirmation.transform.localPosition = new Vector3(0f,0f,0f);

				//タイトルの切り替え
				Transform wk = PupUpConfirmation.transform.Find("PupUpConfirmation_");
				// The confirmation prefab is shared with the sale flow, so the sale title is
				// hidden here.
				wk.Find("Text/Sale").gameObject.SetActive(false);

				// カードの表示
				wk = wk.Find("Card");
				// Card_1 to Card_n are looked up by name, so every child must follow that naming.
				// For example, i = 0 gives sprite "card_0001".
				for(int i=0;i<wk.childCount;i++) {
					wk.Find(string.Format("Card_{0}",i+1)).GetComponent<UISprite>().spriteName = string.Format("card_{0:D4}",i+1);
				}

				// 各ウィンドウのメッセージ変更
				foreach( UIButtonMessage um in PupUpConfirmation.transform.GetComponentsInChildren<UIButtonMessage>()) {
					um.target = gameObject;
					um.functionName = "OnButtonGrow";
				}
			}
			break;
		case "BackEditButton":		// 前の画面へ
			// Passes control back to whatever target and functionName were set on this component.
			target.SendMessage(functionName);
			break;
		case "Yes":		// 「はい」
			// 確認ウィンドウを閉じる
			anim = PupUpConfirmation.GetComponentInChildren<Animation>()["DialogOpen"];
			anim.time = anim.length;
			anim.speed = -1;
			PupUpConfirmation.GetComponentInChildren<Animation>().Play();
			Destroy(PupUpConfirmation,anim.length);

			// 育成アニメウィンドウを生成
			if( !PupUpGrowAnim ) {
				PupUpGrowAnim = Instantiate( Resources.Load("Prefab/PopUpGrowAnim"), new Vector3(0f,0f,0f),Quaternion.identity ) as GameObject;
				PupUpGrowAnim.SetActive(true);
				PupUpGrowAnim.transform.parent = GameObject.Find("PopUpParent").transform;
				PupUpGrowAnim.transform.localScale = new Vector3(1f,1f,1f);
				PupUpGrowAnim.transform.localPosition = new Vector3(0f,0f,0f);

				// 各ウィンドウのメッセージ変更
				foreach( UIButtonMessage um in PupUpGrowAnim.transform.GetComponentsInChildren<UIButtonMessage>()) {
					um.target = gameObject;
					// Routing the grow animation's buttons here is what lets its "BG" click reach
					// the case below.
					um.functionName = "OnButtonGrow";
				}
			}
			break;
		case "No":		// 「いいえ」
			anim = PupUpConfirmation.GetComponentInChildren<Animation>()["DialogOpen"];
			anim.time = anim.length;
			anim.speed = -1;
			PupUpConfirmation.GetComponentInChildren<Animation>().Play();
			Destroy(PupUpConfirmation,anim.length);
			break;
		case "BG":		// 育成アニメの背景クリック
			// This needs PupUpGrowAnim to exist, which only happens after Yes.
			anim = PupUpGrowAnim.GetComponentInChildren<Animation>()["DialogOpen"];
			anim.time = anim.length;
			anim.speed = -1;
			PupUpGrowAnim.GetComponentInChildren<Animation>().Play();
			Destroy(PupUpGrowAnim,anim.length);
			break;
		}
	}
}
