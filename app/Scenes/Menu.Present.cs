using StandIn;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The present box's buttons, by the names PresentList.OnButton switches on.</summary>
	static readonly string[] PresentButtons = { "ButtonClose", "ButtonAllReceive", "ButtonLog", "ButtonList", "Left", "Right" };

	/// <summary>The mission list's buttons, by the names MissionList.OnButton switches on (the sorts by id and by day).</summary>
	static readonly string[] MissionButtons = { "ChangeMission", "ChangeComplete", "Close", "Sort/Kind", "Sort/Complete" };

	static partial void MenuPresentParts(Transform pages, Transform popUps, GameObject controller)
	{
		PresentBox(popUps);
		MissionListParts(popUps);
		// The mission-clear banner (MenuController.MissionClearPopUp): the mission's icon and name, shown for its clip.
		Transform banner = popUps.parent.Find("StrongParent/mission_get");
		Make("MissionIcon", banner).AddComponent<UISprite>();
		Make("name", banner).AddComponent<UILabel>();
		Runtime.LoopClip(banner.gameObject.AddComponent<Animation>(), "MissionClear", 2f);
		banner.gameObject.AddComponent<MissionNotice>();
	}

	/// <summary>
	/// The present box (PresentList): the list and the history with their counts, the page labels and arrows, and
	/// rows cloned from "item" into "grid", each with its receive button; then its two dialogs under PopUpParent,
	/// the question (YES, NO) and the message (OK).
	/// </summary>
	static void PresentBox(Transform popUps)
	{
		Transform box = popUps.Find("presentbox");
		Make("Collider", box).AddComponent<BoxCollider>();
		Transform parent = Make("Parent", box).transform;
		parent.gameObject.AddComponent<Animation>();
		foreach (string label in new[] { "ListItem/comment/PresentCount/present_num", "LogItem/comment/PresentCount/present_num", "page/page", "page/pageMax" })
			Make(label, parent).AddComponent<UILabel>();
		Make("ListItem/NoItem", parent);
		Make("LogItem/NoItemLog", parent);
		foreach (string name in PresentButtons)
			PresentButton(name, parent);
		PresentList list = box.GetComponent<PresentList>();
		Transform scroll = PresentScroll(parent, list);
		list.item = Make("item", scroll).transform;
		list.item.gameObject.AddComponent<UISprite>();
		Make("Item", list.item).AddComponent<UITexture>();
		foreach (string label in new[] { "name", "comment", "day" })
			Make(label, list.item).AddComponent<UILabel>();
		PresentButton("ButtonReceive", list.item);

		foreach (string[] dialog in new[] { new[] { "presentbox_pop00", "YES", "NO" }, new[] { "presentbox_pop01", "OK" } })
		{
			Transform pop = Hidden(dialog[0], popUps).transform;
			pop.gameObject.AddComponent<UIPanel>();
			Make("Parent", pop).AddComponent<Animation>();
			Make("Parent/text", pop).AddComponent<UILabel>();
			Make("ButtonGuard", pop).AddComponent<BoxCollider>();
			for (int i = 1; i < dialog.Length; i++)
				PresentButton("Parent/" + dialog[i], pop);
		}
	}

	/// <summary>
	/// The mission list (MissionList): the open and finished tabs, each with its row template and its no-mission
	/// sign, and the scroll view the rows are cloned into. An open mission's row shows its progress gauge, or once
	/// cleared its mark and the receive button.
	/// </summary>
	static void MissionListParts(Transform popUps)
	{
		Transform missions = popUps.Find("mission_list");
		Make("Collider", missions).AddComponent<BoxCollider>();
		Transform parent = Make("Parent", missions).transform;
		parent.gameObject.AddComponent<Animation>();
		foreach (string name in MissionButtons)
			PresentButton(name, parent);
		MissionList list = missions.GetComponent<MissionList>();
		Transform scroll = PresentScroll(parent, list);
		Make("item", scroll);

		Transform open = Make("Mission/item", parent).transform;
		open.gameObject.AddComponent<UISprite>();
		foreach (string label in new[] { "name", "comment", "day", "gauge/gauge_num" })
			Make(label, open).AddComponent<UILabel>();
		Make("clear", open).AddComponent<UISprite>();
		Make("gauge/gauge_gauge", open).AddComponent<UIProgressBar>();
		Make("MissionIcon", open).AddComponent<UISprite>();
		Make("Item", open).AddComponent<UITexture>();
		PresentButton("Receive", open);
		Make("Mission/NoItem", parent);

		Transform done = Make("Complete/item", parent).transform;
		done.gameObject.AddComponent<UISprite>();
		foreach (string label in new[] { "name", "comment" })
			Make(label, done).AddComponent<UILabel>();
		Make("MissionIcon", done).AddComponent<UISprite>();
		Make("Complete/NoItem", parent);
	}

	/// <summary>A list's scroll view and grid, with the widget that takes its drags.</summary>
	static Transform PresentScroll(Transform parent, ListController list)
	{
		Transform scroll = Make("Scroll View", parent).transform;
		scroll.gameObject.AddComponent<UIPanel>();
		scroll.gameObject.AddComponent<UIScrollView>();
		Make("widget", scroll).AddComponent<BoxCollider>();
		Make("widget", scroll).AddComponent<UIWidget>();
		list.ScrollView = scroll.gameObject;
		list.grid = Make("grid", scroll).transform;
		list.grid.gameObject.AddComponent<UIGrid>();
		return scroll;
	}

	static GameObject PresentButton(string path, Transform parent)
	{
		GameObject button = Make(path, parent);
		button.AddComponent<BoxCollider>();
		button.AddComponent<UIButton>();
		return button;
	}
}
