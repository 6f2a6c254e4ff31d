/*
 * Drives a label with the TypewriterEffect on the same object. SetText restarts the typing, Skip
 * finishes it at once, and SetEndDelegate adds a method that runs when typing ends.
 */
using UnityEngine;

public class talkText : MonoBehaviour {

	private TypewriterEffect te;
	private UILabel			 label;

	private GameObject	delegateObj = null;	// 終了デリゲート
	private string		funcName = null;

	void Awake()
	{
		te = GetComponent<TypewriterEffect>();
		label = GetComponent<UILabel>();

		// Starts empty, so nothing shows before SetText.
		label.text = string.Empty;
	}

	// Use this for initialization
	void Start () {

	}



	// テキストをセット
	public void SetText(string text )
	{
		label.text = text;
		te.Reset();
	}

	public void Skip()
	{
		te.Finish();

	}

	public void SetEndDelegate( MonoBehaviour obj, string func)
	{
		EventDelegate ed = new EventDelegate();

		ed.target = obj;
		ed.methodName = func;
		te.onFinished.Add(ed);

	}
	
	// Update is called once per frame
	void Update () {

	}
}
