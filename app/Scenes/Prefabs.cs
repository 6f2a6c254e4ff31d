using UnityEngine;

/// <summary>
/// The prefab builders: what the editor's dialog prefabs hold beyond blank art, so that the code that clones
/// them finds their buttons (it wires them with GetComponentsInChildren&lt;UIButton&gt;).
/// </summary>
public static partial class Scenes
{
	public static void RegisterPrefabs()
	{
		// pop01: a message with one button; pop00: a question with OK and cancel.
		Resources.RegisterPrefab("Prefab/pop01", p => Dialog(p, "pop", "OkButton"));
		Resources.RegisterPrefab("Prefab/pop01_2D", p => Dialog(p, "pop", "OkButton"));
		Resources.RegisterPrefab("Prefab/pop00", p => Dialog(p, "pop", "OkButton", "CanselButton"));
		Resources.RegisterPrefab("Prefab/PopUpYesNo", p => Dialog(p, "PopUpBody", "YesButton", "NoButton"));
		QuestPrefabs();
		MenuPrefabs();
		GachaPrefabs();
		ShopPrefabs();
		DeckPrefabs();
		OtherPrefabs();
		ComponentPrefabs();
	}

	// The prefabs of each part, in the files of their issues.
	static partial void QuestPrefabs();
	static partial void MenuPrefabs();
	static partial void GachaPrefabs();
	static partial void ShopPrefabs();
	static partial void DeckPrefabs();
	static partial void OtherPrefabs();

	static void Dialog(GameObject prefab, string body, params string[] buttons)
	{
		Transform parent = prefab.transform.Find(body);
		parent.Find("text").gameObject.AddComponent<UILabel>();
		foreach (string name in buttons)
		{
			GameObject button = parent.Find(name).gameObject;
			button.AddComponent<BoxCollider>();
			button.AddComponent<UIButton>();
		}
	}
}
