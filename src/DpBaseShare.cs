using UnityEngine;

/// <summary>
/// シーンをまたいで残る共有オブジェクトの基底クラス.
/// CreateInstance で作ったコンポーネントを _obj に、その GameObject 名を _objectName に持つ.
/// </summary>
public class DpBaseShare : MonoBehaviour
{
	protected static Object _obj = null;
	protected static string _objectName = string.Empty;

	/// <summary>
	/// 名前 name の GameObject を(無ければ作って)シーン切り替えで消えないようにし、T を付ける.
	/// _obj と _objectName はここで決まるので、呼び出し元の初期化処理から get() を呼んでもよい.
	/// </summary>
	protected static T CreateInstance<T>(string name) where T : DpBaseShare
	{
		GameObject go = GameObject.Find(name);
		if (go == null)
		{
			go = new GameObject(name);
		}
		DontDestroyOnLoad(go);

		_objectName = name;
		T instance = go.GetComponent<T>();
		if (instance == null)
		{
			instance = go.AddComponent<T>();
		}
		_obj = instance;
		return instance;
	}
}
