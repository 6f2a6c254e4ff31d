using System.Collections;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The gacha's reveal: the 3D "anim" with its animator and the card it turns over, driven by
	/// GachaController; a 2D camera for Dlg and the fade.</summary>
	[Scene("gacha", 4)]
	static void Gacha()
	{
		Make("UI Root/Camera").AddComponent<UICamera>();
		Blind();
		GameObject anim = Make("UI Root (3D)/anim");
		anim.AddComponent<Animator>();
		anim.AddComponent<AnimationCallBack>();
		anim.AddComponent<GachaAnimatorStandIn>();
		Make("Camera/obj/BaseCard/cardflont00", anim.transform).AddComponent<MeshRenderer>();
		Make("Camera/obj/gacha_item00_quad", anim.transform).AddComponent<MeshRenderer>();
		Make("Controller").AddComponent<GachaController>();
	}
}

/// <summary>
/// Stands in for the animator controller of the gacha scene's "anim", which is art: the director clip that
/// growInit picks plays for the nominal clip time and fires its animation events (AnimationCallBack hands them to
/// GachaController), as many as GachaController's voice row for that director holds; then the result state of the
/// card's rarity art (growRea) plays, and growNextMove slides the next card in, back to a result state.
/// </summary>
public class GachaAnimatorStandIn : MonoBehaviour
{
	static readonly int[] DirectorEvents = { 0, 2, 4, 5, 0 };
	static readonly int Init = Animator.StringToHash("growInit");
	static readonly int Rea = Animator.StringToHash("growRea");
	static readonly int Next = Animator.StringToHash("growNextMove");

	IEnumerator Start()
	{
		Animator animator = GetComponent<Animator>();
		// GachaController sets the director in its own Start.
		yield return null;
		int director = animator.GetInteger(Init);
		animator.Play("GachaDirector0" + director);
		int events = director >= 0 && director < DirectorEvents.Length ? DirectorEvents[director] : 0;
		for (int i = 0; i < events; i++)
		{
			yield return new WaitForSeconds(AnimationClip.NominalLength / (events + 1));
			SendMessage("EventAnimationCall");
		}
		yield return new WaitForSeconds(AnimationClip.NominalLength / (events + 1));
		while (true)
		{
			string result = "GachaResult0" + animator.GetInteger(Rea);
			animator.Play(result);
			while (!animator.GetBool(Next))
			{
				// A parameter set with no transition to take leaves the state as it is.
				if (!animator.GetCurrentAnimatorStateInfo(0).IsName(result))
					animator.Play(result);
				yield return null;
			}
			while (animator.GetBool(Next))
				yield return null;
		}
	}
}
