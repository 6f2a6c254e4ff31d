/*
 * Drives the in-quest popups: the pause menu, the continue offer, the give-up confirmation and the
 * prompt to buy stones. Every popup hangs under the object named by POP_PARENT. Each popup is
 * opened with this component and "DialogButton" as its button target, so every press lands in
 * DialogButton. There it is routed by the button's name and by dialogKind, the shared record of
 * which popup is showing. Continue and give-up presses send server requests that name
 * ContinueResponse, GiveupResponse or RaidConnectResult on this object as their handlers. Those
 * handlers apply the result and leave the popups or the scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestDialog : MonoBehaviour {
	private const string POP_PARENT	= "PopUpParent";
	private const string NORMAL_POP	= "NormalPop";
	private const string MENU_POP	= "MenuPop";
	private const string CONTINUE_POP = "Continue";

	/// <summary>
	/// Which popup is on screen. "Yes" and "No" mean different things per kind, and the give-up
	/// kinds remember whether to return to the menu or to the continue popup.
	/// </summary>
	enum DialogKind {
		Menu			= 0,
		Interruption	= 1,
		GiveupMenu		= 2,
		Continue		= 3,
		GiveupContinue	= 4,
		Buystone		= 5,
	} ;
		
	private DialogKind		dialogKind;
	/// <summary>
	/// Stone cost of the chosen continue, 1 or 2, set in DialogButton and read by ContinueResponse
	/// to pick the restore effect and the diamond deduction.
	/// </summary>
	private int				useStone;
	/// <summary>
	/// Set on each Giveup press from the popup layout; on "Yes" it picks SendRaidGiveUp over
	/// SendGiveUp.
	/// </summary>
	private bool			raid = false;
	
	/// <summary>
	/// Cleared on the first MenuPopOpen, so participant lists, names and missions are built once;
	/// turn and wave labels still refresh on every open.
	/// </summary>
	private bool			first = true;

	private int				nowWave;
	private int				maxWave;
	
	/// <summary>
	/// Pairs a helper with its damage, so that sorting by damage keeps each helper next to its own
	/// number.
	/// </summary>
	private class RaidHelperData
	{
		public Param.HelperData helper;
		public int	damage;
	};
	private List<RaidHelperData> helperList;

	public void MenuPopOpen() {
		Transform parent = GameObject.Find( POP_PARENT ).transform;
		parent.Find("BackGuard").gameObject.SetActive(true);

		Transform menuBase = parent.Find("MenuPop/menuPop");
		// The menu layout decides the branch: a menu with no "Challenge" node is filled as a raid,
		// otherwise as a normal quest.
		if ( menuBase.Find("Challenge") == null )
		{
			if ( first )
			{
				first = false;
				
				// Raid helpers and damages are parallel lists read by the same index, so damage
				// needs at least as many entries as helper.
				if ( Share.get().param.raidBossData.helper.Count > 0 )
				{
					helperList = new List<RaidHelperData>();
					for ( int i = 0; i < Share.get().param.raidBossData.helper.Count; i++ )
					{
						RaidHelperData tmp = new RaidHelperData();
						tmp.helper	= Share.get().param.raidBossData.helper[i];
						tmp.damage	= Share.get().param.raidBossData.damage[i];
						helperList.Add( tmp );
					}
					// Sorts highest damage first, e.g. damages 300, 120 and 500 fill slots as 500,
					// 300, 120.
					helperList.Sort( CompareDamage );
					
					Transform list = menuBase.Find( "List" );
					// Slots must be named Participant_0 up to childCount-1; slots past the helper
					// count are hidden.
					for ( int i = 0; i < list.childCount; i++ )
					{
						Transform child = list.Find( "Participant_" + i );
						if ( this.helperList.Count > i )
						{
							child.gameObject.SetActive( true );
							GameUtility.SetCardTextureIcon( this.helperList[i].helper.cd.PicId, child.Find("Icon_card/card_icon").GetComponent<UITexture>() );
							child.Find("Icon_card/Label").GetComponent<UILabel>().text = string.Format("Lv.{0}", this.helperList[i].helper.cd.lv );
							GameUtility.SetMycharIconTexture( this.helperList[i].helper.mychar.charId, child.Find("Icon_mychara/mychara_icon").GetComponent<UITexture>() );
							child.Find("Icon_mychara/mychara_icon/Label").GetComponent<UILabel>().text = string.Format("Lv.{0}", this.helperList[i].helper.mychar.level );
							// The element is appended after a literal 0, e.g. atk 3 gives
							// "icon32_element_03".
							child.Find("Icon_mychara/mychara_icon/Sprite").GetComponent<UISprite>().spriteName = "icon32_element_0"+this.helperList[i].helper.mychar.atk;
							child.Find("name").GetComponent<UILabel>().text = this.helperList[i].helper.name;
							child.Find("rank").GetComponent<UILabel>().text = string.Format("ランク:{0}", this.helperList[i].helper.rank );
							child.Find("comment").GetComponent<UILabel>().text = this.helperList[i].damage + "ダメージ";
						}
						else
						{
							child.gameObject.SetActive( false );
						}
					}
					// Sum over all helpers, not just shown slots; for 500, 300 and 120 the label
					// reads 920.
					int total = 0;
					for ( int i = 0; i < this.helperList.Count; i++ ) total += this.helperList[i].damage;
					menuBase.Find("TotalDamage/num").GetComponent<UILabel>().text = total.ToString();
				}
				else
				{
					// With no helpers yet, only slot 0 is shown, holding the player's own first
					// card, character, name and rank with zero damage.
					Transform list = menuBase.Find("List");
					for ( int i = 0; i < list.childCount; i++ )
					{
						Transform child = list.Find( "Participant_" + i );
						if ( i == 0 )
						{
							child.gameObject.SetActive( true );
							Param.CardData card = Share.get().param.userData.deckData[Share.get().param.userData.useDeck].card[0];
							GameUtility.SetCardTextureIcon( card.No, child.Find("Icon_card/card_icon").GetComponent<UITexture>() );
							child.Find("Icon_card/Label").GetComponent<UILabel>().text = string.Format("Lv.{0}", card.lv );
							
							Param.Mycharctor mychar = Share.get().param.userData.deckData[Share.get().param.userData.useDeck].mychar;
							GameUtility.SetMycharIconTexture( mychar.id, child.Find("Icon_mychara/mychara_icon").GetComponent<UITexture>() );
							child.Find("Icon_mychara/mychara_icon/Label").GetComponent<UILabel>().text = string.Format("Lv.{0}", mychar.level );
							child.Find("Icon_mychara/mychara_icon/Sprite").GetComponent<UISprite>().spriteName = "icon32_element_0"+ mychar.skill[0].attribute;
							
							child.Find("name").GetComponent<UILabel>().text = Share.get().param.userData.nickName;
							child.Find("rank").GetComponent<UILabel>().text = string.Format("ランク:{0}", Share.get().param.userData.lv );
							child.Find("comment").GetComponent<UILabel>().text = "0ダメージ";
						}
						else
						{
							child.gameObject.SetActive( false );
						}
					}
					menuBase.Find("TotalDamage/num").GetComponent<UILabel>().text = "0";
				}
				
				menuBase.Find("RaidName").GetComponent<UILabel>().text = Share.get().dataTableManager.GetEnemyMaster( Share.get().param.raidBossData.id ).name;
			}
		}
		else
		{
			if ( first )
			{
				first = false;
				
				int 		qID = 0;
				string		qName;
				int			sumID = 0;
				// questType 0 reads the quest master and puts the dungeon name on a line above the
				// quest name; any other type reads the event quest master.
				if ( Share.get().param.userData.questType == 0 )
				{
					QUEST quest = Share.get().dataTableManager.GetQuestMaster( Share.get().param.userData.NowQuest );
					qID		= quest.id;
					qName	= Share.get().dataTableManager.GetQuestDungeon( Share.get().param.userData.NowDungeon, 0 ).name + "\n" + quest.name;
					sumID	= quest.mission_summary_id;
				}
				else
				{
					EVENT_QUEST quest = Share.get().dataTableManager.GetEventQuestMaster( Share.get().param.userData.NowQuest );
					qID		= quest.id;
					qName	= quest.name;
					sumID	= quest.mission_summary_id;
				}
				menuBase.Find("QuestName").GetComponent<UILabel>().text = qName;
				
				// Up to three mission slots; a slot with no mission shows empty text.
				for ( int i = 0; i < 3; i++ )
				{
					MISSION ms = Share.get().dataTableManager.GetQuestMission( sumID, i );
					if ( ms == null )
					{
						menuBase.Find("Challenge/"+i).GetComponent<UILabel>().text = string.Empty;
					}
					else
					{
						int clear = 0;
						// A mission missing from MissionList counts as not cleared (0) and is
						// drawn gray; any nonzero clear value draws it yellow.
						for ( int j = 0; j < Share.get().param.MissionList.Count; j++ )
						{
							if ( Share.get().param.MissionList[j].id == ms.id )
							{
								clear = Share.get().param.MissionList[j].clear;
								break;
							}
						}
						
						string text = ms.mission;
						// Puts the mission's max_count in place of each ○ mark in the text.
						text		= text.Replace( "○", ms.max_count.ToString() );
						menuBase.Find("Challenge/"+i).GetComponent<UILabel>().text = text;
						menuBase.Find("Challenge/"+i).GetComponent<UILabel>().color = ( clear != 0 ) ? Color.yellow : Color.gray;
					}
				}
			}
			
			menuBase.Find("Turn").GetComponent<UILabel>().text = Share.get().missionController.ClearedTurn.ToString() + "ターン目";
			// nowWave and maxWave are 0 until SetWave is called.
			menuBase.Find("Wave").GetComponent<UILabel>().text = "STAGE : " + nowWave + " / " + maxWave;
		}

		// dialogKind is set to Menu on every open, which is the state the Giveup, Back and No
		// branches look for.
		parent.Find(MENU_POP).GetComponent<NormalDialog>().Open( this, "DialogButton", null, string.Empty );
		dialogKind = DialogKind.Menu;
	}
	
	public void ContinuePopOpen() {
		Transform parent = GameObject.Find( POP_PARENT ).transform;
		parent.Find(CONTINUE_POP).GetComponent<NormalDialog>().Open( this, "DialogButton", null, string.Empty );
		// Both continue options show the same diamond balance, since both are paid in diamonds.
		parent.Find("Continue/continue/HPSPMAX/LabelCount").GetComponent<UILabel>().text = string.Format("所持数:{0}個", Share.get().param.userData.diamond );
		parent.Find("Continue/continue/HPMAX/LabelCount").GetComponent<UILabel>().text = string.Format("所持数:{0}個", Share.get().param.userData.diamond );
		GameUtility.SetItemTexture( 1, parent.Find("Continue/continue/HPSPMAX/Item").GetComponent<UITexture>() );
		GameUtility.SetItemTexture( 1, parent.Find("Continue/continue/HPMAX/Item").GetComponent<UITexture>() );
		
		parent.Find("BackGuard").gameObject.SetActive(true);
		dialogKind = DialogKind.Continue;
	}
	
	public void DialogButton() {
		Share.get().sound.PlaySound( 0, 25, 0.0f );
		Transform parent = GameObject.Find( POP_PARENT ).transform;
		// Routing uses the name of the button object that fired the event, so renaming a button in
		// the scene silently disables its case.
		switch( UIButton.current.name )
		{
		case "Interruption":
			// Hides the menu and reuses the normal popup with the treasure row off and no text as
			// the interruption confirmation.
			parent.Find(NORMAL_POP).GetComponent<NormalDialog>().Open( this, "DialogButton", null, string.Empty );
			parent.Find(MENU_POP).GetComponent<NormalDialog>().Close( null, string.Empty );
			
			parent.Find(NORMAL_POP+"/normalPop/Treasure").gameObject.SetActive( false );
			parent.Find(NORMAL_POP+"/normalPop/Text").GetComponent<UILabel>().text = string.Empty;
			dialogKind = DialogKind.Interruption;
			
			Share.get().sound.PlaySound( 0, 25, 0.0f );
			
			break;
		case "Giveup":
			
			parent.Find(NORMAL_POP).GetComponent<NormalDialog>().Open( this, "DialogButton", null, string.Empty );
			
			// Raidなら収穫ゼロにならんよー
			Transform normalBase = parent.Find(NORMAL_POP+"/normalPop");
			// The normal popup's layout decides raid versus quest: with a Treasure node the
			// current lpoint label text is shown as what will be lost and raid is false.
			if(normalBase.Find("Treasure") != null)
			{
				normalBase.Find("Text").GetComponent<UILabel>().text = "クエスト中に獲得していた\nアイテムは失われてしまいます。\nよろしいですか？";
				normalBase.Find("Treasure").gameObject.SetActive( true );
				normalBase.Find("Treasure/num").GetComponent<UILabel>().text = GameObject.Find( "lpoint" ).GetComponent<UILabel>().text;
				raid = false;
			}
			else
			{
				normalBase.Find("Text").GetComponent<UILabel>().text = "諦めてもよろしいですか？";
				raid = true;
			}
			
			
			
			// Records where the give-up came from so "No" can reopen the same popup; from any
			// other kind dialogKind stays as it was.
			if ( dialogKind == DialogKind.Menu )
			{
				parent.Find(MENU_POP).GetComponent<NormalDialog>().Close( null, string.Empty );
				dialogKind = DialogKind.GiveupMenu;
			}
			else if ( dialogKind == DialogKind.Continue )
			{
				parent.Find(CONTINUE_POP).GetComponent<NormalDialog>().Close( null, string.Empty );
				dialogKind = DialogKind.GiveupContinue;
			}
			Share.get().sound.PlaySound( 0, 25, 0.0f );
			
			break;
		case "Back":
			// Closing with EndMenu as the callback is what hides BackGuard again; dialogKind is
			// left as Menu.
			parent.Find(MENU_POP).GetComponent<NormalDialog>().Close( gameObject, "EndMenu" );
			Share.get().sound.PlaySound( 0, 27, 0.0f );
			break;
		case "Yes":
			if ( dialogKind == DialogKind.Interruption )
			{
			}
			else if ( dialogKind == DialogKind.GiveupMenu || dialogKind == DialogKind.GiveupContinue )
			{
				if (!raid) {
					SendGiveUp();
				} else {
					SendRaidGiveUp();
				}
				// The popup closes right after the request is sent; leaving the scene is done by
				// the response handler.
				parent.Find(NORMAL_POP).GetComponent<NormalDialog>().Close( null, string.Empty );
			}
			else if ( dialogKind == DialogKind.Buystone )
			{
				parent.Find(NORMAL_POP).GetComponent<NormalDialog>().Close( null, string.Empty );
				// QuestShop is added on first need and reused on later presses.
				if ( GetComponent<QuestShop>() == null )
				{
					gameObject.AddComponent<QuestShop>();
				}
				GetComponent<QuestShop>().Open();
			}
				
			Share.get().sound.PlaySound( 0, 25, 0.0f );
			break;
		case "No":
			// Each kind returns to the popup it came from; Buystone goes back to the continue
			// popup because it is only reached from there.
			if ( dialogKind == DialogKind.Interruption )
			{
				parent.Find(MENU_POP).GetComponent<NormalDialog>().Open( this, "DialogButton", null, string.Empty );
				dialogKind = DialogKind.Menu;
			}
			else if ( dialogKind == DialogKind.GiveupMenu )
			{
				parent.Find(MENU_POP).GetComponent<NormalDialog>().Open( this, "DialogButton", null, string.Empty );
				dialogKind = DialogKind.Menu;
			}
			else if ( dialogKind == DialogKind.GiveupContinue )
			{
				parent.Find(CONTINUE_POP).GetComponent<NormalDialog>().Open( this, "DialogButton", null, string.Empty );
				dialogKind = DialogKind.Continue;
			}
			else if ( dialogKind == DialogKind.Buystone )
			{
				parent.Find(CONTINUE_POP).GetComponent<NormalDialog>().Open( this, "DialogButton", null, string.Empty );
				dialogKind = DialogKind.Continue;
			}
				
			parent.Find(NORMAL_POP).GetComponent<NormalDialog>().Close( null, string.Empty );
			Share.get().sound.PlaySound( 0, 27, 0.0f );
			break;
		case "HPSPMAX":
			// HPSPMAX costs 2 diamonds, HPMAX below costs 1; with too few, the continue popup is
			// swapped for the buy prompt and dialogKind becomes Buystone.
			if ( Share.get().param.userData.diamond >= 2 )
			{
				SendContinue( 2 );
				useStone = 2;
			} else {
				parent.Find(NORMAL_POP).GetComponent<NormalDialog>().Open( this, "DialogButton", null, string.Empty );
				parent.Find(NORMAL_POP+"/normalPop/Treasure").gameObject.SetActive( false );
				parent.Find(NORMAL_POP+"/normalPop/Text").GetComponent<UILabel>().text = "虹玉が足りません。\nショップに移動します。";
				parent.Find(CONTINUE_POP).GetComponent<NormalDialog>().Close( null, string.Empty );
				dialogKind = DialogKind.Buystone;
			}
			Share.get().sound.PlaySound( 0, 25, 0.0f );
			break;
		case "HPMAX":
			if ( Share.get().param.userData.diamond >= 1 )
			{
				SendContinue( 1 );
				useStone = 1;
			} else {
				parent.Find(NORMAL_POP).GetComponent<NormalDialog>().Open( this, "DialogButton", null, string.Empty );
				parent.Find(NORMAL_POP+"/normalPop/Treasure").gameObject.SetActive( false );
				parent.Find(NORMAL_POP+"/normalPop/Text").GetComponent<UILabel>().text = "虹玉が足りません。\nショップに移動します。";
				parent.Find(CONTINUE_POP).GetComponent<NormalDialog>().Close( null, string.Empty );
				dialogKind = DialogKind.Buystone;
			}
			Share.get().sound.PlaySound( 0, 25, 0.0f );
			break;
		}
		
	}
	
	/// <summary>
	/// Sends the continue request that matches questType, with the stone count; types 1 and 2 also
	/// pass eventId. It then shows the connect screen until ContinueResponse calls
	/// ConnectScreenFinish, and closes the continue popup.
	/// </summary>
	void SendContinue( int stone )
	{
		switch( Share.get().param.userData.questType )
		{
		case 0:
			GameUtility.SendQuestConeinue( gameObject, "ContinueResponse", "ContinueResponse", stone );
			break;
		case 1:
			GameUtility.SendWeekConeinue( gameObject, "ContinueResponse", "ContinueResponse", stone, Share.get().param.userData.eventId );
			break;
		case 2:
			GameUtility.SendEventConeinue( gameObject, "ContinueResponse", "ContinueResponse", stone, Share.get().param.userData.eventId );
			break;
			
		default:
			break;
		}
		Share.get().sceneManager.ConnectScreen( null );
		
		Transform parent = GameObject.Find( POP_PARENT ).transform;
		parent.Find(CONTINUE_POP).GetComponent<NormalDialog>().Close( null, string.Empty );
	}
	
	/// <summary>
	/// Sends the give-up request for questType; types 1 and 2 also pass NowQuest and eventId. The
	/// result arrives in GiveupResponse.
	/// </summary>
	void SendGiveUp()
	{
		switch( Share.get().param.userData.questType )
		{
		case 0:
			GameUtility.SendQuestGiveup( gameObject, "GiveupResponse", "GiveupResponse" );
			break;
		case 1:
			GameUtility.SendWeekGiveup( gameObject, "GiveupResponse", "GiveupResponse", Share.get().param.userData.NowQuest, Share.get().param.userData.eventId );
			break;
		case 2:
			GameUtility.SendEventGiveup( gameObject, "GiveupResponse", "GiveupResponse", Share.get().param.userData.NowQuest, Share.get().param.userData.eventId );
			break;
			
		default:
			break;
		}
	}
	
	void SendRaidGiveUp()
	{
		// The first report for a raid uses SendRaidFirstResult, and clearing the flag routes later
		// reports to SendRaidResult. Both read HelperList at helperNum, which must be a valid
		// index.
		if ( Share.get().param.userData.raidFirstDiscovery )
		{
			GameUtility.SendRaidFirstResult( gameObject, "RaidConnectResult", "RaidConnectResult", Share.get().param.userData.selectRaidCode, false, Share.get().param.atackData, Share.get().param.HelperList[ Share.get().param.helperNum ].id );
			Share.get().param.userData.raidFirstDiscovery = false;
		} else {
			GameUtility.SendRaidResult( gameObject, "RaidConnectResult", "RaidConnectResult", Share.get().param.userData.selectRaidCode, false, Share.get().param.atackData, Share.get().param.HelperList[ Share.get().param.helperNum ].id );
		}
		
		// レイド、クエストギブアップの計測
		Apsalar.SendEvent( "quest_gameovercount" );
	}
	
	/// <summary>
	/// Applies the paid continue after the server replies. One stone refills HP; two stones also
	/// fill every ougi bar up to its SP max, open the shutter and play a sound. It deducts useStone
	/// from the local diamond count, hides BackGuard and returns the quest to STATECHECK.
	/// </summary>
	void ContinueResponse()
	{
		QuestPlayer player = gameObject.GetComponent<GameMain>().GetQuestPlayer();
		if ( useStone == 1 )
		{
			player.HpMAX();
		} else if ( useStone == 2 ) {
			player.HpMAX();
			QuestOugi ougi = gameObject.GetComponent<GameMain>().GetOugiData();
			for ( int i = 0; i < ougi.ougiBar.Length; i++ ) ougi.AddMator( i, ougi.ougiSpMax[i], 1.15f );
			ougi.OpenShutter();
			ougi.bOpenShutter = true;
			gameObject.GetComponent<GameMain>().GetQuestSound().PlaySe( QuestData.PRE.SOUND.SE.ID.JYAN );
		}
		// The local balance is lowered here, after the reply, not when the button was pressed.
		Share.get().param.userData.diamond -= useStone;
		Share.get().sceneManager.ConnectScreenFinish();
		EndMenu();
		QuestManager.setScene( GameConst.SCENE.STATECHECK );
		
		// コンテニュー花火計測
		if ( useStone == 1 )
		{
			Apsalar.SendEvent( "quest_continuecount1" );
		}
		else if( useStone == 2 )
		{
			Apsalar.SendEvent( "quest_continuecount2" );
		}
	}
	
	/// <summary>
	/// Leaves the quest after the give-up is accepted: it frees the quest's asset bundles, clears
	/// the saved quest, writes the save file and moves to the Menu scene at quest_top.
	/// </summary>
	void GiveupResponse()
	{
		int index	= Share.get().resource.GetAssetBundleNum("other/skillEff");
		// Unload(true) also destroys assets loaded from the bundle. The entry's bundle is set to
		// null and its object cache cleared so nothing reaches the unloaded bundle.
		Share.get().asset[ index ].bundle.Unload(true);
		Share.get().asset[ index ].bundle = null;
		Share.get().asset[ index ].obj.Clear();
		
		Share.get().sound.bundleBgm.Unload( true );
		Share.get().sound.bundleBgm = null;
		
		// The save is cleared before the file is written, so the stored data no longer holds the
		// abandoned quest.
		Share.get().save.ClearQuest();
		Share.get().file.Save();
		Share.get().param.MenuTop = "quest_top";
		
		Share.get().sceneManager.SetSceneShutter("Menu", 0);
	}
	
	void ConnectShop()
	{
	}
	
	void EndMenu()
	{
		Transform parent = GameObject.Find( POP_PARENT ).transform;
		parent.Find("BackGuard").gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Sorts descending by damage: returns -1 when x dealt more, e.g. 500 against 300 puts 500
	/// first. Ties return 0, and List.Sort is not stable, so tied helpers may come out in any
	/// order.
	/// </summary>
	public static int CompareDamage(object x, object y)
	{
		RaidHelperData xx = x as RaidHelperData;
		RaidHelperData yy = y as RaidHelperData;
		
		if (xx.damage > yy.damage) return -1;
		if (xx.damage < yy.damage) return 1;

		return 0;
	}
	
	/// <summary>
	/// Stored for display only; the next MenuPopOpen shows them as "STAGE : now / max".
	/// </summary>
	public void SetWave( int now, int max )
	{
		nowWave = now;
		maxWave = max;
	}
}
