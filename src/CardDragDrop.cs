/*
 * Turns pointer input over card objects into drag-and-drop, drag-start and horizontal-swipe
 * events, which are reported to target through SendMessage. A raycast from the first camera picks
 * objects whose names contain cardObjName. mMoveFlg then moves from pressed (1) to dragging (2) or
 * to a handled gesture (3), and a release returns it to idle (0). While dragging, dragObj shows a
 * copy of the pressed card's sprite and follows the pointer. On release, the sprites of the two
 * cards are exchanged and both cards are sent as a DragDropObj.
 */
using UnityEngine;

public class CardDragDrop : MonoBehaviour {

	/// <summary>
	/// Matched as a substring of the hit object's name, so "Card" also matches "Card_01".
	/// </summary>
	public string cardObjName = "Card";

	public Transform dragObj;
	public GameObject target;

	/// <summary>
	/// Message names sent to target: functionName on a drop, with a DragDropObj; functionName2 when
	/// a drag starts, with the pressed Transform; functionName3 on a swipe, with true for leftward
	/// and false for rightward.
	/// </summary>
	public string functionName;
	public string functionName2;
	public string functionName3;

	/// <summary>
	/// Pairs the pressed card (from) with the card it was dropped on (to) for the functionName
	/// message.
	/// </summary>
	public struct DragDropObj
	{
		public Transform from;
		public Transform to;

		public DragDropObj(Transform f, Transform t)
		{
			from = f;
			to = t;
		}
	}


	//カード機画像オブジェクト
	Transform tapObj; // タッチしたオブジェクトを格納します

	/// <summary>
	/// Measured from the screen centre, e.g. a press at (400, 300) on an 800x600 screen gives (0,
	/// 0).
	/// </summary>
	Vector2 basePos; // ドラッグ操作を開始した座標
	Vector2 startPos;
	
	/// <summary>
	/// 0 is idle, 1 is pressed on a card, 2 is dragging dragObj, and 3 is a gesture already handled
	/// or left to a scroll view; only a release moves states 1 to 3 back to 0.
	/// </summary>
	int mMoveFlg;

	void Start () {
		mMoveFlg = 0;
	}

