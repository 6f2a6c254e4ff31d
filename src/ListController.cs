/*
 * Shows one page of data in a scrolling grid built from copies of item, and can keep a pool of
 * only a few screens of copies that it moves as the view scrolls. Subclasses fill dataList in
 * ListDataUpdate and draw each copy in SetObjData. Init loads data, splits it into pages of
 * GetItemMax entries, builds the pool and sizes the scroll hit area. After that, Update recycles
 * copies, and the paging and delete methods change page or dataList and lay the copies out again.
 */
using UnityEngine;
using System.Collections.Generic;

public class ListController : MonoBehaviour
{
	public GameObject ScrollView;
	public Transform item;
	public Transform grid;
	public int ITEM_MAX = 50;
	protected List<object> dataList;
	protected string objName;
	protected int page;
	public GameObject specialItem;

	/// <summary>
	/// Number of entries shown on the current page, not the total data count.
	/// </summary>
	private int listCnt = 0;
	/// <summary>
	/// Index of the page's first entry in dataList, equal to page times GetItemMax; it is added to
	/// every index passed to SetObjData.
	/// </summary>
	private int listOffset = 0;
	private int listItemOffset = 0;		// 先頭に固定で置く枠の数(specialItemがあれば1)

	private float ListRange = 2f;		// 生成するアイテムの範囲
	private List<Transform> objList;
	private bool moveFlg = false;		// 動かさないなら生成しない
	private float gridHeight;
	private float gridWidth;
	private int columnCnt;
	/// <summary>
	/// Scroll y below which no recycling happens; Init sets it to half of panel height times
	/// ListRange plus clip offset.
	/// </summary>
	private int offset = 0;
	private int workCnt = 0;			// 今どこの列にいるか(生成してまわしている場合)		
	private int moveCnt = 0;			// 今制限数内のどのitemにいるか
	private int beforeCnt = 0;
	private int beforeNum = 0;

	/// <summary>
	/// Receives a pooled copy and an absolute dataList index. WorkDataDelete reports whether an
	/// entry matches an id; its default always returns true, so Delete would remove the first entry
	/// for each id.
	/// </summary>
	protected virtual void SetObjData(Transform obj, int dataNum){}
	protected virtual void ListDataUpdate(){}
	protected virtual bool WorkDataDelete(object data, int id){return true;}
	protected virtual void GlobalDataDelete(int id){}
	protected virtual void InitEnd(){}

	void Update()
	{
		if(moveFlg)
		{
			// WorkからscrollViewの位置、サイズからどのObjがいるか計算
			workCnt = (int)((ScrollView.transform.localPosition.y - offset) / gridHeight) / objList.Count;
			moveCnt = (int)((ScrollView.transform.localPosition.y - offset) / gridHeight) % objList.Count;
			 
			// yがoffsetより小さいときはmoveCnt=-1
			if(ScrollView.transform.localPosition.y < offset)
			{
				moveCnt = -1;
			}
			
			// どの列にいるかで中身をすり替える
			int nextCnt = workCnt * objList.Count + moveCnt + objList.Count;
			
			// 前にいた列リストより新しい列にいるなら
			if(nextCnt > beforeCnt)
			{
				int addNum = 0;
				if(nextCnt - beforeCnt <= objList.Count)
				{
					addNum = nextCnt - beforeCnt;
				}
				else
				{
					addNum = objList.Count;
				}
				
				int num = 0;
				for(int i = 0; i < addNum; i++)
				{
					for(int ii = 0; ii < columnCnt; ii++)
					{
						// With one column and the example above (beforeCnt 10, nextCnt 13, addNum
						// 3), keyNum runs 10, 11, 12, so slots 0, 1 and 2 move down to those rows
						// and are refilled.
						int keyNum = (nextCnt - objList.Count) * columnCnt - addNum * columnCnt + i * columnCnt + objList.Count + ii;
						if(0 <= keyNum && listCnt > keyNum)
						{
							num = keyNum % (objList.Count);
							if(num < 0)
							{
								num += objList.Count;
							}
							// x comes from the slot and y from the data index; listItemOffset
							// shifts both by one cell to leave room for specialItem.
							objList[num].localPosition = new Vector3((num + listItemOffset)% columnCnt * gridWidth, (keyNum + listItemOffset) / columnCnt * -gridHeight, objList[num].localPosition.z);
							SetObjData(objList[num], keyNum + listOffset);
						}
					}
				}
			}
			// 前にいた列リストより古い列にいるなら
			else if(nextCnt < beforeCnt)
			{
				int addNum = 0;
				// nextCnt - beforeCnt is negative here, so this branch is taken and addNum is
				// minus the rows moved; the loop below counts i down from 0 through addNum + 1.
				if(nextCnt - beforeCnt <= objList.Count)
				{
					addNum = nextCnt - beforeCnt;
				}
				else
				{
					addNum = objList.Count;
				}
				
				int num = 0;
				for(int i = 0; i > addNum; i--)
				{
					for(int ii = 0; ii < columnCnt; ii++)
					{
						int keyNum = (nextCnt - objList.Count) * columnCnt - addNum * columnCnt + i * columnCnt + ii;
						if(0 <= keyNum && listCnt > keyNum)
						{
							num = keyNum % (objList.Count);
							if(num >= objList.Count)
							{
								num %= objList.Count;
							}
							objList[num].localPosition = new Vector3((num + listItemOffset)% columnCnt * gridWidth, (keyNum + listItemOffset) / columnCnt * -gridHeight, objList[num].localPosition.z);
							SetObjData(objList[num], keyNum + listOffset);
						}
					}
				}
			}
			
			beforeCnt = nextCnt;
		}
	}
	
