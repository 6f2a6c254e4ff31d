/*
 * Downloads banner images from the URLs in the shared event data and shows them as a horizontal
 * strip that wraps around. Update runs a phase machine. Phase 0 rebuilds the banner clones every
 * five seconds until at least two downloads have succeeded. Phase 1 follows mouse drags and
 * scrolls left by itself after three idle seconds. Phase 2 waits until MoveFlgFree, invoked when
 * each scroll tween ends, sets phase 1 again. GetBanner coroutines raise successCnt as each image
 * arrives, and MoveLeft and MoveRight place one clone beside the current one so the strip never
 * runs out.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class bannerController : MonoBehaviour {

	private struct BannerData{
		public string url;
		public Transform obj;
		public BannerData(string s,Transform o){
			url = s;
			obj = o;
		}
	}

	/// <summary>
	/// Length in seconds of each scroll tween, and the delay before MoveFlgFree clears the move
	/// lock.
	/// </summary>
	const float scrollTime = 0.2f;

	Transform bannerParent;
	int posCnt;
	float whide;
	float time;
	int phase = 0;
	int successCnt = 0;
	float startPos;
	/// <summary>
	/// Drag state: 0 is idle, 1 means a press started on a banner, and 2 means a scroll tween is
	/// running.
	/// </summary>
	int moveFlg = 0;
	int moveCnt;
	/// <summary>
	/// Counts scrolls: it rises on left scrolls and falls on right scrolls, and Mathf.Abs turns it
	/// into an index into bannerList.
	/// </summary>
	int disableCnt = 0;
	List<Transform> bannerList = new List<Transform>();

	void Start () {
		// Starting at 4 makes the first BannerInit run about one second after Start instead of
		// five.
		time = 4.0f;
		phase = 0;
		successCnt = 0;
		disableCnt = 0;
	}

	void Update () {
		switch (phase) {
			case 0:
				time += Time.deltaTime;
				if(time>5.0f){
					time = 0;
					// successCnt is never reset, so successes from earlier rebuilds count too.
					if(successCnt <= Share.get().param.eventData.bannerData.Count){
						BannerInit();
					}
				}
				// With a single URL, BannerInit adds a second clone of the same image, so that
				// case can also reach two successes.
				if(successCnt >= 2){
					phase++;
				}
			break;
			case 1:
				Move();
				time += Time.deltaTime;
				if(time>3.0f){
					time = 0;
					MoveLeft();
					phase++;
				}
			break;
			case 2:break;
		}
	}

	/// <summary>
	/// バナー初期化
	/// </summary>
	public void BannerInit(){
		bannerParent = transform.Find("bannerView/bannerList");
		Transform obj = transform.Find ("banner");
		whide = obj.GetComponent<UITexture> ().width;

		// Destroy takes effect at the end of the frame, so childCount does not shrink during this
		// loop and every index stays valid.
		for(int i = 0; i < bannerParent.childCount; i++){
			Destroy(bannerParent.GetChild(i).gameObject);
		}
		bannerList.Clear();
		// The template is switched on only while it is being cloned, so the clones start out
		// active.
		obj.gameObject.SetActive (true);
		for(int i = 0; i < Share.get().param.eventData.bannerData.Count ;i++){
			Transform v = Instantiate(obj, Vector3.zero, Quaternion.identity) as Transform;
			v.parent = bannerParent;
			v.localScale = new Vector3(1,1,1);
			// Clones sit side by side, one banner width apart, starting at x = 0.
			v.localPosition = new Vector3(whide * i ,0,0);
			v.name = v.name.Replace("(Clone)",string.Empty+i);
			BannerData data = new BannerData(Share.get().param.eventData.bannerData[i],v);
			StartCoroutine("GetBanner", data );
			bannerList.Add(v);
		}
		// One banner gets a second copy placed at the next slot, so the wrap logic has two slots
		// to swap.
		if(Share.get().param.eventData.bannerData.Count == 1){
			Transform v = Instantiate(obj, Vector3.zero, Quaternion.identity) as Transform;
			v.parent = bannerParent;
			v.localScale = new Vector3(1,1,1);
			v.localPosition = new Vector3(whide * 1 ,0,0);
			v.name = v.name.Replace("(Clone)",string.Empty+1);
			BannerData data = new BannerData(Share.get().param.eventData.bannerData[0],v);
			StartCoroutine("GetBanner", data );
			bannerList.Add(v);
		}
		obj.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// バナー取得
	/// </summary>
	/// <returns>The banner.</returns>
	/// <param name="banner">Banner.</param>
	IEnumerator GetBanner(BannerData banner){
		WWW www = new WWW(banner.url);
		yield return www;
		banner.obj.GetComponent<UITexture>().mainTexture = www.texture;
		// Each finished download raises successCnt, the value Update checks to leave phase 0.
		successCnt += 1;
		yield return null;
	}

	/// <summary>
	/// スクロール　で移動させる
	/// </summary>
	void Move(){
		//バナーをマウスで掴んだとき.
		if(Input.GetMouseButtonDown(0)){
			// Any press or hold resets the idle timer, so the automatic scroll waits while the
			// user touches the screen.
			time = 0;
			// Presses made while a tween is running (moveFlg 2) are ignored.
			if(moveFlg != 0){	return;	}
			Ray ray1 = Camera.allCameras[0].ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray1, out hit, 100.0f)) {
				Transform tr = hit.collider.transform;
				if(tr.parent.name.IndexOf("banner") >= 0){
					moveFlg = 1;
					startPos = Input.mousePosition.x;
				}
			}
		}
		//位置を取る
		if(Input.GetMouseButton(0)){
			time = 0;
			if(moveFlg != 1){	return;	}
			Ray ray1 = Camera.allCameras[0].ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray1, out hit, 100.0f)) {
				// s is positive when the pointer moved left of the press point. A move of more
				// than 50 pixels either way starts one scroll, and moveFlg 2 then blocks further
				// scrolls until MoveFlgFree runs.
				float s = (startPos - Input.mousePosition.x);
				if(s > 50.0f){	
					if(moveFlg == 1){MoveLeft();}
				}else
				if(s < -50.0f){	
					if(moveFlg == 1){MoveRight();}
				}
			}
		}
	}

	void MoveLeft(){
		// With three banners and disableCnt 0, no is 1, banner 1 is placed one width to the right
		// of banner 0, the parent tweens left one width, and disableCnt becomes 1. After the third
		// move it wraps back to 0.
		int no = disableCnt + 1;
		no %= bannerList.Count;
		Vector3 pos = bannerList[Mathf.Abs(disableCnt)].transform.localPosition;
		bannerList[Mathf.Abs(no)].localPosition = new Vector3( pos.x + whide , pos.y , pos.z);
		TweenPosition.Begin(bannerParent.gameObject, scrollTime, new Vector3(bannerParent.localPosition.x - whide,0,0));
		moveFlg = 2;
		disableCnt += 1;
		disableCnt %= bannerList.Count;
		Invoke("MoveFlgFree",scrollTime);
	}
	
	void MoveRight(){
		// C# remainder keeps the sign. With three banners and disableCnt 0, no is -1 and Mathf.Abs
		// picks index 1. disableCnt itself can become negative, for example -1, and is read as
		// index 1.
		int no = disableCnt - 1;
		no %= bannerList.Count;
		Vector3 pos = bannerList[Mathf.Abs(disableCnt)].transform.localPosition;
		bannerList[Mathf.Abs(no)].localPosition = new Vector3( pos.x - whide , pos.y , pos.z);
		TweenPosition.Begin(bannerParent.gameObject, scrollTime, new Vector3(bannerParent.localPosition.x + whide,0,0));
		moveFlg = 2;
		disableCnt -= 1;
		disableCnt %= bannerList.Count;
		Invoke("MoveFlgFree",scrollTime);
	}

	/// <summary>
	/// Setting phase 1 here is what brings the automatic scroll back after a phase 1 to 2 step.
	/// </summary>
	void MoveFlgFree(){
		phase = 1;
		moveFlg = 0;
	}
}