	void Update () {
		// マウスボタンを押したら
		if (Input.GetMouseButtonDown(0))
		{
			// A new press is ignored until the previous gesture has been released, and nothing
			// starts without a dragObj.
			if (mMoveFlg != 0)
			{
				return;
			}

			if (!dragObj)
			{
				return;
			}

			Ray ray = Camera.allCameras[0].ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			
			// タッチしたオブジェクトをTransform型で格納します.
			if (Physics.Raycast(ray, out hit, 100))
			{
				// 取得したRayの情報から、Colliderがついているゲームオブジェクトのtransform情報を取得して格納します.
				tapObj = hit.collider.transform; // タッチしたオブジェクトをtapObjに格納します
				if (tapObj.name.IndexOf(cardObjName) >= 0)
				{
					// ドラッグ操作を開始した座標を保持
					basePos = new Vector2(Input.mousePosition.x - Screen.width / 2,  Input.mousePosition.y - Screen.height / 2);
					startPos = Input.mousePosition;

					// ドラッグ開始
					mMoveFlg = 1;
				}
			}
		}

		// マウスボタンを押され続けていいたら
		if (Input.GetMouseButton(0))
		{
			// ドラッグ中だったら
			if (mMoveFlg == 1)
			{
				Ray ray = Camera.allCameras[0].ScreenPointToRay(Input.mousePosition);
				RaycastHit hit = new RaycastHit();
				
				// タッチしたオブジェクトをTransform型で格納します.
				if (Physics.Raycast(ray, out hit, 100))
				{
					Transform hitobj = hit.collider.transform;
					// The movement thresholds are checked only while the pointer is over some card
					// object; moving off the cards leaves the state at 1.
					if (hitobj.name.IndexOf(cardObjName) >= 0)
					{
						// Vertical movement is tested first. Twenty pixels up or down starts a
						// drag, unless the pressed card has a UIDragScrollView; that gesture is
						// left to the scroll view as state 3.
						if (Mathf.Abs(startPos.y - Input.mousePosition.y) >= 20)
						{
							if (tapObj.GetComponent<UIDragScrollView>() == null) {
								// 座標指定
								dragObj.localPosition = Vector2Sub(basePos, Vector2Sub(startPos, Input.mousePosition));
								// The drag copy takes the pressed card's sprite, and the release
								// code reads it back from here.
								dragObj.GetChild(0).GetComponent<UISprite>().spriteName = tapObj.GetComponent<UISprite>().spriteName;
								dragObj.gameObject.SetActive(true);

								mMoveFlg = 2;

								target.SendMessage(functionName2, tapObj);
							}
							else {
								mMoveFlg = 3;
							}
						}
						else if (Mathf.Abs(startPos.x - Input.mousePosition.x) >= 50)
						{
							// Reached only with less than 20 px of vertical and at least 50 px of
							// horizontal movement; a pointer left of the start reports true. A
							// scroll-view card stays in state 1, so a later vertical move can
							// still start a drag.
							if (tapObj.GetComponent<UIDragScrollView>() == null) {
								if (startPos.x - Input.mousePosition.x > 0) {
									target.SendMessage (functionName3, true);
								} else {
									target.SendMessage (functionName3, false);
								}

								mMoveFlg = 3;
							}
						}
					}
				}
			}
			// ドラッグ中なら
			else if (mMoveFlg == 2)
			{
				// 座標指定
				dragObj.localPosition = Vector2Sub(basePos, Vector2Sub(startPos, Input.mousePosition));
			}
		}

		// マウスボタンを離したら
		if (Input.GetMouseButtonUp(0))
		{
			// ドラッグ中、開始状態だったら
			if (mMoveFlg == 1)
			{
				mMoveFlg = 0;
			}
			else if (mMoveFlg == 2)
			{
				Ray ray = Camera.allCameras[0].ScreenPointToRay(Input.mousePosition);
				RaycastHit hit = new RaycastHit();
				
				if (Physics.Raycast(ray, out hit, 100))
				{
					// タッチしたオブジェクトをTransform型で格納します.
					Transform hitobj = hit.collider.transform;
					if (hitobj.name.IndexOf(cardObjName) >= 0)
					{
						// 両方ともスクロールビュー内のオブジェクトの場合は何もしない
						if (tapObj.GetComponent<UIDragScrollView>() == null || hitobj.GetComponent<UIDragScrollView>() == null) {
							// スクロールビュー内のオブジェクトにドロップした場合は、ドラッグ元の画像だけを切り替える
							if (tapObj.GetComponent<UIDragScrollView>() == null && hitobj.GetComponent<UIDragScrollView>() != null) {
								// A drop from outside a scroll view onto a card inside one changes
								// only the pressed card's sprite; the list entry keeps its own.
								tapObj.GetComponent<UISprite>().spriteName = hitobj.GetComponent<UISprite>().spriteName;
							}
							else {
								// 最初いたターゲットのオブジェクトの画像を切り替える
								tapObj.GetComponent<UISprite>().spriteName = hitobj.GetComponent<UISprite>().spriteName;
								
								// タッチを離したオブジェクトに、ドラッグ用オブジェクトにステートしていた画像で更新する
								hitobj.GetComponent<UISprite>().spriteName = dragObj.GetChild(0).GetComponent<UISprite>().spriteName;
							}

							// ドラッグ開始のオブジェクトとドロップされたオブジェクトを通知する
							DragDropObj dropobj = new DragDropObj(tapObj, hitobj);
							target.SendMessage(functionName, dropobj);
						}
					}
					else
					{
						// カードじゃなかったらカードでないと判定して終わり
						target.SendMessage("NotTargetCard");
					}
				}
				else
				{
					// カードじゃなかったらカードでないと判定して終わり
					target.SendMessage("NotTargetCard");
				}
				
				// ドラッグを終了する
				tapObj.GetComponent<UISprite>().alpha = 1; // オブジェクトが半透明になるのを解除

				// Every release from state 2, hit or miss, hides dragObj and resets the state.
				dragObj.gameObject.SetActive(false);
				mMoveFlg = 0;
			}
			else if (mMoveFlg == 3)
			{
				mMoveFlg = 0;
			}
		}
	}

	Vector2 Vector2Add(Vector2 vec1, Vector2 vec2) {
		Vector2 ret = new Vector2(vec1.x + vec2.x, vec1.y + vec2.y);
		return ret;
	}
	Vector2 Vector2Sub(Vector2 vec1, Vector2 vec2) {
		Vector2 ret = new Vector2(vec1.x - vec2.x, vec1.y - vec2.y);
		return ret;
	}
}
