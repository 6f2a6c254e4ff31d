/*
 * Wraps the quest slot reel and tap-card animation objects, and caches the sprites, textures and
 * colliders of their three reel positions, which it finds by fixed hierarchy paths. Init must run
 * before any other method, because every other member reads the arrays and objects it fills.
 * SetSpr puts card images from a deck onto the reels and then shows the whole slot through
 * SlotDraw. The SpCard and SlotDraw methods toggle visibility by alpha, active state and collider
 * enablement. UseSkill picks the tap animation from the shared QuestManager.tapCardPos.
 */
using UnityEngine;

public class QuestPlayerSlot {

	public QuestAnimObject slot;
	public QuestAnimObject tap;
	
	private UISprite[] slotSpSpr;
	private UISprite[] tapSpr;
	private UITexture[] slotTexture;
	private UITexture[] slotUnderTexture;
	private UITexture slotTopTexture;
	private UITexture[] tapTexture;
	private BoxCollider[] cardCollider;

	public QuestPlayerSlot() { 

	}

	/// <summary>
	/// Looks up every cached component by path under the slot and tap-card roots. GameObject.Find
	/// returns null for missing or inactive objects, so these objects must be active when this runs
	/// or GetComponent throws. The tap object is deactivated at the end.
	/// </summary>
	public void Init() {
		slot = new QuestAnimObject(); slot.Init(GameConst.OBJPATH.SLOT_PARENT);
		tap = new QuestAnimObject(); tap.Init(GameConst.OBJPATH.SLOT_TAPCARD);
		slotSpSpr = new UISprite[3];
		// Index 0, 1 and 2 are the left, center and right reels in every per-reel array, matching
		// root_1 to root_3.
		slotSpSpr[0] = GameObject.Find(GameConst.OBJPATH.SLOT_PARENT + "/reel_root/root_1/left_2/left_bonus" ).GetComponent<UISprite>();
		slotSpSpr[1] = GameObject.Find(GameConst.OBJPATH.SLOT_PARENT + "/reel_root/root_2/center_2/center_bonus" ).GetComponent<UISprite>();
		slotSpSpr[2] = GameObject.Find(GameConst.OBJPATH.SLOT_PARENT + "/reel_root/root_3/right_2/right_bonus1" ).GetComponent<UISprite>();
		slotTexture = new UITexture[3];
		slotTexture[0] = GameObject.Find( GameConst.OBJPATH.SLOT_PARENT + "/reel_root/root_1/left_2" ).GetComponent<UITexture>();
		slotTexture[1] = GameObject.Find( GameConst.OBJPATH.SLOT_PARENT + "/reel_root/root_2/center_2" ).GetComponent<UITexture>();
		slotTexture[2] = GameObject.Find( GameConst.OBJPATH.SLOT_PARENT + "/reel_root/root_3/right_2" ).GetComponent<UITexture>();
		
		slotUnderTexture = new UITexture[3];
		slotUnderTexture[0] = GameObject.Find( GameConst.OBJPATH.SLOT_PARENT + "/reel_root/root_1/left_1" ).GetComponent<UITexture>();
		slotUnderTexture[1] = GameObject.Find( GameConst.OBJPATH.SLOT_PARENT + "/reel_root/root_2/center_1" ).GetComponent<UITexture>();
		slotUnderTexture[2] = GameObject.Find( GameConst.OBJPATH.SLOT_PARENT + "/reel_root/root_3/right_1" ).GetComponent<UITexture>();
		// There is only one top texture, on the right reel, so SetSpr overwrites it on each of its
		// three passes and the last reel's card is the one that shows.
		slotTopTexture = GameObject.Find( GameConst.OBJPATH.SLOT_PARENT + "/reel_root/root_3/right_3" ).GetComponent<UITexture>();
		tapTexture = new UITexture[3];
		for(int i=0; i<3; i++) {
			tapTexture[i] = GameObject.Find(GameConst.OBJPATH.SLOT_TAPCARD+"/card"+(i+1)+"/card"+(i+1)+"_gra" ).GetComponent<UITexture>();
		}

		tapTexture = new UITexture[3];
		for(int i=0; i<3; i++) {
			tapTexture[i] = GameObject.Find(GameConst.OBJPATH.SLOT_TAPCARD+"/card"+(i+1)+"/card"+(i+1)+"_gra" ).GetComponent<UITexture>();
		}

		cardCollider = new BoxCollider[3];
		for(int i=0; i<3; i++) {
			cardCollider[i] = new BoxCollider();
			// The collider on each reel root is what makes that reel's card clickable, and
			// SetCardCollider toggles it later.
			cardCollider[i] = GameObject.Find(GameConst.OBJPATH.SLOT_PARENT+"/reel_root/root_"+(i+1)).GetComponent<BoxCollider>();
			cardCollider[i].enabled = true;
		}

		tap.GobjSetActive( false );
	}

	public void SlotObjActive( bool _bStatus ) {
		slot.GobjSetActive( _bStatus );
	}

