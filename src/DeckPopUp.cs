/*
 * Lets the player swipe between two panels in each of two deck rows, one for the player and one
 * for a friend. A press whose ray hits a child of "MyDeck" or "FriendDeck" sets that row's flag to
 * 1 and records the x position. While the button is held, a drag of more than 100 pixels calls
 * MoveLeft or MoveRight. These slide the shown panel out and the hidden one in, set the flag to 2
 * so the same drag cannot fire again, and schedule MoveFlgFree after scrollTime to clear it. Both
 * rows share startPos.
 */
using UnityEngine;

public class DeckPopUp : MonoBehaviour {

	private const float scrollTime = 0.2f;	//　スクロールの時間
	float startPos;	//　スタート位置を保持
	
	// スクロール　プレイヤーのラインナップは２列なので左右を交互に入れ替える

	/// <summary>
	/// //　偶数　左にある　奇数⇒右
	/// </summary>
	private int mMoveFlg;
	/// <summary>
	/// The parity of the count picks which panel is shown: even means the left panel, odd means the
	/// right. MoveLeft adds to it and MoveRight subtracts.
	/// </summary>
	private int mMoveCnt;

	/// <summary>
	/// プレイヤーの左にあるオブジェクト.
	/// </summary>
	GameObject mLeft;

	/// <summary>
	/// プレイヤーの右にあるオブジェクト.
	/// </summary>
	GameObject mRight;

	// フレンドライン
	private int fMoveFlg;
	private int fMoveCnt;
	GameObject fLeft;
	GameObject fRight;

	// 初期化
	void Start () {

		mMoveFlg = 0;
		mMoveCnt = 0;
		//　左⇔から⇒右　の順番で代入していく
		mLeft = transform.Find("PopUpDeck/PopUpDeck_/MyDeck/Left").gameObject;
		mRight = transform.Find("PopUpDeck/PopUpDeck_/MyDeck/Right").gameObject;

		// フレンドライン
		fMoveFlg = 0;
		fMoveCnt = 0;
		fLeft = transform.Find("PopUpDeck/PopUpDeck_/FriendDeck/Left").gameObject;
		fRight = transform.Find("PopUpDeck/PopUpDeck_/FriendDeck/Right").gameObject;
	}
	
	// 更新
	void Update () {

		if (Input.GetMouseButtonDown(0)) {

			// A press is only ignored when both rows are mid-move; if one row is busy, the other
			// can still start.
			if(mMoveFlg != 0 && fMoveFlg != 0){
				return;
			}

			Ray ray;
			RaycastHit hit = new RaycastHit();
			ray = Camera.allCameras[0].ScreenPointToRay(Input.mousePosition);

			if (Physics.Raycast(ray, out hit, 100.0f)) {

				Transform tapObj = hit.collider.transform;


				// レイが当たったのがパーティーの場合 
				if(tapObj.parent.name == "MyDeck"){

					//　自分の場合
					mMoveFlg = 1;
					//　タッチした場所を保存
					startPos = Input.mousePosition.x;

				}else if(tapObj.parent.name == "FriendDeck"){

					//　フレンドの場合
					fMoveFlg = 1;
					//　タッチした場所を保存
					startPos = Input.mousePosition.x;

				}
			}
		}
		// Release only clears a flag of 1; a flag of 2 stays until MoveFlgFree runs.
		if (Input.GetMouseButtonUp(0)) {
			if(mMoveFlg == 1){
				mMoveFlg = 0;
			}
			if(fMoveFlg == 1){
				fMoveFlg = 0;
			}
		}
		if (Input.GetMouseButton(0)) {

			// With neither flag at 1, a held button does nothing, so one press gives at most one
			// move.
			if(mMoveFlg != 1 && fMoveFlg != 1){
				return;
			}

			Ray ray;
			RaycastHit hit = new RaycastHit();
			ray = Camera.allCameras[0].ScreenPointToRay(Input.mousePosition);

			if (Physics.Raycast(ray, out hit, 100.0f)) {

				// Example: a press at x 500 that is now at 380 gives 120, which is over 100, so
				// the panels move left.
				if(startPos - Input.mousePosition.x > 100){

					// 自分のスクロール
					if(mMoveFlg == 1){
						MoveLeft( ref mMoveFlg, ref mMoveCnt, mLeft, mRight );
					}
					// フレンドのスクロール
					else if(fMoveFlg == 1){
						MoveLeft( ref fMoveFlg, ref fMoveCnt, fLeft, fRight );
					}
				}else if(startPos - Input.mousePosition.x < -100){

					// 自分のスクロール
					if(mMoveFlg == 1){
						MoveRight( ref mMoveFlg, ref mMoveCnt, mLeft, mRight );
					}
					// フレンドのスクロール
					else if(fMoveFlg == 1){
						MoveRight( ref fMoveFlg, ref fMoveCnt, fLeft, fRight );
					}
				}
			}
		}
	}

