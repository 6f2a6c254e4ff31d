/*
 * Runs the quest menu: a map of areas, the quest list, helper choice, deck choice, the raid list
 * and the event pages, each opened through PageInit by page name and torn down by Term. Forward
 * moves go through MovePage, which stores the target in nextPageName and fades the Blind out,
 * whose callback QuestPageChange hands that name to MenuController; back moves pick their target
 * from nowSubPage, raidMode, the shared quest type and backPage. Pages that need server data open
 * the connecting popup, send a request naming success and failure methods on this object, and
 * build the page when the reply arrives. Starting a quest is a two-step request chain counted by
 * questConnect, then a download of only the needed resources and a scene change. Values chosen on
 * earlier pages (NowDungeon, NowQuest, selectHelper, useEnergy, questType, eventId) are read by
 * later ones, so the pages must be passed through in order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*
  概要

  クエスト画面のスクリプト。マップ、クエスト選択、助っ人選択、デッキ選択、
  レイド選択、イベント選択の各ページとクエスト開始までの通信を行う。

*/

public class MenuQuest : MonoBehaviour {

	/// <summary>
	/// イベントページの戻るボタンの行き先
	/// limitedEvent_1 : お知らせ(ホーム)から開いた
	/// limitedEvent_2 : イベント一覧から開いた
	/// </summary>
	public enum BACK_BUTTON_PAGE {
		limitedEvent_1 = 0,
		limitedEvent_2,
	}

	// 3回失敗したらタイトルへ
	private const int RESOURCE_RETRY_MAX = 3;

	// 難易度の表示名
	private static readonly string[] LEVEL_NAME = { "ノーマル", "ハード", "エキスパート" };

	// クエスト前に開いていたエリア数(マップアニメーション用)
	private static int beforeClearArea = 0;
	// マップごとのスクロール位置
	private static Dictionary<int, float> mapScroll = new Dictionary<int, float>();

	/// <summary>
	/// Resolved once in Awake; every page is looked up as a child of this, by names such as
	/// "quest_top" or "quest_" + nowSubPage.
	/// </summary>
	private Transform menuParent;
	/// <summary>
	/// Set by MovePage, or directly before an event-detail request; QuestPageChange reads it only
	/// when the fade ends, so it must be set before the fade completes.
	/// </summary>
	private string nextPageName;
	/// <summary>
	/// Holds the page name without the "quest_" prefix, and is used both to pick a case in Term and
	/// OnButtonBack and to rebuild the page path in the list handlers.
	/// </summary>
	private string nowSubPage = string.Empty;

	// 選択中の助っ人
	private Param.HelperData selectHelper;
	// レイドを選んでいるか
	private bool raidMode = false;
	// レイドで使うエナジー
	private int useEnergy = (int)Param.RAID_SELECT_MODE.energy_1;
	// ミッション表示切り替え
	private bool questView = true;

	// イベントページ
	private EVENT selectEvent;
	/// <summary>
	/// The information_id of the chosen event row, or 0 when no row matched; passed to the rules
	/// popup.
	/// </summary>
	private int infomationId;
	/// <summary>
	/// Defaults to the event list, so the event pages go back there unless SetEventPageMoveData is
	/// given limitedEvent_1.
	/// </summary>
	private BACK_BUTTON_PAGE backPage = BACK_BUTTON_PAGE.limitedEvent_2;

	// クエスト開始通信の段階
	private int questConnect = 0;
	/// <summary>
	/// Counts failed downloads within one quest start; QuestStart resets it to 0.
	/// </summary>
	private int resouceRetry = 0;
	/// <summary>
	/// The retry dialog cloned by LoadFinish; OnButtonPop00 plays its close animation and destroys
	/// it.
	/// </summary>
	private GameObject popupObj;

	/// <summary>
	/// Runs before any PageInit or Term call, which all need menuParent to find their page objects.
	/// </summary>
	void Awake() {
		menuParent = GameObject.Find("MenuParent").transform;
	}

	//外部からこの関数を呼び出すとそのページに応じた初期化を行う
	public void PageInit(string pageName) {
		// Stored first because the handlers bound during the init below, and the network callbacks
		// that arrive later, read it to know which page is open.
		nowSubPage = pageName;
		switch (pageName) {
		case "top":
			QuestTopConnect();
			break;
		case "questSelect":
			// Opening the plain quest list resets raid mode, the quest type to NORMAL and eventId
			// to 0, so the later start request and the back button treat the run as a normal
			// quest.
			raidMode = false;
			Share.get().param.userData.questType = (int)Param.QUEST_TYPE.NORMAL;
			Share.get().param.userData.eventId = 0;
			QuestSelectInit();
			break;
		case "sukettoSelect":
			SukettoSelectInit();
			break;
		case "deckSelect":
			DeckSelectInit();
			break;
		case "raidSelect":
			// The map, the raid list and the event list do not draw here; each waits for its
			// server reply and draws in the success callback.
			RaidSelectConnect();
			break;
		case "eventSelect":
			EventSelectConnect();
			break;
		case "dayEvent":
			// Day events use the WEEK quest type and limited events the LIMITED type;
			// QuestStartConnect and OnButtonBack branch on this value.
			raidMode = false;
			Share.get().param.userData.questType = (int)Param.QUEST_TYPE.WEEK;
			EventQuestInit("quest_dayEvent", QuestList.SELECT_KIND.WEEK_QUEST);
			break;
		case "limitedEvent":
			raidMode = false;
			Share.get().param.userData.questType = (int)Param.QUEST_TYPE.LIMITED;
			EventQuestInit("quest_limitedEvent", QuestList.SELECT_KIND.EVENT_QUEST);
			break;
		}
		// 端末の戻るボタン
		gameObject.GetComponent<DpBackButton>().delegateObj = gameObject;
		gameObject.GetComponent<DpBackButton>().methodName = "OnButtonBack";
	}

	//後片付け
	public void Term() {
		// Stops any pending Invoke calls on this behaviour before the page is torn down.
		CancelInvoke();
		switch (nowSubPage) {
		case "top":
			// 今のスクロール位置を覚えておく
			Transform map = menuParent.Find("quest_top/map_" + string.Format("{0:D2}", Share.get().param.userData.NowMap));
			if (map != null && map.Find("ScrollView") != null) {
				ClipMove(map.Find("ScrollView").GetComponent<UIPanel>());
			}
			break;
		case "questSelect":
			// Each list is cleared on leaving so its next Init starts from an empty grid.
			menuParent.Find("quest_questSelect").GetComponentInChildren<QuestList>().ListClear();
			break;
		case "sukettoSelect":
			menuParent.Find("quest_sukettoSelect").GetComponentInChildren<HelperList>().ListClear();
			break;
		case "raidSelect":
			menuParent.Find("quest_raidSelect").GetComponentInChildren<QuestList>().ListClear();
			break;
		case "eventSelect":
			menuParent.Find("quest_eventSelect/scroll").GetComponent<EventList>().ListClear();
			break;
		case "dayEvent":
			menuParent.Find("quest_dayEvent").GetComponentInChildren<QuestList>().ListClear();
			break;
		case "limitedEvent":
			menuParent.Find("quest_limitedEvent").GetComponentInChildren<QuestList>().ListClear();
			break;
		}
		// Cleared so a later Term or a stray back press matches no case until PageInit runs again.
		nowSubPage = string.Empty;
	}

