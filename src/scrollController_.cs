/*
 * Manages clones of a template item inside an NGUI scroll panel. init finds the grid, template and
 * panel, points the template's UIButtonMessage at OnItem, and hides the template. CreateItem and
 * the InstanceObjects coroutine clone the template under the grid and wrap each clone in an
 * ItemParam_ kept in _objList. Update keeps active only the clones near the visible clip region.
 * Callers register objects and method names, which are reached through SendMessage on clicks and
 * during or after asynchronous loading. sort renames clones by a stored key and makes the UIGrid
 * order them by name. Update and most members use fields that init sets.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class scrollController_ : MonoBehaviour {
	
	public GameObject grid;
	public GameObject item;
	public GameObject scrollObj;
	/// <summary>
	/// Margin in local units that widens the range Update treats as visible.
	/// </summary>
	public float offetY = 128.0f;
	/// <summary>
	/// Holds ItemParam_ wrappers in creation order; the index is the item number the getters and
	/// sort use.
	/// </summary>
	ArrayList _objList;
	/// <summary>
	/// Scratch list of [index, key] pairs that sort uses.
	/// </summary>
	ArrayList view;

	BoxCollider  gridCollider;
	UIPanel scrollPanel;
	Vector3 baseCenter;
	float dragOffsetY;
	float recty;
	float starty;
	
	public GameObject delegateObj;
	public string delegateFunc;
	public GameObject delegateLoadObj;
	public string delegateLoadFunc;
	public GameObject delegateLoadOneObj;
	public string delegateLoadOneFunc;
	public bool useItemButton;
	public int count;

	public void init(){
		_objList = new ArrayList ();
		view = new ArrayList ();
		if (scrollObj == null) {
			scrollObj = this.gameObject;
		}
		if (grid == null) {
			grid = scrollObj.transform.Find ("grid").gameObject;
		}
		if (item == null) {
			item = scrollObj.transform.Find ("Card").gameObject;
		}

		if (item.GetComponent<UIButtonMessage> () == null) {
			UIButtonMessage msg = item.AddComponent<UIButtonMessage> ();
			msg.target = this.gameObject;
			msg.functionName = "OnItem";
		} else {
			UIButtonMessage msg = item.GetComponent<UIButtonMessage> ();
			msg.target = this.gameObject;
			msg.functionName = "OnItem";
		}

		scrollPanel = scrollObj.GetComponent<UIPanel> ();
		gridCollider = grid.GetComponent<BoxCollider> ();
		dragOffsetY = gridCollider.center.y;
		baseCenter = gridCollider.center;
		Debug.Log ("<color=red>baseCenter=" + baseCenter + "</color>");
		grid.GetComponent<UIGrid> ().Reposition ();
		// Sets the reference top edge; Update measures scrolling against it.
		starty = scrollPanel.clipOffset.y + scrollPanel.height;
		item.name = item.name + string.Empty;
		// Every clone inherits this component, and CreateSortParam copies arrays into it.
		item.AddComponent<ItemParam_> ();
		item.SetActive (false);
	
	}

	void Update () {
		// Moves the collider with the clip offset. For example, with base centre y 10 and clip
		// offset y -200, the centre y becomes -190.
		if (dragOffsetY != scrollPanel.clipOffset.y) {
			dragOffsetY = scrollPanel.clipOffset.y;
			gridCollider.center = new Vector3 (baseCenter.x, baseCenter.y + dragOffsetY, baseCenter.z);
		}

		float recty_new = scrollPanel.clipOffset.y + scrollPanel.height;
		if (recty != recty_new) {
			recty = recty_new;
			// Example: starty 800 (offset 0, height 800). After scrolling to clip offset -400,
			// recty is 400, minY is -272 and maxY is -272 - 800 - 192 = -1264. Clones whose local
			// y lies between those bounds stay active.
			float minY = recty - starty + offetY;
			float maxY = minY - scrollPanel.height - offetY*1.5f;
			for (int i = 0; i < _objList.Count; i++) {
				float y = ((ItemParam_)_objList [i]).obj.transform.localPosition.y;
				// The first and last clones stay active whatever their position.
				if(( minY > y && maxY < y) ||  ( i == 0 ) || ( i == _objList.Count - 1)) {
					((ItemParam_)_objList [i]).obj.SetActive (true);
				} else {
					((ItemParam_)_objList [i]).obj.SetActive (false);
				}
			}
		}
	}

	public void AsymcLoadOneCall(GameObject delObj = null,string func =""){
		delegateLoadOneObj = delObj;
		delegateLoadOneFunc = func;
	}

	public void CreateItemAsymc(int cnt,GameObject delObj = null,string func =""){
		delegateLoadObj = delObj;
		delegateLoadFunc = func;
		// The array only sets how many times InstanceObjects loops; its elements are never read.
		GameObject[] objs = new GameObject[cnt];
		StartCoroutine (InstanceObjects(objs,item,grid.transform));
	}

	public void CreateItem(int cnt){
		for(int i=0;i<cnt;i++){
			GameObject go = CreateItemOne ();
			
		}
		// Setting recty to -1 makes Update recompute visibility on the next frame.
		recty = -1;
		grid.GetComponent<UIGrid> ().Reposition ();        
	}
	
	public void CreateItem(){
		GameObject go = CreateItemOne ();
		recty = -1;
		grid.GetComponent<UIGrid> ().Reposition ();        
	}
	
	GameObject CreateItemOne(){
		GameObject obj = Instantiate(item) as GameObject;
		obj.transform.parent = grid.transform;
		obj.transform.localPosition = item.transform.localPosition;
		obj.transform.localScale = item.transform.localScale;
		obj.name = obj.name.Replace("(Clone)", "_") + _objList.Count;
		obj.SetActive (true);
		_objList.Add (new ItemParam_ (obj));
		return obj;
	}
	
	IEnumerator CreateItemOneCoroutine ()
	{
		GameObject obj = Instantiate(item) as GameObject;
		yield return null;
		obj.transform.parent = grid.transform;
		obj.transform.localPosition = item.transform.localPosition;
		obj.transform.localScale = item.transform.localScale;
		obj.name = obj.name.Replace("(Clone)", "_") + _objList.Count;
		obj.SetActive (true);
		_objList.Add (new ItemParam_ (obj));
	}

	public IEnumerator InstanceObjects(GameObject[] objects,GameObject obj,Transform self)
	{
		// count starts at the current list size, so the load-one callback receives each new
		// clone's index.
		count = _objList.Count;
		Debug.Log ("<color=red>Count:" + count + "</color>");
		foreach (GameObject objs in objects)
		{
			GameObject createObj = (GameObject)Instantiate(obj);
			createObj.transform.parent = self;
			createObj.transform.localPosition = item.transform.localPosition;
			createObj.transform.localScale = item.transform.localScale;
			// Reads the template's own name, which has no (Clone) suffix, so a template named Card
			// gives Card3 here, while CreateItemOne gives Card_3.
			createObj.name = obj.name.Replace("(Clone)", "_") + _objList.Count;
			createObj.SetActive (true);
			_objList.Add (new ItemParam_ (createObj));

			if (delegateLoadOneObj != null) {
				delegateLoadOneObj.SendMessage (delegateLoadOneFunc,count);
			}

			count++;
			recty = -1;
			grid.GetComponent<UIGrid> ().Reposition ();        
			// Creates one clone per frame, so a large count spreads over several frames.
			yield return null;
		}
		self.gameObject.SetActive(true);
		recty = -1;
		grid.GetComponent<UIGrid> ().Reposition ();    
		// Sends the completion callback with no argument, after every clone exists.
		if (delegateLoadObj != null) {
			delegateLoadObj.SendMessage (delegateLoadFunc);
		}
	}

	public void GridCollider()
	{
		// Turns the collider off for 0.1 seconds; InvokeEnabled turns it back on.
		gridCollider.enabled = false;
		Invoke ("InvokeEnabled",0.1f);
	}
	
	void InvokeEnabled()
	{
		gridCollider.enabled = true;
	}

	/// <summary>
	/// UIButtonMessage passes the clicked clone here, and it is forwarded to the registered
	/// delegate.
	/// </summary>
	public void OnItem(GameObject obj){
		if (delegateObj != null) {
			delegateObj.SendMessage(delegateFunc,obj);
		}
	}

	public void delegateItemOn(GameObject obj,string func){
		delegateObj = obj;
		delegateFunc = func;
	}

	public UISprite getItemUISprite(int cnt){
		// Also activates the item, which Update may hide again once the clip position changes.
		if (cnt < _objList.Count) {
			((ItemParam_)_objList [cnt]).obj.SetActive (true);
			return ((ItemParam_)_objList [cnt]).obj.GetComponentInChildren<UISprite> ();
		} else {
			Debug.Log("<color=red>Error:getItemSprite out of index. cnt=" + cnt + "</color>");
			return null;
		}
	}

	public void SetSpriteName(int cnt,string str){
		// Sets the shown sprite and the button's normal sprite, so the button's normal state shows
		// the same sprite.
		getItemUISprite (cnt).spriteName = str;
		if (cnt < _objList.Count) {
			((ItemParam_)_objList [cnt]).obj.GetComponent<UIButton> ().normalSprite = str;
		}
	}

	public UITexture getItemUITexture(int cnt){
		if (cnt < _objList.Count) {
			((ItemParam_)_objList [cnt]).obj.SetActive (true);
			return ((ItemParam_)_objList [cnt]).obj.GetComponentInChildren<UITexture> ();
		} else {
			Debug.Log("<color=red>Error:getItemUITexture out of index. cnt=" + cnt + "</color>");
			return null;
		}
	}

	public int getItemCount(){
		if (_objList != null) {
			return _objList.Count;
		} else {
			return 0;
		}
	}

	public GameObject getObject(int objNum){
		return (((ItemParam_)_objList [objNum]).obj);
	}

	public void CreateSortParam(int cnt, int[] data){
		// Fills the arrays only once per item; later calls for the same index are ignored. The
		// wrapper and the clone's own ItemParam_ then share one array.
		if (((ItemParam_)_objList [cnt]).param == null) {
			((ItemParam_)_objList[cnt]).param = new int[data.Length];
			for (int i = 0; i< data.Length; i++) {
				((ItemParam_)_objList[cnt]).param[i] = data[i];
			}
			((ItemParam_)_objList [cnt]).obj.GetComponent<ItemParam_> ().param = ((ItemParam_)_objList [cnt]).param;
		}
	}
	
	public void CreateSortParam(int cnt, string[] data){
		if (((ItemParam_)_objList [cnt]).param2 == null) {
			((ItemParam_)_objList[cnt]).param2 = new string[data.Length];
			for (int i = 0; i< data.Length; i++) {
				((ItemParam_)_objList[cnt]).param2[i] = data[i];
			}
			((ItemParam_)_objList [cnt]).obj.GetComponent<ItemParam_> ().param2 = ((ItemParam_)_objList [cnt]).param2;
		}
	}

	//作成したオブジェクトのソートを行う
	//paramPosは整数値を呼出したいときは0からの並び順、文字列なら整数値の数に続く並び順
	//ascendingOrderはtrueなら昇順、falseなら降順（デフォルトはtrue)
	public void sort(int paramPos, bool ascendingOder = true){
		view.Clear();
		// Keys are numbered ints first, then strings. With three ints and two strings, paramPos 0
		// to 2 picks param[0..2] and 3 picks param2[0]. The split is taken from item 0, so every
		// item needs both arrays.
		if(paramPos < ((ItemParam_)_objList [0]).param.Length){
			for(int i = 0; i < _objList.Count; i++){
				int[] param ={i,((ItemParam_)_objList [i]).param[paramPos]};
				view.Add(param);
			}
			
			view.Sort(new MyClassComparerByNum());
			
			for(int i=0;i<_objList.Count;i++){
				// Renames clones Card_0000, Card_0001 and so on in key order; zero padding keeps
				// name order equal to rank order up to 9999.
				int[] param = (int[])view[i];
				((ItemParam_)_objList [param[0]]).obj.name = "Card_"+string.Format("{0:D4}",i);
			}
			
		}else{
			int num = paramPos - ((ItemParam_)_objList [0]).param.Length;
			for(int i = 0; i < _objList.Count; i++){
				string[] param ={i.ToString(),((ItemParam_)_objList [i]).param2[num]};
				view.Add(param);
			}
			
			// Sorts the pairs by their key string, ignoring case.
			view.Sort(new WaypointComparer());
			
			for(int i=0;i<_objList.Count;i++){
				string[] param = (string[])view[i];
				((ItemParam_)_objList [int.Parse(param[0])]).obj.name = "Card_"+string.Format("{0:D4}",i);
			}
		}
		
		if(ascendingOder){
			grid.GetComponent<UIGrid>().onCustomSort = new Comparison<Transform>(SortByName);
		}else{
			grid.GetComponent<UIGrid>().onCustomSort = new Comparison<Transform>(SortByNameDesc);
		}
		// UIGrid lays out clones by name through the comparison set above, and recty = -1
		// refreshes visibility.
		grid.GetComponent<UIGrid>().Reposition();
		recty = -1;
	}

	private class MyClassComparerByNum : IComparer {
		public MyClassComparerByNum() { }
		public int  Compare( object x, object y ) {
			int[] xx = x as int[];
			int[] yy = y as int[];
			// Orders the pairs by subtracting their int keys.
			return xx[1]-yy[1];
		}
	}
	
	public class WaypointComparer : IComparer
	{
		int IComparer.Compare(object x, object y)
		{
			CaseInsensitiveComparer c = new CaseInsensitiveComparer();
			return c.Compare(((System.Array)x).GetValue(1),((System.Array)y).GetValue(1));
		}
	}


	public void Clear(){
		// Destroys every clone and empties the list, but leaves the template untouched.
		for (int i =0; i < getItemCount (); i++) {
			((ItemParam_)_objList [i]).Clear();
		}
		
		if (_objList != null) {
			_objList.Clear ();
		}
		grid.GetComponent<UIGrid> ().Reposition ();
		grid.GetComponent<UIGrid> ().repositionNow = true;        
		return;
	}

	public void Clear(int param,int kind){
		for (int i =0; i < getItemCount (); i++) {
			// Removes only the first item whose param[kind] equals param, then returns.
			if (((ItemParam_)_objList [i]).param [kind] == param) {
				((ItemParam_)_objList [i]).Clear();
				_objList.RemoveAt(i);
				return;
			}
		}
	}

	public void Reposition(){
		grid.GetComponent<UIGrid> ().Reposition ();
		grid.GetComponent<UIGrid> ().repositionNow = true;    
		// Reactivates every clone; Update hides them again only once the clip position changes.
		for (int i = 0; i < _objList.Count; i++) {
			((ItemParam_)_objList [i]).obj.SetActive (true);
		}
	}

	//降順
	public static int SortByNameDesc(Transform a, Transform b)
	{
		return string.Compare(b.name, a.name);
	}
	
	//昇順
	public static int SortByName(Transform a, Transform b)
	{
		return string.Compare(a.name, b.name);
	}


}
