using UnityEngine;

public static partial class Scenes
{
	// The card frames of a deck: the leader and eight subs (MenuDeck.SlotPath).
	static readonly string[] DeckSlots = { "leader", "subcard/sub0", "subcard/sub1", "subcard/sub2", "subcard/sub3", "subcard/sub4", "subcard/sub5", "subcard/sub6", "subcard/sub7" };

	/// <summary>A button whose onClick the code wires itself (it looks the page's UIButtons up).</summary>
	static GameObject Tappable(string path, Transform parent)
	{
		GameObject go = Make(path, parent);
		go.AddComponent<BoxCollider>();
		go.AddComponent<UIButton>();
		return go;
	}

	static void DeckFrames(Transform page)
	{
		foreach (string slot in DeckSlots)
			Tappable("deckbase00/" + slot, page);
	}

	// A paged card list as ListController reads it: Scroll View (panel), grid, the row template and the drag widget.
	static void CardList(Transform page, string list, string template)
	{
		Make(list + "/Scroll View/widget", page).AddComponent<UIWidget>();
		Tappable(list + "/Scroll View/grid/" + template, page);
	}

	static void ListButtons(Transform page)
	{
		Tappable("SortButton", page);
		Make("SortButton/Label", page).AddComponent<UILabel>();
		Make("page/page", page).AddComponent<UILabel>();
		Tappable("ButtonLeft", page);
		Tappable("ButtonRight", page);
	}

	/// <summary>The deck tab (MenuDeck): the deck pages, the card and character lists, the card and character details,
	/// and the pieces of the training scene (GrowAnim).</summary>
	static partial void MenuDeckParts(Transform pages, Transform popUps, GameObject controller)
	{
		Transform top = pages.Find("deck_top");
		DeckFrames(top);
		foreach (string name in new[] { "EditButton", "GrowButton", "SaleButton", "CardBoxButton", "MycharButton", "arrowListNext", "arrowListBack" })
			Tappable(name, top);

		Transform edit = pages.Find("deck_edit");
		DeckFrames(edit);
		Tappable("deckbase00/mychara", edit);
		Make("listLabel", edit);
		CardList(edit, "cardlist", "item");
		Tappable("cardlist/Scroll View/grid/omit", edit);
		CardList(edit, "cardlistMychar", "chara");
		ListButtons(edit);
		foreach (string name in new[] { "arrowListNext", "arrowListBack", "BackButton", "SaveButton" })
			Tappable(name, edit);

		foreach (string name in new[] { "deck_grow", "deck_sale", "deck_cardbox" })
		{
			Transform page = pages.Find(name);
			CardList(page, "cardlist", "item");
			ListButtons(page);
		}
		foreach (string name in new[] { "deck_grow", "deck_sale" })
		{
			Transform page = pages.Find(name);
			Tappable("GrowStart", page);
			Make("select/num", page).AddComponent<UILabel>();
			Make("coin/num", page).AddComponent<UILabel>();
		}
		Make("exp/num", pages.Find("deck_grow")).AddComponent<UILabel>();
		Tappable("BackEditButton", pages.Find("deck_grow"));
		Tappable("BackSaleButton", pages.Find("deck_sale"));
		Tappable("BackButton", pages.Find("deck_cardbox"));

		Transform mychara = pages.Find("deck_mychara");
		CardList(mychara, "cardlistMychar", "chara");
		Tappable("BackButton", mychara);

		Transform cardDetail = pages.Find("card_detail");
		cardDetail.gameObject.AddComponent<UIPanel>();
		foreach (string name in new[] { "Button_okiniiri_on", "Button_okiniiri_off", "Button_speak", "Change", "Close" })
			Tappable(name, cardDetail);
		cardDetail.gameObject.AddComponent<CardDetail>();

		Transform mycharDetail = pages.Find("mychara_detail");
		MycharDetail detail = mycharDetail.gameObject.AddComponent<MycharDetail>();
		EventDelegate.Add(Tappable("Close", mycharDetail).GetComponent<UIButton>().onClick, detail.OnButton);

		// The training scene that GrowAnim plays over the menu: the 3D cards and their animator, the 2D results.
		Make("ParentObj");
		GameObject growObj = Make("UI Root (3D)/Camera/obj");
		growObj.AddComponent<Animator>();
		growObj.AddComponent<GrowAnimator>();
		for (int i = 0; i < 10; i++)
			Make("root/material" + i + "/cardflont00").AddComponent<MeshRenderer>();
		Make("BaseCard/cardflont00").AddComponent<MeshRenderer>();
		Transform camera = pages.parent;
		Transform growUp = Make("Grow2dGrowup", camera).transform;
		Make("LV", growUp).AddComponent<NumberFont>();
		foreach (string name in new[] { "MAX", "LEVELUP" })
		{
			Make(name, growUp).AddComponent<TweenAlpha>();
			Make(name, growUp).AddComponent<TweenPosition>();
		}
		Make("Grow2dGenkai/MAX", camera);

		controller.AddComponent<DeckList>();
		controller.AddComponent<MycharList>();
	}

	static partial void DeckPrefabs()
	{
		// The confirmation of a sale or a training (DeckSale, DeckGrow): their code points the buttons' messages.
		Resources.RegisterPrefab("Prefab/PupUpConfirmation", p =>
		{
			p.AddComponent<Animation>();
			foreach (string name in new[] { "Yes", "No" })
			{
				GameObject button = Make("PupUpConfirmation_/" + name, p.transform);
				button.AddComponent<BoxCollider>();
				button.AddComponent<UIButtonMessage>();
			}
		});
		// The training's backdrop; a tap on BG closes it (DeckGrow).
		Resources.RegisterPrefab("Prefab/PopUpGrowAnim", p =>
		{
			p.AddComponent<Animation>();
			GameObject bg = Make("BG", p.transform);
			bg.AddComponent<BoxCollider>();
			bg.AddComponent<UIButtonMessage>();
		});
	}
}

/// <summary>
/// Stands in for the training's AnimatorController asset, which the editor would hold: once GrowAnim sets its
/// parameters, the cards fly in (GrowAnim), the level cap rises when GrowGenkai is set (GrowGenkai), then the
/// experience counts up (GrowAnimUp).
/// </summary>
public class GrowAnimator : MonoBehaviour
{
	const float CardsTime = 2.3f;
	const float GenkaiTime = 2.5f;
	Animator animator;
	float start = -1f;
	bool genkai;

	void Update()
	{
		if (animator == null)
			animator = GetComponent<Animator>();
		AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
		// GrowAnim sets its parameters by hash.
		string genkaiParameter = Animator.StringToHash("GrowGenkai").ToString();
		if (state.IsName(genkaiParameter) && start < 0f)
		{
			// GrowAnim has just set TakeOver and GrowGenkai: the controller starts from its first state.
			genkai = animator.GetBool(genkaiParameter);
			start = Time.time;
			animator.Play("GrowAnim");
		}
		else if (state.IsName("GrowAnim") && start >= 0f && Time.time - start >= CardsTime)
			animator.Play(genkai ? "GrowGenkai" : "GrowAnimUp");
		else if (state.IsName("GrowGenkai") && Time.time - start >= CardsTime + GenkaiTime)
			animator.Play("GrowAnimUp");
		else if (state.IsName("GrowAnimUp"))
			start = -1f;
	}
}