	#region ページ遷移
	/// <summary>
	/// Only stores the target; nothing moves until a fade ends with a call to QuestPageChange.
	/// </summary>
	public void MenuQuestNextPageNameChange(string page) {
		nextPageName = page;
	}

	// Blindのフェード後に呼ばれる
	public void QuestPageChange() {
		// Uses whatever nextPageName holds when the fade ends, so a MovePage made before then
		// replaces the target.
		gameObject.GetComponent<MenuController>().PageChange(nextPageName);
	}

	void MovePage(string page) {
		nextPageName = page;
		// Fades out with this object and "QuestPageChange" as the callback, so the page changes
		// only after the screen is covered.
		Blind.StartFade(false, gameObject, "QuestPageChange", 0.05f);
	}

	// 戻るボタン
	public void OnButtonBack() {
		// Ignored while a fade runs, which keeps a second press from queuing a second page change.
		if (Blind.isFadeing()) {
			return;
		}
		Share.get().sound.PlaySound(0, 27, 0.0f);
		switch (nowSubPage) {
		case "questSelect":
		case "raidSelect":
		case "eventSelect":
			MovePage("quest_top");
			break;
		case "sukettoSelect":
			// Raid mode is checked before the quest type because a raid run does not change
			// questType, which may still hold an event value from an earlier page.
			if (raidMode) {
				MovePage("quest_raidSelect");
			} else if (Share.get().param.userData.questType == (int)Param.QUEST_TYPE.WEEK) {
				MovePage("quest_dayEvent");
			} else if (Share.get().param.userData.questType == (int)Param.QUEST_TYPE.LIMITED) {
				MovePage("quest_limitedEvent");
			} else {
				MovePage("quest_questSelect");
			}
			break;
		case "deckSelect":
			MovePage("quest_sukettoSelect");
			break;
		case "dayEvent":
		case "limitedEvent":
			// An event page opened from the home notices returns home and restarts that BGM; one
			// opened from the event list returns to the list.
			if (backPage == BACK_BUTTON_PAGE.limitedEvent_1) {
				Share.get().sound.PlaySoundBgm(7, false);
				MovePage("home_top");
			} else {
				MovePage("quest_eventSelect");
			}
			break;
		}
	}
	#endregion

	#region マップ(quest_top)
	void QuestTopConnect() {
		// The success and failure method names are called back on this gameObject, so renaming
		// QuestInfoConnect or QuestInfoConnect_NG breaks the reply.
		gameObject.GetComponent<MenuController>().OpenConnectingPopup();
		GameUtility.SendQuestInfo(gameObject, "QuestInfoConnect", "QuestInfoConnect_NG");
	}

	void QuestInfoConnect() {
		// Runs before the popup closes and the map is drawn, so whatever it stores in the shared
		// params is in place for DrawMap.
		Connect.ConnectQuestData();
		gameObject.GetComponent<MenuController>().CloseConnectingPopup();
		QuestTopInit();
	}

	void QuestInfoConnect_NG() {
		// Passes true because the page was still covered by the Blind while opening, so the dialog
		// fades it back in.
		ConnectErrorDialog(true);
	}

	void QuestTopInit() {
		Transform top = menuParent.Find("quest_top");
		// Map numbers start at 1 in the object names and GetClearArea takes NowMap - 1, so 0 or
		// below is lifted to 1.
		if (Share.get().param.userData.NowMap <= 0) {
			Share.get().param.userData.NowMap = 1;
		}
		DrawMap();

		// Includes inactive buttons; OnButtonQuestTop tells them apart by name.
		foreach (UIButton button in top.GetComponentsInChildren<UIButton>(true)) {
			EventDelegate.Add(button.onClick, OnButtonQuestTop);
		}

		Blind.StartFade(true, null, string.Empty, 0.05f);

		// クリア後のマップ演出
		if (Share.get().param.mapAnim && top.GetComponent<QuestAnimation>() != null) {
			top.GetComponent<QuestAnimation>().AnimationPaly(beforeClearArea);
		}

		// クエスト選択チュートリアル(マップのエリアを指す)
		TutorialCheck(0);
	}

	/// <summary>
	/// 今のマップだけ表示し、開いているエリアまでのステージを出す
	/// </summary>
	void DrawMap() {
		Transform top = menuParent.Find("quest_top");
		int nowMap = Share.get().param.userData.NowMap;
		// Area numbers run on across maps: with 3 dungeons on map 1 and 4 on map 2, clearArea on
		// map 2 is 7, so stages up to 7 and arrows up to 6 show, and the player icon sits on stage
		// 7.
		int clearArea = GetClearArea(nowMap - 1);

		for (int i = 0; i < top.childCount; i++) {
			Transform map = top.GetChild(i);
			string[] mapName = map.name.Split('_');
			int mapNo = 0;
			// Only children named exactly "map_<number>" count as maps; any other child is left as
			// it is.
			if (mapName.Length != 2 || mapName[0] != "map" || !int.TryParse(mapName[1], out mapNo)) {
				continue;
			}
			map.gameObject.SetActive(mapNo == nowMap);
			if (mapNo != nowMap) {
				continue;
			}

			Transform scrollObj = map.Find("ScrollView/ScrollObj");
			for (int j = 0; j < scrollObj.childCount; j++) {
				Transform stage = scrollObj.GetChild(j);
				string[] s = stage.name.Split('_');
				int num = 0;
				// Stage children must be "<prefix>_<number>"; anything else is skipped and keeps
				// its current active state.
				if (s.Length != 2 || !int.TryParse(s[1], out num)) {
					continue;
				}
				if (s[0] == "maparrow") {
					// 次のエリアへの道は開いている所だけ
					stage.gameObject.SetActive(num < clearArea);
					if (num < clearArea && stage.GetComponent<UIProgressBar>() != null) {
						stage.GetComponent<UIProgressBar>().value = 1f;
					}
				} else {
					stage.gameObject.SetActive(num <= clearArea);
					// 一番先のエリアにプレイヤーを置く
					if (stage.Find("humanoidicon") != null) {
						// The icon goes only on the furthest open stage, and never on a "dot"
						// stage even if its number matches.
						stage.Find("humanoidicon").gameObject.SetActive(num == clearArea && s[0] != "dot");
					}
				}
			}

			// 前回のスクロール位置
			UIPanel panel = map.Find("ScrollView").GetComponent<UIPanel>();
			if (mapScroll.ContainsKey(mapNo)) {
				float x = mapScroll[mapNo];
				// The panel is moved left by x and its clip offset right by x together, which
				// keeps the content shifted by x inside the same visible window.
				panel.transform.localPosition = new Vector3(-x, panel.transform.localPosition.y, panel.transform.localPosition.z);
				panel.clipOffset = new Vector2(x, panel.clipOffset.y);
			}
		}

		// 難易度
		int modeMax = GetModeMax(nowMap - 1);
		// Clamps NowLevel into 0 .. modeMax - 1; with modeMax 2 a stored level of 2 becomes 1, and
		// a negative level becomes 0.
		if (Share.get().param.userData.NowLevel >= modeMax) {
			Share.get().param.userData.NowLevel = modeMax - 1;
		}
		if (Share.get().param.userData.NowLevel < 0) {
			Share.get().param.userData.NowLevel = 0;
		}
		SetLabel(top, "levelButton/Label", LevelName(Share.get().param.userData.NowLevel));
		// The arrows are hidden on the first and last map, matching the bounds checked in
		// OnButtonQuestTop.
		SetActive(top, "mapLeft", nowMap > 1);
		SetActive(top, "mapRight", nowMap < Share.get().param.mapMax);
	}

