/*
 * Builds the quest battle scene and the quest result scene in code, and registers the battle's
 * error dialog prefab. QuestMain first creates every path in QuestObjects from the root, so the
 * later Find calls in QuestMain and BattleConsole land on existing objects. It then wires the
 * console, fever, dialog, tutorial and shared shop parts, all sending messages by name to the
 * Controler object. Only after every object exists does it add the scripts to Controler.
 * QuestResult lays out the result screen's labels, buttons and its own tutorial window the same
 * way.
 */
using StandIn;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The objects of the battle that the quest scripts find by path from a root (GameObject.Find).</summary>
	static readonly string[] QuestObjects = {
		"UI Root/front_Camera/short_txt_window/Label",
		"UI Root/front_Camera/777_fever/keizokuritsu",
		"UI Root/front_Camera/777_fever/result/hit/parent",
		"UI Root/front_Camera/777_fever/result/total_damage/parent",
		"UI Root/front_Camera/777_fever/result/coins_get/parent",
		"UI Root/front_Camera/777_fever/hit_text",
		"UI Root/front_Camera/treasure/lpoint",
		"UI Root/front_Camera/treasure/treasure/treasurebox",
		"UI Root/front_Camera/consol/Label",
		"UI Root/2d_efect_Camera/stage_info/stage_number",
		"UI Root/2d_efect_Camera/dark_mask_full",
		"UI Root/2d_efect_Camera/TimeRimit",
		"UI Root/2d_efect_Camera/raid_damage_counter",
		"UI Root/2d_efect_Camera/restrict_card/left",
		"UI Root/2d_efect_Camera/restrict_card/center",
		"UI Root/2d_efect_Camera/restrict_card/right",
		"UI Root/2d_efect_Camera/bonus_effect/left",
		"UI Root/2d_efect_Camera/bonus_effect/center",
		"UI Root/2d_efect_Camera/bonus_effect/right",
		"UI Root/2d_efect_Camera/helper_card_effect/helper_card_effect_root/helper_card_attack",
		"UI Root/2d_efect_Camera/s_skill_efect_root",
		"UI Root/consol_Camera/dark_mask_enemy",
		"UI Root/consol_Camera/consol/life_PC/lifepoint",
		"UI Root/consol_Camera/consol/pc_status_icon/status_icon1",
		"UI Root/consol_Camera/consol/pc_status_icon/status_icon2",
		"UI Root/consol_Camera/consol/pc_status_icon/status_icon3",
		"UI Root/consol_Camera/consol/pc_status_icon/status_icon4",
		"UI Root/consol_Camera/consol/pc_status_icon/status_icon5",
		"UI Root/consol_Camera/consol/srot/card_parameter/skill_icon1",
		"UI Root/consol_Camera/consol/srot/card_parameter/skill_icon2",
		"UI Root/consol_Camera/consol/srot/card_parameter/skill_icon3",
		"UI Root/consol_Camera/consol/srot/card_parameter/cardpoint_1",
		"UI Root/consol_Camera/consol/srot/card_parameter/cardpoint_2",
		"UI Root/consol_Camera/consol/srot/card_parameter/cardpoint_3",
		"UI Root/consol_Camera/consol/srot/Scroll_View/reel_root/card_efect",
		"UI Root/consol_Camera/consol/srot/Scroll_View/dark_mask",
		"UI Root/consol_Camera/consol/srot/Scroll_View/reel_root/root_1/left_1",
		"UI Root/consol_Camera/consol/srot/Scroll_View/reel_root/root_1/left_2/left_bonus",
		"UI Root/consol_Camera/consol/srot/Scroll_View/reel_root/root_2/center_1",
		"UI Root/consol_Camera/consol/srot/Scroll_View/reel_root/root_2/center_2/center_bonus",
		"UI Root/consol_Camera/consol/srot/Scroll_View/reel_root/root_3/right_1",
		"UI Root/consol_Camera/consol/srot/Scroll_View/reel_root/root_3/right_2/right_bonus1",
		"UI Root/consol_Camera/consol/srot/Scroll_View/reel_root/root_3/right_3",
		"UI Root/consol_Camera/consol/s_skill_efect",
		"UI Root/consol_Camera/consol/ougi_graph_pc/pc_mychara",
		"UI Root/consol_Camera/consol/helper/helper_icon",
		"UI Root/consol_Camera/consol/helper/helper_name",
		"UI Root/consol_Camera/consol/helper/Scroll View/card/helper_card1",
		"UI Root/consol_Camera/consol/helper/Scroll View/card/helper_card2",
		"UI Root/consol_Camera/bonus_txt/mespanel1",
		"UI Root/consol_Camera/bonus_txt/mespanel2",
		"UI Root/consol_Camera/bonus_txt/mespanel3",
		"UI Root/bg_Camera/bg",
		"UI Root/bg_Camera/koukakuritsu",
		"UI Root/bg_Camera/fever_bg",
		"effect_Camera/stage_clear_fonts",
		"effect_Camera/koukaku_stop",
		"effect_Camera/ui_effect_reel",
		"effect_Camera/ui_effect_reel_koukaku",
		"effect_Camera/player_attack_effect",
		"effect_Camera/friend_attack_effect",
		"effect_Camera/enemy_effect_parent",
		"effect_Camera/lastattack_charge",
		"effect_Camera/SPcard_hart_S/left", "effect_Camera/SPcard_hart_S/center", "effect_Camera/SPcard_hart_S/right",
		"effect_Camera/SPcard_hart_L/left", "effect_Camera/SPcard_hart_L/center", "effect_Camera/SPcard_hart_L/right",
		"effect_Camera/SPcard_seven/left", "effect_Camera/SPcard_seven/center", "effect_Camera/SPcard_seven/right",
		"bgeffect Camera/effect/fever_bg_effect",
		"UI Root/2d_efect_Camera/card_tap_efect/card1/card1_gra",
		"UI Root/2d_efect_Camera/card_tap_efect/card2/card2_gra",
		"UI Root/2d_efect_Camera/card_tap_efect/card3/card3_gra",
		"UI Root/consol_Camera/bonus_txt/mespanel1/Label1",
		"UI Root/consol_Camera/bonus_txt/mespanel2/Label2",
		"UI Root/consol_Camera/bonus_txt/mespanel3/Label3",
		"UI Root/consol_Camera/bonus_txt/mespanel4/Label4",
		"UI Root/consol_Camera/consol/treasure",
		"UI Root/consol_Camera/pc_life_dammage",
		"UI Root/front_Camera/777_fever/fever_mask",
	};

	[Scene("QuestMain", 5)]
	static void QuestMain()
	{
		Blind();
		// The scripts' object, not art: its components are only those placed here (the tutorial's goes when done).
		GameObject controler = new GameObject("Controler");
		// The Camera-named children under this root come from the QuestObjects paths below, not
		// from separate calls.
		Transform uiRoot = Make("UI Root").transform;
		uiRoot.gameObject.AddComponent<UIRoot>();
		// This must run before BattleConsole and the Find calls below:
		// uiRoot.Find("consol_Camera") and Find("front_Camera/777_fever") only succeed because
		// these paths created those parents.
		foreach (string path in QuestObjects)
			Make(path);
		BattleConsole(uiRoot, controler);
		Make("2d_efect_Camera/stage_info/stage_number", uiRoot).AddComponent<UILabel>();
		Make("2d_efect_Camera/stage_info", uiRoot).AddComponent<DeActiveObject>();
		Transform consol = uiRoot.Find("consol_Camera");
		// The helper's card strip sends PressCard on press, like the hand's reel roots in
		// BattleConsole.
		Button("consol/helper/Scroll View/card", consol, controler, "PressCard").GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnPress;
		// The fever: a touch on the screen's collider hits and keeps hitting while held (the player front's tap
		// presses and releases at once, so only the press is wired: a tap holds), and the one-shot and
		// last-attack buttons.
		Transform fever = uiRoot.Find("front_Camera/777_fever");
		Button("collision_quad", consol, controler, "FeverDown").GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnPress;
		Button("fever_mask/ichigeki_button", fever, controler, "TapIchigeki");
		Button("last_attack", fever, controler, "TapLastAttack");

		// This parent sits at the root, outside any camera, so QuestTutorialPop gives it its own
		// UICamera for input.
		Transform popUps = Make("PopUpParent").transform;
		// The tutorial object is made first because QuestTutorialPop receives it through Find and
		// would get null otherwise.
		Make("TutorialPop", popUps);
		QuestTutorialPop(popUps.Find("TutorialPop"));
		QuestDialogs(popUps);
		// These are the same gem shop pop-ups the menu builds, so the continue dialog can reach
		// the gem shop inside the battle.
		ShopPopUps(popUps);

		// The scripts are added after every object above exists. Unity runs Awake at once when a
		// component is added to an active object, so any lookup made then already finds them.
		controler.AddComponent<QuestManager>();
		controler.AddComponent<GameMain>();
		controler.AddComponent<QuestTouchController>();
		controler.AddComponent<QuestDialog>();
		controler.AddComponent<TutorialQuest>();
	}

	/// <summary>The battle's console, as a quest and a raid have it: the front buttons, the special moves' gauges
	/// and windows, the draw bonus shutters, the three cards of the hand (a press opens the skill window, a click
	/// attacks, as the editor wires them) and the three enemies.</summary>
	static void BattleConsole(Transform uiRoot, GameObject controler)
	{
		Transform front = Make("front_Camera", uiRoot).transform;
		front.gameObject.AddComponent<UICamera>();
		Button("auto_button", front, controler, "pushAutoButton");
		Make("auto_button/off", front);
		Button("menu_button", front, controler, "pushMenuButton");
		Make("short_txt_window/Label", front).AddComponent<UILabel>();
		Transform consol = uiRoot.Find("consol_Camera");
		// The console's Animator sits on the inner "consol" object, not on the camera.
		consol.Find("consol").gameObject.AddComponent<Animator>();
		// The loop covers two gauge sets, the player's special moves and the helper's. Each gets
		// three graph sprites with an effect object beside each, giving 2 × 3 = 6 of each.
		foreach (string graph in new[] { "consol/ougi_graph_pc", "consol/helper" })
			for (int i = 1; i <= 3; i++)
			{
				Make(graph + "/graph" + i, consol).AddComponent<UISprite>();
				Make(graph + "/effect" + i, consol);
			}
		// A tap on either gauge opens its window: OugiWindow for the player's gauge and
		// OugiWindowFriend for the helper icon.
		Button("consol/ougi_graph_pc", consol, controler, "OugiWindow");
		Button("consol/helper/helper_icon", consol, controler, "OugiWindowFriend");
		// The two move windows get three buttons each, six in all. Every one sends the same
		// OugiUse message and carries a sprite, a label and a window child.
		foreach (string window in new[] { "ougi_button_pc", "ougi_button_helper" })
			for (int i = 1; i <= 3; i++)
			{
				Button(window + "/ougi" + i, consol, controler, "OugiUse").AddComponent<UISprite>();
				Make(window + "/ougi" + i + "/Label", consol).AddComponent<UILabel>();
				Make(window + "/ougi" + i + "/window" + i, consol);
			}
		// This makes 3 reels × 4 shutter kinds = 12 draw bonus shutter objects under
		// drow_bonus_shutter.
		foreach (string part in new[] { "left", "center", "right" })
			foreach (string shutter in new[] { "card", "category", "chara", "type" })
				Make("consol/srot/drow_bonus_shutter/" + part + "/shutter_control/" + shutter, consol);
		Transform reels = consol.Find("consol/srot/Scroll_View/reel_root");
		// Each reel root i (1 to 3) gets two UIButtonMessages on one object. The one from Button
		// is switched to send PressCard on press. The second sends TapCard on its default click
		// trigger, so a press and a full tap reach different methods.
		for (int i = 1; i <= 3; i++)
		{
			Button("root_" + i, reels, controler, "PressCard").GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnPress;
			UIButtonMessage click = reels.Find("root_" + i).gameObject.AddComponent<UIButtonMessage>();
			click.target = controler;
			click.functionName = "TapCard";
		}
		// The enemies hang under consol_Camera as "enemy/enemy_control1" to "enemy_control3", each
		// a button sending TapEnemy.
		Transform enemies = Make("enemy", consol).transform;
		for (int i = 1; i <= 3; i++)
		{
			Transform enemy = Button("enemy_control" + i, enemies, controler, "TapEnemy").transform;
			foreach (string part in new[] { "dammage_count", "graphic_control", "target" })
				Make(part, enemy);
			// Each enemy gets three life gauges, S, M and L, each with an "ato" label and an
			// attribute icon. That makes 9 labels over the three enemies.
			foreach (string size in new[] { "S", "M", "L" })
			{
				Make("lifegage/" + size + "/ato", enemy).AddComponent<UILabel>();
				Make("lifegage/" + size + "/attribute_icon", enemy);
			}
		}
	}

	/// <summary>QuestDialog's pop-ups, hidden until it opens them: the menu, the question (give up, the gem shop) and
	/// the continue, each with the buttons that DialogButton switches on by name.</summary>
	static void QuestDialogs(Transform popUps)
	{
		// BackGuard starts hidden like the pop-ups it stands behind.
		Hidden("BackGuard", popUps);
		// Each entry is a body path followed by its button names. The body's parent ("MenuPop",
		// "NormalPop", "Continue") gets the NormalDialog and is the object hidden, not the inner
		// body.
		foreach (string[] popUp in new[] {
			new[] { "MenuPop/menuPop", "Interruption", "Giveup", "Back" },
			new[] { "NormalPop/normalPop", "Yes", "No" },
			new[] { "Continue/continue", "HPSPMAX", "HPMAX", "Giveup" } })
		{
			Transform body = Make(popUp[0], popUps).transform;
			// ShopButton is reused here only for its collider and UIButton pair; nothing
			// shop-specific is added.
			for (int i = 1; i < popUp.Length; i++)
				ShopButton(popUp[i], body);
			body.parent.gameObject.AddComponent<NormalDialog>();
			body.parent.gameObject.SetActive(false);
		}
		// The labels are made by full path from popUps, so they land inside the dialogs just
		// hidden, and in the continue dialog under its two buttons.
		foreach (string label in new[] { "MenuPop/menuPop/QuestName", "MenuPop/menuPop/Turn", "MenuPop/menuPop/Wave", "MenuPop/menuPop/Challenge/0",
			"MenuPop/menuPop/Challenge/1", "MenuPop/menuPop/Challenge/2", "NormalPop/normalPop/Text", "NormalPop/normalPop/Treasure/num",
			"Continue/continue/HPSPMAX/LabelCount", "Continue/continue/HPMAX/LabelCount" })
			Make(label, popUps).AddComponent<UILabel>();
	}

	/// <summary>The tutorial's text window: the button that stands over what the text points at, and the barrier.</summary>
	static void QuestTutorialPop(Transform pop)
	{
		// Input to this tutorial reaches the pop-up parent through its own UICamera. This matters
		// in QuestMain, where the parent sits outside the cameras.
		pop.parent.gameObject.AddComponent<UICamera>();
		Make("Parent/Text", pop).AddComponent<UILabel>();
		GameObject button = Make("ReplicaButton/button", pop);
		// These are 2D colliders, whereas the menu's tutorial window uses 3D BoxColliders.
		button.AddComponent<BoxCollider2D>();
		button.AddComponent<UIButton>();
		Make("Barrier", pop).AddComponent<BoxCollider2D>();
		pop.gameObject.AddComponent<TutorialDialog>();
		// The window starts hidden; TutorialDialog is already on it when it is turned off.
		pop.gameObject.SetActive(false);
	}

	[Scene("QuestResult", 6)]
	static void QuestResult()
	{
		Blind();
		Make("Camera").AddComponent<UICamera>();
		GameObject controller = new GameObject("Controller");
		// The result parent sits under the scene's one UICamera, so its buttons receive input
		// there.
		Transform parent = Make("Camera/ResultParent").transform;
		foreach (string label in new[] { "Result/exp/num", "Result/coin/num", "Result/rank/num" })
			Make(label, parent).AddComponent<UILabel>();
		Make("Result/rank/rankUp", parent);
		Make("Result/getItem/Item", parent);
		// The helper offer panel starts hidden and carries a TweenPosition for its entrance.
		Hidden("ResultSuketto", parent).AddComponent<TweenPosition>();
		GameObject next = Make("NextCollider", parent);
		next.AddComponent<BoxCollider>();
		next.AddComponent<UIButton>();
		// Next and the helper panel's YES and NO get the same collider and UIButton pair as
		// NextCollider.
		foreach (string name in new[] { "Result/Next", "ResultSuketto/base/YES", "ResultSuketto/base/NO" })
		{
			Make(name, parent).AddComponent<BoxCollider>();
			Make(name, parent).AddComponent<UIButton>();
		}
		// Here the pop-up parent sits under the camera, unlike in QuestMain, yet QuestTutorialPop
		// still adds a UICamera to it.
		Transform popUps = Make("Camera/PopUpParent").transform;
		Make("TutorialPop", popUps);
		QuestTutorialPop(popUps.Find("TutorialPop"));
		// Inside Scenes the name QuestResult refers to this method, so global:: is needed to reach
		// the component type of the same name.
		controller.AddComponent<global::QuestResult>();
	}

	/// <summary>
	/// Dialog looks up "errorDialog" under the prefab, adds a UILabel to its "text" child, and
	/// gives "Ok" a collider and a UIButton.
	/// </summary>
	static partial void QuestPrefabs()
	{
		// The battle's error message (Dlg's quest dialog): a text and its Ok button.
		Resources.RegisterPrefab("Prefab/QuestErrorDialog", p => Dialog(p, "errorDialog", "Ok"));
	}
}
