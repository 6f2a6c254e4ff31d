/*
 * Shows a timed notice. It plays MissionNotice forward, holds for two seconds with a collider
 * enabled, plays the clip back and then hides the object.
 */
using UnityEngine;

public class MissionNotice : MonoBehaviour {
	#region variable
	private AnimationState	anim;
	#endregion
	
	#region generalfunction
	public void	NoticeStart(string title, string text) {
		gameObject.SetActive(true);
		// Cached on the first call; NoticeEnd relies on it being set.
		if (!anim)
			anim = transform.Find("Parent").GetComponent<Animation>()["MissionNotice"];
		anim.time = 0.0f;
		anim.speed = 1.0f;
		transform.Find("Parent").GetComponent<Animation>().Play();
		transform.Find("Parent/name").GetComponent<UILabel>().text = title;
		transform.Find("Parent/comment").GetComponent<UILabel>().text = text;
		
		
		Invoke("Started", anim.length);
	}
	
	private void	Started() {
		transform.GetComponentInChildren<BoxCollider>().enabled = true;
		// The notice holds two seconds after the opening animation.
		Invoke("NoticeEnd", 2.0f);
	}
	
	private void	NoticeEnd() {
		transform.GetComponentInChildren<BoxCollider>().enabled = false;
		// Clears any pending Invoke on this component before scheduling End.
		CancelInvoke();
		anim.time = anim.length;
		anim.speed = -1.0f;
		transform.Find("Parent").GetComponent<Animation>().Play();
		Invoke("End", anim.length);
	}
	
	private void	End() {
		gameObject.SetActive(false);
	}
	#endregion
}
