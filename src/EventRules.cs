/*
 * Shows an event rules dialog. Open stores an optional callback, wires the child buttons to
 * OnButton and plays DialogMove1 forward; when the clip ends, Opend opens a web view for
 * infomationId, using the bg child as the margin object. Close cancels a pending Opend, closes the
 * web view and plays the clip backward, then Closed sends the callback and hides the dialog.
 */
using UnityEngine;

public class EventRules : MonoBehaviour {

	GameObject delegateObj;
	string methodName;
	public int infomationId;

	public void Open(int infoId, GameObject obj = null,string method = "")
	{
		delegateObj = obj;
		methodName = method;
		gameObject.SetActive(true);
		// ボタンのデリゲート設定
		UIButton[] buttons = transform.GetComponentsInChildren<UIButton>();
		foreach (UIButton button in buttons) {
			EventDelegate.Add(button.onClick, OnButton);
		}

		// アニメーション
		{
			AnimationState state = gameObject.GetComponent<Animation>()["DialogMove1"];
			state.time = 0f;
			state.speed = 1f;
			gameObject.GetComponent<Animation>().Play();


			infomationId = infoId;

			// The web view opens only after the open animation has finished.
			Invoke("Opend", state.length);
		}
	}
	void Opend()
	{
		GameObject controller = GameObject.Find("Controller");
		Debug.Log("<color=red>OpenUrl:http://notice.example/home/notice/detail/"+ infomationId + "</color>");
		controller.GetComponent<WebViewController>().OpenWebView("http://notice.example/home/notice/detail/" + infomationId);
		controller.GetComponent<WebViewController>().SetMargineObject(transform.Find("bg").gameObject);
	}

	void Start () {
		
	}

	void Update () {
	
	}

	public void Close()
	{
		// Cancelling prevents a pending Opend from opening the web view after the dialog has
		// closed early.
		CancelInvoke("Opend");
		AnimationState state = gameObject.GetComponent<Animation>()["DialogMove1"];
		state.time = state.length;
		state.speed = -1f;
		gameObject.GetComponent<Animation>().Play();
		Invoke("Closed", state.length);
		GameObject controller = GameObject.Find("Controller");
		controller.GetComponent<WebViewController>().CloseWebView();
	}

	void Closed()
	{
		if (delegateObj != null && methodName != string.Empty) {
			delegateObj.SendMessage(methodName);
		}
		gameObject.SetActive(false);
	}

	void OnButton()
	{
		switch (UIButton.current.name) {
		case "ButtonReward":
			Close();
			// Opens the reward dialog with default arguments, which means no callback and the
			// point mode.
			GameObject.Find("PopUpParent").transform.Find("quest_event_reward").GetComponent<EventReward>().Open();
			Share.get().sound.PlaySound(0, 26);
			break;
		case "ButtonGotoEvent":
			Close();
			Share.get().sound.PlaySound(0, 26);
			break;
		}
	}
}
