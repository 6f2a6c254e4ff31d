/*
 * Fades a UISprite's alpha between 0 and maxAlpha over maxTime seconds. SetFade starts a fade,
 * Update advances it each frame, and a finished fade-out or Close deactivates the object.
 */
using UnityEngine;

public class BlackFade : MonoBehaviour {
	float	maxTime	    = 0.2f;
	public float	maxAlpha	= 1.0f;
	float	startTime;
	bool	isFadeStart	= false;
	bool	isFadeIn	= false;
	
	bool	isAwaked	= false;
	
	UISprite	sprFade;
	
	public	void	AwakeInit()
	{
		sprFade	= GetComponent<UISprite>();
		isAwaked	= true;
	}
	
	void Update ()
	{
		if( isFadeStart )
		{
			float	cTime	= Time.time - startTime;
			if( maxTime < cTime )
			{
				cTime	= maxTime;
				isFadeStart	= false;
				
				if( isFadeIn == false ) 
				{
					gameObject.SetActive(false);
				}
			}
				
			// With maxTime 0.2 and maxAlpha 1, 0.1 s in gives 0.5 in either direction; past 0.2 s
			// the time is clamped, so a fade-in ends at 1 and a fade-out at 0.
			float	max	= cTime/maxTime;
			max	*=maxAlpha;
				
			if( isFadeIn == false )
			{
				// out
				max	= maxAlpha-max;
			}
				
			sprFade.alpha	= max;
		}
	}

	public	void	SetFade(bool isIn)
	{
		if( !isAwaked ) {	// Updateしていないのにコールセットすると失敗するので、ここで吸収
			AwakeInit();
		}
		// isFadeIn starts false, so a first SetFade(false) does nothing.
		if( isFadeIn != isIn )
		{
			isFadeStart	= true;
			isFadeIn	= isIn;
			sprFade.alpha	= isIn? 0.0f: maxAlpha;
			startTime	= Time.time;
			gameObject.SetActive(true);
		}
	}

	public	void	Close()
	{
		if( !isAwaked ) {
			return;
		}
		isFadeStart	= false;
		isFadeIn	= false;
		sprFade.alpha	= 0.0f;
		gameObject.SetActive(false);
	}
}
