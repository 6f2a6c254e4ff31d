/*
 * Plays the gacha draw presentation. Start picks one of five shutter sequences, random unless
 * shared params preset one, and schedules that sequence's shutter sounds with Invoke. It also
 * loads the first drawn card and its rarity into the Animator. The animation then calls
 * AnimationCallBack for each staged effect, which plays the next sound of the chosen sequence.
 * Update watches for a result state and plays the open sound and card voice once per card. After
 * the clip completes, it either queues the next card through InvokeNextAnim or waits for a click,
 * whose fade calls EndAction to return to the menu scene.
 */
using UnityEngine;

public class GachaController : MonoBehaviour
{
	const string SHUTTER_STATE_ANIM_NAME = "growInit";
	const string REA_STATE_ANIM_NAME = "growRea";
	const string NEXT_GET_CARD = "growNextMove";

	GameObject		animObj;
	int			animationDirector;
	int			animationDirCount;
	int			getCount;
	MeshRenderer	meshRnder;
	bool		isEnd;
	bool		debugFlg;
	bool		isWait;
	bool		cardOpen;
	int			soundCh;

	/// <summary>
	/// Sound ids for each shutter sequence, indexed first by animationDirector and then by how many
	/// times AnimationCallBack has been called; row 0 is never read because sequence 0 plays
	/// nothing from it, and sequence 4 has no row.
	/// </summary>
	int[][] soundIndex =
	{
		null,
		new int[]{ 116, 119 },
		new int[]{ 116, 118, 115, 119 },
		new int[]{ 116, 118, 115, 117, 120 },
	};
	string[] gacharStr =
	{
		"NORMAL",
		"REA",
		"SR",
		"SSR",
		"SSR2",
	};

	enum SHUTTER_STATE
	{
		NORMAL,
		REA,
		HIGH_REA,
		SS_REA,
		SS_REA2,
		MAX,
	}

	// Use this for initialization
	void Start()
	{
		animObj = GameObject.Find( "UI Root (3D)/anim" );

		Invoke( "InvokeShutterCloseSe", 1.8f );

		// Random.Range with int bounds excludes the maximum, so this gives 0 to 4, one value per
		// sequence before MAX.
		animationDirector = Random.Range( 0, (int)SHUTTER_STATE.MAX );

		// A non-negative preset in shared params replaces the random pick; any value outside 0 to
		// 3 falls to the default branch, which sets animator value 4.
		if( Share.Instance.param.gachaDirector >= 0 )
		{
			animationDirector = Share.Instance.param.gachaDirector;
		}

		// Each branch sets the growInit animator value and schedules shutter sounds at the seconds
		// matching that sequence; these come on top of the close sound already queued at 1.8
		// seconds.
		switch( animationDirector )
		{
			case 0:
				Invoke( "InvokeShutterOpenSe", 2.4f );
				SetAnimeterHashInteger( animObj, SHUTTER_STATE_ANIM_NAME, 0 );
				break;

			case 1:
				SetAnimeterHashInteger( animObj, SHUTTER_STATE_ANIM_NAME, 1 );
				break;

			case 2:
				Invoke( "InvokeShutterOpenSe", 3f );
				Invoke( "InvokeShutterCloseSe", 12.3f );
				Invoke( "InvokeShutterOpenSe", 13f );
				SetAnimeterHashInteger( animObj, SHUTTER_STATE_ANIM_NAME, 2 );
				break;

			case 3:
				Invoke( "InvokeShutterOpenSe", 3f );
				Invoke( "InvokeShutterCloseSe", 14.7f );
				Invoke( "InvokeShutterOpenSe", 15.2f );
				SetAnimeterHashInteger( animObj, SHUTTER_STATE_ANIM_NAME, 3 );
				break;

			default:
				Invoke( "InvokeShutterOpenSe", 3f );
				Invoke( "InvokeTopReaJingle", 3f );
				Invoke( "InvokeShutterCloseSe", 9.5f );
				SetAnimeterHashInteger( animObj, SHUTTER_STATE_ANIM_NAME, 4 );
				break;
		}

		isEnd = false;
		meshRnder = animObj.transform.Find( "Camera/obj/BaseCard/cardflont00" ).GetComponent< MeshRenderer >();

		GameUtility.SetCardTextureL( Share.Instance.param.gachaCard[ 0 ],
									 meshRnder.renderer.material );

		//リザルト終わり
		GameObject.Find( "anim" ).GetComponent< AnimationCallBack >().SetCallBack( gameObject,
																				   "AnimationCallBack" );

		Share.Instance.sound.FadeOutBgm( 20 );

		getCount = 0;

		int rarity = 0;

		if( debugFlg )
		{
			rarity = 1;
		}
		else
		{
			rarity = Share.Instance.dataTableManager.GetCardData( Share.Instance.param.gachaCard[ getCount ] ).rarity_id - 1;
		}

		// Maps rarity to the growRea value: rarity_id 1 or 2 gives 0, 3 gives 1, 4 gives 2 and 5
		// gives 3.
		int err = rarity - 1;
		if( rarity == 0 || rarity == 1 ) { err = 0; }

		// リアリティ演出に使う画像
		SetAnimeterHashInteger( animObj, REA_STATE_ANIM_NAME, err );
		var mesh = GameObject.Find( "gacha_item00_quad" ).GetComponent< MeshRenderer >();

		// Result type 0 or 1 picks the item image; any other value leaves the quad's current
		// texture in place.
		switch( Share.Instance.param.gachaResultType )
		{
			case 0:
				mesh.renderer.material.mainTexture
					= Resources.Load( "Images/Gacha/gacha_item00" ) as Texture;
				break;

			case 1:
				mesh.renderer.material.mainTexture
					= Resources.Load( "Images/Gacha/gacha_item01" ) as Texture;
				break;
		}

		Share.Instance.sound.PlaySound( 0, 94, 0.0f );
	}

