/*
 * Walks the player through the gacha and first-quest tutorial on the menu screen, using a
 * TutorialDialog and the shared Share.get() state. tutorialFlag entries 4, 5 and 6 mark phases and
 * param.tutorialCnt marks the step inside a phase; both are read and advanced here. Each step
 * hands the dialog a method name, which the dialog sends to this object on tap. Those methods
 * change pages, trigger the gacha, simulate button clicks or schedule the next step.
 */
using UnityEngine;

public class TutorialMenu : MonoBehaviour {
	private const int GACHA_AFTER = 3;
	private TutorialDialog td;
	private Transform button;

	/// <summary>
	/// The phase is the first of tutorialFlag 4, 5 and 6 that is still 0, and tutorialCnt picks the
	/// step within it. This method is also used as the dialog's tap callback.
	/// </summary>
	public void TutorialBranch() {
		// チュートリアル用ダイアログの読み込み
		if (!td) {
			// Only on this component's first call: find the dialog and set the start step before
			// loading the gacha texts. The step is 0 when flag 3 is set and flag 4 is not, and
			// GACHA_AFTER when flag 4 is set and flag 5 is not.
			td = GameObject.Find("PopUpParent").transform.Find("TutorialPop").GetComponent<TutorialDialog>();

			if( Share.get ().save.tutorialFlag[3] == 1 && Share.get().save.tutorialFlag[4] == 0 ) {
				Share.get ().param.tutorialCnt = 0;
			} else if( Share.get ().save.tutorialFlag[4] == 1 && Share.get().save.tutorialFlag[5] == 0 ) {
				Share.get ().param.tutorialCnt = GACHA_AFTER;
			}
			
			Share.get().param.TutorialTextGachaInit();
		}
		
		if ( Share.get().save.tutorialFlag [4] == 0) {
			switch ( Share.get().param.tutorialCnt ) {
			case 0:
				// The footer gacha button's position in UI units lines up the tap area, frame and
				// finger with it; tapping runs MoveGachaPage.
				Transform gachaTrans = GameObject.Find("Footer").transform.Find ("gacha");
				Vector3 gachaPos = PositionGet ( gachaTrans );
				td.Open (Share.get().param.TutorialTextGacha [Share.get().param.tutorialCnt], this.gameObject, "MoveGachaPage",
				         Vector3.zero,
				         gachaPos,
				         gachaTrans.GetComponent<BoxCollider>().size,
				         "");
				td.PartsDraw(TutorialDialog.PARTS_KIND.finger, true, new Vector2(125, gachaPos.y + 85));
				td.PartsDraw (TutorialDialog.PARTS_KIND.frame, true, new Vector2(gachaPos.x, gachaPos.y));
				td.FrameSize (new Vector2 (130, 110));
				
				break;
				
			case 1:
				// Uses a fixed layout: a 288x112 tap area at (-144, -392), with the frame drawn
				// 300x125 at the same spot. The tap runs TutorialGachaCall.
				td.Open (Share.get().param.TutorialTextGacha [Share.get().param.tutorialCnt], this.gameObject, "TutorialGachaCall",
				         Vector3.zero,
				         new Vector3(-144, -392, 0),
				         new Vector3(288, 112, 0),
				         "");
				td.PartsDraw(TutorialDialog.PARTS_KIND.finger, true, new Vector2(-145, -310));

				td.PartsDraw (TutorialDialog.PARTS_KIND.frame, true, new Vector2 (-144, -392));
				td.FrameSize (new Vector2 (300, 125));
				break;
				
			default:
				// チュートリアル終了
				Blind.StartFade (true, null, string.Empty, .05f);
				break;
			}
			
			Share.get().param.tutorialCnt++;
		} else if (Share.get ().save.tutorialFlag [5] == 0) {
			switch (Share.get().param.tutorialCnt) {
			case GACHA_AFTER:
				
				// The method name passed is TutorialBranch itself. The zero size makes the full
				// 1000x1500 area the tap target, so a tap anywhere re-enters here with tutorialCnt
				// at 4.
				td.Open (
					Share.get ().param.TutorialTextGacha [Share.get().param.tutorialCnt],
					this.gameObject, System.Reflection.MethodBase.GetCurrentMethod ().Name,
					Vector3.zero,
					Vector3.zero,
					Vector3.zero,
					string.Empty);
				td.PartsDraw (TutorialDialog.PARTS_KIND.arrow, true, new Vector2(277, 240));
				td.ArrowAngle (new Vector3 (0, 0, 180));
				td.PartsDraw (TutorialDialog.PARTS_KIND.frame, true, new Vector2 (275, 364));
				td.FrameSize (new Vector2 (90, 90));
				gameObject.GetComponent<WebViewController> ().CloseWebView ();

				break;

			case GACHA_AFTER + 1:
				td.SetText (
					Share.get ().param.TutorialTextGacha [Share.get().param.tutorialCnt],
					this.gameObject, "ProgressSend",
					Vector3.zero,
					Vector3.zero,
					Vector3.zero,
					string.Empty);
				td.PartsDraw (TutorialDialog.PARTS_KIND.arrow, false, Vector2.zero);
				td.PartsDraw (TutorialDialog.PARTS_KIND.frame, false, Vector2.zero);

				for( int i = 0; i < Share.get().param.gachaCard.Length; i++ ) {
					Share.get().param.gachaCard[i] = 0;
				}

				break;

			default:
				Blind.StartFade (true, null, string.Empty, .05f);
				break;
				
			}
			
			Share.get().param.tutorialCnt++;
		} else if(Share.get ().save.tutorialFlag [6] == 0 ) {
			// This phase is reached with tutorialCnt reset to 0 by Tutorial1End. Cases 0, 2 and 3
			// return before the increment because the delayed methods they schedule increment it
			// themselves; case 1 falls through to it.
			switch( Share.get().param.tutorialCnt ) {
			case 0:
				Share.get ().param.TutorialTextMenuInit();
				Invoke ("TutorialQuestDepartures2", .1f);
				return;
			case 1:
				Blind.StartFade (true, null, string.Empty, .05f);
				// Targets the quest button of the first entry in the quest list; the tap runs
				// TutorialMoveQuestSelect, which clicks that button.
				button = GameObject.Find("quest_questSelect").transform.Find("scroll/grid").GetChild(0).Find("quest");
				td.SetText( Share.get().param.TutorialTextMenu[Share.get().param.tutorialCnt],
				           this.gameObject,
				           "TutorialMoveQuestSelect",
				           new Vector3(0,-160, 0 ), 
				           PositionAdjustment( button.position ),
				           button.GetComponent<BoxCollider>().size );
				
				// タップ誘導
				td.PartsDraw (TutorialDialog.PARTS_KIND.finger, true, new Vector2 (230, 130));
				td.FingerAngle (new Vector3 (0, 0, 270));
				break;
			case 2:
				// Waits for the page's TweenPosition duration before pointing at elements on it.
				Invoke ( "TutorialSukettoSelect2", GameObject.Find("quest_sukettoSelect").GetComponent<TweenPosition>().duration );
				return;
			case 3:
				Invoke ("TutorialDeckSelect2", GameObject.Find("quest_deckSelect").GetComponent<TweenPosition>().duration);
				return;
			}
			Share.get().param.tutorialCnt++;
		} else if( Share.get ().save.tutorialFlag [Share.get().save.tutorialFlag.Length-1] == 1) {
			Destroy(GameObject.Find("PopUpParent").transform.Find("TutorialPop").gameObject);
			Destroy(this.gameObject.GetComponent<TutorialMenu>());
		
		}
	}

