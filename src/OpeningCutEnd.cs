/*
 * Ends the opening cutscene by restoring normal time scale, hiding the Camera2D skip dialog and
 * button, and fading toward the Controller's TutorialProgress.
 */
using UnityEngine;

public class OpeningCutEnd : MonoBehaviour {

    void OpenigCutEnd()
    {
        Time.timeScale = 1.0f;

        GameObject.Find("Camera2D").transform.Find("2Dobj/SkipDialog").gameObject.SetActive(false);
        GameObject.Find("Camera2D").transform.Find("2Dobj/SkipButton").gameObject.SetActive(false);

        Blind.StartFade(false, GameObject.Find("Controller"), "TutorialProgress", 0.005f);
    }
}