	void InvokeShutterCloseSe()
	{
		Share.Instance.sound.PlaySound( 1, 95, 0.0f );
	}
	void InvokeShutterOpenSe()
	{
		Share.Instance.sound.PlaySound( 2, 96, 0.0f );
	}

	void InvokeTopReaJingle()
	{
		Share.Instance.sound.PlaySound( 10, 114, 0.0f );
		return;
	}

	/// <summary>
	/// Called by the animation through the callback registered in Start; for sequences 1 to 3 each
	/// call plays the next sound of the row on channel 4 plus the call count, so the third call
	/// uses channel 6. Sequences 0 and 4 only advance the count.
	/// </summary>
	void AnimationCallBack()
	{
		switch( animationDirector )
		{
			case 0:
				break;

			case 1:
				Share.Instance.sound
					.PlaySound( 4 + animationDirCount,
							   soundIndex[ animationDirector ][ animationDirCount ],
							   0.0f );
				break;
			case 2:
				Share.Instance.sound
					.PlaySound( 4 + animationDirCount,
							   soundIndex[ animationDirector ][ animationDirCount ],
							   0.0f );
				break;
			case 3:
				Share.Instance.sound
					.PlaySound( 4 + animationDirCount,
							   soundIndex[ animationDirector ][ animationDirCount ],
							   0.0f );
				break;
			case 4:
				break;
		}

		animationDirCount++;
	}

