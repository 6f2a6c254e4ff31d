/*
 * Shows a tutorial popup made of a text window under Parent that slides with the DialogMove2
 * animation, a ReplicaButton child whose collider is the tap target, a Barrier collider, and
 * optional arrow, frame, finger and option parts. Open, or the longer SetText, stores a receiver
 * object and method name. A click on the button runs OnButton, which passes it on with SendMessage
 * once the delayed Opend has cleared dilayFlg. Init runs on the first Open and picks 2D or 3D
 * colliders for all later collider work.
 */
using UnityEngine;

public class TutorialDialog : MonoBehaviour {
	private const float DILAY = .5f;
	private GameObject	delegateObj;
	private string		methodName;
	private string		text;
	private bool		dimension;	//false = 2d, true = 3d
	private bool		init = false;
	private GameObject	replicaButton;
	private float		interval;
	private bool		dilayFlg;

	/// <summary>
	/// Climbs from the parent to the first ancestor holding a UICamera. Its 2D event types select
	/// BoxCollider2D and its 3D types select BoxCollider; any other type leaves dimension false.
	/// </summary>
	private void Init() {
		if( init == true ) { return ;}
		Transform parent = transform;
		do {
			parent = parent.parent;
			if( parent.GetComponent<UICamera>() ) { break; }
		}while( parent != null );
		
		switch( parent.GetComponent<UICamera>().eventType ) {
		case UICamera.EventType.World_2D :
		case UICamera.EventType.UI_2D :
			dimension = false;
			break;
		case UICamera.EventType.World_3D :
		case UICamera.EventType.UI_3D :
			dimension = true;
			break;
		}
		replicaButton = transform.Find("ReplicaButton").GetChild(0).gameObject;

		interval = 0;
		init = true;
	}

	public void Open(string Text, GameObject delegateobj, string methodname, Vector3 windowPos, Vector3 optionPos, Vector3 optionAngle, Vector3 buttonPos, Vector3 buttonSize, string buttonName = "") {
		Open(Text, delegateobj, methodname, windowPos, buttonPos, buttonSize, buttonName);
		transform.Find("Option").gameObject.SetActive(true);
		transform.Find("Option").localPosition = optionPos;
		transform.Find("Option").localRotation = Quaternion.Euler(optionAngle);
	}

	public void Open(string Text, GameObject delegateobj, string methodname, Vector3 windowPos, Vector3 buttonPos, Vector3 buttonSize, string buttonName = "") {
		dilayFlg = true;
		Init();
		// The text kind only starts DialogMove2 on Parent, and the lines below then reset it to
		// run forward from time 0. The other calls show ReplicaButton and hide the arrow, frame
		// and finger, which callers turn on afterward as needed.
		PartsDraw (PARTS_KIND.text, true, Vector2.zero);
		PartsDraw (PARTS_KIND.button, true, Vector2.zero);
		PartsDraw (PARTS_KIND.arrow, false, Vector2.zero);
		PartsDraw (PARTS_KIND.frame, false, Vector2.zero);
		PartsDraw (PARTS_KIND.finger, false, Vector2.zero);
		
		text = Text;
		delegateObj = delegateobj;
		methodName = methodname;
		transform.Find("Parent").localPosition = windowPos;

		Transform temp = transform.Find ("ReplicaButton").GetChild (0);
		EventDelegate.Add(temp.GetComponent<UIButton>().onClick, OnButton);
		// ボックスコライダーの付与
		SetBoxCollider (buttonPos, buttonSize);

		AnimationState m_animState = transform.Find("Parent").GetComponent<Animation>()["DialogMove2"];
		m_animState.speed = 1;
		m_animState.time = 0f;
		gameObject.SetActive(true);
		SetText( text );
		// SetText above also schedules Opend after 0.5 s, and pending Invokes are not cancelled,
		// so dilayFlg clears at whichever fires first.
		Invoke ("Opend", m_animState.length + DILAY);
	}
	private void Opend() { dilayFlg = false; }

