using UnityEngine;

/// <summary>
/// Shows story text one line at a time. When the lines run out, it calls funcName on delegateObj.
/// </summary>
public class ConversationController : MonoBehaviour {

	MonoBehaviour		delegateObj;				// デリゲート元
	string				funcName;					// デリゲートメソッド名
	GameObject			textObj;					// テキストオブジェクト
	GameObject			nextObj;					// 次へボタン
	talkManager			tm;							// 会話コントローラ

	bool				isEnd = false;				// 会話がおわったか？


	void Awake()
	{
		// GameObject.Find searches the whole scene by name and takes the first active "next". It
		// must be active at Awake, or the lookup returns null.
		nextObj = GameObject.Find("next");
		// Requires a child at "panel/text" with a talkText component.
		textObj = gameObject.transform.Find("panel/text").gameObject;
		tm = GetComponent<talkManager>();
		// The next button stays hidden until the current line finishes.
		nextObj.SetActive(false);
	}

	// Use this for initialization
	void Start () {
		// OnEnd is passed by name, so renaming OnEnd breaks the callback silently.
		textObj.GetComponent<talkText>().SetEndDelegate(this, "OnEnd");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// テキストパスをセットする
	/// </summary>
	public void SetTextPath(string path){
		// GetTextAutoInc reads the first line and advances, so the next call returns line two.
		tm.SetTextAsset(path);
		textObj.GetComponent<talkText>().SetText(tm.GetTextAutoInc());
		// isEnd is reset because a new line is now being shown.
		isEnd = false;
	}

	/// <summary>
	/// 次へボタンタップ時のデリゲートメソッド
	/// </summary>
	public void EndDelegeteFunc( MonoBehaviour obj, string func ){
		// Must be called before the last line is passed. Otherwise SendMessage is sent to a null
		// object.
		delegateObj = obj;
		funcName = func;
	}

	/// <summary>
	/// テキスト表示終了時の処理
	/// </summary>
	void OnEnd(){
		// Set by talkText when a line finishes. The next tap advances instead of skipping.
		isEnd = true;
		nextObj.SetActive(true);
	}

	/// <summary>
	/// タップされた時の処理
	/// </summary>
	void OnTap(){
		// A tap while a line is still showing only skips it. A tap after the line ends moves on.
		if( isEnd ){
			// テキストが最後になったか確認
			string str = tm.GetTextAutoInc();
			// An empty string marks the end of the text.
			if( str != string.Empty ){
				// 次へボタン非表示
				nextObj.SetActive(false);
				// テキスト表示
				textObj.GetComponent<talkText>().SetText(str);
				// Cleared so the next tap skips within the new line.
				isEnd = false;
			}
			else{
				// 次へボタンを押した時のメソッドを呼ぶ
				delegateObj.SendMessage(funcName);
			}
		}
		else{
			// Skip is expected to end the line and trigger OnEnd.
			textObj.GetComponent<talkText>().Skip();
		}
	}

	/// <summary>
	/// スキップがタップされた時の処理
	/// </summary>
	void OnButtonSkip(){
		// Jumps straight to the last line. isEnd is not reset here.
		textObj.GetComponent<talkText>().SetText(tm.GetTextLast());
	}
}
