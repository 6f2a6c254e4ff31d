using StandIn;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>An NGUI button as the gacha pages hold it: MenuGacha finds it with GetComponentsInChildren and wires
	/// its onClick itself.</summary>
	static GameObject GachaButton(string path, Transform parent)
	{
		GameObject go = Make(path, parent);
		go.AddComponent<BoxCollider>();
		go.AddComponent<UIButton>();
		return go;
	}

	static void GachaLabels(Transform parent, params string[] paths)
	{
		foreach (string path in paths)
			Make(path, parent).AddComponent<UILabel>();
	}

	/// <summary>gacha_top (the gem and friend-point pages with their draw buttons, the ticket buttons and the featured
	/// card) and the two result pages beside it under MenuParent.</summary>
	static partial void MenuGachaParts(Transform pages, Transform popUps, GameObject controller)
	{
		Transform top = pages.Find("gacha_top");
		Button("HallButton", top, controller, "OnButtonTop");
		Button("NushiButton", top, controller, "OnButtonTop");
		foreach (string name in new[] { "ReaButton", "OtherButton" })
		{
			GachaButton("header/" + name, top);
			Make("header/" + name + "/Background", top).AddComponent<UISprite>();
		}

		Transform rea = Make("reaGachaPage/scroll/scrollItem", top).transform;
		foreach (string name in new[] { "nijidamaGacha/OneButton", "nijidamaGacha/TenButton" })
		{
			GachaButton(name, rea);
			GachaLabels(rea.Find(name), "LabelCount", "LabelItemCount");
		}
		GachaLabels(rea, "nijidamaGacha/gachaTicket/gachaTicket_num");
		Make("nijidamaTicketGacha", rea).AddComponent<UISprite>();
		foreach (string name in new[] { "TicketButton0", "TicketButton1" })
			GachaLabels(GachaButton("nijidamaTicketGacha/" + name, rea).transform, "LabelCount");
		GachaButton("Sprite1", rea);
		GachaButton("CM", rea);
		// The featured card turns on a loop; MenuGacha shows the next one at 3.3 s into each turn.
		Runtime.LoopClip(Make("nijidamaGacha/card", rea).AddComponent<Animation>(), "CardSpin", 5f);
		GachaLabels(rea, "nijidamaGacha/card_detail/cardname", "nijidamaGacha/card_detail/cardskill_num", "nijidamaGacha/card_detail/cardskill");

		Transform ap = Make("apGachaPage/scroll/scrollItem/apGacha", top).transform;
		foreach (string name in new[] { "OneButton", "TenButton" })
			GachaLabels(GachaButton(name, ap).transform, "LabelItemCount");
		GachaLabels(ap, "ap/Sprite/Label");

		foreach (string name in new[] { "gacha_nijidamaResult", "gacha_apResult" })
		{
			Transform result = Make(name, pages).transform;
			foreach (string button in new[] { "OneButton", "TenButton" })
				GachaLabels(GachaButton(button, result).transform, "LabelItemCount");
			GachaButton("BackButton", result);
			GachaButton("Button_arrow00", result);
			GachaLabels(result, "card_num", "detail/card_name", "detail/skill/skill_name", "detail/skill/skill_num",
				"detail/skill/skill_detail/Label", "detail/skill/LabelValue");
			for (int i = 0; i <= 10; i++)
				GachaLabels(GachaButton(string.Format("cardIcon/Icon_card{0:D2}", i), result).transform, "Label");
		}
	}
}
