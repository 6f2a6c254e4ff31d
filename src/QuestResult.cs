using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Driver of the QuestResult scene, on "Controller". Shows what the quest result reply kept in
/// param.resultJoson gave (rank exp, coins, items, a rank up), offers to follow the helper, then
/// goes back to the Menu scene.
/// </summary>
public class QuestResult : MonoBehaviour {
	private enum PHASE_RESULT {
		load = -1,
		connect = 0,
		init,
		count,
		itemInit,
		item,
		next,
		helper,
		idle,
		interval,
	}
	private const float SKIP_INTERVAL = 0.2f;
	/// <summary>
	/// Frames the exp and coin labels take to count up to their values.
	/// </summary>
	private const int COUNT_FRAME = 60;
	// Param.TutorialTextQuest の、リザルトで出す2つ
	private const int TEXT_CARD_EXP = 38;
	private const int TEXT_FOLLOW = 39;
	private PHASE_RESULT phase;
	private PHASE_RESULT NextPhase;
	private float timeCnt;

	private int getExp;
	private int getCoin;
	private int rank;
	private bool rankUp;
	private bool raidFlg;
	private int countExp;
	private int countCoin;
	private List<Param.ItemData> itemList;
	private Transform result;
	private Transform itemParent;
	private UILabel expLabel;
	private UILabel coinLabel;
	private int drawCnt;

	private bool tutorialFlg;
	private TutorialDialog td;
	private bool retryFlg;

	private void Start() {
		Share.get();
		// フェードＩＮ
		Blind.StartFade(false, null, string.Empty, 1f);

		retryFlg = true;
		// The first quest of the tutorial is cleared and its gacha part not begun: its result goes
		// on with the tutorial texts.
		tutorialFlg = Share.get().save.tutorialFlag[(int)Save.TUTORIAL_FLAG.QUESTTUTORIAL] == 1
			&& Share.get().save.tutorialFlag[(int)Param.TUTORIAL_FLG.GACHA] == 0;

		phase = PHASE_RESULT.load;
		StartCoroutine(ResultInit());
	}

	private IEnumerator ResultInit() {
		if (Share.get().sound.bundleBgmMenu == null) {
			int index = Share.get().resource.GetAssetBundleNum("other/" + "BGM_MENU");
			yield return StartCoroutine(Share.get().resource.GetAssetBundle(index));
			Share.get().sound.bundleBgmMenu = Share.get().asset[index].bundle;
		}

		phase = PHASE_RESULT.connect;
	}

	private void Update() {
		switch (phase) {
		case PHASE_RESULT.connect:
			FirstConnect();
			Share.get().sound.PlaySoundBgm(13, false);
			break;
		case PHASE_RESULT.init:
			Share.get().sceneManager.CloseSceneShutter();
			QuestResultInit();
			break;
		case PHASE_RESULT.count:
			Count();
			break;
		case PHASE_RESULT.itemInit:
			drawCnt = 0;
			timeCnt = 0.0f;
			phase = PHASE_RESULT.item;
			break;
		case PHASE_RESULT.item:
			ItemCount();
			break;
		case PHASE_RESULT.next:
			NextCollider(false);
			break;
		case PHASE_RESULT.interval:
			timeCnt -= Time.deltaTime;
			if (timeCnt <= 0f) {
				timeCnt = 0f;
				phase = NextPhase;
			}
			break;
		}
	}

	private void NextPhaseMove(PHASE_RESULT pr, float time=1f) {
		NextPhase = pr;
		timeCnt = time;
		phase = PHASE_RESULT.interval;
	}

