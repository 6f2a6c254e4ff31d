using UnityEngine;

/// <summary>
/// The first commit's components that no script adds, where the scenes and prefabs hold them: the touch effect that
/// Share makes from Prefab/touchEff, and the banner carousel of the Menu's home page.
/// </summary>
public static partial class Scenes
{
	static void ComponentPrefabs()
	{
		// The sparkle under the finger (touchEffect): a particle system that it moves to the touch and emits from.
		Resources.RegisterPrefab("Prefab/touchEff", p =>
		{
			GameObject particle = p.transform.Find("Particle System").gameObject;
			particle.AddComponent<ParticleSystem>();
			particle.AddComponent<Renderer>();
			p.AddComponent<touchEffect>();
		});
	}

	/// <summary>The Menu's parts that the first commit's components need: its NGUI camera is orthographic (touchEffect
	/// follows the orthographic camera), and the home page holds the banner carousel (bannerController: the slide
	/// "banner" that it clones, with a collider for a drag, into "bannerView/bannerList").</summary>
	static void MenuComponentParts(Transform pages, Transform popUps, GameObject controller)
	{
		pages.parent.GetComponent<Camera>().orthographic = true;
		Transform banners = Make("home_top/banner", pages).transform;
		GameObject slide = Make("banner", banners);
		slide.AddComponent<UITexture>();
		slide.AddComponent<BoxCollider>();
		Make("bannerView/bannerList", banners);
		banners.gameObject.AddComponent<bannerController>();
	}
}
