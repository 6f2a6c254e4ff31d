/*
 * Turns quest-screen taps and button presses into shared static state on this class, QuestManager
 * and QuestFever, and advances QuestManager's scene only when the current scene and subscene
 * match. Fever input is a press/release pair: FeverDown records the pointer, raises bTap in
 * FEVER_MAIN and sets bFeverTapKeep, then Update re-raises bTap every quarter second until a
 * release handler clears the flag. Card and ougi choices are written to the save data and saved at
 * once.
 */
using System;
using UnityEngine;

public class QuestTouchController : MonoBehaviour
{
	public bool tap = false;

	//--------------------
	public static int ougiNum = 0;
	public static int tapPosX = 0;
	public static int tapPosY = 0;
	public static bool bTap = false;
	public static bool bFeverTapKeep = false;
	public static int tapCardPos = 0;
	/// <summary>
	/// Per-instance timer for the held fever tap, while the flags it drives are static and shared.
	/// </summary>
	private float tapTimer = 0f;
	public static bool useOugiPlayer = true;

	// -------------------------------------------------

	void Start()
	{
		// Static fields outlive scene loads, so they are reset here for each new quest.
		tapTimer = 0f;
		ougiNum = 0;
		useOugiPlayer = true;
	}
	void Update()
	{
		if (bFeverTapKeep)
		{
			tapTimer += Time.deltaTime;
			// Repeats fire once accumulated time passes 0.25 s, so at 60 fps roughly every 15 to
			// 16 frames.
			if (tapTimer > 0.25f)
			{
				// Update only raises bTap; in this class only Btap(false) in FeverUp lowers it.
				bTap = true;
				tapTimer = 0f;
			}
		}
	}
	public static void Btap(bool _b)
	{
		bTap = _b;
	}

	void TapLastAttack()
	{
		if (bFeverTapKeep)
		{
			bFeverTapKeep = false;
		}
		QuestFever.bTapWait = false;
	}
	void TapIchigeki()
	{
		if (bFeverTapKeep)
		{
			bFeverTapKeep = false;
		}
		QuestFever.bTapIchigeki = true;
	}
	void FeverUp()
	{
		if (bFeverTapKeep)
		{
			bFeverTapKeep = false;
		}
		if (QuestManager.checkScene(GameConst.SCENE.FEVER,GameConst.SUBSCENE.FEVER_MAIN))
		{
			Btap(false);
		}
		// Restart the repeat timer so the next hold waits a full quarter second before its first
		// repeat.
		tapTimer = 0f;
	}
	void FeverDown()
	{
		tapPosX = (int)Input.mousePosition.x;
		tapPosY = (int)Input.mousePosition.y;
		if (QuestManager.checkScene(GameConst.SCENE.FEVER,GameConst.SUBSCENE.FEVER_MAIN))
		{
			Btap(true);
		}
		bFeverTapKeep = true;
		QuestFever.bTapWait = false;
	}

	void TapEnemy(GameObject _tapObj)
	{
		// While a TutorialQuest component is on the controller, enemy taps are ignored entirely.
		if (GameObject.Find("Controler").GetComponent<TutorialQuest>()) return;
		if (QuestManager.checkScene(GameConst.SCENE.INPUTWAIT))
		{
			QuestManager.setAtkTarget = true;
			// Names map to targets 0 to 2; any other name still sets setAtkTarget but leaves
			// atkTargetNum unchanged.
			if (_tapObj.name == "enemy_control1")
			{
				print ("enemy0");
				QuestManager.atkTargetNum = 0;
			}
			else if (_tapObj.name == "enemy_control2")
			{
				print ("enemy1");
				QuestManager.atkTargetNum = 1;
			}
			else if (_tapObj.name == "enemy_control3")
			{
				print ("enemy2");
				QuestManager.atkTargetNum = 2;
			}
		}
	}

	void TapCard(GameObject _tapObj)
	{
		// カードのタップで攻撃開始
		if (QuestManager.checkScene(GameConst.SCENE.PLAYERACTION,GameConst.SUBSCENE.PLAYERACTION_WAIT))
		{
			if (_tapObj.name == "root_1")
			{
				QuestManager.tapCardPos = 0;
				tapCardPos = 0;
			}
			else if (_tapObj.name == "root_2")
			{
				QuestManager.tapCardPos = 1;
				tapCardPos = 1;
			}
			else if (_tapObj.name == "root_3")
			{
				QuestManager.tapCardPos = 2;
				tapCardPos = 2;
			}
			else
			{
				// An unknown name keeps the previous tapCardPos, and that old value is saved
				// below.
				print(_tapObj.name);
			}
			Share.get().save.inputSelect =  tapCardPos;
			Share.get().file.Save();
			QuestManager.setScene(GameConst.SCENE.PLAYERACTION,GameConst.SUBSCENE.PLAYERACTION_CARDTAP);
		}
		// Runs whatever the scene, so the tutorial hears every card tap.
		if(GameObject.Find ("Controler").GetComponent<TutorialQuest>())
		{
			GameObject.Find ("Controler").GetComponent<TutorialQuest>().TutorialTapCard();
		}
	}