	/// <summary>
	/// Reads res[0] of the result reply: get_exp, get_coin, user_rank (the rank after the quest),
	/// raidboss_id, and item[{category_id, item_id, item_count}]. A missing field leaves 0 or
	/// the rank before the quest, which userData still holds.
	/// </summary>
	private void FirstConnect() {
		itemList = new List<Param.ItemData>();
		rank = Share.get().param.userData.lv;
		int raidBossId = 0;

		JSONObject resultJson = Share.get().param.resultJoson;
		if (resultJson && resultJson.Count > 0) {
			JSONObject data = resultJson.list[0];
			data.GetField(ref getExp, "get_exp");
			data.GetField(ref getCoin, "get_coin");
			data.GetField(ref rank, "user_rank");
			data.GetField(ref raidBossId, "raidboss_id");

			JSONObject items = data.GetField("item");
			if (items && items.IsArray) {
				for (int i=0; i<items.Count; ++i) {
					Param.ItemData item = new Param.ItemData();
					items[i].GetField(ref item.id, "item_id");
					items[i].GetField(ref item.kind, "category_id");
					items[i].GetField(ref item.count, "item_count");
					itemList.Add(item);
				}
			}
		}

		rankUp = rank > Share.get().param.userData.lv;
		raidFlg = raidBossId != 0;

		phase = PHASE_RESULT.init;
	}

	private void QuestResultInit() {
		Transform pare = GameObject.Find("ResultParent").transform;
		result = pare.Find("Result");
		result.gameObject.SetActive(true);
		pare.Find("ResultSuketto").gameObject.SetActive(true);

		// ボタン
		UIButton[] uib = pare.GetComponentsInChildren<UIButton>();
		foreach (UIButton button in uib) {
			EventDelegate.Add(button.onClick, OnButton);
		}

		// ボタン
		EventDelegate.Add(pare.Find("NextCollider").GetComponent<UIButton>().onClick, OnButton);
		pare.Find("NextCollider").gameObject.SetActive(true);

		expLabel = result.Find("exp/num").GetComponent<UILabel>();
		expLabel.text = "0";
		coinLabel = result.Find("coin/num").GetComponent<UILabel>();
		coinLabel.text = "0";
		result.Find("rank/num").GetComponent<UILabel>().text = Share.get().param.userData.lv.ToString();
		result.Find("rank/rankUp").gameObject.SetActive(false);
		countExp = 0;
		countCoin = 0;

		drawCnt = 0;
		itemParent = result.Find("getItem/Item");
		for (int i = 0; i < itemList.Count; i++) {
			// Only slots that exist under getItem/Item are prepared; extra items get no icon.
			// Each slot is hidden until ItemCount reveals it.
			if (itemParent.Find(i.ToString())) {
				ItemDraw(i, itemList[i]);
				itemParent.Find(i.ToString() + "/num").GetComponent<UILabel>().text = "×" + itemList[i].count;
				itemParent.Find(i.ToString()).GetComponent<Animation>().enabled = false;
				itemParent.Find(i.ToString()).gameObject.SetActive(false);
			}
		}

		// 助っ人
		Transform baseSuket = pare.Find("ResultSuketto/base");
		Param.UserDetailData helper = Share.get().param.userDetailData;
		baseSuket.Find("helper/name").GetComponent<UILabel>().text = helper.user.nickName;
		baseSuket.Find("helper/rank/num").GetComponent<UILabel>().text = helper.user.lv.ToString();
		if (helper.user.deckData.Count > 0 && helper.user.deckData[0].card[0] != null) {
			Param.CardData card = helper.user.deckData[0].card[0];
			GameUtility.SetCardTextureIcon(card.No, baseSuket.Find("helper/Icon_card/card_icon").GetComponent<UITexture>());
			baseSuket.Find("helper/Icon_card/Label").GetComponent<UILabel>().text = GameUtility.GetLevelString(card.No, card.lv, card.overLimit);
		}
		baseSuket.Find("request/Label").GetComponent<UILabel>().text =
			string.Format("{0}さんを\nフォローしますか？", helper.user.nickName);
		// Built while hidden; it is shown later by the "Next" button.
		pare.Find("ResultSuketto").gameObject.SetActive(false);

		// idle keeps Update from doing anything until the fade calls InitEnd.
		phase = PHASE_RESULT.idle;
		Blind.StartFade(true, gameObject, "InitEnd", 0.05f);
	}

	/// <summary>
	/// Called by name at the end of the fade.
	/// </summary>
	private void InitEnd() {
		NextPhaseMove(PHASE_RESULT.count, 1.0f);
	}

