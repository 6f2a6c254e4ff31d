using StandIn;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The pages under MenuParent, named "tab_sub" as MenuController.PageChange switches them.</summary>
	static readonly string[] MenuPages = {
		"home_top",
		"quest_top", "quest_questSelect", "quest_sukettoSelect", "quest_deckSelect", "quest_raidSelect", "quest_eventSelect", "quest_dayEvent", "quest_limitedEvent",
		"deck_top", "deck_edit", "deck_mychara", "deck_grow", "deck_sale", "deck_cardbox",
		"gacha_top", "battle_top", "shop_top",
		"other", "card_detail", "mychara_detail", "user_detail",
	};

	/// <summary>The pop-ups under PopUpParent.</summary>
	static readonly string[] MenuPopUps = {
		"PopBlind", "presentbox", "mission_list", "menu_news", "menu_help", "TutorialPop", "LoginBonus_ResultItem",
		"quest_event_rules", "quest_event_ranking", "quest_event_reward",
	};

	static readonly string[] FooterTabs = { "home", "quest", "deck", "gacha", "battle", "shop" };
	static readonly string[] HeaderButtons = { "presentbox_but", "mission_but", "menu_but", "touchStetus", "touchAccount" };

	// What each tab's pages hold beyond blank art, in the files of their issues (Menu.Quest.cs, ...).
	static partial void MenuQuestParts(Transform pages, Transform popUps, GameObject controller);
	static partial void MenuDeckParts(Transform pages, Transform popUps, GameObject controller);
	static partial void MenuGachaParts(Transform pages, Transform popUps, GameObject controller);
	static partial void MenuShopParts(Transform pages, Transform popUps, GameObject controller);
	static partial void MenuPresentParts(Transform pages, Transform popUps, GameObject controller);
	static partial void MenuOtherParts(Transform pages, Transform popUps, GameObject controller);

	[Scene("Menu", 1)]
	static void Menu()
	{
		Transform camera = Make("UI Root/Camera").transform;
		Make("UI Root").AddComponent<UIRoot>();
		camera.gameObject.AddComponent<Camera>();
		camera.gameObject.AddComponent<UICamera>();
		Blind();
		GameObject controller = Make("Controller");
		// A new object each load: gameLocalNotifi keeps the first one across scenes and destroys a later copy.
		new GameObject("LocalNotifi").AddComponent<gameLocalNotifi>();

		Transform footer = Make("Footer", camera).transform;
		footer.gameObject.AddComponent<UIAnchor>();
		foreach (string tab in FooterTabs)
		{
			Button(tab, footer, controller, "OnButtonFooter").AddComponent<UISprite>();
			Hidden("bang", footer.Find(tab));
		}
		Transform header = Make("Header/header_bg", camera).transform;
		foreach (string name in HeaderButtons)
			Make(name, header).AddComponent<UIButton>();
		// The account area: a press shows the time to full stamina and energy (subHeaderStatus), its release hides it.
		Button("touchAccount", header, controller, "OnButtonHeaderAccountPress").GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnPress;
		UIButtonMessage release = header.Find("touchAccount").gameObject.AddComponent<UIButtonMessage>();
		release.target = controller;
		release.functionName = "OnButtonHeaderAccountRelease";
		release.trigger = UIButtonMessage.Trigger.OnRelease;
		Hidden("presentbox_but/bang", header);
		Hidden("mission_but/bang", header);
		foreach (string label in new[] { "user_name", "coin_num", "nijidama_num", "rank_text", "exp_text", "stamina_text", "energy_text" })
			Make(label, header).AddComponent<UILabel>();

		Transform pages = Make("MenuParent", camera).transform;
		foreach (string page in MenuPages)
			Make(page, pages);
		Make("home_top/card", pages);
		// The nine cards of the home page turn on a 45 s loop, each 5 s apart (MenuHome).
		for (int i = 1; i <= 9; i++)
			Runtime.LoopClip(Make("home_top/cardanm/card" + i, pages).AddComponent<Animation>(), "HomeCard", 45f);
		Make("home_top/bg", pages).AddComponent<UITexture>();
		Make("home_top/tips/tips_text", pages).AddComponent<UILabel>();
		Make("home_top/flag/card_name", pages).AddComponent<UILabel>();
		Transform popUps = Make("PopUpParent", camera).transform;
		foreach (string popUp in MenuPopUps)
			Make(popUp, popUps);
		Make("PopBlind/popBlind", popUps).AddComponent<UISprite>();
		MenuTutorialPop(popUps.Find("TutorialPop"));
		LoginBonusResult(popUps.Find("LoginBonus_ResultItem/parent"));
		Make("presentbox", popUps).AddComponent<PresentList>();
		Make("mission_list", popUps).AddComponent<MissionList>();
		// The mission-clear banner shows only while a cleared mission is announced.
		Hidden("StrongParent/mission_get", camera);

		MenuQuestParts(pages, popUps, controller);
		MenuDeckParts(pages, popUps, controller);
		MenuGachaParts(pages, popUps, controller);
		MenuShopParts(pages, popUps, controller);
		MenuPresentParts(pages, popUps, controller);
		MenuOtherParts(pages, popUps, controller);
		MenuComponentParts(pages, popUps, controller);

		controller.AddComponent<MenuController>();
		controller.AddComponent<LoginBonus>();
		controller.AddComponent<TutorialMenu>();
		controller.AddComponent<MenuHome>();
		controller.AddComponent<MenuQuest>();
		controller.AddComponent<MenuDeck>();
		controller.AddComponent<MenuGacha>();
		controller.AddComponent<MenuButtle>();
		controller.AddComponent<MenuShop>();
		controller.AddComponent<OtherPage>();
		controller.AddComponent<WebViewController>();
	}

	/// <summary>The tutorial's text window (TutorialDialog): the button laid over what the text points at, and the barrier.</summary>
	static void MenuTutorialPop(Transform pop)
	{
		Make("Parent/Text", pop).AddComponent<UILabel>();
		GameObject button = Make("ReplicaButton/button", pop);
		button.AddComponent<BoxCollider>();
		button.AddComponent<UIButton>();
		Make("Barrier", pop).AddComponent<BoxCollider>();
		Make("Frame/frame", pop).AddComponent<UISprite>();
		pop.gameObject.AddComponent<TutorialDialog>();
	}

	/// <summary>The login and calendar bonus result: a title, the slots LoginBonus fills with the issued items
	/// (every object named "Item..." under parent, with its "comment") and the button that closes it.</summary>
	static void LoginBonusResult(Transform parent)
	{
		Make("title", parent).AddComponent<UILabel>();
		for (int i = 1; i <= 3; i++)
		{
			Make("Item" + i, parent).AddComponent<UITexture>();
			Make("Item" + i + "/comment", parent).AddComponent<UILabel>();
		}
		GameObject ok = Make("OkButton", parent);
		ok.AddComponent<BoxCollider>();
		ok.AddComponent<UIButton>();
	}
}
