/*
 * Turns mouse-button input into tap-start and tap-end messages for a target object. A press
 * raycasts from the first camera, up to range 100, and a collider whose name contains
 * checkTapObjName is remembered and sent with onTapFunctionName. Dragging onto another collider,
 * or releasing, sends offTapFunctionName once and clears checkFlg.
 */
using UnityEngine;

public class TapCheck : MonoBehaviour {
	public GameObject target;
	public string onTapFunctionName;
	public string offTapFunctionName;
	public string checkTapObjName;
	private bool checkFlg = false;
	private Transform tapObj;

	void Update () {
		if( Input.GetMouseButtonDown (0) ) {
			if( checkFlg == true ) { return; }
			Ray ray = Camera.allCameras[0].ScreenPointToRay (Input.mousePosition);
			RaycastHit hit = new RaycastHit ();
			if (Physics.Raycast (ray, out hit, 100)) {
				tapObj = hit.collider.transform;
				if (tapObj.name.IndexOf( checkTapObjName) >= 0 ) {
					checkFlg = true;
					target.SendMessage(onTapFunctionName, tapObj);
				}
			}
		}
		
		if( Input.GetMouseButton (0) ) {
			if( checkFlg == false ) { return; }
			Ray ray = Camera.allCameras[0].ScreenPointToRay (Input.mousePosition);
			RaycastHit hit = new RaycastHit ();
			if (Physics.Raycast (ray, out hit, 100)) {
				Transform hitTran = hit.collider.transform;
				// Dragging onto a point with no collider hits nothing, so the tap stays active.
				if( tapObj != hitTran ) {
					checkFlg = false;
					target.SendMessage(offTapFunctionName, tapObj);
				}
			}
		}
		if ( Input.GetMouseButtonUp(0) ) {
			if( checkFlg == false) { return; }
			target.SendMessage(offTapFunctionName, tapObj);
			checkFlg = false;
		}
	}

}