	void OnButtonQuestTop() {
		if (Blind.isFadeing()) {
			return;
		}
		// The pressed button is read from UIButton.current, so this only works as an onClick
		// handler.
		string name = UIButton.current.name;
		Share.get().sound.PlaySound(0, 25, 0.0f);
		switch (name) {
		case "raidButton":
			MovePage("quest_raidSelect");
			return;
		case "eventButton":
			// チュートリアル未完了時はダイアログ
			if (Share.get().save.tutorialFlag[Share.get().save.tutorialFlag.Length - 1] == 0) {
				gameObject.GetComponent<TutorialMenu>().TutorialLimitDialogOpen();
				return;
			}
			MovePage("quest_eventSelect");
			return;
		case "mapLeft":
			if (Share.get().param.userData.NowMap > 1) {
				Share.get().param.userData.NowMap--;
				DrawMap();
			}
			return;
		case "mapRight":
			if (Share.get().param.userData.NowMap < Share.get().param.mapMax) {
				Share.get().param.userData.NowMap++;
				DrawMap();
			}
			return;
		case "levelButton":
			int modeMax = GetModeMax(Share.get().param.userData.NowMap - 1);
			// Cycles the difficulty: with modeMax 3 the level goes 0, 1, 2, 0; GetModeMax never
			// returns 0, so the modulo is safe from division by zero.
			Share.get().param.userData.NowLevel = (Share.get().param.userData.NowLevel + 1) % modeMax;
			DrawMap();
			return;
		}

		// エリアのボタンは「mapMM_DDDD」
		string[] s = name.Split('_');
		int dungeon = 0;
		// A button such as "map01_0005" sets NowDungeon to 5; "maparrow" buttons and names without
		// a number after the underscore do nothing.
		if (s.Length == 2 && s[0].StartsWith("map") && s[0] != "maparrow" && int.TryParse(s[1], out dungeon)) {
			Share.get().param.userData.NowDungeon = dungeon;
			MovePage("quest_questSelect");
		}
	}

	/// <summary>
	/// 指定したマップ(0から)までに開いているエリアの数。エリア番号はマップをまたいで続く
	/// </summary>
	public int GetClearArea(int map) {
		int area = 0;
		List<Param.MapData> mapData = Share.get().param.mapData;
		for (int i = 0; i <= map && i < mapData.Count; i++) {
			area += mapData[i].dungeonState.Count;
		}
		return area;
	}

	/// <summary>
	/// マップのスクロール位置が変わった時に呼ばれ、位置を覚えておく
	/// </summary>
	public void ClipMove(UIPanel panel) {
		if (panel == null || panel.transform.parent == null) {
			return;
		}
		string[] mapName = panel.transform.parent.name.Split('_');
		int mapNo = 0;
		if (mapName.Length == 2 && int.TryParse(mapName[1], out mapNo)) {
			mapScroll[mapNo] = panel.clipOffset.x;
		}
	}

	/// <summary>
	/// Falls back to 1 when the table is missing, the map is out of range or the entry is not
	/// positive, so there is always at least level 0.
	/// </summary>
	int GetModeMax(int map) {
		int[] modeMax = Share.get().param.modeMax;
		if (modeMax == null || map < 0 || map >= modeMax.Length || modeMax[map] <= 0) {
			return 1;
		}
		return modeMax[map];
	}

	/// <summary>
	/// Out-of-range levels give an empty label instead of an exception.
	/// </summary>
	string LevelName(int level) {
		if (level >= 0 && level < LEVEL_NAME.Length) {
			return LEVEL_NAME[level];
		}
		return string.Empty;
	}
	#endregion

	#region クエスト選択(quest_questSelect)
	void QuestSelectInit() {
		Transform page = menuParent.Find("quest_questSelect");
		QuestList list = page.GetComponentInChildren<QuestList>();
		// Resets to the quest view so a page opened after the challenge view starts on the quests;
		// the kind must be set before Init builds the rows.
		questView = true;
		list.SetKind(QuestList.SELECT_KIND.QUEST);
		list.Init();

		// The title comes from the dungeon master for the current dungeon and level; with no match
		// the title is left empty.
		QUEST_DUNGEON dungeon = Share.get().dataTableManager.GetQuestDungeon(Share.get().param.userData.NowDungeon, Share.get().param.userData.NowLevel);
		SetLabel(page, "title/Label", dungeon != null ? dungeon.name : string.Empty);
		SetLabel(page, "level/Label", LevelName(Share.get().param.userData.NowLevel));

		// Buttons inside the list grid get the row handler and all other buttons on the page get
		// the page handler.
		SetButtons(page, list.grid, OnButtonQuestPage, OnButtonQuestSelect);
		Blind.StartFade(true, null, string.Empty, 0.05f);

		// チュートリアル(一番上のクエストを指す)
		TutorialCheck(1);
	}

	// クエスト一覧・イベントクエスト一覧のページのボタン
	void OnButtonQuestPage() {
		if (Blind.isFadeing()) {
			return;
		}
		switch (UIButton.current.name) {
		case "BackButton":
			OnButtonBack();
			break;
		case "challengeButton":
			// クエストとチャレンジミッションの表示切り替え
			questView = !questView;
			menuParent.Find("quest_" + nowSubPage).GetComponentInChildren<QuestList>().ChangeList(questView);
			Share.get().sound.PlaySound(0, 25, 0.0f);
			break;
		case "ButtonRules":
			OpenEventRules();
			break;
		case "ButtonRanking":
		// "Button_64_00" is the ranking button on the ended-event panel, which EventQuestInit
		// shows only when displayType is 3.
		case "Button_64_00":
			OpenEventRanking();
			break;
		case "ButtonReward":
			MenuController.PopUpBlind(true);
			// The popup calls EventPopupClosed on this object when it closes, which lowers the
			// popup blind raised here.
			GameObject.Find("PopUpParent").transform.Find("quest_event_reward").GetComponent<EventReward>().Open(gameObject, "EventPopupClosed");
			Share.get().sound.PlaySound(0, 25, 0.0f);
			break;
		}
	}

