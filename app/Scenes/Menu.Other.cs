using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The header menu's buttons, by the names OtherPage.OnButtonMenuChild switches on.</summary>
	static readonly string[] OtherMenuButtons = { "info", "help", "account", "serial", "follow", "option", "item", "pic", "nijidama" };

	/// <summary>The pages the header menu opens (OtherPage.OpenOtherPage): each slides in its "Parent" and closes with its ButtonClose.</summary>
	static readonly string[] OtherPages = { "menu_news", "menu_help", "menu_account", "menu_option", "menu_nijidama", "menu_SerialCode", "menu_itemlist", "menu_dictionary" };

	/// <summary>The account page's buttons: the name change, the data handover and the invitations.</summary>
	static readonly string[] AccountButtons = { "nameButton", "dataTakeButton", "friend/MailButton", "friend/TwitterButton", "friend/LineButton", "friend/FBButton" };

	static partial void MenuOtherParts(Transform pages, Transform popUps, GameObject controller)
	{
		Transform top = Hidden("menu_top", popUps).transform;
		OtherPageBase(top);
		foreach (string name in OtherMenuButtons)
			OtherButton("Parent/" + name, top);
		foreach (string page in OtherPages)
			OtherPageBase(Hidden(page, popUps).transform);

		// The account page: the name field (typed into), the player's id and the invitation text (a long press
		// copies either), and the handover dialog it opens: the code, the password twice, send, mail and close.
		Transform account = popUps.Find("menu_account/Parent");
		OtherInput("EntryFormName/Label", account);
		Make("EntryForm/Label", account).AddComponent<UILabel>();
		Make("friend/EntryForm/Label", account).AddComponent<UILabel>();
		foreach (string name in AccountButtons)
			OtherButton(name, account);
		Transform take = Hidden("title_pop00", popUps).transform;
		take.gameObject.AddComponent<Animation>();
		Make("Parent/EntryFormId/Label", take).AddComponent<UILabel>();
		OtherInput("Parent/EntryFormPassword/Label", take);
		OtherInput("Parent/EntryFormRePassword/Label", take);
		foreach (string name in new[] { "takeSend", "takeStart", "takeClose" })
			OtherButton("Parent/" + name, take);

		// The settings: the BGM and SE sliders (dragged by their thumbs) and the push toggles.
		Transform option = popUps.Find("menu_option/Parent");
		foreach (string name in new[] { "music", "se" })
		{
			Make(name, option).AddComponent<UISlider>();
			Make(name, option).AddComponent<BoxCollider>();
		}
		foreach (string push in new[] { "Stamina", "Sprit", "News" })
			foreach (string side in new[] { "ButtonOn", "ButtonOff" })
			{
				OtherButton("info/" + push + "/" + side, option);
				Make("info/" + push + "/" + side + "/Background", option).AddComponent<UISprite>();
			}

		Transform nijidama = popUps.Find("menu_nijidama/Parent");
		Make("info/num", nijidama).AddComponent<UILabel>();
		Make("info/warn", nijidama).AddComponent<UILabel>();

		FollowListParts(popUps);
		ItemListParts(popUps);
		SerialListParts(popUps);
		PictureBookParts(popUps, controller);

		// The other player's profile (UserDitail): follow, unfollow and close; its labels are filled when it opens.
		Transform user = pages.Find("user_detail");
		user.gameObject.AddComponent<UIPanel>();
		foreach (string label in new[] { "name", "rank", "id", "deck_title" })
			Make(label, user).AddComponent<UILabel>();
		foreach (string name in new[] { "FollowButton", "FollowOutButton", "Close" })
			OtherButton(name, user);
		user.gameObject.SetActive(false);
		controller.AddComponent<UserDitail>();
		controller.AddComponent<FaceBoolAccess>();
	}

	/// <summary>What each page of the header menu has: the guard over it while it moves, the part that slides and its close button.</summary>
	static void OtherPageBase(Transform page)
	{
		Make("Collider", page).AddComponent<BoxCollider>();
		Make("Parent", page).AddComponent<Animation>();
		Make("Parent/bg", page);
		OtherButton("Parent/ButtonClose", page);
	}

	/// <summary>The follow list (FollowList): the followed players by pages and the search view (recommended players, the
	/// search by id in menu_pop01); each row, named by its user id, opens the player's profile.</summary>
	static void FollowListParts(Transform popUps)
	{
		Transform follow = Hidden("menu_followlist", popUps).transform;
		Make("Collider", follow).AddComponent<BoxCollider>();
		Transform parent = Make("Parent", follow).transform;
		parent.gameObject.AddComponent<Animation>();
		foreach (string name in new[] { "Close", "Left", "Right", "FollowerObj/ChangeSearch", "SearchObj/RecomendUpdateButton", "SearchObj/IdFindButton" })
			OtherButton(name, parent);
		foreach (string label in new[] { "page/page", "page/pageMax", "FollowerObj/comment/Sprite/follow_num" })
			Make(label, parent).AddComponent<UILabel>();
		Make("FollowerObj/NoItem", parent);
		Make("SearchObj/NoItem", parent);
		FollowList list = follow.gameObject.AddComponent<FollowList>();
		list.myFollowerList = new List<Param.HelperData>();
		// The row template stays shown until the list first opens, so that the rows cloned from it take its taps too.
		Transform row = OtherList(parent, list);
		row.gameObject.SetActive(true);
		row.gameObject.AddComponent<BoxCollider>();
		row.gameObject.AddComponent<UIButton>();
		foreach (string label in new[] { "name", "rank", "comment", "comment2", "Pt", "CoolDown/num", "Icon_card/Label" })
			Make(label, row).AddComponent<UILabel>();
		Make("Icon_card/card_icon", row).AddComponent<UITexture>();

		Transform find = Hidden("menu_pop01", popUps).transform;
		Make("Parent", find).AddComponent<Animation>();
		Make("Parent/myID/ID_num", find).AddComponent<UILabel>();
		OtherInput("Parent/EntryForm/Label", find);
		OtherButton("Parent/FindButton", find);
		OtherButton("Parent/ButtonClose", find);
	}

	/// <summary>The item box (ItemList): the sorts by expiry and by kind, the no-item sign and a row per item.</summary>
	static void ItemListParts(Transform popUps)
	{
		Transform items = Hidden("menu_itemlist", popUps).transform;
		Make("Collider", items).AddComponent<BoxCollider>();
		Transform parent = Make("Parent", items).transform;
		parent.gameObject.AddComponent<Animation>();
		foreach (string name in new[] { "ButtonClose", "Limit", "Kind" })
		{
			OtherButton(name, parent);
			Make(name + "/Background", parent).AddComponent<UISprite>();
		}
		Make("NoItem", parent);
		Transform row = OtherList(parent, items.gameObject.AddComponent<ItemList>());
		foreach (string label in new[] { "name", "comment", "day" })
			Make(label, row).AddComponent<UILabel>();
		Make("Item", row).AddComponent<UITexture>();
	}

	/// <summary>The serial codes (SerialList on menu_SerialCode): a row per code on offer, whose bar opens the entry
	/// dialog menu_pop02 (the code typed in, send and close).</summary>
	static void SerialListParts(Transform popUps)
	{
		Transform serial = popUps.Find("menu_SerialCode");
		Transform row = OtherList(serial.Find("Parent"), serial.gameObject.AddComponent<SerialList>());
		OtherButton("bar_CM", row);
		Make("bar_CM/day", row).AddComponent<UILabel>();

		Transform entry = Hidden("menu_pop02", popUps).transform;
		Make("Collider", entry).AddComponent<BoxCollider>();
		Make("Parent", entry).AddComponent<Animation>();
		OtherInput("Parent/EntryForm/Label", entry);
		OtherButton("Parent/SendButton", entry);
		OtherButton("Parent/CloseButton", entry);
	}

	/// <summary>The picture book (menu_dictionary, its list PictorialBooksList on the controller): the count found and a
	/// cell per card, which a long press opens in the card detail.</summary>
	static void PictureBookParts(Transform popUps, GameObject controller)
	{
		Transform parent = popUps.Find("menu_dictionary/Parent");
		Make("comment/Sprite/follow_num", parent).AddComponent<UILabel>();
		Transform cell = OtherList(parent, controller.AddComponent<PictorialBooksList>());
		cell.gameObject.AddComponent<BoxCollider>();
		Make("Sprite", cell).AddComponent<UITexture>();
	}

	/// <summary>A list's scroll view, its grid and the row template "item" (hidden: the list clones it), with the widget
	/// that takes its drags; returns the template.</summary>
	static Transform OtherList(Transform parent, ListController list)
	{
		Transform scroll = Make("Scroll View", parent).transform;
		scroll.gameObject.AddComponent<UIPanel>();
		scroll.gameObject.AddComponent<UIScrollView>();
		Make("widget", scroll).AddComponent<BoxCollider>();
		Make("widget", scroll).AddComponent<UIWidget>();
		list.ScrollView = scroll.gameObject;
		list.grid = Make("grid", scroll).transform;
		list.grid.gameObject.AddComponent<UIGrid>();
		list.item = Hidden("item", scroll).transform;
		return list.item;
	}

	static GameObject OtherButton(string path, Transform parent)
	{
		GameObject button = Make(path, parent);
		button.AddComponent<BoxCollider>();
		button.AddComponent<UIButton>();
		return button;
	}

	/// <summary>A text field: the label that shows what is typed, and the input on it.</summary>
	static void OtherInput(string path, Transform parent)
	{
		Make(path, parent).AddComponent<UILabel>();
		Make(path, parent).AddComponent<UIInput>();
	}

	static partial void OtherPrefabs()
	{
		// pop02: the handover's result, a message with one button (OtherPage.ConnectDataTakePasswerd).
		Resources.RegisterPrefab("Prefab/pop02", p => Dialog(p, "pop", "OkButton"));
	}
}