	/// <summary>
	/// init false keeps dataList and only rebuilds the current page, as paging does. range sets how
	/// many screens of copies the pool holds, with 0 meaning 2. move false builds one copy per
	/// entry and turns recycling off.
	/// </summary>
	public void Init(bool init = true, float range = 0, bool move = true)
	{
		// The lists are created once and reused until ListClear sets objList to null.
		if (objList == null)
		{
			objList = new List<Transform>();
			dataList = new List<object>();
			
			if(specialItem != null)
			{
				listItemOffset = 1;
			}
			else
			{
				listItemOffset = 0;
			}
		}

		// ここで止めないとグルグルする
		ScrollView.transform.GetComponent<UIScrollView>().SetDragAmount(0f, 0f, false);
		ScrollView.transform.GetComponent<UIScrollView>().ResetPosition();

		gridHeight = grid.GetComponent<UIGrid>().cellHeight;
		gridWidth = grid.GetComponent<UIGrid>().cellWidth;
		columnCnt = grid.GetComponent<UIGrid>().maxPerLine;
		// maxPerLine 0 is treated as one column, so the divisions and remainders below never
		// divide by zero.
		if(columnCnt == 0)
		{
			columnCnt++;
		}
		
		// 画面に表示する分によって生成数を変化
		if(range == 0)
		{
			ListRange = 2;
		}
		else
		{
			ListRange = range;
		}
		
		// With panel height 400, ListRange 2 and clip offset y 0, offset is 400.
		offset = (int)((ScrollView.GetComponent<UIPanel>().height * ListRange + ScrollView.GetComponent<UIPanel>().clipOffset.y) / 2);
		
		// データの用意(初期化時のみしない)
		if(init)
		{
			dataList.Clear();	// 内部データ初期化
			ListDataUpdate();	// データの更新
		}
		
		// 生成済みのオブジェクトを破棄する
		for(int i = 0; i < objList.Count; ++i)
		{
			GameObject.Destroy(objList[i].gameObject);
		}
		objList.Clear();
		item.gameObject.SetActive(true);
		objName = item.name + "_";
		
		// ほんとはここで取得することではない
		listCnt = dataList.Count;
		listOffset = 0;
		if(dataList.Count == 0)
		{
			page = 0;
		}
		else
		{
			// Clamps page and sizes it. With GetItemMax 50 and 120 entries, page 1 shows 50 from
			// index 50, page 2 shows 20 from index 100, and any later page becomes 2 with 20. With
			// 100 entries, page 2 becomes page 1 with 50.
			if(listCnt / GetItemMax() > page)
			{
                if (listCnt > GetItemMax())
                {
					listCnt = GetItemMax();
				}
			}
			else if(listCnt / GetItemMax() == page)
			{
				if(listCnt % GetItemMax() == 0)
				{
					page = (listCnt / GetItemMax()) - 1;
					listCnt = GetItemMax();
				}
				else
				{
					listCnt %= GetItemMax();
				}
			}
			else
			{
				page = (listCnt - 1) / GetItemMax();
				listCnt = (listCnt - 1) % GetItemMax() + 1;
			}
			listOffset = page * GetItemMax();
		}

		// 生成オブジェクトの用意
		int listCondition = listCnt;
		if(move)
		{
			// Pool size is visible rows times ListRange, times columns: panel height 400, cell
			// height 100, range 2 and 3 columns give 24 copies.
			listCondition = ((int)(ScrollView.GetComponent<UIPanel>().height / gridHeight * ListRange)) * columnCnt;
		}
		
		// scroll処理をさせないようにしている
		moveFlg = move;

		// 生成数が元のデータ数を超えて始めている時はスクロール処理が必要ない
		if(listCondition >= listCnt)
		{
			// When the pool would hold the whole page, one copy per entry is built and Update
			// never recycles.
			moveFlg = false;

			for(int i = 0; i < listCnt; ++i)
			{
				Transform obj1 = Instantiate(item) as Transform;
				obj1.parent = grid;
				obj1.localScale = new Vector3(1f, 1f, 1f);
				obj1.localPosition = new Vector3((i + listItemOffset)% columnCnt * gridWidth, (i + listItemOffset) / columnCnt * -gridHeight, item.localPosition.z);
				SetObjData(obj1, i + listOffset);
				// シリアルで登録
				objList.Add(obj1);
			}
		}
		else
		{
			moveFlg = true;

			for(int i = 0; i < listCondition; ++i)
			{
				Transform obj1 = Instantiate(item) as Transform;
				obj1.parent = grid;
				obj1.localScale = new Vector3(1f, 1f, 1f);
				obj1.localPosition = new Vector3((i + listItemOffset)% columnCnt * gridWidth, (i + listItemOffset) / columnCnt * -gridHeight, item.localPosition.z);
				SetObjData(obj1, i + listOffset);
				objList.Add(obj1);
			}
		}

		// The template is active only while it is being cloned, so the copies start active and the
		// template itself stays hidden.
		item.gameObject.SetActive(false);

		// scrollの当たり判定を設定
		Transform widget = ScrollView.transform.Find("widget");
		int putNum = listCnt + listItemOffset;
		float over;	// 端数の列を考慮
		// Hit-area rows round up: 21 entries in 4 columns give 5 full rows plus 1, so 6 rows.
		if(putNum % columnCnt > 0)
		{
			over = 1;
		}
		else
		{
			over = 0;
		}

		widget.GetComponent<BoxCollider>().size = new Vector3(ScrollView.transform.GetComponent<UIPanel>().width, (putNum / columnCnt + over) * gridHeight, 1);
		widget.GetComponent<UIWidget>().height = (int)widget.GetComponent<BoxCollider>().size.y;
		// Centres the box at grid y minus (height - cellHeight) / 2, which puts its top edge half
		// a cell above the grid origin, where the first row's cell begins.
		widget.localPosition = new Vector3(widget.localPosition.x, ((widget.GetComponent<UIWidget>().height - gridHeight) / -2 + grid.localPosition.y), widget.localPosition.z);

		// scroll位置の最大値を教えてあげなくてはならない
		ScrollView.transform.GetComponent<UIScrollView>().SetDragAmount(0f, 0f, false);
		ScrollView.transform.GetComponent<UIScrollView>().ResetPosition();

		beforeCnt = objList.Count;		// 使用しているもののサイズから前の状態を簡単に予想してみる

		// grid filterの再リクエストを入れることで再配置してくれる
		ScrollView.transform.GetComponent<UIScrollView>().Press(true);			// フラグ処理をしていないからエラーも吐かない
		// Scroll releases this press 0.05 seconds later.
		Invoke("Scroll", 0.05f);

		InitEnd();
	}