	// クエストの行を押した
	public void OnButtonQuestSelect() {
		if (Blind.isFadeing() || UIButton.current == null) {
			return;
		}
		QuestList list = menuParent.Find("quest_" + nowSubPage).GetComponentInChildren<QuestList>();
		// The number in the row name is the quest id; 0 or -1 means the press did not come from a
		// numbered row.
		int questId = GetRowNumber(UIButton.current.transform, list.grid);
		if (questId <= 0 && list.GetListObj(0) != null) {
			// 行が取れない時(チュートリアルで雛形を押した時)は先頭
			questId = GetRowNumber(list.GetListObj(0).transform, list.grid);
		}
		if (questId <= 0) {
			return;
		}

		// カードカンスト時はポップアップ
		if (CardMaxCheck()) {
			return;
		}

		int stamina = 0;
		// The plain list costs the quest master's stamina, while the event pages cost the event
		// quest's point; either way NowLevel is set to the quest's level.
		if (nowSubPage == "questSelect") {
			QUEST quest = Share.get().dataTableManager.GetQuestMaster(questId);
			stamina = quest.stamina;
			Share.get().param.userData.NowLevel = quest.dungeon_level;
		} else {
			EVENT_QUEST quest = Share.get().dataTableManager.GetEventQuestMaster(questId);
			stamina = quest.point;
			Share.get().param.userData.NowLevel = quest.dungeon_level;
		}
		// With 10 stamina and a cost of 12 the dialog opens and the page stays; NowQuest is
		// written only after this check passes.
		if (Share.get().param.userData.stamina < stamina) {
			Share.get().sound.PlaySound(0, 27, 0.0f);
			Share.get().dlg.Open("スタミナが足りません。");
			return;
		}

		Share.get().param.userData.NowQuest = questId;
		raidMode = false;
		Share.get().sound.PlaySound(0, 25, 0.0f);
		MovePage("quest_sukettoSelect");
	}
	#endregion

	#region 助っ人選択(quest_sukettoSelect)
	void SukettoSelectInit() {
		Transform page = menuParent.Find("quest_sukettoSelect");
		HelperList list = page.GetComponentInChildren<HelperList>();
		// フォローがいなければその他の助っ人から
		list.isForrowView = list.IsFollows();
		// isForrowView must be set before Init, which builds the rows of that tab.
		list.Init();
		DrawHelperTab(page, list);

		SetButtons(page, list.grid, OnButtonSukettoPage, OnButtonHelperSelect);
		// Calls the shared page move helper for this page before the Blind fades in.
		GameUtility.PageMove(page.gameObject, true, false);
		Blind.StartFade(true, null, string.Empty, 0.05f);

		// チュートリアル(先頭の助っ人を指す)
		TutorialCheck(2);
	}

	void DrawHelperTab(Transform page, HelperList list) {
		// The empty marker depends on the whole helper list, not on the tab that is shown.
		SetActive(page, "NoItem", Share.get().param.HelperList.Count == 0);
		SetLabel(page, "title/Label", list.isForrowView ? "フォロー" : "助っ人");
	}

	void OnButtonSukettoPage() {
		if (Blind.isFadeing()) {
			return;
		}
		Transform page = menuParent.Find("quest_sukettoSelect");
		HelperList list = page.GetComponentInChildren<HelperList>();
		switch (UIButton.current.name) {
		case "BackButton":
			OnButtonBack();
			return;
		case "tab_follow":
			list.isForrowView = true;
			break;
		case "tab_helper":
			list.isForrowView = false;
			break;
		default:
			return;
		}
		Share.get().sound.PlaySound(0, 25, 0.0f);
		list.Init();
		DrawHelperTab(page, list);
		// Passes null for the page handler so only the rows rebuilt by Init are bound again; the
		// page buttons keep the handler bound in SukettoSelectInit.
		SetButtons(page, list.grid, null, OnButtonHelperSelect);
	}

	// 助っ人の行を押した
	public void OnButtonHelperSelect() {
		if (UIButton.current == null) {
			return;
		}
		HelperList list = menuParent.Find("quest_sukettoSelect").GetComponentInChildren<HelperList>();
		// Unlike quest ids, row 0 is valid here, so only -1 sends the press to the first row.
		int rowNum = GetRowNumber(UIButton.current.transform, list.grid);
		if (rowNum < 0 && list.GetListObj(0) != null) {
			rowNum = GetRowNumber(list.GetListObj(0).transform, list.grid);
		}
		if (rowNum < 0) {
			return;
		}
		// Maps the visible row to an index into the shared HelperList, which may differ from the
		// row number when a tab filters the list.
		int listNum = list.GetListNum(rowNum);
		if (listNum < 0) {
			return;
		}
		Param.HelperData helper = Share.get().param.HelperList[listNum];

		// クールダウン中の助っ人は選べない
		if (!string.IsNullOrEmpty(helper.coolDown) && helper.coolDown != "0") {
			Share.get().sound.PlaySound(0, 27, 0.0f);
			Share.get().dlg.Open("この助っ人はクールダウン中です。\n(" + helper.coolDown + ")");
			return;
		}

		selectHelper = helper;
		// イベントの結果送信は助っ人をこの番号で読む
		Share.get().param.helperNum = listNum;
		Share.get().sound.PlaySound(0, 25, 0.0f);
		MovePage("quest_deckSelect");
	}
	#endregion

	#region デッキ選択(quest_deckSelect)
	void DeckSelectInit() {
		Transform page = menuParent.Find("quest_deckSelect");
		DrawDeck(page);

		foreach (UIButton button in page.GetComponentsInChildren<UIButton>(true)) {
			EventDelegate.Add(button.onClick, OnButtonDeckSelect);
		}
		GameUtility.PageMove(page.gameObject, true, false);
		Blind.StartFade(true, null, string.Empty, 0.05f);

		// チュートリアル(クエスト開始ボタンを指す)
		TutorialCheck(3);
	}

	void DrawDeck(Transform page) {
		Param.UserData user = Share.get().param.userData;
		// An out-of-range deck index, for example after decks were removed, falls back to deck 0.
		if (user.useDeck >= user.deckData.Count) {
			user.useDeck = 0;
		}
		Param.DeckData deck = user.deckData[user.useDeck];
		SetLabel(page, "deck/deckNo", "デッキ" + (user.useDeck + 1));
		for (int i = 0; i < deck.card.Length; i++) {
			Transform cardObj = page.Find("deck/card" + (i + 1));
			if (cardObj == null) {
				continue;
			}
			// Empty slots, null or with a card number of 0 or less, are hidden instead of showing
			// a stale icon.
			if (deck.card[i] != null && deck.card[i].No > 0) {
				cardObj.gameObject.SetActive(true);
				GameUtility.SetCardTextureIcon(deck.card[i].No, cardObj.GetComponent<UITexture>());
			} else {
				cardObj.gameObject.SetActive(false);
			}
		}
		if (page.Find("deck/mychara") != null) {
			GameUtility.SetMycharIconTexture(deck.mychar.id, page.Find("deck/mychara").GetComponent<UITexture>());
		}
		// The helper part is drawn only once a helper has been chosen; before that it keeps
		// whatever it showed.
		if (selectHelper != null) {
			SetLabel(page, "helper/name", selectHelper.name);
			if (page.Find("helper/card") != null) {
				GameUtility.SetCardTextureIcon(selectHelper.cd.No, page.Find("helper/card").GetComponent<UITexture>());
			}
		}
		SetActive(page, "deckLeft", user.deckData.Count > 1);
		SetActive(page, "deckRight", user.deckData.Count > 1);
	}