	public void TapObjActive( bool _bStatus ) {
		tap.GobjSetActive( _bStatus );
	}
	
	public void SlotStop() {
		slot.SetTrigger("NORMALSTOP");
	}

	public void SlotStop( bool _bFever, bool[] _bSpCard, int[] _spId ) {
		slot.SetTrigger("NORMALSTOP" );
	}
	

	/// <summary>
	/// _pos selects reel 0 to 2. The sprite keeps its image, and only its alpha switches between
	/// fully opaque and fully transparent.
	/// </summary>
	public void SpCardDraw( int _pos , bool _bDraw ) {
		if( _bDraw ) {
			slotSpSpr[ _pos ].color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
		}
		else {
			slotSpSpr[ _pos ].color = new Color( 1.0f, 1.0f, 1.0f, 0.0f );
		}
	}

	public void SpCardDraw( bool _bDraw ) {
		for(int i=0; i<3; i++) {
			if( _bDraw ) {
				slotSpSpr[ i ].color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
			}
			else {
				slotSpSpr[ i ].color = new Color( 1.0f, 1.0f, 1.0f, 0.0f );
			}
		}
	}


	private bool CheckSpCard( bool[] _bSpCard ) {
		for(int i=0; i<3; i++) {
			if( _bSpCard[i] ) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// For each reel i, the card at deck index _handPosId[i] goes on the reel and tap textures, and
	/// a cardId of -1 gets the sp_card1 image on the reel instead. The next two deck entries fill
	/// the under and top textures, wrapping with the modulo: with a 10-card deck and position 9,
	/// the under card is index 0 and the top card index 1.
	/// </summary>
	public void SetSpr( QuestCard[] _deck, int[] _handPosId ) {
		for(int i=0; i<3; i++) {
			if( _deck[ _handPosId[i] ].data[0].cardId == -1 ) {
				slotTexture[i].mainTexture = Resources.Load("Images/Card/sp_card1") as Texture;
			}
			else {
				GameUtility.SetCardTextureM( _deck[ _handPosId[i] ].data[0].cardId, slotTexture[i]);
			}
			GameUtility.SetCardTextureM( _deck[ _handPosId[i] ].data[0].cardId, tapTexture[i]);
			
			int num = _handPosId[i] + 1;
			num %= _deck.Length;
			GameUtility.SetCardTextureM( _deck[ num ].data[0].cardId, slotUnderTexture[i]);
			num++;
			num %= _deck.Length;
			GameUtility.SetCardTextureM( _deck[ num ].data[0].cardId, slotTopTexture);
		}

		// Turns on the slot, the tap object and the reel colliders together once the images are
		// set.
		SlotDraw( true );
	}

	/// <summary>
	/// _max bounds the loop, so _sp and _spId need at least _max entries and _max must not exceed
	/// 3. Each _spId entry indexes the GameConst.SPCARD.SPR sprite-name table.
	/// </summary>
	public void SetSpSpr( bool[] _sp, int[] _spId, int _max ) {
		for(int i=0; i<_max; i++) {
			if( _sp[i] ) {
				slotSpSpr[ i ].spriteName = GameConst.SPCARD.SPR[ _spId[i] ];
			}
		}
	}

	/// <summary>
	/// A tapCardPos other than 0, 1 or 2 activates the tap object without any position trigger.
	/// STOCK_MISS is then passed false in every case.
	/// </summary>
	public void UseSkill() {
		TapObjActive( true );
		if( QuestManager.tapCardPos == 0 ) {
			tap.SetTrigger("TAP_LEFT");
		}
		else if( QuestManager.tapCardPos == 1 ) {
			tap.SetTrigger("TAP_CENTER");
		}
		else if( QuestManager.tapCardPos == 2 ) {
			tap.SetTrigger("TAP_RIGHT");
		}
		tap.SetTrigger("STOCK_MISS", false );
	}


	public void SetCardCollider(bool _flag) {
		for(int i=0; i<3; i++) {
			cardCollider[i].enabled = _flag;
		}
	}

	/// <summary>
	/// アニメ含めたスロットの表示をオフにする.
	/// </summary>
	/// <param name="_b">If set to <c>true</c> b.</param>
	public void SlotDraw( bool _b ) {
		SlotObjActive( _b );
		TapObjActive( _b );
		SetCardCollider( _b );
	}
	
	/// <summary>
	/// スロットのカードの表示・非表示を行う.
	/// </summary>
	/// <param name="_collider">If set to <c>true</c> collider.</param>
	/// <param name="_alpha">Alpha.</param>
	public void SlotDraw( bool _collider ,float _alpha ) {
		
		// Sets the same alpha on the tap and reel textures of all three reels. The under and top
		// textures and the special sprites keep their own alpha.
		for(int i=0; i<3; i++) {
			tapTexture[i].alpha = _alpha;
			slotTexture[i].alpha = _alpha;
			SetCardCollider( _collider );
		}
	}




}
