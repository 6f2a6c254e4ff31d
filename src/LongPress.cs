/*
 * Detects a long press on this object. OnPress starts timing, Update cancels on release or drift,
 * and after longTapDuration it sends func to delegateObj once.
 */
using UnityEngine;

public class LongPress : MonoBehaviour {
	[HideInInspector]
	public float	longTapDuration = 0.75f;
	[HideInInspector]
	public float	lastTap	= 0.0f;
	[HideInInspector]
	public bool		tapFlg = false;
	[HideInInspector]
	public float	moveMousePermission = 50.0f;

	string func = string.Empty;
	GameObject delegateObj;
	Vector2 	input;
	void Update()
	{
		// Moving more than moveMousePermission pixels from the press point on either axis cancels
		// the press; for example, 60 px to the right cancels under the default of 50.
		if (tapFlg) {
			// 長押し判定
			if (moveMousePermission < System.Math.Abs (Input.mousePosition.x - input.x)
			    || moveMousePermission < System.Math.Abs (Input.mousePosition.y - input.y)) {
				tapFlg = false;
			}
		}

		if (tapFlg && Time.realtimeSinceStartup - lastTap > longTapDuration) {
			// 長押し時処理
			tapFlg = false;
			if (delegateObj != null) {
				delegateObj.SendMessage(func,gameObject);
			}
		}
	}
	void OnPress(bool isDown){
		lastTap = Time.realtimeSinceStartup;
		tapFlg =isDown;
		input = Input.mousePosition;
	}

	public void SetPressEndFunc(GameObject obj, string funcName){
		delegateObj = obj;
		func = funcName;
	}
}