	// デッキ選択ページのボタン(questStartでクエスト開始)
	public void OnButtonDeckSelect() {
		if (UIButton.current == null) {
			return;
		}
		Param.UserData user = Share.get().param.userData;
		switch (UIButton.current.name) {
		case "questStart":
			Share.get().sound.PlaySound(0, 25, 0.0f);
			QuestStart();
			break;
		case "deckLeft":
			// Steps back with wrap-around: with 3 decks, deck 0 becomes (0 + 3 - 1) % 3 = 2; the
			// choice is written to the save file at once.
			user.useDeck = (user.useDeck + user.deckData.Count - 1) % user.deckData.Count;
			Share.get().save.useDeck = user.useDeck;
			Share.get().file.Save();
			Share.get().sound.PlaySound(0, 25, 0.0f);
			DrawDeck(menuParent.Find("quest_deckSelect"));
			break;
		case "deckRight":
			// Steps forward with wrap-around: with 3 decks, deck 2 becomes 0.
			user.useDeck = (user.useDeck + 1) % user.deckData.Count;
			Share.get().save.useDeck = user.useDeck;
			Share.get().file.Save();
			Share.get().sound.PlaySound(0, 25, 0.0f);
			DrawDeck(menuParent.Find("quest_deckSelect"));
			break;
		case "BackButton":
			OnButtonBack();
			break;
		}
	}
	#endregion

	#region レイド選択(quest_raidSelect)
	void RaidSelectConnect() {
		gameObject.GetComponent<MenuController>().OpenConnectingPopup();
		GameUtility.SendRaidInfo(gameObject, "RaidInfoConnect", "RaidInfoConnect_NG");
	}

	void RaidInfoConnect() {
		// レイド情報は "raid" の中
		if (NetUtility.jsonData.GetField("raid") != null) {
			NetUtility.jsonData = NetUtility.jsonData.GetField("raid");
		}
		Connect.ConnectRaidInfo();
		gameObject.GetComponent<MenuController>().CloseConnectingPopup();

		Transform page = menuParent.Find("quest_raidSelect");
		QuestList list = page.GetComponentInChildren<QuestList>();
		list.SetKind(QuestList.SELECT_KIND.RAID);
		list.Init();
		DrawEnergy(page);

		SetButtons(page, list.grid, OnButtonRaidPage, OnButtonRaidSelect);
		Blind.StartFade(true, null, string.Empty, 0.05f);
	}

	void RaidInfoConnect_NG() {
		ConnectErrorDialog(true);
	}

	void DrawEnergy(Transform page) {
		// Shows current energy over MenuController.ENAGRY_MAX and marks which of the two energy
		// costs is selected.
		SetLabel(page, "energy/Label", string.Format("{0} / {1}", Share.get().param.userData.energy, MenuController.ENAGRY_MAX));
		SetActive(page, "energy_1/select", useEnergy == (int)Param.RAID_SELECT_MODE.energy_1);
		SetActive(page, "energy_3/select", useEnergy == (int)Param.RAID_SELECT_MODE.energy_3);
	}

	void OnButtonRaidPage() {
		if (Blind.isFadeing()) {
			return;
		}
		switch (UIButton.current.name) {
		case "BackButton":
			OnButtonBack();
			return;
		case "energy_1":
			useEnergy = (int)Param.RAID_SELECT_MODE.energy_1;
			break;
		case "energy_3":
			useEnergy = (int)Param.RAID_SELECT_MODE.energy_3;
			break;
		default:
			return;
		}
		Share.get().sound.PlaySound(0, 25, 0.0f);
		DrawEnergy(menuParent.Find("quest_raidSelect"));
	}

	// レイドの行を押した
	public void OnButtonRaidSelect() {
		if (Blind.isFadeing()) {
			return;
		}
		List<Param.RaidData> raidList = Share.get().param.raidDataList;
		// Without a current button the index stays 0, the first raid; with one it starts at -1 and
		// is set only if a raid's id matches the row number.
		int index = 0;
		if (UIButton.current != null) {
			QuestList list = menuParent.Find("quest_raidSelect").GetComponentInChildren<QuestList>();
			int raidId = GetRowNumber(UIButton.current.transform, list.grid);
			index = -1;
			for (int i = 0; i < raidList.Count; i++) {
				if (raidList[i].id == raidId) {
					index = i;
					break;
				}
			}
		}
		if (index < 0 || index >= raidList.Count) {
			return;
		}
		Param.RaidData raid = raidList[index];
		// 空き枠・終わったレイドは選べない
		if (!raid.release || !raid.relife || raid.nowHp <= 0 || raid.limit <= 0) {
			return;
		}
		if (CardMaxCheck()) {
			return;
		}
		// With 2 energy and the 3-energy mode selected the dialog opens and nothing is stored.
		if (Share.get().param.userData.energy < useEnergy) {
			Share.get().sound.PlaySound(0, 27, 0.0f);
			Share.get().dlg.Open("エナジーが足りません。");
			return;
		}

		// Stores the list index, not the raid id, alongside the board code that the start request
		// sends.
		Share.get().param.userData.selectRaidId = index;
		Share.get().param.userData.selectRaidCode = raid.boardCode;
		Share.get().param.userData.raidFirstDiscovery = false;
		Share.get().param.raidBossData.useEnergy = useEnergy;
		raidMode = true;
		Share.get().sound.PlaySound(0, 25, 0.0f);
		MovePage("quest_sukettoSelect");
	}

	/// <summary>
	/// クエスト・レイドの期限切れ(13004/13005)でレイド一覧へ
	/// </summary>
	public void RaidResultMove() {
		// Clears the saved quest and the chosen raid code, so no stale raid is resumed or
		// restarted, before moving to the raid list.
		Share.get().save.ClearQuest();
		Share.get().file.Save();
		Share.get().param.userData.selectRaidCode = string.Empty;
		raidMode = false;
		gameObject.GetComponent<MenuController>().CloseConnectingPopup();
		MovePage("quest_raidSelect");
	}
	#endregion

	#region イベント(quest_eventSelect / quest_dayEvent / quest_limitedEvent)
	void EventSelectConnect() {
		// フッターのイベントマークを消す
		Share.get().save.questFotterEvent = GameUtility.GetEventIcon();
		Share.get().file.Save();
		gameObject.GetComponent<MenuController>().FotterEventUpdate();

		gameObject.GetComponent<MenuController>().OpenConnectingPopup();
		GameUtility.SendEvnetCheck(gameObject, "EventCheckConnect", "EventCheckConnect_NG");
	}

	void EventCheckConnect() {
		gameObject.GetComponent<MenuController>().CloseConnectingPopup();

		Transform page = menuParent.Find("quest_eventSelect");
		EventList list = page.Find("scroll").GetComponent<EventList>();
		list.list.Clear();
		JSONObject root = NetUtility.jsonData;
		// The reply is read as a list of rows; with no reply the list is simply empty.
		int count = (root != null) ? root.list.Count : 0;
		for (int i = 0; i < count; i++) {
			EventList.EventListData data = new EventList.EventListData();
			data.end_time = string.Empty;
			root.list[i].GetField(ref data.information_id, "information_id");
			root.list[i].GetField(ref data.event_id, "event_id");
			root.list[i].GetField(ref data.display_type, "display_type");
			root.list[i].GetField(ref data.up_type, "up_type");
			root.list[i].GetField(ref data.end_time, "end_time");
			// マスターにないイベントは出さない
			if (Share.get().dataTableManager.GetEventQuest(data.event_id) == null) {
				continue;
			}
			list.list.Add(data);
		}
		list.Init();
		SetActive(page, "NoItem", list.list.Count == 0);

		SetButtons(page, list.grid, OnButtonQuestPage, OnButtonEventSelect);
		Blind.StartFade(true, null, string.Empty, 0.05f);
	}

	void EventCheckConnect_NG() {
		ConnectErrorDialog(true);
	}