	public void Close() {
		AnimationState m_animState = transform.Find("Parent").GetComponent<Animation>()["DialogMove2"];
		m_animState.speed = -1;
		m_animState.time = m_animState.length;
		transform.Find("Parent").animation.Play();
		Invoke ("Closed", m_animState.length);
	}
	private void Closed() { gameObject.SetActive(false); }

	/// <summary>
	/// Switches both the replica button and Barrier colliders of the type Init chose. These
	/// components exist only after SetBoxCollider has run.
	/// </summary>
	public void ColliderSwitch(bool flg) {
		if( dimension == true ) {
			transform.Find("ReplicaButton").GetChild(0).GetComponent<BoxCollider>().enabled = flg;
			transform.Find("Barrier").GetComponent<BoxCollider>().enabled = flg;
		} else {
			transform.Find("ReplicaButton").GetChild(0).GetComponent<BoxCollider2D>().enabled = flg;
			transform.Find("Barrier").GetComponent<BoxCollider2D>().enabled = flg;
		}
	}

	public void SetText( string Text ) {
		transform.Find("Parent/Text").GetComponent<UILabel>().text = Text;
		dilayFlg = true;
		Invoke ("Opend", DILAY);
	}

	/// <summary>
	/// Moves to a new step without replaying the open animation. It swaps the receiver and method,
	/// repositions the window, rebuilds the tap area and text, then blocks taps for 0.5 s. It reads
	/// dimension, so Open must have run first; otherwise the 2D branch is used.
	/// </summary>
	public void SetText( string Text , GameObject delegateobj, string methodname, Vector3 windowPos, Vector3 buttonPos, Vector3 buttonSize, string buttonName = ""){
		delegateObj = delegateobj;
		methodName = methodname;
		transform.Find("Parent").localPosition = windowPos;
		
		Transform temp = transform.Find ("ReplicaButton").GetChild (0);
		EventDelegate.Add(temp.GetComponent<UIButton>().onClick, OnButton);
		// ボックスコライダーの付与
		SetBoxCollider (buttonPos, buttonSize);

		transform.Find("Parent/Text").GetComponent<UILabel>().text = Text;
		dilayFlg = true;
		Invoke ("Opend", DILAY);

	}

	/// <summary>
	/// Ignored while dilayFlg is set. Disabling the pressed collider stops a repeat tap from
	/// sending the message twice, and the next Open or SetText re-enables it. A destroyed
	/// delegateObj compares as false and is skipped.
	/// </summary>
	private void OnButton() {
		if( dilayFlg == true ) { return; }
		if( dimension == true ) {
			UIButton.current.gameObject.GetComponent<BoxCollider>().enabled = false;
		} else {
			UIButton.current.gameObject.GetComponent<BoxCollider2D>().enabled = false;
		}
		if (delegateObj) {
			delegateObj.SendMessage (methodName);
		}
	}

