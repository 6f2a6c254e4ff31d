/*
 * Runs an NGUI scroll list by cloning a template item under a grid and tracking each clone as an
 * ItemParam in _objList. Awake resolves scrollObj, grid and item, and Start records the starting
 * clip position, so both must run before items are created. Each frame Update follows the panel's
 * clipOffset: it shifts the grid collider with the drag and activates only items inside the
 * visible band. Creating or deleting items disables the collider briefly, and InvokeEnabled later
 * re-enables it and resets recty to force a visibility pass. sort reorders the grid by renaming
 * items after one integer key, without changing _objList order.
 */
using UnityEngine;
using System.Collections;
using System;

public class scrollController : MonoBehaviour {

	public GameObject grid = null;
	public GameObject item = null;
	public GameObject scrollObj = null;

	/// <summary>
	/// ItemParam entries in creation order. Indexes passed to the getters, GetParam and
	/// CreateSortParam refer to this order.
	/// </summary>
	ArrayList _objList;
	/// <summary>
	/// Scratch list of {index, key} pairs rebuilt by each sort call.
	/// </summary>
	ArrayList view;	//sortで使用する

	BoxCollider	gridCollider;

	UIPanel scrollPanel;

	Vector3 baseCenter;

	/// <summary>
	/// Extra margin above and below the clip area, so items just outside it stay active.
	/// </summary>
	public float offetY = 128f; //　オフセット分の見えない分

	float dragOffsetY;
	/// <summary>
	/// Last value of clipOffset.y + height seen by Update. A value of -1 forces the next visibility
	/// pass.
	/// </summary>
	float recty;

	/// <summary>
	/// Baseline of clipOffset.y + height, taken in Start.
	/// </summary>
	float starty;
	
	public GameObject delegateObj = null;
	public string	delegateFunc = null;
	
	// ボタン使うかのフラグ
	public bool useItemButton = false;

	void Awake()
	{
		_objList = new ArrayList();
		view = new ArrayList();

		// scrollObjが無い場合は、自身
		if( scrollObj == null )
		{
			scrollObj = gameObject;
		}

		// gridがない場合はscrollObjから探す
		if( grid == null )
		{
			grid = scrollObj.transform.Find("grid").gameObject;
		}

		// itemがない場合はgridから探す
		if( item == null )
		{
			item = grid.transform.Find("item").gameObject;
		}

		// レンダリング崩れ防止の為にクリッピングパネルのコンポーネント取得
		scrollPanel = scrollObj.GetComponent<UIPanel>();

		// islandグリッドのcolliderを取得(スクロールでのドラッグ範囲の変化に対応)
		gridCollider = grid.GetComponent<BoxCollider>();
	}