	// イベントの行を押した
	void OnButtonEventSelect() {
		if (Blind.isFadeing() || UIButton.current == null) {
			return;
		}
		EventList list = menuParent.Find("quest_eventSelect/scroll").GetComponent<EventList>();
		// The number in the row name is the event id; the first list row with that id supplies the
		// information id, or 0 if none matches.
		int eventId = GetRowNumber(UIButton.current.transform, list.grid);
		EVENT eve = Share.get().dataTableManager.GetEventQuest(eventId);
		if (eve == null) {
			return;
		}
		if (CardMaxCheck()) {
			return;
		}
		int infoId = 0;
		for (int i = 0; i < list.list.Count; i++) {
			if (list.list[i].event_id == eventId) {
				infoId = list.list[i].information_id;
				break;
			}
		}
		Share.get().sound.PlaySound(0, 25, 0.0f);
		SetEventPageMoveData(eve, infoId, BACK_BUTTON_PAGE.limitedEvent_2);
		gameObject.GetComponent<MenuController>().OpenConnectingPopup();
		// default_flag 0 means a day event page and anything else a limited event page;
		// nextPageName is set here because EventDetailConnect fades without calling MovePage.
		if (eve.default_flag == 0) {
			nextPageName = "quest_dayEvent";
			GameUtility.SendWeekEventDetail(gameObject, "EventDetailConnect", "EventDetailConnect_NG", eventId);
		} else {
			nextPageName = "quest_limitedEvent";
			GameUtility.SendEventDetail(gameObject, "EventDetailConnect", "EventDetailConnect_NG", eventId);
		}
	}

	void EventDetailConnect() {
		Connect.ConnectEventQuest();
		gameObject.GetComponent<MenuController>().CloseConnectingPopup();
		// Fades out to QuestPageChange, which opens the page stored in nextPageName.
		Blind.StartFade(false, gameObject, "QuestPageChange", 0.05f);
	}

	void EventDetailConnect_NG() {
		// No fade-in is requested here because the event list is still on screen.
		ConnectErrorDialog();
	}

	/// <summary>
	/// イベントページに移る前に、開くイベントと戻り先を設定する
	/// </summary>
	public void SetEventPageMoveData(EVENT eve, int infoId, BACK_BUTTON_PAGE back) {
		selectEvent = eve;
		infomationId = infoId;
		backPage = back;
		raidMode = false;
		Share.get().param.userData.eventId = eve.id;
		Share.get().param.userData.questType = (eve.default_flag == 0) ? (int)Param.QUEST_TYPE.WEEK : (int)Param.QUEST_TYPE.LIMITED;
	}

	void EventQuestInit(string pageName, QuestList.SELECT_KIND kind) {
		Transform page = menuParent.Find(pageName);
		Param.EventQuestData eventData = Share.get().param.eventQuestData;
		// When no event was chosen, or a different one, it is looked up again from the event id in
		// eventQuestData, so the page title always matches the loaded data.
		if (selectEvent == null || selectEvent.id != eventData.eventId) {
			selectEvent = Share.get().dataTableManager.GetEventQuest(eventData.eventId);
		}
		Share.get().param.userData.eventId = eventData.eventId;
		// Must run after selectEvent is set, because each reward entry copies the event's point
		// name.
		SetEventRewardList(eventData.eventId);

		QuestList list = page.GetComponentInChildren<QuestList>();
		questView = true;
		list.SetKind(kind);
		list.Init();

		SetLabel(page, "title/Label", selectEvent != null ? selectEvent.name : string.Empty);
		SetLabel(page, "time/Label", eventData.end_time);
		SetLabel(page, "point/Label", string.Format("{0:N0}", eventData.eventPoint));
		// Without points the ranking shows "-位" instead of a rank.
		SetLabel(page, "ranking/Label", eventData.eventPoint > 0 ? string.Format("{0:N0}位", eventData.eventRanking) : "-位");
		// 終了したイベントは最終順位と、ランキング報酬を受け取れる間はそのボタン
		SetActive(page, "end", eventData.displayType >= 3);
		SetLabel(page, "end/ranking", (eventData.eventPoint > 0 ? string.Format("{0:N0}", eventData.eventRanking) : "-") + "位");
		// A displayType of 4 shows the ended panel but not the ranking reward button.
		SetActive(page, "end/Sprite/Button_64_00", eventData.displayType == 3);

		SetButtons(page, list.grid, OnButtonQuestPage, OnButtonQuestSelect);
		// The event BGM loops while on these pages; going back home switches it again in
		// OnButtonBack.
		Share.get().sound.PlaySoundBgm(8, true);
		Blind.StartFade(true, null, string.Empty, 0.05f);
	}

	/// <summary>
	/// 報酬ポップアップの一覧(ポイント報酬は point、ランキング報酬は順位の範囲)をイベントの報酬マスターから作る
	/// </summary>
	void SetEventRewardList(int eventId) {
		DataTableManager table = Share.get().dataTableManager;
		List<Param.EventRewardData> rewardList = Share.get().param.EventRewardList;
		rewardList.Clear();
		// Builds one entry per reward row, taking the count as text and the name from the item
		// category by default.
		foreach (QUEST_EVENT_REWARD reward in table.GetQuestEventRewards(eventId)) {
			QUEST_EVENT_REWARD_ITEM item = table.GetQuestEventRewardItem(reward.id);
			ITEM_CATEGORY category = table.GetItemCategoryMaster(item.category_id);
			Param.EventRewardData data = new Param.EventRewardData();
			data.id = reward.id;
			data.point = reward.point;
			data.rankingFrom = reward.from_rank;
			data.rankingTo = reward.to_rank;
			data.pointName = selectEvent.point_name;
			data.comment = item.item_count.ToString();
			// 名前と画像はカテゴリのテーブルから(虹玉・コインはカテゴリ名、画像は Item)
			data.name = category.name;
			switch (category.table_name) {
			case "item_charge_master":
				// Entries from the charge table keep the category name and use image 1.
				data.imageId = 1;
				break;
			case "item_master":
				data.name = table.GetItemMaster(item.item_id).name;
				data.imageId = table.GetItemMaster(item.item_id).image;
				break;
			case "card_master":
				data.name = table.GetCardData(item.item_id).name;
				data.imageType = (int)Param.ImageType.Character;
				data.imageId = item.item_id;
				break;
			case "mycharacter_master":
				data.name = table.GetMychar(item.item_id).name;
				// For this category the image id is left at its default; only the image type is
				// set.
				data.imageType = (int)Param.ImageType.Pet;
				break;
			}
			rewardList.Add(data);
		}
	}

	void OpenEventRules() {
		Share.get().sound.PlaySound(0, 25, 0.0f);
		MenuController.PopUpBlind(true);
		// Passes the information id saved when the event was chosen, 0 if none was found.
		GameObject.Find("PopUpParent").transform.Find("quest_event_rules").GetComponent<EventRules>().Open(infomationId, gameObject, "EventPopupClosed");
	}

	void OpenEventRanking() {
		Share.get().sound.PlaySound(0, 25, 0.0f);
		gameObject.GetComponent<MenuController>().OpenConnectingPopup();
		EventRanking ranking = GameObject.Find("PopUpParent").transform.Find("quest_event_ranking").GetComponent<EventRanking>();
		// The request goes through the ranking popup's component, but the reply comes back to the
		// callbacks on this object, and the popup opens only on success.
		ranking.SendRankingTop(gameObject, "EventRankingConnect", "EventRankingConnect_NG", Share.get().param.userData.eventId);
	}

