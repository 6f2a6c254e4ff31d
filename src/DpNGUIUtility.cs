using UnityEngine;

/// <summary>
/// NGUI 用の汎用関数.
/// </summary>
public static class DpNGUIUtility
{
	/// <summary>
	/// NGUI のマルチタッチの許可.
	/// </summary>
	public static void SetMultiTouch(bool flag)
	{
		UICamera.allowMultiTouch = flag;
	}

	/// <summary>
	/// ボタンを押したときに target の functionName を呼ぶようにする.
	/// </summary>
	public static void SetButtonMessage(UIButtonMessage btn, GameObject target, string functionName)
	{
		btn.target = target;
		btn.functionName = functionName;
	}
}