	/// <summary>
	/// Gives the replica button and Barrier the collider type Init chose. A zero buttonSize makes
	/// the tap target the whole 1000x1500 area at the dialog origin, so a tap anywhere there
	/// counts; otherwise the given size and position are used. Barrier is sized only when its
	/// collider is first added.
	/// </summary>
	private void SetBoxCollider(Vector3 buttonPos, Vector3 buttonSize) {
		Transform temp = transform.Find ("ReplicaButton").GetChild (0);

		if (dimension == true) {
			if (!temp.GetComponent<BoxCollider> ()) {
				temp.gameObject.AddComponent (typeof(BoxCollider));
			}
			if (buttonSize == Vector3.zero) {
				temp.GetComponent<BoxCollider> ().size = new Vector3 (1000, 1500, 0);
				temp.localPosition = Vector3.zero;
			} else {
				temp.GetComponent<BoxCollider> ().size = buttonSize;
				temp.localPosition = buttonPos;
			}
			
			temp = transform.Find ("Barrier");
			if (!temp.GetComponent<BoxCollider> ()) {
				temp.gameObject.AddComponent (typeof(BoxCollider));
				temp.GetComponent<BoxCollider> ().size = new Vector3 (1000, 1500, 0);
			}
			transform.Find ("ReplicaButton").GetChild (0).GetComponent<BoxCollider> ().enabled = true;
		} else {
			if (!temp.GetComponent<BoxCollider2D> ()) {
				temp.gameObject.AddComponent (typeof(BoxCollider2D));
			}
			if( buttonSize == Vector3.zero ) {
				temp.GetComponent<BoxCollider2D> ().size = new Vector2(1000, 1500);
				temp.localPosition = Vector2.zero;
			} else {
				temp.GetComponent<BoxCollider2D> ().size = buttonSize;
				temp.localPosition = buttonPos;
			}
			temp = transform.Find ("Barrier");
			if (!temp.GetComponent<BoxCollider2D> ()) {
				temp.gameObject.AddComponent (typeof(BoxCollider2D));
				temp.GetComponent<BoxCollider2D> ().size = new Vector2(1000, 1500);
			}
			transform.Find ("ReplicaButton").GetChild (0).GetComponent<BoxCollider2D> ().enabled = true;
		}
	}

	public enum PARTS_KIND {
		text,
		button,
		arrow,
		frame,
		finger,
	}
	/// <summary>
	/// The text kind ignores draw and pos, plays DialogMove2 backward from its end and returns
	/// before the SetActive step. The other kinds toggle their child and set its local position,
	/// with z 0 from the Vector2.
	/// </summary>
	public void PartsDraw( PARTS_KIND kind, bool draw, Vector2 pos ){
		Transform tempObj = null;
		switch(kind) {
		case PARTS_KIND.text: {
				AnimationState m_animState = transform.Find ("Parent").GetComponent<Animation> ()["DialogMove2"];
				m_animState.speed = -1;
				m_animState.time = m_animState.length;
				transform.Find ("Parent").animation.Play ();
				return;
			}
		case PARTS_KIND.button: tempObj = transform.Find("ReplicaButton"); break;
		case PARTS_KIND.arrow : tempObj = transform.Find("Arrow"); break;
		case PARTS_KIND.frame : tempObj = transform.Find("Frame"); break;
		case PARTS_KIND.finger: tempObj = transform.Find("Finger"); break;			
		}
		if (tempObj != null) {
			tempObj.gameObject.SetActive(draw);
			tempObj.localPosition = pos;
		}
	}
	public void ArrowAngle(Vector3 angle) {
		transform.Find ("Arrow").localRotation = Quaternion.Euler (angle);
	}
	public void FingerAngle(Vector3 angle) {
		transform.Find("Finger").localRotation = Quaternion.Euler(angle);
	}
	/// <summary>
	/// The float-to-int casts truncate, so a width of 130.7 becomes 130.
	/// </summary>
	public void FrameSize(Vector2 size) {
		Transform frame = transform.Find("Frame");
		frame.GetComponentInChildren<UISprite>().width = (int)(size.x);
		frame.GetComponentInChildren<UISprite>().height = (int)(size.y);
	}

	/// <summary>
	/// Looks the clip up by name on the first Animation under Finger and logs and returns if it is
	/// absent. Otherwise it makes the clip the default and plays it forward from the start.
	/// </summary>
	public void FingerAnimationChange(string clip){
		AnimationState m_animState = transform.Find ("Finger").GetComponentInChildren<Animation>()[clip];
		if (m_animState == null) {
			Debug.LogError ("ClipName Error : " + clip);
			return;
		}
		m_animState.speed = 1;
		m_animState.time = 0f;
		transform.Find ("Finger").GetComponentInChildren<Animation>().clip = m_animState.clip;
		transform.Find ("Finger").GetComponentInChildren<Animation>().Play ();
	}

}
