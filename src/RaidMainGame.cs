/*
 * Runs the raid battle scene from loading to the result screen. Start saves a resume snapshot,
 * StartGame swaps the BGM bundles, and StartInit wires the UI buttons and creates the sound,
 * player, helper and boss components before setting scene INIT, which lets Update begin. Update
 * runs one branch per frame, and most branches share eventTimer: a check for zero does a phase's
 * one-time setup, and a threshold hands over to the next phase. A card tap goes out through
 * SendFighting and comes back in RaidFightingConnect, which the CONNECT sub-scene waits on through
 * QuestManager.b_connectActionTouch. Damage is tracked in atackData (the total sent with the
 * result), unsentDamage (helper and ougi damage sent with the next tap) and rescueDamage (other
 * players' share, applied in the rescue scenes).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drives one raid battle as a per-frame state machine keyed on QuestManager's scene and
/// sub-scene. It is GameMain's turn loop on a single wave against the shared raid boss: every card
/// attack is first sent to the server, and the damage the other players dealt meanwhile is then
/// taken from the boss as a rescue attack. The battle ends on the boss's death, the player's death
/// or the time limit, and the result is sent before the RaidResult scene.
/// </summary>
public class RaidMainGame : MonoBehaviour
{
    /// <summary>
    /// Seconds spent in the current phase, shared by every branch of Update. A branch that finds it
    /// at exactly 0 runs its one-time setup and then adds Time.deltaTime, so the setup does not run
    /// again on later frames. Because it is public and static, other classes can read or reset it
    /// too.
    /// </summary>
    public static float eventTimer = 0.0f;

    /// <summary>
    /// Created in GameInit. Start sets scene WAIT, and no Update branch touches these components
    /// while the scene is WAIT.
    /// </summary>
    private QuestSound sound = null;
    /// <summary>
    /// The player's side: hand cards, reels, ougi meter, HP and status icons. It is added to this
    /// GameObject in PlayerInit.
    /// </summary>
    private QuestPlayer player = null;
    /// <summary>
    /// The helper's side. It plays a card after the player in FRIENDACTION and can fire its own
    /// ougi in the OUGI scene.
    /// </summary>
    private QuestFriend friend = null;
    /// <summary>
    /// The raid boss, loaded in EnemyInit. Index 0 is treated as the boss for HP and debuff
    /// targeting.
    /// </summary>
    private QuestEnemy enemy = null;

    /// <summary>
    /// Passed to OugiDraw so the ougi cut-in is drawn under the effect camera.
    /// </summary>
    private GameObject effectCameraGobj = null;

    /// <summary>
    /// Animated holder of the skill text window. DrawTextWindow activates it and fires its DRAWTEXT
    /// trigger after filling skillLabel.
    /// </summary>
    private QuestAnimObject skillText = null;
    private UILabel skillLabel = null;

    /// <summary>
    /// Label and remaining seconds of the raid time limit. GameInit sets both from
    /// raidBossData.timeRimit, and Update counts down only while bTimeCount is true and bEnd is
    /// false.
    /// </summary>
    private UILabel timeRimitLabel = null;
    private float timeRimit = 0.0f;
    private bool bTimeCount = false;

    /// <summary>
    /// Found in the INIT scene. The menu block at the end of Update enables it only during
    /// INPUTWAIT_WAIT outside the tutorial and disables it in every other scene except WAIT.
    /// </summary>
    private BoxCollider menuButton = null;

    /// <summary>
    /// True when this battle resumes from a saved snapshot. It is handed to player, friend and
    /// enemy through SetRestart, and STATECHECK clears it once the first full turn ends.
    /// </summary>
    private bool bReStart = false;
    /// <summary>
    /// Two-stage flag of the attack phases. In PLAYERATTACK and FRIENDATTACK it is false during a
    /// 0.5 s lead-in and true while the effect plays. In ENEMYATTACK it marks an enemy that does
    /// not attack this turn, and in OUGI_END it marks that the boss HP animation has finished.
    /// </summary>
    private bool sqcExcute = false;
    /// <summary>
    /// Ensures the ougi attack effect starts only once after the cut-in time has passed.
    /// </summary>
    private bool useOugiEff = false;
    /// <summary>
    /// Index of the skill being applied from the current card or ougi. DAMAGETOENEMY and
    /// OUGI_ATTACK step it up until it reaches useSkillLength.
    /// </summary>
    private int checkSkillNum = 0;
    /// <summary>
    /// Number of skills in the current card or ougi. A value of -1 tells DAMAGETOENEMY to read the
    /// count on its first pass, which is why PLAYERATTACK and FRIENDATTACK put it back to -1 before
    /// handing over.
    /// </summary>
    private int useSkillLength = -1;
    /// <summary>
    /// Enemy acting in ENEMYATTACK. It is reset to 0 whenever that phase hands over to STATECHECK.
    /// </summary>
    private int thisTurnAttackEnemyPos = 0;
    /// <summary>
    /// Whether the poison status update returned true. If it did not, STATECHECK sets eventTimer to
    /// 999 and skips its wait.
    /// </summary>
    private bool bStatusAnim = false;
    /// <summary>
    /// Time that INPUTWAIT_INIT waits before switching off the heal card effects. It is 0.6 s when
    /// a heal special card was drawn this turn and 0 otherwise.
    /// </summary>
    private float spCardTime = 0.0f;

    /// <summary>
    /// Text window flags set by UseSkill or the enemy skill branch and consumed by DrawTextWindow.
    /// WindowFlagInit clears all three before each skill so earlier values do not carry over.
    /// </summary>
    private bool bDrawWindow = false;
    private bool bNewSkill = false;
    private bool bTextSubjectIsPlayer = false;

    // Raid connection state
    private bool bConnect = false;          // the fighting request of this card tap has been sent
    private int connectHp = 0;              // boss HP on screen when the request was sent
    private int connectDamage = 0;          // damage of the tapped card, applied after the reply
    private int unsentDamage = 0;           // helper and ougi damage not yet sent to the server
    /// <summary>
    /// Each participant's damage total as it stood when the request was sent. RaidFightingConnect
    /// compares the reply with it to find which other players dealt damage in the meantime.
    /// </summary>
    private List<int> connectHelperDamage = new List<int>();
    private int rescueDamage = 0;           // other players' damage still to take from the boss
    /// <summary>
    /// Participant numbers counted from 1, one for each other player whose damage grew.
    /// RAIDRESCUEACTION plays one effect per entry.
    /// </summary>
    private List<int> rescueEntry = new List<int>();
    /// <summary>
    /// Outcome passed to SendResult. CLEAR sets it to true and FAILURE sets it to false.
    /// </summary>
    private bool bClear = false;
    /// <summary>
    /// Set on CLEAR or FAILURE. It stops the time limit countdown.
    /// </summary>
    private bool bEnd = false;

    void Start()
    {
        // As in a quest, a snapshot for resuming is kept once the tutorial is over. The raid code,
        // energy, boss level and helper are what TitleController needs to send /raid/battle/comeback/.
        if (Share.get().save.tutorialFlag[Share.get().save.tutorialFlag.Length - 1] == 1)
        {
            // Read before the save flag is set below. A fresh battle therefore starts with false,
            // and only a launch that finds the flag already set counts as a resume.
            bReStart = Share.get().save.bReStart;
            if (Share.get().save.bReStart == false)
            {
                Share.get().save.bReStart = true;

                Share.get().save.SetRaidCode(Share.get().param.userData.selectRaidCode);
                Share.get().save.useRaidEnergy = Share.get().param.raidBossData.useEnergy;
                Share.get().save.enemyLevel[0] = Share.get().param.raidBossData.lv;
                Share.get().save.friendId = Share.get().param.userDetailData.userId;

                // The snapshot is written at once, so quitting before the first turn still leaves
                // enough for TitleController to resume the battle.
                Share.get().file.Save();
            }
        }

        // WAIT keeps Update idle until StartInit has built every component and switched to INIT.
        QuestManager.setScene(GameConst.SCENE.WAIT);

        StartCoroutine(StartGame());
    }

    IEnumerator StartGame()
    {
        // The scene must finish loading before any objects are looked up or bundles are swapped.
        while (Share.get().sceneManager.nowLoading)
        {
            print("Now Loading...");
            yield return null;
        }

        if (Share.get().sound.bundleBgmMenu != null)
        {
            // The menu BGM bundle is unloaded together with the assets loaded from it, and cleared
            // so it is not unloaded twice.
            Share.get().sound.bundleBgmMenu.Unload(true);
            Share.get().sound.bundleBgmMenu = null;
        }

        if (Share.get().sound.bundleBgm == null)
        {
            // The battle BGM bundle is loaded only if no earlier scene has left it in memory, and
            // StartInit waits until it is available.
            int soundNum = Share.get().resource.GetAssetBundleNum("other/BGM");

            yield return StartCoroutine(Share.get().resource.GetAssetBundle(soundNum));

            Share.get().sound.bundleBgm = Share.get().asset[soundNum].bundle;
        }

        StartInit();
    }

    void StartInit()
    {
        // Every UIButtonMessage under UI Root is pointed at Controler, so button presses reach the
        // handlers on that object.
        GameObject controler = GameObject.Find("Controler").gameObject;

        foreach (UIButtonMessage uiButtonMsg in GameObject.Find("UI Root").transform.GetComponentsInChildren<UIButtonMessage>())
        {
            uiButtonMsg.target = controler;
        }

        // GameInit must come before the tutorial check and before INIT, because both use the
        // player, enemy and text objects it creates.
        GameInit();

        if (controler.GetComponent<TutorialRaid>())
        {
            controler.GetComponent<TutorialRaid>().TutorialCheck();
        }

        //チュートリアル以外なら
        if (Share.get().save.tutorialFlag[Share.get().save.tutorialFlag.Length - 1] == 1)
        {
            // The auto and menu buttons become touchable here only once the tutorial is over. In
            // the tutorial they stay off.
            GameObject.Find("front_Camera").transform.Find("auto_button").GetComponent<BoxCollider>().enabled = true;
            GameObject.Find("front_Camera").transform.Find("menu_button").GetComponent<BoxCollider>().enabled = true;
        }

        // INIT is the first scene that Update acts on.
        QuestManager.setScene(GameConst.SCENE.INIT);
    }

    void Update()
    {
        // The time limit runs from the start of the battle until it ends.
        if (bTimeCount && !bEnd)
        {
            // Counts down only after GameInit has set bTimeCount. CLEAR and FAILURE stop it
            // through bEnd.
            timeRimit -= Time.deltaTime;
            if (timeRimit < 0.0f)
            {
                // Kept at zero so the label never goes negative and the check in INPUTWAIT_WAIT
                // (timeRimit <= 0) stays true.
                timeRimit = 0.0f;
            }
            DrawTimeRimit();
        }

        //===----------------初期化--------------------====
        if (QuestManager.checkScene(GameConst.SCENE.INIT))
        {
            QuestManager.setScene(GameConst.SCENE.INTRO);
            // Looked up here because this is the first frame after GameInit, when the front
            // camera's children exist.
            menuButton = GameObject.Find("front_Camera").transform.Find("menu_button").GetComponent<BoxCollider>();
        }

        //===----------------イントロ------------------====
        else if (QuestManager.checkScene(GameConst.SCENE.INTRO))
        {
            // BGM
            sound.PlayBgm(QuestData.PRE.SOUND.BGM.ID.RAID_INTRO, QuestData.PRE.SOUND.BGM.ID.RAID_LOOP, 0.0f);
            // キャラクターボイス
            player.myChara.StartVoice();

            // Raid battles have a single wave, so the intro always leads straight to the boss
            // wave.
            QuestManager.setScene(GameConst.SCENE.WAVE, GameConst.SUBSCENE.WAVE_BOSS);
        }

        //===----------------WAVE--------------------====
        else if (QuestManager.checkScene(GameConst.SCENE.WAVE, GameConst.SUBSCENE.WAVE_BOSS))
        {
            // The boss was loaded in GameInit; this is the 2 s before it appears.
            if (eventTimer > 2.0f)
            {
                QuestManager.setScene(GameConst.SCENE.ENEMYAPPER);
            }
            else if (eventTimer == 0.0f)
            {
                // The sound effect plays only on the first frame, because the timer is no longer
                // zero after this.
                sound.PlaySe(QuestData.PRE.SOUND.SE.ID.PENA);
                eventTimer += Time.deltaTime;
            }
            else
            {
                eventTimer += Time.deltaTime;
            }
        }

        //敵出現
        else if (QuestManager.checkScene(GameConst.SCENE.ENEMYAPPER))
        {
            sound.PlaySe(QuestData.PRE.SOUND.SE.ID.PURU);
            // The boss is popped onto the screen here and the first turn starts with a card draw.
            enemy.Pop();
            QuestManager.setScene(GameConst.SCENE.CARDDRAW);
        }

        //===----------------カードドロー--------------------====
        else if (QuestManager.checkScene(GameConst.SCENE.CARDDRAW))
        {
            if (eventTimer > GameConst.PLAYER_REEL_SPIN_TIME)
            {
                // After the reel spin time both reels stop, the skill icons are set and three card
                // sounds play 0.1 s apart.
                player.SlotSpinStop(false);
                friend.SlotSpinStop();
                player.SetSkillIcon();

                player.ReelEffectBlack(false);

                sound.PlaySe(QuestData.PRE.SOUND.SE.ID.CARD);
                // The delayed plays run as coroutines, so the scene changes without waiting for
                // them.
                StartCoroutine(sound.PlaySe(QuestData.PRE.SOUND.SE.ID.CARD, 0.1f));
                StartCoroutine(sound.PlaySe(QuestData.PRE.SOUND.SE.ID.CARD, 0.2f));

                QuestManager.setScene(GameConst.SCENE.SPCARD);
            }
            else if (eventTimer == 0.0f)
            {
                // On the first frame of a turn the lottery numbers are drawn. The enemy's number
                // picks its skill later in ENEMYATTACK.
                enemy.LotThisTurnLotNum();
                player.LotThisTurnLotNum();

                player.LotSPCard(false);

                player.UpdateHandCard(false);

                friend.UpdateHandCard();
                //玉クリア
                player.myChara.ougi.ResetStockEffect();

                player.SetSpr();

                // The state is saved after the new hand is dealt and before the reels spin, so a
                // resume starts from this turn's hand.
                RaidSave();

                player.SlotSpinStart();
                friend.SlotSpinStart();

                eventTimer += Time.deltaTime;
            }
            else
            {
                eventTimer += Time.deltaTime;
            }
        }

        //===----------------SPCARD--------------------====
        else if (QuestManager.checkScene(GameConst.SCENE.SPCARD))
        {
            // After 1 s, each of the three slots that drew a special card applies it. An element
            // card fills the ougi meter unless the player is sealed (bFuuin). A heal card calls
            // SpHeal with 0.1 or 0.3 and starts its effect.
            if (eventTimer > 1.0f)
            {
                spCardTime = 0.0f;

                for (int i = 0; i < 3; i++)
                {
                    if (player.bSpCard[i])
                    {
                        if (GameConst.SPCARD.ID.ZOKUSEI == player.SpCardKind(i))
                        {
                            if (player.bFuuin == false)
                            {
                                // The first argument is 3, and the second is the card's id less
                                // ZOKUSEI.
                                player.AddOugiMeter(3, player.SpCardId(i) - GameConst.SPCARD.ID.ZOKUSEI, 0f);
                                player.myChara.ougi.AddEffect(i);
                            }
                        }
                        else if (GameConst.SPCARD.ID.HPUP_NORMAL == player.SpCardKind(i))
                        {
                            player.HpUpNormalEffect(true, i);
                            player.SpHeal(0.1f);
                            // Lets INPUTWAIT_INIT keep the heal effect on for 0.6 s before
                            // switching it off.
                            spCardTime = 0.6f;
                        }
                        else if (GameConst.SPCARD.ID.HPUP_HIGH == player.SpCardKind(i))
                        {
                            player.HpUpHighEffect(true, i);
                            player.SpHeal(0.3f);
                            spCardTime = 0.6f;
                        }

                        // Every special card is drawn as used, whatever its kind.
                        player.SpCardDraw(i, false);
                    }
                }

                QuestManager.setScene(GameConst.SCENE.INPUTWAIT, GameConst.SUBSCENE.INPUTWAIT_INIT);
            }
            else
            {
                eventTimer += Time.deltaTime;
            }
        }

        //===----------------入力待ち--------------------====
        else if (QuestManager.checkScene(GameConst.SCENE.INPUTWAIT))
        {
            // Once spCardTime has passed, the heal effects are switched off and the turn branches.
            // An all-blank hand skips the player's action, the tutorial's first draw waits for its
            // texts, and otherwise the scene waits for a tap.
            if (QuestManager.checkScene(GameConst.SCENE.INPUTWAIT, GameConst.SUBSCENE.INPUTWAIT_INIT))
            {
                if (eventTimer > spCardTime)
                {
                    //アイコン戻す
                    for (int i = 0; i < 3; i++)
                    {
                        if (player.bSpCard[i])
                        {
                            if (GameConst.SPCARD.ID.HPUP_NORMAL == player.SpCardKind(i))
                            {
                                player.HpUpNormalEffect(false, i);
                            }
                            else if (GameConst.SPCARD.ID.HPUP_HIGH == player.SpCardKind(i))
                            {
                                player.HpUpHighEffect(false, i);
                            }
                        }
                    }

                    if (player.AllBlank())
                    {
                        // With nothing to play, the turn goes to the helper, or straight to
                        // STATECHECK when the helper's hand is blank too. Both routes leave
                        // FRIENDATTACK_ATTACK as the previous sub-scene, which sends STATECHECK on
                        // to the enemy's attack.
                        if (!QuestManager.checkPreSubScene(GameConst.SUBSCENE.PLAYERACTION_WAIT))
                        {
                            QuestManager.setPreSubScene(GameConst.SUBSCENE.PLAYERACTION_WAIT);
                        }

                        if (friend.Blank())
                        {
                            QuestManager.setScene(GameConst.SCENE.STATECHECK);
                            QuestManager.setPreSubScene(GameConst.SUBSCENE.FRIENDATTACK_ATTACK);
                        }
                        else
                        {
                            QuestManager.setScene(GameConst.SCENE.FRIENDACTION);
                            QuestManager.setPreSubScene(GameConst.SUBSCENE.FRIENDATTACK_ATTACK);
                        }
                    }
                    else if (GetTutorial() && Share.get().param.tutorialCnt == 0)
                    {
                        // The tutorial's first texts are shown over the drawn hand. Its RaidStart
                        // callback moves on to INPUTWAIT_WAIT.
                        GetTutorial().FirstDraw();
                        QuestManager.setScene(GameConst.SCENE.WAIT);
                    }
                    else
                    {
                        // Starts the tap wait with the timer at zero.
                        eventTimer = 0.0f;
                        QuestManager.setScene(GameConst.SCENE.INPUTWAIT, GameConst.SUBSCENE.INPUTWAIT_WAIT);
                    }
                }
                else
                {
                    eventTimer += Time.deltaTime;
                }
            }

            if (QuestManager.checkScene(GameConst.SCENE.INPUTWAIT, GameConst.SUBSCENE.INPUTWAIT_WAIT))//カードタップ待ち
            {
                // The time limit ends the battle only here, between turns. The tutorial has none.
                if (timeRimit <= 0.0f && !GetTutorial())
                {
                    // Both connection flags are cleared so that a tap queued in the same frame
                    // cannot start a request after the battle is lost.
                    QuestManager.b_connectAction = false;
                    QuestManager.b_connectActionTouch = false;
                    QuestManager.setScene(GameConst.SCENE.FAILURE);
                }
                // RaidTouchController.TapCard raises b_connectAction for a tapped card; the
                // attack starts with its connection.
                else if (QuestManager.b_connectAction)
                {
                    QuestManager.b_connectAction = false;
                    QuestManager.setScene(GameConst.SCENE.PLAYERACTION, GameConst.SUBSCENE.PLAYERACTION_CONNECT);
                }
                else if (QuestManager.b_autoPlay)
                {
                    // Auto-play picks a card with getCardChoice and sends it through the same
                    // connection step as a tap.
                    QuestManager.tapCardPos = player.getCardChoice();
                    QuestManager.setScene(GameConst.SCENE.PLAYERACTION, GameConst.SUBSCENE.PLAYERACTION_CONNECT);
                }
                // The timer is reset on every waiting frame, including the frame that leaves this
                // sub-scene, so the next phase starts counting from zero.
                eventTimer = 0.0f;
            }
            else if (QuestManager.checkScene(GameConst.SCENE.INPUTWAIT, GameConst.SUBSCENE.INPUTWAIT_OUGIWINDOW))
            {
                // The ougi window opens on a press and closes on the release that follows. Card
                // colliders are off while it is open, so the press cannot also select a card.
                if (player.myChara.ougi.bOpenWindow)
                {
                    if (Input.GetMouseButtonUp(0))
                    {
                        player.SetCardCollider(true);
                        player.myChara.ougi.CloseWindow();
                        QuestManager.setScene(GameConst.SCENE.INPUTWAIT, GameConst.SUBSCENE.INPUTWAIT_WAIT);
                    }
                }
                else if (Input.GetMouseButtonDown(0))
                {
                    player.SetCardCollider(false);
                    player.myChara.ougi.OpenWindow();
                }
            }
            else if (QuestManager.checkScene(GameConst.SCENE.INPUTWAIT, GameConst.SUBSCENE.INPUTWAIT_OUGIWINDOWFRIEND))
            {
                // Works like the player's ougi window, but shows the helper's ougi.
                if (friend.ougi.bOpenWindow)
                {
                    if (Input.GetMouseButtonUp(0))
                    {
                        player.SetCardCollider(true);
                        friend.ougi.CloseWindow();
                        QuestManager.setScene(GameConst.SCENE.INPUTWAIT, GameConst.SUBSCENE.INPUTWAIT_WAIT);
                    }
                }
                else if (Input.GetMouseButtonDown(0))
                {
                    player.SetCardCollider(false);
                    friend.ougi.OpenWindow();
                }
            }
        }

        //===------------プレイヤー　アクション--------------------====
        else if (QuestManager.checkScene(GameConst.SCENE.PLAYERACTION))
        {
            // Holding the press past 0.5 s opens the description window of the pressed card.
            // Releasing earlier returns to the tap wait and clears tapCardPos, so this sub-scene
            // never attacks.
            if (QuestManager.checkScene(GameConst.SCENE.PLAYERACTION, GameConst.SUBSCENE.PLAYERACTION_WAIT))//説明待ち
            {
                if (eventTimer > 0.5f)
                {
                    QuestManager.setScene(GameConst.SCENE.PLAYERACTION, GameConst.SUBSCENE.PLAYERACTION_WINDOWINIT);
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    QuestManager.setScene(GameConst.SCENE.INPUTWAIT, GameConst.SUBSCENE.INPUTWAIT_WAIT);
                    eventTimer = 0.0f;
                    QuestManager.tapCardPos = -1;
                    player.CloseSkillWindow();
                }

                // The timer advances even on the frame the scene changes. The tap wait resets it
                // anyway.
                eventTimer += Time.deltaTime;
            }
            else if (QuestManager.checkScene(GameConst.SCENE.PLAYERACTION, GameConst.SUBSCENE.PLAYERACTION_WINDOWINIT))//説明文表示
            {
                // The window is built once on this frame, and the next sub-scene only waits for
                // the release.
                player.CreateSkillWindow(QuestManager.tapCardPos);
                QuestManager.setScene(GameConst.SCENE.PLAYERACTION, GameConst.SUBSCENE.PLAYERACTION_WINDOW);
            }
            else if (QuestManager.checkScene(GameConst.SCENE.PLAYERACTION, GameConst.SUBSCENE.PLAYERACTION_WINDOW))//説明文閉じる待ち
            {
                if (Input.GetMouseButtonUp(0))
                {
                    // Closing the description goes back to the tap wait with no card selected.
                    QuestManager.setScene(GameConst.SCENE.INPUTWAIT, GameConst.SUBSCENE.INPUTWAIT_WAIT);
                    eventTimer = 0.0f;
                    QuestManager.tapCardPos = -1;
                    player.CloseSkillWindow();
                }
            }
            else if (QuestManager.checkScene(GameConst.SCENE.PLAYERACTION, GameConst.SUBSCENE.PLAYERACTION_CONNECT))//通信
            {
                // The first frame checks the tapped slot. A missing or blank slot goes back to the
                // tap wait with nothing sent.
                if (!bConnect)
                {
                    if (QuestManager.tapCardPos < 0 || player.CheckBlank(QuestManager.tapCardPos))
                    {
                        QuestManager.b_connectActionTouch = false;
                        QuestManager.setScene(GameConst.SCENE.INPUTWAIT, GameConst.SUBSCENE.INPUTWAIT_WAIT);
                    }
                    else
                    {
                        // Cards stay untouchable until the reply clears b_connectActionTouch.
                        bConnect = true;
                        QuestManager.b_connectActionTouch = true;
                        player.SetCardCollider(false);
                        SendFighting();
                    }
                }
                else if (!QuestManager.b_connectActionTouch)
                {
                    // Of the reply handlers, only RaidFightingConnect clears b_connectActionTouch.
                    // This branch then turns cards back on and plays the tapped card.
                    bConnect = false;
                    player.SetCardCollider(true);
                    QuestManager.setScene(GameConst.SCENE.PLAYERACTION, GameConst.SUBSCENE.PLAYERACTION_CARDTAP);
                }
            }
            else if (QuestManager.checkScene(GameConst.SCENE.PLAYERACTION, GameConst.SUBSCENE.PLAYERACTION_CARDTAP))//カードタップ
            {
                // Reset so that PLAYERATTACK begins with its 0.5 s lead-in.
                sqcExcute = false;

                if (!QuestManager.checkPreSubScene(GameConst.SUBSCENE.PLAYERACTION_WAIT))
                {
                    // Marks the player's action for STATECHECK, which then runs the player's
                    // end-of-action status update before the helper or the enemy acts.
                    QuestManager.setPreSubScene(GameConst.SUBSCENE.PLAYERACTION_WAIT);
                }

                //玉シャッターを閉める
                if (player.myChara.ougi.bOpenShutter)
                {
                    player.myChara.ougi.CloseShutter();
                }

                // The card is used, the reels are darkened and the ougi meter is filled from the
                // tapped slot before the attack animation starts.
                player.UseSkill();
                player.ReelEffectBlack(true);
                sound.PlaySe(QuestData.PRE.SOUND.SE.ID.CARD_TAP);

                //玉たまる
                player.AddOugiMeter(QuestManager.tapCardPos);

                QuestManager.setScene(GameConst.SCENE.PLAYERATTACK);
            }
        }

        //===------------プレイヤー　カードタップ効果--------------------====
        else if (QuestManager.checkScene(GameConst.SCENE.PLAYERATTACK))
        {
            // Runs the 0.5 s lead-in first (sqcExcute false), then resets the timer for the attack
            // proper. At zero the card's voice and attack effect start, and after 1 s the effects
            // are reset and damage is applied.
            if (sqcExcute)
            {
                if (eventTimer > 1.0f)
                {
                    player.ResetEffect();
                    // Forces DAMAGETOENEMY to read this card's skill count afresh.
                    useSkillLength = -1;
                    QuestManager.setScene(GameConst.SCENE.DAMAGETOENEMY);
                    sqcExcute = false;
                }
                else if (eventTimer == 0.0f)
                {
                    bool voiceWait = player.PlayCardVoice(QuestManager.tapCardPos);
                    player.AttackEffect(QuestManager.tapCardPos, voiceWait);
                    // When the card voice must be waited for, the BGM volume is held for the total
                    // time reported for the BGM1 audio source.
                    if (voiceWait)
                    {
                        float delayTime = Share.get().sound.getTotalTime((int)GameConst.SOUND.AUDIOSOURCE.BGM1);
                        sound.DelayBgmVolume(delayTime);
                    }
                    eventTimer += Time.deltaTime;
                }
                else
                {
                    eventTimer += Time.deltaTime;
                }
            }
            else
            {
                eventTimer += Time.deltaTime;
                if (eventTimer > 0.5f)
                {
                    eventTimer = 0.0f;
                    sqcExcute = true;
                }
            }
        }

        //===------------フレンド  アクション--------------------====
        else if (QuestManager.checkScene(GameConst.SCENE.FRIENDACTION))
        {
            // The helper plays its card. Every other slot of the helper's hand adds to its ougi
            // meter.
            friend.UseSkill();
            for (int i = 0; i < 3; i++)
            {
                if (i != friend.handCard_id)//使ったカードは玉増えない
                {
                    friend.AddOugiMeter(i);
                }
            }
            sound.PlaySe(QuestData.PRE.SOUND.SE.ID.CARD_TAP);
            QuestManager.setScene(GameConst.SCENE.FRIENDATTACK);
            // Marks the helper's action, so STATECHECK goes on to the enemy attack when damage is
            // done.
            QuestManager.setPreSubScene(GameConst.SUBSCENE.FRIENDATTACK_ATTACK);
        }

        //===------------フレンド  カードタップ効果--------------------====
        else if (QuestManager.checkScene(GameConst.SCENE.FRIENDATTACK))
        {
            // Same timing as PLAYERATTACK: a 0.5 s lead-in, the helper's attack effect at zero,
            // and damage after 1 s.
            if (sqcExcute)
            {
                if (eventTimer > 1.0f)
                {
                    friend.ResetEffect();
                    useSkillLength = -1;
                    sqcExcute = false;
                    QuestManager.setScene(GameConst.SCENE.DAMAGETOENEMY);
                }
                else if (eventTimer == 0.0f)
                {
                    friend.AttackEffect();
                    eventTimer += Time.deltaTime;
                }
                else
                {
                    eventTimer += Time.deltaTime;
                }
            }
            else
            {
                eventTimer += Time.deltaTime;
                if (eventTimer > 0.5f)
                {
                    eventTimer = 0.0f;
                    sqcExcute = true;
                }
            }
        }

        //===------------------------敵攻撃--------------------------====
        else if (QuestManager.checkScene(GameConst.SCENE.ENEMYATTACK))
        {
            // Walks through the enemies of the wave one at a time. An enemy whose AttackCheck
            // fails sets sqcExcute and is skipped on the next frame. One that attacks is given 1.6
            // s and then waits for the player's HP animation before the next enemy acts.
            if (thisTurnAttackEnemyPos < enemy.thisWaveEnemyNum)
            {
                if (sqcExcute)
                {
                    thisTurnAttackEnemyPos++;

                    eventTimer = 0.0f;
                    sqcExcute = false;
                }
                else if (eventTimer > 1.6f)
                {
                    if (player.IsEndCalcHp())
                    {
                        enemy.ResetAttackTurn(thisTurnAttackEnemyPos);

                        thisTurnAttackEnemyPos++;
                        eventTimer = 0.0f;

                        // A dead player ends the loop early. STATECHECK then turns it into
                        // FAILURE.
                        if (player.IsHpZero())
                        {
                            thisTurnAttackEnemyPos = 0;
                            QuestManager.setScene(GameConst.SCENE.STATECHECK);
                        }
                    }
                }
                else if (eventTimer == 0.0f)
                {
                    sqcExcute = false;

                    // Clears the text flags left over from an earlier skill before this enemy's
                    // skill sets them.
                    WindowFlagInit();

                    if (enemy.AttackCheck(thisTurnAttackEnemyPos))
                    {
                        // The first skill whose running sum of odds exceeds the boss's lottery number
                        // (drawn below the sum of all odds), as a quest's enemy chooses.
                        Param.EnemySkill[] sk = enemy.GetSkillData(thisTurnAttackEnemyPos);
                        int skillNum = 0;
                        int odds = 0;
                        for (int i = 0; i < sk.Length; i++)
                        {
                            odds += sk[i].odds;
                            if (enemy.thisTurnLotNum[thisTurnAttackEnemyPos] < odds)
                            {
                                skillNum = i;
                                break;
                            }
                        }

                        Param.Skill skill = new Param.Skill(sk[skillNum]);

                        int type = skill.skill_type;
                        int subjectType = skill.skill_subjectType;
                        enemy.Attack(thisTurnAttackEnemyPos, skillNum);

                        if (type == GameConst.SKILLTYPE_ID.ATTACK)
                        {
                            // An attack shakes the console, scales the value with this enemy's
                            // attack through AtkCalc and damages the player. A red damage overlay
                            // is cloned under the 2D effect camera with a 0.6 s DestroyObject
                            // timer.
                            GameObject.Find(GameConst.OBJPATH.CONSOLE_CAMERA + "/consol").GetComponent<Animator>().SetTrigger("DAMAGE");

                            skill.value = enemy.AtkCalc(skill.value, thisTurnAttackEnemyPos);
                            player.Damage(skill, skillNum);

                            GameObject controler = GameObject.Find(GameConst.OBJPATH.EFFECT2D_CAMERA);
                            GameObject clone = DpUtility.Clone((GameObject)Resources.Load("Quest/damage_red"), controler.transform, true);
                            clone.AddComponent<DestroyObject>().timer = 0.6f;
                        }
                        else if (type == GameConst.SKILLTYPE_ID.ATK_BUF || type == GameConst.SKILLTYPE_ID.DEF_BUF)
                        {
                            // Buffs act on the enemy itself, so the text names the enemy. Debuffs
                            // act on the player and name the player.
                            bDrawWindow = true;
                            bTextSubjectIsPlayer = false;
                            bNewSkill = enemy.SetBufDeBufChangeValueStatus(skill, skillNum, thisTurnAttackEnemyPos);
                        }
                        else if (type == GameConst.SKILLTYPE_ID.ATK_DEBUF || type == GameConst.SKILLTYPE_ID.DEF_DEBUF)
                        {
                            bDrawWindow = true;
                            bTextSubjectIsPlayer = true;
                            bNewSkill = player.SetBufDeBufChangeValueStatus(skill, skillNum);
                        }
                        else if (type == GameConst.SKILLTYPE_ID.ADD_ABNORMALSTATUS)
                        {
                            // A status ailment shows its text only when it was newly applied to
                            // the player.
                            bTextSubjectIsPlayer = true;
                            bNewSkill = player.SetAbnormalStatus(skill);
                            bDrawWindow = bNewSkill;
                        }
                        else if (type == GameConst.SKILLTYPE_ID.REMOVE_ABNORMALSTATUS)
                        {
                            // Removing ailments acts on the enemy's own statuses.
                            bTextSubjectIsPlayer = false;
                            bNewSkill = enemy.RecoveryAbnormalStatus(-1);
                            bDrawWindow = bNewSkill;
                        }
                        else if (type == GameConst.SKILLTYPE_ID.HEAL)
                        {
                            enemy.Heal(skill, thisTurnAttackEnemyPos);
                        }

                        // Heal and attack skills leave bDrawWindow false, so they show no text.
                        if (bDrawWindow)
                        {
                            DrawTextWindow(bNewSkill, type, subjectType, bTextSubjectIsPlayer);
                        }

                        eventTimer += Time.deltaTime;
                    }
                    else
                    {
                        sqcExcute = true;
                    }
                }
                else
                {
                    eventTimer += Time.deltaTime;
                }
            }
            else if (enemy.IsEndCalcHp() && player.IsEndCalcHp())
            {
                // The phase ends only after both HP animations have finished, so STATECHECK sees
                // final values.
                thisTurnAttackEnemyPos = 0;
                QuestManager.setScene(GameConst.SCENE.STATECHECK);
            }
        }

        //===------------------------敵ダメージ--------------------------====
        else if (QuestManager.checkScene(GameConst.SCENE.DAMAGETOENEMY))
        {
            // One pass per skill of the card, 1.15 s each, as in a quest.
            if (eventTimer > 1.15f)
            {
                // Each pass waits for the boss HP animation. Example: a card with two skills
                // applies skill 0 at zero and skill 1 after about 1.15 s, then moves on once
                // checkSkillNum reaches 2.
                if (enemy.IsEndCalcHp())
                {
                    checkSkillNum++;
                    if (checkSkillNum >= useSkillLength)
                    {
                        // After the player's own attack, the other players' damage from the reply
                        // comes next if there is any. After the helper's attack, the scene also
                        // waits for the player's HP animation.
                        if (QuestManager.checkPreScene(GameConst.SCENE.PLAYERATTACK))
                        {
                            // The other players' damage from the reply follows the player's own.
                            if (rescueDamage > 0)
                            {
                                QuestManager.setScene(GameConst.SCENE.RAIDRESCUEACTION);
                            }
                            else
                            {
                                QuestManager.setScene(GameConst.SCENE.STATECHECK);
                            }
                        }
                        else if (QuestManager.checkPreScene(GameConst.SCENE.FRIENDATTACK) && player.IsEndCalcHp())
                        {
                            QuestManager.setScene(GameConst.SCENE.STATECHECK);
                        }
                    }
                    else
                    {
                        // The timer goes back to zero so that the next skill is applied on the
                        // next frame.
                        eventTimer = 0.0f;
                    }
                }
            }
            else if (eventTimer == 0.0f)
            {
                // Text flags are cleared before every skill pass.
                WindowFlagInit();
                if (QuestManager.checkPreScene(GameConst.SCENE.PLAYERATTACK))
                {
                    // Read only on the first pass of this card. Later passes keep the count and
                    // step checkSkillNum.
                    if (useSkillLength == -1)
                    {
                        useSkillLength = player.GetSkillCount(QuestManager.tapCardPos);
                        checkSkillNum = 0;
                    }

                    // In the tutorial an attack card defeats the boss at once; its damage was
                    // already sent as the boss's whole HP.
                    bool tutorialSkip = false;
                    if (GetTutorial() && checkSkillNum == 0 && GetTutorial().TutorialAttack())
                    {
                        useSkillLength = 1;
                        tutorialSkip = true;
                    }

                    if (tutorialSkip == false)
                    {
                        // Sets up the slot for this skill before NowCardData is read, in the same
                        // order SendFighting uses.
                        player.SetHandCardParam(checkSkillNum);

                        QuestCard.Data card = new QuestCard.Data(player.NowCardData(QuestManager.tapCardPos));
                        Param.Skill skill = card.skill[checkSkillNum];

                        // The value is replaced by the slot's skill value, adjusted for
                        // compatibility with the player's character. Add-turn and coin-drop skills
                        // keep the card's own value.
                        if (skill.skill_type != GameConst.SKILLTYPE_ID.ADDTURN && skill.skill_type != GameConst.SKILLTYPE_ID.COINDROP)
                        {
                            skill.value = player.skillValue[QuestManager.tapCardPos];
                            skill.value = player.CalcMycharaCompat(skill.value, QuestManager.tapCardPos);
                        }

                        // This card's damage was sent with the tap, so it is not added again.
                        UseSkill(skill, checkSkillNum, new int[] { card.attribute });
                    }
                }
                else if (QuestManager.checkPreScene(GameConst.SCENE.FRIENDATTACK))
                {
                    if (friend.Blank()) return;

                    if (GetTutorial())
                    {
                        // The helper finishes the boss when the tutorial card was no attack.
                        GetTutorial().TutorialFriendAttack();
                        // In the tutorial the helper's pass is a single skill.
                        useSkillLength = 1;
                        checkSkillNum = 0;
                    }
                    else
                    {
                        if (useSkillLength == -1)
                        {
                            useSkillLength = friend.GetSkillCount();
                            checkSkillNum = 0;
                        }

                        Param.Skill skill = friend.NowCardData().skill[checkSkillNum];
                        // The helper's damage is counted for the result and sent with the next
                        // tap.
                        AddRaidDamage(UseSkill(skill, checkSkillNum, friend.GetHandCardsAttribute()));
                    }
                }

                eventTimer += Time.deltaTime;
            }
            else
            {
                eventTimer += Time.deltaTime;
            }

            // Called on every frame of this scene, so the boss's death is handled as soon as its
            // HP runs out.
            enemy.Death();
        }

        //===------------------------救援--------------------------====
        else if (QuestManager.checkScene(GameConst.SCENE.RAIDRESCUEACTION))
        {
            // One rescue effect per other player who dealt damage since the last request.
            if (eventTimer > 1.0f)
            {
                QuestManager.setScene(GameConst.SCENE.RAIDRESCUEATTACK);
            }
            else if (eventTimer == 0.0f)
            {
                // The participant whose id matches userDetailData.userId (the helper chosen for
                // this battle, saved as friendId in Start) plays through the friend. Every other
                // participant plays through the player.
                for (int i = 0; i < rescueEntry.Count; i++)
                {
                    int entry = rescueEntry[i];
                    if (Share.get().param.raidBossData.helper[entry - 1].id == Share.get().param.userDetailData.userId)
                    {
                        friend.AttackRescueAtkEffect(entry);
                    }
                    else
                    {
                        player.AttackRescueAtkEffect(entry);
                    }
                }
                if (rescueEntry.Count == 0)
                {
                    // Damage with no participant found still plays one effect, with entry 1.
                    player.AttackRescueAtkEffect(1);
                }
                sound.PlaySe(QuestData.PRE.SOUND.SE.ID.RAID_ATTACK);
                eventTimer += Time.deltaTime;
            }
            else
            {
                eventTimer += Time.deltaTime;
            }
        }
        else if (QuestManager.checkScene(GameConst.SCENE.RAIDRESCUEATTACK))
        {
            if (eventTimer > 1.15f)
            {
                if (enemy.IsEndCalcHp())
                {
                    QuestManager.setScene(GameConst.SCENE.STATECHECK);
                }
            }
            else if (eventTimer == 0.0f)
            {
                // The other players' damage is taken from the boss at once, and the totals are
                // cleared so they are not applied twice.
                enemy.RaidHelperDamage(rescueDamage);
                sound.PlaySe(QuestData.PRE.SOUND.SE.ID.RAID_ATTACK_BOSS);
                rescueDamage = 0;
                rescueEntry.Clear();
                eventTimer += Time.deltaTime;
            }
            else
            {
                eventTimer += Time.deltaTime;
            }

            // Checked on every frame, so the rescue damage can defeat the boss.
            enemy.Death();
        }

        //===----------------状態確認--------------------====
        else if (QuestManager.checkScene(GameConst.SCENE.STATECHECK))
        {
            // After the enemy's turn, the player's defence icons and the enemy's attack and
            // ailment icons are updated. Then the turn ends in CLEAR or a new CARDDRAW once both
            // HP animations have finished.
            if (QuestManager.checkPreScene(GameConst.SCENE.ENEMYATTACK))
            {
                if (eventTimer > 1.5f)
                {
                    if (enemy.IsEndCalcHp() && player.IsEndCalcHp())
                    {
                        if (enemy.AllDeath())
                        {
                            QuestManager.setScene(GameConst.SCENE.CLEAR);
                        }
                        else
                        {
                            QuestManager.setScene(GameConst.SCENE.CARDDRAW);
                            // A finished full turn ends resume mode.
                            bReStart = false;
                            player.SetRestart(bReStart);
                            friend.SetRestart(bReStart);
                            enemy.SetRestart(bReStart);
                        }
                    }
                }
                else if (eventTimer == 0.0f)
                {
                    bStatusAnim = false;

                    player.UpdateStatusIcon(true, GameConst.SKILLTYPE_ID.DEF_BUF, GameConst.SKILLSUBJECTTYPE_ID.DEF_BUF);
                    player.UpdateStatusIcon(true, GameConst.SKILLTYPE_ID.DEF_DEBUF, GameConst.SKILLSUBJECTTYPE_ID.DEF_DEBUF);

                    enemy.UpdateStatusIcon(true, GameConst.SKILLTYPE_ID.ATK_BUF, GameConst.SKILLSUBJECTTYPE_ID.ATK_BUF, -1);
                    enemy.UpdateStatusIcon(true, GameConst.SKILLTYPE_ID.ATK_DEBUF, GameConst.SKILLSUBJECTTYPE_ID.ATK_DEBUF, -1);
                    bStatusAnim = enemy.UpdateStatusIcon(true, -1, GameConst.SKILLTYPE_ID.ADD_ABNORMALSTATUS, GameConst.SKILLSUBJECTTYPE_ID.DOKU);
                    enemy.UpdateStatusIcon(true, -1, GameConst.SKILLTYPE_ID.ADD_ABNORMALSTATUS, GameConst.SKILLSUBJECTTYPE_ID.MAHI);

                    // Without a poison animation the 1.5 s wait is skipped by jumping the timer
                    // past it.
                    if (!bStatusAnim)
                    {
                        eventTimer = 999.0f;
                    }

                    eventTimer += Time.deltaTime;
                }
                else
                {
                    eventTimer += Time.deltaTime;
                }
            }
            else if (QuestManager.checkPreSubScene(GameConst.SUBSCENE.PLAYERACTION_WAIT))
            {
                // After the player's action, the player's attack and ailment icons are updated,
                // with the same skip as above. Then the turn goes to CLEAR, the enemy attack or
                // the helper.
                if (eventTimer > GameConst.PLAYER_ATTACK_ENDT_TIME)
                {
                    if (enemy.IsEndCalcHp() && player.IsEndCalcHp())
                    {
                        if (enemy.AllDeath())
                        {
                            QuestManager.setScene(GameConst.SCENE.CLEAR);
                        }
                        else if (friend.Blank())
                        {
                            QuestManager.setScene(GameConst.SCENE.ENEMYATTACK);
                        }
                        else
                        {
                            QuestManager.setScene(GameConst.SCENE.FRIENDACTION);
                            QuestManager.setPreSubScene(GameConst.SUBSCENE.FRIENDATTACK_ATTACK);
                        }
                    }
                }
                else if (eventTimer == 0.0f)
                {
                    player.UpdateStatusIcon(true, GameConst.SKILLTYPE_ID.ATK_BUF, GameConst.SKILLSUBJECTTYPE_ID.ATK_BUF);
                    player.UpdateStatusIcon(true, GameConst.SKILLTYPE_ID.ATK_DEBUF, GameConst.SKILLSUBJECTTYPE_ID.ATK_DEBUF);
                    bStatusAnim = player.UpdateStatusIcon(true, GameConst.SKILLTYPE_ID.ADD_ABNORMALSTATUS, GameConst.SKILLSUBJECTTYPE_ID.DOKU);
                    player.UpdateStatusIcon(true, GameConst.SKILLTYPE_ID.ADD_ABNORMALSTATUS, GameConst.SKILLSUBJECTTYPE_ID.MAHI);
                    player.UpdateStatusIcon(true, GameConst.SKILLTYPE_ID.ADD_ABNORMALSTATUS, GameConst.SKILLSUBJECTTYPE_ID.FUUIN);

                    if (!bStatusAnim)
                    {
                        eventTimer = 999.0f;
                    }

                    eventTimer += Time.deltaTime;
                }
                else
                {
                    eventTimer += Time.deltaTime;
                }
            }
            else if (QuestManager.checkPreSubScene(GameConst.SUBSCENE.FRIENDATTACK_ATTACK))
            {
                // After the helper's action there is no wait. Once the HP animations are done, the
                // enemy's defence icons update and the enemy attacks.
                if (enemy.IsEndCalcHp() && player.IsEndCalcHp())
                {
                    if (enemy.AllDeath())
                    {
                        QuestManager.setScene(GameConst.SCENE.CLEAR);
                    }
                    else
                    {
                        enemy.UpdateStatusIcon(true, GameConst.SKILLTYPE_ID.DEF_BUF, GameConst.SKILLSUBJECTTYPE_ID.DEF_BUF, -1);
                        enemy.UpdateStatusIcon(true, GameConst.SKILLTYPE_ID.DEF_DEBUF, GameConst.SKILLSUBJECTTYPE_ID.DEF_DEBUF, -1);
                        QuestManager.setScene(GameConst.SCENE.ENEMYATTACK);
                    }
                }
            }

            // A raid has no continue: the player's death loses the battle.
            if (player.IsHpZero())
            {
                // Checked after every branch, so a dead player becomes FAILURE even if a branch
                // above chose another scene on this frame.
                QuestManager.setScene(GameConst.SCENE.FAILURE);
            }
        }

        //===--------------------------------　奥義　--------------------------------====
        else if (QuestManager.checkScene(GameConst.SCENE.OUGI))
        {
            // ougiNum counts from 1, and the skill arrays are indexed from 0.
            int useOugiNum = RaidTouchController.ougiNum - 1;

            if (QuestManager.checkScene(GameConst.SCENE.OUGI, GameConst.SUBSCENE.OUGI_START_CUTIN))
            {
                // After the cut-in time, the attack effect of whichever side fired the ougi is
                // started once, and the effect sub-scene begins at zero.
                if (eventTimer > GameConst.OUGI_CUTIN_TIME)
                {
                    if (!useOugiEff)
                    {
                        if (RaidTouchController.useOugiPlayer)
                        {
                            player.AttackOugiEffect(useOugiNum);
                        }
                        else
                        {
                            friend.AttackOugiEffect(useOugiNum);
                        }
                        useOugiEff = true;
                        eventTimer = 0.0f;
                        QuestManager.setScene(GameConst.SCENE.OUGI, GameConst.SUBSCENE.OUGI_EFFECT);
                    }
                }
                else if (eventTimer == 0.0f)
                {
                    WindowFlagInit();

                    useOugiEff = false;
                    checkSkillNum = 0;

                    // Only an ougi that CheckUseOugi allows is drawn. Its meter is reset, the
                    // slots are dimmed, and its skill count sets how many OUGI_ATTACK passes run.
                    if (RaidTouchController.useOugiPlayer && player.myChara.ougi.CheckUseOugi(useOugiNum))
                    {
                        player.SetCardCollider(true);
                        player.myChara.ougi.CloseWindow();
                        player.myChara.OugiDraw(effectCameraGobj, RaidTouchController.ougiNum);

                        player.myChara.ougi.MaterReset(useOugiNum);

                        player.SlotDraw(false, 0.2f);
                        player.SkillValueDraw(0.2f);
                        useSkillLength = player.myChara.GetSkillCnt(useOugiNum);
                    }
                    else if (!RaidTouchController.useOugiPlayer && friend.ougi.CheckUseOugi(useOugiNum))
                    {
                        player.SetCardCollider(true);
                        friend.ougi.CloseWindow();
                        friend.OugiDraw(effectCameraGobj, RaidTouchController.ougiNum);

                        friend.ougi.MaterReset(useOugiNum);

                        player.SlotDraw(false, 0.2f);
                        player.SkillValueDraw(0.2f);
                        // The helper's ougi skills come from the first deck entry of
                        // userDetailData.
                        useSkillLength = Share.get().param.userDetailData.user.deckData[0].mychar.skill[useOugiNum].skill.Count;
                    }
                    else
                    {
                        // When neither side can use the requested ougi, a warning is logged and
                        // the sequence carries on.
                        Debug.LogWarning("<color=red>OUGI ERROR : USE NUM = " + RaidTouchController.ougiNum + "[player:" + RaidTouchController.useOugiPlayer + "]</color>");
                    }

                    eventTimer += Time.deltaTime;
                }
                else
                {
                    eventTimer += Time.deltaTime;
                }
            }
            else if (QuestManager.checkScene(GameConst.SCENE.OUGI, GameConst.SUBSCENE.OUGI_EFFECT))
            {
                if (eventTimer > GameConst.OUGI_EFFECT_END_TIME)
                {
                    QuestManager.setScene(GameConst.SCENE.OUGI, GameConst.SUBSCENE.OUGI_ATTACK);
                    eventTimer = 0.0f;
                }
                else
                {
                    eventTimer += Time.deltaTime;
                }
            }
            else if (QuestManager.checkScene(GameConst.SCENE.OUGI, GameConst.SUBSCENE.OUGI_ATTACK))
            {
                // Applies one ougi skill per OUGI_SKILL_END_TIME. After the last one, OUGI_END is
                // set and Update returns at once.
                if (eventTimer > GameConst.OUGI_SKILL_END_TIME)
                {
                    checkSkillNum++;
                    eventTimer = 0.0f;

                    if (checkSkillNum >= useSkillLength)
                    {
                        sqcExcute = false;
                        QuestManager.setScene(GameConst.SCENE.OUGI, GameConst.SUBSCENE.OUGI_END);
                        return;
                    }
                }
                else if (eventTimer == 0.0f)
                {
                    Param.Skill skill;
                    WindowFlagInit();

                    if (RaidTouchController.useOugiPlayer)
                    {
                        skill = player.myChara.GetSkill(useOugiNum, checkSkillNum);
                    }
                    else//friendスキル
                    {
                        skill = Share.get().param.userDetailData.user.deckData[0].mychar.skill[useOugiNum].skill[checkSkillNum];
                    }

                    // The ougi is a free action; its damage goes out with the next card tap.
                    AddRaidDamage(UseSkill(skill, checkSkillNum, new int[] { player.myChara.GetSkillAttribute(useOugiNum) }));

                    eventTimer += Time.deltaTime;
                }
                else
                {
                    eventTimer += Time.deltaTime;
                }
            }
            else if (QuestManager.checkScene(GameConst.SCENE.OUGI, GameConst.SUBSCENE.OUGI_END))
            {
                // Waits for the boss HP animation and calls Death. After OUGI_END_TIME it goes to
                // CLEAR or back to the tap wait, with the slots restored and the counters reset.
                if (sqcExcute)
                {
                    if (eventTimer > GameConst.OUGI_END_TIME)
                    {
                        if (enemy.AllDeath())
                        {
                            QuestManager.setScene(GameConst.SCENE.CLEAR);
                        }
                        else
                        {
                            QuestManager.setScene(GameConst.SCENE.INPUTWAIT, GameConst.SUBSCENE.INPUTWAIT_WAIT);
                        }

                        player.SlotDraw(true, 1f);
                        player.SkillValueDraw(1f);
                        checkSkillNum = 0;
                        sqcExcute = false;
                        eventTimer = 0.0f;
                    }
                    else
                    {
                        eventTimer += Time.deltaTime;
                    }
                }
                else if (enemy.IsEndCalcHp())
                {
                    enemy.Death();
                    sqcExcute = true;
                    eventTimer = 0.0f;
                }
            }
        }

        //===------------------------勝利--------------------------====
        else if (QuestManager.checkScene(GameConst.SCENE.CLEAR))
        {
            // The win is held for 4 s before the result is sent.
            if (eventTimer > 4.0f)
            {
                QuestManager.setScene(GameConst.SCENE.RESULT);
            }
            else if (eventTimer == 0.0f)
            {
                // bEnd stops the time limit. bClear is the outcome SendResult reports.
                bEnd = true;
                bClear = true;

                player.SlotObjActive(false);
                player.DrawBonusActive(false);

                sound.StopBgm(QuestData.PRE.SOUND.BGM.ID.RAID_LOOP);
                sound.PlaySe(QuestData.PRE.SOUND.SE.ID.CLEAR);
                player.myChara.ClearVoice();

                eventTimer += Time.deltaTime;
            }
            else
            {
                eventTimer += Time.deltaTime;
            }
        }

        //===------------------------敗北（全滅・時間切れ）--------------------------====
        else if (QuestManager.checkScene(GameConst.SCENE.FAILURE))
        {
            // The loss, from death or the time limit, is held for 2 s.
            if (eventTimer > 2.0f)
            {
                QuestManager.setScene(GameConst.SCENE.RESULT);
            }
            else if (eventTimer == 0.0f)
            {
                bEnd = true;
                bClear = false;

                sound.StopBgm(QuestData.PRE.SOUND.BGM.ID.RAID_LOOP);
                sound.PlaySe(QuestData.PRE.SOUND.SE.ID.RAID_LOSE);

                eventTimer += Time.deltaTime;
            }
            else
            {
                eventTimer += Time.deltaTime;
            }
        }

        //===------------------------結果送信--------------------------====
        else if (QuestManager.checkScene(GameConst.SCENE.RESULT))
        {
            // END is set before sending, so the result is sent only once.
            QuestManager.setScene(GameConst.SCENE.END);
            SendResult(bClear);
        }

        //===------------------------メニューボタン--------------------------====
        if (QuestManager.checkScene(GameConst.SCENE.INPUTWAIT, GameConst.SUBSCENE.INPUTWAIT_WAIT))
        {
            // The menu is touchable only while the battle waits for a card, and never in the
            // tutorial. WAIT leaves it as it is.
            if (!menuButton.enabled)
            {
                //チュートリアル中はメニューOff
                if (!GetTutorial())
                {
                    menuButton.enabled = true;
                }
            }
        }
        else if (!QuestManager.checkScene(GameConst.SCENE.WAIT))
        {
            // menuButton is checked for null here, because this branch can run before INIT has
            // found it.
            if (menuButton != null && menuButton.enabled)
            {
                menuButton.enabled = false;
            }
        }
    }

    /// <summary>
    /// Applies one card, helper or ougi skill and shows its text. Returns the damage an attack
    /// dealt, or 0 for every other skill type. Coin steal has no effect in a raid.
    /// </summary>
    private int UseSkill(Param.Skill skill, int skillNum, int[] attribute)
    {
        // Callers clear the window flags first. Every text flag that a branch below leaves alone
        // stays false, so debuffs and ailments name the enemy.
        int damage = 0;
        int type = skill.skill_type;
        int subjectType = skill.skill_subjectType;

        if (type == GameConst.SKILLTYPE_ID.ATTACK)
        {
            enemy.Damage(skill, skillNum, attribute, attribute.Length);
            // The damage actually dealt is read back from enemy.lastDamage after Damage.
            damage = enemy.lastDamage;
        }
        else if (type == GameConst.SKILLTYPE_ID.ATK_BUF || type == GameConst.SKILLTYPE_ID.DEF_BUF)
        {
            bDrawWindow = true;
            bTextSubjectIsPlayer = true;
            bNewSkill = player.SetBufDeBufChangeValueStatus(skill, skillNum);
        }
        else if (type == GameConst.SKILLTYPE_ID.ATK_DEBUF || type == GameConst.SKILLTYPE_ID.DEF_DEBUF)
        {
            // Debuffs, ailments and add-turn skills are skipped when CheckDie reports the current
            // target. Debuffs always go to enemy index 0.
            if (!enemy.CheckDie(skill, enemy.nowTargetEnemyNum))
            {
                bDrawWindow = true;
                bNewSkill = enemy.SetBufDeBufChangeValueStatus(skill, skillNum, 0);
            }
        }
        else if (type == GameConst.SKILLTYPE_ID.ADD_ABNORMALSTATUS)
        {
            if (!enemy.CheckDie(skill, enemy.nowTargetEnemyNum))
            {
                bNewSkill = enemy.SetAbnormalStatus(skill);
                bDrawWindow = bNewSkill;
                // The enemy's status icons are redrawn at once, so the ailment shows before the
                // turn ends.
                enemy.UpdateStatusIcon(false, -1, -1, -1);
            }
        }
        else if (type == GameConst.SKILLTYPE_ID.REMOVE_ABNORMALSTATUS)
        {
            bTextSubjectIsPlayer = true;
            bDrawWindow = true;
            bNewSkill = player.RecoveryAbnormalStatus(-1);
        }
        else if (type == GameConst.SKILLTYPE_ID.HEAL)
        {
            // Healing only restores the player's HP and shows no text.
            player.Heal(skill, false);
        }
        else if (type == GameConst.SKILLTYPE_ID.ADDTURN)
        {
            if (!enemy.CheckDie(skill, enemy.nowTargetEnemyNum))
            {
                bDrawWindow = true;
                enemy.AddTurn(skill);
            }
        }

        if (bDrawWindow)
        {
            DrawTextWindow(bNewSkill, type, subjectType, bTextSubjectIsPlayer);
        }

        return damage;
    }

    /// <summary>
    /// Called before each skill, because UseSkill and the enemy skill branch only ever set these
    /// flags to true.
    /// </summary>
    public void WindowFlagInit()
    {
        bNewSkill = false;
        bDrawWindow = false;
        bTextSubjectIsPlayer = false;
    }

    /// <summary>
    /// The same texts as GameMain.DrawTextWindow, less the coin steal.
    /// </summary>
    public void DrawTextWindow(bool _new, int _skillType, int _subjectType, bool _bPlayer = true)
    {
        // An add-turn skill always shows its own text. Any other skill that had no new effect
        // shows the "no effect" text. Otherwise the text is the subject word followed by the
        // effect, for example the player with ATK_BUF. Buffs and debuffs are matched by comparing
        // the subject type with the SKILLTYPE_ID values.
        if (_skillType == GameConst.SKILLTYPE_ID.ADDTURN)
        {
            skillLabel.text = "相手の行動を妨害した！";
        }
        else if (_new == false)
        {
            skillLabel.text = "効果がなかった！";
        }
        else
        {
            if (_bPlayer)
            {
                skillLabel.text = "自分";
            }
            else
            {
                skillLabel.text = "敵";
            }

            if (_skillType == GameConst.SKILLTYPE_ID.REMOVE_ABNORMALSTATUS)
            {
                skillLabel.text += "の状態異常がなおった！";
            }
            else if (_subjectType == GameConst.SKILLTYPE_ID.ATK_BUF)
            {
                skillLabel.text += "の攻撃力があがった！";
            }
            else if (_subjectType == GameConst.SKILLTYPE_ID.DEF_BUF)
            {
                skillLabel.text += "の防御力があがった！";
            }
            else if (_subjectType == GameConst.SKILLTYPE_ID.ATK_DEBUF)
            {
                skillLabel.text += "の攻撃力がさがった！";
            }
            else if (_subjectType == GameConst.SKILLTYPE_ID.DEF_DEBUF)
            {
                skillLabel.text += "の防御力がさがった！";
            }
            else if (_skillType == GameConst.SKILLTYPE_ID.ADD_ABNORMALSTATUS && _subjectType == GameConst.SKILLSUBJECTTYPE_ID.MAHI)
            {
                skillLabel.text += "がマヒにかかった！";
            }
            else if (_skillType == GameConst.SKILLTYPE_ID.ADD_ABNORMALSTATUS && _subjectType == GameConst.SKILLSUBJECTTYPE_ID.DOKU)
            {
                skillLabel.text += "が毒にかかった！";
            }
            else if (_skillType == GameConst.SKILLTYPE_ID.ADD_ABNORMALSTATUS && _subjectType == GameConst.SKILLSUBJECTTYPE_ID.FUUIN)
            {
                skillLabel.text += "が封印にかかった！";
            }
            else
            {
                // An unmatched effect leaves only the subject word in the label and does not show
                // the window.
                return;
            }
        }
        skillText.GobjSetActive(true);
        skillText.SetTrigger("DRAWTEXT");
    }

    private void DrawTimeRimit()
    {
        // Nothing is drawn before GameInit has found the label.
        if (timeRimitLabel == null)
        {
            return;
        }
        // Shown as minutes and seconds, e.g. 125.4 s gives "02:05".
        int sec = Mathf.CeilToInt(timeRimit);
        // Seconds are rounded up, so 0.2 s left still shows "00:01". Only a time of exactly zero
        // shows "00:00".
        timeRimitLabel.text = string.Format("{0:D2}:{1:D2}", sec / 60, sec % 60);
    }

    private TutorialRaid GetTutorial()
    {
        // A TutorialRaid component on this object is what marks the tutorial. Outside it the
        // result is null, which the callers test as false.
        return gameObject.GetComponent<TutorialRaid>();
    }

    #region Connect
    /// <summary>
    /// Damage dealt by the helper or an ougi: counted for the result and sent with the next card.
    /// </summary>
    private void AddRaidDamage(int damage)
    {
        // atackData is the total reported with the result. unsentDamage goes out with the next
        // fighting request.
        Share.get().param.atackData += damage;
        unsentDamage += damage;
    }

    /// <summary>
    /// Predicts the tapped card's damage (applied only after the reply) and sends it to
    /// /raid/battle/fighting/ together with the helper and ougi damage not yet sent.
    /// </summary>
    private void SendFighting()
    {
        // SetRange is called on the enemy before this card's damage is estimated.
        enemy.SetRange();

        connectDamage = 0;
        if (GetTutorial())
        {
            // The tutorial boss is defeated in one blow, so its whole HP is the damage.
            connectDamage = GetTutorial().TutorialAttack2();
        }
        else
        {
            int skillCount = player.GetSkillCount(QuestManager.tapCardPos);
            // Each attack skill of the tapped card uses the compatibility-adjusted slot value,
            // like DAMAGETOENEMY does. Other skill types add nothing.
            for (int i = 0; i < skillCount; i++)
            {
                player.SetHandCardParam(i);
                QuestCard.Data card = new QuestCard.Data(player.NowCardData(QuestManager.tapCardPos));
                Param.Skill skill = card.skill[i];
                if (skill.skill_type == GameConst.SKILLTYPE_ID.ATTACK)
                {
                    skill.value = player.CalcMycharaCompat(player.skillValue[QuestManager.tapCardPos], QuestManager.tapCardPos);
                    connectDamage += enemy.getDamage(skill, i, new int[] { card.attribute }, 1);
                }
            }
        }
        // Counted for the result here, because DAMAGETOENEMY discards this card's UseSkill damage.
        Share.get().param.atackData += connectDamage;

        // The HP on screen already reflects earlier helper and ougi hits. Storing it in nowHp lets
        // the reply's value be compared against it.
        connectHp = enemy.getEnemyHp(0);
        connectHelperDamage = new List<int>(Share.get().param.raidBossData.damage);
        Share.get().param.raidBossData.nowHp = connectHp;

        // Example: a card estimated at 1200 after an earlier ougi hit of 800 sends 2000, and
        // unsentDamage drops to 0.
        int damage = connectDamage + unsentDamage;
        unsentDamage = 0;

        GameUtility.SendRaidFighting(gameObject, "RaidFightingConnect", "RaidFightingConnectError", Share.get().param.userData.selectRaidCode, (ulong)damage);
    }

    /// <summary>
    /// Reply of /raid/battle/fighting/, read like the battle start reply (list[0].now_hp and
    /// participant[].damage). Whatever the boss lost beyond this card's damage was dealt by the
    /// other players; it is taken from the boss after the card's own attack.
    /// </summary>
    void RaidFightingConnect()
    {
        Connect.ConnectRaidBoss(true);

        // Example: the request was sent at 10000 HP with a card of 1200, and the reply's nowHp is
        // 7300. The other players dealt 1500. A reply above the expected value gives 0.
        rescueDamage = connectHp - connectDamage - Share.get().param.raidBossData.nowHp;
        if (rescueDamage < 0)
        {
            rescueDamage = 0;
        }

        // Participants are numbered from 1 in reply order; each one whose damage grew gets its own
        // rescue effect.
        rescueEntry.Clear();
        if (rescueDamage > 0)
        {
            for (int i = 0; i < Share.get().param.raidBossData.helper.Count; i++)
            {
                int preDamage = (i < connectHelperDamage.Count) ? connectHelperDamage[i] : 0;
                // The player's own entry (save.uId) is skipped. A participant missing from the
                // snapshot is compared with 0.
                if (Share.get().param.raidBossData.helper[i].id != Share.get().save.uId && Share.get().param.raidBossData.damage[i] > preDamage)
                {
                    rescueEntry.Add(i + 1);
                }
            }
        }

        // Lets PLAYERACTION_CONNECT turn the cards back on and play the tapped card.
        QuestManager.b_connectActionTouch = false;
    }

    void RaidFightingConnectError()
    {
    }

    /// <summary>
    /// Sends the end of the battle. The first battle on a newly found boss goes to first_result.
    /// </summary>
    private void SendResult(bool clear)
    {
        // The first-discovery flag is cleared once its request has been sent, so later battles use
        // the normal result request.
        if (Share.get().param.userData.raidFirstDiscovery)
        {
            GameUtility.SendRaidFirstResult(gameObject, "RaidConnectResult", "RaidConnectResultError", Share.get().param.userData.selectRaidCode, clear, Share.get().param.atackData, Share.get().param.userDetailData.userId);
            Share.get().param.userData.raidFirstDiscovery = false;
        }
        else
        {
            GameUtility.SendRaidResult(gameObject, "RaidConnectResult", "RaidConnectResultError", Share.get().param.userData.selectRaidCode, clear, Share.get().param.atackData, Share.get().param.userDetailData.userId);
        }
    }

    /// <summary>
    /// Reply of /raid/battle/result/ or first_result/, also sent by QuestDialog on a give-up. The
    /// reply stays in NetUtility.jsonData for RaidResult to read.
    /// </summary>
    void RaidConnectResult()
    {
        // The resume snapshot is cleared and saved, so a later launch does not return to this
        // battle.
        Share.get().save.ClearQuest();
        Share.get().file.Save();

        //スキル演出破棄
        int bundleNum = Share.get().resource.GetAssetBundleNum("other/skillEff");
        // The skill effect and BGM bundles are unloaded together with their loaded assets and
        // cleared, so the next scene loads them fresh.
        Share.get().asset[bundleNum].bundle.Unload(true);
        Share.get().asset[bundleNum].bundle = null;
        Share.get().asset[bundleNum].obj.Clear();

        // BGM
        Share.get().sound.bundleBgm.Unload(true);
        Share.get().sound.bundleBgm = null;

        // The tutorial shows its closing text first; its RaidEnd callback opens RaidResult.
        if (GetTutorial())
        {
            GetTutorial().SecondDraw();
            return;
        }

        // Outside the tutorial, the result scene opens at once.
        Share.get().sceneManager.SetScene("RaidResult");
    }

    void RaidConnectResultError()
    {
    }

    //進行状況セーブ
    void RaidSave()
    {
        // The player, helper and boss states are stored on every draw. In the tutorial they are
        // not written to the file.
        player.PlayerSave();
        friend.FriendSave();
        enemy.EnemySave(true);

        if (GetTutorial())
        {
            return;
        }

        Share.get().file.Save();
    }
    #endregion

    #region CallBack
    /// <summary>
    /// A caller-supplied delegate takes priority; anything else sets the retry flag and sends the
    /// last request again. A raid has no continue window.
    /// </summary>
    public void ConnectError(MonoBehaviour delegateObj, string method)
    {
        // delegateを設定している場合
        if (delegateObj != null && method != string.Empty)
        {
            // The named method is called on the delegate object, and nothing else is done here.
            delegateObj.SendMessage(method);
            return;
        }

        // エラー処理
        Share.get().retryFlg = true;
        // Without a delegate, the retry flag is set, the request is sent again and the connecting
        // screen is shown.
        GameUtility.Reconnect();
        Share.get().sceneManager.ConnectScreen(null);
    }
    #endregion

    #region Init
    void GameInit()
    {
        print("GameInit");

        //---text
        skillLabel = GameObject.Find(GameConst.OBJPATH.SKILLTEXT).transform.Find("Label").GetComponent<UILabel>();

        // The text window is created hidden. DrawTextWindow shows it.
        skillText = new QuestAnimObject();
        skillText.Init(GameConst.OBJPATH.SKILLTEXT);
        skillText.GobjSetActive(false);

        // Sound first, then player, helper and boss. Each of the last three gets the resume flag
        // before its own Init.
        SoundInit();
        PlayerInit();
        FriendInit();
        EnemyInit();

        effectCameraGobj = GameObject.Find(GameConst.OBJPATH.EFFECT_CAMERA);

        // Counters, damage totals and connection flags are cleared for this battle.
        thisTurnAttackEnemyPos = 0;
        Share.get().param.atackData = 0;
        unsentDamage = 0;
        rescueDamage = 0;
        QuestManager.b_connectAction = false;
        QuestManager.b_connectActionTouch = false;

        // 制限時間
        GameObject timeRimitObj = GameObject.Find("2d_efect_Camera").transform.Find("TimeRimit").gameObject;
        timeRimitObj.SetActive(true);
        timeRimitLabel = timeRimitObj.GetComponentInChildren<UILabel>();
        // The time limit comes from the boss data in seconds and is drawn once right away, before
        // the first countdown frame.
        timeRimit = Share.get().param.raidBossData.timeRimit;
        bTimeCount = true;
        DrawTimeRimit();

        // The scene shutter opens once everything is built.
        Share.get().sceneManager.CloseSceneShutter();
    }

    private void SoundInit()
    {
        // QuestSound is added even when the console camera is missing, but then it is left without
        // Init.
        sound = gameObject.AddComponent<QuestSound>();
        GameObject se = GameObject.Find(GameConst.OBJPATH.CONSOLE_CAMERA);
        if (se == null)
        {
            print("sound path error");
            return;
        }

        // Adds SAMETIMING_PLAYMAX audio sources, so that many sounds can play at once.
        for (int i = 0; i < GameConst.SOUND.SAMETIMING_PLAYMAX; i++)
        {
            se.AddComponent<AudioSource>();
        }
        sound.Init(se);
    }
    private void PlayerInit()
    {
        player = gameObject.AddComponent<QuestPlayer>();
        player.SetRestart(bReStart);
        player.Init();
    }
    private void FriendInit()
    {
        friend = gameObject.AddComponent<QuestFriend>();
        friend.SetRestart(bReStart);
        friend.Init();
    }
    private void EnemyInit()
    {
        enemy = gameObject.AddComponent<QuestEnemy>();
        enemy.SetRestart(bReStart);
        // RaidInit runs before the boss is loaded. LoadRaidBoss gets the resume flag, so a resumed
        // battle can restore the boss from the snapshot.
        enemy.RaidInit();
        enemy.LoadRaidBoss(bReStart);
    }
    #endregion

    #region GetSound
    /// <summary>
    /// Gives other components the sound player built in SoundInit.
    /// </summary>
    public QuestSound GetRaidSound()
    {
        return (sound);
    }
    #endregion

    #region Get PLAYER ENEMY
    /// <summary>
    /// Gives other components the player and boss built in GameInit. Both are null before StartInit
    /// runs.
    /// </summary>
    public QuestPlayer GetQuestPlayer()
    {
        return (player);
    }
    public QuestEnemy GetQuestEnemey()
    {
        return (enemy);
    }
    #endregion
}
