/*
 * Shows and hides a dialog by playing one animation forward or in reverse. A ButtonGuard child
 * blocks input for the length of the animation. Open wires every child button to a single target
 * method and, once the animation ends, Opend sends an optional message and removes the guard.
 * Close reverses the animation and, once it ends, Closed deactivates the dialog and sends its own
 * optional message.
 */
using UnityEngine;

public class NormalDialog : MonoBehaviour {

    private GameObject delegateObj;
    private string methodName;

    public string animationName = "DialogMove2";

    public void Open(MonoBehaviour buttonTarget, string buttonMethod, GameObject deleObj = null, string method = "")
    {
		gameObject.SetActive (true);
		DpUtility.SetColliderInChildren (gameObject,true);//コライダを活性に
		// The guard stays on until Opend runs, which stops buttons from firing mid-animation.
		transform.Find ("ButtonGuard").gameObject.SetActive (true);		// guard on
		AnimationState anim = gameObject.GetComponentInChildren<Animation>()[animationName];
		anim.time = 0.0f;
		anim.speed = 1.0f;
		gameObject.GetComponentInChildren<Animation>().Play();
		delegateObj = deleObj;
		methodName = method;

        // Existing handlers are cleared so that reopening the dialog does not stack callbacks.
        // After this, every button calls the same buttonTarget.buttonMethod.
        foreach (UIButton b in transform.GetComponentsInChildren<UIButton>())
        {
            if (b.GetComponent<UIButton>().onClick.Count > 0) {
                b.GetComponent<UIButton>().onClick.Clear();
            }
            EventDelegate e = new EventDelegate();
            e.target = buttonTarget;
            e.methodName = buttonMethod;
            b.GetComponent<UIButton>().onClick.Add(e);
        }

		// The callback is timed to the animation length at normal speed.
		Invoke ("Opend", anim.length);
	}

	void Opend() {
		if (delegateObj != null && methodName != string.Empty) {
			delegateObj.SendMessage(methodName);
		}
		transform.Find ("ButtonGuard").gameObject.SetActive (false);	// guard off
	}

    public void Close(GameObject deleObj = null, string method ="")
    {
		transform.Find ("ButtonGuard").gameObject.SetActive (true);		// guard on
		Animation anim = gameObject.GetComponentInChildren<Animation>();
        AnimationState aniStat = anim[animationName];
        // Starting at the end with speed -1 plays the open animation backwards.
        aniStat.time = aniStat.length;
        aniStat.speed = -1.0f;
		anim.Play ();
		delegateObj = deleObj;
		methodName = method;
		Invoke ("Closed", aniStat.length);
	}

	void Closed() {
        // The dialog is deactivated before the message is sent, and the message goes to
        // delegateObj, not to this object.
        this.gameObject.SetActive(false);
		if (delegateObj != null && methodName != string.Empty) {
			delegateObj.SendMessage(methodName);
		}
	}

    public void Open2(MonoBehaviour deleObj, string method, string title, string text, string yes, string no) {
        // Open is called without a delegate, so no opened message is sent. The labels are filled
        // in after the open animation has started.
        Open(deleObj, method);
        GameObject label_t = transform.Find ("Parent/Title").gameObject;
        label_t.GetComponent<UILabel> ().text = title;
        GameObject label_x = transform.Find ("Parent/Text").gameObject;
        label_x.GetComponent<UILabel> ().text = text;
        GameObject label_y = transform.Find("Parent/Yes/Label").gameObject;
        label_y.GetComponent<UILabel>().text = yes;
        GameObject label_n = transform.Find("Parent/No/Label").gameObject;
        label_n.GetComponent<UILabel>().text = no;
    }
}
