using UnityEngine;

/// <summary>
/// Android の戻るキー. 押されたら delegateObj の methodName を呼ぶ.
/// </summary>
public class DpBackButton : MonoBehaviour
{
	public GameObject delegateObj;
	public string methodName;

	private bool available = true;

	void Update()
	{
		if (!Input.GetKeyDown(KeyCode.Escape))
		{
			return;
		}
		if (!available || delegateObj == null || string.IsNullOrEmpty(methodName))
		{
			return;
		}
		delegateObj.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// 呼び先を消して、戻るキーを使えるようにする.
	/// </summary>
	public void Clear()
	{
		delegateObj = null;
		methodName = null;
		available = true;
	}

	/// <summary>
	/// Clear されるまで戻るキーを使えなくする.
	/// </summary>
	public void Unavailable()
	{
		available = false;
	}
}
