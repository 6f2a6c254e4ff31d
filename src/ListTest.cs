/*
 * Test scroll list of gift entries that shows many entries with a small pool of cloned row
 * objects. Init copies the shared GiftList into dataList and clones the "item" template. It makes
 * one clone per entry when all entries fit in its display count, and otherwise only that many
 * clones, turning on moveFlg. While moveFlg is set, Update turns the panel's y position into a row
 * counter and moves and refills the pool rows that scrolled out of view. Delete and SortUpdate
 * reuse the counters workCnt, moveCnt and beforeCnt left by Update to rewrite rows in place. OnGUI
 * buttons drive deletion and sorting for testing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// テスト用リスト
/// 
/// 2013/11/12
/// </summary>
public class ListTest : MonoBehaviour {
	/// <summary> リストに反映する要素のリスト </summary>
	List<Param.giftData>dataList;
	/// <summary> 配置するオブジェクトのリスト </summary>
	List<Transform>objList;
	/// <summary> リストの親オブジェクト </summary>
	Transform listParent;
	/// <summary> 複製元のオブジェクト </summary>
	Transform baseObj;
	/// <summary> スクロール中判定(リストのオブジェクトがデータ数より少ない時用) </summary>
	bool moveFlg;
	/// <summary> 縦幅 </summary>
	float gridHeight;
	/// <summary> 横幅 </summary>
	float gridWidth;
	/// <summary> 行数 </summary>
	int columnCnt;
	/// <summary> 一番下までスクロールした状態のy座標 </summary>	
	int offset;
	/// <summary> 何周したかを記録する変数 </summary>
	int workCnt = 0;
	/// <summary> 現在どのオブジェクトを用いればよいかを記録する変数 </summary>
	int moveCnt = 0;
	/// <summary> 前スクロール位置からどのくらい移動したか </summary>
	int beforeCnt;
	/// <summary> 何行目か </summary>
	int beforeNum;
	/// <summary> オブジェクトの名前 </summary>
	string objName;
	/// <summary> ID </summary>
	int deleteID;

	///////////////////////////////////////////////
	//  オリジナル関数
	///////////////////////////////////////////////
	/// <summary>
	/// オブジェクトにデータを設定する
	/// </summary>
	/// <param name="obj">オブジェクト</param>
	/// <param name="dataNum">入れるデータの添え字</param>
	private void SetObjData(Transform obj, int dataNum) {
		// Fills the three labels from id, param1 and param2, and shows ReceiveButton only when
		// param3 is true.
		obj.Find("item_name").GetComponent<UILabel>().text = "id = " + dataList[dataNum].id;
		obj.Find("item_comment").GetComponent<UILabel>().text = "param1 = "  + dataList[dataNum].param1;
		obj.Find("item_day").GetComponent<UILabel>().text = "param2 = "  + dataList[dataNum].param2;
		
		obj.Find("ReceiveButton").gameObject.SetActive(dataList[dataNum].param3);
		
		obj.name = objName + dataList[dataNum].id;
	}
	
	/* ---------------------------------------------------
		Update
	-------------------------------------------------- */
	private void Update() {
		// Worked example: gridHeight 100, offset 500, y 1250 and 10 pool objects give
		// (1250-500)/100 = 7 rows, so workCnt 0, moveCnt 7 and diff 17. Against the initial
		// beforeCnt of 10, that means a scroll of 7 rows.
		if (moveFlg == true) {
			// 何周したか このif文で重複する分を処理する
			workCnt = (int)((transform.localPosition.y - offset) / gridHeight)/ objList.Count;
			// 現在の位置から見ての最後尾の位置
			moveCnt = (int)((transform.localPosition.y - offset) / gridHeight)% objList.Count;
			// 引数の数字が何行目を重複禁止して表示するかの数字　だから-5としなくてもいい
			int diff = workCnt * objList.Count + moveCnt + objList.Count;
			// beforeCnt より大きかったら上スクロール
			if (diff > beforeCnt) {
				int cnt;
				// The count is capped at the pool size, since a larger jump cannot need more pool
				// rows rewritten than exist.
				if (diff - beforeCnt <= objList.Count) {
					cnt = diff - beforeCnt;
				} else {
					cnt = objList.Count;			// 最大スクロール数
				}
				// トランスフォームの書き換え
				int upCnt = 0;

				for (int i = 0; i < cnt; i++){
					for(int j = 0; j < columnCnt; j++) {
						// -objList.Countで一歩先にスクロールして処理
						int postion = (diff - objList.Count) * columnCnt - cnt * columnCnt + i * columnCnt + objList.Count + j;
						// Positions outside dataList are skipped, so slots past the last entry
						// keep their old content.
						if(postion >= 0 && dataList.Count > postion){
							upCnt = postion % objList.Count;
							if(upCnt < 0){
								upCnt += objList.Count;
							}
							// X comes from the slot's column and y from the data row, e.g.
							// position 13 with gridHeight 100 sits at y -1300.
							objList[upCnt].localPosition = new Vector3((upCnt%columnCnt)*gridWidth,(postion/columnCnt)*-gridHeight,
																		objList[upCnt].localPosition.z);
							SetObjData(objList[upCnt],postion);
						}
					}
				}
			} else if (diff < beforeCnt) {
				// Here diff - beforeCnt is negative, e.g. diff 15 against 17 gives cnt -2, and the
				// loop below counts i from 0 down to cnt+1.
				int cnt;
				if (diff - beforeCnt <= objList.Count) {
					cnt = diff - beforeCnt;
				} else {
					cnt = objList.Count;			// 最大スクロール数
				}
				// トランスフォームの書き換え
				int downCnt = 0;
				for (int i = 0; i > cnt; i--){
					for(int j = 0; j < columnCnt; j++) {
						// -objList.Countで一歩先にスクロールして処理
						int postion = (diff - objList.Count) * columnCnt - cnt * columnCnt + i * columnCnt + j;
						if(postion >= 0 && dataList.Count > postion){
							downCnt = postion % objList.Count;
							if(downCnt >= objList.Count){
								downCnt %= objList.Count;
							}
							objList[downCnt].localPosition = new Vector3((downCnt%columnCnt)*gridWidth,(postion/columnCnt)*-gridHeight,
																		objList[downCnt].localPosition.z);
							SetObjData(objList[downCnt],postion);
						}
					}
				}
			}
	
			// Stored so that next frame's diff is compared with this frame's position.
			beforeCnt = diff;
		}
	}

	/* ---------------------------------------------------
		Init
	-------------------------------------------------- */
	public void Init() {
		// リストの初期化(検索用)
		if (!listParent){
			// First call only: finds the grid and creates both lists; later calls reuse them.
			listParent = transform.Find("grid");
			dataList = new List<Param.giftData>();
			objList = new List<Transform>();
		}
		if (!baseObj){
			baseObj = transform.Find("item");
		}
		gridHeight = listParent.GetComponent<UIGrid>().cellHeight;
		gridWidth = listParent.GetComponent<UIGrid>().cellWidth;
		// maxPerLine becomes the column count and is later a divisor, so it must be above zero.
		columnCnt = listParent.GetComponent<UIGrid>().maxPerLine;
		// 一番下までスクロールした状態の y座標を保存
		// スクロールによってオブジェクトが下に移動するごとにマイナス
		offset = (int)(transform.localPosition.y + gameObject.GetComponent<UIPanel>().height);
		
		// Clears dataList and refills it from the shared GiftList.
		ListDataUpdate(); // リスト内容更新(リストにデータ追加)

		/* オブジェクトの生成 */
		objList.Clear();
		// Destroy takes effect at the end of the frame, so childCount does not shrink during this
		// loop.
		for(int i = 0; i < listParent.childCount; i++){
			// 今もっているUIGrid下のオブジェクトを削除
			Destroy(listParent.GetChild(i).gameObject);
		}

		// The template is active while cloning so the clones start active, and it is deactivated
		// again afterwards.
		baseObj.gameObject.SetActive(true);
		objName = baseObj.name + "_";
		// 初期表示
		// ++初期表示数の計算++
		// int dspCnt = スクリーンの高さ / (アイコン高さ * スクリーンの横幅 / スクリーンの高さ) * アイコン数 * 2;
		int dspCnt = (int)(Screen.height / (gridHeight * Screen.width / Screen.height)) * 2 * columnCnt;
		// Example: a 640x1136 screen and gridHeight 100 give 1136/(100*640/1136) ≈ 20 rows. Times
		// 2 and one column, dspCnt is 40, so 40 or fewer entries need no recycling.
		if(dspCnt >= dataList.Count) {		// データ数が表示数以下の場合
			moveFlg = false;
			// インスタンス生成
			// クローンを作り設置
			for (int i = 0; i < dataList.Count; i++) {
				Transform instance = Instantiate(baseObj) as Transform;
				// インスタンスを listParentの子するようにする
				instance.parent = listParent;
				// 親の大きさで スケールが変更されてしまうので その対処
				instance.localScale = new Vector3(1, 1, 1);
				// 親から見てのリストの表示上の位置を設定
				instance.localPosition = new Vector3((i%columnCnt)*gridWidth,(i/columnCnt)*-gridHeight,baseObj.localPosition.z);
				
				SetObjData(instance,i);
				objList.Add(instance);
			}
		} else {							// 表示数が上回っている場合
			// Only dspCnt clones are made, and Update recycles them as the list scrolls.
			moveFlg = true;
			// インスタンス生成
			// クローンを作り設置
			for (int i = 0; i < dspCnt; i++) {
				Transform instance = Instantiate(baseObj) as Transform;
				// インスタンスを listParentの子するようにする
				instance.parent = listParent;
				// 親の大きさで スケールが変更されてしまうので その対処
				instance.localScale = new Vector3(1, 1, 1);
				// 親から見てのリストの表示上の位置を設定
				instance.localPosition = new Vector3((i%columnCnt)*gridWidth,(i/columnCnt)*-gridHeight,baseObj.localPosition.z);
				
				SetObjData(instance,i);
				objList.Add(instance);
			}
		}
		baseObj.gameObject.SetActive(false);

		// スクロールビュー動かなくなったの対策
		// いつアイテムが追加されるかわからないから 広め広めにとっておく
		Transform widget = transform.Find("widget");

		// コライダーサイズの設定 ヨコ パネルに依存 タテ データ数に依存
		// if文は０具合チェック
		float hope;
		// A partial last row still needs a full row of height, e.g. 7 entries in 3 columns give 2
		// + 1 = 3 rows.
		if(dataList.Count % columnCnt > 0){
			hope = 1;
		} else {
			hope = 0;
		}
		// The drag collider and widget span every data row, not just the pool, so the scroll view
		// can reach the last entry.
		widget.GetComponent<BoxCollider>().size = new Vector3(transform.GetComponent<UIPanel>().width,
															(dataList.Count / columnCnt + hope) * gridHeight,
														1);
		// 見えなくなる一歩手前まで移動できるようにする
		widget.GetComponent<UIWidget>().height = (int)widget.GetComponent<BoxCollider>().size.y;
		// 上限、下限と中央に provotを合わせておく
		// その処理
		// 伸ばした分だけy座標を下げる
		widget.localPosition = new Vector3(widget.localPosition.x,
										  (widget.GetComponent<UIWidget>().height - gridHeight) / -2 +
										  listParent.localPosition.y,
										  widget.localPosition.z);

		// Scroll goes back to the start. At the top diff equals the pool count, which is why
		// beforeCnt is set to objList.Count, so Update sees no movement.
		transform.GetComponent<UIScrollView>().SetDragAmount(0,0,false);
		// リスト動かなくなったのをとりあえず おさえる
		// 前回のスクロール位置を作る
		beforeCnt = objList.Count;
	}
	
	/* ---------------------------------------------------
		ListClear
	-------------------------------------------------- */
	public void ListClear(){
		// Returns early when Init has never run.
		if(!listParent)
			return;
			
		for(int i = 0; i < listParent.childCount; i++){
			// 今もっているUIGrid下のオブジェクトを削除
			Destroy(objList[i].gameObject);
		}

		objList.Clear();
	}
	
	/* ---------------------------------------------------
	   比較用
	-------------------------------------------------- */
	public int CompareId(Param.giftData x,Param.giftData y){
		// Ascending id, equal ids compare as 0.
		if(x.id < y.id){
			return -1;
		} else if(x.id > y.id){
			return 1;
		} else {
			return 0;
		}
	}
	
	/* ---------------------------------------------------
	   比較用２
	-------------------------------------------------- */
	public int CompareKind(Param.giftData x,Param.giftData y){
		// Ascending kind, ties by id.
		if(x.kind < y.kind){
			return -1;
		} else if(x.kind > y.kind){
			return 1;
		} else {
			return CompareId(x,y);
		}
	}
	
	/* ---------------------------------------------------
	   比較用２
	-------------------------------------------------- */
	public int CompareParam1(Param.giftData x,Param.giftData y){
		// Ascending param1, ties by id.
		if(x.param1 < y.param1){
			return -1;
		} else if(x.param1 > y.param1){
			return 1;
		} else {
			return CompareId(x,y);
		}
	}
	
	/* ---------------------------------------------------
	   比較用３
	-------------------------------------------------- */
	public int CompareParam2(Param.giftData x,Param.giftData y){
		// Ascending param2, ties by id.
		if(x.param2 < y.param2){
			return -1;
		} else if(x.param2 > y.param2){
			return 1;
		} else {
			return CompareId(x,y);
		}
	}

	/* ---------------------------------------------------
	   リスト内容更新
	-------------------------------------------------- */
	public void ListDataUpdate(){
		// Clearing first keeps repeated calls from duplicating entries.
		dataList.Clear();
		for(int i = 0; i < Share.get().param.GiftList.Count; i++){
			Param.giftData data = new Param.giftData(Share.get().param.GiftList[i]);
			dataList.Add(data);
		}
	}
	
	/* ---------------------------------------------------
		要素の削除
	-------------------------------------------------- */
	public void DeleteObj(int[] id){
		// Forwards every id to Delete at once, so the rows are rewritten only once.
		Delete(id);

	}
	
	/* ---------------------------------------------------
		要素の削除
	-------------------------------------------------- */
	public void DeleteObj(int id){
		// Wraps a single id so it shares the array path.
		int[] array = {id};
		Delete(array);
	}
	
	/// <summary>
	/// For each id, only the first matching entry is removed. The shared GiftList and the rows
	/// change only when at least one id matched.
	/// </summary>
	private void Delete(int[] id){
		bool hit = false;
		for(int i = 0; i < id.Length; i++){
		    for(int j = 0; j < dataList.Count; j++){
				if(dataList[j].id == id[i]){
					dataList.Remove(dataList[j]);
					hit = true;
					break;
				}
			}
		}
		
		if(hit){
			for(int i = 0; i < id.Length; i++){
				for(int j = 0; j < Share.get().param.GiftList.Count; j++){
					if(Share.get().param.GiftList[j].id == id[i]){
						Share.get().param.GiftList.Remove(Share.get().param.GiftList[j]);
						break;
					}
				}
			}

		    // 初期表示したオブジェクトの数より 実際表示するデータの数が少ない場合に
			// 初期表示したオブジェクトの数を調整する
			if(dataList.Count < objList.Count){
				// The pool shrinks from the end until it is no larger than the data, e.g. 5 pool
				// objects and 3 entries destroy the last 2.
				int dif = objList.Count - dataList.Count;
				// 初期表示数が実際のデータの数より多くなっている=使ってないゴミがobjListにのこってるので取る
	
				for(int i = 0; i < dif; i++){
					Destroy(objList[objList.Count - 1].gameObject) ;
					objList.RemoveAt(objList.Count - 1);
					
					// スクロールしない状態にする
					if(objList.Count == 0){
						// With no pool rows left, Update stops recycling.
						moveFlg = false;
					}
				}
			}

			/*
			 * コライダーサイズの設定
			 * 行列で普通に割り切れるかを基準に 端数を
			 * コライダーサイズの設定 横 パネル
			 */
			transform.GetComponent<UIScrollView>().Press(true);
			// The scroll view is pressed now and released by Scroll after 0.05 seconds.
			Invoke("Scroll",0.05f);

			Transform widget = transform.Find("widget");

			float hope;
			// Same partial-row sizing as Init, recomputed for the smaller data count.
			if(dataList.Count % columnCnt > 0){
				hope = 1;
			} else {
				hope = 0;
			}
			// リスト動かなくなったのをとりあえず おさえる
			widget.GetComponent<BoxCollider>().size = new Vector3(transform.GetComponent<UIPanel>().width,
																(dataList.Count / columnCnt + hope) * gridHeight,
															1);
			// 見えなくなる一歩手前まで移動できるようにする
			widget.GetComponent<UIWidget>().height = (int)widget.GetComponent<BoxCollider>().size.y;
			// 上限、下限と中央に provotを合わせておく
			// その処理
			// 伸ばした分だけy座標を下げる
			widget.localPosition = new Vector3(widget.localPosition.x,
											  (widget.GetComponent<UIWidget>().height - gridHeight) / -2 +
											  listParent.localPosition.y,
											  widget.localPosition.z);

			/*
			 * データ更新 data更新部分をオブジェクト移動部分と同じにしてデータが存在しない間隔を消す
			 * 行と列の概念で、
			 * 行についてはまず 一周繰り返しが何周目になっているか考える
			 * はみ出た場合足さなければいけない処理を考える
			 */
			
			// 何周したか このif文で重複する分を処理する
			int diff;
			
			// Rebuilt from the counters of the last Update, with the possibly smaller pool size.
			diff = workCnt * objList.Count + moveCnt + objList.Count;
			
			// 余る列の数を数える
			int surplus = objList.Count % columnCnt;
			// 行数はデータ数によってはoffsetが足りない場合があるから
			// 余る分足しておく
			int row = objList.Count / columnCnt + surplus;
			
			// Desc is the pool slot that receives each position.
			int Desc = 0;

			// 行でループ
			for(int i = 0; i < row; i++){
				// 列でループ
				for(int j = 0; j < columnCnt; j++) {
					// -objList.Countで一歩先にスクロールして処理
					int postion = (diff - objList.Count) * columnCnt
								  - row * columnCnt + i * columnCnt + objList.Count + j + columnCnt - surplus; 
					
					// Out-of-range positions are folded into the pool range instead of skipped,
					// e.g. pool 10: -3 becomes 7, and -10 becomes 10, which is stepped down to 9.
					if(postion < 0){
						postion %= objList.Count;
						postion += objList.Count;
						if(postion == objList.Count){
							postion--;
						}
					} else if(postion >= dataList.Count){
						postion %= objList.Count;
					}
					// The slot index is kept non-negative before it indexes objList.
					Desc = postion % objList.Count;
					if(Desc < 0){
						Desc += objList.Count;
					}
					objList[Desc].localPosition = new Vector3((Desc%columnCnt)*gridWidth,
															(postion/columnCnt)* -gridHeight,
															objList[Desc].localPosition.z);
					// Every row in the pass is rewritten, so no gap is left where deleted entries
					// were.
					SetObjData(objList[Desc], postion);
				}
			}
		}
	}

	private void Scroll(){
		// Ends the press started in Delete.
		transform.GetComponent<UIScrollView>().Press(false);
	}
	
	/* ---------------------------------------------------
		ソートの更新
	-------------------------------------------------- */
	private void SortUpdate(){
		// 現在スクロール位置を取る
		int diff = workCnt * objList.Count + moveCnt + objList.Count;
		// 余る列の数を数える
		int surplus = objList.Count % columnCnt;
		// 行数はデータ数によってはoffsetが足りない場合があるから
		// 余る分足しておく
		int row = objList.Count / columnCnt + surplus;
		
		// Uses the same slot and position formula as Delete, but skips positions outside dataList
		// rather than folding them, so only rows holding data are rewritten after a sort.
		int Desc = 0;

		// 行でループ
		for(int i = 0; i < row; i++){
			// 列でループ
			for(int j = 0; j < columnCnt; j++) {
				// -objList.Countで一歩先にスクロールして処理
				int postion = (diff - objList.Count) * columnCnt
							  - row * columnCnt + i * columnCnt + objList.Count + j + columnCnt - surplus; 
				
				// Positions past the data leave their slot's content unchanged.
				if(postion >= 0 && dataList.Count > postion){
					Desc = postion % objList.Count;
					if(Desc < 0){
						Desc += objList.Count;
					}
					objList[Desc].localPosition = new Vector3((Desc%columnCnt)*gridWidth,
															(postion/columnCnt)* -gridHeight,
															objList[Desc].localPosition.z);
					SetObjData(objList[Desc], postion);
				}
			}
		}
	}
	/* ---------------------------------------------------
		OnGUI
	-------------------------------------------------- */
	private void OnGUI(){
		// Deletes three consecutive ids starting at deleteID, then advances deleteID by 3 so the
		// next press targets the next three.
		if (GUI.Button(new Rect(0,200,100,50),"delet" + "  " + deleteID)){
			int[] array = {deleteID,deleteID + 1,deleteID + 2};
			Delete(array);
			deleteID += 3;
		}
		if (GUI.Button(new Rect(0,250,100,50),"deleteID")){
			// Steps the starting id by one without deleting anything.
			deleteID++;
		}
		
		// sort id
		if(GUI.Button(new Rect(0,300,100,50),"sort:id")){
			// Each sort button reorders dataList, then SortUpdate repaints the visible rows at the
			// current scroll position.
			dataList.Sort(CompareId);
			SortUpdate();
		}
		
		// sort param1
		if(GUI.Button(new Rect(0,350,100,50),"sort:param1")){
			dataList.Sort(CompareParam1);
			SortUpdate();
		}
		
		// sort param2
		if(GUI.Button(new Rect(0,400,100,50),"sort:param2")){
			dataList.Sort(CompareParam2);
			SortUpdate();
		}
	}
}