	// グリッドなし
	public void InitMini()
	{
		// Only prepares the lists and listItemOffset; the grid and scroll view are not touched.
		if (objList == null)
		{
			objList = new List<Transform>();
			dataList = new List<object>();
			
			if(specialItem != null)
			{
				listItemOffset = 1;
			}
			else
			{
				listItemOffset = 0;
			}
		}
	}

	public void ListClear()
	{
		if(!grid)
		{
			return;
		}
		
		if(objList == null)
		{
			return ;
		}
		for(int i = 0; i < objList.Count; ++i)
		{
			GameObject.Destroy(objList[i].gameObject);
		}
		objList.Clear();
		// With objList null, the next Init or InitMini allocates new objList and dataList, so the
		// loaded data is dropped too.
		objList = null;
		
		moveFlg = false;
	}

	// ページめくる時もInitを使うときはinitをfalse
	public void PageLeft()
	{
		// Going below page 0 is undone without rebuilding.
		page--;
		if(page < 0)
		{
			page = 0;
			return;
		}
		Init(false);
	}

	public void PageRight()
	{
		page++;
		// Rejects a page with no entries: with 50 per page, 100 entries allow pages 0 and 1, and
		// 120 entries allow pages 0 to 2.
		if((dataList.Count / GetItemMax() <= page && dataList.Count % GetItemMax() == 0) || (dataList.Count / GetItemMax() < page))
		{
			page--;
			return;
		}
		Init(false);
	}

