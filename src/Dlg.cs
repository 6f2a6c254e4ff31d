/*
 * Shows a network error popup in the current scene and hands the result back to that scene's
 * controller. Open picks a parent object and prefab by scene name and clones the prefab. It then
 * chooses 2D or 3D colliders from the nearest UICamera above the clone, plays DialogMove2 forward,
 * and enables the OK button through Opend once the clip's length has passed. The OK button calls
 * Close, which plays the clip backward. Closed then destroys the popup and passes the stored text,
 * target and method to that scene's ConnectError.
 */
using UnityEngine;

public class Dlg : MonoBehaviour {
	public void Open(string text, MonoBehaviour delegateObj = null, string method = ""){
		// pattern names the object to parent under and pattern2 names the prefab under Prefab/; a
		// scene not listed here leaves both empty.
		string pattern = string.Empty;
		string pattern2 = string.Empty;
		
		switch(Share.get().sceneManager.nowScene){
		case "Title":
		case "gacha":
			pattern = "Camera";
			pattern2 = "ErrorDialog";
			break;
		case "Menu":
			pattern = "PopUpParent";
			pattern2 = "ErrorDialog";
			break;
		case "Opening":
			pattern = "Camera2D";
			pattern2 = "ErrorDialog";
			break;
		case "QuestMain":
			QuestDialog(text, delegateObj, method);
			return;
		case "QuestResult":
			pattern = "PopUpParent";
			pattern2 = "ErrorDialog";
			break;
		case "RaidMain":
			QuestDialog(text, delegateObj, method);
			return;
		case "RaidResult":
			pattern = "PopUpParent";
			pattern2 = "ErrorDialog";
			break;
		case "SkillTree":
			pattern = "Camera2D";
			pattern2 = "ErrorDialog";
			break;
		}
		
		buttonPath = "errorDialog/Ok";

		// Only one popup is held, so a new Open destroys the one already showing.
		if (dialog != null){
			Destroy(dialog.gameObject); 
		}
		dialog = DpUtility.Clone((GameObject)(Resources.Load("Prefab/" + pattern2)), GameObject.Find(pattern).transform).transform;


		if(dialog == null){
			Debug.LogError("Not Resource!");
			return;
		}

		// Walks up the parents to the first UICamera, where the loop stops. That camera's 2D event
		// types select BoxCollider2D and its 3D types select BoxCollider.
		Transform _parent2D = dialog;
		while(true){
			_parent2D = _parent2D.parent;
			UICamera uiCamera = _parent2D.GetComponent<UICamera>();
			if(uiCamera){
				switch(uiCamera.eventType){
				case UICamera.EventType.World_2D: case UICamera.EventType.UI_2D:
					dimension = false;
					break;
				case UICamera.EventType.World_3D: case UICamera.EventType.UI_3D:
					dimension = true;
					break;
				}
				break;
			}else if(_parent2D == null){
				break;
			}
		}
					
		// Each object is given its own localPosition, so only the collider size changes: 192 by 80
		// for the button and 1000 by 1500 for BackGuard.
		SetBoxCollider(dialog.Find(buttonPath).gameObject, dialog.Find(buttonPath).transform.localPosition, new Vector3(192, 80, 0));  
		SetBoxCollider(dialog.Find("BackGuard").gameObject, dialog.Find("BackGuard").transform.localPosition, new Vector3(1000f, 1500f, 0));

		dialog.gameObject.SetActive(true);

		// The button stays unclickable until Opend runs state.length seconds later; for a 0.5
		// second clip, it becomes clickable after 0.5 seconds.
		SetColliderEnable(dialog.transform.Find(buttonPath).gameObject, false);
		AnimationState state = dialog.GetComponentInChildren<Animation>()["DialogMove2"];
		state.time = 0.0f;
		state.speed = 1.0f;
		dialog.GetComponentInChildren<Animation>().Play();
		
		_delegateObj = delegateObj;
		_methodName = method;
		_text = text;
		dialog.Find("errorDialog/Text").GetComponent<UILabel>().text = _text;
		
		Transform btn = dialog.Find(buttonPath);
		// Close is added only when the clone has no click handler yet, so a handler already in the
		// prefab is used instead.
		if(btn.GetComponent<UIButton>().onClick.Count == 0){
			EventDelegate ed = new EventDelegate();
			ed.target = this;
			ed.methodName = "Close";
			btn.GetComponent<UIButton>().onClick.Add(ed);
		}
		
		Share.get().sceneManager.ConnectScreenFinish();
		
		Invoke("Opend", state.length);
	}

	void Opend(){
		SetColliderEnable(dialog.transform.Find(buttonPath).gameObject, true);
	}

	/// <summary>
	/// Skips the camera walk and SetBoxCollider, forces dimension to true, and toggles whatever
	/// BoxCollider the prefab already has.
	/// </summary>
	void QuestDialog(string text, MonoBehaviour delegateObj = null, string method = ""){
		if (dialog != null){
			Destroy(dialog.gameObject); 
		}
		dialog = DpUtility.Clone((GameObject)(Resources.Load("Prefab/QuestErrorDialog")), GameObject.Find("PopUpParent").transform).transform;
		
		if(dialog == null){
			Debug.LogError("Not Resource!");
			return;
		}

		buttonPath = "errorDialog/Ok";
		dimension = true;

		dialog.gameObject.SetActive(true);
		
		SetColliderEnable(dialog.transform.Find(buttonPath).gameObject, false);

		AnimationState state = dialog.GetComponentInChildren<Animation>()["DialogMove2"];
		state.time = 0.0f;
		state.speed = 1.0f;
		dialog.GetComponentInChildren<Animation>().Play();

		_delegateObj = delegateObj;
		_methodName = method;
		_text = text;
		
		dialog.Find("errorDialog/Text").GetComponent<UILabel>().text = _text;
		
		Transform btn = dialog.Find(buttonPath);
		if(btn.GetComponent<UIButton>().onClick.Count == 0){
			EventDelegate ed = new EventDelegate();
			ed.target = this;
			ed.methodName = "Close";
			btn.GetComponent<UIButton>().onClick.Add(ed);
		}

		Share.get().sceneManager.ConnectScreenFinish();
		
		Invoke("Opend", state.length);
	}

	
	public void Open(ERROR error = null, MonoBehaviour delegateObj = null, string method = ""){
		if(error != null){
			Open(error.error_message, delegateObj, method);
		}else{
			// With no ERROR, the text is a fixed message with NetUtility.code inserted at {0}.
			string text = string.Format("通信エラーです。\n\n(code:{0})", NetUtility.code);
			Open(text, delegateObj, method);
		}
	}

