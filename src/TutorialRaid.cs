/*
 * Drives the raid tutorial while the last tutorial flag is 0. Otherwise it removes the tutorial
 * popup and this component. TutorialCheck must run first, because it caches the dialog and
 * RaidMainGame references that every other method uses. It also disables the auto and menu button
 * colliders and loads the raid tutorial text. The draw and attack helpers rig the battle: the hand
 * holds only the strongest attack card, and an attack kills the enemy outright. Dialog steps are
 * indexed by the shared param.tutorialCnt: FirstDraw covers 0..2 and ends in RaidStart, then
 * SecondDraw ends in RaidEnd, which loads the RaidResult scene after one second.
 */
using UnityEngine;
using System.Reflection;

public class TutorialRaid : MonoBehaviour {

    TutorialDialog td;
    RaidMainGame gm;

    // Use this for initialization
    public void TutorialCheck()
    {
        if (Share.get().save.tutorialFlag[Share.get().save.tutorialFlag.Length - 1] == 0)
        {
            // Setup runs only once, because td stays cached after the first call.
            if (!td)
            {
                td = GameObject.Find("PopUpParent").transform.Find("TutorialPop").GetComponent<TutorialDialog>();
                gm = gameObject.GetComponent<RaidMainGame>();
                // オート停止ボタン無効化
                GameObject.Find("front_Camera").transform.Find("auto_button").GetComponent<BoxCollider>().enabled = false;
                // メニューボタン無効
                GameObject.Find("front_Camera").transform.Find("menu_button").GetComponent<BoxCollider>().enabled = false;
                // テキストデータセット
                Share.get().param.TutorialTextRaidInit();
                Share.get().param.tutorialCnt = 0;
            }
        }
        else
        {
            NotTutorial();
        }
    }

    public bool TutorialCardDraw()
    {
        QuestPlayer player = gm.GetQuestPlayer();
        int bestCard = 0;
        int bestDamage = 0;

        // Scans the first three deck slots, skipping empty ones (cardId -1) and cards whose first
        // skill is not an attack; damage is skill value plus character attack, e.g. values 10 and
        // 30 with attack 20 give 30 and 50, so slot 1 wins, and ties keep the earlier slot.
        for (int i = 0; i < 3; ++i)
        {
            if (player.deck[i].data[0].cardId != -1 && player.deck[i].data[0].skill[0].skill_subjectType == GameConst.SKILLSUBJECTTYPE_ID.ATTACK)
            {
                int cardDamage = player.deck[i].data[0].skill[0].value;
                cardDamage += player.myChara.GetAtk();
                if (bestDamage < cardDamage)
                {
                    bestDamage = cardDamage;
                    bestCard = i;
                }
            }
        }
        // With no usable attack card the hand is left untouched and the caller gets false.
        if(bestDamage == 0)
        {
            return false;
        }
        // All three hand positions point at the same deck slot, so any tap plays the best attack
        // card.
        player.handCard_id[0] = bestCard;
        player.handCard_id[1] = bestCard;
        player.handCard_id[2] = bestCard;

        return true;
    }

    public bool TutorialAttack()
    {
        QuestPlayer player = gm.GetQuestPlayer();
        // The tapped hand position selects the deck slot whose first skill is checked.
        if (player.deck[player.handCard_id[QuestManager.tapCardPos]].data[0].skill[0].skill_subjectType == GameConst.SKILLSUBJECTTYPE_ID.ATTACK)
        {
            gm.GetQuestEnemey().Instantdeath(false);
            return true;
        }
        return false;
    }
    public int TutorialAttack2()
    {
        return gm.GetQuestEnemey().RaidDeathDamage();
    }
    public void TutorialFriendAttack()
    {
        gm.GetQuestEnemey().Instantdeath(false);
    }

    public void FirstDraw()
    {
        switch (Share.get().param.tutorialCnt)
        {
            case 0:
                // Names FirstDraw itself as the dialog callback, and the dialog sits 335 units
                // below centre.
                td.Open(Share.get().param.TutorialTextRaid[Share.get().param.tutorialCnt], gameObject, MethodBase.GetCurrentMethod().Name, new Vector3(0.0f, -335.0f,0.0f), Vector3.zero, Vector3.zero);
                break;
            case 1:
                td.SetText(Share.get().param.TutorialTextRaid[Share.get().param.tutorialCnt]);
                break;
            case 2:
                td.SetText(Share.get().param.TutorialTextRaid[Share.get().param.tutorialCnt], gameObject, "RaidStart", new Vector3(0.0f, -335.0f, 0.0f), Vector3.zero, Vector3.zero);
                break;
            // For counts past 2, the counter and collider are left unchanged.
            default:
                return;
        }
        ++Share.get().param.tutorialCnt;
        td.ColliderSwitch(true);
    }

    public void SecondDraw()
    {
        // After the three FirstDraw steps the counter is 3, so this shows text 3 and leaves 4 for
        // the result screen's tutorial.
        td.Open(Share.get().param.TutorialTextRaid[Share.get().param.tutorialCnt], gameObject, "RaidEnd", new Vector3(0.0f, -335.0f, 0.0f), Vector3.zero, Vector3.zero);
        ++Share.get().param.tutorialCnt;
    }

    void RaidStart()
    {
        td.Close();
        QuestManager.setScene(GameConst.SCENE.INPUTWAIT, GameConst.SUBSCENE.INPUTWAIT_WAIT);
    }

    void RaidEnd()
    {
        td.Close();
        // The scene change is delayed one second through Invoke, by method name.
        Invoke("GotoResult", 1.0f);
    }
    void GotoResult()
    {
        Share.get().sceneManager.SetScene("RaidResult");
    }

    void NotTutorial()
    {
        Destroy(GameObject.Find("PopUpParent").transform.Find("TutorialPop").gameObject);
        Destroy(this);
    }

    Vector3 PositionAdjustment(Vector3 v3)
    {
        Vector2 ui_basescale = GameObject.Find("UI Root").transform.localScale;
        // Divides by the UI Root scale to convert into UI-local units, e.g. scale 0.5 turns x 100
        // into 200; z is always 1.
        return new Vector3(v3.x / ui_basescale.x, v3.y / ui_basescale.y, 1.0f);
    }
}
