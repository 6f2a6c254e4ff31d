/*
 * Drives the raid result screen as a phase machine that Update polls each frame. The steps are a
 * BGM bundle load, one parse of the raid response in NetUtility.jsonData, picture-book and mission
 * updates, and one build of the result panels. Network and fade callbacks are passed by method
 * name, and each one assigns phase, giving the order load, connect, mission, init, then hp on a
 * failed raid or the item reveal on a knocked-down raid, then next. NextPhaseMove parks the
 * machine in interval until timeCnt runs out, and timeCnt is shared with the text and item phases.
 * OnButton handles skips, the helper follow page and leaving for the menu, with tutorial variants
 * going through TutorialRaidResult.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RaidResult : MonoBehaviour {
    /// <summary>
    /// Phases read by Update. Only connect, init, successText, failureText, hp, itemInit, item,
    /// next and interval do work there; load, mission, idle, helper and follow do nothing until a
    /// coroutine, callback or button assigns phase.
    /// </summary>
    private enum PHASE_RESULT {
        load = -1,
        connect = 0,
        mission,
        init,
        successText,
        failureText,
        hp,
        itemInit,
        item,
        helper,
        next,
        follow,
        idle,
        interval,
    }
    /// <summary>
    /// Delay before a stored NextPhase resumes after a skip or a dialog closes; always passed
    /// through NextPhaseMove.
    /// </summary>
    private const float SKIP_INTERVAL = 0.2f;
    /// <summary>
    /// Sprite names for the three reward badges on a participant row, chosen from the mvp, finish
    /// and discovery flags in QuestReslutInit.
    /// </summary>
    private const string REWARD_SPRITE_MVP = "mark8856_mvp00";
    private const string REWARD_SPRITE_FINISH = "mark8856_todome00";
    private const string REWARD_SPRITE_DISCOVER = "mark8856_hakken00";
    private const bool NEW_DIALOG = true;
    /// <summary>
    /// phase is read every frame by Update; NextPhase holds the target while phase is interval, and
    /// CloseCardDialog and ClosedRankPop reuse it to resume.
    /// </summary>
    private PHASE_RESULT phase;
    private PHASE_RESULT NextPhase;
    /// <summary>
    /// Shared timer: it counts down for interval and the item reveal and counts up for the success
    /// and failure text phases, so its value carries over between phases that use it.
    /// </summary>
    private float timeCnt;

    private int raidId;
    private string raidName;
    private int crushingTime;
    private string finishTime;
    /// <summary>
    /// maxHp, nowHp and restHp are the boss HP total, before and after this raid; countHp is the
    /// value on screen while it ticks from nowHp down to restHp.
    /// </summary>
    private int maxHp;
    private int nowHp;
    private int damage;
    private int restHp;
    private int countHp;
    /// <summary>
    /// Amount subtracted from countHp on each frame of HpCount, chosen from the starting HP in
    /// QuestReslutInit.
    /// </summary>
    private int digit;
    /// <summary>
    /// Reward items in fixed slot order join, mvp, finish, discovery; index i matches the child
    /// named i under itemParent. Filled only when the boss was knocked down.
    /// </summary>
    private List<Param.ItemData> itemList;
    /// <summary>
    /// Participants sorted by damage, highest first; myNum is the local player's index in this
    /// sorted order.
    /// </summary>
    public List<RaidSukettData> rsd;
    /// <summary>
    /// Whole raid response kept after FirstConnect; its first child is read again for the ap value
    /// and the follow helper.
    /// </summary>
    private JSONObject buttleResultJson = new JSONObject(JSONObject.Type.OBJECT);
    private int myNum;
    /// <summary>
    /// finishFlg is true when the response names a knock-down; firstFlg is true only when the first
    /// field equals 1.
    /// </summary>
    private bool finishFlg;
    private bool firstFlg;
    private int ap;
    private bool request;
    private int point;
    private Param.HelperData suket;
    private Param.CardData cd;
    private CardDetail cDialog;
    private Transform successText;
    private Transform failureText;
    private UILabel restHpLabel;
    private UILabel totalDamageLabel;
    private UIProgressBar hpGauge;
    private Transform itemParent;
    /// <summary>
    /// drawCnt is the next reward slot to evaluate during the item phase.
    /// </summary>
    private int drawCnt;
    private int itemCnt;

    /// <summary>
    /// While true, ConnectError reconnects; the follow request clears it so a later error lowers
    /// the barrier instead.
    /// </summary>
    private bool retryFlg;

    /// <summary>
    /// Hides the card dialog, runs the tutorial check, then parks in load while ResultInit runs;
    /// Update does nothing until ResultInit sets connect.
    /// </summary>
    private void Start() {
        Share.get();
        // フェードＩＮ
        Blind.StartFade(false, null, string.Empty, 1f);

        cDialog = GameObject.Find("PopUpParent").transform.Find("card_detail").GetComponent<CardDetail>();
        cDialog.gameObject.SetActive(false);

        retryFlg = true;
        this.gameObject.GetComponent<TutorialRaidResult>().TutorialCheck();

		phase = PHASE_RESULT.load;
        StartCoroutine(ResultInit());
    }

    /// <summary>
    /// Loads the BGM_MENU asset bundle only when none is held yet, waits for the load coroutine
    /// before storing the bundle, then releases Update into the connect phase.
    /// </summary>
    private IEnumerator ResultInit() {
        if (Share.get().sound.bundleBgmMenu == null) {
            int index = Share.get().resource.GetAssetBundleNum("other/" + "BGM_MENU");
            yield return StartCoroutine(Share.get().resource.GetAssetBundle(index));
            Share.get().sound.bundleBgmMenu = Share.get().asset[index].bundle;
        }

        phase = PHASE_RESULT.connect;
	}

    /// <summary>
    /// Per-frame dispatcher; phases without a case here do no work, so leaving them depends on
    /// callbacks or buttons.
    /// </summary>
    private void Update() {
        switch (phase) {
        case PHASE_RESULT.connect:
            // FirstConnect always leaves phase at mission, so this case and the BGM call run on a
            // single frame.
            FirstConnect();
            Share.get().sound.PlaySoundBgm(13, false);
            break;
        case PHASE_RESULT.init:
            // QuestReslutInit sets phase to idle before it returns, so the layout is built once.
            Share.get().sceneManager.CloseSceneShutter();
            QuestReslutInit();
            break;
        case PHASE_RESULT.successText:
            timeCnt += Time.deltaTime;
            // Waits for the length of the current state on layer 0 of the effect's Animator, then
            // fades toward the SuccessText handler; phase goes idle first so the fade starts only
            // once.
            if (timeCnt > successText.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).length) {
                phase = PHASE_RESULT.idle;
                Blind.StartFade(false, gameObject, "SuccessText", 0.05f);
            }
            break;
        case PHASE_RESULT.failureText:
            timeCnt += Time.deltaTime;
            if (timeCnt > failureText.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).length) {
                phase = PHASE_RESULT.idle;
                Blind.StartFade(false, gameObject, "FailureText", 0.05f);
            }
            break;
        case PHASE_RESULT.hp:
            HpCount();
            break;
        // Resets the reveal counter and timer so slot 0 is evaluated on the next frame.
        case PHASE_RESULT.itemInit:
            drawCnt = 0;
            timeCnt = 0.0f;
            phase = PHASE_RESULT.item;
            break;
        case PHASE_RESULT.item:
            ItemCount();
            break;
        case PHASE_RESULT.next:
            // Keeps the full-screen NextCollider hidden once counting is over, so taps no longer
            // reach the skip handling.
            NextCollider(false);
            break;
        case PHASE_RESULT.interval:
            // Counts down the delay set by NextPhaseMove; the timer is clamped to zero as the
            // stored phase takes over.
            timeCnt -= Time.deltaTime;
            if (timeCnt <= 0f) {
                timeCnt = 0f;
                phase = NextPhase;
            }
            break;
		}
    }

    /// <summary>
    /// Schedules phase pr after time seconds by switching to interval; a later call overwrites a
    /// pending one. Example: NextPhaseMove(hp, 1f) leaves the screen idle for one second, then
    /// HpCount runs each frame.
    /// </summary>
    private void NextPhaseMove(PHASE_RESULT pr, float time=1f) {
        NextPhase = pr;
        timeCnt = time;
        phase = PHASE_RESULT.interval;
    }


    /// <summary>
    /// Parses raid_info into participant rows, damage totals, reward flags and reward items, then
    /// starts the picture-book request whose completion drives the rest of the setup. Without
    /// NetUtility.jsonData the lists stay empty and only the mission checks and the request run.
    /// </summary>
    private void FirstConnect() {
        rsd = new List<RaidSukettData>();
        itemList = new List<Param.ItemData>();
        if (NetUtility.jsonData) {
            buttleResultJson = NetUtility.jsonData;
            JSONObject data = buttleResultJson.GetField("raid_info");
            JSONObject partyData = data.GetField("participant");

            for (int i=0; i<partyData.Count; ++i) {
                RaidSukettData rs = new RaidSukettData();
                rs.helper = new Param.HelperData();
                rs.helper.cd = new Param.CardData();
                JSONObject user = partyData[i];

                user.GetField(ref rs.helper.id, "user_id");
                user.GetField(ref rs.helper.name, "nickname");
                // A nickname that does not read as a string is read again as a number and shown as
                // integer text, so a numeric nickname 12345 appears as "12345" without a decimal
                // part.
                if (rs.helper.name == null) {
                    double temp = 0d;
                    user.GetField(ref temp, "nickname");
                    rs.helper.name = ((long)temp).ToString();
                }
                user.GetField(ref rs.helper.rank, "user_rank");
                user.GetField(ref rs.helper.mychar.charId, "char_id");
                user.GetField(ref rs.helper.mychar.level, "total_level");
                user.GetField(ref rs.helper.cd.No, "card_id");
                user.GetField(ref rs.helper.cd.lv, "card_level");
                user.GetField(ref rs.helper.ougiAtt, "char_sk");
                user.GetField(ref rs.helper.limitOver, "brk_ct");
                rsd.Add(rs);
            }

            // damage_summary is keyed by user id as text, so each participant's damage is looked
            // up with its id string.
            JSONObject damageData = data.GetField("damage_summary");
            for (int i=0; i<rsd.Count; ++i) {
                damageData.GetField(ref rsd[i].damage, rsd[i].helper.id.ToString());
            }

            // CompareDamage puts the highest damage first; damages 300, 900 and 500 become 900,
            // 500, 300.
            rsd.Sort(CompareDamage);
            // myNum keeps its previous value, 0 by default, when the local user id is not among
            // the participants.
            for (int i=0; i<rsd.Count; ++i) {
                if (rsd[i].helper.id == Share.get().save.uId) {
                    myNum = i;
                    break;
                }
            }

            data.GetField(ref raidName, "raid_name");
            data.GetField(ref raidId, "enemy_id");

            // "finish" acts as a marker: it survives only when knock_down gives no other value,
            // and any other value counts as a knock-down and is later shown as the finish time.
            finishTime = "finish";
            data.GetField(ref finishTime, "knock_down");
            if (finishTime != "finish") {
                int stoneCount = 0;
                finishFlg = true;

                JSONObject reward = data.GetField("reward");
                // Each reward user field is turned into its JSON text and parsed as an int; only
                // the first participant with that id gets the flag.
                JSONObject mvp = reward.GetField("mvp_user");
                for (int i=0; i<rsd.Count; ++i) {
                    if (rsd[i].helper.id == int.Parse(mvp.ToString())) {
                        rsd[i].mvp = true;
                        break;
                    }
                }

                JSONObject discover = reward.GetField("discovery_user");
                for (int i=0; i<rsd.Count; ++i) {
                    if (rsd[i].helper.id == int.Parse(discover.ToString())) {
                        rsd[i].discovery = true;
                        break;
                    }
                }

                JSONObject finish = reward.GetField("finish_user");
                for (int i=0; i<rsd.Count; ++i) {
                    if (rsd[i].helper.id == int.Parse(finish.ToString())) {
                        rsd[i].finish = true;
                        break;
                    }
                }

                // Four reward items are appended in the fixed order join, mvp, finish, discovery,
                // which ItemCount and OnButton rely on when they map slots 1 to 3 to the local
                // player's flags.
                Param.ItemData item = new Param.ItemData();
                JSONObject join = reward.GetField("join_item");
                join.GetField(ref item.id, "item_id");
                join.GetField(ref item.kind, "category_id");
                join.GetField(ref item.count, "item_count");
                itemList.Add(item);
                // Card-category items are counted and passed to the card-get mission check; with none
                // of them, that check is not called.
                if (item.kind == ITEM_CATEGORY.CATEGORY_CARD) {
                    stoneCount++;
                }

                item = new Param.ItemData();
                JSONObject joinru = reward.GetField("mvp_item");
                joinru.GetField(ref item.id, "item_id");
                joinru.GetField(ref item.kind, "category_id");
                joinru.GetField(ref item.count, "item_count");
                itemList.Add(item);
                if (item.kind == ITEM_CATEGORY.CATEGORY_CARD) {
                    stoneCount++;
                }

                item = new Param.ItemData();
                JSONObject comp = reward.GetField("finish_item");
                comp.GetField(ref item.id, "item_id");
                comp.GetField(ref item.kind, "category_id");
                comp.GetField(ref item.count, "item_count");
                itemList.Add(item);
                if (item.kind == ITEM_CATEGORY.CATEGORY_CARD) {
                    stoneCount++;
                }

                item = new Param.ItemData();
                JSONObject dis = reward.GetField("discovery_item");
                dis.GetField(ref item.id, "item_id");
                dis.GetField(ref item.kind, "category_id");
                dis.GetField(ref item.count, "item_count");
                itemList.Add(item);
                if (item.kind == ITEM_CATEGORY.CATEGORY_CARD) {
                    stoneCount++;
                }

                if (stoneCount > 0) {
                    Share.get().missionController.missionCheckCardGet(stoneCount);
                }
                Apsalar.SendEvent("raid_buster");
            }
            else {
                finishFlg = false;
            }

            int fst = 0;
            data.GetField(ref fst, "first");
            if (fst == 1) {
                firstFlg = true;
            }
            else {
                firstFlg = false;
            }
            data.GetField(ref maxHp, "max_hp");
            data.GetField(ref nowHp, "before_hp");
            data.GetField(ref restHp, "after_hp");
        }

        // Runs for every result, knocked down or not; the raid-buster check below runs only on a
        // knock-down.
        Share.get().missionController.missionCheckBeginner8();

        // ミッション判定
        if (finishTime != "finish"){
            // Both branches park in mission, where Update does nothing until picBookCompleteRaid
            // or missionUpdateCompleteRaid sets init.
            phase = PHASE_RESULT.mission;
            Share.get().missionController.missionCheckRaidBuster();
        }
        else {
            phase = PHASE_RESULT.mission;
        }

        // picBookCompleteRaid and Error are handed over by name as the success and failure targets
        // of the picture-book request.
        GameUtility.SendPictureBooks(gameObject, "picBookCompleteRaid", "Error");
	}

    /// <summary>
    /// Compares the picture-book count before and after ConnectPicBook and reports only the
    /// increase; 40 before and 43 after reports 3. It then either sends pending mission progress
    /// and waits for missionUpdateCompleteRaid, or goes straight to init.
    /// </summary>
    private void picBookCompleteRaid() {
        Connect.ConnectPicBook();
        int beforePic = Share.get().param.picBookNumPre;
        int afterPic = Share.get().param.picBookNum;

        if (beforePic != afterPic) {
            Share.get().missionController.missionCheckCardCollect(afterPic - beforePic);
        }

        // ミッションの更新
        if (Share.get().missionController.SendFlag == true) {
            // SendFlag is cleared as the update is sent, so a later check starts from false.
            Share.get().missionController.SendFlag = false;
            GameUtility.SendMissionUpdate(gameObject, "missionUpdateCompleteRaid", "Error");
        }
        else {
            phase = PHASE_RESULT.init;
        }
    }

    /// <summary>
    /// Completion target of the mission update: resets the pre-clear mission state and releases
    /// Update into init.
    /// </summary>
    private void missionUpdateCompleteRaid(){
        GameUtility.clearMissionPreReset();
        phase = PHASE_RESULT.init;
    }

    /// <summary>
    /// Builds the whole result layout in one frame from the parsed fields: title, HP block, reward
    /// slot icons, up to five participant rows and the helper page. It then shows the damage block
    /// on a failure or the item block on a knock-down, parks in idle and fades in with InitEnd
    /// named as the next step.
    /// </summary>
    private void QuestReslutInit() {
        // prefab
        Transform pare = GameObject.Find("Parent").transform;
        Transform result = pare.Find("Result");
        result.gameObject.SetActive(true);
        result.Find("damage").gameObject.SetActive(true);
        result.Find("getItem").gameObject.SetActive(true);
        pare.Find("ResultSuketto").gameObject.SetActive(true);
        pare.Find("ResultSuketto/base/result").gameObject.SetActive(true);
        pare.Find("ResultSuketto/base/request").gameObject.SetActive(true);

        // ボタン
        UIButton[] uib = pare.GetComponentsInChildren<UIButton>();
        // Every UIButton under Parent routes to OnButton, which dispatches on the pressed button's
        // GameObject name.
        foreach (UIButton button in uib) {
            EventDelegate.Add(button.onClick, OnButton);
        }

        // ボタン
        EventDelegate.Add(GameObject.Find("Parent").transform.Find("NextCollider").GetComponent<UIButton>().onClick, OnButton);
		pare.Find("NextCollider").gameObject.SetActive(true);

        successText = pare.Find("quest_raidresulteffect00");
        failureText = pare.Find("quest_raidresulteffect01");

        // The boss picture comes from the enemy master entry for the raid boss held in shared
        // params, not from the response.
        int enemyPictureId = Share.get().dataTableManager.GetEnemyMaster(Share.get().param.raidBossData.id).enemy_picture_id;
        GameUtility.SetRaidTexture(enemyPictureId, result.Find("title/raid_icon").GetComponent<UITexture>());

        result.Find("title/name").GetComponent<UILabel>().text = raidName;
        if (finishFlg) {
            result.Find("title/date").GetComponent<UILabel>().text = finishTime;
        }
        else {
            result.Find("title/date").gameObject.SetActive(false);
            result.Find("title/Label").gameObject.SetActive(false);
        }

        damage = 0;
        for (int i=0; i<rsd.Count; ++i) {
            damage = rsd[i].damage;
        }

        // countHp starts at the pre-raid HP, and the damage label shows max minus shown HP, so
        // both labels and the gauge move together in HpCount.
        countHp = nowHp;
        restHpLabel = result.Find("damage/hp/nowNum").GetComponent<UILabel>();
        restHpLabel.text = countHp.ToString();
        
        totalDamageLabel = result.Find("damage/TotalDamage").GetComponent<UILabel>();
        totalDamageLabel.text = (maxHp - countHp).ToString();

        result.Find("damage/hp/nowNum").GetComponent<UILabel>().text = nowHp.ToString();
        result.Find("damage/hp/maxNum").GetComponent<UILabel>().text = maxHp.ToString();
        hpGauge = result.Find("damage/hp/gauge").GetComponent<UIProgressBar>();
        hpGauge.value = countHp / (float)maxHp;

        // Larger starting HP gets a larger per-frame step. Example: countHp 1,200,000 gives 3,212
        // per frame, so a drop of 600,000 takes about 187 frames.
        if (countHp >= 500000000){
            digit = 765 * 1000 + 432;
        }
        else if (countHp >= 100000000){
            digit = 321 * 1000 + 232;
        }
        else if (countHp >= 50000000){
            digit = 76 * 1000 + 543;
        }
        else if (countHp >= 10000000){
            digit = 32 * 1000 + 123;
        }
        else if (countHp >= 5000000){
            digit = 7 * 1000 + 654;
        }
        else if (countHp >= 1000000){
            digit = 3 * 1000 + 212;
        }
        else if (countHp >= 500000){
            digit = 765;
        }
        else if (countHp >= 100000){
            digit = 321;
        }
        else if (countHp >= 50000){
            digit = 76;
        }
        else if (countHp >= 10000){
            digit = 32;
        }
        else if (countHp >= 5000){
            digit = 7;
        }
        else if (countHp >= 1000){
            digit = 3;
        }

        drawCnt = 0;
        itemParent = result.Find("getItem/Item");

        // Maps the item category's table_name to the source of the icon; a null or unknown name
        // leaves the slot texture untouched.
        Dictionary<string, int> dicRaidResult = new Dictionary<string, int>{
            {"item_charge_master", 0},
            {"item_master", 1},
            {"card_master", 2},
            {"mycharacter_master", 3}
        };

        for (int i = 0; i < itemList.Count; i++) {
            // Slots without a child named by their index are skipped; each found slot gets its
            // icon, then is hidden with its animation off until ItemCount or OnButton reveals it.
            if (itemParent.Find(i.ToString())) {
                ITEM_CATEGORY data = Share.get().dataTableManager.GetItemCategoryMaster(itemList[i].kind);
                int selector;
                if (data.table_name != null && dicRaidResult.TryGetValue(data.table_name, out selector)) {
                    switch (selector) {
                    case 0:
                        GameUtility.SetItemTexture(1, itemParent.Find(i.ToString()).GetComponent<UITexture>());
                        break;

                    case 1:
                        GameUtility.SetItemTexture(Share.get().dataTableManager.GetItemMaster(itemList[i].id).image,
                                                itemParent.Find(i.ToString()).GetComponent<UITexture>());
                        break;

                    case 2:
                        GameUtility.SetCardTextureIcon(Share.get().dataTableManager.GetCardData(itemList[i].id).id, itemParent.Find(i.ToString()).GetComponent<UITexture>());
                        break;

                    case 3:
                        GameUtility.SetMycharIconTexture(Share.get().dataTableManager.GetMychar(itemList[i].id).id, itemParent.Find(i.ToString()).GetComponent<UITexture>());
                        break;
                    }
                }

                itemParent.Find(i.ToString()).GetComponent<Animation>().enabled = false;
                itemParent.Find(i.ToString()).gameObject.SetActive(false);
            }
        }

		// With resultAnimation off, the participant rows are left as they are, and the title date,
		// label and both result marks are hidden.
		if (Share.get().param.resultAnimation) {
            for (int i = 0; i < 5; i++) {
                Transform collab = result.Find("Collaborator_" + i);
                // Five participant slots exist; any slot past the participant count is hidden.
                if (i >= rsd.Count) {
                    collab.gameObject.SetActive(false);
                }
                else {
                    collab.gameObject.SetActive(true);

                    Transform reward = collab.Find("Reward");
                    // Badge layout by flags: three badges use the clips ending in 3, two badges
                    // the clips ending in 2, and a single badge is shown still, with its animation
                    // off and alpha 1; unused badge objects are hidden.
                    if (rsd[i].mvp && rsd[i].finish && rsd[i].discovery) {
                        reward.Find("First").GetComponent<UISprite>().spriteName = REWARD_SPRITE_MVP;
                        reward.Find("First").GetComponent<Animation>().clip = reward.Find("First").GetComponent<Animation>()["RewardFirst3"].clip;
                        reward.Find("Second").GetComponent<UISprite>().spriteName = REWARD_SPRITE_FINISH;
                        reward.Find("Second").GetComponent<Animation>().clip = reward.Find("Second").GetComponent<Animation>()["RewardSecond3"].clip;
                        reward.Find("Third").GetComponent<UISprite>().spriteName = REWARD_SPRITE_DISCOVER;
                        reward.Find("Third").GetComponent<Animation>().clip = reward.Find("Third").GetComponent<Animation>()["RewardThird3"].clip;
                    }
                    else if (rsd[i].mvp && rsd[i].finish) {
                        reward.Find("First").GetComponent<UISprite>().spriteName = REWARD_SPRITE_MVP;
                        reward.Find("First").GetComponent<Animation>().clip = reward.Find("First").GetComponent<Animation>()["RewardFirst2"].clip;
                        reward.Find("Second").GetComponent<UISprite>().spriteName = REWARD_SPRITE_FINISH;
                        reward.Find("Second").GetComponent<Animation>().clip = reward.Find("Second").GetComponent<Animation>()["RewardSecond2"].clip;
                        reward.Find("Third").gameObject.SetActive(false);
                    }
                    else if (rsd[i].mvp && rsd[i].discovery) {
                        reward.Find("First").GetComponent<UISprite>().spriteName = REWARD_SPRITE_MVP;
                        reward.Find("First").GetComponent<Animation>().clip = reward.Find("First").GetComponent<Animation>()["RewardFirst2"].clip;
                        reward.Find("Second").GetComponent<UISprite>().spriteName = REWARD_SPRITE_DISCOVER;
                        reward.Find("Second").GetComponent<Animation>().clip = reward.Find("Second").GetComponent<Animation>()["RewardSecond2"].clip;
                        reward.Find("Third").gameObject.SetActive(false);
                    }
                    else if (rsd[i].finish && rsd[i].discovery) {
                        reward.Find("First").GetComponent<UISprite>().spriteName = REWARD_SPRITE_FINISH;
                        reward.Find("First").GetComponent<Animation>().clip = reward.Find("First").GetComponent<Animation>()["RewardFirst2"].clip;
                        reward.Find("Second").GetComponent<UISprite>().spriteName = REWARD_SPRITE_DISCOVER;
                        reward.Find("Second").GetComponent<Animation>().clip = reward.Find("Second").GetComponent<Animation>()["RewardSecond2"].clip;
                        reward.Find("Third").gameObject.SetActive(false);
                    }
                    else if (rsd[i].mvp) {
                        reward.Find("First").GetComponent<UISprite>().spriteName = REWARD_SPRITE_MVP;
                        reward.Find("First").GetComponent<Animation>().enabled = false;
                        reward.Find("First").GetComponent<UISprite>().alpha = 1f;
                        reward.Find("Second").gameObject.SetActive(false);
                        reward.Find("Third").gameObject.SetActive(false);
                    }
                    else if (rsd[i].finish) {
                        reward.Find("First").GetComponent<UISprite>().spriteName = REWARD_SPRITE_FINISH;
                        reward.Find("First").GetComponent<Animation>().enabled = false;
                        reward.Find("First").GetComponent<UISprite>().alpha = 1f;
                        reward.Find("Second").gameObject.SetActive(false);
                        reward.Find("Third").gameObject.SetActive(false);
                    }
                    else if (rsd[i].discovery) {
                        reward.Find("First").GetComponent<UISprite>().spriteName = REWARD_SPRITE_DISCOVER;
                        reward.Find("First").GetComponent<Animation>().enabled = false;
                        reward.Find("First").GetComponent<UISprite>().alpha = 1f;
                        reward.Find("Second").gameObject.SetActive(false);
                        reward.Find("Third").gameObject.SetActive(false);
                    }
                    else {
                        reward.Find("First").gameObject.SetActive(false);
                        reward.Find("Second").gameObject.SetActive(false);
                        reward.Find("Third").gameObject.SetActive(false);
                    }

                    // Each row's card, character icon, element sprite, name, rank and damage text
                    // come from the sorted participant data, so row order is damage order.
                    collab.Find("Icon_card/Label").GetComponent<UILabel>().text =
                        GameUtility.GetLevelString(rsd[i].helper.cd.No, rsd[i].helper.cd.lv, rsd[i].helper.limitOver);
                    GameUtility.SetCardTextureIcon(rsd[i].helper.cd.No, collab.Find("Icon_card/card_icon").GetComponent<UITexture>());
                    collab.Find("Icon_mychara/mychara_icon").GetComponent<UITexture>().mainTexture =
                        GameUtility.GetMyCharIconTexture(rsd[i].helper.mychar.charId);
                    collab.Find("Icon_mychara/mychara_icon/Label").GetComponent<UILabel>().text =
                        "Lv." + rsd[i].helper.mychar.level;
                    collab.Find("Icon_mychara/mychara_icon/Sprite").GetComponent<UISprite>().spriteName =
                        "icon32_element_0" + rsd[i].helper.ougiAtt;
                    collab.Find("name").GetComponent<UILabel>().text =
                        rsd[i].helper.name;
                    collab.Find("rank/num").GetComponent<UILabel>().text =
                        rsd[i].helper.rank.ToString();
                    collab.Find("comment").GetComponent<UILabel>().text = rsd[i].damage + "ダメージ";
                    // Pattern_me marks the local user's row; Pattern_follow shows the row's follow
                    // flag.
                    collab.Find("Pattern_me").gameObject.SetActive((rsd[i].helper.id == Share.get().save.uId) ? true : false);
                    collab.Find("Pattern_follow").gameObject.SetActive(rsd[i].helper.follow);
                }
            }
            if (finishFlg) {
                result.Find("title/Success").gameObject.SetActive(true);
            }
            else {
                result.Find("title/Failure").gameObject.SetActive(true);
            }
		}
        else {
            result.Find("title/date").gameObject.SetActive(false);
            result.Find("title/Label").gameObject.SetActive(false);
            result.Find("title/Success").gameObject.SetActive(false);
            result.Find("title/Failure").gameObject.SetActive(false);
        }

        result.Find("callhelperLabel").gameObject.SetActive(false);
        // The call-helper label appears only on a failed raid whose first flag is set.
        if (!finishFlg && firstFlg) {
            result.Find("callhelperLabel").gameObject.SetActive(true);
        }

        // ap in the first child of the response overwrites the stored friend point total before
        // the helper page shows it.
        buttleResultJson.list[0].GetField(ref Share.get().param.userData.friendPoint, "ap");
        {
            Transform baseSuket = pare.Find("ResultSuketto/base");
            JSONObject buttleResultData = buttleResultJson.list[0].GetField("follow");
            // The follow field's JSON text is "null" when there is no helper; the helper page is
            // filled only otherwise, and OnButton's Next case makes the same check to skip that
            // page.
            if (buttleResultData.ToString() != "null") {
                buttleResultData = buttleResultData.list[0];
                int num = 0;
                string str = string.Empty;
                int cardId = 0;
                int limitOver = 0;
                buttleResultData.GetField(ref num, "card_id");
                GameUtility.SetCardTextureIcon(num, baseSuket.Find("helper/Icon_card/card_icon").GetComponent<UITexture>());
                cardId = num;
                buttleResultData.GetField(ref limitOver, "brk_ct");
                // num is reused for each field; card_id is copied to cardId first because reading
                // card_level overwrites num.
                buttleResultData.GetField(ref num, "card_level");
                baseSuket.Find("helper/Icon_card/Label").GetComponent<UILabel>().text = GameUtility.GetLevelString(cardId, num, limitOver);
                buttleResultData.GetField(ref str, "nickname");
                baseSuket.Find("helper/name").GetComponent<UILabel>().text = str;
                // Same numeric-nickname fallback as FirstConnect; the label is rewritten only when
                // the string read gave null.
                if (str == null) {
                    double temp = 0d;
                    buttleResultData.GetField(ref temp, "nickname");
                    baseSuket.Find("helper/name").GetComponent<UILabel>().text = ((long)temp).ToString();
                }
                buttleResultData.GetField(ref num, "user_rank");
                baseSuket.Find("helper/rank/num").GetComponent<UILabel>().text = num.ToString();
                buttleResultData.GetField(ref num, "cool_down");
                baseSuket.Find("helper/comment").GetComponent<UILabel>().text = string.Format("最終プレイ:{0}時間前", num);
                buttleResultData.GetField(ref num, "char_id");
                GameUtility.SetMycharIconTexture(num, baseSuket.Find("helper/Icon_mychara/mychara_icon").GetComponent<UITexture>());
                buttleResultData.GetField(ref num, "total_level");
                baseSuket.Find("helper/Icon_mychara/mychara_icon/Label").GetComponent<UILabel>().text = string.Format("Lv.{0}", num);
                buttleResultData.GetField(ref num, "char_sk");
                baseSuket.Find("helper/Icon_mychara/mychara_icon/Sprite").GetComponent<UISprite>().spriteName = "icon32_element_0" + num;
                baseSuket.Find("helper/Pattern_follow").gameObject.SetActive(Share.get().param.userDetailData.isFollow);
                baseSuket.Find("result").gameObject.SetActive(true);
                // The AP line with a fixed 10 is shown only when the helper is already followed;
                // otherwise it is hidden.
                if (Share.get().param.userDetailData.isFollow) {
                    baseSuket.Find("result/getAP_num").GetComponent<UILabel>().text = string.Format("AP {0} P獲得!", 10);
                }
                else {
                    baseSuket.Find("result/getAP_num").gameObject.SetActive(false);
                }
                baseSuket.Find("result/nowAP_num").GetComponent<UILabel>().text = string.Format("現在のAP {0} P", Share.get().param.userData.friendPoint);
                baseSuket.Find("request").gameObject.SetActive(false);
            }

            // The ResultSuketto page is built but kept hidden until the Next button slides it in.
            baseSuket.parent.gameObject.SetActive(false);

            // A failure shows the damage block and the Failure mark, a knock-down the item block
            // and the Success mark, replacing what the resultAnimation branch set.
            if (!finishFlg){
                result.Find("damage").gameObject.SetActive(true);
                result.Find("getItem").gameObject.SetActive(false);
                result.Find("title/Success").gameObject.SetActive(false);
                result.Find("title/Failure").gameObject.SetActive(true);
            }
            else {
                result.Find("damage").gameObject.SetActive(false);
                result.Find("getItem").gameObject.SetActive(true);
                result.Find("title/Success").gameObject.SetActive(true);
                result.Find("title/Failure").gameObject.SetActive(false);
            }

            successText.gameObject.SetActive(false);
            failureText.gameObject.SetActive(false);
            result.gameObject.SetActive(true);
            pare.Find("ResultSuketto").gameObject.SetActive(false);

            // idle stops Update's init case from rebuilding on the next frame while the fade runs.
            phase = PHASE_RESULT.idle;
            Blind.StartFade(true, gameObject, "InitEnd", 0.05f);
        }
    }

    /// <summary>
    /// Named as the fade target at the end of QuestReslutInit; after a one-second wait a failed
    /// raid counts down HP and a knocked-down raid reveals items.
    /// </summary>
    private void InitEnd() {
        if (!finishFlg) {
            NextPhaseMove(PHASE_RESULT.hp, 1.0f);
        }
        else {
	        NextPhaseMove(PHASE_RESULT.itemInit, 1f);
	    }
    }

    /// <summary>
    /// Hides the text effect, shows the result panel and fades back in; SuccessTextEnd then enters
    /// itemInit, while the failure pair below enters hp.
    /// </summary>
    private void SuccessText() {
        successText.gameObject.SetActive(false);
        GameObject.Find("Parent").transform.Find("Result").gameObject.SetActive(true);

        Blind.StartFade(true, gameObject, "SuccessTextEnd", 0.05f);
    }

    private void SuccessTextEnd() {
        phase = PHASE_RESULT.itemInit;
    }

    private void FailureText() {
        failureText.gameObject.SetActive(false);
        GameObject.Find("Parent").transform.Find("Result").gameObject.SetActive(true);

        Blind.StartFade(true, gameObject, "FailureTextEnd", 0.05f);
    }

    private void FailureTextEnd() {
        phase = PHASE_RESULT.hp;
    }

    /// <summary>
    /// Lowers countHp by digit each frame and stops at restHp, so the shown HP never drops below
    /// the after-raid HP; labels and gauge refresh on every frame including the last. Example:
    /// 10,000 down to 9,900 with digit 32 ends on the fourth frame, clamped to 9,900.
    /// </summary>
    private void HpCount() {
        countHp -= digit;
        if (countHp <= restHp) {
            countHp = restHp;
            // Reaching restHp schedules next after one second; phase becomes interval, so HpCount
            // is no longer called.
            NextPhaseMove(PHASE_RESULT.next, 1.0f);
        }

        restHpLabel.text = countHp.ToString();
        totalDamageLabel.text = (maxHp - countHp).ToString();
        hpGauge.value = countHp / (float)maxHp;
    }

	/// <summary>
	/// Reveals reward slots one per step: a drawn slot sets the timer to one second, a skipped slot
	/// to zero so the next slot is checked a frame later. Slot 0 always draws; slots 1, 2 and 3
	/// draw only if the local player holds mvp, finish or discovery. Example with only mvp: slot 0
	/// at once, slot 1 a second later, slots 2 and 3 skipped on the following frames, then next.
	/// </summary>
	private void ItemCount() {
		timeCnt -= Time.deltaTime;
		if (timeCnt <= 0f) {
			if (drawCnt < itemList.Count) {
				bool drawFlg = true;

				switch(drawCnt) {
				case 1:
					drawFlg = rsd[myNum].mvp;
					break;
				case 2:
					drawFlg = rsd[myNum].finish;
					break;
				case 3:
					drawFlg = rsd[myNum].discovery;
					break;
				}

				if (drawFlg) {
                    Transform child = itemParent.Find(drawCnt.ToString());
					// The ResultItem clip is set to play backwards from its end as the slot object
					// is activated.
					AnimationState state = child.GetComponent<Animation>()["ResultItem"];
					state.time = state.length;
					state.speed = -1f;
                    child.animation.Play();
					child.gameObject.SetActive(true);
					child.GetComponent<Animation>().enabled = true;
					ItemDraw(drawCnt, itemList[drawCnt], true, PHASE_RESULT.item);
					Share.get().sound.PlaySound(0, 39);
					timeCnt = 1.0f;
				}
				else {
					timeCnt = 0.0f;
				}
				drawCnt++;
			}
			else {
				drawCnt = 0;
				phase = PHASE_RESULT.next;
                // The tutorial hook runs only when a TutorialRaidResult sits on the Controller
                // object.
                if (GameObject.Find("Controller").GetComponent<TutorialRaidResult>()) {
                    GameObject.Find("Controller").GetComponent<TutorialRaidResult>().FirstDraw();
                }
			}
		}
	}

    /// <summary>
    /// Sets the icon of slot num from the item's category table, using the same mapping as
    /// QuestReslutInit; an unknown table name leaves the icon unchanged.
    /// </summary>
    private void ItemDraw(int num, Param.ItemData item, bool dilay, PHASE_RESULT nextPhase, bool newDialog=true) {
        Transform child = itemParent.Find(num.ToString());
        ITEM_CATEGORY data = Share.get().dataTableManager.GetItemCategoryMaster(item.kind);
        Dictionary<string, int> dicText = new Dictionary<string, int>{
            {"item_charge_master", 0},
            {"item_master", 1},
            {"card_master", 2},
            {"mycharacter_master", 3}
        };

        int selector;
        if (data.table_name != null && dicText.TryGetValue(data.table_name, out selector)) {
            switch (selector) {
            case 0:
                GameUtility.SetItemTexture(1, child.GetComponent<UITexture>());
                break;

            case 1:
                GameUtility.SetItemTexture(Share.get().dataTableManager.GetItemMaster(item.id).image, child.GetComponent<UITexture>());
                break;

            case 2:
                GameUtility.SetCardTextureIcon(Share.get().dataTableManager.GetCardData(item.id).id, child.GetComponent<UITexture>());
                break;

            case 3:
                GameUtility.SetMycharIconTexture(Share.get().dataTableManager.GetMychar(item.id).id, child.GetComponent<UITexture>());
                break;
            }
        }
    }

    /// <summary>
    /// Opens the card detail for cd, with CloseCardDialog named as its close target.
    /// </summary>
    private void OpenCardDialog() {
        cDialog.OpenPage("Result", cd, false, gameObject, "CloseCardDialog");
    }

    /// <summary>
    /// Resumes the stored NextPhase after SKIP_INTERVAL.
    /// </summary>
    private void CloseCardDialog() {
        NextPhaseMove(NextPhase, SKIP_INTERVAL);
    }

    /// <summary>
    /// Dispatches on the pressed button's GameObject name; NextCollider taps act by current phase
    /// and do nothing in phases without a case.
    /// </summary>
    public void OnButton() {
        switch (UIButton.current.name) {
        case "NextCollider":
            switch (phase) {
            case PHASE_RESULT.successText:
                phase = PHASE_RESULT.idle;
                Blind.StartFade(false, gameObject, "SuccessText", 0.05f);
                Share.get().sound.PlaySound(0, 25);
                break;
            case PHASE_RESULT.failureText:
                phase = PHASE_RESULT.idle;
                Blind.StartFade(false, gameObject, "FailureText", 0.05f);
                Share.get().sound.PlaySound(0, 25);
                break;
            // Skipping the HP count jumps straight to next and shows the final restHp values the
            // count would have ended on.
            case PHASE_RESULT.hp:
                phase = PHASE_RESULT.next;
                restHpLabel.text = restHp.ToString();
                totalDamageLabel.text = (maxHp - restHp).ToString();
                hpGauge.value = restHp / (float)maxHp;
                Share.get().sound.PlaySound(0, 25);
                break;
            case PHASE_RESULT.item:
                // Nothing is left to skip once every slot has been evaluated.
                if (drawCnt >= itemList.Count) {
                    break;
                }

                // The child before drawCnt, taken by index, is finished off with its animation off
                // and alpha 1.
                if (drawCnt > 0) {
                    itemParent.GetChild(drawCnt - 1).GetComponent<Animation>().enabled = false;
                    itemParent.GetChild(drawCnt - 1).GetComponent<UITexture>().alpha = 1f;
                    itemParent.GetChild(drawCnt - 1).gameObject.SetActive(true);
                }

                // The remaining slots are shown at once, under the same slot 1 to 3 rules as
                // ItemCount.
                while (drawCnt < itemList.Count) {
                    bool drawFlg = true;
                    switch(drawCnt) {
                    case 1:
                        drawFlg = rsd[myNum].mvp;
                        break;
                    case 2:
                        drawFlg = rsd[myNum].finish;
                        break;
                    case 3:
                        drawFlg = rsd[myNum].discovery;
                        break;
                    }
                    if (drawFlg) {
                        ItemDraw(drawCnt, itemList[drawCnt], false, PHASE_RESULT.item);
                    
                        itemParent.GetChild(drawCnt).GetComponent<Animation>().enabled = false;
                        itemParent.GetChild(drawCnt).GetComponent<UITexture>().alpha = 1f;
                        itemParent.GetChild(drawCnt).gameObject.SetActive(true);
                        if (phase == PHASE_RESULT.idle) {
                            drawCnt++;
                            return;
                        }
                    }
                    drawCnt++;
                }
                
                // Moves to next after SKIP_INTERVAL and resets drawCnt for any later use.
                NextPhaseMove(PHASE_RESULT.next, SKIP_INTERVAL);
                drawCnt = 0;
                Share.get().sound.PlaySound(0, 25);

                // tutorial
                if (GameObject.Find("Controller").GetComponent<TutorialRaidResult>()) {
                    GameObject.Find("Controller").GetComponent<TutorialRaidResult>().FirstDraw();
                }
                break;
            }
            break;

        case "Next":
            // フォローの要素がなければ直でメニューへ
            if (buttleResultJson.list[0].GetField("follow").ToString() == "null") {
                Blind.StartFade(false, gameObject, "GotoMenu", 0.05f);
            }
            else{
                Transform pare = GameObject.Find("Parent").transform;
                GameUtility.PageMove(pare.Find("Result").gameObject);
                Transform helper = pare.Find("ResultSuketto");
                helper.gameObject.SetActive(true);
                GameUtility.PageMove(helper.gameObject, true);
                NextPhaseMove(PHASE_RESULT.helper, helper.GetComponent<TweenPosition>().duration);
                NextCollider(false);
            }
            Share.get().sound.PlaySound(0, 25);
            break;

        // If the helper is not yet followed, OK swaps the result block for the follow request; if
        // already followed, it leaves for the menu.
        case "OK":
            if (!Share.get().param.userDetailData.isFollow) {
                GameObject.Find("ResultSuketto").transform.Find("base/result").gameObject.SetActive(false);
                GameObject.Find("ResultSuketto").transform.Find("base/request").gameObject.SetActive(true);
                GameObject.Find("ResultSuketto").transform.Find("base/request/Label").GetComponent<UILabel>().text =
                    string.Format("{0}さんを\nフォローしますか？", Share.get().param.userDetailData.user.nickName);
            }
            else {
                Blind.StartFade(false, gameObject, "GotoMenu", 0.05f);
            }
            Share.get().sound.PlaySound(0, 26);
            break;

        case "YES":
            Share.get().sound.PlaySound(0, 26);
            // The barrier is raised and retryFlg cleared before the follow request, so a later
            // ConnectError lowers the barrier instead of reconnecting.
            Blind.Barrier(true);
            retryFlg = false;
            GameUtility.SendFollowerRegist(gameObject, "ConnectFollowRaid", "ConnectFollowRaid_NG", Share.get().param.userDetailData.userId);
            break;

        case "NO":
            Blind.StartFade(false, gameObject, "GotoMenu", 0.05f);
            Share.get().sound.PlaySound(0, 27);
            break;
        }
    }

    /// <summary>
    /// Success target of the follow request: runs the beginner follow mission check, then sends
    /// pending mission progress or goes to the menu directly.
    /// </summary>
    private void ConnectFollowRaid() {
        Share.get().missionController.missionCheckBeginner7();

        if (Share.get().missionController.SendFlag) {
            Share.get().missionController.SendFlag = false;
            GameUtility.SendMissionUpdate(gameObject, "missionUpdateCompleteRaidFollow", "Error");
        }
        else {
            GotoMenu();
        }
    }

    /// <summary>
    /// Failure target of the follow request. Codes found in the error table show their message,
    /// except codes from 15003 up, which get a cloned error dialog whose OK runs FollowError; codes
    /// not in the table show the raw code.
    /// </summary>
    private void ConnectFollowRaid_NG() {
        ERROR errorText = Share.get().dataTableManager.GetError(NetUtility.code);
        if (errorText != null) {
            if (NetUtility.code >= 15003 ) {
                // フォロー上限のエラー
                Transform obj = DpUtility.Clone((GameObject)Resources.Load("Prefab/ErrorDialog"),
                                                GameObject.Find("PopUpParent").transform, true).transform;
                obj.gameObject.SetActive(true);

                AnimationState state = obj.GetComponentInChildren<Animation>()["DialogMove2"];
                state.time = 0.0f;
                state.speed = 1f;
                obj.GetComponentInChildren<Animation>().Play();

                obj.Find("errorDialog/Text").GetComponent<UILabel>().text = "フォロー枠がいっぱいのため\nフォローできません。";

                Transform OK = obj.Find("errorDialog/Ok");
                // The handler is added only when the OK button has none yet, so FollowError is not
                // registered twice.
                if (OK.GetComponent<UIButton>().onClick.Count == 0) {
                    EventDelegate d = new EventDelegate();
                    d.target = this;
                    d.methodName = "FollowError";
                    OK.GetComponent<UIButton>().onClick.Add(d);
                }
                // Colliders are added at runtime: one the size of the OK button, and a large one
                // on BackGuard that catches taps behind the dialog.
                OK.gameObject.AddComponent(typeof(BoxCollider));
                OK.GetComponent<BoxCollider>().size = new Vector3(192, 80, 0.0f);
                obj.Find("BackGuard").gameObject.AddComponent(typeof(BoxCollider));
                obj.Find("BackGuard").GetComponent<BoxCollider>().size = new Vector3(1000, 1500, 0.0f);
            }
            else {
                Share.get().dlg.Open(errorText.error_message, null, string.Empty);
            }
        }
        else {
	        Share.get().dlg.Open(string.Format("通信エラーです。\n\n(code:{0})", NetUtility.code), null, string.Empty);
		}
        Share.get().sceneManager.ConnectScreenFinish();
    }

        /// <summary>
        /// Disables the pressed OK collider so it cannot fire again, plays the dialog animation
        /// backwards from its end, fades the BGM and leaves for the menu.
        /// </summary>
        private void FollowError() {
        UIButton.current.GetComponent<BoxCollider>().enabled = false;

        // フォローマンがいっぱいです。のオブジェクトを消す
        AnimationState state = GameObject.Find("ErrorDialog").GetComponentInChildren<Animation>()["DialogMove2"];
        state.time = state.length;
        state.speed = -1f;
        GameObject.Find("ErrorDialog").GetComponentInChildren<Animation>().Play();

        // BGMのフェード
        Share.get().sound.FadeOutBgm(13);
        Blind.StartFade(false, gameObject, "GotoMenu", 0.05f);
    }

    /// <summary>
    /// Error target for network calls. With a target and method it only forwards; otherwise a
    /// status of OK with a code from 13001 to 13010 goes to the menu, and anything else reconnects
    /// while retryFlg is set or lowers the barrier when it is not.
    /// </summary>
    public void ConnectError(MonoBehaviour delegateObj, string method){
	    if (delegateObj != null && method != string.Empty) {
            delegateObj.SendMessage(method);
            return;
        }

        Dictionary<string, int> dicError = new Dictionary<string, int>{
            {"OK", 0}
        };

        int selector;
        string key = Share.get().network.GetStatusString();
        if (key != null && dicError.TryGetValue(key, out selector)) {
		    switch(selector) {
		    case 0:
                if (NetUtility.code >= 13001 && NetUtility.code <= 13010) {
                    GotoMenu();
                    return;
                }
                break;
            }
		}

        if (retryFlg) {
            GameUtility.Reconnect();
        }
        else {
            retryFlg = false;
            Blind.Barrier(false);
        }
    }

    // ミッションの更新(フォロー込み)
    private void missionUpdateCompleteRaidFollow(){
        // Completion target of the mission update sent after a follow: clears the pre-reset state
        // and fades to the menu.
        GameUtility.clearMissionPreReset();
        Blind.StartFade(false, gameObject, "GotoMenu", 0.05f);
    }

    /// <summary>
    /// In the tutorial, the scene change waits for the tutorial progress request, with EndTutorial
    /// on success and ConnectError on failure; otherwise it fades out BGM 13 and loads Menu opening
    /// at raid select.
    /// </summary>
    private void GotoMenu() {
        if (gameObject.GetComponent<TutorialRaidResult>()) {
            GameUtility.SendTutorialProgress(gameObject, "EndTutorial", "ConnectError", 7);
            return;
        }

        Share.get().sound.FadeOutBgm(13);
        Share.get().param.MenuTop = "quest_raidSelect";
        Share.get().sceneManager.SetScene("Menu");
    }

    private void ClosedRankPop() {
        NextPhaseMove(NextPhase, SKIP_INTERVAL);
    }

    /// <summary>
    /// Shows or hides the full-screen NextCollider.
    /// </summary>
    private void NextCollider(bool draw) {
        GameObject.Find("Parent").transform.Find("NextCollider").gameObject.SetActive(draw);
    }

    /// <summary>
    /// Returns 1 when x dealt less damage, so List.Sort puts the highest damage first; equal damage
    /// returns 0, and Sort does not keep the order of equal entries.
    /// </summary>
    private int CompareDamage(object x, object y) {
        RaidSukettData a = x as RaidSukettData;
        RaidSukettData b = y as RaidSukettData;

        if (a.damage < b.damage)  {
            return 1;
        }
        else if (a.damage > b.damage) {
            return -1;
        }

        return 0;
    }

    /// <summary>
    /// Tutorial success target: ends the tutorial, then changes scene the same way as GotoMenu.
    /// </summary>
    private void EndTutorial() {
        gameObject.GetComponent<TutorialRaidResult>().TutorialEnd();
        Share.get().sound.FadeOutBgm(13);
        Share.get().param.MenuTop = "quest_raidSelect";
        Share.get().sceneManager.SetScene("Menu");
    }
}