	public void PageMove(int pageNum)
	{
		// Clamping here is rough, and Init's page sizing settles the final page: 120 entries and
		// pageNum 5 give page 3 here and page 2 after Init.
		if(pageNum <= 0)
		{
			page = 0;
		}
		else if(dataList.Count % GetItemMax() == 0 && dataList.Count / GetItemMax() <= pageNum)
		{
			page = dataList.Count / GetItemMax();
		}
		else if(dataList.Count % GetItemMax() > 0 && dataList.Count / GetItemMax() <= pageNum)
		{
			page = dataList.Count / GetItemMax() + 1;
		}
		else if(dataList.Count / GetItemMax() > pageNum)
		{
			page = pageNum;
		}

		Init(false);
	}

	// 削除用関数
	// ローカルのワークデータから削除
	public void DeleteObj(int[] id)
	{
		Delete(id);
	}
	public void DeleteObj(int id)
	{
		int[] ids = new int[]{id};
		Delete(ids);
	}
	/// <summary>
	/// Each id removes at most one dataList entry, the first one WorkDataDelete accepts.
	/// GlobalDataDelete then runs for every id, matched or not, but only if something was removed.
	/// </summary>
	private void Delete(int[] id)
	{
		bool dateFlg = false;
		for(int i = 0; i < id.Length; ++i)
		{
			for(int j = 0; j < dataList.Count; ++j)
			{
				if(WorkDataDelete(dataList[j], id[i]))
				{
					dataList.Remove(dataList[j]);
					dateFlg = true;
					break;
				}
			}
		}
		
		// ローカルワークデータ全データから削除
		if(dateFlg)
		{
			for(int i = 0; i < id.Length; i++)
			{
				GlobalDataDelete(id[i]);
			}
			
			// 削除後の表示数を求める
			listCnt = dataList.Count;
			listOffset = 0;
			if(dataList.Count == 0)
			{
				page = 0;
			}
			else
			{
				// Same page sizing as Init, except that a full last page rebuilds through
				// Init(false) and an out-of-range page becomes listCnt / GetItemMax: 60 entries on
				// page 2 become page 1 with 10 shown.
				if(listCnt / GetItemMax() > page)
				{
                    if (listCnt > GetItemMax())
                    {
						listCnt = GetItemMax();
					}
				}
				else if(listCnt / GetItemMax() == page)
				{
					if(listCnt % GetItemMax() == 0)
					{
						Init(false);
						return;
					}
					else
					{
						listCnt %= GetItemMax();
					}
				}
				else
				{
					page = listCnt / GetItemMax();
					listCnt %= GetItemMax();
				}
				
				listOffset = page * GetItemMax();
			}
			
			// 数が減っていたら余ったオブジェクトを削除する
			if(listCnt < objList.Count)
			{
				// Surplus copies are destroyed from the end of the pool, and an empty pool stops
				// Update's recycling.
				int count = objList.Count - listCnt;
				for(int i = 0; i < count; i++)
				{
					GameObject.Destroy(objList[objList.Count - 1].gameObject);
					objList.RemoveAt(objList.Count - 1);
					
					if(objList.Count == 0)
					{
						moveFlg = false;
					}
				}
			}
			
			// grid filterの再リクエストを入れることで再配置してくれる
			ScrollView.transform.GetComponent<UIScrollView>().Press(true);			// フラグ処理をしていないからエラーも吐かない
			Invoke("Scroll", 0.05f);
			
			// scrollの当たり判定を設定
			Transform widget = ScrollView.transform.Find("widget");
			int putNum = listCnt + listItemOffset;
			float over;	// 端数の列を考慮
			if(putNum % columnCnt > 0)
			{
				over = 1;
			}
			else
			{
				over = 0;
			}
			
			widget.GetComponent<BoxCollider>().size = new Vector3(ScrollView.transform.GetComponent<UIPanel>().width, (putNum / columnCnt + over) * gridHeight, 1);
			widget.GetComponent<UIWidget>().height = (int)widget.GetComponent<BoxCollider>().size.y;
			Vector3 pos = widget.localPosition;
			float y = ((widget.GetComponent<UIWidget>().height - gridHeight) / -2 + grid.localPosition.y);
			widget.localPosition = new Vector3(pos.x, y, pos.z);
			
			// いまあるオブジェクトの配置と内容を更新する
			// 消えた分を埋める更新
			int workNum = (workCnt * objList.Count) + moveCnt + objList.Count;
			int putLine = objList.Count % columnCnt;
			int putCnt = (objList.Count / columnCnt) + putLine;
			int num = 0;
			for(int i = 0; i < putCnt; ++i)
			{
				for(int ii = 0; ii < columnCnt; ++ii)
				{
					int keyNum = ((workNum - objList.Count) * columnCnt) - putCnt * columnCnt + i * columnCnt + objList.Count + ii + columnCnt - putLine;
					if(keyNum < 0)
					{
						keyNum %= objList.Count;
						keyNum += objList.Count;
						if(keyNum == objList.Count)
						{
							keyNum -= 1;
						}
					}
					else if(keyNum >= listCnt)
					{
						keyNum %= objList.Count;
					}

					num = keyNum % (objList.Count);
					if(num < 0)
					{
						num += objList.Count;
					}
					objList[num].localPosition = new Vector3((num + listItemOffset)% columnCnt * gridWidth, (keyNum + listItemOffset) / columnCnt * -gridHeight, objList[num].localPosition.z);
					SetObjData(objList[num], keyNum + listOffset);
				}
			}
		}
	}

