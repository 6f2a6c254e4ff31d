using UnityEngine;

/// <summary>
/// Serial list.
/// </summary>
public class SerialList : ListController {
	/// <summary>
	/// The delegate object.
	/// </summary>
	private GameObject delegateObj;

	/// <summary>
	/// The name of the method.
	/// </summary>
	private string methodName;

	/// <summary>
	/// The open popup object.
	/// </summary>
	private GameObject openPopupObj;

	/// <summary>
	/// The close popup object.
	/// </summary>
	private GameObject closePopupObj;

	/// <summary>
	/// The result popup object.
	/// </summary>
	private GameObject resultPopupObj;

	/// <summary>
	/// The select code.
	/// </summary>
	private int selectCode;

	/// <summary>
	/// Open the specified obj and method.
	/// </summary>
	public void Open (GameObject obj=null, string method="") {
		obj.SetActive (true);
		DpUtility.AnimationPlay( obj.transform.Find ("Parent").animation, "DialogMove1", false, 1.0f);
		obj.transform.Find ("Collider").gameObject.SetActive (true);
		openPopupObj = obj;
		foreach (UIButton b in obj.GetComponentsInChildren<UIButton>()) {
			EventDelegate.Add (b.onClick, OnButton);
		}
		// Opend runs after the animation length, so a second Open before then points openPopupObj
		// at the later pop-up.
		Invoke ("Opend", obj.transform.Find ("Parent").animation ["DialogMove1"].length);
	}

	/// <summary>
	/// Opend this instance.
	/// </summary>
	private void Opend()
	{
		openPopupObj.transform.Find ("Collider").gameObject.SetActive (false);
		openPopupObj.SetActive (true);
	}

	/// <summary>
	/// Close the specified obj and only.
	/// </summary>
	public void Close(GameObject obj, bool only=false)
	{
		closePopupObj = obj;
		obj.transform.Find ("Collider").gameObject.SetActive (true);
		DpUtility.AnimationPlay (obj.transform.Find ("Parent").animation, "DialogMove1", true, 1.0f);
		Invoke ("Closed", obj.transform.Find ("Parent").animation ["DialogMove1"].length);
		if (!only) {
			GameObject.Find ("Controller").GetComponent<OtherPage>().Open();
		}
	}

	/// <summary>
	/// Closed this instance.
	/// </summary>
	private void Closed()
	{
		closePopupObj.transform.Find ("Collider").gameObject.SetActive (false);
		closePopupObj.SetActive (false);
	}

	/// <summary>
	/// Raises the button event.
	/// </summary>
	public void OnButton () {
		var str = UIButton.current.name;
		switch (str) {
		case "bar_CM":
			// Row names are objName followed by the id, so this assumes objName is "item_" and the
			// rest parses as an int.
			selectCode = int.Parse(UIButton.current.transform.parent.name.Substring("item_".Length));
			// The list stays open under the entry pop-up: the reply to SendButton comes back to this
			// object, and a message does not reach an inactive one.
			Open( this.transform.parent.Find ("menu_pop02").gameObject );
			Share.get().sound.PlaySound(0, 25);
			break;
		case "SendButton":
			// The entry form label is sent as typed together with the chosen id; the reply calls
			// back one of the two methods below by name.
			GameUtility.SendUseSerial(this.gameObject, "SendSerialResponceOk", "SendSerialResponceNg", selectCode, transform.parent.Find ("menu_pop02/Parent/EntryForm/Label").GetComponent<UILabel>().text);
			Share.get().sound.PlaySound(0, 26);
			break;
		case "CloseButton":
			Open(this.gameObject);
			Close(this.transform.parent.Find ("menu_pop02").gameObject, true);
			Share.get().sound.PlaySound(0, 27);
			break;
		case "OkButton":
			DpUtility.AnimationPlay( resultPopupObj.animation, "DialogMove2", true, 1.0f);
			// The result pop-up is destroyed only after its closing animation has played out.
			Destroy (resultPopupObj, resultPopupObj.animation ["DialogMove2"].length);
			Open (this.gameObject);
			Share.get().sound.PlaySound(0, 26);
			break;
		}
	}

