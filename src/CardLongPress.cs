/*
 * Detects a long press on a card and then opens a card pop-up. A press whose ray hits an object
 * with cardObjName in its name starts the timer. While the button stays down and the ray still
 * hits that same object, Update adds frame time, as long as the pointer stays within invalidLength
 * pixels of the start on both axes. Reaching timeCount stops the timer and calls CardDialog, so
 * one hold opens one pop-up. Moving too far stops the timer without opening anything.
 */
using UnityEngine;

public class CardLongPress : MonoBehaviour {
    public float timeCount = 0.5f; //長押しを判定する時間

    
    public float invalidLength = 10.0f; //無視する移動距離

    public string cardObjName = "Card";

    /// <summary>
    /// Seconds held so far. At 60 fps each frame adds about 0.0167, so the 0.5 default takes about
    /// 30 frames.
    /// </summary>
    private float cnt = 0.0f;

    private Vector2 startPos;
    
    private Transform tapObj;

    private bool flg = false;

    void Update () {
        if (Input.GetMouseButtonDown(0)) {

            Ray ray;
            RaycastHit hit = new RaycastHit();
            // The ray starts at the first camera in Camera.allCameras and only counts hits within
            // 100 units.
            ray = Camera.allCameras[0].ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hit, 100.0f)) {
                tapObj = hit.collider.transform;
                
                // IndexOf matches the name anywhere, so "MyCard_3" counts as a card for the
                // default "Card".
                if (tapObj.name.IndexOf(cardObjName) >= 0) {
                    cnt = 0.0f;
                    flg = true;
                    startPos = Input.mousePosition;
                }
            }
        }
        if (Input.GetMouseButton(0) && flg) {

            Ray ray;
            RaycastHit hit = new RaycastHit();
            ray = Camera.allCameras[0].ScreenPointToRay(Input.mousePosition);

            // If the ray misses or hits another object, nothing changes, so the timer pauses
            // rather than resets.
            if (Physics.Raycast(ray, out hit, 100.0f) && tapObj == hit.collider.transform) {
                // 一定の距離以上移動した場合
                if (Mathf.Abs(startPos.y - Input.mousePosition.y) < invalidLength) {
                    if (Mathf.Abs(startPos.x - Input.mousePosition.x) < invalidLength) {
                        cnt += Time.deltaTime;
                        if (cnt >= timeCount) {
                            // Clearing the flag first stops later frames of the same hold from
                            // opening more pop-ups.
                            flg = false;
                            CardDialog(0);
                        }
                    } else {
                        flg = false;
                    }
                } else {
                    flg = false;
                }
            }
        }
    }

    private void CardDialog(int uniqueID)
    {
        GameObject popCard = Instantiate(Resources.Load("Prefab/PopUpCard"), new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
        popCard.transform.parent = GameObject.Find("PopUpParent").transform;
        // Scale and position are set after parenting, so the pop-up sits at the parent's origin at
        // unit scale.
        popCard.transform.localScale = new Vector3(1f, 1f, 1f);
        popCard.transform.localPosition = new Vector3(0f, 0f, 0f);
        PopUpMonster pc = popCard.GetComponentInChildren<PopUpMonster>();
        pc.Open(uniqueID, null, string.Empty);
    }
}
