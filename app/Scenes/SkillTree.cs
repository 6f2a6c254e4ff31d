using UnityEngine;

public static partial class Scenes
{
	// SkillTreeController's nodes: skill001 .. skill110.
	const int SkillTreeNodes = 110;

	/// <summary>A character's skill tree (SkillTreeController): the nodes in 3D, the learn panel and the character's
	/// stats in 2D. The controller wires every UIButton under Camera3D and Camera2D to its OnButton.</summary>
	static Transform Solid(string name, Transform parent)
	{
		Transform t = new GameObject(name).transform;
		t.SetParent(parent, false);
		return t;
	}

	[Scene("SkillTree", 9)]
	static void SkillTree()
	{
		Blind();
		Transform tree = Make("Camera3D/obj").transform;
		for (int i = 1; i <= SkillTreeNodes; i++)
		{
			Transform node = Make(string.Format("Scroll View/skill/skill{0:D3}", i), tree).transform;
			Tappable("skillobj", node);
			Make("skillobj/label", node).AddComponent<UILabel>();
		}
		// The paths between neighbouring nodes (path001002 .. path109110); the first node has none, so these are
		// plain objects, not placeholders that would make any path asked for.
		Transform paths = Solid("path", tree.Find("Scroll View"));
		for (int i = 1; i < SkillTreeNodes; i++)
		{
			Transform path = Solid("pathobj", Solid(string.Format("path{0:D3}{1:D3}", i, i + 1), paths));
			foreach (string state in new[] { "path00", "path01", "path02" })
				Solid(state, path);
		}
		Transform ui = Make("Camera2D/2D/2Dobj").transform;
		Transform learn = Make("learn/parent", ui).transform;
		learn.gameObject.AddComponent<Animation>();
		foreach (string name in new[] { "ButtonLearn", "ButtonNijidamaLearn", "ButtonClose" })
			Tappable(name, learn);
		Make("ButtonNijidamaLearn/Label", learn).AddComponent<UILabel>();
		Make("Learn_name/Label", learn).AddComponent<UILabel>();
		for (int i = 1; i <= 5; i++)
		{
			Make("Item" + i + "/Need_num", learn).AddComponent<UILabel>();
			Make("Item" + i + "/Item_num", learn).AddComponent<UILabel>();
		}
		Tappable("ButtonBack", ui);
		foreach (string stat in new[] { "mycharahp", "mycharabougyo", "mycharakougeki", "mycharakaihuku" })
			Make("mychara_detail/" + stat + "/cardlv_num", ui).AddComponent<UILabel>();
		Make("mychara_detail/mychara_name", ui).AddComponent<UILabel>();
		Make("controller").AddComponent<SkillTreeController>();
	}
}
