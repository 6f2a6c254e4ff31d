/*
 * Pairs a GameObject with integer and string parameter arrays. Clear destroys that object and
 * drops all three references.
 */
using UnityEngine;

public class ItemParam_ : MonoBehaviour {
	public GameObject obj;
	public int[] param;
	public string[] param2;
	public ItemParam_(GameObject inObj){
		obj = inObj;
	}

	public void Clear(){
		Destroy(obj);
		obj = null;
		param = null;
		param2 = null;
	}
}
