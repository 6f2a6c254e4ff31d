using UnityEngine;

public static partial class Scenes
{
	/// <summary>The shop page's menu (MenuShop.OnButtonShopTop switches on these names).</summary>
	static readonly string[] ShopTopButtons = { "itemsNijidama", "shopStamina", "shopSprit", "itemsCard", "shopFriend" };

	/// <summary>The shop pop-ups and the buttons each holds, by the names MenuShop.OnButton and QuestShop switch on.</summary>
	static readonly string[][] ShopPopUpButtons = {
		new[] { "shop_pop00", "ButtonAge0", "ButtonAge1", "ButtonAge2" },
		new[] { "shop_pop01", "ageButtonYes", "ageButtonNo" },
		new[] { "shop_pop02", "ButtonYes", "ButtonNo" },
		new[] { "shop_pop03", "ButtonOk" },
		new[] { "shop_pop04", "ButtonYes", "ButtonNo" },
		new[] { "shop_pop20", "Button0", "Button1", "ButtonClose" },
		new[] { "shop_pop30", "Button0", "Button1", "ButtonClose" },
		new[] { "shop_pop40", "Button0", "ButtonClose" },
		new[] { "shop_pop50", "Button0", "ButtonClose" },
		new[] { "shop_pop99", "ButtonOk" },
	};

	static partial void MenuShopParts(Transform pages, Transform popUps, GameObject controller)
	{
		Transform top = pages.Find("shop_top");
		foreach (string name in ShopTopButtons)
			ShopButton(name, top);
		ShopPopUps(popUps);
		controller.AddComponent<ShopList>();
	}

	/// <summary>
	/// The gem shop and the shop's pop-ups under a PopUpParent, hidden until the shop opens them: the menu's, and the
	/// quest's for QuestShop (the continue dialog's way to the gem shop).
	/// </summary>
	static void ShopPopUps(Transform popUps)
	{
		foreach (string[] popUp in ShopPopUpButtons)
		{
			Transform body = Make(popUp[0] + "/" + popUp[0], popUps).transform;
			body.gameObject.AddComponent<Animation>();
			Make("title", body).AddComponent<UILabel>();
			Make("text", body).AddComponent<UILabel>();
			for (int i = 1; i < popUp.Length; i++)
				ShopButton(popUp[i], body);
			// The offers of the recovery and expansion pop-ups: what is spent and how many are held.
			foreach (string offer in new[] { "Button0", "Button1" })
				if (System.Array.IndexOf(popUp, offer) > 0)
				{
					Make(offer + "/Label", body).AddComponent<UILabel>();
					Make(offer + "/Text", body).AddComponent<UILabel>();
				}
			body.parent.gameObject.SetActive(false);
		}

		// The gem list: rows cloned from "item" into "grid" by ShopList, one buy button and a guard over each.
		Transform nijidama = Make("shop_nijidama/shop_nijidama", popUps).transform;
		nijidama.gameObject.AddComponent<Animation>();
		ShopButton("ButtonClose", nijidama);
		ShopButton("Sprite", nijidama);
		Transform scroll = Make("Scroll View", nijidama).transform;
		scroll.gameObject.AddComponent<UIPanel>();
		scroll.gameObject.AddComponent<UIScrollView>();
		Make("grid", scroll).AddComponent<UIGrid>();
		Make("widget", scroll).AddComponent<BoxCollider>();
		Make("widget", scroll).AddComponent<UIWidget>();
		Transform row = Make("item/bar_item00", scroll).transform;
		foreach (string label in new[] { "name", "day", "nameAddition/num" })
			Make(label, row).AddComponent<UILabel>();
		Hidden("nameAddition", row);
		Make("comment", row);
		Make("Item", row).AddComponent<UITexture>();
		ShopButton("nijidamaBuy", row);
		// The guard lies over a row whose price is above what is left of the month's allowance.
		Make("guard", row.parent).AddComponent<BoxCollider>();
		Make("guard", row.parent).AddComponent<UIButton>();
		nijidama.parent.gameObject.SetActive(false);
	}

	static GameObject ShopButton(string path, Transform parent)
	{
		GameObject button = Make(path, parent);
		button.AddComponent<BoxCollider>();
		button.AddComponent<UIButton>();
		return button;
	}
}