	// 本モードに進むため、ダイアログを閉じてページ遷移
	private void MoveGachaPage() {
		td.Close();
		gameObject.GetComponent<MenuController>().OnButtonFooter(GameObject.Find("Footer").transform.Find("gacha").gameObject);
	}

	// ガチャを引かせちゃうよー
	private void TutorialGachaCall() {
		td.Close ();
		gameObject.GetComponent<MenuGacha> ().TutorialGacha ();
	}

	// ガチャの結果が出たよー
	public void GachaResult() {
		// Looks the dialog up again instead of relying on td, shows text GACHA_AFTER-1 = 2 and
		// leaves tutorialCnt at 3 for GchaResultAfter.
		td =  GameObject.Find ("PopUpParent").transform.Find ("TutorialPop").GetComponent<TutorialDialog> ();
		Share.get ().param.tutorialCnt = GACHA_AFTER-1;
		Share.get ().param.TutorialTextGachaInit();
		td.Open (Share.get().param.TutorialTextGacha [Share.get().param.tutorialCnt],
		         this.gameObject,
		         "GchaResultAfter",
		         Vector3.zero,
		         Vector3.zero,
		         Vector3.zero,
		         string.Empty );
		Share.get ().param.tutorialCnt++;
	}

	/// <summary>
	/// Shows text 3 with the same arrow and frame as case GACHA_AFTER and sets tutorialCnt to 4.
	/// Its tap calls TutorialBranch, which in the tutorialFlag[5] phase then reaches case
	/// GACHA_AFTER + 1.
	/// </summary>
	private void GchaResultAfter() {
		td.SetText (
			Share.get ().param.TutorialTextGacha [Share.get().param.tutorialCnt],
			this.gameObject, "TutorialBranch",
			Vector3.zero,
			Vector3.zero,
			Vector3.zero,
			string.Empty);
		td.PartsDraw (TutorialDialog.PARTS_KIND.arrow, true, new Vector2(277, 240));
		td.ArrowAngle (new Vector3 (0, 0, 180));
		td.PartsDraw (TutorialDialog.PARTS_KIND.frame, true, new Vector2 (275, 364));
		td.FrameSize (new Vector2 (90, 90));
		Share.get ().param.tutorialCnt++;
	}