	/// <summary>
	/// Ends the press that Init and Delete start.
	/// </summary>
	private void Scroll()
	{
		ScrollView.transform.GetComponent<UIScrollView>().Press(false);
	}
	
	// 内容だけで更新するとき
	protected void SortUpdate()
	{
		// いまあるオブジェクトの内容を更新する
		int workNum = (workCnt * objList.Count) + moveCnt + objList.Count;
		// Refreshes the data in the existing copies without moving them.
		int putLine = objList.Count % columnCnt;
		int putCnt = (objList.Count / columnCnt) + putLine;
		int num = 0;
		for(int i = 0; i < putCnt; ++i)
		{
			for(int ii = 0; ii < columnCnt; ++ii)
			{
				int keyNum = 0;
				// 全件分のオブジェクトを生成している場合
				if(objList.Count == listCnt)
				{
					// When the pool covers the whole page, copy i simply gets entry i.
					keyNum = i * columnCnt + ii;
				}
				else
				{
					keyNum = ((workNum - objList.Count) * columnCnt) - putCnt * columnCnt + i * columnCnt + objList.Count + ii + columnCnt - putLine;
				}

				if(0 <= keyNum && listCnt > keyNum)
				{
					num = keyNum % (objList.Count);
					if(num < 0)
					{
						num += objList.Count;
					}
					SetObjData(objList[num], keyNum + listOffset);
				}

			}
		}
	}
	
	/// <summary>
	/// Returns null when num is not below the pool size; num is a pool slot, not a data index.
	/// </summary>
	public GameObject GetListObj(int num)
	{
		GameObject obj = null;
		if(objList.Count > num)
		{
			obj = objList[num].gameObject;
		}
		return obj;
	}
	
	/// <summary>
	/// An ITEM_MAX of 0 or less turns paging off. specialItem takes one slot, so ITEM_MAX 50 gives
	/// 49 entries per page.
	/// </summary>
	public int GetItemMax()
	{
		if(ITEM_MAX > 0)
		{
			return ITEM_MAX - listItemOffset;
		}
		return int.MaxValue;
	}
}
