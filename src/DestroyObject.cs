/*
 * Destroys its own GameObject timer seconds after Start runs.
 */
using UnityEngine;

/// <summary>
/// インスタンス化した時に一定時間経過後に自動破壊するやつ
/// </summary>
public class DestroyObject : MonoBehaviour {
	public float timer = 2f;

	void Start () {
		Destroy(this.gameObject, timer);
	}

	void Update () {
	}
}
