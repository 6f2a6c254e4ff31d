/*
 * Letterboxes the effect camera at start so a 640x960 portrait frame keeps its aspect on any
 * screen.
 */
using UnityEngine;

public class QuestCameraSettings : MonoBehaviour
{
    private Camera cam;
    private Rect camRect;

    // 画面サイズをここで設定
    float width = 640;
    float height = 960;

    void Start()
    {
        cam = GameObject.Find(GameConst.OBJPATH.EFFECT_CAMERA).GetComponent<Camera>();

        float screenAspect = width / height;
        float targetAspect = ((float)Screen.width) / ((float)Screen.height);
        // A 1080x1920 screen gives 0.5625 / 0.667 ≈ 0.84, so the viewport is 84% tall and starts
        // at y ≈ 0.08.
        float magRate = targetAspect / screenAspect;
        if (1 > magRate)
        {
            cam.rect = new Rect(0, (1 - magRate) / 2, 1, magRate);
            cam.orthographicSize = Screen.width / 2f;
        }
        else
        {
            // Wider screens invert the ratio and trim width instead, centring the frame
            // horizontally.
            magRate = 1 / magRate;
            cam.rect = new Rect((1 - magRate) / 2, 0, magRate, 1);
            cam.orthographicSize = Screen.height / 2f;
        }
        camRect = cam.rect;
    }
}
