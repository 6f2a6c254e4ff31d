using UnityEngine;

public class AnimationCallBack : MonoBehaviour {

	public GameObject callbackObj;
	public string callbackFunc;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetCallBack( GameObject obj, string func ){
		callbackObj = obj;
		callbackFunc = func;
	}

	public void EventAnimationCall(){
		callbackObj.SendMessage(callbackFunc);
	}
}
