/*
 * Detects a one-directional swipe that starts on a collider and reports its direction to another
 * object. A press over a collider whose name contains swipeObjName (any collider if that is empty)
 * records the start point. While the button stays held, once the pointer has moved swipeRange
 * pixels along the chosen axis, it sends functionName to target with a bool. moveFlg tracks the
 * gesture: 0 is idle, 1 is tracking, and 2 means it has fired and waits for release. Raycasts use
 * 3D physics or 2D physics depending on the camera's UICamera event type, which is read in Start.
 */
using UnityEngine;
  
public class SwipeCheck : MonoBehaviour {
    public Camera camera;

    public string swipeObjName = string.Empty;
    public GameObject target;
    public string functionName;
    /// <summary>
    /// Distance in screen pixels the pointer must travel along the chosen axis before the message
    /// is sent.
    /// </summary>
    public int swipeRange = 10;
    public bool direction = true;   // true=V:false=H

    private bool dimension;
    private Transform tapObj;
    private Vector2 startPos;
    /// <summary>
    /// 0 is idle, 1 is a swipe being tracked, and 2 means one message was sent for this press; only
    /// a button release returns it to 0.
    /// </summary>
    private int moveFlg;
  
    // Use this for initialization
    void Start() {
        moveFlg = 0;
        if (!camera) {
            Debug.Log("-------------Set the camera from the editor!!!--------------");
        }
        else {
            // Only UICamera's 2D event types select Physics2D and only its 3D types select
            // Physics; with no camera set, dimension stays false.
            switch (camera.GetComponent<UICamera>().eventType) {
                case UICamera.EventType.World_2D:
                case UICamera.EventType.UI_2D:
                    dimension = false;
                    break;
                case UICamera.EventType.World_3D:
                case UICamera.EventType.UI_3D:
                    dimension = true;
                    break;
            }
        }
    }

    // Update is called once per frame
    void Update() {
        if (Input.GetMouseButtonDown(0)) {
            // A new press during a gesture leaves the whole frame's handling, including the
            // release check at the end.
            if(moveFlg != 0) {
                return;
            }
            if (dimension) {
                // 3d
                Ray ray = camera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit = new RaycastHit();

                if (Physics.Raycast(ray, out hit, 100f)) {
                    tapObj = hit.collider.transform;
                    // The name test is a substring match, and an empty swipeObjName accepts any
                    // collider hit within 100 units.
                    if (tapObj.name.IndexOf(swipeObjName) >= 0 || swipeObjName == string.Empty) {
                        startPos = Input.mousePosition;
                        moveFlg = 1;
                    }
                }
            }
            else {
                // 2d
                Vector2 tapPoint = camera.ScreenToWorldPoint(Input.mousePosition);
                // A zero-direction 2D raycast only picks up colliders lying under the tapped world
                // point.
                RaycastHit2D hit = Physics2D.Raycast(tapPoint, Vector2.zero);

                if (hit) {
                    if (swipeObjName == string.Empty || hit.collider.transform.name.IndexOf(swipeObjName) >= 0) {
                        startPos = Input.mousePosition;
                        moveFlg = 1;
                    }
                }
            }
        }
        if(Input.GetMouseButton(0) && moveFlg == 1) {
            // While dragging, the pointer has to stay over some collider (not necessarily the one
            // first pressed) or this frame is not tested.
            bool check = false;
            if (dimension) {
                Ray ray = camera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit = new RaycastHit();

                if (Physics.Raycast(ray, out hit, 100f)) {
                    check = true;
                }
            } else {
                Vector2 tapPoint = camera.ScreenToWorldPoint(Input.mousePosition);
                RaycastHit2D hit = Physics2D.Raycast(tapPoint, Vector2.zero);

                if (hit) {
                    check = true;
                }
            }

            if (check) {
                if(direction) {
                    // Up=true:Down=false
                    if (Mathf.Abs(startPos.y - Input.mousePosition.y) >= swipeRange) {
                        // Screen y grows upward, so true is sent when the pointer's y is below the
                        // start. For example, start 300 and now 285 with swipeRange 10: |15| >= 10
                        // and 15 > 0 gives true.
                        if (startPos.y - Input.mousePosition.y > 0) {
                            target.SendMessage(functionName, true);
                        } else {
                            target.SendMessage(functionName, false);
                        }
                        // Set to 2 so only one message is sent per press, however far the drag
                        // goes.
                        moveFlg = 2;
                    }
                }
                else {
                    // Right=true;Left=false
                    if (Mathf.Abs(startPos.x - Input.mousePosition.x) >= swipeRange) {
                        // True is sent when the pointer's x is now smaller than the start, meaning
                        // it moved toward lower screen x.
                        if (startPos.x - Input.mousePosition.x > 0) {
                            target.SendMessage(functionName, true);
                        } else {
                            target.SendMessage(functionName, false);
                        }
                        moveFlg = 2;
                    }
                }
            }
        }
        // Release always resets to idle, so the next press can start a new swipe.
        if (Input.GetMouseButtonUp(0)) {
            moveFlg = 0;
        }
    }
}