	void PressCard(GameObject _tapObj)
	{
		if (QuestManager.checkScene(GameConst.SCENE.INPUTWAIT))
		{
			// Presses during the INIT subscene are dropped before any state changes.
			if (QuestManager.checkScene(GameConst.SCENE.INPUTWAIT,GameConst.SUBSCENE.INPUTWAIT_INIT))
			{
				return;
			}
			if (_tapObj.name == "root_1")
			{
				QuestManager.tapCardPos = 0;
			}
			else if (_tapObj.name == "root_2")
			{
				QuestManager.tapCardPos = 1;
			}
			else if (_tapObj.name == "root_3")
			{
				QuestManager.tapCardPos = 2;
			}
			else if (_tapObj.name == "card")
			{
				// The friend card sets its own flag and leaves tapCardPos as it was.
				QuestManager.tapCardFriend = true;
			}
			else
			{
				print(_tapObj.name);
			}
			QuestManager.setScene(GameConst.SCENE.PLAYERACTION,GameConst.SUBSCENE.PLAYERACTION_WAIT);
		}
	}

	void OugiWindow()
	{
		if (QuestManager.checkScene(GameConst.SCENE.INPUTWAIT,GameConst.SUBSCENE.INPUTWAIT_WAIT))
		{
			QuestManager.setScene(GameConst.SCENE.INPUTWAIT,GameConst.SUBSCENE.INPUTWAIT_OUGIWINDOW);
		}
		else
		{
			QuestManager.DebugDrawScene();
		}
	}

	void OugiWindowFriend()
	{
		if (QuestManager.checkScene(GameConst.SCENE.INPUTWAIT,GameConst.SUBSCENE.INPUTWAIT_WAIT))
		{
			QuestManager.setScene(GameConst.SCENE.INPUTWAIT,GameConst.SUBSCENE.INPUTWAIT_OUGIWINDOWFRIEND);
		}
		else
		{
			QuestManager.DebugDrawScene();
		}
	}

	public void OugiUse(GameObject obj)
	{
		if (QuestManager.checkScene(GameConst.SCENE.INPUTWAIT))
		{
			// The last character of the name is parsed as the ougi number, e.g. "ougi2" gives 2; a
			// non-digit makes int.Parse throw.
			ougiNum = int.Parse(obj.name.Substring(obj.name.Length-1, 1));
			useOugiPlayer = true;
			if (obj.transform.parent.name == "ougi_button_helper")
			{
				useOugiPlayer = false;
			}
			QuestManager.setScene(GameConst.SCENE.OUGI,GameConst.SUBSCENE.OUGI_START_CUTIN);
			// Encodes the choice alongside card taps: a player ougi saves 2 plus its number
			// (ougiNum 1 gives 3), a helper ougi saves 6.
			Share.get().save.inputSelect = 2 + (!useOugiPlayer ? 4 : ougiNum);
			Share.get().file.Save();
		}
	}

	void pushAutoButton(GameObject obj)
	{
		print ("pushAutoButton!! "+QuestManager.b_autoPlay);
		QuestManager.b_autoPlay = !QuestManager.b_autoPlay;
		// Child 0 is shown while auto play is off and hidden while it is on.
		obj.transform.GetChild (0).gameObject.SetActive (!QuestManager.b_autoPlay);
	}

	void pushMenuButton()
	{
		gameObject.GetComponent<QuestDialog>().MenuPopOpen();
	}

	public void onQuestButton()
	{
		// Only the part of the button name before the first underscore is compared, and every
		// listed case ends without doing anything.
		string[] splitText = (UIButton.current.name).Split(new char[] { '_' });
		var cam = GameObject.Find("2d_efect_Camera").transform;
		switch(splitText[0])
		{
		case "shop_Ok":
			break;
		case "retire_Ok":
			break;
		case "retire_Cancel":
			break;
		case "StaminaHalf":
			break;
		case "StaminaMax":
			break;
		default:
			break;
		}
	}
}
