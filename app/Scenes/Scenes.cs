using System;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;

/// <summary>Marks a scene builder with the scene's name and its index in the build settings.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class SceneAttribute : Attribute
{
	public readonly string name;
	public readonly int index;
	public SceneAttribute(string name, int index) { this.name = name; this.index = index; }
}

/// <summary>
/// The scene builders: each makes the root objects of one scene, named as the scripts look them up, with the
/// components the editor would place and the button messages it would wire. Everything else in a scene is art:
/// blank placeholders (see Runtime.Placeholder).
/// </summary>
public static partial class Scenes
{
	/// <summary>Registers every builder marked [Scene], in build order: Title first, as the player starts it.</summary>
	public static void Register()
	{
		var builders = typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.NonPublic)
			.Select(m => new { m, scene = (SceneAttribute)Attribute.GetCustomAttribute(m, typeof(SceneAttribute)) })
			.Where(b => b.scene != null).OrderBy(b => b.scene.index);
		foreach (var b in builders)
			Runtime.RegisterScene(b.scene.name, (Action)Delegate.CreateDelegate(typeof(Action), b.m));
	}

	static GameObject Make(string path, Transform parent = null)
	{
		return Runtime.Placeholder(path, parent);
	}

	static GameObject Hidden(string path, Transform parent = null)
	{
		GameObject go = Make(path, parent);
		go.SetActive(false);
		return go;
	}

	/// <summary>A button whose click sends functionName to target, as a UIButtonMessage wired in the editor.</summary>
	static GameObject Button(string path, Transform parent, GameObject target, string functionName)
	{
		GameObject go = Make(path, parent);
		go.AddComponent<BoxCollider>();
		UIButtonMessage message = go.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = functionName;
		return go;
	}

	/// <summary>The fade sprite that Blind finds under its object.</summary>
	static void Blind()
	{
		GameObject blind = Make("Blind/blind");
		blind.AddComponent<UISprite>();
		blind.AddComponent<BoxCollider>();
		blind.transform.parent.gameObject.AddComponent<Blind>();
	}

	[Scene("Title", 0)]
	static void Title()
	{
		Make("Camera");
		Make("UI Root/Camera");
		Blind();
		GameObject controller = Make("controller");
		Transform title = Make("PageParent/Title").transform;
		Make("Id", title).AddComponent<UILabel>();
		Make("Version", title).AddComponent<UILabel>();
		Button("Start", title, controller, "OnButtonTitle");
		Button("URLButton", title, controller, "OnButtonTitle");
		Button("InheritingButton", title, controller, "OnButtonTitle");
		Transform inheriting = Make("PopUpParent/Inheriting").transform;
		Button("popupBody/SendButton", inheriting, controller, "OnButtonFirst");
		Button("popupBody/ExitButton", inheriting, controller, "OnButtonFirst");
		foreach (string field in new[] { "popupBody/Invitation/BG/Field", "popupBody/name/BG/Field" })
		{
			Make(field, inheriting).AddComponent<UILabel>();
			Make(field, inheriting).AddComponent<UIInput>();
		}
		Make("ObjParent/Logo/obvirex").AddComponent<UISprite>();
		Make("ObjParent/Logo/dp").AddComponent<UISprite>();
		controller.AddComponent<TitleController>();
	}

	/// <summary>The loading overlay: progress bar, connecting texts and the scene shutter.</summary>
	[Scene("Loading", 2)]
	static void Loading()
	{
		Transform camera = Make("Loading UI Root/Camera").transform;
		Make("LoadingBar/Progress Bar", camera).AddComponent<UISlider>();
		Make("Connecting/Label", camera).AddComponent<UILabel>();
		Make("Connecting/SubLabel", camera).AddComponent<UILabel>();
		Make("sabohani", camera);
		Hidden("SceneChangeShutter", camera).AddComponent<Animator>();
	}
}