	// Update is called once per frame
	void Update ()
	{
		// 一枚目演出中
		var aniInfo = animObj.GetComponent< Animator >()
			.GetCurrentAnimatorStateInfo( 0 );

		// Only these four result states drive card opening and exit; while the shutter clips play,
		// Update does nothing.
		if( aniInfo.IsName( "GachaResult00" )
			|| aniInfo.IsName( "GachaResult01" )
			|| aniInfo.IsName( "GachaResult02" )
			|| aniInfo.IsName( "GachaResult03" ) )
		{
			// Set while InvokeNextAnim is pending, so the next card is neither opened nor advanced
			// twice.
			if( isWait )
			{
				return;
			}

			if( !cardOpen )
			{
				if( !debugFlg )
				{
					CARD_DATA data = Share.Instance.dataTableManager.GetCardData( Share.Instance.param.gachaCard[ getCount ] );
					// The open sound id is 91 plus rarity_id minus 3, floored at 0: rarity_id 3 or
					// less gives 91, and 5 gives 93.
					int cha = data.rarity_id - 3;
					if( cha < 0 ) { cha = 0; }

					// ガチャ開封音再生
					Share.Instance.sound.PlaySound( 3 + soundCh, 91 + cha, 0.0f );
					// Turns off looping on channel 4 + getCount, one of the channels
					// AnimationCallBack plays on.
					Share.Instance.sound.setLoop( 4 + getCount, false );

					// Rotates the open sound over channels 3 to 7.
					soundCh++;
					soundCh %= 5;

					// ガチャカード開封時、ボイスは再生する
					if( data.voice != 0 )
					{
						// Voice 7 becomes c_007.
						string se_name = string.Format( "c_{0:D3}", data.voice );
						Debug.Log( "<color=red>" + se_name + "</color>" );
						Share.Instance.sound.PlaySoundEx( 6, 0, se_name, 0.3f );
					}
				}

				// Marks this card as opened so the sound and voice play once, until InvokeNextAnim
				// clears the flag.
				cardOpen = true;
			}

			// Waits until the clip has played through once; the next card or the exit
			// is offered only after this passes.
			if( aniInfo.normalizedTime > 1.0f )
			{
				// A next card exists only if the index is inside the array and its id is not 0; a
				// 0 id marks an empty slot.
				if( getCount + 1 < Share.Instance.param.gachaCard.Length && Share.Instance.param.gachaCard[ getCount + 1 ] != 0 )
				{
					SetAnimeterBoolien( animObj, NEXT_GET_CARD, true );
					isWait = true;
					getCount++;
					// getCount is advanced now, so InvokeNextAnim, 1.3 seconds later, loads the
					// new card.
					Invoke( "InvokeNextAnim", 1.3f );
				}
				else
				{
					SetAnimeterBoolien( animObj, NEXT_GET_CARD, false );

					if( Input.GetMouseButtonDown( 0 ) && !isEnd )
					{
						isEnd = true;
						Blind.StartFade( false, gameObject, "EndAction", 0.05f );
					}
				}
			}

			// A click at any point in a result state that is not waiting for the next card starts
			// the fade; isEnd allows one fade, whose callback is EndAction.
			if( Input.GetMouseButtonDown( 0 ) && !isEnd )
			{
				isEnd = true;
				Blind.StartFade( false, gameObject, "EndAction", 0.05f );
			}
		}
	}

	void InvokeNextAnim()
	{
		// Reloads rarity and texture for the card getCount now points at; with debugFlg the rarity
		// stays 1, giving growRea 0.
		isWait = false;
		int rarity = 1;
		if( !debugFlg )
		{
			rarity = Share.Instance.dataTableManager.GetCardData( Share.Instance.param.gachaCard[ getCount ] ).rarity_id - 1;
		}

		int err = rarity - 1;
		if( rarity == 0 || rarity == 1 ) { err = 0; }

		SetAnimeterHashInteger( animObj, REA_STATE_ANIM_NAME, err );
		GameUtility.SetCardTextureL( Share.Instance.param.gachaCard[ getCount ], meshRnder.renderer.material );

		SetAnimeterBoolien( animObj, NEXT_GET_CARD, false );
		// Lets the next Update play the open sound and voice for this card.
		cardOpen = false;
	}

	public void StartAction()
	{
	}

	public void EndAction()
	{
		// In debug mode the drawn card ids are zeroed before leaving.
		if( debugFlg )
		{
			for( int i = 0; i < Share.Instance.param.gachaCard.Length; ++i )
			{ Share.Instance.param.gachaCard[ i ] = 0; }
		}
		Share.Instance.param.MenuTop = "gacha_top";
		Share.Instance.sceneManager.SetScene( "Menu" );
	}

	public void ParentObjActive( bool flg )
	{
	}

	/// <summary>
	/// Fetches the Animator and hashes the parameter name on every call.
	/// </summary>
	void SetAnimeterHashInteger( GameObject obj, string hash, int num )
	{
		var anim = obj.GetComponent< Animator >();
		var animHash = Animator.StringToHash( hash );
		anim.SetInteger( animHash, num );
	}
	void SetAnimeterBoolien( GameObject obj, string hash, bool flg )
	{
		var anim = obj.GetComponent< Animator >();
		var animHash = Animator.StringToHash( hash );
		anim.SetBool( animHash, flg );
	}
}
