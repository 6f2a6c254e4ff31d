/*
 * Hides its own GameObject once fTimer passes timer. Start forces timer to three seconds,
 * replacing any Inspector value.
 */
using UnityEngine;

public class DeActiveObject : MonoBehaviour {

	public float timer = 0;
	float fTimer = 0;

	void Start () {
		fTimer = 0;
		timer = 3.0f;
	}

	void Update () {
		fTimer += Time.deltaTime;
		if (fTimer > timer) {
			this.gameObject.active = false;
			fTimer = 0;
		}
	}
}