	void EventRankingConnect() {
		Connect.ConnectEventRanking();
		gameObject.GetComponent<MenuController>().CloseConnectingPopup();
		MenuController.PopUpBlind(true);
		GameObject.Find("PopUpParent").transform.Find("quest_event_ranking").GetComponent<EventRanking>().Open(gameObject, "EventPopupClosed");
	}

	void EventRankingConnect_NG() {
		ConnectErrorDialog();
	}

	void EventPopupClosed() {
		// Shared close callback of the reward, rules and ranking popups.
		MenuController.PopUpBlind(false);
	}
	#endregion

	#region クエスト開始
	/// <summary>
	/// カードが最大数ならポップアップを出して true
	/// </summary>
	bool CardMaxCheck() {
		// True when the card count has reached the limit, for example 100 of 100, in which case
		// MenuController's card-full popup is shown.
		if (Share.get().param.userData.haveCard >= Share.get().param.userData.maxCard) {
			gameObject.GetComponent<MenuController>().CardMaxPopup();
			return true;
		}
		return false;
	}

	void QuestStart() {
		// Checked again here, as well as when a row was chosen, before any request is sent.
		if (CardMaxCheck()) {
			return;
		}
		if (selectHelper == null) {
			return;
		}
		// Both counters restart so the request chain and the download retry count begin from zero.
		questConnect = 0;
		resouceRetry = 0;
		gameObject.GetComponent<MenuController>().OpenConnectingPopup();
		// 助っ人のデッキを取得してから開始
		GameUtility.SendGetUserDetail(gameObject, "QuestStartConnect", "QuestStartConnect_NG", selectHelper.id);
	}

	void QuestStartConnect() {
		Param.UserData user = Share.get().param.userData;
		// Used as the success callback of both requests: step 0 handles the helper detail and
		// sends the start request, step 1 handles the start reply; any later call does nothing.
		switch (questConnect) {
		case 0:
			questConnect++;
			Connect.ConnectUserDetail(false);
			Share.get().param.userDetailData.isFollow = selectHelper.follow;

			if (raidMode) {
				// Copied again so the raid data holds the energy selected at the time the run
				// starts.
				Share.get().param.raidBossData.useEnergy = useEnergy;
				GameUtility.SendRaidStart(gameObject, "QuestStartConnect", "QuestStartConnect_NG", user.selectRaidCode, useEnergy, selectHelper.id);
			} else if (user.questType == (int)Param.QUEST_TYPE.WEEK) {
				GameUtility.SendWeekEventQuestStart(gameObject, "QuestStartConnect", "QuestStartConnect_NG", user.NowQuest, selectHelper.id, user.eventId);
			} else if (user.questType == (int)Param.QUEST_TYPE.LIMITED) {
				GameUtility.SendEventQuestStart(gameObject, "QuestStartConnect", "QuestStartConnect_NG", user.NowQuest, selectHelper.id, user.eventId);
			} else {
				// Only the normal quest request sends the difficulty level; the event requests
				// send the event id instead.
				GameUtility.SendQuestStart(gameObject, "QuestStartConnect", "QuestStartConnect_NG", user.NowQuest, user.NowLevel, selectHelper.id);
			}
			break;

		case 1:
			questConnect++;
			if (raidMode) {
				Connect.ConnectRaidBoss();
				// 再開用に保存
				Share.get().save.SetRaidCode(user.selectRaidCode);
				Share.get().save.useRaidEnergy = useEnergy;
				Share.get().save.friendId = selectHelper.id;
				Share.get().file.Save();
			} else {
				int stageCount = 0;
				if (user.questType == (int)Param.QUEST_TYPE.NORMAL) {
					stageCount = Share.get().dataTableManager.GetQuestMaster(user.NowQuest).stage_count;
					// 戻った時のマップ演出用
					beforeClearArea = GetClearArea(user.NowMap - 1);
					Share.get().param.mapAnim = true;
				} else {
					stageCount = Share.get().dataTableManager.GetEventQuestMaster(user.NowQuest).stage_count;
				}
				Connect.ConnectEnemy(stageCount);
			}
			// 通信中の表示はそのままダウンロードの表示に使う
			DivideDownloadStart();
			// Started by name, so the coroutine can also be found by that string; it ends the
			// chain with a scene change or the retry dialog.
			StartCoroutine("LoadFinish");
			break;
		}
	}

	void QuestStartConnect_NG() {
		ConnectErrorDialog();
	}

	/// <summary>
	/// クエストに使うリソースだけダウンロードする
	/// </summary>
	void DivideDownloadStart() {
		Param.UserData user = Share.get().param.userData;
		// The download list is reset before each request, so a retry builds the list again from
		// the start.
		Share.get().resource.Init();
		Share.get().resource.SetDivideListDirectoryName("other");

		//背景
		if (!raidMode) {
			int bgId = 0;
			if (user.questType == (int)Param.QUEST_TYPE.NORMAL) {
				bgId = Share.get().dataTableManager.GetQuestMaster(user.NowQuest).background_id;
			} else {
				bgId = Share.get().dataTableManager.GetEventQuestMaster(user.NowQuest).background_id;
			}
			// The background name is the four-digit id plus "bg", for example id 7 gives "0007bg";
			// raids skip it.
			Share.get().resource.SetDivideListName(string.Format("{0:D4}bg", bgId), "Bg");
		}

		//カード
		Param.DeckData deck = user.deckData[user.useDeck];
		for (int i = 0; i < deck.card.Length; i++) {
			if (deck.card[i] != null && deck.card[i].No > 0) {
				// Card resources are named "c" plus a five-digit number, for example card 42 gives
				// "c00042"; empty slots are skipped.
				Share.get().resource.SetDivideListName(string.Format("c{0:D5}", deck.card[i].No), "card");
			}
		}

		//仲間カード
		if (Share.get().param.userDetailData.user.deckData.Count > 0) {
			// Only the helper's first deck is loaded, from the user detail read in step 0.
			Param.DeckData helperDeck = Share.get().param.userDetailData.user.deckData[0];
			for (int i = 0; i < helperDeck.card.Length; i++) {
				if (helperDeck.card[i] != null && helperDeck.card[i].No > 0) {
					Share.get().resource.SetDivideListName(string.Format("c{0:D5}", helperDeck.card[i].No), "card");
				}
			}
		}

		//エネミー
		if (raidMode) {
			ENEMY boss = Share.get().dataTableManager.GetEnemyMaster(Share.get().param.raidBossData.id);
			// Enemy pictures use a five-digit id, for example 123 gives "00123"; a raid loads only
			// its boss.
			Share.get().resource.SetDivideListName(string.Format("{0:D5}", boss.enemy_picture_id), "Enemy");
		} else {
			// Reads questGameData, which must already be in place; in the start chain ConnectEnemy
			// runs just before this.
			for (int i = 0; i < Share.get().param.questGameData.Count; i++) {
				for (int j = 0; j < Share.get().param.questGameData[i].enemy_id.Count; j++) {
					ENEMY enemy = Share.get().dataTableManager.GetEnemyMaster(Share.get().param.questGameData[i].enemy_id[j]);
					Share.get().resource.SetDivideListName(string.Format("{0:D5}", enemy.enemy_picture_id), "Enemy");
				}
			}
		}
		Share.get().resource.DivideDownload();
	}