	/// <summary>
	/// Sends the serial responce ok.
	/// </summary>
	private void SendSerialResponceOk()
	{
		resultPopupObj = DpUtility.Clone( (GameObject)Resources.Load("Prefab/pop01"), GameObject.Find("PopUpParent").transform, false );
		resultPopupObj.transform.Find ("pop/text").GetComponent<UILabel> ().text = "シリアルコードを確認しました。\nプレゼントボックスから\n特典の受け取りができます。";
		foreach (UIButton b in resultPopupObj.GetComponentsInChildren<UIButton>()) {
			EventDelegate.Add (b.onClick, OnButton);
		}

		DpUtility.AnimationPlay (resultPopupObj.animation, "DialogMove2", false, 1.0f);
		Close (this.transform.parent.Find ("menu_pop02").gameObject, true);
	}

	/// <summary>
	/// Sends the serial responce ng.
	/// </summary>
	private void SendSerialResponceNg()
	{
		resultPopupObj = DpUtility.Clone( (GameObject)Resources.Load("Prefab/pop01"), GameObject.Find("PopUpParent").transform, false );
		resultPopupObj.transform.Find ("pop/text").GetComponent<UILabel> ().text = "シリアルコードに誤りがあります。\nご確認の上、\n再度お試しください。";
		foreach (UIButton b in resultPopupObj.GetComponentsInChildren<UIButton>()) {
			// The handler is set on the first entry of onClick, so it replaces a delegate already
			// there rather than adding another.
			b.onClick.Add( new EventDelegate() );
			b.onClick[0].Set( this, "OnButton" );
		}

		Close (this.transform.parent.Find ("menu_pop02").gameObject, true);
	}
	
	/// <summary>
	/// Updates the data of the list.
	/// </summary>
	public void UpdateListData(int i, Param.CardData cd){
		dataList[i] = cd;
	}

	/// <summary>
	/// Gets the now page.
	/// </summary>
	public int GetNowPage() {
		return page;
	}

	/// <summary>
	/// Gets the max page.
	/// </summary>
	public int GetMaxPage() {
		// Integer division, so with ITEM_MAX 10 and 25 entries this gives 2.
		return dataList.Count / ITEM_MAX;
	}

	/// <summary>
	/// Gets the list.
	/// </summary>
	public object GetList(int i) {
		return dataList [i];
	}

	public enum SORT
	{
		GET,
		LV,
		FAVORITE,
		MODELS,
		ATTRIBUTE,
		ATK,
		HP,
		REA,
		SP,
	}

	/// <summary>
	/// Sets the object data.
	/// </summary>
	protected override void SetObjData( Transform obj, int dataNum )
	{
		Param.Infomation iterm = (Param.Infomation)dataList[ dataNum ];

		obj.name = objName + iterm.id;
		obj.transform.Find ("bar_CM/day").GetComponent<UILabel> ().text = iterm.end_date;

		foreach (UIButton b in obj.GetComponentsInChildren<UIButton>()) {
			b.onClick.Add (new EventDelegate (this, "OnButton"));
		}
	}
	
	/// <summary>
	/// Lists the data update.
	/// </summary>
	protected override void ListDataUpdate()
	{
		for (int i = 0; i < Share.get().param.InfometionList.Count; i++) {
			dataList.Add (Share.get().param.InfometionList [i]);
		}
	}
	
	/// <summary>
	/// Work the data delete.
	/// </summary>
	protected override bool WorkDataDelete( object data, int id )
	{
		// Casts to CardData although the rows hold Infomation entries, so the data passed here
		// must be CardData.
		if ( ((Param.CardData)data).Select == 2 ) return true;
		return false;
	}
	
	/// <summary>
	/// Globals the data delete.
	/// </summary>
	protected override void GlobalDataDelete( int id ){
	}
	
	/// <summary>
	/// Ines the end.
	/// </summary>
	protected override void InitEnd()
	{
	}
}
