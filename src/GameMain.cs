/*
 * Runs a turn-based card battle quest as a per-frame state machine. Update reads the current scene
 * and sub-scene from QuestManager, performs one step of that phase and moves on with setScene.
 * Start copies the quest's waves, enemies and drops into the shared save so an interrupted run can
 * resume. StartGame waits for scene loading and the BGM bundle. StartInit and GameInit then add
 * the QuestPlayer, QuestFriend, QuestEnemy, QuestFever and QuestSound components that every phase
 * drives. Timed phases share the static eventTimer: one-time setup runs only while it reads
 * exactly 0, later frames add Time.deltaTime, and a threshold ends the phase. After a clear,
 * network replies call back into methods named by string (QuestConnectChallenge,
 * QuestConnectResult, RaidStartConnect, EndTutorial2, EndTutorial3), each starting the next
 * request or scene change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameMain : MonoBehaviour
{
    /// <summary>
    /// Text log appended to while enemy, card, friend, ougi and fever steps resolve, with base
    /// values and step markers; nothing in this class reads it or clears it.
    /// </summary>
    public static string debugRightStr = string.Empty;

    /// <summary>
    /// Phase timer shared by every branch of Update and by ReStartInit. A phase treats exactly 0 as
    /// its first frame, so assigning 0 restarts the current phase's setup. Assigning a large value
    /// such as 999 makes the next threshold test pass at once.
    /// </summary>
    public static float eventTimer = 0.0f;
    /// <summary>
    /// Extra seconds added to the card-draw spin time (set to 1.5 when a doribato effect plays).
    /// OUGI_END reuses it as its item-drop wait and treats 0 as "drop wait not yet chosen".
    /// </summary>
    public static float addTime = 0.0f;
    /// <summary>
    /// Delay before INPUTWAIT_INIT restores the SP card icons: 0.6 when a heal or seven card fired
    /// this turn, otherwise 0.
    /// </summary>
    public static float spCardTime = 0.0f;
    /// <summary>
    /// QuestSound component added in SoundInit; it is static, so GetQuestSound and every instance
    /// share the same reference.
    /// </summary>
    public static QuestSound sound;

    /// <summary>
    /// Player, friend and enemy components are created and added to this GameObject by PlayerInit,
    /// FriendInit and EnemyInit; they stay null until GameInit runs.
    /// </summary>
    private QuestPlayer player = null;
    private QuestFriend friend = null;
    private QuestEnemy enemy = null;
    /// <summary>
    /// Damage or attack value kept for COINDROP skills, which drop (int)(tempValue * value * 0.01),
    /// with a minimum of 1. The player's first attack skill, a friend's first attack skill or an
    /// enemy attack sets it.
    /// </summary>
    private int tempValue = 0;
    private UILabel waveLabel = null;
    private GameObject waveObj = null;
    /// <summary>
    /// Set when the boss wave is entered or resumed; ENEMYAPPER then also plays a voice when
    /// enemies appear.
    /// </summary>
    private bool bBossWave = false;

    private QuestConsole console = null;

    private GameObject effectCameraGobj = null;

    private GameObject questClearLabel = null;
    private GameObject fullScreenMask = null;

    private QuestAnimObject skillText = null;
    private UILabel skillLabel = null;

    private GameObject blackScreen = null;
    private GameObject bossScreen = null;
    private QuestAnimObject koukakuScreen = null;

    /// <summary>
    /// Set true when the last ougi skill resolves and cleared when OUGI_END finishes.
    /// </summary>
    private bool useOugi;
    /// <summary>
    /// Makes OUGI_START_CUTIN start the player's or friend's ougi effect only once after the cut-in
    /// time has passed.
    /// </summary>
    private bool useOugiEff;
    /// <summary>
    /// Index of the enemy whose attack ENEMYATTACK is processing. It counts up to
    /// enemy.thisWaveEnemyNum and is set back to 0 when the enemy phase ends or the player's HP
    /// reaches zero.
    /// </summary>
    private int thisTurnAttackEnemyPos = 0;
    /// <summary>
    /// Countdown for the koukaku state. A successful LotKoukaku sets it to 3, and each card draw
    /// lowers it: 3 plays the start effect, 2 and 1 run an extra fever lot, and 0 ends the state.
    /// QuestSave writes it to the save.
    /// </summary>
    private int koukakuGameCnt = 0;
    [SerializeField]
    private GameObject[] doribatoEffect = null;
    private QuestAnimObject koukakuSideEffect = null;
    private QuestFever fever = null;
    /// <summary>
    /// Makes FEVER_RESULT show the result panel and restore the saved target only once; it is
    /// cleared on the first frame of that sub-scene.
    /// </summary>
    private bool bDrawResultTempTime = false;

    QuestAnimObject bg = null;

    /// <summary>
    /// Per-turn SP card results set in SPCARD; INPUTWAIT_INIT reads the seven flag to turn its
    /// effect back off, and both flags set spCardTime.
    /// </summary>
    private bool bThisTurnSevenUp = false;
    private bool bThisTurnHeal = false;
    private int healNormalCnt = 0;
    private int healHighCnt = 0;

    private bool bCheckDie = false;
    /// <summary>
    /// Text-window flags filled while a skill resolves and passed to DrawTextWindow. WindowFlagInit
    /// clears them before each skill so one skill's message is not shown for the next.
    /// </summary>
    private bool bDrawWindow = false;
    private bool bNewSkill = false;
    private bool bTextSubjectIsPlayer = false;
    /// <summary>
    /// Menu button collider cached in INIT. The block at the end of Update enables it only in
    /// INPUTWAIT_WAIT outside the tutorial and disables it in every other scene except WAIT.
    /// </summary>
    private BoxCollider menuButton = null;
    /// <summary>
    /// True while resuming a saved quest. Start reads it from the save, the component SetRestart
    /// calls receive it, and it is set back to false when a new wave starts or a turn ends.
    /// </summary>
    private bool bReStart = false;
    /// <summary>
    /// Two-stage flag shared by the attack and end phases: false means a lead-in wait or
    /// preparation step, true means the main timed sequence is running.
    /// </summary>
    private bool sqcExcute = false;
    /// <summary>
    /// Index of the skill currently resolving within the tapped card, friend card or ougi;
    /// DAMAGETOENEMY and OUGI_ATTACK advance it after each skill's delay.
    /// </summary>
    private int checkSkillNum = 0;
    /// <summary>
    /// Number of skills in the current card or ougi, or -1 when not yet read. The attack phases set
    /// it back to -1 so the next skill loop reads its own count on its first frame.
    /// </summary>
    private int useSkillLength = -1;
    /// <summary>
    /// Whether a status-icon update started an animation. When it did not, STATECHECK sets
    /// eventTimer to 999 to skip its wait.
    /// </summary>
    private bool bStatusAnim = false;
    /// <summary>
    /// Makes GAMEOVER open the continue popup only once; it is cleared on the next card draw and
    /// when STATECHECK follows a game over.
    /// </summary>
    private bool bGameOverWindow = false;
    /// <summary>
    /// Attack target saved on the first frame of the fever intro; FEVER_RESULT restores it and then
    /// sets it to -1.
    /// </summary>
    private int atkTargetNumTmp = 0;

    /// <summary>
    /// Maps the network status string to a case number in ConnectError; it is built on the first
    /// call that has no delegate.
    /// </summary>
    private static Dictionary<string, int> s_ProcTable;

    /// <summary>
    /// Outside the tutorial, a fresh run snapshots the quest into the save and marks it as
    /// restartable before the battle begins. The scene is then held in WAIT while StartGame loads
    /// assets.
    /// </summary>
    void Start()
    {
        // The snapshot is taken only after the first quest has been cleared; tutorial runs are
        // neither saved nor resumed.
        if (Share.get().save.tutorialFlag[(int)GameConst.TUTORIAL.PROGRESS.CLEAR_FIRST_QUEST] == 1)
        {
            // bReStart is read before the save flag is set to true, so a fresh start sees false. A
            // relaunch after an interrupted run sees true and resumes.
            bReStart = Share.get().save.bReStart;
            if (Share.get().save.bReStart == false)
            {
                Share.get().save.bReStart = true;

                Share.get().save.eventType = Share.get().param.userData.questType;
                Share.get().save.eventId = Share.get().param.userData.eventId;
                Share.get().save.nowLevel = Share.get().param.userData.NowLevel;
                Share.get().save.nowMap = Share.get().param.userData.NowMap;
                Share.get().save.friendId = Share.get().param.userDetailData.userId;
                Share.get().save.questId = Share.get().param.userData.NowQuest;

                // Per-wave counts make it possible to split the flat arrays below back into waves.
                // For example, waves with 2 and 3 enemies give waveEnemy {2, 3}: enemyId slots 0–1
                // belong to wave 1 and slots 2–4 to wave 2.
                for (int i = 0; i < Share.get().param.questGameData.Count; i++)
                {
                    Share.get().save.waveEnemy[i] = (Share.get().param.questGameData[i].enemy_id.Count);
                    Share.get().save.waveItem[i] = (Share.get().param.questGameData[i].item.Count);
                }


                // Running indices across all waves, so each enemy and drop gets the next free slot
                // in the flat save arrays no matter which wave it comes from.
                int enemyCnt = 0;
                int dropCnt = 0;
                for (int i = 0; i < Share.get().param.questGameData.Count; i++)
                {
                    for (int j = 0; j < Share.get().param.questGameData[i].enemy_id.Count; j++)
                    {
                        Share.get().save.enemyId[enemyCnt] = (Share.get().param.questGameData[i].enemy_id[j]);
                        Share.get().save.enemyLevel[enemyCnt] = (Share.get().param.questGameData[i].enemy_level[j]);
                        enemyCnt++;
                    }
                    for (int j = 0; j < Share.get().param.questGameData[i].item.Count; j++)
                    {
                        Share.get().save.enemyDropId[dropCnt] = Share.get().param.questGameData[i].item[j].id;
                        Share.get().save.enemyDropCount[dropCnt] = Share.get().param.questGameData[i].item[j].count;
                        Share.get().save.enemyDropCategory[dropCnt] = Share.get().param.questGameData[i].item[j].kind;
                        // The drop's param2 field is stored as the drop's enemy entry, next to its
                        // id, count and kind.
                        Share.get().save.enemyDropEnemy[dropCnt] = Share.get().param.questGameData[i].item[j].param2;
                        dropCnt++;
                    }
                }

                // The koukaku countdown is copied from the save here, so the draw logic continues
                // whatever count the save holds.
                koukakuGameCnt = Share.get().save.koukakuGameCnt;

                // Written to storage at once, so a crash before the first turn can still resume
                // from this snapshot.
                Share.get().file.Save();
            }
        }

        // Update has no branch for WAIT, and the menu-button block skips it too, so battle logic
        // stays idle until StartInit sets INIT.
        QuestManager.setScene(GameConst.SCENE.WAIT);

        StartCoroutine(StartGame());
    }

    /// <summary>
    /// Coroutine that yields each frame while the scene manager is loading, swaps the menu BGM
    /// bundle for the quest BGM bundle, then calls StartInit.
    /// </summary>
    IEnumerator StartGame()
    {
        while (Share.get().sceneManager.nowLoading)
        {
            print("Now Loading...");
            yield return null;
        }

        // Unload(true) also destroys the assets loaded from the menu bundle, and the reference is
        // cleared afterwards.
        Share.get().sound.bundleBgmMenu.Unload(true);
        Share.get().sound.bundleBgmMenu = null;

        if (Share.get().sound.bundleBgm == null)
        {
            int soundNum = Share.get().resource.GetAssetBundleNum("other/BGM");

            // Yielding on the nested coroutine waits for the bundle to finish loading before its
            // asset entry is read on the next line.
            yield return StartCoroutine(Share.get().resource.GetAssetBundle(soundNum));

            Share.get().sound.bundleBgm = Share.get().asset[soundNum].bundle;
        }

        StartInit();
    }

    /// <summary>
    /// Wires UI buttons to the Controler object, fills the BGM names, builds the battle objects,
    /// starts missions and the tutorial check, then sets INIT to hand control to Update.
    /// </summary>
    void StartInit()
    {
        GameObject controler = GameObject.Find("Controler").gameObject;

        // Every UIButtonMessage under UI Root is pointed at Controler, so button messages go to
        // that object.
        foreach (UIButtonMessage uiButtonMsg in GameObject.Find("UI Root").transform.GetComponentsInChildren<UIButtonMessage>())
        {
            uiButtonMsg.target = controler;
        }

        // BgmInit must run before the first PlayBgm in INTRO, because it writes the clip names
        // that the BGM ids resolve to.
        BgmInit();

        // Multi-touch is turned off for the battle.
        DpNGUIUtility.SetMultiTouch(false);

        GameInit();

        Share.get().missionController.missionControllerInit();
        controler.GetComponent<TutorialQuest>().TutorialCheck(QuestData.PRE.WAVEMAX);

        //チュートリアル以外なら
        if (Share.get().save.tutorialFlag[(int)GameConst.TUTORIAL.PROGRESS.CLEAR_FIRST_QUEST] == 1)
        {
            // The auto and menu button colliders are enabled only after the first quest has been
            // cleared.
            GameObject.Find("front_Camera").transform.Find("auto_button").GetComponent<BoxCollider>().enabled = true;
            GameObject.Find("front_Camera").transform.Find("menu_button").GetComponent<BoxCollider>().enabled = true;
        }

        QuestManager.setScene(GameConst.SCENE.INIT);
    }

    /// <summary>
    /// Runs exactly one phase per frame, chosen by the current scene and sub-scene. A branch that
    /// calls setScene affects the next frame, except where noted. The tutorial/menu-button block at
    /// the end runs after the branch on every frame unless the branch returned.
    /// </summary>
    void Update()
    {
        //===----------------初期化--------------------====
        if (QuestManager.checkScene(GameConst.SCENE.INIT))//初期化
        {
            // INIT runs for a single frame: it caches the menu button, which the end of Update
            // needs in every later frame, and moves to INTRO.
            QuestManager.setScene(GameConst.SCENE.INTRO);
            menuButton = GameObject.Find("front_Camera").transform.Find("menu_button").GetComponent<BoxCollider>();
        }

        //===----------------イントロ------------------====
        else if (QuestManager.checkScene(GameConst.SCENE.INTRO))//イントロ
        {
            // BGM
            sound.PlayBgm(QuestData.PRE.SOUND.BGM.ID.QUEST_INTRO, QuestData.PRE.SOUND.BGM.ID.QUEST_LOOP, 0.0f);
            // キャラクターボイス
            player.myChara.StartVoice();

            // Seが流れてる時間
            float delayTime = Share.get().sound.getTotalTime((int)GameConst.SOUND.AUDIOSOURCE.SE);

            // ディレイ遅らせ
            sound.DelayBgmVolume(delayTime);

            // When resuming, the wave number comes from the save and is raised to at least 1, then
            // WAVE_RESTART reloads the saved enemies instead of advancing to a new wave.
            if (bReStart)
            {
                player.SetRestart(bReStart);
                fever.SetRestart(bReStart);
                QuestManager.waveNum = Share.get().save.waveNum;
                if (QuestManager.waveNum <= 0)
                {
                    QuestManager.waveNum = 1;
                }

                QuestManager.setScene(GameConst.SCENE.WAVE, GameConst.SUBSCENE.WAVE_RESTART);
            }
            else
            {
                // A fresh run goes to WAVE_INIT, which raises waveNum from the 0 set in GameInit
                // to 1.
                QuestManager.setScene(GameConst.SCENE.WAVE, GameConst.SUBSCENE.WAVE_INIT);
            }
        }

        //===----------------WAVE--------------------====
        else if (QuestManager.checkScene(GameConst.SCENE.WAVE))
        {
            // The wave number rises only while eventTimer is 0, so the "past the last wave" case
            // can stay in this sub-scene frame after frame without counting again. After the last
            // wave is cleared, waveNum becomes WAVEMAX + 1, the else branch adds time each frame,
            // and after 1.5 s the scene moves to CLEAR.
            if (QuestManager.checkScene(GameConst.SCENE.WAVE, GameConst.SUBSCENE.WAVE_INIT))//WAVE表示
            {
                //1 / X 数 現在WAVE数をプラス
                if (eventTimer == 0.0f)
                {
                    QuestManager.waveNum++;
                }
                gameObject.GetComponent<QuestDialog>().SetWave(QuestManager.waveNum, QuestData.PRE.WAVEMAX);

                // The last wave is the boss wave. The restart flag is cleared on every component
                // and the wave number is saved so a resume starts at this wave.
                if (QuestManager.waveNum == QuestData.PRE.WAVEMAX)//WAVE6にボス
                {
                    bReStart = false;
                    player.SetRestart(bReStart);
                    enemy.SetRestart(bReStart);
                    friend.SetRestart(bReStart);
                    fever.SetRestart(bReStart);
                    Share.get().save.waveNum = QuestManager.waveNum;

                    // BGM
                    sound.StopBgm(QuestData.PRE.SOUND.BGM.ID.QUEST_LOOP);

                    // The per-turn death record is cleared before the new wave's enemies load.
                    enemy.InitThisTurnDie();

                    QuestManager.setScene(GameConst.SCENE.WAVE, GameConst.SUBSCENE.WAVE_BOSS);                    
                }
                else if(QuestManager.waveNum < QuestData.PRE.WAVEMAX)
                {
                    bReStart = false;
                    player.SetRestart(bReStart);
                    enemy.SetRestart(bReStart);
                    friend.SetRestart(bReStart);
                    fever.SetRestart(bReStart);
                    Share.get().save.waveNum = QuestManager.waveNum;
                    enemy.InitThisTurnDie();

                    // Normal waves show the banner for 2.4 s. The label reads the wave number, " /
                    // ", then WAVEMAX, so wave 3 shows "3 / " followed by the maximum.
                    waveObj.SetActive(true);
                    waveObj.GetComponent<DeActiveObject>().timer = 2.4f;
                    waveLabel.text = QuestManager.waveNum + " / " + QuestData.PRE.WAVEMAX;
                    QuestManager.setScene(GameConst.SCENE.WAVE, GameConst.SUBSCENE.WAVE_NORMAL);

                }
                else
                {
                    if (eventTimer > 1.5f)
                    {
                        QuestManager.setScene(GameConst.SCENE.CLEAR);
                    }
                    else
                    {
                        eventTimer += Time.deltaTime;
                    }
                }
            }
            else if (QuestManager.checkScene(GameConst.SCENE.WAVE, GameConst.SUBSCENE.WAVE_NORMAL))
            {
                // Enemies load on the first frame; the 2 s wait lets the wave banner play before
                // ENEMYAPPER.
                if (eventTimer > 2.0f)
                {
                    bReStart = false;
                    player.SetRestart(bReStart);
                    QuestManager.setScene(GameConst.SCENE.ENEMYAPPER);
                }
                else if (eventTimer == 0.0f)
                {
                    enemy.LoadEnemy();
                    eventTimer += Time.deltaTime;
                }
                else
                {
                    eventTimer += Time.deltaTime;
                }
            }
            else if (QuestManager.checkScene(GameConst.SCENE.WAVE, GameConst.SUBSCENE.WAVE_BOSS))
            {
                // The boss intro lasts 3.5 s. Its first frame marks the boss wave, starts the boss
                // BGM, loads enemies and spawns a warning and a red flash that each destroy
                // themselves after 2.4 s.
                if (eventTimer > 3.5f)
                {
                    bReStart = false;
                    player.SetRestart(bReStart);
                    QuestManager.setScene(GameConst.SCENE.ENEMYAPPER);
                }
                else if (eventTimer == 0.0f)
                {
                    bBossWave = true;

                    // SE
                    sound.PlaySe(QuestData.PRE.SOUND.SE.ID.PENA);
                    // BGM
                    sound.PlayBgm(QuestData.PRE.SOUND.BGM.ID.BOSS_INTRO, QuestData.PRE.SOUND.BGM.ID.BOSS_LOOP, 0.0f);

                    enemy.LoadEnemy();
                    eventTimer += Time.deltaTime;

                    // The warning goes under the front camera and the red flash under the 2D
                    // effect camera, both found by path on each use.
                    GameObject controler = GameObject.Find(GameConst.OBJPATH.UIROOT + "/front_Camera");
                    GameObject warningObj = DpUtility.Clone((GameObject)Resources.Load("Quest/warning"), controler.transform, true);
                    warningObj.AddComponent<DestroyObject>().timer = 2.4f;

                    GameObject effectController = GameObject.Find(GameConst.OBJPATH.EFFECT2D_CAMERA);
                    GameObject clone = DpUtility.Clone((GameObject)Resources.Load("Quest/damage_red"), effectController.transform, true);
                    clone.AddComponent<DestroyObject>().timer = 2.4f;

                }
                else
                {
                    eventTimer += Time.deltaTime;
                }
            }
            else if (QuestManager.checkScene(GameConst.SCENE.WAVE, GameConst.SUBSCENE.WAVE_RESTART))
            {
                // ReStartInit is called every frame while in WAVE_RESTART; it keeps its own
                // eventTimer phases and chooses the next scene.
                ReStartInit();
            }
        }

        //敵出現
        else if (QuestManager.checkScene(GameConst.SCENE.ENEMYAPPER))
        {
            // Single-frame phase: plays the appearance sound, pops the enemies and moves straight
            // to CARDDRAW.
            sound.PlaySe(QuestData.PRE.SOUND.SE.ID.PURU);
            enemy.Pop();
            if(bBossWave)sound.PlayVoice(7);
            QuestManager.setScene(GameConst.SCENE.CARDDRAW);
        }

        //===----------------カードドロー--------------------====
        else if (QuestManager.checkScene(GameConst.SCENE.CARDDRAW))
        {
            // After the reel spin time plus addTime, the reels stop and the turn routes to FEVER
            // if the lot won, or to SPCARD otherwise.
            if (eventTimer > GameConst.PLAYER_REEL_SPIN_TIME + addTime)
            {
                // The reels stop before SetSkillIcon, so the skill icons are set for the cards
                // that ended up in hand.
                player.SlotSpinStop(fever.IsFever());
                friend.SlotSpinStop();
                player.SetSkillIcon();

                player.ReelEffectBlack(false);

                // In fever, a one-shot clip plays on the BGM1 source and the fever intro BGM is
                // started after a delay equal to that clip's total time. Both BGM sources are
                // stopped first.
                if (fever.IsFever())
                {
                    Share.get().sound.PlaySound((int)GameConst.SOUND.AUDIOSOURCE.BGM1, 102, 0f);

                    float stopTime = Share.get().sound.getTotalTime(102);

                    sound.StopBgm(GameConst.SOUND.AUDIOSOURCE.BGM1);
                    sound.StopBgm(GameConst.SOUND.AUDIOSOURCE.BGM2);

                    sound.PlayBgm(QuestData.PRE.SOUND.BGM.ID.FEVER_INTRO, QuestData.PRE.SOUND.BGM.ID.FEVER_LOOP, stopTime);
                }
                else
                {
                    // Three card sounds play 0.1 s apart: one now and two through coroutines that
                    // wait 0.1 s and 0.2 s.
                    sound.PlaySe(QuestData.PRE.SOUND.SE.ID.CARD);
                    StartCoroutine(sound.PlaySe(QuestData.PRE.SOUND.SE.ID.CARD, 0.1f));
                    StartCoroutine(sound.PlaySe(QuestData.PRE.SOUND.SE.ID.CARD, 0.2f));
                }

                // Tutorial only: tutorial text for the current wave, plus a second koukaku lot
                // whose value comes from the tutorial. A win sets the countdown to 3.
                if (GameObject.Find("Controler").GetComponent<TutorialQuest>())
                {
                    GameObject.Find("Controler").GetComponent<TutorialQuest>().TutorialText(QuestManager.waveNum);
                    if (player.KoukakuChance() && fever.IsKoukaku() == false)
                    {
                        if (GameObject.Find("Controler").GetComponent<TutorialQuest>())
                        {
                            fever.LotKoukaku(GameObject.Find("Controler").GetComponent<TutorialQuest>().TutorialKoukaku());
                        }

                        if (fever.IsKoukaku() == true)
                        {
                            koukakuGameCnt = 3;
                        }
                    }
                }

                if (fever.IsFever())
                {
                    QuestManager.setScene(GameConst.SCENE.FEVER, GameConst.SUBSCENE.FEVER_START);
                }
                else
                {
                    QuestManager.setScene(GameConst.SCENE.SPCARD);
                }
            }
            else if (eventTimer == 0.0f)
            {
				// A new draw clears the game-over flag, so a later GAMEOVER can open the continue
				// popup again.
				if(bGameOverWindow)
				{
					bGameOverWindow = false;
				}

                // Fever lot argument: 1 in normal play. In the tutorial it is 100 on the last
                // koukaku turn (count 1) and 0 otherwise.
                if (GameObject.Find("Controler").GetComponent<TutorialQuest>())
                {
                    if (fever.IsKoukaku() && koukakuGameCnt == 1)
                    {
                        fever.LotFever(100);//逆玉を強制的に引く
                    }
                    else
                    {
                        fever.LotFever(0);//逆玉を強制的に引くはずれの時のみ
                    }
                }
                else
                {
                    fever.LotFever(1);
                }

                // Enemy lot numbers drawn here are what ENEMYATTACK compares with each enemy
                // skill's running odds.
                enemy.LotThisTurnLotNum();
                player.LotThisTurnLotNum();

                // The fever result from LotFever above is passed to both the SP card lot and the
                // hand update, so both see the same fever state.
                player.LotSPCard(fever.IsFever());

                player.UpdateHandCard(fever.IsFever());

                friend.UpdateHandCard();
                //玉クリア
                player.myChara.ougi.ResetStockEffect();

                // Koukaku countdown, traced from a win on draw N that sets the count to 3: on N+1
                // the start screen plays and the count becomes 2; on N+2 and N+3 an extra fever
                // lot (80 in normal play) and an SP card redraw run, bringing it to 1 and then 0;
                // on N+4 the state ends.
                if (fever.IsKoukaku() == true)
                {
                    if (koukakuGameCnt == 3)
                    {
                        sound.PlaySe(QuestData.PRE.SOUND.SE.ID.SPINCHANCE);
                        koukakuScreen.GobjSetActive(true);
                        koukakuScreen.SetTrigger("START");
                        koukakuSideEffect.GobjSetActive(true);
                        koukakuGameCnt--;
                    }
                    else if (koukakuGameCnt == 0)
                    {
                        fever.SetKoukaku(false);
                        koukakuScreen.SetTrigger("END");
                        koukakuSideEffect.GobjSetActive(false);
                    }
                    else
                    {
                        if (GameObject.Find("Controler").GetComponent<TutorialQuest>())
                        {
                            if (koukakuGameCnt == 1)
                            {
                                fever.LotFever(100);//逆玉を強制的に引く
                            }
                            else
                            {
                                fever.LotFever(0);//逆玉を強制的に引くはずれの時のみ
                            }
                        }
                        else
                        {
                            fever.LotFever(80);
                        }
                        player.LotSPCard(fever.IsFever());
                        koukakuGameCnt--;
                    }

                    //リスタート
                    if (bReStart)
                    {
                        koukakuGameCnt = Share.get().save.Koukaku;
                        if (fever.IsKoukaku() == true)
                        {
                            sound.PlaySe(QuestData.PRE.SOUND.SE.ID.SPINCHANCE);
                            koukakuScreen.GobjSetActive(true);
                            koukakuScreen.SetTrigger("START");
                            koukakuSideEffect.GobjSetActive(true);
                        }
                    }
                }

                // A new koukaku lot runs only when the player has the chance and koukaku is not
                // already active; normal play passes 80, the tutorial passes its own value.
                if (player.KoukakuChance() && fever.IsKoukaku() == false)
                {
                    if (GameObject.Find("Controler").GetComponent<TutorialQuest>())
                    {
                        fever.LotKoukaku(GameObject.Find("Controler").GetComponent<TutorialQuest>().TutorialKoukaku());
                    }
                    else
                    {
                        fever.LotKoukaku(80);
                    }
                    if (fever.IsKoukaku() == true)
                    {
                        koukakuGameCnt = 3;
                    }

                    //リスタート
                    if (bReStart)
                    {
                        koukakuGameCnt = Share.get().save.Koukaku;
                    }
                }

                player.SetSpr();

                // Saved after every lot of this turn has run, so a resume reproduces the fever,
                // koukaku and hand state of this draw.
                QuestSave();
                //ドリバト演出
                if (fever.IsFever() && fever.IsKakuteiDraw())
                {
                    // Random.Range with integer bounds picks an index from 0 to 3; addTime 1.5
                    // lengthens this turn's spin so the effect can play.
                    doribatoEffect[Random.Range(0, 4)].SetActive(true);
                    addTime = 1.5f;
                }

                player.SlotSpinStart();
                friend.SlotSpinStart();

                // ターン数
                Share.get().missionController.missionTurnCount();
                Share.get().save.totalTurn = Share.get().missionController.ClearedTurn;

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
            // After 1 s, the SP cards in the three hand slots are applied. Attribute cards add
            // ougi meter unless the player is sealed (bFuuin). Heal cards call SpHeal with 0.1 or
            // 0.3. Seven cards turn on the seven effect.
            if (eventTimer > 1.0f)
            {

                bThisTurnSevenUp = false;
                bThisTurnHeal = false;
                healNormalCnt = 0;
                healHighCnt = 0;
                spCardTime = 0.0f;

                for (int i = 0; i < 3; i++)
                {
                    if (player.bSpCard[i])
                    {
                        if (GameConst.SPCARD.ID.ZOKUSEI == player.SpCardKind(i))
                        {
                            if (player.bFuuin == false)
                            {
                                // The meter target is the card id's offset from ZOKUSEI, so an id
                                // of ZOKUSEI + 2 passes 2, with an amount of 3.
                                player.AddOugiMeter(3, player.SpCardId(i) - GameConst.SPCARD.ID.ZOKUSEI, 0f);
                                player.myChara.ougi.AddEffect(i);
                            }
                        }
                        else if (GameConst.SPCARD.ID.HPUP_NORMAL == player.SpCardKind(i))
                        {
                            bThisTurnHeal = true;
                            healNormalCnt++;
                            player.HpUpNormalEffect(true, i);

                            //--HP回復
                            player.SpHeal(0.1f);
                        }
                        else if (GameConst.SPCARD.ID.HPUP_HIGH == player.SpCardKind(i))
                        {
                            bThisTurnHeal = true;
                            healHighCnt++;
                            player.HpUpHighEffect(true, i);

                            //--HP回復
                            player.SpHeal(0.3f);
                        }
                        else if (GameConst.SPCARD.ID.SEVEN == player.SpCardKind(i))
                        {
                            bThisTurnSevenUp = true;
                            player.SevenUpEffect(true);
                        }

                        // Each SP card that fired is redrawn with false after its effect has been
                        // applied.
                        player.SpCardDraw(i, false);
                    }
                }

                // Both checks assign 0.6 rather than adding, so a turn with both a heal and a
                // seven card still waits 0.6 s.
                if (bThisTurnSevenUp)
                {
                    //----SP遅らせ
                    spCardTime = 0.6f;
                }
                if (bThisTurnHeal)
                {
                    //----SP遅らせ
                    spCardTime = 0.6f;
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
            if (QuestManager.checkScene(GameConst.SCENE.INPUTWAIT, GameConst.SUBSCENE.INPUTWAIT_INIT))
            {
                // Once spCardTime has passed, the heal and seven icons turned on in SPCARD are
                // reset. Then either input is awaited or, when every player slot is blank, the
                // player's action is skipped.
                if (eventTimer > spCardTime)
                {
                    //アイコン戻す
                    for (int i = 0; i < 3; i++)
                    {
                        if (player.bSpCard[i])
                        {
                            if (GameConst.SPCARD.ID.ZOKUSEI == player.SpCardKind(i))
                            {
                            }
                            else if (GameConst.SPCARD.ID.HPUP_NORMAL == player.SpCardKind(i))
                            {
                                player.HpUpNormalEffect(false, i);
                            }
                            else if (GameConst.SPCARD.ID.HPUP_HIGH == player.SpCardKind(i))
                            {
                                player.HpUpHighEffect(false, i);
                            }
                            else if (GameConst.SPCARD.ID.SEVEN == player.SpCardKind(i))
                            {
                                if (bThisTurnSevenUp)
                                {
                                    player.SevenUpEffect(false);
                                }
                            }
                        }
                    }

                    // With no playable card, the pre-sub-scene is marked as after the player's
                    // action, and FRIENDATTACK_ATTACK is set after the scene change. STATECHECK
                    // therefore takes its friend branch and goes on to the enemy attack when
                    // enemies remain.
                    if (player.AllBlank())
                    {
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
                    else
                    {
                        // The timer is zeroed before waiting, and INPUTWAIT_WAIT is tested by a
                        // separate if below, so it runs in this same frame.
                        eventTimer = 0.0f;
                        QuestManager.setScene(GameConst.SCENE.INPUTWAIT, GameConst.SUBSCENE.INPUTWAIT_WAIT);
                    }

                }
                else
                {
                    eventTimer += Time.deltaTime;
                }
            }

            // Input can come from a saved selection (save.inputSelect), auto play or a target tap.
            // The timer is zeroed every frame here, so the next phase always starts from 0.
            if (QuestManager.checkScene(GameConst.SCENE.INPUTWAIT, GameConst.SUBSCENE.INPUTWAIT_WAIT))//カードタップ待ち
            {
                // During the tutorial any saved selection is ignored, and the game waits for live
                // input.
                if (Share.get().save.tutorialFlag[(int)GameConst.TUTORIAL.PROGRESS.CLEAR_FIRST_QUEST] == 0)
                {
                    Share.get().save.inputSelect = -1;
                }

                // inputSelect: -1 means no saved choice, 0–2 replays a card tap in that slot, and
                // 3 or more replays an ougi.
                if (Share.get().save.inputSelect == -1)
                {
                    if (QuestManager.b_autoPlay)
                    {
                        // Auto play takes the card slot chosen by player.getCardChoice and goes
                        // straight to the card-tap step.
                        QuestManager.tapCardPos = player.getCardChoice();
                        QuestManager.setScene(GameConst.SCENE.PLAYERACTION, GameConst.SUBSCENE.PLAYERACTION_CARDTAP);
                    }
                    else if (QuestManager.setAtkTarget)
                    {
                        print("setAtkTarget");

                        // ボタンのアクティブチェック
                        if (enemy.TargetActive(QuestManager.atkTargetNum))
                        {                        
                            enemy.SetTarget(QuestManager.atkTargetNum);
                        }
                        QuestManager.setAtkTarget = false;
                    }                    
                }
                else if (Share.get().save.inputSelect < 3)
                {
                    QuestManager.tapCardPos = Share.get().save.inputSelect;
                    QuestManager.setScene(GameConst.SCENE.PLAYERACTION, GameConst.SUBSCENE.PLAYERACTION_CARDTAP);
                }
                else
                {
                    // Decoding the ougi: inputSelect 3, 4 and 5 give player ougi 1, 2 and 3.
                    // Values 6, 7 and 8 first give 4, 5 and 6, which are over 3, so 3 is
                    // subtracted and the friend's ougi 1, 2 and 3 are used.
                    QuestTouchController.ougiNum =Share.get().save.inputSelect - 3;
                    QuestTouchController.ougiNum++;

                    QuestTouchController.useOugiPlayer = true;
                    if (QuestTouchController.ougiNum - 3 > 0)
                    {
                        QuestTouchController.ougiNum -= 3;
                        QuestTouchController.useOugiPlayer = false;
                    }

                    QuestManager.setScene(GameConst.SCENE.OUGI, GameConst.SUBSCENE.OUGI_START_CUTIN);
                }
                eventTimer = 0.0f;

            }
            else if (QuestManager.checkScene(GameConst.SCENE.INPUTWAIT, GameConst.SUBSCENE.INPUTWAIT_OUGIWINDOW))
            {
                // While the ougi window is closed, a press opens it and turns off the card
                // colliders. While it is open, a release closes it, turns the colliders back on
                // and returns to card input.
                if (player.myChara.ougi.bOpenWindow)
                {
                    if (Input.GetMouseButtonUp(0))
                    {
                        if (gameObject.GetComponent<TutorialQuest>())
                        {
                            gameObject.GetComponent<TutorialQuest>().TutorialOugiTap(false);
                        }

                        player.SetCardCollider(true);
                        player.myChara.ougi.CloseWindow();
                        QuestManager.setScene(GameConst.SCENE.INPUTWAIT, GameConst.SUBSCENE.INPUTWAIT_WAIT);
                    }
                }
                else if (Input.GetMouseButtonDown(0))
                {
                    if (gameObject.GetComponent<TutorialQuest>())
                    {
                        gameObject.GetComponent<TutorialQuest>().TutorialOugiTap(true);
                    }

                    player.SetCardCollider(false);
                    player.myChara.ougi.OpenWindow();
                    
                }
            }
            else if (QuestManager.checkScene(GameConst.SCENE.INPUTWAIT, GameConst.SUBSCENE.INPUTWAIT_OUGIWINDOWFRIEND))
            {

                //show ougi window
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
            // A release within 0.5 s of the tap cancels back to input and closes the skill window.
            // Holding past 0.5 s opens the skill description instead.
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
                    if (QuestManager.tapCardFriend)
                    {
                        QuestManager.tapCardFriend = false;
                        friend.CloseSkillWindow();
                    }
                    else
                    {
                        QuestManager.tapCardPos = -1;
                        player.CloseSkillWindow();
                    }
                }

                eventTimer += Time.deltaTime;
            }
            else if (QuestManager.checkScene(GameConst.SCENE.PLAYERACTION, GameConst.SUBSCENE.PLAYERACTION_WINDOWINIT))//説明文表示
            {
                // One-frame step that builds the description for the friend's card or the tapped
                // player slot, then waits for release in PLAYERACTION_WINDOW.
                if (QuestManager.tapCardFriend)
                {
                    friend.CreateSkillWindow();
                }
                else
                {
                    player.CreateSkillWindow(QuestManager.tapCardPos);
                }

                QuestManager.setScene(GameConst.SCENE.PLAYERACTION, GameConst.SUBSCENE.PLAYERACTION_WINDOW);
            }
            else if (QuestManager.checkScene(GameConst.SCENE.PLAYERACTION, GameConst.SUBSCENE.PLAYERACTION_WINDOW))//説明文閉じる待ち
            {
                // A release closes the description and clears whichever selection opened it:
                // tapCardFriend for the friend, or tapCardPos = -1 for the player.
                if (Input.GetMouseButtonUp(0))
                {
                    QuestManager.setScene(GameConst.SCENE.INPUTWAIT, GameConst.SUBSCENE.INPUTWAIT_WAIT);
                    eventTimer = 0.0f;
                    if (QuestManager.tapCardFriend)
                    {
                        QuestManager.tapCardFriend = false;
                        friend.CloseSkillWindow();
                    }
                    else
                    {
                        QuestManager.tapCardPos = -1;
                        player.CloseSkillWindow();
                    }
                }
            }
            else if (QuestManager.checkScene(GameConst.SCENE.PLAYERACTION, GameConst.SUBSCENE.PLAYERACTION_CARDTAP))//カードタップ
            {                
                // Tapping a blank slot clears the saved selection and returns to waiting.
                // Otherwise the attack is set up: sqcExcute is false so PLAYERATTACK starts with
                // its 0.5 s lead-in.
                if (player.CheckBlank(QuestManager.tapCardPos))
                {
                    Share.get().save.inputSelect = -1;
                    QuestManager.setScene(GameConst.SCENE.INPUTWAIT, GameConst.SUBSCENE.INPUTWAIT_WAIT);
                }
                else
                {
                    sqcExcute = false;

                    // The enemy range is set before the skill is used, and the pre-sub-scene is
                    // marked so STATECHECK later takes the after-player-action branch.
                    enemy.SetRange();
                    if (!QuestManager.checkPreSubScene(GameConst.SUBSCENE.PLAYERACTION_WAIT))
                    {
                        QuestManager.setPreSubScene(GameConst.SUBSCENE.PLAYERACTION_WAIT);
                    }

                    //玉シャッターを閉める
                    if (player.myChara.ougi.bOpenShutter)
                    {
                        player.myChara.ougi.CloseShutter();
                    }

                    player.UseSkill();
                    player.ReelEffectBlack(true);
                    sound.PlaySe(QuestData.PRE.SOUND.SE.ID.CARD_TAP);

                    //玉たまる
                    player.AddOugiMeter(QuestManager.tapCardPos);

                    QuestManager.setScene(GameConst.SCENE.PLAYERATTACK);
                }
            }
        }

        //===------------プレイヤー　カードタップ効果--------------------====
        else if (QuestManager.checkScene(GameConst.SCENE.PLAYERATTACK))
        {
            // Timeline: 0.5 s lead-in with sqcExcute false, then the timer resets. On its first
            // frame the card voice and attack effect play; after 1 s the effect resets,
            // useSkillLength goes back to -1 and DAMAGETOENEMY resolves the skills.
            if (sqcExcute)
            {
                if (eventTimer > 1.0f)
                {
                    player.ResetEffect();
                    useSkillLength = -1;
                    QuestManager.setScene(GameConst.SCENE.DAMAGETOENEMY);
                    sqcExcute = false;
                }
                else if (eventTimer == 0.0f)
                {
                    bool voiceWait = player.PlayCardVoice(QuestManager.tapCardPos);
                    player.AttackEffect(QuestManager.tapCardPos, voiceWait);//エフェクトが再生されてる時
                    // When the card voice plays, the BGM is ducked for the total time reported for
                    // the BGM1 source.
                    if(voiceWait){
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
            // Single frame: the friend uses its card, and every slot except the one used gains
            // ougi meter. With handCard_id 1, slots 0 and 2 fill.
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
            QuestManager.setPreSubScene(GameConst.SUBSCENE.FRIENDATTACK_ATTACK);
        }

        //===------------フレンド  カードタップ効果--------------------====
        else if (QuestManager.checkScene(GameConst.SCENE.FRIENDATTACK))
        {
            // Same lead-in and 1 s effect timeline as PLAYERATTACK, driven by the friend's attack
            // effect.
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
            // Enemies attack one at a time. At time 0 AttackCheck decides whether this enemy acts.
            // If it does, its skill resolves now and the next enemy starts after 1.6 s, once the
            // player's HP animation has ended. If it does not, sqcExcute is set and the next frame
            // moves on without a delay or an attack-turn reset.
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
                    if (gameObject.GetComponent<QuestPlayer>().IsEndCalcHp())
                    {
                        enemy.ResetAttackTurn(thisTurnAttackEnemyPos);

                        thisTurnAttackEnemyPos++;
                        eventTimer = 0.0f;

                        // When the player's HP hits zero, the remaining enemies only have their
                        // attack turns reset, without attacking, and STATECHECK then switches to
                        // GAMEOVER.
                        if (player.IsHpZero())
                        {
                            while (thisTurnAttackEnemyPos < enemy.thisWaveEnemyNum)
                            {
                                enemy.ResetAttackTurn(thisTurnAttackEnemyPos);
                                thisTurnAttackEnemyPos++;
                            }
                            thisTurnAttackEnemyPos = 0;
                            QuestManager.setScene(GameConst.SCENE.STATECHECK);
                        }
                    }
                }
                else if (eventTimer == 0.0f)
                {
                    sqcExcute = false;

                    // The window flags are cleared, so a previous skill's message is not shown for
                    // this enemy.
                    WindowFlagInit();

                    if (enemy.AttackCheck(thisTurnAttackEnemyPos))
                    {
                        debugRightStr += "\n------------ ENEMY ATTACK pos=[" + thisTurnAttackEnemyPos + "]----------------\n";

                        // The skill is the first one whose running sum of odds exceeds the enemy's
                        // lottery number (drawn below the sum of all odds). For example, with odds
                        // 30, 40, 30 and a number of 50, index 1 is chosen.
                        Param.EnemySkill[] sk = enemy.GetSkillData(thisTurnAttackEnemyPos);
                        // If no running sum of odds exceeds the lot number, skillNum stays 0 and
                        // the first skill is used.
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

                        // The chosen skill is wrapped in a new Param.Skill; for attacks its value
                        // is then replaced by AtkCalc's result before Damage is applied.
                        Param.Skill skill = new Param.Skill(sk[skillNum]);
                        debugRightStr += "base[" + skill.value + "] ";

                        debugRightStr += " 敵 buf/debuf[";

                        int type = skill.skill_type;
                        int subjectType = skill.skill_subjectType;
                        enemy.Attack(thisTurnAttackEnemyPos, skillNum);

                        // Attacks shake the console with the DAMAGE trigger, show a 0.6 s red
                        // flash and store the calculated damage in tempValue for later COINDROP
                        // skills.
                        if (type == GameConst.SKILLTYPE_ID.ATTACK)
                        {
                            GameObject.Find(GameConst.OBJPATH.CONSOLE_CAMERA + "/consol").GetComponent<Animator>().SetTrigger("DAMAGE");

                            skill.value = enemy.AtkCalc(skill.value, thisTurnAttackEnemyPos);
                            player.Damage(skill, skillNum);

                            GameObject controler = GameObject.Find(GameConst.OBJPATH.EFFECT2D_CAMERA);
                            GameObject clone = DpUtility.Clone((GameObject)Resources.Load("Quest/damage_red"), controler.transform, true);
                            clone.AddComponent<DestroyObject>().timer = 0.6f;
                            tempValue = skill.value;

                        }
                        else if (type == GameConst.SKILLTYPE_ID.ATK_BUF || type == GameConst.SKILLTYPE_ID.DEF_BUF)
                        {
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
                            bTextSubjectIsPlayer = true;
                            bNewSkill = player.SetAbnormalStatus(skill);
                            bDrawWindow = bNewSkill;
                        }
                        else if (type == GameConst.SKILLTYPE_ID.REMOVE_ABNORMALSTATUS)
                        {
                            bTextSubjectIsPlayer = false;
                            bNewSkill = enemy.RecoveryAbnormalStatus(-1);
                            bDrawWindow = bNewSkill;
                        }
                        else if (type == GameConst.SKILLTYPE_ID.HEAL)
                        {
                            enemy.Heal(skill, thisTurnAttackEnemyPos);
                        }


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
            else if (gameObject.GetComponent<QuestEnemy>().IsEndCalcHp() && gameObject.GetComponent<QuestPlayer>().IsEndCalcHp())
            {
                //敵のプレイヤーへの攻撃演出終わり
                thisTurnAttackEnemyPos = 0;
                QuestManager.setScene(GameConst.SCENE.STATECHECK);
            }
        }

        //===------------------------敵ダメージ--------------------------====
        else if (QuestManager.checkScene(GameConst.SCENE.DAMAGETOENEMY))
        {
            // Skill loop for one card. On the first pass the skill count is read, then skill 0
            // resolves. After 1.15 s, once the enemy HP animation ends, checkSkillNum advances and
            // the timer resets to resolve the next skill. With 3 skills, skills 0, 1 and 2
            // resolve, and the phase ends when checkSkillNum reaches 3.
            if (eventTimer > 1.15f)
            {
                if (gameObject.GetComponent<QuestEnemy>().IsEndCalcHp())
                {
                    checkSkillNum++;
                    if (checkSkillNum >= useSkillLength)
                    {
                        // checkPreScene tells whether the skills came from the player or the
                        // friend; the friend path also waits for the player's HP animation before
                        // STATECHECK.
                        if (QuestManager.checkPreScene(GameConst.SCENE.PLAYERATTACK))
                        {
                            QuestManager.setScene(GameConst.SCENE.STATECHECK);
                        }
                        else if (QuestManager.checkPreScene(GameConst.SCENE.FRIENDATTACK)
                            && gameObject.GetComponent<QuestEnemy>().IsEndCalcHp()
                            && gameObject.GetComponent<QuestPlayer>().IsEndCalcHp())
                        {
                            QuestManager.setScene(GameConst.SCENE.STATECHECK);
                        }
                    }
                    else
                    {
                        eventTimer = 0.0f;
                    }
                }
            }
            else if(eventTimer == 0.0f)
            {
                WindowFlagInit();
                if (QuestManager.checkPreScene(GameConst.SCENE.PLAYERATTACK))
                {
                    // The count and tempValue are read and reset only on the first pass of a
                    // player card, since later passes share them.
                    if (useSkillLength == -1)
                    {
                        useSkillLength = player.GetSkillCount(QuestManager.tapCardPos);
                        tempValue = 0;
                        checkSkillNum = 0;
                    }

                    bool buffSkip = false;
                    if (GameObject.Find("Controler").GetComponent<TutorialQuest>())
                    {
                    }

                    if (buffSkip == false)
                    {
                        player.SetHandCardParam(checkSkillNum);

                        // The card's skill data is rebuilt each pass, and for most skill types the
                        // value is replaced by the hand's skillValue for that slot adjusted by
                        // CalcMycharaCompat.
                        QuestCard.Data card = new QuestCard.Data(player.NowCardData(QuestManager.tapCardPos));

                        int type = card.skill[checkSkillNum].skill_type;
                        int subjectType = card.skill[checkSkillNum].skill_subjectType;
                        int rate = card.skill[checkSkillNum].rate;
                        int turn = card.skill[checkSkillNum].turn;

                        debugRightStr += " ---- ATTACK TAP CARD [" + QuestManager.tapCardPos + "]\n";

                        // ADDTURN and COINDROP keep the card's own value; for COINDROP that value
                        // is the percentage of tempValue dropped as coins.
                        if (type != GameConst.SKILLTYPE_ID.ADDTURN && type != GameConst.SKILLTYPE_ID.COINDROP)
                        {
                            card.skill[checkSkillNum].value = player.skillValue[QuestManager.tapCardPos];
                            debugRightStr += "base[" + card.skill[checkSkillNum].value + "] mychar Compatibility [";
                            card.skill[checkSkillNum].value = player.CalcMycharaCompat(card.skill[checkSkillNum].value, QuestManager.tapCardPos);
                            debugRightStr += " ] ";
                        }

                        if (type == GameConst.SKILLTYPE_ID.ATTACK)
                        {
                            int[] targetAttribute = new int[] { card.attribute };
                            enemy.Damage(card.skill[checkSkillNum], checkSkillNum, targetAttribute, 1);

                            // Only the first skill's damage is kept. For example, 250 damage
                            // followed by a COINDROP of 20 gives (int)(250 * 0.2) = 50 coins; a
                            // result of 0 or less is raised to 1.
                            if (checkSkillNum == 0)
                            {
                                tempValue = enemy.lastDamage;
                            }
                        }
                        else if (type == GameConst.SKILLTYPE_ID.ATK_BUF || type == GameConst.SKILLTYPE_ID.DEF_BUF)
                        {
                            bDrawWindow = true;
                            bTextSubjectIsPlayer = true;
                            bNewSkill = player.SetBufDeBufChangeValueStatus(card.skill[checkSkillNum], checkSkillNum);
                            if (bDrawWindow)
                            {
                                debugRightStr += "ATK_BUF or DEF_BUF[" + card.skill[checkSkillNum].value + "]\n";
                            }
                            else
                            {
                                debugRightStr += "ATK_BUF or DEF_BUF[none type]\n";
                            }
                        }
                        else if (type == GameConst.SKILLTYPE_ID.ATK_DEBUF || type == GameConst.SKILLTYPE_ID.DEF_DEBUF)
                        {
                            // Debuffs, abnormal statuses and ADDTURN are skipped, with no window,
                            // when CheckDie reports the current target.
                            if (!enemy.CheckDie(card.skill[checkSkillNum], enemy.nowTargetEnemyNum))
                            {
                                bDrawWindow = true;
                                bNewSkill = enemy.SetBufDeBufChangeValueStatus(card.skill[checkSkillNum], checkSkillNum, 0);
                                if (bDrawWindow)
                                {
                                    debugRightStr += "ATK_DEBUF or DEF_DEBUF[" + card.skill[checkSkillNum].value + "]\n";
                                }
                                else
                                {
                                    debugRightStr += "ATK_DEBUF or DEF_DEBUF[none type]\n";
                                }
                            }
                        }
                        else if (type == GameConst.SKILLTYPE_ID.ADD_ABNORMALSTATUS)
                        {
                            if (!enemy.CheckDie(card.skill[checkSkillNum], enemy.nowTargetEnemyNum))
                            {
                                bNewSkill = enemy.SetAbnormalStatus(card.skill[checkSkillNum]);
                                bDrawWindow = bNewSkill;
                                // After an abnormal status is applied, the enemy icons are
                                // refreshed with no specific type (-1 arguments).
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
                            player.Heal(card.skill[checkSkillNum], false);
                        }
                        else if (type == GameConst.SKILLTYPE_ID.ADDTURN)
                        {
                            if (!enemy.CheckDie(card.skill[checkSkillNum], enemy.nowTargetEnemyNum))
                            {
                                bDrawWindow = true;
                                enemy.AddTurn(card.skill[checkSkillNum]);
                            }
                        }
                        else if (type == GameConst.SKILLTYPE_ID.COINDROP)
                        {
                            bDrawWindow = true;
                            // Coins are added as an item with id 1 and kind 2 (the same pair
                            // RESULT uses for the coin total) to the current wave's drop list;
                            // waves are numbered from 1, so waveNum - 1 selects the list.
                            Param.ItemData item = new Param.ItemData();
                            item.id = 1;
                            item.kind = 2;
                            int drop = (int)(tempValue * (card.skill[checkSkillNum].value * 0.01f));
                            if (drop <= 0)
                            {
                                drop = 1;
                            }
                            item.count = drop;
                            bDrawWindow = true;
                            Share.get().param.questGameData[QuestManager.waveNum - 1].item.Add(item);
                        }

                        if (bDrawWindow)
                        {
                            DrawTextWindow(bNewSkill, type, subjectType, bTextSubjectIsPlayer);
                        }
                    }
                }
                else if (QuestManager.checkPreScene(GameConst.SCENE.FRIENDATTACK))
                {
                    // Returning here leaves Update, so neither the timer nor enemy.Death nor the
                    // menu-button block runs this frame while the friend's card is blank.
                    if (friend.Blank())return;
                    tempValue = 0;
                    if (useSkillLength == -1)
                    {
                        useSkillLength = friend.GetSkillCount();
                        checkSkillNum = 0;
                    }

                    debugRightStr += "\n -------- FRIEND ATTACK ----------\n";

                    Param.Skill skill = friend.NowCardData().skill[checkSkillNum];
                    int type = skill.skill_type;
                    int subjectType = skill.skill_subjectType;
                    int rate = skill.rate;
                    int turn = skill.turn;

                    if (type == GameConst.SKILLTYPE_ID.ATTACK)
                    {
                        // Friend attacks use the attributes of all the friend's hand cards as
                        // targets, rather than one card's attribute.
                        enemy.Damage(skill, checkSkillNum, friend.GetHandCardsAttribute(), 1);
                        if (checkSkillNum == 0)
                        {
                            tempValue = enemy.lastDamage;
                        }
                    }
                    else if (type == GameConst.SKILLTYPE_ID.ATK_BUF || type == GameConst.SKILLTYPE_ID.DEF_BUF)
                    {
                        bDrawWindow = true;
                        bTextSubjectIsPlayer = true;
                        bNewSkill = player.SetBufDeBufChangeValueStatus(skill, checkSkillNum);
                    }
                    else if (type == GameConst.SKILLTYPE_ID.ATK_DEBUF || type == GameConst.SKILLTYPE_ID.DEF_DEBUF)
                    {
                        if (!enemy.CheckDie(skill, enemy.nowTargetEnemyNum))
                        {
                            bDrawWindow = true;
                            bNewSkill = enemy.SetBufDeBufChangeValueStatus(skill, 0, 0);
                        }
                    }
                    else if (type == GameConst.SKILLTYPE_ID.ADD_ABNORMALSTATUS)
                    {
                        if (!enemy.CheckDie(skill, enemy.nowTargetEnemyNum))
                        {
                            bNewSkill = enemy.SetAbnormalStatus(skill);
                            bDrawWindow = bNewSkill;
                            enemy.UpdateStatusIcon(false, -1, -1, -1);
                        }
                    }
                    else if (type == GameConst.SKILLTYPE_ID.HEAL)
                    {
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
                    else if (type == GameConst.SKILLTYPE_ID.COINDROP)
                    {
                        bDrawWindow = true;
                        Param.ItemData item = new Param.ItemData();
                        item.id = 1;
                        item.kind = 2;
                        int drop = (int)(tempValue * (skill.value * 0.01f));
                        if (drop <= 0)
                        {
                            drop = 1;
                        }
                        item.count = drop;
                        bDrawWindow = true;
                        Share.get().param.questGameData[QuestManager.waveNum - 1].item.Add(item);
                    }

                    if (bDrawWindow)
                    {
                        DrawTextWindow(bNewSkill, type, subjectType, bTextSubjectIsPlayer);
                    }

                }

                eventTimer += Time.deltaTime;
            }
            else
            {
                eventTimer += Time.deltaTime;
            }

            // enemy.Death is called on every frame of this phase, not only when a skill resolves.
            enemy.Death();
        }

        //===----------------状態確認--------------------====
        else if (QuestManager.checkScene(GameConst.SCENE.STATECHECK))
        {
            // After the enemy phase, the first frame refreshes the player's defense icons and the
            // enemies' attack, poison and paralysis icons. Only the enemy poison update decides
            // whether to wait. After 1.5 s, once HP animations end, the next wave starts if every
            // enemy is dead; otherwise a new turn is drawn and restart mode is cleared.
            if (QuestManager.checkPreScene(GameConst.SCENE.ENEMYATTACK))
            {
                if (eventTimer > 1.5f)
                {
                    if (gameObject.GetComponent<QuestEnemy>().IsEndCalcHp() && gameObject.GetComponent<QuestPlayer>().IsEndCalcHp())
                    {
                        if (gameObject.GetComponent<QuestEnemy>().AllDeath())//全員が倒されてたら
                        {
                            QuestManager.setScene(GameConst.SCENE.WAVE, GameConst.SUBSCENE.WAVE_INIT);
                        }
                        else
                        {
                            QuestManager.setScene(GameConst.SCENE.CARDDRAW);
                            bReStart = false;
                            player.SetRestart(bReStart);
                            friend.SetRestart(bReStart);
                            enemy.SetRestart(bReStart);
                            fever.SetRestart(bReStart);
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

                    if (!bStatusAnim)
                    {
                        // 999 is past the 1.5 s threshold, so the next frame continues at once
                        // when no status animation started.
                        eventTimer = 999.0f;
                    }

                    eventTimer += Time.deltaTime;
                }
                else
                {
                    eventTimer += Time.deltaTime;
                }
            }
            else if (QuestManager.checkPreScene(GameConst.SCENE.GAMEOVER))
            {
                // After a continue: the first frame runs the enemy poison update and pins the
                // timer at 1.0, which is used as a marker. The step then waits for both HP
                // animations, removes dead enemies and routes to the next wave or draw.
                bGameOverWindow = false;
                if (eventTimer == 0.0f)
                {
                    bStatusAnim = enemy.UpdateStatusIcon(true, -1, GameConst.SKILLTYPE_ID.ADD_ABNORMALSTATUS, GameConst.SKILLSUBJECTTYPE_ID.DOKU);
                    eventTimer = 1.0f;
                }
                else if (eventTimer == 1.0f && gameObject.GetComponent<QuestEnemy>().IsEndCalcHp() && gameObject.GetComponent<QuestPlayer>().IsEndCalcHp())
                {
                    gameObject.GetComponent<QuestEnemy>().Death();

                    if (gameObject.GetComponent<QuestEnemy>().AllDeath())//全員が倒されてたら
                    {
                        QuestManager.setScene(GameConst.SCENE.WAVE, GameConst.SUBSCENE.WAVE_INIT);
                    }
                    else
                    {
                        QuestManager.setScene(GameConst.SCENE.CARDDRAW);
                    }
                    bReStart = false;
                    player.SetRestart(bReStart);
                    friend.SetRestart(bReStart);
                    enemy.SetRestart(bReStart);
                    fever.SetRestart(bReStart);
                }

                enemy.Death();
            }
            else if (QuestManager.checkPreSubScene(GameConst.SUBSCENE.PLAYERACTION_WAIT))
            {
                // After the player's attack, attack-buff, poison, paralysis and seal icons are
                // refreshed on the player; only the poison update decides whether to wait. After
                // PLAYER_ATTACK_ENDT_TIME the step goes to the next wave, to the enemy attack if
                // the friend has no card, or to the friend's action.
                if (eventTimer > GameConst.PLAYER_ATTACK_ENDT_TIME)
                {
                    if (gameObject.GetComponent<QuestEnemy>().IsEndCalcHp() && gameObject.GetComponent<QuestPlayer>().IsEndCalcHp())
                    {
                        if (gameObject.GetComponent<QuestEnemy>().AllDeath())//全員が倒されてたら
                        {
                            QuestManager.setScene(GameConst.SCENE.WAVE, GameConst.SUBSCENE.WAVE_INIT);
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
            else if(QuestManager.checkPreSubScene(GameConst.SUBSCENE.FRIENDATTACK_ATTACK))
            {
                // After the friend's attack there is no timed wait: as soon as both HP animations
                // end, the defense icons are refreshed on the player (wave cleared) or on the
                // enemies (before they attack).
                if (gameObject.GetComponent<QuestEnemy>().IsEndCalcHp() && gameObject.GetComponent<QuestPlayer>().IsEndCalcHp())
                {
                    if (gameObject.GetComponent<QuestEnemy>().AllDeath())//全員が倒されてたら
                    {
                        player.UpdateStatusIcon(true, GameConst.SKILLTYPE_ID.DEF_BUF, GameConst.SKILLSUBJECTTYPE_ID.DEF_BUF);
                        player.UpdateStatusIcon(true, GameConst.SKILLTYPE_ID.DEF_DEBUF, GameConst.SKILLSUBJECTTYPE_ID.DEF_DEBUF);
                        QuestManager.setScene(GameConst.SCENE.WAVE, GameConst.SUBSCENE.WAVE_INIT);
                    }
                    else
                    {
                        enemy.UpdateStatusIcon(true, GameConst.SKILLTYPE_ID.DEF_BUF, GameConst.SKILLSUBJECTTYPE_ID.DEF_BUF, -1);
                        enemy.UpdateStatusIcon(true, GameConst.SKILLTYPE_ID.DEF_DEBUF, GameConst.SKILLSUBJECTTYPE_ID.DEF_DEBUF, -1);
                        QuestManager.setScene(GameConst.SCENE.ENEMYATTACK);
                    }
                }
            }

            // Checked on every STATECHECK frame after the branch above, so zero HP sends the game
            // to GAMEOVER whatever scene that branch chose.
            if (gameObject.GetComponent<QuestPlayer>().IsHpZero())
            {
                QuestManager.setScene(GameConst.SCENE.GAMEOVER);
            }
        }

        //===--------------------------------　　--------------------------------====
        else if (QuestManager.checkScene(GameConst.SCENE.OUGI))
        {
            //オウギ発動
            if (QuestManager.checkScene(GameConst.SCENE.OUGI, GameConst.SUBSCENE.OUGI_START_CUTIN))
            {
                // The first frame validates and draws the ougi cut-in, resets its meter, hides the
                // slots and reads the skill count. Once OUGI_CUTIN_TIME passes, the attack effect
                // starts once and OUGI_EFFECT begins.
                if (eventTimer > GameConst.OUGI_CUTIN_TIME)
                {
                    if(!useOugiEff)
					{
                        if (QuestTouchController.useOugiPlayer)
						{
                            player.AttackOugiEffect(QuestTouchController.ougiNum - 1);
                        }
						else
						{
                            friend.AttackOugiEffect(QuestTouchController.ougiNum - 1);
                        }
                        useOugiEff = true;
                        sqcExcute = true;
                        eventTimer = 0.0f;
                        QuestManager.setScene(GameConst.SCENE.OUGI, GameConst.SUBSCENE.OUGI_EFFECT);
                    }
                }
                else if (eventTimer == 0.0f)
                {
                    // ougiNum counts from 1, so the skill list index is ougiNum - 1.
                    int useOugiNum = QuestTouchController.ougiNum - 1;

                    WindowFlagInit();

                    useOugiEff = false;
                    checkSkillNum = 0;

                    // プレイヤーが使った
                    if (QuestTouchController.useOugiPlayer && player.myChara.ougi.CheckUseOugi(QuestTouchController.ougiNum - 1))
                    {
                        player.SetCardCollider(true);
                        player.myChara.ougi.CloseWindow();
                        player.myChara.OugiDraw(effectCameraGobj, QuestTouchController.ougiNum);

                        // Seが流れてる時間
                        float delayTime = Share.get().sound.getTotalTime((int)GameConst.SOUND.AUDIOSOURCE.SE);
                        // ディレイかける
                        sound.DelayBgmVolume(delayTime);

                        player.myChara.ougi.MaterReset(QuestTouchController.ougiNum - 1);
                        
                        player.SlotDraw(false, 0.2f);
                        player.SkillValueDraw(0.2f);
                        useSkillLength = player.myChara.GetSkillCnt(useOugiNum);
                    }
                    // フレンドが使った
                    else if (!QuestTouchController.useOugiPlayer && friend.ougi.CheckUseOugi(QuestTouchController.ougiNum - 1))
                    {
                        Param.UserDetailData friendDate = Share.get().param.userDetailData;

                        player.SetCardCollider(true);
                        friend.ougi.CloseWindow();
                        // フレンドがオウギ発動
                        friend.OugiDraw(effectCameraGobj, QuestTouchController.ougiNum);

                        friend.ougi.MaterReset(QuestTouchController.ougiNum - 1);
                        
                        player.SlotDraw(false, 0.2f);
                        player.SkillValueDraw(0.2f);
                        // The friend's skill count comes from the first deck entry's character
                        // skill list in userDetailData.
                        useSkillLength = friendDate.user.deckData[0].mychar.skill[useOugiNum].skill.Count;
                    }
                    else
                    {
                        Debug.LogWarning("<color=red>OUGI ERROR : USE NUM = " + QuestTouchController.ougiNum + "[player:" + QuestTouchController.useOugiPlayer + "]</color>");
                    }

                    if (GameObject.Find("Controler").GetComponent<TutorialQuest>())
                    {
                        GameObject.Find("Controler").GetComponent<TutorialQuest>().Close();
                    }

                    // オウギ使用回数
                    Share.get().missionController.missionUseOugi();                    

                    eventTimer += Time.deltaTime;
                }
                else
                {
                    eventTimer += Time.deltaTime;
                }
            }
            else if (QuestManager.checkScene(GameConst.SCENE.OUGI, GameConst.SUBSCENE.OUGI_EFFECT))
            {
                // Waits OUGI_EFFECT_END_TIME for the effect, then zeroes the timer for the skill
                // loop.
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
                // Same skill loop as DAMAGETOENEMY, timed by OUGI_SKILL_END_TIME. When
                // checkSkillNum reaches useSkillLength the ougi ends, and return skips the rest of
                // this Update.
                if (eventTimer > GameConst.OUGI_SKILL_END_TIME)
                {
                    checkSkillNum++;
                    eventTimer = 0.0f;

                    if (checkSkillNum == useSkillLength)
                    {
                        useOugi = true;
                        sqcExcute = false;
                        QuestManager.setScene(GameConst.SCENE.OUGI, GameConst.SUBSCENE.OUGI_END);
                        return;
                    }
                }
                else if (eventTimer == 0.0f)
                {

                    int useOugiNum = QuestTouchController.ougiNum - 1;

                    Param.Skill skill = new Param.Skill();
                    bTextSubjectIsPlayer = false;

                    WindowFlagInit();
                    if (QuestTouchController.useOugiPlayer)
                    {
                        skill = player.myChara.GetSkill(useOugiNum, checkSkillNum);
                        if (useSkillLength == -1)
                        {
                            useSkillLength = player.myChara.GetSkillCnt(useOugiNum);
                        }
                    }
                    else//friendスキル
                    {
                        Param.UserDetailData friendDate = Share.get().param.userDetailData;
                        // The friend's ougi skill is read from the first deck entry's character
                        // skill list at the same index.
                        skill = friendDate.user.deckData[0].mychar.skill[useOugiNum].skill[checkSkillNum];
                        if (useSkillLength == -1)
                        {
                            useSkillLength = friend.GetSkillCount();
                        }
                    }
                    debugRightStr += "\n========== [use OUGI use" + useOugiNum + "] ==========\n";

                    if (skill.skill_type == GameConst.SKILLTYPE_ID.ATTACK)
                    {
                        bool buffSkip = false;
                        if (GameObject.Find("Controler").GetComponent<TutorialQuest>())
                        {
                        }

                        if (buffSkip == false)
                        {
                            // The attack attribute comes from player.myChara.GetSkillAttribute for
                            // both the player's and the friend's ougi.
                            int[] targetAttribute = new int[] { player.myChara.GetSkillAttribute(useOugiNum) };
                            enemy.Damage(skill, checkSkillNum, targetAttribute, targetAttribute.Length);
                        }
                    }
                    else if (skill.skill_type == GameConst.SKILLTYPE_ID.ATK_BUF || skill.skill_type == GameConst.SKILLTYPE_ID.DEF_BUF)
                    {
                        bDrawWindow = true;
                        bTextSubjectIsPlayer = true;
                        bNewSkill = player.SetBufDeBufChangeValueStatus(skill, checkSkillNum);
                    }
                    else if (skill.skill_type == GameConst.SKILLTYPE_ID.ATK_DEBUF || skill.skill_type == GameConst.SKILLTYPE_ID.DEF_DEBUF)
                    {
                        if (!enemy.CheckDie(skill, enemy.nowTargetEnemyNum))
                        {
                            bDrawWindow = true;
                            bNewSkill = enemy.SetBufDeBufChangeValueStatus(skill, checkSkillNum, 0);
                        }
                    }
                    else if (skill.skill_type == GameConst.SKILLTYPE_ID.ADD_ABNORMALSTATUS)
                    {
                        if (!enemy.CheckDie(skill, enemy.nowTargetEnemyNum))
                        {
                            bNewSkill = enemy.SetAbnormalStatus(skill);
                            bDrawWindow = bNewSkill;
                            enemy.UpdateStatusIcon(false, -1, -1, -1);
                        }
                    }
                    else if (skill.skill_type == GameConst.SKILLTYPE_ID.REMOVE_ABNORMALSTATUS)
                    {
                        bTextSubjectIsPlayer = true;
                        bDrawWindow = true;
                        bNewSkill = player.RecoveryAbnormalStatus(-1);
                        debugRightStr += "\n--- REMOVE_ABNORMALSTATUS\n";
                    }
                    else if (skill.skill_type == GameConst.SKILLTYPE_ID.HEAL)
                    {
                        player.Heal(skill, false);
                    }
                    else if (skill.skill_type == GameConst.SKILLTYPE_ID.ADDTURN)
                    {
                        if (!enemy.CheckDie(skill, enemy.nowTargetEnemyNum))
                        {
                            bDrawWindow = true;
                            enemy.AddTurn(skill);
                            debugRightStr += "\n--- ADDTURN\n";
                        }
                    }
                    else if (skill.skill_type == GameConst.SKILLTYPE_ID.COINDROP)
                    {
                        bTextSubjectIsPlayer = true;
                        Param.ItemData item = new Param.ItemData();
                        item.id = 1;
                        item.kind = 2;
                        // No attack in this phase updates tempValue, so coins are based on the
                        // value left by an earlier attack, with a minimum drop of 1.
                        int drop = (int)(tempValue * (skill.value * 0.01f));
                        if (drop <= 0)
                        {
                            drop = 1;
                        }
                        item.count = drop;
                        bDrawWindow = true;
                        Share.get().param.questGameData[QuestManager.waveNum - 1].item.Add(item);
                    }

                    if (bDrawWindow)
                    {
                        DrawTextWindow(bNewSkill, skill.skill_type, skill.skill_subjectType, bTextSubjectIsPlayer);
                    }

                    eventTimer += Time.deltaTime;
                }
                else
                {
                    eventTimer += Time.deltaTime;
                }
            }
            else if (QuestManager.checkScene(GameConst.SCENE.OUGI, GameConst.SUBSCENE.OUGI_END))
            {
                // Order: while addTime is 0, the step waits for the enemy HP animation, removes
                // dead enemies and sets addTime to the full or half item-drop time depending on
                // whether this wave dropped items. Once eventTimer passes addTime, sqcExcute is
                // set. After OUGI_END_TIME it routes on. The eventTimer > addTime test comes
                // first, so the death step runs only while addTime is exactly 0.
                if (sqcExcute)
                {
                    if (eventTimer > GameConst.OUGI_END_TIME)
                    {
                        // A tutorial text after the ougi takes priority: the scene goes to WAIT
                        // and this Update ends.
                        if (GameObject.Find("Controler").GetComponent<TutorialQuest>() && GameObject.Find("Controler").GetComponent<TutorialQuest>().SukettoMyCharText())
                        {
                            QuestManager.setScene(GameConst.SCENE.WAIT);
                            return;
                        }

                        if (enemy.AllDeath())//全員が倒されてたら
                        {
                            QuestManager.setScene(GameConst.SCENE.WAVE, GameConst.SUBSCENE.WAVE_INIT);
                        }
                        else
                        {
                            QuestManager.setScene(GameConst.SCENE.INPUTWAIT, GameConst.SUBSCENE.INPUTWAIT_WAIT);
                            // Outside the tutorial, the saved selection is cleared and both ougi
                            // meters are written to the save, so a resume keeps the spent meter.
                            if (Share.get().save.tutorialFlag[(int)GameConst.TUTORIAL.PROGRESS.CLEAR_FIRST_QUEST] == 1)
                            {
                                Share.get().save.inputSelect = -1;
                                // オウギゲージをセーブ
                                Share.get().save.ougiMater = player.myChara.ougi.ougiSp;
                                Share.get().save.friend_ougiMater = friend.ougi.ougiSp;
                                Share.get().file.Save();
                            }
                        }

						// The slots and skill values are shown again over 1 s, and the ougi
						// counters are reset for the next use.
						player.SlotDraw(true, 1f);
                        player.SkillValueDraw(1f);
                        checkSkillNum = 0;
                        sqcExcute = false;
                        useOugi = false;
                        eventTimer = 0.0f;
                    }
                    else
                    {
                        eventTimer += Time.deltaTime;
                    }
                }
                else if (eventTimer > addTime)
                {
                    sqcExcute = true;
                }
                else if (addTime == 0.0f)
                {
                    if (gameObject.GetComponent<QuestEnemy>().IsEndCalcHp())
                    {
                        fullScreenMask.SetActive(false);
                        gameObject.GetComponent<QuestEnemy>().Death();

						if(gameObject.GetComponent<QuestEnemy>().ThisWaveItemDrop())
						{
							addTime = GameConst.ITEM_DROP_TIME;
						}
						else
						{
						addTime = GameConst.ITEM_DROP_TIME / 2f;
						}
                        eventTimer = 0.0f;
                    }
                }
                else
                {
                    eventTimer += Time.deltaTime;
                }
            }
        }

        //===------------------------フィーバー--------------------------====
        else if (QuestManager.checkScene(GameConst.SCENE.FEVER))
        {
            if (QuestManager.checkScene(GameConst.SCENE.FEVER, GameConst.SUBSCENE.FEVER_START))
            {
                // Waits 3.8 s for the fever start effect before the intro.
                if (eventTimer > 3.8f)
                {
                    QuestManager.setScene(GameConst.SCENE.FEVER, GameConst.SUBSCENE.FEVER_INTRO);
                }
                else if (eventTimer == 0.0f)
                {
                    eventTimer += Time.deltaTime;
                }
                else
                {
                    eventTimer += Time.deltaTime;
                }
            }
            else if (QuestManager.checkScene(GameConst.SCENE.FEVER, GameConst.SUBSCENE.FEVER_INTRO))//フィーバー開始
            {
                // The branches test thresholds from high to low, so each one repeats on every
                // frame inside its window: after 0.3 s the slots hide, after 1.0 s the background
                // and enemies switch to fever, after 1.5 s the fever background shows and the
                // target is set. At 2.5 s the main phase begins.
                if (eventTimer > 2.5f)
                {
                    QuestTouchController.Btap(false);
                    if (GameObject.Find("Controler").GetComponent<TutorialQuest>())
                    {
                        GameObject.Find("Controler").GetComponent<TutorialQuest>().TutorialProgrres(QuestManager.waveNum);
                    }

                    fever.IchigekiButton(true);
                    QuestManager.setScene(GameConst.SCENE.FEVER, GameConst.SUBSCENE.FEVER_MAIN);
                }
                else if (eventTimer > 1.5f)
                {
                    //メインBG
                    fever.SetBgEffect(true);

                    koukakuScreen.GobjSetActive(false);

                    //攻撃タゲット解除
                    enemy.SetTarget(QuestManager.atkTargetNum);

                    eventTimer += Time.deltaTime;
                }
                else if (eventTimer > 1.0f)
                {
                    bg.SetTrigger("FEVERSTART");
                    enemy.FeverMode(true);
                    koukakuSideEffect.GobjSetActive(false);
                    eventTimer += Time.deltaTime;
                }
                else if (eventTimer > 0.3f)
                {
                    player.SlotDraw(false);
                    friend.FeverMode(true);
                    eventTimer += Time.deltaTime;
                }
                else if (eventTimer == 0.0f)
                {
                    fever.ModeStart();
                    console.FeverMode(true);
                    fever.ScreenFocus();
                    fever.console.SetTrigger("FEVERSTART");
                    sound.PlaySe(QuestData.PRE.SOUND.SE.ID.FEVER_CONSOLE);
                    eventTimer += Time.deltaTime;
                    // The target from before the fever is saved so FEVER_RESULT can restore it.
                    atkTargetNumTmp = QuestManager.atkTargetNum;
                    debugRightStr += "\n================ FEVERSTART ===================\n";
                }
                else
                {
                    eventTimer += Time.deltaTime;
                }
            }
            else if (QuestManager.checkScene(GameConst.SCENE.FEVER, GameConst.SUBSCENE.FEVER_MAIN))//フィーバーメイン
            {
                // After its first frame this phase does not advance the timer, so it is driven
                // only by taps, the one-hit flag or auto play.
                if (eventTimer == 0.0f)
                {
                    fever.DrawKeizokuInfo(true);
                    //クリティカル非表示
                    koukakuScreen.SetTrigger("END");

                    eventTimer += Time.deltaTime;
                }
                else if (QuestFever.bTapIchigeki)
                {
                    // Each one-hit strike deals (int)(QuestMyChara.atk * 0.1). With atk 1234 that
                    // is 123 per strike, so 5 strikes deal 615.
                    int attackNum = fever.IchigekiCnt();
                    for (int i = 0; i < attackNum; i++)
                    {
                        enemy.feverDamage((int)(QuestMyChara.atk * 0.1f));
                    }
                    debugRightStr += "\n Ichigeki damage=[" + attackNum + " * " + QuestMyChara.atk * 0.1f + "]=" + attackNum * (QuestMyChara.atk * 0.1f) + "\n";
                    //一撃必殺
                    sound.PlaySe(QuestData.PRE.SOUND.SE.ID.FEVER_STONE);
                    fever.Ichigeki();
                    QuestTouchController.Btap(false);//タップ不可能に
                    fever.IchigekiButton(false);//一撃ボタン消す

                    QuestFever.bTapWait = true;
                    QuestManager.setScene(GameConst.SCENE.FEVER, GameConst.SUBSCENE.FEVER_EXPLOSION);

                }
                else if (QuestTouchController.bTap || QuestManager.b_autoPlay)
                {
                    // Each tap, or each frame under auto play, either ends the fever and moves to
                    // the last-attack charge or pays a coin and deals atk * 0.1 damage.
                    // Btap(false) afterwards makes each tap count once.
                    if (fever.FeverEnd())//終わり
                    {
                        QuestManager.setScene(GameConst.SCENE.FEVER, GameConst.SUBSCENE.FEVER_LASTATTACK_CHARGE);
                    }
                    else
                    {
                        sound.PlaySe(QuestData.PRE.SOUND.SE.ID.FEVER_COIN);
                        fever.FeverMain();
                        enemy.feverDamage((int)(QuestMyChara.atk * 0.1f));
                    }
                    QuestTouchController.Btap(false);//タップ不可能に
                }

            }
            else if (QuestManager.checkScene(GameConst.SCENE.FEVER, GameConst.SUBSCENE.FEVER_LASTATTACK_CHARGE))
            {
                // 2 s charge. A sound plays on the BGM1 source on the first frame, and the charge
                // effect is turned off when the charge ends.
                if (eventTimer > 2.0f)
                {
                    fever.Charge(false);
                    QuestManager.setScene(GameConst.SCENE.FEVER, GameConst.SUBSCENE.FEVER_LASTATTACK_MAIN);
                }
                else if (eventTimer == 0.0f)
                {
                    Share.get().sound.PlaySound((int)GameConst.SOUND.AUDIOSOURCE.BGM1, 107, 0f);
                    fever.Charge(true);
                    eventTimer += Time.deltaTime;
                }
                else
                {
                    eventTimer += Time.deltaTime;
                }
            }
            else if (QuestManager.checkScene(GameConst.SCENE.FEVER, GameConst.SUBSCENE.FEVER_LASTATTACK_MAIN))
            {
                // Single frame: plays a sound on BGM1, whitens the console for the last attack,
                // hides the one-hit button and waits for a tap.
                Share.get().sound.PlaySound((int)GameConst.SOUND.AUDIOSOURCE.BGM1, 108, 0f);
                //console白く
                fever.LastAttack(true);
                fever.IchigekiButton(false);//一撃ボタン消す
                QuestManager.setScene(GameConst.SCENE.FEVER, GameConst.SUBSCENE.FEVER_LASTATTACK_TAPWAIT);
            }
            else if (QuestManager.checkScene(GameConst.SCENE.FEVER, GameConst.SUBSCENE.FEVER_LASTATTACK_TAPWAIT))
            {
                // Proceeds when QuestFever.bTapWait has been cleared by a tap, after 0.6 s under
                // auto play, or after 30 s in any case; && binds tighter than ||, so the 30 s
                // limit does not depend on auto play.
                if (!QuestFever.bTapWait || (QuestManager.b_autoPlay && eventTimer > 0.6f || eventTimer > 30.0f))
                {
                    Share.get().sound.PlaySound((int)GameConst.SOUND.AUDIOSOURCE.BGM1, 109, 0f);
                    fever.LastAttack(false);

                    QuestFever.bTapWait = true;
                    QuestManager.setScene(GameConst.SCENE.FEVER, GameConst.SUBSCENE.FEVER_EXPLOSION);
                    eventTimer = 0.0f;
                }
                else
                {
                    eventTimer += Time.deltaTime;
                }
            }
            else if (QuestManager.checkScene(GameConst.SCENE.FEVER, GameConst.SUBSCENE.FEVER_EXPLOSION))
            {
                // Results and the explosion start on the first frame; the background plays its end
                // trigger on every frame after 1.0 s, and after 2.5 s the result sub-scene begins.
                if (eventTimer > 2.5f)
                {
                    sound.PlaySe(QuestData.PRE.SOUND.SE.ID.FEVER_END_SHUTTER);
                    QuestManager.setScene(GameConst.SCENE.FEVER, GameConst.SUBSCENE.FEVER_RESULT);
                }
                else if (eventTimer > 1.0f)
                {
                    bg.SetTrigger("FEVEREND");
                    eventTimer += Time.deltaTime;
                }
                else if (eventTimer == 0.0f)
                {
                    fever.console.SetTrigger("FEVERRESULT");
                    fever.DrawKeizokuInfo(false);
                    fever.End();
                    fever.Explosion();
                    eventTimer += Time.deltaTime;
                }
                else
                {
                    eventTimer += Time.deltaTime;
                }
            }
            else if (QuestManager.checkScene(GameConst.SCENE.FEVER, GameConst.SUBSCENE.FEVER_RESULT))
            {
                //お疲れボタン押す優先
                if (!QuestFever.bTapWait && eventTimer > 2.2f ||
                        (QuestManager.b_autoPlay && eventTimer > 2.2f || eventTimer > 30.0f))
                {

                    //お疲れ知らせ
                    sound.PlaySe(QuestData.PRE.SOUND.SE.ID.FEVER_FINISH);

                    // Reached after 2.2 s once the finish tap has cleared bTapWait or auto play is
                    // on, or after 30 s in any case. The fever display and enemy fever mode are
                    // turned off.
                    fever.console.SetTrigger("FEVEREND");
                    //敵通信モード切る
                    enemy.FeverMode(false);
                    fever.DrawResult(false);
                    QuestManager.setScene(GameConst.SCENE.FEVER, GameConst.SUBSCENE.FEVER_END);

                    // BGM
                    if (QuestManager.waveNum == QuestData.PRE.WAVEMAX)
                    {
                        // After the fever, the boss BGM resumes on the last wave and the quest BGM
                        // on earlier waves.
                        sound.PlayBgm(QuestData.PRE.SOUND.BGM.ID.BOSS_INTRO, QuestData.PRE.SOUND.BGM.ID.BOSS_LOOP, 0.0f);
                    }
                    else
                    {
                        sound.PlayBgm(QuestData.PRE.SOUND.BGM.ID.QUEST_INTRO, QuestData.PRE.SOUND.BGM.ID.QUEST_LOOP, 0.0f);
                    }

                }
                else if (eventTimer > 1.0f)
                {
                    // After 1 s the result panel and the saved target are restored once; enemy
                    // fever mode is switched off on every frame in this window.
                    if (!bDrawResultTempTime)
                    {
                        fever.DrawResult(true);
                        bDrawResultTempTime = true;
                        enemy.SetTarget(atkTargetNumTmp);
                        atkTargetNumTmp = -1;
                    }
                    //敵通信モード戻す
                    enemy.FeverMode(false);
                    eventTimer += Time.deltaTime;
                }
                else if (eventTimer == 0.0f)
                {
                    bDrawResultTempTime = false;
                    eventTimer += Time.deltaTime;
                }
                else
                {
                    eventTimer += Time.deltaTime;
                }

            }
            else if (QuestManager.checkScene(GameConst.SCENE.FEVER, GameConst.SUBSCENE.FEVER_END))
            {
                // The first frame restores the console, background, slots and friend. After 1 s
                // dead enemies are removed. If none died this turn the timer jumps to 3.0, so the
                // 3 s wait ends on the next frame; otherwise it restarts from 0 so the deaths can
                // play for 3 s.
                if (sqcExcute)
                {
                    if (eventTimer > 3.0f)
                    {
                        // A tutorial text after the fever takes priority: the scene goes to WAIT
                        // and this Update ends.
                        if (GameObject.Find("Controler").GetComponent<TutorialQuest>() && GameObject.Find("Controler").GetComponent<TutorialQuest>().FiverAfterText())
                        {
                            QuestManager.setScene(GameConst.SCENE.WAIT);
                            return;
                        }

                        if (gameObject.GetComponent<QuestEnemy>().AllDeath())//全員が倒されてたら
                        {
                            QuestManager.setScene(GameConst.SCENE.WAVE, GameConst.SUBSCENE.WAVE_INIT);
                        }
                        else
                        {
                            QuestManager.setScene(GameConst.SCENE.CARDDRAW);
                        }

                        bReStart = false;
                        player.SetRestart(bReStart);
                        friend.SetRestart(bReStart);
                        enemy.SetRestart(bReStart);
                        fever.SetRestart(bReStart);
                        sqcExcute = false;
                    }
                    else
                    {
                        eventTimer += Time.deltaTime;
                    }
                }
                else if (eventTimer > 1.0f)
                {
                    gameObject.GetComponent<QuestEnemy>().Death();
                    sqcExcute = true;
                    if (gameObject.GetComponent<QuestEnemy>().CheckThisTurnDie() == false)
                    {
                        //死んだ敵がいない時
                        eventTimer = 3.0f;
                    }
                    else
                    {
                        eventTimer = 0.0f;
                    }
                }
                else if (eventTimer == 0.0f)
                {
                    console.FeverMode(false);

                    // 暗転
                    fever.SetBgEffect(false);

                    fever.DrawResult(false);
                    player.SlotDraw(true);
                    friend.FeverMode(false);
                    eventTimer += Time.deltaTime;
                }
                else
                {
                    eventTimer += Time.deltaTime;
                }
            }
        }
        //終了--------------------------------------------    --------------
        else if (QuestManager.checkScene(GameConst.SCENE.RESULT))
        {            
            // END is set first, so this block runs only once. The fever nijidama and coins
            // gathered over the quest are added to the first wave's drop list as kind 1 and kind 2
            // items before the results are sent.
            QuestManager.setScene(GameConst.SCENE.END);
            if (Share.get().save.feverNijidama != 0)
            {
                Param.ItemData item = new Param.ItemData();
                item.id = 1;
                item.kind = 1;
                item.count = Share.get().save.feverNijidama;
                Share.get().param.questGameData[0].item.Add(item);
            }
            if (Share.get().save.getCoin != 0)
            {
                Param.ItemData item = new Param.ItemData();
                item.id = 1;
                item.kind = 2;
                item.count = Share.get().save.getCoin;
                Share.get().param.questGameData[0].item.Add(item);
            }

            // A run where the SPIN tutorial flag is still 0 goes through EndTutorial. Otherwise
            // missions are checked, and the challenge summary is sent with QuestConnectChallenge
            // as its callback.
            if (Share.get().save.tutorialFlag[(int)GameConst.TUTORIAL.PROGRESS.SPIN] == 0)
            {
                EndTutorial();
            }
            else
            {
                Share.get().missionController.missionUseOugi(player.getPlayerNowHp(),player.getPlayerMaxHp());
                Share.get().missionController.missionAllCheck_Quest();
                GameUtility.SendChallengeSummary(gameObject, "QuestConnectChallenge", "QuestConnectChallengeError", Share.get().param.userData.NowQuest);
            }
        }

        else if (QuestManager.checkScene(GameConst.SCENE.PAUSE))
        {
        }
        //continue ConfirmWindow
        else if (QuestManager.checkScene(GameConst.SCENE.GAMEOVER))
        {
            // ゲームオーバーウィンドウを一回だけ開ける
            if (bGameOverWindow == false)
            {
                // The continue popup opens on the first GAMEOVER frame only; the scene stays
                // GAMEOVER until the dialog changes it.
                bGameOverWindow = true;
                gameObject.GetComponent<QuestDialog>().ContinuePopOpen();
            }
        }
        else if (QuestManager.checkScene(GameConst.SCENE.CONTINUE))
        {
        }
        else if (QuestManager.checkScene(GameConst.SCENE.CLEAR))//ゲームクリア
        {
            // On the first frame, the slots and bonus are hidden, the boss BGM stops, and the
            // clear sound, label, dark mask and voice play. The BGM is ducked for the sound's
            // length, and after 4 s the result is sent.
            if (eventTimer > 4.0f)
            {
                QuestManager.setScene(GameConst.SCENE.RESULT);
            }
            else if (eventTimer == 0.0f)
            {
                player.SlotObjActive(false);
                player.DrawBonusActive(false);

                sound.StopBgm(QuestData.PRE.SOUND.BGM.ID.BOSS_LOOP);
                sound.PlaySe(QuestData.PRE.SOUND.SE.ID.CLEAR);

                questClearLabel.SetActive(true);
                blackScreen.SetActive(true);
                eventTimer += Time.deltaTime;

                player.myChara.ClearVoice();

                float delayTime = Share.get().sound.getTotalTime((int)GameConst.SOUND.AUDIOSOURCE.SE);
                sound.DelayBgmVolume(delayTime);

                debugRightStr += "\n===============================================================================\n";
                debugRightStr += "\n======================== STAGE CLEAR ====================================\n";
                debugRightStr += "\n===============================================================================\n\n\n";
            }
            else
            {
                eventTimer += Time.deltaTime;
            }
        }

		//===------------------------チュートリアル--------------------------====
        if (QuestManager.checkScene(GameConst.SCENE.INPUTWAIT, GameConst.SUBSCENE.INPUTWAIT_WAIT))
        {
            // The menu is enabled only while waiting for card input and no TutorialQuest is
            // present; in every other scene except WAIT it is disabled.
            if (!menuButton.enabled)
            {
                //チュートリアル中はメニューOff
                if (!GameObject.Find("Controler").GetComponent<TutorialQuest>())
                {
                    menuButton.enabled = true;
                }
            }
        }
        else if (!QuestManager.checkScene(GameConst.SCENE.WAIT))
        {
            if (menuButton.enabled)
            {
                menuButton.enabled = false;
            }
        }

    }

    /// <summary>
    /// Clears the three window flags; called before each skill resolves so DrawTextWindow only sees
    /// that skill's results.
    /// </summary>
    public void WindowFlagInit()
    {
        bNewSkill = false;
        bDrawWindow = false;
        bTextSubjectIsPlayer = false;
    }

    /// <summary>
    /// Shows arbitrary text in the skill window.
    /// </summary>
    public void DrawTextWindow(string _str)
    {
        skillLabel.text = _str;
        skillText.GobjSetActive(true);
        skillText.SetTrigger("DrawText");
    }
    /// <summary>
    /// Builds the skill message. COINDROP and ADDTURN have fixed texts ("snatched coins from the
    /// enemy", "hindered the opponent's action") shown even when _new is false; any other unchanged
    /// result shows "had no effect". Otherwise the subject word for self or enemy comes first,
    /// followed by the effect text.
    /// </summary>
    public void DrawTextWindow(bool _new, int _skillType, int _subjectType, bool _bPlayer = true, bool _bNoEffect = false)
    {
        if (_skillType == GameConst.SKILLTYPE_ID.COINDROP)
        {
            skillLabel.text = "敵";
            skillLabel.text += "からコインをぶんどった！";
        }
        else if (_skillType == GameConst.SKILLTYPE_ID.ADDTURN)
        {
            skillLabel.text = "相手の行動を妨害した！";
        }
        else if (_bNoEffect || _new == false)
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
            else if (_subjectType == GameConst.SKILLSUBJECTTYPE_ID.MAHI)
            {
                // For paralysis, poison or seal subjects the suffix is added only for
                // ADD_ABNORMALSTATUS; other skill types show just the subject word.
                if (_skillType == GameConst.SKILLTYPE_ID.ADD_ABNORMALSTATUS)
                {
                    skillLabel.text += "がマヒにかかった！";
                }
            }
            else if (_subjectType == GameConst.SKILLSUBJECTTYPE_ID.DOKU)
            {
                if (_skillType == GameConst.SKILLTYPE_ID.ADD_ABNORMALSTATUS)
                {
                    skillLabel.text += "が毒にかかった！";
                }
            }
            else if (_subjectType == GameConst.SKILLSUBJECTTYPE_ID.FUUIN)
            {
                if (_skillType == GameConst.SKILLTYPE_ID.ADD_ABNORMALSTATUS)
                {
                    skillLabel.text += "が封印にかかった！";
                }
            }
            else
            {
                // An unmatched subject type returns before the window is shown, leaving the label
                // holding only the subject word.
                return;
            }
        }
        skillText.GobjSetActive(true);
        skillText.SetTrigger("DRAWTEXT");
    }

    /// <summary>
    /// Random.Range with integer bounds excludes the upper bound, so this returns 0 or 1.
    /// </summary>
    private int getCardChoice()
    {
        int ret = 0;

        ret = Random.Range(0, 2);
        return ret;
    }

    /// <summary>
    /// Callback for the challenge summary. challengeRewardFlag is set when any entry parses to 0,
    /// then the quest result is sent for weekly, event or normal quests with QuestConnectResult as
    /// the callback. Other quest types send nothing, so the chain stops here.
    /// </summary>
    void QuestConnectChallenge()
    {
        JSONObject challenge = NetUtility.jsonData.GetField("challenge");
        int size = challenge.list.Count;

        Share.get().param.challengeRewardFlag = false;
        // 未クリアがあるかどうか
        for (int i = 0; i < size; i++)
        {
            // int.Parse throws if an entry's text is not an integer.
            if (int.Parse(challenge.list[i].ToString()) == 0)
            {
                Share.get().param.challengeRewardFlag = true;
                break;
            }
        }

        switch (Share.get().param.userData.questType)
        {
            case (int)GameConst.QUESTTYPE.WEEKLY_QUEST:
                GameUtility.SendWeekResult(gameObject, "QuestConnectResult", "QuestConnectResultError", Share.get().param.userData.eventId);
                break;
            case (int)GameConst.QUESTTYPE.EVENT_QUEST:
                GameUtility.SendEventResult(gameObject, "QuestConnectResult", "QuestConnectResultError", Share.get().param.userData.eventId);
                break;
            case (int)GameConst.QUESTTYPE.NORMAL_QUEST:
                GameUtility.SendQuestResult(gameObject, "QuestConnectResult", "QuestConnectResultError", (int)GameConst.QUESTTYPE.NORMAL_QUEST);
                break;
        }
    }

    /// <summary>
    /// Callback for the quest result: clears the saved quest so it cannot be resumed, frees the
    /// skill-effect and BGM bundles, sends an analytics event for the quest type, then checks for a
    /// raid.
    /// </summary>
    void QuestConnectResult()
    {
        Share.get().save.ClearQuest();

        Share.get().file.Save();

        //スキル演出破棄
        int bundleNum = Share.get().resource.GetAssetBundleNum("other/skillEff");
        Share.get().asset[bundleNum].bundle.Unload(true);
        Share.get().asset[bundleNum].bundle = null;
        Share.get().asset[bundleNum].obj.Clear();
        
        // BGM
        Share.get().sound.bundleBgm.Unload(true);
        Share.get().sound.bundleBgm = null;

        switch (Share.get().param.userData.questType)
        {
            case (int)GameConst.QUESTTYPE.WEEKLY_QUEST:
                Apsalar.SendEvent("weekly_quest_clearcount");
                break;
            case (int)GameConst.QUESTTYPE.EVENT_QUEST:
                Apsalar.SendEvent("limited_quest_clearcount");
                break;
            case (int)GameConst.QUESTTYPE.NORMAL_QUEST:
                Apsalar.SendEvent("normal_quest_clearcount");
                break;
        }

        RaidFirstStartConnect();
    }

    /// <summary>
    /// Keeps the response for the result scene and reads raidboss_id and raid_type from every
    /// element, so later elements replace earlier values. With no raid boss it goes straight to
    /// QuestResult; otherwise it starts the raid with RaidStartConnect as both the success and
    /// error callback.
    /// </summary>
    public void RaidFirstStartConnect()
    {
        Share.get().param.resultJoson = NetUtility.jsonData;
        int raidBossId = 0, raid_type = 0;
        for (int i = 0; i < NetUtility.jsonData.list.Count; i++)
        {
            NetUtility.jsonData.list[i].GetField(ref raidBossId, "raidboss_id");
            NetUtility.jsonData.list[i].GetField(ref raid_type, "raid_type");
            Share.get().param.userData.isEventRaid = (raid_type != 0);
        }

        if (raidBossId == 0)
        {
            Share.get().sceneManager.SetScene("QuestResult");
            return;
        }

        GameUtility.SendRaidFirstAttack(gameObject, "RaidStartConnect", "RaidStartConnect", raidBossId);
    }

    /// <summary>
    /// In the first battle tutorial, tutorial progress is reported and the SPIN and BATTLE flags
    /// are saved. The raid boss is then connected, and a single raid entry is built from
    /// raidBossData and the board code in the first response element. Resume data is saved and the
    /// scene moves to QuestResult.
    /// </summary>
    void RaidStartConnect()
    {
        if (Share.get().save.tutorialFlag[(int)GameConst.TUTORIAL.PROGRESS.BATTLE] == 0)
        {
            Apsalar.SendEvent("tutorial_6_raidquest_complete");
            GameUtility.SendTutorialProgress(gameObject, "RaidCheck", "ConnectError", (int)GameConst.TUTORIAL.PROGRESS.CLEAR_FIRST_QUEST);
            Share.get().save.tutorialFlag[(int)GameConst.TUTORIAL.PROGRESS.SPIN] = 1;
            Share.get().save.tutorialFlag[(int)GameConst.TUTORIAL.PROGRESS.BATTLE] = 1;
            Share.get().file.Save();
        }
        else
        {
            Apsalar.SendEvent("raid_encount");
        }

        Connect.ConnectRaidBoss(true);

        NetUtility.jsonData[0].GetField(ref Share.get().param.userData.selectRaidCode, "board_code");

        Param.RaidData raidData = new Param.RaidData();
        Share.get().param.raidDataList.Clear();
        raidData.enemyId = Share.get().param.raidBossData.id;
        raidData.maxHp = Share.get().param.raidBossData.maxHp;
        raidData.nowHp = Share.get().param.raidBossData.nowHp;
        raidData.boardCode = Share.get().param.userData.selectRaidCode;
        Share.get().param.userData.raidFirstDiscovery = true;
        Share.get().param.raidDataList.Add(raidData);
        Share.get().param.userData.selectRaidId = 0;

        Share.get().save.SetRaidCode(Share.get().param.userData.selectRaidCode);
        Share.get().save.eventType = Share.get().param.userData.questType;
        Share.get().save.eventId = Share.get().param.userData.eventId;
        Share.get().save.nowLevel = Share.get().param.userData.NowLevel;
        Share.get().save.nowMap = Share.get().param.userData.NowMap;

        Share.get().save.questId = Share.get().param.userData.NowQuest;
        Share.get().save.useRaidEnergy = Share.get().param.raidBossData.useEnergy;
        Share.get().save.totalTurn = Share.get().missionController.ClearedTurn;

        Share.get().save.enemyLevel[0] = Share.get().param.raidBossData.lv;

        Share.get().file.Save();

        Share.get().sceneManager.SetScene("QuestResult");
    }

    void QuestConnectResultError()
    {
    }

    /// <summary>
    /// If the item-box tutorial is not finished, a connection screen opens and EndTutorial3
    /// follows. Otherwise missions, quest rank and new cards are checked, then either a mission
    /// update (EndTutorial2) or the tutorial result is sent.
    /// </summary>
    void EndTutorial()
    {
        if (Share.get().save.tutorialFlag[(int)GameConst.TUTORIAL.PROGRESS.ITEMBOX] == 0)
        {
            Share.get().sceneManager.ConnectScreen(null);
            // 初めてガチャ箱開ける
            GameUtility.SendTutorialResult(gameObject, "EndTutorial3",
                "ConnectError", (int)GameConst.TUTORIAL.STEP.ITEM_BOX, true);
        }
        else
        {
            // オウギ使用回数
            Share.get().missionController.missionUseOugi(player.getPlayerNowHp(), player.getPlayerMaxHp());
            Share.get().missionController.missionAllCheck_Quest();

            // 星
            Share.get().missionController.missionCheckaRank((int)GameConst.MISSION_CATEGORY.TYPE.QUEST_RANK_NUM2);

            // カード入手
            int preNum = Share.get().param.picBookNumPre;
            // New cards are the picture-book count difference: 10 before and 13 now reports 3.
            int num = Share.get().param.picBookNum;
            if (preNum != num)
            {
                Share.get().missionController.missionCheckCardCollect(num - preNum); 
            }

            //ミッション達成したらミッションだけ通信を送る
            if (Share.get().missionController.SendFlag)
            {
                Share.get().missionController.SendFlag = false;
                GameUtility.SendMissionUpdate(gameObject, "EndTutorial2",
                    "ConnectError", (int)GameConst.CLEAR_CONDITION.ID.ITEM_BOX_ONE);
            }
			else 
			{
                GameUtility.SendTutorialResult(gameObject, "EndTutorial4",
                    "ConnectError", (int)GameConst.TUTORIAL.STEP.QUEST, false);
            }
        }
    }

    /// <summary>
    /// After the mission update, resets the mission state, marks challenge rewards as available and
    /// sends the tutorial result with QuestConnectResult as the next step.
    /// </summary>
    void EndTutorial2()
    {
        GameUtility.clearMissionPreReset();
        Share.get().param.challengeRewardFlag = true;
        GameUtility.SendTutorialResult(gameObject, "QuestConnectResult", "ConnectError", (int)GameConst.TUTORIAL.STEP.QUEST, false);
    }

    /// <summary>
    /// Marks the item-box tutorial done and saves it, sends an analytics event, closes the
    /// connection screen and advances the tutorial for the current wave.
    /// </summary>
    void EndTutorial3()
    {
        Share.get().save.tutorialFlag[(int)GameConst.TUTORIAL.PROGRESS.ITEMBOX] = 1;
        Share.get().file.Save();
        Apsalar.SendEvent("tutorial_4_quest_complete");
        Share.get().sceneManager.ConnectScreenFinish();
        GameObject.Find("Controler").GetComponent<TutorialQuest>().TutorialProgrres(QuestManager.waveNum);
    }

    #region CallBack
    /// <summary>
    /// Error callback for requests. If a delegate and method are given, the error is forwarded by
    /// SendMessage. A status of "OK" with network code 7000 or 7001 opens the continue popup. Any
    /// other case sets the retry flag, reconnects and shows the connection screen.
    /// </summary>
    public void ConnectError(MonoBehaviour delegateObj, string method)
    {
        // delegateを設定している場合
        if (delegateObj != null && method != string.Empty)
        {
            delegateObj.SendMessage(method);
            return;
        }

        string statusCallbackName = Share.get().network.GetStatusString();
        if (statusCallbackName != null)
        {
            if (s_ProcTable == null)
            {
                s_ProcTable = new Dictionary<string, int> {
                { "OK",  0},
            };
            }

            int id;
            if (s_ProcTable.TryGetValue(statusCallbackName, out id))
            {
                switch (id)
                {
                    case 0:
						//コンテニューウィンドウ
						if(NetUtility.code == 7000  || NetUtility.code == 7001)
						{
							gameObject.GetComponent<QuestDialog>().ContinuePopOpen();
							return;
						}
                        break;
                }
            }
        }

        // エラー処理
        Share.get().retryFlg = true;
        GameUtility.Reconnect();
        Share.get().sceneManager.ConnectScreen(null);
    }
    #endregion

    #region Init

    /// <summary>
    /// Order matters: sound, player, friend and enemy are created before the UI objects, and each
    /// component receives bReStart before its own Init. The quest background follows the quest
    /// type, and the scene shutter is closed last.
    /// </summary>
    void GameInit()
    {
        print("GameInit");

        Share.get();

        //---text
        skillLabel = GameObject.Find(GameConst.OBJPATH.SKILLTEXT).transform.Find("Label").GetComponent<UILabel>();

        skillText = new QuestAnimObject();
        skillText.Init(GameConst.OBJPATH.SKILLTEXT);
        skillText.GobjSetActive(false);
        SoundInit();
        PlayerInit();
        FriendInit();
        EnemyInit();

        // objs
        waveLabel = GameObject.Find(GameConst.OBJPATH.STAGEINFO + "/stage_number").GetComponent<UILabel>();
        waveObj = GameObject.Find(GameConst.OBJPATH.STAGEINFO);
        waveObj.SetActive(false);

        // waveNum starts at 0 so the first WAVE_INIT raises it to 1; a resumed run replaces it
        // with the saved value in INTRO.
        QuestManager.waveNum = 0;

        effectCameraGobj = GameObject.Find(GameConst.OBJPATH.EFFECT_CAMERA);

        console = new QuestConsole();
        console.Init();

        questClearLabel = GameObject.Find(GameConst.OBJPATH.EFFECT_CAMERA + "/stage_clear_fonts");
        questClearLabel.SetActive(false);

        bBossWave = false;

        thisTurnAttackEnemyPos = 0;

        blackScreen = GameObject.Find(GameConst.OBJPATH.CONSOLE_CAMERA + "/dark_mask_enemy");
        blackScreen.SetActive(false);

        fullScreenMask = GameObject.Find(GameConst.OBJPATH.EFFECT2D_CAMERA + "/dark_mask_full");
        fullScreenMask.SetActive(false);

        koukakuScreen = new QuestAnimObject();
        koukakuScreen.Init(GameConst.OBJPATH.BG_CAMERA + "/koukakuritsu");
        koukakuScreen.GobjSetActive(false);

        koukakuSideEffect = new QuestAnimObject();
        koukakuSideEffect.Init(GameConst.OBJPATH.EFFECT_CAMERA + "/koukaku_stop");
        koukakuSideEffect.GobjSetActive(false);

        // Fever is added as a component here, so SetRestart calls on it must come after GameInit.
        fever = gameObject.AddComponent<QuestFever>();
        fever.Init();

        bg = new QuestAnimObject();
        bg.Init(GameConst.OBJPATH.UIROOT + "/bg_Camera/bg");

        GameObject.Find("2d_efect_Camera").transform.Find("TimeRimit").gameObject.SetActive(false);
        GameObject.Find("front_Camera").transform.Find("consol/Label").gameObject.SetActive(false);

        int backgroundId = 0;
        // Weekly and event quests take their background from the event quest master; normal quests
        // use the quest master. Any other type keeps background 0.
        switch (Share.get().param.userData.questType)
        {
            case (int)GameConst.QUESTTYPE.WEEKLY_QUEST:
                backgroundId = Share.get().dataTableManager.GetEventQuestMaster(Share.get().param.userData.NowQuest).background_id;
                break;
            case (int)GameConst.QUESTTYPE.EVENT_QUEST:
                backgroundId = Share.get().dataTableManager.GetEventQuestMaster(Share.get().param.userData.NowQuest).background_id;
                break;
            case (int)GameConst.QUESTTYPE.NORMAL_QUEST:
                backgroundId = Share.get().dataTableManager.GetQuestMaster(Share.get().param.userData.NowQuest).background_id;
                break;
        }

        GameUtility.GetQuestBg(backgroundId,bg.gObj.transform);

        Share.get().sceneManager.CloseSceneShutter();
    }

    /// <summary>
    /// Adds SAMETIMING_PLAYMAX AudioSources to the console camera object and hands that object to
    /// QuestSound.Init. If the object is missing, an error is printed and Init is skipped.
    /// </summary>
    private void SoundInit()
    {
        sound = gameObject.AddComponent<QuestSound>();
        GameObject se = GameObject.Find(GameConst.OBJPATH.CONSOLE_CAMERA);
        if (se == null)
        {
            print("sound path error");
            return;
        }

        for (int i = 0; i < GameConst.SOUND.SAMETIMING_PLAYMAX; i++)
        {
            se.AddComponent<AudioSource>();
        }
        sound.Init(se);
    }
    /// <summary>
    /// SetRestart is called before Init, so Init already knows whether this is a resumed run;
    /// FriendInit and EnemyInit follow the same order.
    /// </summary>
    private void PlayerInit()
    {
        print("PlayerInit");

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
        enemy.Init();
    }

    /// <summary>
    /// Chooses the BGM number: 1 by default. Normal quests look up their dungeon in questTabl and
    /// map id ranges to a number; event and weekly quests use the event dungeon's sound_id. The
    /// number is zero-padded to two digits in the four BGM names.
    /// </summary>
    private void BgmInit()
    {
        int soundID = 1;

        switch (Share.get().param.userData.questType)
        {
                case (int)GameConst.QUESTTYPE.NORMAL_QUEST:
                int dungeonId = 0;
                for (int i = 0; i < Share.get().dataTableManager.questTabl.Length; i++)//totalquestのデータ数
                {
                    if (Share.get().dataTableManager.questTabl[i].id == Share.get().param.userData.NowQuest)//totalquestのidが現ステージのidと一致
                    {
                        dungeonId = Share.get().dataTableManager.questTabl[i].dungeon_id;
                        break;
                    }
                }

                // Examples: dungeon 37 falls in 36–40 and gives 2; dungeon 14 gives 8. An id not
                // found in questTabl stays 0 and keeps 1, as does any id above 80.
                if ((dungeonId >= 1 && dungeonId <= 3) || (dungeonId >= 36 && dungeonId <= 40) || (dungeonId >= 56 && dungeonId <= 60))
                {
                    soundID = 2;
                }
                else if ((dungeonId >= 4 && dungeonId <= 6) || (dungeonId >= 31 && dungeonId <= 35) || (dungeonId >= 61 && dungeonId <= 65))
                {
                    soundID = 3;
                }
                else if ((dungeonId >= 7 && dungeonId <= 9) || (dungeonId >= 41 && dungeonId <= 45) || (dungeonId >= 66 && dungeonId <= 70))
                {
                    soundID = 4;
                }
                else if ((dungeonId >= 10 && dungeonId <= 12) || (dungeonId >= 26 && dungeonId <= 30) || (dungeonId >= 76 && dungeonId <= 80))
                {
                    soundID = 5;
                }
                else if ((dungeonId >= 21 && dungeonId <= 25) || (dungeonId >= 46 && dungeonId <= 50) || (dungeonId >= 71 && dungeonId <= 75))
                {
                    soundID = 6;
                }
                else if (dungeonId >= 13 && dungeonId <= 15)
                {
                    soundID = 8;
                }
                else if ((dungeonId >= 16 && dungeonId <= 20) || (dungeonId >= 51 && dungeonId <= 55))
                {
                    soundID = 9;
                }

                break;

            case (int)GameConst.QUESTTYPE.WEEKLY_QUEST:
            case (int)GameConst.QUESTTYPE.EVENT_QUEST:
                soundID = Share.get().dataTableManager.GetEventDungeon(Share.get().param.userData.eventId).sound_id;
                break;
        }

        // {0:D2} pads to two digits, so soundID 3 produces "bgm_quest_03_intro".
        QuestData.PRE.SOUND.BGM.STR[QuestData.PRE.SOUND.BGM.ID.QUEST_INTRO] = string.Format("bgm_quest_{0:D2}_intro", soundID);
        QuestData.PRE.SOUND.BGM.STR[QuestData.PRE.SOUND.BGM.ID.QUEST_LOOP] = string.Format("bgm_quest_{0:D2}_loop", soundID);
        QuestData.PRE.SOUND.BGM.STR[QuestData.PRE.SOUND.BGM.ID.BOSS_INTRO] = string.Format("bgm_boss_{0:D2}_intro", soundID);
        QuestData.PRE.SOUND.BGM.STR[QuestData.PRE.SOUND.BGM.ID.BOSS_LOOP] = string.Format("bgm_boss_{0:D2}_loop", soundID);
    }
    #endregion


    //進行状況セーブ
    void QuestSave()
    {
        // Saves the player, friend, enemy and fever state each draw. On a fresh turn, fever
        // nijidama and coins are added to the quest totals, and Koukaku is stored as 1 when the
        // countdown is 3, 2 when koukaku is active at any other count, and 0 otherwise. On a
        // resumed turn, koukaku is restored from the save instead. The file write is skipped
        // before the first quest is cleared.
        player.PlayerSave();
        friend.FriendSave();
        enemy.EnemySave(false);

        Share.get().save.bFever = fever.IsFever();
        Share.get().save.feverGame = fever.GetGameMax();
        Share.get().save.bNijidama = fever.GetNijidama();
        Share.get().save.feverCoin = fever.GetTotalCoin();

        if (bReStart == false)
        {
            if (fever.IsFever())
            {
                // These totals grow on every save made during a fever turn, and RESULT turns them
                // into drop items.
                Share.get().save.feverNijidama += fever.GetNijidama() == true ? 1 : 0;
                Share.get().save.getCoin += fever.GetTotalCoin();
            }

            Share.get().save.koukakuGameCnt = koukakuGameCnt;
            if (koukakuGameCnt == 3)
            {
                Share.get().save.Koukaku = fever.IsKoukaku() == true ? 1 : 0;
            }
            else
            {
                Share.get().save.Koukaku = fever.IsKoukaku() == true ? 2 : 0;
            }
        }
        else
        {
            fever.SetKoukaku(Share.get().save.Koukaku == 0 ? false : true);
        }

        if (Share.get().save.tutorialFlag[(int)GameConst.TUTORIAL.PROGRESS.CLEAR_FIRST_QUEST] == 0)//ゲーム開始〜チュートリアル終わるまでここは通さない
        {
            return;
        }

        Share.get().file.Save();
    }

    #region ReStart
    /// <summary>
    /// Resume path, called each frame from WAVE_RESTART. Past the last wave it goes straight to
    /// CLEAR. On the boss wave it replays the boss intro and waits 3.8 s. On earlier waves it shows
    /// the wave label and waits 2 s. Enemies come from ReStartLoadEnemy, and waveNum is not raised.
    /// </summary>
    public void ReStartInit()
    {
        if (QuestManager.waveNum > QuestData.PRE.WAVEMAX)
        {
            QuestManager.setScene(GameConst.SCENE.CLEAR);
        }
        else if (QuestManager.waveNum == QuestData.PRE.WAVEMAX)
        {
            if (eventTimer > 3.8f)
            {
                QuestManager.setScene(GameConst.SCENE.ENEMYAPPER);
            }
            else if (eventTimer == 0.0f)
            {
                // BGM
                sound.StopBgm(QuestData.PRE.SOUND.BGM.ID.QUEST_LOOP);
                sound.PlayBgm(QuestData.PRE.SOUND.BGM.ID.BOSS_INTRO, QuestData.PRE.SOUND.BGM.ID.BOSS_LOOP, 0.0f);

                enemy.ReStartLoadEnemy();

                bBossWave = true;

                GameObject controler = GameObject.Find(GameConst.OBJPATH.UIROOT + "/front_Camera");
                GameObject warningObj = DpUtility.Clone((GameObject)Resources.Load("Quest/warning"), controler.transform, true);
                warningObj.AddComponent<DestroyObject>().timer = 2.4f;

                GameObject effectController = GameObject.Find(GameConst.OBJPATH.EFFECT2D_CAMERA);
                GameObject clone = DpUtility.Clone((GameObject)Resources.Load("Quest/damage_red"), effectController.transform, true);
                clone.AddComponent<DestroyObject>().timer = 2.4f;

                eventTimer += Time.deltaTime;
            }
            else
            {
                eventTimer += Time.deltaTime;
            }
        }
        else if (QuestManager.waveNum < QuestData.PRE.WAVEMAX)
        {
            if (eventTimer > 2.0f)
            {
                QuestManager.setScene(GameConst.SCENE.ENEMYAPPER);
            }
            else if (eventTimer == 0.0f)
            {
                waveObj.SetActive(true);
                waveLabel.text = QuestManager.waveNum + " / " + QuestData.PRE.WAVEMAX;

                enemy.ReStartLoadEnemy();

                eventTimer += Time.deltaTime;
            }
            else
            {
                eventTimer += Time.deltaTime;
            }
        }
    }
    #endregion

    #region GetOugidata

    /// <summary>
    /// Returns the player's ougi object; player must have been created by GameInit.
    /// </summary>
    public QuestOugi GetOugiData()
    {
        return (player.myChara.ougi);
    }

    #endregion

    #region GetSound
    public QuestSound GetQuestSound()
    {
        return (sound);
    }
    #endregion

    #region Get PLAYER FRIEND ENEMY
    /// <summary>
    /// Accessors for the components created in GameInit; they return null before StartInit has run.
    /// </summary>
    public QuestPlayer GetQuestPlayer()
    {
        return (player);
    }
    public QuestFriend GetQuestFriend()
    {
        return (friend);
    }
    public QuestEnemy GetQuestEnemey()
    {
        return (enemy);
    }
    #endregion
}
