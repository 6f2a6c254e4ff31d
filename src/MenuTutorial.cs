/*
 * Runs a two-stage tutorial screen. The player first picks one of three decks and confirms the
 * choice in a yes/no popup, then moves on to a gacha stage. Init must run first, because it caches
 * the objects that the button handler and the popup close use.
 */
using UnityEngine;

public class MenuTutorial : MonoBehaviour {
	private GameObject	topObj;
	private GameObject	popupDeckConfirmation;
	
	// Use this for initialization
	void Start () {
	}
	
	// ====================================================
	// 初期化
	public void	Init() {
		// Both cached objects are looked up only here. OnButtonTutorial and
		// CancelRequestConfirmationTutorial use them without null checks, so Init must run before
		// any button press.
		topObj				= GameObject.Find("MenuParent").transform.Find( "turorial_top" ).gameObject;
		popupDeckConfirmation = topObj.transform.Find( "PopUpSelectConfirmation" ).gameObject;

		// Starts with deck choice visible and the gacha stage hidden; a Yes answer later swaps
		// these two.
		topObj.transform.Find( "DeckSelect" ).gameObject.SetActive( true );
		topObj.transform.Find( "GachaSelect" ).gameObject.SetActive( false );


		popupDeckConfirmation.gameObject.SetActive( false );
		
		// Pointing each button's UIButtonMessage at this object sends its message here, where
		// buttons are told apart by their GameObject name.
		topObj.transform.Find( "DeckSelect/deck1" ).GetComponent<UIButtonMessage>().target	= this.gameObject;//deck1
		topObj.transform.Find( "DeckSelect/deck2" ).GetComponent<UIButtonMessage>().target	= this.gameObject;//deck2
		topObj.transform.Find( "DeckSelect/deck3" ).GetComponent<UIButtonMessage>().target	= this.gameObject;//deck3

		popupDeckConfirmation.transform.Find("PopUpBody/YesButton").GetComponent<UIButtonMessage>().target= this.gameObject;//はい
		popupDeckConfirmation.transform.Find("PopUpBody/NoButton").GetComponent<UIButtonMessage>().target = this.gameObject;//いいえ
		popupDeckConfirmation.transform.Find("PopUpBody/NoButton").GetComponent<UIButtonMessage>().target = this.gameObject;//いいえ

		topObj.transform.Find( "GachaSelect/GachaButton" ).GetComponent<UIButtonMessage>().target	= this.gameObject;//ガチャボタン
	}

	// Update is called once per frame
	void Update () {
	}
	
	// ===============================================
	// チュートリアルボタンの動作
	// obj	:押されたボタン
	private void OnButtonTutorial( GameObject obj ) {
		// Dispatches on the pressed button's object name; any name not listed, such as
		// GachaButton, matches no case and does nothing here.
		switch ( obj.name) {
		// All three deck buttons open the same confirmation popup, and which deck was pressed is
		// not stored.
		case "deck1" :
			popupDeckConfirmation.SetActive( true );
			DpUtility.AnimationPlay( popupDeckConfirmation.transform.Find("PopUpBody").gameObject.animation, "DialogOpen", false, 1.0f );
			break;
		case "deck2" :
			popupDeckConfirmation.SetActive( true );
			DpUtility.AnimationPlay(popupDeckConfirmation.transform.Find("PopUpBody").gameObject.animation, "DialogOpen", false, 1.0f);
			break;
		case "deck3" :
			popupDeckConfirmation.SetActive( true );
			DpUtility.AnimationPlay( popupDeckConfirmation.transform.Find("PopUpBody").gameObject.animation, "DialogOpen", false, 1.0f );
			break;

		// Confirming closes the popup and moves from deck selection to the gacha stage.
		case "YesButton":
			CancelRequestConfirmationTutorial();
			topObj.transform.Find( "GachaSelect" ).gameObject.SetActive( true );
			topObj.transform.Find( "DeckSelect" ).gameObject.SetActive( false );
			break;

		case "NoButton":
			CancelRequestConfirmationTutorial();
			break;
		}
	}
	
	
	// ===============================================
	// 確認画面をキャンセルする
	private void	CancelRequestConfirmationTutorial() {
		// Plays DialogOpen again with the third AnimationPlay argument true instead of false. It
		// then deactivates the popup after one clip length, so the clip can finish before the
		// object is hidden.
		Animation animeState = popupDeckConfirmation.transform.Find("PopUpBody").gameObject.animation;
		DpUtility.AnimationPlay(animeState, "DialogOpen", true, 1.0f);
		DpUtility.SetActiveDelay(this, popupDeckConfirmation, animeState["DialogOpen"].length, false);
	}
}