	/// <summary>
	/// Reports progress 5. The success callback and the failure callback both end in Tutorial1End,
	/// so the tutorial moves on either way.
	/// </summary>
	private void ProgressSend() {
		GameUtility.SendTutorialProgress (this.gameObject, "Tutorial1End", "Tutorial1End_NG", 5);
	}
	private void Tutorial1End_NG() { Tutorial1End (); }
	// ガチャ結果を見て、メニューへ戻る
	private void Tutorial1End(){
		Apsalar.SendEvent ("tutorial_5_gacha_complete");

		td.Close ();
		// Saving flag 5 before the reload makes the next TutorialBranch enter the menu phase, and
		// the count reset gives it step 0.
		Share.get ().save.tutorialFlag [5] = 1;
		Share.get ().file.Save ();
		Share.get ().param.tutorialCnt = 0;
		Blind.StartFade (false, this.gameObject, "ReLoadMenuScene", 0.05f);
	}

	private void ReLoadMenuScene() {
		Share.get ().param.MenuTop = "home_top";
		Share.get ().sceneManager.SceneNameReset ();
		Share.get ().sceneManager.SetScene ("Menu");
	}
	
	/// <summary>
	/// Step 0 of the menu phase: the map01_0001 world position is converted to UI units for the tap
	/// area, and tutorialCnt becomes 1.
	/// </summary>
	private void TutorialQuestDepartures2() {
		Transform buttonObj = GameObject.Find ("map01_0001").transform;
		td.Open(Share.get().param.TutorialTextMenu[Share.get().param.tutorialCnt],
		        this.gameObject,
		        "TutorialMoveDangeonSelect" ,
		        new Vector3(0, 60, 0),
		        PositionAdjustment( buttonObj.position ),
		        buttonObj.GetComponent<BoxCollider>().size );
		td.PartsDraw(TutorialDialog.PARTS_KIND.finger, true, new Vector2(0, -140));
		
		Share.get ().param.tutorialCnt++;
	}

	private void TutorialMoveDangeonSelect() {
		Share.get ().param.userData.NowDungeon = 1;
		gameObject.GetComponent<MenuQuest> ().MenuQuestNextPageNameChange ("quest_questSelect");
		Blind.StartFade (false, this.gameObject, "QuestPageChange", 0.05f);
	}

