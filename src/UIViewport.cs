using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera	sourceCamera;
	public Transform	topLeft;
	public Transform	bottomRight;
	public float fullSize = 1f;

	private Camera mCam;
	
	// Use this for initialization
	void Start ()
	{
		mCam = camera;
		// Falls back to the main camera when none is given.
		if ( sourceCamera == null ){
			sourceCamera = Camera.main;
		}
	}

	/// <summary>
	/// Viewport rectangle is calculated in the LateUpdate to ensure that everything has been finalized by this point.
	/// </summary>

	void LateUpdate ()
	{
		if ( topLeft != null && bottomRight != null ){
			Vector3 topLeftPos = sourceCamera.WorldToScreenPoint ( topLeft.position );
			Vector3 bottomRightPos = sourceCamera.WorldToScreenPoint ( bottomRight.position );
			// Normalised viewport rect, origin bottom-left. On a 1000x500 screen, topLeft
			// (100,400) and bottomRight (300,100) give (0.1, 0.2, 0.2, 0.6).
			Rect rect = new Rect ( topLeftPos.x/Screen.width, bottomRightPos.y/Screen.height, (bottomRightPos.x-topLeftPos.x)/Screen.width, (topLeftPos.y-bottomRightPos.y)/Screen.height );
			
			
			// The orthographic size scales with the share of screen height: fullSize 1 and height
			// 0.6 give 0.6.
			float size = fullSize * rect.height;
			if ( rect != mCam.rect ) mCam.rect = rect;
			if ( mCam.orthographicSize!=size ) mCam.orthographicSize = size;
		}
	}
}
