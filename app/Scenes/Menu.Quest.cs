using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The quest map's areas, one "mapMM_DDDD" button per dungeon of QUEST_DUNGEON's level 0, numbered on across
	/// the maps as MenuQuest.GetClearArea counts them, with a "maparrow_D" path from each area to the next on its map.
	/// </summary>
	static readonly int[][] QuestMapAreas = { new[] { 1, 2, 3 }, new[] { 4 } };

	static partial void MenuQuestParts(Transform pages, Transform popUps, GameObject controller)
	{
		QuestTop(pages.Find("quest_top"));

		Transform questSelect = pages.Find("quest_questSelect");
		QuestListRows(questSelect);
		QuestPageButtons(questSelect, "BackButton", "challengeButton");
		Make("level/Label", questSelect).AddComponent<UILabel>();

		// The helpers: rows cloned into "Scroll View/grid", the whole row a "helper" button.
		Transform suketto = pages.Find("quest_sukettoSelect");
		suketto.gameObject.AddComponent<TweenPosition>().duration = 0.3f;
		Transform helperRow = ListRows<HelperList>(Make("Scroll View", suketto).transform, "helper").Find("helper");
		foreach (string label in new[] { "name", "rank", "Pt", "comment", "comment2", "CoolDown/num", "Icon_card/Label", "Icon_mychara/mychara_icon/Label" })
			Make(label, helperRow).AddComponent<UILabel>();
		Make("title/Label", suketto).AddComponent<UILabel>();
		Hidden("NoItem", suketto).AddComponent<UILabel>().text = "助っ人がいません";
		QuestPageButtons(suketto, "BackButton", "tab_follow", "tab_helper");

		// The deck the quest starts with, and the helper chosen for it.
		Transform deckSelect = pages.Find("quest_deckSelect");
		deckSelect.gameObject.AddComponent<TweenPosition>().duration = 0.3f;
		Make("deck/deckNo", deckSelect).AddComponent<UILabel>();
		Make("helper/name", deckSelect).AddComponent<UILabel>();
		QuestPageButtons(deckSelect, "questButtonParent/questStart", "deckLeft", "deckRight", "BackButton");

		Transform raidSelect = pages.Find("quest_raidSelect");
		Transform raidRow = ListRows<QuestList>(Make("scroll", raidSelect).transform, "raid").Find("raid");
		Make("raid_name", raidRow).AddComponent<UILabel>();
		Make("energy/Label", raidSelect).AddComponent<UILabel>();
		QuestPageButtons(raidSelect, "BackButton", "energy_1", "energy_3");

		// The events on offer: one banner button a row, named by its event.
		Transform eventSelect = pages.Find("quest_eventSelect");
		Transform eventRow = ListRows<EventList>(Make("scroll", eventSelect).transform, "Banner");
		eventRow.Find("Banner").gameObject.AddComponent<UITexture>();
		Make("Label4", eventRow).AddComponent<UILabel>();
		Hidden("NoItem", eventSelect).AddComponent<UILabel>().text = "開催中のイベントはありません";
		QuestPageButtons(eventSelect, "BackButton");

		// A day or limited event's page: its quests, its points and rank, and its rules, ranking and rewards.
		foreach (string name in new[] { "quest_dayEvent", "quest_limitedEvent" })
		{
			Transform page = pages.Find(name);
			QuestListRows(page);
			foreach (string label in new[] { "time/Label", "point/Label", "ranking/Label" })
				Make(label, page).AddComponent<UILabel>();
			QuestPageButtons(page, "BackButton", "challengeButton", "ButtonRules", "ButtonRanking", "ButtonReward");
		}
		// After a limited event: the final rank, and the button that leads to the ranking reward.
		Transform end = Hidden("end", pages.Find("quest_limitedEvent")).transform;
		Make("ranking", end).AddComponent<UILabel>();
		Transform receive = QuestButton("Sprite/Button_64_00", end).transform;
		Make("Background", receive).AddComponent<UISprite>();
		Make("Label", receive).AddComponent<UILabel>();

		EventPopUps(popUps);
		Resources.RegisterPrefab("Prefab/PopUpCardMax", CardMaxPopUp);
	}

	/// <summary>The map of each MAP row, its areas and paths in a scroll view, and the buttons over the maps.</summary>
	static void QuestTop(Transform top)
	{
		for (int map = 1; map <= QuestMapAreas.Length; map++)
		{
			Transform mapObj = Make(string.Format("map_{0:D2}", map), top).transform;
			Make("bg", mapObj).AddComponent<UITexture>();
			Transform scroll = Make("ScrollView", mapObj).transform;
			scroll.gameObject.AddComponent<UIPanel>();
			Transform scrollObj = Make("ScrollObj", scroll).transform;
			scrollObj.gameObject.AddComponent<UIDragScrollView>();
			scrollObj.gameObject.AddComponent<BoxCollider>();
			int[] areas = QuestMapAreas[map - 1];
			for (int i = 0; i < areas.Length; i++)
			{
				Transform area = QuestButton(string.Format("map{0:D2}_{1:D4}", map, areas[i]), scrollObj).transform;
				Make("Sprite", area).AddComponent<UISprite>();
				Make("humanoidicon", area);
				if (i + 1 < areas.Length)
					Make("maparrow_" + areas[i], scrollObj).AddComponent<UIProgressBar>();
			}
		}
		Make("levelButton/Label", top).AddComponent<UILabel>();
		QuestPageButtons(top, "levelButton", "mapLeft", "mapRight", "raidButton", "eventButton");
		Hidden("Barrier", top).AddComponent<BoxCollider>();
		top.gameObject.AddComponent<QuestAnimation>();
	}

	/// <summary>A QuestList's rows in "scroll": a quest row's name, stamina, stages and clear mark, or its missions.</summary>
	static void QuestListRows(Transform page)
	{
		Transform row = ListRows<QuestList>(Make("scroll", page).transform, "quest");
		Transform quest = row.Find("quest");
		foreach (string label in new[] { "name", "Sprite/stamina_num", "Sprite/stage_num" })
			Make(label, quest).AddComponent<UILabel>();
		Make("clear", quest).AddComponent<UILabel>().text = "CLEAR";
		Make("StarParent/star_10", quest);
		Make("StarParent/star_01", quest);
		for (int i = 1; i <= 3; i++)
		{
			Make("crown" + i, quest).AddComponent<UISprite>();
			Make("challenge/crown" + i + "/name", row).AddComponent<UILabel>();
		}
		Make("title/Label", page).AddComponent<UILabel>();
	}

	/// <summary>
	/// A list's scroll view with the list on it (or on host): rows cloned from the template "item" into "grid", each with a
	/// button at buttonPath, if any (the row's own name tells MenuQuest which one was pressed). Returns the template,
	/// hidden: the list shows it only to clone it.
	/// </summary>
	static Transform ListRows<T>(Transform scroll, string buttonPath, GameObject host = null) where T : ListController
	{
		scroll.gameObject.AddComponent<UIPanel>();
		scroll.gameObject.AddComponent<UIScrollView>();
		Make("widget", scroll).AddComponent<BoxCollider>();
		Make("widget", scroll).AddComponent<UIWidget>();
		T list = (host ?? scroll.gameObject).AddComponent<T>();
		list.ScrollView = scroll.gameObject;
		list.grid = Make("grid", scroll).transform;
		list.grid.gameObject.AddComponent<UIGrid>();
		list.item = Make("item", scroll).transform;
		if (buttonPath != null)
			QuestButton(buttonPath, list.item);
		list.item.gameObject.SetActive(false);
		return list.item;
	}

	static void QuestPageButtons(Transform page, params string[] names)
	{
		foreach (string name in names)
			QuestButton(name, page);
	}

	static GameObject QuestButton(string path, Transform parent)
	{
		GameObject go = Make(path, parent);
		go.AddComponent<BoxCollider>();
		go.AddComponent<UIButton>();
		return go;
	}

	/// <summary>An event's rules (a web view over "bg"), its ranking and its rewards: pop-ups hidden until opened.</summary>
	static void EventPopUps(Transform popUps)
	{
		Transform rules = popUps.Find("quest_event_rules");
		rules.gameObject.AddComponent<Animation>();
		Make("bg", rules);
		QuestPageButtons(rules, "ButtonReward", "ButtonGotoEvent");
		rules.gameObject.AddComponent<EventRules>();
		rules.gameObject.SetActive(false);

		Transform ranking = popUps.Find("quest_event_ranking");
		Transform parent = Make("Parent", ranking).transform;
		parent.gameObject.AddComponent<Animation>();
		Transform rankRow = ListRows<EventRanking>(Make("Scroll View", parent).transform, "bar_follow00", ranking.gameObject);
		foreach (string label in new[] { "bar_follow00/name", "bar_follow00/rank", "bar_follow00/comment", "rank_other/ranking", "rank_other/point" })
			Make(label, rankRow).AddComponent<UILabel>();
		QuestButton("bar_follow00/Icon_card", rankRow);
		Make("Scroll Bar", parent);
		Hidden("NoItem", parent).AddComponent<UILabel>().text = "ランキングはまだありません";
		Make("end/ranking", parent).AddComponent<UILabel>();
		Hidden("end", parent);
		QuestPageButtons(parent, "ButtonClose", "ButtonTop50", "ButtonMyRanking", "ButtonGotoReward");
		Hidden("ButtonGetRankingReward", parent);
		QuestButton("ButtonGetRankingReward", parent);
		ranking.gameObject.SetActive(false);

		Transform reward = popUps.Find("quest_event_reward");
		parent = Make("Parent", reward).transform;
		parent.gameObject.AddComponent<Animation>();
		Transform rewardRow = ListRows<EventReward>(Make("Scroll View", parent).transform, null, reward.gameObject);
		foreach (string label in new[] { "name", "comment", "point" })
			Make(label, rewardRow).AddComponent<UILabel>();
		foreach (string label in new[] { "point_name/point", "point_name/point_name", "ranking_title/ranking", "page/page" })
			Make(label, parent).AddComponent<UILabel>();
		Hidden("NoItem", parent);
		QuestPageButtons(parent, "ButtonClose", "ButtonLeft", "ButtonRight", "ButtonPoint", "ButtonRanking");
		reward.gameObject.SetActive(false);
	}

	/// <summary>The card box is full: go to the deck list to part with cards, or to the shop to widen the box.</summary>
	static void CardMaxPopUp(GameObject prefab)
	{
		Transform body = prefab.transform.Find("popupBody");
		body.gameObject.AddComponent<Animation>();
		foreach (string name in new[] { "CardMaxClose", "CardEdit", "Extension" })
		{
			GameObject button = body.Find(name).gameObject;
			button.AddComponent<BoxCollider>();
			button.AddComponent<UIButtonMessage>();
		}
	}
}