	/// <summary>
	/// Counts the exp and coin labels up by a 60th of their value a frame (at least 1).
	/// </summary>
	private void Count() {
		countExp = Mathf.Min(getExp, countExp + Mathf.Max(1, getExp / COUNT_FRAME));
		countCoin = Mathf.Min(getCoin, countCoin + Mathf.Max(1, getCoin / COUNT_FRAME));
		expLabel.text = countExp.ToString();
		coinLabel.text = countCoin.ToString();

		if (countExp >= getExp && countCoin >= getCoin) {
			RankDraw();
			NextPhaseMove(PHASE_RESULT.itemInit, 1.0f);
		}
	}

	private void RankDraw() {
		result.Find("rank/num").GetComponent<UILabel>().text = rank.ToString();
		if (rankUp) {
			result.Find("rank/rankUp").gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Reveals one item a second.
	/// </summary>
	private void ItemCount() {
		timeCnt -= Time.deltaTime;
		if (timeCnt <= 0f) {
			if (drawCnt < itemList.Count) {
				Transform child = itemParent.Find(drawCnt.ToString());
				if (child) {
					// Starting at the end with speed -1 plays the ResultItem clip backwards.
					AnimationState state = child.GetComponent<Animation>()["ResultItem"];
					state.time = state.length;
					state.speed = -1f;
					child.GetComponent<Animation>().Play();
					child.gameObject.SetActive(true);
					child.GetComponent<Animation>().enabled = true;
					Share.get().sound.PlaySound(0, 39);
				}
				timeCnt = 1.0f;
				drawCnt++;
			}
			else {
				drawCnt = 0;
				phase = PHASE_RESULT.next;
				TutorialCardExp();
			}
		}
	}

	private void ItemDraw(int num, Param.ItemData item) {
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
	/// One handler for every button; it switches on the clicked GameObject name.
	/// </summary>
	public void OnButton() {
		switch (UIButton.current.name) {
		case "NextCollider":
			switch (phase) {
			// A tap during the count shows the final values at once.
			case PHASE_RESULT.count:
				countExp = getExp;
				countCoin = getCoin;
				expLabel.text = countExp.ToString();
				coinLabel.text = countCoin.ToString();
				RankDraw();
				NextPhaseMove(PHASE_RESULT.itemInit, SKIP_INTERVAL);
				Share.get().sound.PlaySound(0, 25);
				break;
			case PHASE_RESULT.item:
				if (drawCnt >= itemList.Count) {
					break;
				}

				// Shows all remaining items at once, without their animation.
				while (drawCnt < itemList.Count) {
					Transform child = itemParent.Find(drawCnt.ToString());
					if (child) {
						child.GetComponent<Animation>().enabled = false;
						child.GetComponent<UITexture>().alpha = 1f;
						child.gameObject.SetActive(true);
					}
					drawCnt++;
				}

				NextPhaseMove(PHASE_RESULT.next, SKIP_INTERVAL);
				drawCnt = 0;
				Share.get().sound.PlaySound(0, 25);

				TutorialCardExp();
				break;
			}
			break;

		case "Next":
			// 助っ人をフォローできなければ直でメニューへ
			if (Share.get().param.userDetailData.isFollow || Share.get().param.userDetailData.userId == 0) {
				Blind.StartFade(false, gameObject, "GotoMenu", 0.05f);
			}
			else {
				HelperPage();
			}
			Share.get().sound.PlaySound(0, 25);
			break;

		case "YES":
			Share.get().sound.PlaySound(0, 26);
			Blind.Barrier(true);
			// Cleared before the follow request so ConnectError does not reconnect and retry it.
			retryFlg = false;
			GameUtility.SendFollowerRegist(gameObject, "ConnectFollow", "ConnectFollow_NG", Share.get().param.userDetailData.userId);
			break;

		case "NO":
			Blind.StartFade(false, gameObject, "GotoMenu", 0.05f);
			Share.get().sound.PlaySound(0, 27);
			break;
		}
	}

	private void HelperPage() {
		Transform pare = GameObject.Find("ResultParent").transform;
		// The result slides out to the left and the helper page in from the right.
		GameUtility.PageMove(pare.Find("Result").gameObject, false, false);
		Transform helper = pare.Find("ResultSuketto");
		helper.gameObject.SetActive(true);
		GameUtility.PageMove(helper.gameObject, true, false);
		// The helper phase has no case in Update, so the buttons drive it.
		NextPhaseMove(PHASE_RESULT.helper, helper.GetComponent<TweenPosition>().duration);
		NextCollider(false);
	}

	private void ConnectFollow() {
		Share.get().missionController.missionCheckBeginner7();

		if (Share.get().missionController.SendFlag) {
			Share.get().missionController.SendFlag = false;
			GameUtility.SendMissionUpdate(gameObject, "missionUpdateCompleteFollow", "Error");
		}
		else {
			GotoMenu();
		}
	}

	private void ConnectFollow_NG() {
		ERROR errorText = Share.get().dataTableManager.GetError(NetUtility.code);
		if (errorText != null) {
			Share.get().dlg.Open(errorText.error_message, null, string.Empty);
		}
		else {
			Share.get().dlg.Open(string.Format("通信エラーです。\n\n(code:{0})", NetUtility.code), null, string.Empty);
		}
		Share.get().sceneManager.ConnectScreenFinish();
	}

	// ミッションの更新(フォロー込み)
	private void missionUpdateCompleteFollow(){
		GameUtility.clearMissionPreReset();
		Blind.StartFade(false, gameObject, "GotoMenu", 0.05f);
	}

	/// <summary>
	/// Called by Dlg when its dialog closes. When a callback target and method are given it is
	/// called instead; otherwise the last request is retried, except after a follow attempt, which
	/// just lifts the input barrier.
	/// </summary>
	public void ConnectError(string text, MonoBehaviour delegateObj, string method) {
		if (delegateObj != null && method != string.Empty) {
			delegateObj.SendMessage(method);
			return;
		}

		if (retryFlg) {
			GameUtility.Reconnect();
		}
		else {
			Blind.Barrier(false);
		}
	}

	/// <summary>
	/// The tutorial goes on from the home page (its gacha part); after a raid was found the raid
	/// page opens; otherwise the quest page.
	/// </summary>
	private void GotoMenu() {
		Share.get().sound.FadeOutBgm(13);
		if (tutorialFlg) {
			Share.get().param.MenuTop = "home_top";
		}
		else if (raidFlg) {
			Share.get().param.MenuTop = "quest_raidSelect";
		}
		else {
			Share.get().param.MenuTop = "quest_top";
		}
		Share.get().sceneManager.SetScene("Menu");
	}

	private void NextCollider(bool draw) {
		GameObject.Find("ResultParent").transform.Find("NextCollider").gameObject.SetActive(draw);
	}

	#region チュートリアル
	/// <summary>
	/// After the items of the first quest: the card exp text, then the helper page with the
	/// follow text, then the menu. The dialog's barrier keeps the result's buttons out of reach.
	/// </summary>
	private void TutorialCardExp() {
		if (!tutorialFlg) {
			return;
		}
		td = GameObject.Find("PopUpParent").transform.Find("TutorialPop").GetComponent<TutorialDialog>();
		Share.get().param.TutorialTextQuestInit();
		Share.get().param.tutorialCnt = TEXT_CARD_EXP;
		td.Open(Share.get().param.TutorialTextQuest[Share.get().param.tutorialCnt], gameObject, "TutorialFollow", Vector3.zero, Vector3.zero, Vector3.zero);
	}

	private void TutorialFollow() {
		HelperPage();
		// 練習用の助っ人なのでフォローはしない。ダイアログは開いたまま次のテキストへ
		Share.get().param.tutorialCnt = TEXT_FOLLOW;
		td.SetText(Share.get().param.TutorialTextQuest[Share.get().param.tutorialCnt], gameObject, "TutorialEnd", Vector3.zero, Vector3.zero, Vector3.zero);
	}

	private void TutorialEnd() {
		td.Close();
		Share.get().param.tutorialCnt = 0;
		Blind.StartFade(false, gameObject, "GotoMenu", 0.05f);
	}
	#endregion
}
