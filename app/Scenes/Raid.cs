/*
 * Builds the two raid scenes, the battle and its result, as trees of placeholder objects. Each
 * tree holds the UI components and driver scripts that the raid code looks up. RaidMain first
 * makes QuestObjects and then RaidBattlePaths, so every object the battle finds by full path
 * exists before the driver components go on "Controler" at the end. Both scenes use
 * RaidTutorialPop, which builds the tutorial window under their pop-up parent and leaves it
 * inactive. RaidResult fills a hidden "Result" page and a hidden "ResultSuketto" page under
 * "Parent", then gives "Controller" its scripts.
 */
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The raid battle's objects that the battle code finds by their full path (GameObject.Find); what lies
	/// below them it finds with Transform.Find, which a placeholder makes.</summary>
	static readonly string[] RaidBattlePaths = {
		"UI Root/2d_efect_Camera/card_tap_efect/card1/card1_gra", "UI Root/2d_efect_Camera/card_tap_efect/card2/card2_gra",
		"UI Root/2d_efect_Camera/card_tap_efect/card3/card3_gra",
		"UI Root/2d_efect_Camera/helper_card_effect/helper_card_effect_root/helper_card_attack",
		"UI Root/2d_efect_Camera/bonus_effect/left", "UI Root/2d_efect_Camera/bonus_effect/center", "UI Root/2d_efect_Camera/bonus_effect/right",
		"UI Root/2d_efect_Camera/restrict_card", "UI Root/2d_efect_Camera/stage_info", "UI Root/2d_efect_Camera/raid_damage_counter",
		"UI Root/consol_Camera/consol/srot/Scroll_View/reel_root/card_efect", "UI Root/consol_Camera/consol/srot/Scroll_View/dark_mask",
		"UI Root/consol_Camera/consol/srot/Scroll_View/reel_root/root_1/left_1", "UI Root/consol_Camera/consol/srot/Scroll_View/reel_root/root_1/left_2/left_bonus",
		"UI Root/consol_Camera/consol/srot/Scroll_View/reel_root/root_2/center_1", "UI Root/consol_Camera/consol/srot/Scroll_View/reel_root/root_2/center_2/center_bonus",
		"UI Root/consol_Camera/consol/srot/Scroll_View/reel_root/root_3/right_1", "UI Root/consol_Camera/consol/srot/Scroll_View/reel_root/root_3/right_2/right_bonus1",
		"UI Root/consol_Camera/consol/srot/Scroll_View/reel_root/root_3/right_3",
		"UI Root/consol_Camera/consol/srot/card_parameter/skill_icon1", "UI Root/consol_Camera/consol/srot/card_parameter/skill_icon2",
		"UI Root/consol_Camera/consol/srot/card_parameter/skill_icon3",
		"UI Root/consol_Camera/consol/srot/card_parameter/cardpoint_1", "UI Root/consol_Camera/consol/srot/card_parameter/cardpoint_2",
		"UI Root/consol_Camera/consol/srot/card_parameter/cardpoint_3",
		"UI Root/consol_Camera/consol/life_PC/lifepoint", "UI Root/consol_Camera/consol/treasure",
		"UI Root/consol_Camera/consol/pc_status_icon/status_icon1", "UI Root/consol_Camera/consol/pc_status_icon/status_icon2",
		"UI Root/consol_Camera/consol/pc_status_icon/status_icon3", "UI Root/consol_Camera/consol/pc_status_icon/status_icon4",
		"UI Root/consol_Camera/consol/pc_status_icon/status_icon5",
		"UI Root/consol_Camera/consol/ougi_graph_pc/pc_mychara", "UI Root/consol_Camera/consol/helper/helper_name",
		"UI Root/consol_Camera/consol/helper/helper_icon", "UI Root/consol_Camera/consol/helper/Scroll View/card/helper_card1",
		"UI Root/consol_Camera/consol/helper/Scroll View/card/helper_card2",
		"UI Root/consol_Camera/bonus_txt/mespanel1/Label1", "UI Root/consol_Camera/bonus_txt/mespanel2/Label2",
		"UI Root/consol_Camera/bonus_txt/mespanel3/Label3", "UI Root/consol_Camera/pc_life_dammage",
		"UI Root/consol_Camera/ougi_button_pc", "UI Root/consol_Camera/ougi_button_helper",
		"UI Root/consol_Camera/enemy/enemy_control1", "UI Root/consol_Camera/enemy/enemy_control2", "UI Root/consol_Camera/enemy/enemy_control3",
		"UI Root/bg_Camera", "UI Root/front_Camera/short_txt_window/Label", "UI Root/front_Camera/treasure/lpoint",
		"effect_Camera/ui_effect_reel", "effect_Camera/ui_effect_reel_koukaku", "effect_Camera/player_attack_effect", "effect_Camera/friend_attack_effect",
		"effect_Camera/enemy_effect_parent", "effect_Camera/SPcard_hart_S/left", "effect_Camera/SPcard_hart_S/center", "effect_Camera/SPcard_hart_S/right",
		"effect_Camera/SPcard_hart_L/left", "effect_Camera/SPcard_hart_L/center", "effect_Camera/SPcard_hart_L/right",
		"effect_Camera/SPcard_seven/left", "effect_Camera/SPcard_seven/center", "effect_Camera/SPcard_seven/right",
	};

	/// <summary>The raid battle: the driver and its touch handler on "Controler", the battle's console as a quest has
	/// it, the time limit and the raid tutorial's dialog.</summary>
	[Scene("RaidMain", 7)]
	static void RaidMain()
	{
		Blind();
		// A plain GameObject, not a placeholder, so it carries only the five components added at
		// the end of this method.
		GameObject controler = new GameObject("Controler");
		Transform uiRoot = Make("UI Root").transform;
		uiRoot.gameObject.AddComponent<UIRoot>();
		// The same console as a quest's (Quest.cs), and what only the raid's code finds.
		foreach (string path in QuestObjects)
			Make(path);
		// Runs after QuestObjects, so paths in both lists that share ancestors hang under the same
		// console objects that the quest list has already made.
		foreach (string path in RaidBattlePaths)
			Make(path);
		// Called only after both path lists are made, so the console it builds under uiRoot finds
		// the quest and raid objects in place.
		BattleConsole(uiRoot, controler);
		// Hidden deactivates the time limit at once. The Label made under it next exists but stays
		// inactive in the hierarchy for as long as its parent is.
		Hidden("2d_efect_Camera/TimeRimit", uiRoot);
		Make("2d_efect_Camera/TimeRimit/Label", uiRoot).AddComponent<UILabel>();
		Transform popUps = Make("PopUpParent").transform;
		// In this scene PopUpParent is a root object with its own UICamera, while in RaidResult it
		// sits under "UI Root/Camera".
		popUps.gameObject.AddComponent<UICamera>();
		RaidTutorialPop(popUps);
		// Added last and in this order: Unity runs Awake as each component is added to an active
		// object, so every lookup in those Awakes already finds the tree above.
		controler.AddComponent<QuestManager>();
		controler.AddComponent<RaidMainGame>();
		controler.AddComponent<RaidTouchController>();
		controler.AddComponent<QuestDialog>();
		controler.AddComponent<TutorialRaid>();
	}

	/// <summary>The tutorial's text window: the button that stands over what the text points at, and the barrier.</summary>
	static void RaidTutorialPop(Transform popUps)
	{
		// Made under the given parent, so each scene places the same window under its own pop-up
		// root.
		Transform pop = Make("TutorialPop", popUps).transform;
		Make("Parent/Text", pop).AddComponent<UILabel>();
		Make("ReplicaButton/button", pop).AddComponent<UIButton>();
		Make("Barrier", pop);
		// Added while the window is still active, so TutorialDialog's Awake runs now rather than
		// waiting until the window is first shown.
		pop.gameObject.AddComponent<TutorialDialog>();
		// Deactivated only after the children and TutorialDialog exist. Done first, none of their
		// Awakes would run until the window is shown.
		pop.gameObject.SetActive(false);
	}

	/// <summary>The raid's result: the ranking, the boss's HP, the rewards and the helper page on "Parent".</summary>
	[Scene("RaidResult", 8)]
	static void RaidResult()
	{
		// Unlike RaidMain, UI Root and its Camera are made before Blind, and "Controller" is named
		// with two l's.
		Make("UI Root").AddComponent<UIRoot>();
		Make("UI Root/Camera").AddComponent<UICamera>();
		Blind();
		GameObject controller = new GameObject("Controller");
		Transform parent = Make("UI Root/Camera/Parent").transform;
		// The result page starts inactive, so every label, bar and button made under it below is
		// inactive until the page is shown.
		Transform result = Hidden("Result", parent).transform;
		foreach (string label in new[] { "title/name", "title/date", "damage/hp/nowNum", "damage/hp/maxNum", "damage/TotalDamage" })
			Make(label, result).AddComponent<UILabel>();
		Make("damage/hp/gauge", result).AddComponent<UIProgressBar>();
		Transform items = Make("getItem/Item", result).transform;
		// Four reward slots named "0" to "3" under getItem/Item, each with a UITexture.
		for (int i = 0; i < 4; i++)
			Make(i.ToString(), items).AddComponent<UITexture>();
		// Five collaborator rows, "Collaborator_0" to "Collaborator_4", each given the same five
		// labels.
		for (int i = 0; i < 5; i++)
		{
			Transform collab = Make("Collaborator_" + i, result).transform;
			foreach (string label in new[] { "name", "rank/num", "comment", "Icon_card/Label", "Icon_mychara/mychara_icon/Label" })
				Make(label, collab).AddComponent<UILabel>();
		}
		Make("Next", result).AddComponent<UIButton>();
		// The helper page also starts hidden; TweenPosition is added to move it, and its labels
		// and buttons sit under "base/".
		Transform suketto = Hidden("ResultSuketto", parent).transform;
		suketto.gameObject.AddComponent<TweenPosition>();
		foreach (string label in new[] { "helper/name", "helper/rank/num", "helper/comment", "result/getAP_num", "result/nowAP_num", "request/Label" })
			Make("base/" + label, suketto).AddComponent<UILabel>();
		foreach (string button in new[] { "result/OK", "request/YES", "request/NO" })
			Make("base/" + button, suketto).AddComponent<UIButton>();
		// NextCollider sits under "Parent" itself, not under either hidden page, so it stays
		// active while both pages are hidden.
		Make("NextCollider", parent).AddComponent<UIButton>();
		Make("quest_raidresulteffect00", parent);
		Make("quest_raidresulteffect01", parent);
		Transform popUps = Make("UI Root/Camera/PopUpParent").transform;
		Make("card_detail", popUps).AddComponent<CardDetail>();
		RaidTutorialPop(popUps);
		// As in RaidMain, the scripts go on last so their Awake finds every page and pop-up made
		// above.
		controller.AddComponent<RaidResult>();
		controller.AddComponent<TutorialRaidResult>();
	}
}
