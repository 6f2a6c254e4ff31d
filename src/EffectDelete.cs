/*
 * Destroys its own game object once none of the particle systems found under it at start is
 * playing any more, checking every frame.
 */
using UnityEngine;

public class EffectDelete : MonoBehaviour {

	private ParticleSystem[] effect;

	private Animation[] anim;

	private float time;

	private AnimationState[] animState;
	private int count = 0;
	private int state;

	// Use this for initialization
	void Start () {
		effect = GetComponentsInChildren<ParticleSystem>();
		anim = GetComponentsInChildren<Animation>();
		count = 0;
		state = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(anim != null)
		{
			foreach(var item in anim)
			{
				foreach(AnimationState state in item)
				{
					if(this.state == 2)
					{
						state.speed = 1;
					}
				}
			}
		}

		foreach (ParticleSystem parti in effect)
		{
			if(this.state == 2)
			{
				parti.Play();
			}

			if(parti.isPlaying == true)
			{
				count++;
			}
		}

		// count holds how many particle systems are playing this frame; zero, which includes the
		// case where none were found at start, destroys the object, otherwise the count is cleared
		// for the next frame.
		if(count == 0)
		{
			Destroy(this.gameObject);
		}else{
			count = 0;
		}

		this.state = 0;

	}
}
