using UnityEngine;
using System.Collections;
using System.Text;

/// <summary>
/// 汎用の関数群.
/// </summary>
public static class DpUtility
{
	/// <summary>
	/// goName の GameObject(無ければ作る)に T が無ければ付けて、その T を返す.
	/// </summary>
	public static T AddComponentOnce<T>(string goName) where T : Component
	{
		GameObject go = GameObject.Find(goName);
		if (go == null)
		{
			go = new GameObject(goName);
		}
		return AddComponentOnce<T>(go);
	}

	/// <summary>
	/// go に T が無ければ付けて、その T を返す.
	/// </summary>
	public static T AddComponentOnce<T>(GameObject go) where T : Component
	{
		T component = go.GetComponent<T>();
		if (component == null)
		{
			component = go.AddComponent<T>();
		}
		return component;
	}

	/// <summary>
	/// clip を再生する. reverse のときは終わりから先頭へ逆再生する.
	/// </summary>
	public static void AnimationPlay(Animation anim, string clip, bool reverse = false, float speed = 1f)
	{
		if (anim == null)
		{
			return;
		}
		AnimationState state = anim[clip];
		if (reverse)
		{
			state.time = state.length;
			state.speed = -speed;
		}
		else
		{
			state.time = 0f;
			state.speed = speed;
		}
		anim.Play(clip);
	}

	/// <summary>
	/// prefab を parent の子として複製し、ローカルの位置・回転・拡大を初期化する.
	/// keepName が true なら名前を prefab と同じにする(false は "(Clone)" 付きのまま).
	/// </summary>
	public static GameObject Clone(GameObject prefab, Transform parent, bool keepName = false)
	{
		GameObject obj = Object.Instantiate(prefab) as GameObject;
		obj.transform.parent = parent;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localScale = Vector3.one;
		if (keepName)
		{
			obj.name = prefab.name;
		}
		return obj;
	}

	/// <summary>
	/// obj 以下すべての Collider の有効/無効.
	/// </summary>
	public static void SetColliderInChildren(GameObject obj, bool flag)
	{
		if (obj == null)
		{
			return;
		}
		foreach (Collider c in obj.GetComponentsInChildren<Collider>(true))
		{
			c.enabled = flag;
		}
	}

	/// <summary>
	/// obj 以下すべての BoxCollider の有効/無効.
	/// </summary>
	public static void SetBoxColliderInChildren(GameObject obj, bool flag)
	{
		if (obj == null)
		{
			return;
		}
		foreach (BoxCollider c in obj.GetComponentsInChildren<BoxCollider>(true))
		{
			c.enabled = flag;
		}
	}

	public static void SetActive(GameObject obj, bool flag)
	{
		if (obj != null)
		{
			obj.SetActive(flag);
		}
	}

	/// <summary>
	/// sec 秒後に obj の表示を flag にする(host のコルーチンで待つ).
	/// </summary>
	public static void SetActiveDelay(MonoBehaviour host, GameObject obj, float sec, bool flag)
	{
		host.StartCoroutine(SetActiveWait(obj, sec, flag));
	}

	private static IEnumerator SetActiveWait(GameObject obj, float sec, bool flag)
	{
		yield return new WaitForSeconds(sec);
		SetActive(obj, flag);
	}

	/// <summary>
	/// 端末のデータ保存フォルダの中の file のパス.
	/// </summary>
	public static string GetDataSavePath(string file)
	{
		return Application.persistentDataPath + "/" + file;
	}

	public static byte[] StringToByte(string str)
	{
		return Encoding.UTF8.GetBytes(str);
	}

	public static string ByteToString(byte[] b)
	{
		return Encoding.UTF8.GetString(b);
	}

	/// <summary>
	/// 数値にできない文字列は 0.
	/// </summary>
	public static int StringToInt(string str)
	{
		int value;
		if (!int.TryParse(str, out value))
		{
			return 0;
		}
		return value;
	}

	public static void SetMultiTouch(bool flag)
	{
		Input.multiTouchEnabled = flag;
	}

	/// <summary>
	/// data の先頭 max バイトを 16 バイトずつ 16 進と文字でログに出す.
	/// </summary>
	public static void Dump(int max, byte[] data, string header)
	{
		StringBuilder sb = new StringBuilder();
		sb.Append(header).Append('\n');
		if (data == null)
		{
			Debug.Log(sb.Append("(null)").ToString());
			return;
		}
		int size = Mathf.Min(max, data.Length);
		for (int i = 0; i < size; i += 16)
		{
			sb.Append(i.ToString("X4")).Append(": ");
			StringBuilder text = new StringBuilder();
			for (int j = 0; j < 16; j++)
			{
				if (i + j < size)
				{
					byte b = data[i + j];
					sb.Append(b.ToString("X2")).Append(' ');
					text.Append(b >= 0x20 && b < 0x7f ? (char)b : '.');
				}
				else
				{
					sb.Append("   ");
				}
			}
			sb.Append(' ').Append(text.ToString()).Append('\n');
		}
		sb.Append("size=").Append(data.Length);
		Debug.Log(sb.ToString());
	}
}