	private string _text;

	private void Close(){

		SetColliderEnable(dialog.transform.Find(buttonPath).gameObject, false);

		AnimationState state = dialog.GetComponentInChildren<Animation>()["DialogMove2"];
		// Starting at the clip's end with speed -1 plays DialogMove2 backward, and Closed is
		// invoked after the same length.
		state.time = state.length;
		state.speed = -1.0f;
		dialog.GetComponentInChildren<Animation>().Play();
		
		Invoke("Closed", state.length);

		Share.get().sound.PlaySound( 0, 27, 0.0f );
	}
		
	private void Closed(){
		Destroy(dialog.gameObject);
		
		// Controller object names differ by scene (controller, Controller, Controler) and must
		// match exactly; gacha and unlisted scenes get no ConnectError call.
		switch(Share.get().sceneManager.nowScene){
		case "Title":
			// parent is declared in this case and reused by the later cases, because all cases
			// share one switch scope.
			GameObject parent = GameObject.Find("controller");
			if(parent){
				parent.GetComponent<TitleController>().ConnectError(true, _text, _delegateObj, _methodName);
			}
			break;
		case "Opening":
			parent = GameObject.Find("Controller");
			if(parent){
				parent.GetComponent<OpeningStory>().ConnectError(_text, _delegateObj, _methodName);
			}
			break;
		case "Menu":
			parent = GameObject.Find("Controller");
			if(parent){
				parent.GetComponent<MenuController>().ConnectError(true, _text, _delegateObj, _methodName);
			}
			break;
		case "QuestMain":
			parent = GameObject.Find("Controler");
			if(parent){
				parent.GetComponent<GameMain>().ConnectError(_delegateObj, _methodName);
			}
			break;
		case "RaidMain":
			parent = GameObject.Find("Controler");
			if(parent){
				parent.GetComponent<RaidMainGame>().ConnectError(_delegateObj, _methodName);
			}
			break;
		case "QuestResult":
			parent = GameObject.Find("Controller");
			if(parent){
				parent.GetComponent<QuestResult>().ConnectError(_text, _delegateObj, _methodName);
			}
			break;
		case "RaidResult":
			parent = GameObject.Find("Controller");
			if(parent){
				parent.GetComponent<RaidResult>().ConnectError(_delegateObj, _methodName);
			}
			break;
		case "SkillTree":
			parent = GameObject.Find("controller");
			if(parent){
				parent.GetComponent<SkillTreeController>().ConnectError(_delegateObj, _methodName);
			}
			break;
		}

	}
	
	public void ErrorStatus(string text, MonoBehaviour delegateObj, string method){
		Open(text, delegateObj, method);
	}
	
	private void DialogResponse(){
		string url = string.Empty;
		Application.OpenURL(url);
	}
	
	private void UrlScheme(string message){
		
	}
	
	/// <summary>
	/// Adds a collider of the type that dimension selects when it is missing, then sets its size; a
	/// collider of the other type is not touched.
	/// </summary>
	private void SetBoxCollider(GameObject buttonObj, Vector3 buttonPos, Vector3 buttonSize){   
		//BoxCollder
		if(dimension){
			if (!buttonObj.GetComponent<BoxCollider>()){
				buttonObj.AddComponent(typeof(BoxCollider));
			}
			buttonObj.transform.localPosition = buttonPos;
			buttonObj.GetComponent<BoxCollider>().size =  buttonSize;
			
		}else{
			if (!buttonObj.GetComponent<BoxCollider2D>()){
				buttonObj.AddComponent(typeof(BoxCollider2D));
			}
			buttonObj.transform.localPosition = buttonPos;
			buttonObj.GetComponent<BoxCollider2D>().size = buttonSize;
		}
	}
	
	/// <summary>
	/// Toggles only the collider type that dimension selects, and does nothing when that type is
	/// missing.
	/// </summary>
	private void SetColliderEnable(GameObject buttonObj, bool flg){
		if(dimension){
			if(buttonObj.GetComponent<BoxCollider>()){
				buttonObj.GetComponent<BoxCollider>().enabled = flg;
			}
		}else{
			if(buttonObj.GetComponent<BoxCollider2D>()){
				buttonObj.GetComponent<BoxCollider2D>().enabled = flg;
			}
		}
		
	}
	
	private const string animationName = "DialogMove2";
	
	private MonoBehaviour _delegateObj;
	private string _methodName = string.Empty;
	
	private Transform dialog;
	
	/// <summary>
	/// True selects BoxCollider and false selects BoxCollider2D; Open or QuestDialog sets it, and
	/// both collider helpers read it.
	/// </summary>
	private bool dimension;
	
	/// <summary>
	/// Kept so that Opend and Close can find the OK button again after Open returns.
	/// </summary>
	private string buttonPath;
}