	// Use this for initialization
	void Start () {
		// ボタンがあるなら親を付ける
		if( useItemButton == true )
		{
			// Wires the template's click to OnItem with the template passed as the argument, so
			// later clones carry the same handler.
			if( item.GetComponent<UIButton>() == null )
			{
				// param[0]が親obj
				UIButton comp = item.AddComponent<UIButton>();
				comp.onClick.Add(new EventDelegate());
				comp.onClick[0].target = this;
				comp.onClick[0].methodName = "OnItem";
				comp.onClick[0].parameters[0].obj = item;
			}
			else
			{
				UIButton comp = item.GetComponent<UIButton>();
				comp.onClick.Add(new EventDelegate());
				comp.onClick[0].target = this;
				comp.onClick[0].methodName = "OnItem";
				comp.onClick[0].parameters[0].obj = item;
			}
		}

		// Starting collider center. Update offsets it by the drag amount.
		dragOffsetY = gridCollider.center.y;
		baseCenter = gridCollider.center;

		// list 整列 通常では初めのUpdateで整列してくれるが・・・ポジションが崩れていたので
		grid.GetComponent<UIGrid>().Reposition();

		starty = scrollPanel.clipOffset.y + scrollPanel.height;

		// 雛形は名前を変えておく
		this.item.name = this.item.name + string.Empty;
		this.item.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {

		// Moves the collider center with the scroll, so the area that accepts drags follows the
		// visible region.
		if( dragOffsetY != scrollPanel.clipOffset.y )
		{
			dragOffsetY = scrollPanel.clipOffset.y;
			// islandグリッドのBoxCollider中心位置をドラッグ量○○ずらす
			gridCollider.center = new Vector3(baseCenter.x, baseCenter.y + dragOffsetY, baseCenter.z);
		}

		// スクロールパネルの位置を調整
		float nowy = scrollPanel.clipOffset.y + scrollPanel.height;	// ドラッグで変更される値
		if( recty != nowy )
		{
			recty = nowy;
			// Worked example: starty 400 (offset 0, height 400) and clipOffset.y -200 give nowy
			// 200, so ys = 200 - 400 + 128 = -72 and ye = -72 - 400 - 256 = -728.
			float ys =  recty - starty + offetY;	// スクロールの上部限界
			float ye = ys - scrollPanel.height - offetY * 2;	// スクロールの一番低い座標

			// Items whose local y lies strictly between ye and ys stay active, and the rest are
			// hidden. The first and last items are kept active, presumably so the grid bounds stay
			// intact.
			for( int cnt = 0 ; cnt < _objList.Count ; cnt++ )
			{
				float pos = ((ItemParam)_objList[cnt]).obj.transform.localPosition.y;
				if( ( ys > pos && ye < pos  ) 
				   || (cnt == 0 || cnt == _objList.Count-1) )	//　一番上と下のアイテムは必ずセットする
				{
					((ItemParam)_objList[cnt]).obj.SetActive( true );
				}
				else
				{
					((ItemParam)_objList[cnt]).obj.SetActive( false );
				}
			}
		}
	}

	// 強制更新Update
	public void ForceUpdate()
	{
		// Only changes anything when the clip offset has moved or recty was reset.
		Update();
	}

	// アイテム生成
	public void CreateItem(int cnt)
	{
		// A count of zero creates nothing, but the collider toggle and reposition below still run.
		for( int cntc = 0 ; cntc < cnt ; cntc++ )
		{
			GameObject anNewObj = CreateItemOne();
		}
		
		// すぐcolliderを操作するとおかしくなるので、０・１秒後に行う
		gridCollider.enabled = false;
		// InvokeEnabled re-enables the collider and forces a visibility pass once the new layout
		// has settled.
		base.Invoke("InvokeEnabled", 0.1f);
		
		// リポジション
		grid.GetComponent<UIGrid>().Reposition();
		grid.GetComponent<UIGrid>().repositionNow = true;
	}
	
	// アイテム生成
	public void CreateItem()
	{
		CreateItemOne();
		
		// すぐcolliderを操作するとおかしくなるので、０・１秒後に行う
		gridCollider.enabled = false;
		base.Invoke("InvokeEnabled", 0.1f);
		
		// リポジション
		grid.GetComponent<UIGrid>().Reposition();
		grid.GetComponent<UIGrid>().repositionNow = true;
	}
	
	/// <summary>
	/// Clones the template, parents it to the grid at the template's position and scale, and
	/// registers it.
	/// </summary>
	private GameObject CreateItemOne()
	{
		// プレートの複製
		GameObject anNewObj = Instantiate(item) as GameObject;
		// プレートをグリッドの子にする
		anNewObj.transform.parent = grid.transform;
		// プレートの位置のセット
		anNewObj.transform.localPosition = item.transform.localPosition;
		anNewObj.transform.localScale = item.transform.localScale;
		// プレートの名前を設定し子にする
		anNewObj.name = anNewObj.name.Replace("(Clone)", string.Empty) + String.Format("{0:D4}", _objList.Count);



		// 子の時に新規作成するオブジェクトはActive
		anNewObj.SetActive(true);
		
		// The zero-padded suffix, for example 0003 when three items exist, makes creation order
		// match string order.
		_objList.Add( new ItemParam( anNewObj ) );
		grid.GetComponent<UIGrid>().AddChild( anNewObj.transform, true );

		return anNewObj;
	}
	
	// colliderを復活させる
	void InvokeEnabled()
	{
		gridCollider.enabled = true;
		// Update compares recty with a clip sum, so -1 forces a fresh pass.
		recty = -1;	//Update内で位置を調整させて再表示するため
	}

	//　アイテムを押したときに履行する。
	public void OnItem( GameObject obj )
	{
		// parameter.obj指定でGameObjectが渡ってくる
		if( delegateObj != null )
		{
			// Forwards the clicked object to the method named by delegateItemOn. Nothing is sent
			// until a target is set.
			delegateObj.SendMessage(delegateFunc, obj);
		}
	}

	//　押したときに呼ばれる関数設定
	public void delegateItemOn( GameObject obj, string func )
	{
		this.delegateObj = obj;
		this.delegateFunc = func;
	}
	
	/// <summary>
	/// Activates the item first, because GetComponentInChildren skips inactive objects by default.
	/// </summary>
	public UISprite getItemUISprite(int cnt)
	{
		if( cnt < _objList.Count )
		{
			((ItemParam)_objList[cnt]).obj.SetActive( true );
			return ((ItemParam)_objList[cnt]).obj.GetComponentInChildren<UISprite>();
		}
		else
		{
			Debug.Log("<color=red>Error:getItemSprite out of index. " + "cnt=" + cnt + "</color>");
			return null;
		}
	}
	
	public UITexture getItemUITexture(int cnt)
	{
		if( cnt < _objList.Count )
		{
			((ItemParam)_objList[cnt]).obj.SetActive( true );
			return ((ItemParam)_objList[cnt]).obj.GetComponentInChildren<UITexture>();
		}
		else
		{
			Debug.Log("<color=red>Error:getItemUITexture out of index. " + "cnt=" + cnt + "</color>");
			return null;
		}
	}

	public GameObject getItemGameObject(int cnt)
	{
		if( cnt < _objList.Count )
		{
			((ItemParam)_objList[cnt]).obj.SetActive( true );
			return ((ItemParam)_objList[cnt]).obj;
		}
		else
		{
			Debug.Log("<color=red>Error:getItemUITexture out of index. " + "cnt=" + cnt + "</color>");
			return null;
		}
	}

	// アイテムの個数を取得
	public int getItemCount()
	{
		// Null check so the method also works before Awake has run.
		return _objList == null ? 0 : _objList.Count;
	}

	// 指定の位置のパラメータが(int)のアイテムを削除
	public void DeleteItemParam(int pos, int param)
	{
		// Removes only the first item whose key at pos equals param. Every item reached by the
		// loop needs param set through CreateSortParam.
		for( int cnt = 0 ; cnt < getItemCount() ; cnt++ )
		{
			if( ((ItemParam)_objList[cnt]).param[pos] == param )
			{
				grid.GetComponent<UIGrid>().RemoveChild( ((ItemParam)_objList[cnt]).obj.transform );	// なんかいらん気がする
				Destroy(((ItemParam)_objList[cnt]).obj);
				_objList.RemoveAt(cnt);
				
				break;
			}
		}

		// Reactivates every remaining item. The collider re-enable afterwards resets recty, so
		// Update hides off-screen items again.
		for( int cnt = 0 ; cnt < getItemCount() ; cnt++ )
		{
			((ItemParam)_objList[cnt]).obj.SetActive( true );
		}

		gridCollider.enabled = false;
		base.Invoke("InvokeEnabled", 0.2f);

		grid.GetComponent<UIGrid>().repositionNow = true;
	}

	// ドラッグスプリング中かどうか
	public bool IsDragSpringMove()
	{
		return scrollObj.GetComponent<SpringPanel>() != null && scrollObj.GetComponent<SpringPanel>().enabled == true;
	}

	/// <summary>
	/// Assigns keys to an item only once; later calls for the same index are ignored. The list
	/// entry gets an element-wise copy, and the component added to the object gets the data array
	/// itself.
	/// </summary>
	public void CreateSortParam( int cnt, int[] data )
	{
		if( ((ItemParam)_objList[cnt]).param == null )
		{
			((ItemParam)_objList[cnt]).param = new int[data.Length];
			for( int cnt1 = 0 ; cnt1 < data.Length ; cnt1++ )
			{
				((ItemParam)_objList[cnt]).param[cnt1] = data[cnt1];
			}
			ItemParam comp = ((ItemParam)_objList[cnt]).obj.AddComponent<ItemParam>();
			comp.param = data;
		}
	}

	/// <summary>
	/// The cnt index follows creation order, not the order shown after sort.
	/// </summary>
	public int GetParam( int cnt, int pos )
	{
		if( cnt < _objList.Count )
		{
			return ((ItemParam)_objList[cnt]).param[pos];
		}
		else
		{
			Debug.Log("<color=red>Error:getItemUITexture out of index. " + "cnt=" + cnt + "</color>");
			return 0;
		}
	}

	public void sort( int paramPos, bool ascendingOder = true )
	{
		// Builds {creation index, key} pairs so each item can be renamed by its sorted rank.
		view.Clear();
		for( int cnt = 0 ; cnt < _objList.Count ; cnt++ )
		{
			int[] param = {cnt, ((ItemParam)_objList[cnt]).param[paramPos] };
			view.Add( param );
		}
		
		// 指定の小さい物が左となる
		view.Sort( new MyClassComparerByNum() );
		
		// Example: keys [5, 2, 9] sort to pairs (1,2), (0,5), (2,9), so item 1 becomes item0000,
		// item 0 becomes item0001 and item 2 becomes item0002.
		for( int cnt = 0 ; cnt < _objList.Count ; cnt++ )
		{
			int[] param = (int[])view[cnt];
			// ソート関数内はString型の大小比較で格納する
			((ItemParam)_objList[param[0]]).obj.name = "item" + String.Format("{0:D4}", cnt);
		}

		// The grid orders children with these name comparisons, and zero padding keeps string
		// order equal to rank order.
		if( ascendingOder == true )
		{
			grid.GetComponent<UIGrid>().onCustomSort = SortByName;	// 左から(指定の)が小さい
		}
		else
		{
			grid.GetComponent<UIGrid>().onCustomSort = SortByNameDesc;	// 左から(指定の)がデカい
		}
		
		grid.GetComponent<UIGrid>().Reposition();
		recty = -1;	//Update内で位置を調整させて再表示するため
	}


	// クリア
	public void Clear()
	{
		// Destroys each item's object before the list itself is emptied.
		for( int cnt = 0 ; cnt < getItemCount() ; cnt++ )
		{
			((ItemParam)_objList[cnt]).Clear();
		}
		if( _objList != null )
		{
			_objList.Clear();
		}
		grid.GetComponent<UIGrid>().Reposition();
		grid.GetComponent<UIGrid>().repositionNow = true;
	}

	/// <summary>
	/// Reversed name comparison for descending grid order.
	/// </summary>
	public static int SortByNameDesc( Transform a, Transform b )
	{
		return string.Compare(b.name, a.name);
	}
	
	public static int SortByName( Transform a, Transform b )
	{
		return string.Compare(a.name, b.name);
	}
	
	/// <summary>
	/// Compares GameObjects by name without regard to case.
	/// </summary>
	public class WaypointComparer : IComparer {
		int IComparer.Compare(object x, object y) {
			return new CaseInsensitiveComparer().Compare(((GameObject)x).name, ((GameObject)y).name);
		}
	}
	
    /// <summary>
    /// Orders {index, key} pairs by key, smaller first.
    /// </summary>
    private class MyClassComparerByNum : IComparer
    {
        public MyClassComparerByNum()
		{
		}

        public int Compare( object x, object y)
        {
			int[] a = x as int[];
			int[] b = y as int[];

			return a[1] - b[1];	// 左が小さいと左
		}
    }
}
