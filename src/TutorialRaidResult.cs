/*
 * Continues the raid tutorial on the result screen using the same last-flag check and shared
 * counter. FirstDraw shows texts 4 and 5, the second closing the dialog. TutorialEnd marks every
 * tutorial flag done and saves.
 */
using UnityEngine;
using System.Reflection;

public class TutorialRaidResult : MonoBehaviour
{

    TutorialDialog td;

    // Use this for initialization
    public void TutorialCheck()
    {
        if (Share.get().save.tutorialFlag[Share.get().save.tutorialFlag.Length - 1] == 0)
        {
            if (!td)
            {
                td = GameObject.Find("PopUpParent").transform.Find("TutorialPop").GetComponent<TutorialDialog>();
            }
        }
        else
        {
            Destroy(gameObject.GetComponent<TutorialRaidResult>());
        }
    }

    public void FirstDraw()
    {
        // Without a cached dialog nothing happens, so the counter does not advance.
        if (!td)
        {
            return;
        }
        switch (Share.get().param.tutorialCnt)
        {
            case 4:
                td.Open(Share.get().param.TutorialTextRaid[Share.get().param.tutorialCnt], gameObject, MethodBase.GetCurrentMethod().Name, new Vector3(0.0f, -150.0f, 0.0f), Vector3.zero, Vector3.zero);
                break;
            case 5:
                td.SetText(Share.get().param.TutorialTextRaid[Share.get().param.tutorialCnt], gameObject, "Close", new Vector3(0.0f, -150.0f, 0.0f), Vector3.zero, Vector3.zero);
                break;
            default:
                break;
        }
        // The counter advances even for counts other than 4 and 5.
        ++Share.get().param.tutorialCnt;
    }

    public void TutorialEnd()
    {
        for (int i = 0; i < Share.get().save.tutorialFlag.Length; ++i)
        {
            // Setting every flag to 1 makes later last-flag checks in both tutorials take the
            // non-tutorial path.
            Share.get().save.tutorialFlag[i] = 1;
        }
        Share.get().file.Save();
    }

    void Close()
    {
        td.Close();
    }
}