	/// <summary>
	/// 左へ動く
	/// </summary>
	/// <param name="moveFlg">行動判定.</param>
	/// <param name="moveCnt">行動回数.</param>
	/// <param name="left">左に表示するゲームオブジェクト.</param>
	/// <param name="right">右に表示するゲームオブジェクト.</param>
	void MoveLeft( ref int moveFlg, ref int moveCnt, GameObject left, GameObject right )
	{
		// 偶数　左にある　奇数⇒右
		if( (moveCnt = moveCnt % 2) == 0){
			// 左にある時
			
			//現在位置を変数に代入
			float pos = left.transform.localPosition.x;
			
			// 右へ移動
			TweenPosition.Begin(right, 0.0f, new Vector3(pos + 1000, 0, 0));
			
			// 中心へ移動
			TweenPosition.Begin(right, scrollTime, new Vector3(pos, 0, 0));
			
			// 左に移動
			TweenPosition.Begin(left, scrollTime, new Vector3(pos - 1000, 0, 0));
			
		} else {
			// 右にある時
			
			//現在位置を変数に代入
			float pos = right.transform.localPosition.x;
			
			// 右へ移動
			TweenPosition.Begin(left, 0.0f, new Vector3(pos+1000, 0, 0));
			
			// 中心へ移動
			TweenPosition.Begin(left, scrollTime, new Vector3(pos, 0, 0));
			
			// 左に移動
			TweenPosition.Begin(right, scrollTime, new Vector3(pos-1000, 0, 0));
		}
		
		// 移動動作制御
		moveCnt++;
		// After the count changes parity, the next call treats the other panel as shown. Example
		// with the shown panel at x 0: the hidden panel jumps to 1000 and slides to 0, while the
		// shown one slides to -1000.
		moveFlg = 2;
		Invoke( "MoveFlgFree", scrollTime );
	}
	
	/// <summary>
	/// 右へ動く
	/// </summary>
	/// <param name="moveFlg">行動判定.</param>
	/// <param name="moveCnt">行動回数.</param>
	/// <param name="left">左に表示するゲームオブジェクト.</param>
	/// <param name="right">右に表示するゲームオブジェクト.</param>
	void MoveRight( ref int moveFlg, ref int moveCnt, GameObject left, GameObject right )
	{
		// 偶数　左にある　奇数⇒右
		if( (moveCnt = moveCnt % 2) == 0){
			// 左にある時
			float pos = left.transform.localPosition.x;
			
			// 左へ移動
			TweenPosition.Begin(right, 0.0f, new Vector3(pos - 1000, 0, 0));
			
			// 中心へ移動
			TweenPosition.Begin(right, scrollTime, new Vector3(pos, 0, 0));
			
			// 右に移動
			TweenPosition.Begin(left, scrollTime, new Vector3(pos + 1000, 0, 0));
			
		} else {
			// 右にある時
			
			float pos = right.transform.localPosition.x;
			
			// 左へ移動
			TweenPosition.Begin(left, 0.0f, new Vector3(pos-1000, 0, 0));
			
			// 中心へ移動
			TweenPosition.Begin(left, scrollTime, new Vector3(pos, 0, 0));
			
			// 右に移動
			TweenPosition.Begin(right, scrollTime, new Vector3(pos+1000, 0, 0));
		}
		
		// 移動動作制御
		moveCnt--;
		// Going below zero is fine, because in C# -1 % 2 is -1, which is not 0, so the next call
		// still takes the right-panel branch. Here the hidden panel jumps to pos - 1000 and the
		// shown one leaves toward pos + 1000.
		moveFlg = 2;
		Invoke( "MoveFlgFree", scrollTime );
	}

	//　Flgを解除　移動動作が終了したことを示す
	void MoveFlgFree()
	{
		// Clears mMoveFlg whatever its value, but fMoveFlg only when a move set it to 2, so one
		// callback serves both rows.
		mMoveFlg = 0;
		if(fMoveFlg == 2){
			fMoveFlg = 0;
		}
	}
}