	/// <summary>
	/// Simulates a click by setting UIButton.current while the button's onClick delegates run, so
	/// handlers that read it see this button, then clears it.
	/// </summary>
	private void TutorialMoveQuestSelect() {
		UIButton.current = button.GetComponent<UIButton>();
		EventDelegate.Execute(button.GetComponent<UIButton>().onClick);
		UIButton.current = null;
	}

	// スケットの選択
	public void TutorialSukettoSelectDilay() {
		if( Share.get().save.tutorialFlag[Share.get().save.tutorialFlag.Length-1] == 0 ) {	
			Invoke ( "TutorialSukettoSelect", GameObject.Find("quest_sukettoSelect").GetComponent<TweenPosition>().duration );
		}
	}
	/// <summary>
	/// Points at the first helper in the list, using only the y of its UI position with x fixed at
	/// 0; tutorialCnt goes from 2 to 3.
	/// </summary>
	private void TutorialSukettoSelect2() {
		button = GameObject.Find("quest_sukettoSelect").transform.Find("Scroll View/grid").GetChild(0).Find("helper");

		td.SetText( Share.get().param.TutorialTextMenu[Share.get().param.tutorialCnt],
		           this.gameObject,
		           "SukettoSelect",
		           new Vector3(0, -160, 0),
		           new Vector3(0, PositionAdjustment( button.position ).y, 0),
		           button.GetComponent<BoxCollider>().size,
		           button.name
		           );

		// タップ誘導
		td.PartsDraw (TutorialDialog.PARTS_KIND.finger, true, new Vector2 (230, 130));
		td.FingerAngle (new Vector3 (0, 0, 270));
		
		Share.get ().param.tutorialCnt++;
	}
	private void SukettoSelect() {
		UIButton.current = button.GetComponent<UIButton>();
		gameObject.GetComponent<MenuQuest> ().OnButtonHelperSelect ();
		UIButton.current = null;
	}

	public void TutorialDeckSelectDilay() {
		if( Share.get().save.tutorialFlag[Share.get().save.tutorialFlag.Length-1] == 0 ) {
			Invoke ("TutorialDeckSelect", GameObject.Find("quest_sukettoSelect").GetComponent<TweenPosition>().duration);
		}
	}
	/// <summary>
	/// The tap area uses a fixed position (128, -208) with the questStart collider's size;
	/// tutorialCnt goes from 3 to 4.
	/// </summary>
	private void TutorialDeckSelect2() {
		button = GameObject.Find("quest_deckSelect").transform.Find("questButtonParent/questStart");
		
		td.SetText( Share.get().param.TutorialTextMenu[Share.get().param.tutorialCnt],
		           this.gameObject,
		           "TutorialQuestStart",
		           new Vector3(0, -385, 0),
		           new Vector3(128, -208, 0),
		           button.GetComponent<BoxCollider>().size);
		
		// タップ誘導
		td.PartsDraw (TutorialDialog.PARTS_KIND.finger, true, new Vector2 (250, -208));
		td.FingerAngle (new Vector3 (0, 0, 270));
		
		Share.get ().param.tutorialCnt++;
	}
	private void TutorialQuestStart() {
		UIButton.current = button.GetComponent<UIButton>();
		gameObject.GetComponent<MenuQuest> ().OnButtonDeckSelect ();
		UIButton.current = null;
		
		Share.get().save.tutorialFlag[6] = 1;
		Share.get().file.Save();
	}

	// レイドチュートリアル
	private void TutorialMoveRaidSelect() {
		td.Close ();
		gameObject.GetComponent<MenuQuest> ().MenuQuestNextPageNameChange ("quest_raidSelect");
		Blind.StartFade (false, this.gameObject, "QuestPageChange", 0.05f);
	}

	private void TutorialRaidSukettoSelect() {
		gameObject.GetComponent<MenuQuest> ().OnButtonRaidSelect ();
	}

	private void TutorialRaidQuestStart() {
	}
	

