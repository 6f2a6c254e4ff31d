using StandIn;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>How long the intro movie of "anim" plays before its end event (the art's clip length).</summary>
	const float OpeningMovieLength = 20f;

	[Scene("Opening", 3)]
	static void Opening()
	{
		Blind();
		GameObject controller = Make("Controller");
		OpeningStory story = controller.AddComponent<OpeningStory>();

		// The intro movie: an Animator whose clip ends with the event OpenigCutEnd (OpeningCutEnd).
		GameObject anim = Make("anim");
		anim.AddComponent<Animator>();
		anim.AddComponent<OpeningCutEnd>();
		anim.AddComponent<OpeningMovie>().length = OpeningMovieLength;
		Transform particles = Make("Camera/obj", anim.transform).transform;
		Make("cut00_Particle", particles);
		Make("cut01_Particle", particles);
		Hidden("cut02_Particle", particles);

		Transform camera2D = Make("Camera2D", anim.transform).transform;
		camera2D.gameObject.AddComponent<Camera>();
		camera2D.gameObject.AddComponent<UICamera>();

		// The skip button and its dialog: their onClick runs OpeningStory.OnButton, which reads the button's name.
		Transform skip = Make("2Dobj", camera2D).transform;
		Transform skipDialog = Hidden("SkipDialog", skip).transform;
		OpeningClick("SkipButton", skip, story, "OnButton");
		OpeningClick("SkipOk", skipDialog, story, "OnButton");
		OpeningClick("SkipCancel", skipDialog, story, "OnButton");
		Button("NextCollider", camera2D, controller, "NextCollider").SetActive(false);

		// The story's window, the name popups and the character carousel; OpeningStory wires their UIButtons itself.
		Transform input = Make("2DobjInput", camera2D).transform;
		Make("WindowParent/window00/Label", input).AddComponent<UILabel>();
		Make("WindowParent/window00/SpecialLabel", input);
		Transform nickName = Make("NickName", input).transform;
		nickName.gameObject.AddComponent<Animation>();
		Transform field = Make("popupName/name/BG/Field", nickName).transform;
		field.gameObject.AddComponent<UILabel>();
		field.gameObject.AddComponent<UIInput>();
		OpeningButton("popupName/NameButton", nickName);
		OpeningButton("popupName/ContractButton", nickName);
		Transform confirm = Make("InputName01", input).transform;
		confirm.gameObject.AddComponent<Animation>();
		Make("name", confirm).AddComponent<UILabel>();
		OpeningButton("NickNameOk", confirm);
		OpeningButton("NickNameNo", confirm);
		Make("Barrier", input).AddComponent<BoxCollider>();
		Transform mychara = Make("InputMychara00", input).transform;
		Transform carousel = Make("MycharParent", mychara).transform;
		carousel.gameObject.AddComponent<Animator>();
		for (int i = 1; i <= 3; i++)
		{
			Transform icon = Make("MycharaIcon0" + i + "Parent", carousel).transform;
			icon.gameObject.AddComponent<Animation>();
			OpeningButton("MycharaIcon0" + i, icon);
		}
		Make("mychara_detail/mychara_name/mychara_name", carousel).AddComponent<UILabel>();
		Make("mychara_detail/flavortext", carousel).AddComponent<UILabel>();
		OpeningButton("ButtonParent/MyCharOk", mychara);
		OpeningButton("ButtonParent/MyCharNg", mychara);
		// A horizontal swipe over the carousel turns it: right sends true, left false.
		SwipeCheck swipe = mychara.gameObject.AddComponent<SwipeCheck>();
		swipe.camera = camera2D.GetComponent<Camera>();
		swipe.target = controller;
		swipe.functionName = "SwipeMyCharaSelect";
		swipe.direction = false;
	}

	static GameObject OpeningButton(string path, Transform parent)
	{
		GameObject go = Make(path, parent);
		go.AddComponent<BoxCollider>();
		go.AddComponent<UIButton>();
		return go;
	}

	/// <summary>A UIButton whose onClick runs methodName of target, as the editor wires it.</summary>
	static GameObject OpeningClick(string path, Transform parent, MonoBehaviour target, string methodName)
	{
		GameObject go = OpeningButton(path, parent);
		go.GetComponent<UIButton>().onClick.Add(new EventDelegate(target, methodName));
		return go;
	}
}

/// <summary>The intro movie's clip on "anim": while the Animator plays it, its end event calls OpenigCutEnd.</summary>
public class OpeningMovie : MonoBehaviour
{
	public float length;
	float played;

	void Update()
	{
		if (!GetComponent<Animator>().enabled || played >= length)
			return;
		played += Time.deltaTime;
		if (played >= length)
			SendMessage("OpenigCutEnd");
	}
}