	IEnumerator LoadFinish() {
		// Polls once a frame, updating the loading text with the file count and bytes received.
		while (!Share.get().resource.IsEndDivideDownload()) {
			Share.get().sceneManager.loadingString = "DownLoading..." + Share.get().resource.DivideNowCount() + "/" + Share.get().resource.DivideMaxCount();
			Share.get().sceneManager.lodingSubString = true;
			Share.get().sceneManager.loadingSubString = Share.get().resource.downloadBype + " bytes";

			// 失敗したらポップアップのボタンでやり直し
			if (Share.get().resource.isRetry) {
				// On a failure the coroutine ends after showing the dialog; its button either
				// restarts the download or goes to the title.
				resouceRetry++;
				popupObj = DpUtility.Clone((GameObject)Resources.Load("Prefab/pop01"), GameObject.Find("PopUpParent").transform, true);
				popupObj.transform.Find("pop/text").GetComponent<UILabel>().text =
					(resouceRetry >= RESOURCE_RETRY_MAX) ? "リソースの取得に失敗しました。\nタイトルへ戻ります。" : "リソースの取得に失敗しました。\n再ダウンロードを行います。";
				foreach (UIButton button in popupObj.GetComponentsInChildren<UIButton>()) {
					EventDelegate.Add(button.onClick, OnButtonPop00);
				}
				// The connecting popup is closed so the retry dialog can be pressed.
				gameObject.GetComponent<MenuController>().CloseConnectingPopup();
				yield break;
			}
			yield return null;
		}

		Share.get().sceneManager.loadingString = string.Empty;
		// メニューのBGMを止める
		Share.get().sound.stop(12);
		gameObject.GetComponent<MenuController>().CloseConnectingPopup();
		// The target scene depends on raidMode, which must still hold the value used in the start
		// requests.
		Share.get().sceneManager.SetSceneShutter(raidMode ? "RaidMain" : "QuestMain", 0);
	}

	public void OnButtonPop00() {
		// Plays the close animation and destroys the dialog once it ends; turning off its
		// colliders stops a second press from retrying twice.
		DpUtility.AnimationPlay(popupObj.animation, "DialogMove2", true);
		Destroy(popupObj, popupObj.animation["DialogMove2"].length);
		DpUtility.SetColliderInChildren(popupObj, false);
		// After the first failure resouceRetry is 1 and the download restarts; after the third it
		// is 3 and the title scene loads.
		if (resouceRetry < RESOURCE_RETRY_MAX) {
			gameObject.GetComponent<MenuController>().OpenConnectingPopup();
			DivideDownloadStart();
			StartCoroutine("LoadFinish");
		} else {
			Share.get().sceneManager.SetScene("Title");
		}
		Share.get().sound.PlaySound(0, 25, 0.0f);
	}
	#endregion

	#region 共通
	/// <summary>
	/// ガチャ後のクエストチュートリアル中で、このページの段階ならTutorialMenuを進める
	/// (0:マップ 1:クエスト選択 2:助っ人選択 3:デッキ選択)
	/// </summary>
	void TutorialCheck(int step) {
		// Advances only when the shared tutorial counter equals this page's step, so each page
		// moves the tutorial on at most once, at its own stage.
		if (Share.get().save.tutorialFlag[4] == 1 && Share.get().save.tutorialFlag[5] == 1 && Share.get().save.tutorialFlag[6] == 0
			&& Share.get().param.tutorialCnt == step) {
			gameObject.GetComponent<TutorialMenu>().TutorialBranch();
		}
	}

	/// <summary>
	/// サーバーエラーのダイアログ
	/// </summary>
	void ConnectErrorDialog(bool fadeIn = false) {
		gameObject.GetComponent<MenuController>().CloseConnectingPopup();
		string errorStr = string.Empty;
		// Uses the error table message for NetUtility.code when there is one, otherwise a generic
		// message with the code.
		ERROR error = Share.get().dataTableManager.GetError(NetUtility.code);
		if (error != null) {
			errorStr = "CODE:" + NetUtility.code + "\n" + error.error_message;
		} else {
			errorStr = string.Format("通信エラーです。\n\n(code:{0})", NetUtility.code);
		}
		// The dialog calls ConnectErrorClose on this object when it is closed.
		Share.get().dlg.Open(errorStr, this, "ConnectErrorClose");
		// ページを開く途中の失敗はブラインドを上げる
		if (fadeIn) {
			Blind.StartFade(true, null, string.Empty, 0.05f);
		}
	}

	void ConnectErrorClose() {
		// 期限切れ(13004/13005)はMenuControllerがRaidResultMoveを呼ぶ
		gameObject.GetComponent<MenuController>().ConnectError(false, string.Empty);
	}

	/// <summary>
	/// ページのボタンとリストの行のボタンにそれぞれのコールバックをつける
	/// </summary>
	void SetButtons(Transform page, Transform grid, EventDelegate.Callback pageFunc, EventDelegate.Callback rowFunc) {
		// Includes inactive buttons; with a null grid nothing counts as a row, so every button
		// gets the page handler.
		foreach (UIButton button in page.GetComponentsInChildren<UIButton>(true)) {
			if (IsUnder(button.transform, grid)) {
				if (rowFunc != null) {
					EventDelegate.Add(button.onClick, rowFunc);
				}
			} else if (pageFunc != null) {
				EventDelegate.Add(button.onClick, pageFunc);
			}
		}
	}

	/// <summary>
	/// Inclusive: obj itself counts as under parent when it is parent.
	/// </summary>
	bool IsUnder(Transform obj, Transform parent) {
		if (parent == null) {
			return false;
		}
		for (Transform t = obj; t != null; t = t.parent) {
			if (t == parent) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 押されたボタンのある行の名前(「雛形名_番号」)から番号を返す。取れなければ -1
	/// </summary>
	int GetRowNumber(Transform button, Transform grid) {
		Transform row = button;
		// Walks up to the direct child of the grid; a button outside the grid reaches null and
		// yields -1.
		while (row != null && row.parent != grid) {
			row = row.parent;
		}
		if (row == null) {
			return -1;
		}
		int pos = row.name.LastIndexOf('_');
		int num = 0;
		// Reads the digits after the last underscore: "row_12" gives 12, while "row_a" or a name
		// without an underscore gives -1.
		if (pos < 0 || !int.TryParse(row.name.Substring(pos + 1), out num)) {
			return -1;
		}
		return num;
	}

	/// <summary>
	/// A missing path or a missing label is ignored, so pages without a given widget still open.
	/// </summary>
	void SetLabel(Transform parent, string path, string text) {
		Transform obj = parent.Find(path);
		if (obj != null && obj.GetComponent<UILabel>() != null) {
			obj.GetComponent<UILabel>().text = text;
		}
	}

	/// <summary>
	/// A missing path is ignored, like SetLabel.
	/// </summary>
	void SetActive(Transform parent, string path, bool active) {
		Transform obj = parent.Find(path);
		if (obj != null) {
			obj.gameObject.SetActive(active);
		}
	}
	#endregion
}
