/*
 * Translates raid touch callbacks into shared static input state and scene changes on
 * QuestManager. TapCard and PressCard map the tapped "root_1".."root_3" object to card positions
 * 0..2. OugiUse records which special button was chosen and whether it belonged to the helper. The
 * fever handlers set a held-tap flag, and Update turns that flag into repeated bTap pulses. Most
 * handlers act only when QuestManager is in the matching scene and subscene; otherwise they do
 * nothing or only call DebugDrawScene. The static fields are read by other classes, so their last
 * written values persist across handler calls.
 */
using UnityEngine;

public class RaidTouchController : MonoBehaviour
{

    public bool tap = false;

    public static int ougiNum = 0;
    public static int tapPosX;
    public static int tapPosY;
    public static bool bTap = false;
    /// <summary>
    /// Set by FeverDown and cleared by FeverUp, TapLastAttack and TapIchigeki; while it stays true,
    /// Update keeps re-raising bTap.
    /// </summary>
    public static bool bFeverTapKeep = false;

    public static int tapCardPos = 0;
    float tapTimer = 0f;

    // Use this for initialization
    void Start()
    {
        tapTimer = 0f;
        ougiNum = 0;
        useOugiPlayer = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (bFeverTapKeep)
        {
            tapTimer += Time.deltaTime;
            // Time accumulates only while the press is held; once it passes 0.25 s, bTap is raised
            // again and the timer restarts, giving about four taps per second.
            if (0.25f < tapTimer)
            {
                bTap = true;
                tapTimer = 0f;
            }
        }
    }

    public static void Btap(bool _b)
    {
        bTap = _b;
    }

    void TapLastAttack()
    {
        if (bFeverTapKeep)
        {
            bFeverTapKeep = false;
        }

        QuestFever.bTapWait = false;
    }
    void TapIchigeki()
    {
        if (bFeverTapKeep)
        {
            bFeverTapKeep = false;
        }

        QuestFever.bTapIchigeki = true;
    }

    void FeverUp()
    {
        if (bFeverTapKeep)
        {
            bFeverTapKeep = false;
        }

        if (QuestManager.checkScene(GameConst.SCENE.FEVER, GameConst.SUBSCENE.FEVER_MAIN))
        {
            Btap(false);
        }
        // The timer is reset so the next press starts a full 0.25 s interval instead of reusing
        // leftover time.
        tapTimer = 0f;
    }
    void FeverDown()
    {
        Vector3 tapPos = Input.mousePosition;
        tapPosX = (int)(tapPos.x);
        tapPosY = (int)(Input.mousePosition.y);

        if (QuestManager.checkScene(GameConst.SCENE.FEVER, GameConst.SUBSCENE.FEVER_MAIN))
        {
            Btap(true);
        }
        bFeverTapKeep = true;
        QuestFever.bTapWait = false;
    }

    void TapEnemy(GameObject _tapObj)
    {
    }


    void TapCard(GameObject _tapObj)
    {
        if (QuestManager.checkScene(GameConst.SCENE.PLAYERACTION, GameConst.SUBSCENE.PLAYERACTION_WAIT))
        {
            // Only these three names select a card; any other name is printed and leaves the
            // previous positions unchanged, yet the scene still moves to INPUTWAIT below.
            if (_tapObj.name == "root_1")
            {
                QuestManager.tapCardPos = 0;
                tapCardPos = 0;
            }
            else if (_tapObj.name == "root_2")
            {
                QuestManager.tapCardPos = 1;
                tapCardPos = 1;
            }
            else if (_tapObj.name == "root_3")
            {
                QuestManager.tapCardPos = 2;
                tapCardPos = 2;
            }
            else
            {
                print(_tapObj.name);
            }

            QuestManager.b_connectAction = true;
            QuestManager.b_connectActionTouch = true;
            QuestManager.setScene(GameConst.SCENE.INPUTWAIT, GameConst.SUBSCENE.INPUTWAIT_WAIT);
        }

        // The TutorialQuest hook runs after every tap, even outside PLAYERACTION_WAIT, whenever
        // the "Controler" object has that component.
        if (GameObject.Find("Controler").GetComponent<TutorialQuest>())
        {
            GameObject.Find("Controler").GetComponent<TutorialQuest>().TutorialTapCard();
        }
    }
    void PressCard(GameObject _tapObj)
    {

        // Presses count in any INPUTWAIT subscene except INPUTWAIT_INIT.
        if (QuestManager.checkScene(GameConst.SCENE.INPUTWAIT) && (!QuestManager.checkScene(GameConst.SCENE.INPUTWAIT, GameConst.SUBSCENE.INPUTWAIT_INIT)))
        {
            if (_tapObj.name == "root_1")
            {
                QuestManager.tapCardPos = 0;
            }
            else if (_tapObj.name == "root_2")
            {
                QuestManager.tapCardPos = 1;
            }
            else if (_tapObj.name == "root_3")
            {
                QuestManager.tapCardPos = 2;
            }
            else
            {
                print(_tapObj.name);
            }

            // The saved value is this class's tapCardPos, as last set by TapCard, and the file is
            // written before the scene returns to PLAYERACTION_WAIT.
            Share.get().save.inputSelect = tapCardPos;
            Share.get().file.Save();

            QuestManager.setScene(GameConst.SCENE.PLAYERACTION, GameConst.SUBSCENE.PLAYERACTION_WAIT);

        }
    }

    void OugiWindow()
    {
        if (QuestManager.checkScene(GameConst.SCENE.INPUTWAIT))
        {
            QuestManager.setScene(GameConst.SCENE.INPUTWAIT, GameConst.SUBSCENE.INPUTWAIT_OUGIWINDOW);
        }
        else
        {
            QuestManager.DebugDrawScene();
        }
    }

    void OugiWindowFriend()
    {
        if (QuestManager.checkScene(GameConst.SCENE.INPUTWAIT))
        {
            QuestManager.setScene(GameConst.SCENE.INPUTWAIT, GameConst.SUBSCENE.INPUTWAIT_OUGIWINDOWFRIEND);
        }
        else
        {
            QuestManager.DebugDrawScene();
        }
    }

    public static bool useOugiPlayer = true;
    public void OugiUse(GameObject obj)
    {
        // The button number is the last character of the object name, e.g. "ougi_button3" gives 3;
        // a non-digit last character makes int.Parse throw.
        ougiNum = int.Parse(obj.name.Substring(obj.name.Length - 1, 1));

        useOugiPlayer = true;
        if (obj.transform.parent.name == "ougi_button_helper")
        {
            useOugiPlayer = false;
        }

        QuestManager.setScene(GameConst.SCENE.OUGI, GameConst.SUBSCENE.OUGI_START_CUTIN);

        // Encodes the choice after the offset 2, e.g. player button 1 stores 3, while any helper
        // button stores 6 regardless of ougiNum.
        Share.get().save.inputSelect = 2 + ((useOugiPlayer == false) ? 4 : ougiNum);
        Share.get().file.Save();
    }

    void pushAutoButton(GameObject obj)
    {

        print("pushAutoButton!! " + QuestManager.b_autoPlay);

        QuestManager.b_autoPlay = !QuestManager.b_autoPlay;

        // Child 0 is shown while auto play is off and hidden while it is on.
        obj.transform.GetChild(0).gameObject.SetActive(!QuestManager.b_autoPlay);
    }

    void pushMenuButton()
    {
        gameObject.GetComponent<QuestDialog>().MenuPopOpen();
    }
}