	#region	リミットダイアログ
	/// <summary>
	/// Clones a fresh error dialog under PopUpParent, plays it forward and sets its message. The OK
	/// handler is added only if the clone has none, while the 192x80 and 1000x1500 colliders are
	/// added on every call.
	/// </summary>
	public void TutorialLimitDialogOpen() {
		GameObject limitDialog = DpUtility.Clone ((GameObject)Resources.Load ("Prefab/ErrorDialog"), GameObject.Find ("PopUpParent").transform, true);
		limitDialog.SetActive (true);
		
		AnimationState m_animState = limitDialog.GetComponentInChildren<Animation> () ["DialogMove2"];
		m_animState.time = 0f;
		m_animState.speed = 1;
		limitDialog.GetComponentInChildren<Animation> ().Play ();
		
		limitDialog.transform.Find ("errorDialog/Text").GetComponent<UILabel> ().text = "クエストの1-1を\nクリア後に解放されます。";
		
		Transform button = limitDialog.transform.Find ("errorDialog/Ok");
		if (button.GetComponent<UIButton> ().onClick.Count == 0) {
			
			EventDelegate ed = new EventDelegate ();
			ed.target = this;
			ed.methodName = "TutorialLimitDialogClose";
			button.GetComponent<UIButton> ().onClick.Add (ed);
			
		}
		button.gameObject.AddComponent (typeof(BoxCollider));
		button.GetComponent<BoxCollider> ().size = new Vector3 (192, 80, 0);
		
		limitDialog.transform.Find ("BackGuard").gameObject.AddComponent (typeof(BoxCollider));
		limitDialog.transform.Find ("BackGuard").GetComponent<BoxCollider> ().size = new Vector3 (1000, 1500, 0);
	}
	
	/// <summary>
	/// Disables the OK collider so it cannot fire again and plays the dialog backward. After the
	/// clip length it destroys the dialog and runs CheckWebview.
	/// </summary>
	private void TutorialLimitDialogClose() {
		UIButton.current.GetComponent<BoxCollider>().enabled = false;
		
		GameObject limitDialog = GameObject.Find ("ErrorDialog");
		
		AnimationState m_animState = limitDialog.GetComponentInChildren<Animation> () ["DialogMove2"];
		m_animState.time = m_animState.length;
		m_animState.speed = -1;
		limitDialog.GetComponentInChildren<Animation> ().Play ();
		Destroy (limitDialog, m_animState.length);
		Invoke ("CheckWebview", m_animState.length);
	}
	private void CheckWebview() {
		// メニューページなら、webviewを再表示
		if (gameObject.GetComponent<MenuController> ().GetNowMenuPage () == "home_top") {
			gameObject.GetComponent<MenuController>().webviewFlg = true;
			gameObject.GetComponent<MenuController>().HeaderMenuClose();
			GameObject.Find("PopUpParent").transform.Find("PopBlind").gameObject.SetActive(false);
		}
	}
	#endregion

	/// <summary>
	/// Converts a world position into UI Root units by dividing by its scale, with z fixed at 1.
	/// For example, scale 0.002 and world (0.5, -0.4) give (250, -200, 1).
	/// </summary>
	private Vector3 PositionAdjustment(Vector3 v3)
	{
		Vector2 vScale = GameObject.Find ("UI Root").transform.localScale;
		return new Vector3 (v3.x / vScale.x, v3.y / vScale.y, 1);
	}
	/// <summary>
	/// Sums local x and y from obj up to and including the first ancestor with a UICamera, ignoring
	/// rotation and scale. For example, (100, -500) under (0, -100) under a camera at (0, 0) gives
	/// (100, -600, 0).
	/// </summary>
	private Vector3 PositionGet (Transform obj) {
		float x = obj.localPosition.x;
		float y = obj.localPosition.y;
		
		Transform tempObj = obj;
		do {
			if( tempObj.GetComponent<UICamera>() ) {
				break;
			}
			tempObj = tempObj.parent;
			x += tempObj.localPosition.x;
			y += tempObj.localPosition.y;
		} while( tempObj != null );
		return new Vector3( x, y, 0 );
	}
}
