using UnityEngine;

/// <summary>
/// The Menu scene's prefabs, where the code needs more than a blank placeholder: the buttons it wires by
/// looking them up. The login bonus, calendar bonus, account status and error dialog prefabs are blank
/// placeholders: the code finds (makes) the parts it fills.
/// </summary>
public static partial class Scenes
{
	static partial void MenuPrefabs()
	{
		// The card box is full: its buttons send OnButtonCardMax (MenuController.CardMaxPopup sets the target).
		Resources.RegisterPrefab("Prefab/PopUpCardMax", p =>
		{
			foreach (string name in new[] { "CardMaxClose", "CardEdit", "Extension" })
			{
				GameObject button = p.transform.Find("PopUpBody/" + name).gameObject;
				button.AddComponent<BoxCollider>();
				button.AddComponent<UIButtonMessage>();
			}
		});
		// A tutorial notice: its pages of pictures and the button that closes it (MenuController.OpenTutorialNotice).
		Resources.RegisterPrefab("Prefab/menu_tutorial", p =>
		{
			GameObject button = p.transform.Find("Parent/ButtonClose").gameObject;
			button.AddComponent<BoxCollider>();
			button.AddComponent<UIButton>();
		});
		// After three failed retries: back to Title or once more (Share.RetryDialog sets the buttons' target).
		Resources.RegisterPrefab("Prefab/RetryErrorMENU", p =>
		{
			foreach (string name in new[] { "GoTitle", "Retry" })
				p.transform.Find("RetryError_/" + name).gameObject.AddComponent<UIButtonMessage>();
			p.AddComponent<UIPanel>();
		});
	}
}
