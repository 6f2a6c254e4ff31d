/*
 * Builds a vertical list of notice buttons by cloning the "body/scroll/InfoButton" template and
 * switches between that list and a single-notice text page. Open destroys clones from the previous
 * build, ConnectNotice fills noticeArray with ten entries and CreateNoticeButton clones and stacks
 * one button per entry. OnButtonEventNotice handles clicks: an info button hides the list and
 * shows its body in "body/scrollPage", while the exit button returns to the list or, from the
 * list, sends funcName to the object stored by OnFinishDelegate, so that call must come first.
 */
using UnityEngine;
using System.Collections;

public class PopupNoticeTop : MonoBehaviour {
	private const string IMAGE_PATH = "Images/";

	private GameObject noticeObj;
	private GameObject delegateObj;
	private string funcName = null;

	private ArrayList noticeArray;
	private bool isOpenNoticePage = false;

	public class NoticeData {
		public int idx;
		public Texture tex;
		public bool New;
		public int type;
		public string title;
		public string body;
		public GameObject obj;
	}
	
	void Start () {

	}

	void Update () {
		
	}

	public void OnFinishDelegate (GameObject obj, string func) {
		delegateObj = obj;
		funcName = func;
	}

	// 開く 
	public void Open () {
		// The list is created on the first Open only, so later Opens can find and destroy the
		// clones from the previous build before clearing it.
		if (noticeArray == null) {
			noticeArray = new ArrayList();
		}
		for (int i=0; i<noticeArray.Count; i++) {
			GameObject prevObj = ((NoticeData)noticeArray[i]).obj;
			if (prevObj != null) {
				Destroy(prevObj);
			}
		}
		noticeArray.Clear();
		ConnectNotice();
		// Starting on the list means the next exit press fires the delegate instead of closing a
		// page.
		isOpenNoticePage = false;
	}

	private void OnButtonEventNotice (GameObject obj) {
		if (obj.name == "ExitButto") {
			if (isOpenNoticePage == true) {
				// Leaving a notice page re-shows every clone hidden when it was opened.
				for (int i=0; i<noticeArray.Count; i++) {
					((NoticeData)noticeArray[i]).obj.SetActive(true);
				}
				transform.gameObject.transform.Find("body/scrollPage").gameObject.SetActive(false);
				isOpenNoticePage = false;
			} else {
				delegateObj.SendMessage(funcName);
			}
		} else if (obj.name == "") {
		} else {
			// Clone names are "InfoButton" plus a four-digit index, so "InfoButton0003" becomes
			// "0003", parses to 3 and indexes noticeArray directly; a name with any other
			// remainder makes int.Parse throw.
			string str = obj.name.Replace("InfoButton", string.Empty);
			int num = int.Parse(str);
			NoticeData pData = (NoticeData)noticeArray[num];
			for (int i=0; i<noticeArray.Count; i++) {
				((NoticeData)noticeArray[i]).obj.SetActive(false);
			}
			isOpenNoticePage = true;
			transform.gameObject.transform.Find("body/scrollPage").gameObject.SetActive(true);
			transform.gameObject.transform.Find("body/scrollPage/body").GetComponent<UILabel>().text = pData.body;
		}
	}

	private void ConnectNotice () {
		transform.gameObject.transform.Find("body").gameObject.SetActive(true);
		transform.gameObject.transform.Find("body/scrollPage").gameObject.SetActive(false);
		noticeObj = transform.gameObject.transform.Find("body/scroll/InfoButton").gameObject;
		// Ten entries are made, and i%2 alternates their type between 0 and 1.
		for (int i=0; i<10; i++) {
			NoticeData pData = new NoticeData();
			pData.idx = i;
			pData.tex = null;
			pData.New = true;
			pData.type = i%2;
			pData.title = "title" + i;
			pData.body = "body" + i;
			noticeArray.Add(pData);
		}
		CreateNoticeButton();
	}

	private void CreateNoticeButton () {
		for (int i=0; i<noticeArray.Count; i++) {
			GameObject pObj = DpUtility.Clone(noticeObj, noticeObj.transform.parent, true);
			pObj.name = noticeObj.name + string.Format("{0:D4}", i);
			NoticeData pData = (NoticeData)noticeArray[i];
			pData.obj = pObj;
			// Type 0 gets one image and no title text; type 1 gets another image and its title
			// written to the "title" label.
			switch (pData.type) {
			case 0:
				pObj.GetComponent<UITexture>().mainTexture = (Texture)Resources.Load(IMAGE_PATH + "cm640240_20141031_00") as Texture;
				break;
			case 1:
				pObj.GetComponent<UITexture>().mainTexture = (Texture)Resources.Load(IMAGE_PATH + "button_05") as Texture;
				pObj.transform.Find("title").GetComponent<UILabel>().text = pData.title;
				break;
			}
			pObj.GetComponent<UITexture>().MakePixelPerfect();
			// The first clone keeps the template's position; each later one sits half its own
			// height plus half the previous height below the previous one, so edges touch.
			// Example: previous at y 0 with height 240 and current height 100 gives y = 0 - (120 +
			// 50) = -170.
			if (i != 0) {
				GameObject prevObj = ((NoticeData)noticeArray[i-1]).obj;
				pObj.transform.localPosition = new Vector3(pObj.transform.localPosition.x,
				                                           prevObj.transform.localPosition.y - ((prevObj.GetComponent<UITexture>().height/2) + (pObj.GetComponent<UITexture>().height/2)), 
				                                           pObj.transform.localPosition.z);
			}
		}
		// The template is hidden after cloning so only the clones show in the list.
		noticeObj.SetActive(false);
	}
}
