using UnityEngine;

/// <summary>
/// Scroll view.
/// </summary>
public class ScrollView : MonoBehaviour {
	/// <summary>
	/// The uisv.
	/// </summary>
	private UIScrollView uisv;
	/// <summary>
	/// The uicoc.
	/// </summary>
	private UICenterOnChild uicoc;
	/// <summary>
	/// The init.
	/// </summary>
	private bool init;
	/// <summary>
	/// The time.
	/// </summary>
	private float time;
	
    /// <summary>
    /// Start this instance.
    /// </summary>
	void Start () {
		time = 0f;
		init = Init();
	}

    /// <summary>
    /// Init this instance.
    /// </summary>
	private bool Init()
	{
		if (transform.GetChild (0).childCount == 0) {
			return false;
		}

		if (!transform.GetChild (0).GetChild (0)) {
			return false;
		}

		uisv = GetComponent<UIScrollView> ();
		uicoc = GetComponentInChildren<UICenterOnChild> ();
		if (!uicoc) {
			print ("AddComponent : UICenterOnChild");
			transform.GetChild(0).gameObject.AddComponent<UICenterOnChild>();
			uicoc = transform.GetChild(0).GetComponent<UICenterOnChild>();
		}

		UIWrapContent wrapContent = GetComponentInChildren<UIWrapContent>();
		if (!wrapContent) {
			print ("AddComponent : UIWrapContent");
			transform.GetChild (0).gameObject.AddComponent<UIWrapContent> ();
		}

		wrapContent = transform.GetChild (0).GetComponent<UIWrapContent> ();
		// Item spacing equals the first item's texture width, so every item is assumed to share
		// that width and carry a UITexture.
		wrapContent.itemSize = transform.GetChild (0).GetChild (0).GetComponent<UITexture> ().width;

		return true;
	}

    /// <summary>
    /// Update this instance.
    /// </summary>
	void Update()
	{
		time += Time.deltaTime;

		if(!init) {
			// While waiting for items the timer is only kept from growing, so the first auto
			// scroll still waits a full three seconds after set up.
			if( time > 3f ) {
				time = 0f;
			}

			init = Init();
			return;
		}

		if( time > 3f ) {
			time = 0f;
			// Centering is switched off here or it would pull the view straight back against the
			// new momentum.
			uisv.currentMomentum = new Vector3( -0.128f, 0f, 0f );
			uicoc.enabled = false;
		}

		// Once momentum has died out and nobody is dragging, centering is restored to snap onto
		// the item nearest the centre.
		if( Mathf.Abs(uisv.currentMomentum.x) < 0.00001f && !uicoc.enabled && !uisv.isDragging ) {
			uicoc.enabled = true;
			uicoc.CenterOn(null);
		}

		if( uisv.isDragging ) {
			uicoc.enabled = false;
			// Dragging restarts the timer, so an auto scroll comes only three seconds after the
			// user lets go.
			time = 0;
		}
	}

    /// <summary>
    /// On this instance.
    /// </summary>
	void On()
	{
		uisv.ResetPosition ();
	}
}
