/*
 * Runs the in-game shop menu. Top-menu buttons fetch data from the server and then open stamina,
 * energy, card-slot or follow-slot popups. Popup buttons then either use an owned recovery item or
 * spend diamonds. The premium-currency path has several steps: initialize the store, check the
 * player's age and monthly limit, list the store products, buy, send the receipt to the server and
 * consume the purchase. Nearly every branch is keyed on openPopupName, the popup currently open
 * under PopUpParent. Server and store results arrive as callbacks that are named by string and
 * invoked on this gameObject.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MenuShop : MonoBehaviour
{
	/// <summary>
	/// Diamond costs, checked against userData.diamond before a spend request is sent. A half
	/// recovery costs 1 and a full recovery 2. Card and follow slot increases cost 2 each.
	/// </summary>
	public const int	STAMINA_FALF_UP_COST	= 1;
	public const int	STAMINA_MAX_UP_COST		= 2;
	public const int	SPLIT_FALF_UP_COST		= 1;
	public const int	SPLIT_MAX_UP_COST		= 2;
	public const int	CARD_UP_COST			= 2;
	public const int	FOLLOW_UP_COST			= 2;

	private const int	ADD_CARD_COUNT			= 5;
	private const int	ADD_FOLLOW_COUNT		= 5;

	/// <summary>
	/// Item master ids. GetItemMaster turns them into the image and category_id of the full and
	/// mini stamina and energy recovery items.
	/// </summary>
	public const int	MASTER_ITEM_STA_MAX		= 8;
	public const int	MASTER_ITEM_STA_MINI	= 9;
	public const int	MASTER_ITEM_ENA_MAX		= 10;
	public const int	MASTER_ITEM_ENA_MINI	= 11;

	/// <summary>
	/// ShopTop is the shop top menu under MenuParent. It is hidden while the currency list is open
	/// and is not shown when the shop was opened from another screen.
	/// </summary>
	private GameObject	ShopTop;
	/// <summary>
	/// Root of every shop popup. A popup is found by its name, and the inner dialog that carries
	/// the animation is found as name/name.
	/// </summary>
	private GameObject	parent;
	private GameObject	NowPopUp			= null;
	/// <summary>
	/// Dialog whose close animation is running, read later by the delayed disable. A second close
	/// that starts before the first one finishes replaces it.
	/// </summary>
	private GameObject	closePopupObj		= null;
	private GameObject	popupObj;
	/// <summary>
	/// Name of the open popup, or empty. Callbacks read it to decide which popup to fill or which
	/// result to show, so it must be set before a request is sent.
	/// </summary>
	public string		openPopupName		= string.Empty;
	/// <summary>
	/// True when OpenShop started the shop from elsewhere. It keeps ShopTop hidden and is cleared
	/// when the currency list closes or the age check is refused.
	/// </summary>
	private bool		otherCallShop		= false;
	/// <summary>
	/// Counts of owned full and mini recovery items from the last list response. A non-zero count
	/// makes Button0 or Button1 use an item instead of diamonds.
	/// </summary>
	private int			shopItemMax			= 0;
	private int			shopItemMini		= 0;
	/// <summary>
	/// Row index in ShopList.itemList of the product being bought. The store callback and
	/// UpdateShop read it again after the purchase completes.
	/// </summary>
	private int			selItemNum			= 0;

	/// <summary>
	/// Sentinel meaning no monthly limit applies. ageLimitPhachese otherwise holds the remaining
	/// purchasable amount from the server's "rest" field.
	/// </summary>
	public const int	OVER_LIMIT_PHACHESE		= 9999999;
	private int			ageLimitPhachese		= OVER_LIMIT_PHACHESE;
	/// <summary>
	/// Whether the age question has already been shown in this store session. OpenShop and the
	/// itemsNijidama button reset it to false.
	/// </summary>
	private bool		ageCheck				= false;

	/// <summary>
	/// Compared against SHOP.platform_id. The listing and id-building loops keep only ANDROID_TYPE
	/// rows.
	/// </summary>
	private const int	IOS_TYPE				= 1;
	private const int	ANDROID_TYPE			= 2;

	/// <summary>
	/// Product ids passed to the store's Prices and Nonconsumes calls. InitPahase replaces the
	/// contents before the store is initialized.
	/// </summary>
	string[]	product_store_id					= new string[]
	{
		"com.obdador.game2.dalrolix.tpz.tz8cspmp",
		"com.obdador.game2.dalrolix.tpz.tzfrdm58",
		"com.obdador.game2.dalrolix.tpz.tzwxda5i",
		"com.obdador.game2.dalrolix.tpz.tz73j8g2",
		"com.obdador.game2.dalrolix.tpz.tzs8m9hb",
		"com.obdador.game2.dalrolix.tpz.tznn8d6z",
		"com.obdador.game2.dalrolix.tpz.tzdtdnbh"
	};
	
	string androidKey						= "YOUR_GOOGLE_PLAY_LICENSE_KEY";

	/// <summary>
	/// Row captured when the store reports a completed purchase. ShopConnectOk reads its id, name
	/// and price for the analytics event.
	/// </summary>
	ShopList.ItemBuy	gItem;
	/// <summary>
	/// Which diamond spend is pending, from 1 to 6. Only the diamond branches set it, and
	/// ConnectShopItemUse resets it to 0.
	/// </summary>
	int			buyShopCommand;


	// Use this for initialization
	void Awake() {
		// Found in Awake so that parent is set before Start and before any button handler runs.
		parent		= GameObject.Find("PopUpParent");
	}
	void Start()
	{
		GameObject menu_parent		= GameObject.Find("MenuParent");
		// Transform.Find also finds inactive children, so shop_top is found even while it is
		// hidden.
		ShopTop						= menu_parent.transform.Find("shop_top").gameObject;
		otherCallShop				= false;
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// Handler for the shop top buttons, registered in ShopTopInit. It dispatches on the clicked
	/// button's name.
	/// </summary>
	public void OnButtonShopTop()
	{
		Share.get().sound.PlaySound(0,25,0f);

		string	tag						= UIButton.current.name;
		
		switch( tag )
		{
		case	"itemsNijidama":
			ageCheck				= false;
			InitPahase();
			break;

		// With full stamina, a message popup is shown without any server request.
		case	"shopStamina":
			if( Share.get().param.userData.maxStamina == Share.get().param.userData.stamina )
			{
				SetSingleButtonSetup(SINGLE_POPUP.STAMINA_MAX);
				SetShopButton();
			}
			else
			{
				// Set before the request so that ConnectShopItem knows which popup to open and
				// fill.
				openPopupName			= "shop_pop20";

				Share.get().sceneManager.ConnectScreen();
				// ConnectShopItem and ConnectShopError are method names invoked on this gameObject
				// when the request succeeds or fails.
				GameUtility.SendShopStaminaList( gameObject, "ConnectShopItem", "ConnectShopError" );
			}
			break;

		case "shopSprit":
			openPopupName			= "shop_pop30";

			Share.get().sceneManager.ConnectScreen();
			GameUtility.SendShopSpilitList( gameObject, "ConnectShopItem", "ConnectShopError" );
			break;

		case	"itemsCard":
			openPopupName			= "shop_pop40";

			Share.get().sceneManager.ConnectScreen();
			GameUtility.SendShopCard( gameObject, "ConnectShopItem", "ConnectShopError" );
			break;

		case	"shopFriend":
			openPopupName			= "shop_pop50";
			
			Share.get().sceneManager.ConnectScreen();
			GameUtility.SendShopFollow( gameObject, "ConnectShopItem", "ConnectShopError" );
			break;
		}
	}

	/// <summary>
	/// Success callback shared by all four list requests. It opens the popup named by
	/// openPopupName, then rewrites the button labels and icons from NetUtility.jsonData.
	/// </summary>
	void ConnectShopItem()
	{
		Share.get().sceneManager.ConnectScreenFinish();

		SetShopButton();
		int			recoveryCount		= 0;
		int			recoveryMiniCount	= 0;

		// The outer object is the container that gets toggled active; the inner object of the same
		// name holds the buttons and the animation.
		Transform	Button0				= parent.transform.Find( openPopupName+"/"+openPopupName+"/Button0" );
		Transform	Button1				= parent.transform.Find( openPopupName+"/"+openPopupName+"/Button1" );
		
		// Diamond holdings label, shown on any button that will spend diamonds.
		string		comment				= string.Format( "所持数:{0}個", Share.get().param.userData.diamond );
		
		switch( openPopupName )
		{
		case	"shop_pop20":
			// Stamina item counts are read from the first element of the response list, while the
			// energy counts below are read from the response root.
			NetUtility.jsonData.list[0].GetField( ref recoveryCount, "stamina_recover" );
			NetUtility.jsonData.list[0].GetField( ref recoveryMiniCount, "stamina_recover_mini" );
			
			// A count of 0 makes the button offer the diamond spend, with icon texture 1.
			// Otherwise it shows the item count and the item's image. For example, a count of 3
			// gives a label showing 3 owned, and a click uses one item.
			if( recoveryCount == 0 )
			{
				Button0.Find("Label").GetComponent<UILabel>().text		= "虹玉2個消費して全回復";
				Button0.Find("Text").GetComponent<UILabel>().text		= comment;
				GameUtility.SetItemTexture(1, Button0.Find("Item").GetComponent<UITexture>() );
			}
			else
			{
				Button0.Find("Label").GetComponent<UILabel>().text		= "スタミナリカバーを消費して全回復";
				Button0.Find("Text").GetComponent<UILabel>().text		= string.Format( "所持数:{0}個", recoveryCount );
				GameUtility.SetItemTexture(Share.get().dataTableManager.GetItemMaster(MASTER_ITEM_STA_MAX).image, Button0.Find("Item").GetComponent<UITexture>() );
			}
			if( recoveryMiniCount == 0 )
			{
				Button1.Find("Label").GetComponent<UILabel>().text		= "虹玉1個消費して30％回復";
				Button1.Find("Text").GetComponent<UILabel>().text		= comment;
				// The text position differs between the diamond and item versions of Button1: y is
				// -16 here and -28 in the item branch.
				Button1.Find("Text").localPosition						= new Vector3( 28f, -16f, 0f );
				GameUtility.SetItemTexture(1, Button1.Find("Item").GetComponent<UITexture>() );
			}
			else
			{
				Button1.Find("Label").GetComponent<UILabel>().text		= "スタミナリカバーミニを消費して30％回復";
				Button1.Find("Text").GetComponent<UILabel>().text		= string.Format( "所持数:{0}個", recoveryMiniCount );
				Button1.Find("Text").localPosition						= new Vector3( 28f, -28f, 0f );
				GameUtility.SetItemTexture(Share.get().dataTableManager.GetItemMaster(MASTER_ITEM_STA_MINI).image, Button1.Find("Item").GetComponent<UITexture>() );
			}
			break;
			
		case	"shop_pop30":
			NetUtility.jsonData.GetField( ref recoveryCount, "energy_recover" );
			NetUtility.jsonData.GetField( ref recoveryMiniCount, "energy_recover_mini" );
			
			if( recoveryCount == 0 )
			{
				Button0.Find("Label").GetComponent<UILabel>().text		= "虹玉2個消費して全回復";
				Button0.Find("Text").GetComponent<UILabel>().text		= comment;
				GameUtility.SetItemTexture(1, Button0.Find("Item").GetComponent<UITexture>() );
			}
			else
			{
				Button0.Find("Label").GetComponent<UILabel>().text		= "エナジーリカバーを消費して全回復";
				Button0.Find("Text").GetComponent<UILabel>().text		= string.Format( "所持数:{0}個", recoveryCount );
				GameUtility.SetItemTexture(Share.get().dataTableManager.GetItemMaster(MASTER_ITEM_ENA_MAX).image, Button0.Find("Item").GetComponent<UITexture>() );
			}
			
			if( recoveryMiniCount == 0 )
			{
				Button1.Find("Label").GetComponent<UILabel>().text		= "虹玉1個消費して1回復";
				Button1.Find("Text").GetComponent<UILabel>().text		= comment;
				GameUtility.SetItemTexture(1, Button1.Find("Item").GetComponent<UITexture>() );
			}
			else
			{
				Button1.Find("Label").GetComponent<UILabel>().text		= "エナジーリカバーミニを消費して1回復";
				Button1.Find("Text").GetComponent<UILabel>().text		= string.Format( "所持数:{0}個", recoveryMiniCount );
				GameUtility.SetItemTexture(Share.get().dataTableManager.GetItemMaster(MASTER_ITEM_ENA_MINI).image, Button1.Find("Item").GetComponent<UITexture>() );
			}
			break;

		// Card and follow popups have only Button0 and always spend diamonds, so both counts stay
		// 0.
		case	"shop_pop40":
			GameUtility.SetItemTexture(1, Button0.Find("Item").GetComponent<UITexture>() );
			Button0.Find("Text").GetComponent<UILabel>().text		= comment;
			break;
			
		case	"shop_pop50":
			GameUtility.SetItemTexture(1, Button0.Find("Item").GetComponent<UITexture>() );
			Button0.Find("Text").GetComponent<UILabel>().text		= comment;
			break;
		}

		// Kept for the Button0 and Button1 branches of OnButton, which run after this popup is
		// shown.
		shopItemMax		= recoveryCount;
		shopItemMini	= recoveryMiniCount;
	}
	
	/// <summary>
	/// On failure the connect screen is closed and no popup opens.
	/// </summary>
	void ConnectShopError()
	{
		Debug.Log("<color=red>ConnectShopError</color>");
		Share.get().sceneManager.ConnectScreenFinish();
	}
	
	/// <summary>
	/// Opens the popup named by openPopupName. It plays DialogMove1 for the currency list and
	/// DialogMove2 for every other popup, routes all of the popup's buttons to OnButton, enables
	/// its colliders and turns on the background blind.
	/// </summary>
	void SetShopButton()
	{
		GameObject		popup			= parent.transform.Find( openPopupName ).gameObject;
		popup.SetActive( true );
		
		DpUtility.AnimationPlay( popup.transform.Find( openPopupName ).gameObject.animation,
		                        ( openPopupName=="shop_nijidama" ) ? "DialogMove1" : "DialogMove2", false, 1f );
		
		foreach( UIButton obj in popup.GetComponentsInChildren<UIButton>() )
		{
			EventDelegate.Add( obj.onClick, OnButton );
		}
		DpUtility.SetBoxColliderInChildren(popup, true);

		// A shop opened from another screen does not reveal the shop top menu.
		if( !otherCallShop )
		{
			ShopTop.SetActive(true);
		}
		MenuController.PopUpBlind(true, false);
	}

	
	
	/// <summary>
	/// Shared handler for every shop popup button. It dispatches on the button's name and then, for
	/// purchase buttons, on which popup is open.
	/// </summary>
	public void OnButton()
	{
		GameObject popup = null;
		// With no popup open, popup stays null, and branches that close a dialog rely on a popup
		// being open.
		if( openPopupName != string.Empty )
		{
			popup				= parent.transform.Find( openPopupName+"/"+openPopupName ).gameObject;
		}

		string	tag				= UIButton.current.name;

		switch( tag )
		{
			// 閉じる
		case "ButtonClose":
			AnimationPlayReverse( popup,
			                     ( openPopupName=="shop_nijidama" ) ? "DialogMove1" : "DialogMove2" );
			// Closing the currency list shows ShopTop again only when the shop was not opened from
			// elsewhere. The flag is then cleared.
			if( openPopupName=="shop_nijidama" )
			{
				ShopTop.SetActive(!otherCallShop);
				otherCallShop		= false;
			}
			Share.get().sound.PlaySound(0,27,0f);
			openPopupName			= string.Empty;
			break;
			
			// OK
		case "ButtonOk":
			AnimationPlayReverse( popup, "DialogMove2" );
			Share.get().sound.PlaySound(0,26,0f);
			break;

			// はい
		case "ButtonYes":
			AnimationPlayReverse( popup, "DialogMove2" );

			// Yes on the limit confirmation (pop01) or the not-enough-diamonds popup (pop04)
			// restarts the store flow. Yes on any other popup just makes the currency list the
			// open popup again, if it is still visible.
			bool	nijidamaBuy			= false;
			if( openPopupName=="shop_pop01" || openPopupName=="shop_pop04" )
			{
				nijidamaBuy				= true;
			}
			openPopupName			= string.Empty;

			if( nijidamaBuy )
			{
				nijidamaBuy				= false;
				DpUtility.SetColliderInChildren( parent.transform.Find("shop_nijidama").gameObject, true );
				// The delay equals the close animation length, so the store init starts after the
				// dialog has gone. popup was looked up before openPopupName was cleared.
				Invoke("InitPahase", popup.animation[ "DialogMove2" ].length );
			}
			else if( parent.transform.Find("shop_nijidama").gameObject.activeSelf )
			{
				openPopupName		= "shop_nijidama";
			}

			Share.get().sound.PlaySound(0,26,0f);
			break;

			// いいえ
		case "ButtonNo":
			AnimationPlayReverse( popup, "DialogMove2" );
			// Only a shop opened from elsewhere hides ShopTop here, since !otherCallShop is false
			// inside this branch.
			if( otherCallShop )
			{
				ShopTop.SetActive(!otherCallShop);
				otherCallShop		= false;
			}
			Share.get().sound.PlaySound(0,27,0f);
			break;

			// 年齢確認をスキップ
		case "ageButtonYes":
			AnimationPlayReverse( popup, "DialogMove2" );
			openPopupName				= string.Empty;
			// Skipping the age step goes straight back to the store init. ageCheck is now true, so
			// the next status-2 callback opens the list.
			DpUtility.SetColliderInChildren( parent.transform.Find("shop_nijidama").gameObject, true );
			Invoke("InitPahase", popup.animation[ "DialogMove2" ].length );

			Share.get().sound.PlaySound(0,26,0f);
			break;

			// 年齢確認をキャンセル
		case "ageButtonNo":
			AnimationPlayReverse( popup, "DialogMove2" );

			// Resetting the saved value to 0 makes the next store session ask the age question
			// again. The refusal message is shown in pop03.
			Share.get().save.ageCheck	= 0;
			ageCheck					= false;

			openPopupName				= "shop_pop03";
			SetShopButton();
			parent.transform.Find(openPopupName + "/" + openPopupName + "/text").GetComponent<UILabel>().text	= "20歳未満（みまん）の方は、\n「おとうさん」や「おかあさん」からの\nおゆるしがなければ虹玉を買えません。\n\nおゆるしをもらってから買ってくださいね。\n";
			if( otherCallShop )
			{
				otherCallShop			= false;
			}
			Share.get().sound.PlaySound(0,27,0f);
			break;
			
		// Full recovery or slot increase. An owned item is used by its category id with count 1.
		// Otherwise, enough diamonds sends a spend of the full cost. Otherwise NotItemCountPopup
		// opens. For example, 0 items and 1 diamond against a cost of 2 leads to
		// NotItemCountPopup.
		case "Button0":
			Share.get().sound.PlaySound(0,25,0f);

			// The connect screen is shown before branching; the not-enough path closes it again
			// inside NotItemCountPopup.
			Share.get().sceneManager.ConnectScreen();
			switch( openPopupName )
			{
			case	"shop_pop20":
				// スタミナリカバーでスタミナ回復
				if( shopItemMax != 0 )
				{
					MenuController.PopUpBlind(false, true);
					// blind=false makes the close end in AnimationPopupDisable2, which leaves the
					// blind alone while the request is pending.
					AnimationPlayReverse( popup, "DialogMove2", false );
					ITEM		item	= Share.get().dataTableManager.GetItemMaster( MASTER_ITEM_STA_MAX );
					// The item path sends the item's category id with 1, and the diamond path
					// sends 1 with the cost.
					GameUtility.SendShopRecovStamina( gameObject, "ConnectShopItemUse", "ConnectShopItemUseError_NG", item.category_id, 1 );
				}
				else if( Share.get().param.userData.diamond >= MenuShop.STAMINA_MAX_UP_COST )
				{
					MenuController.PopUpBlind(false, true);
					AnimationPlayReverse( popup, "DialogMove2", false );
					GameUtility.SendShopRecovStamina( gameObject, "ConnectShopItemUse", "ConnectShopItemUseError_NG", 1, MenuShop.STAMINA_MAX_UP_COST );
					// buyShopCommand is set only on diamond spends, so item use sends no analytics
					// event in ConnectShopItemUse.
					buyShopCommand		= 2;
				}
				else
				{
					NotItemCountPopup();
				}
				break;
			case	"shop_pop30":
				// エナジーでエナジー回復
				if( shopItemMax != 0 )
				{
					MenuController.PopUpBlind(false, true);
					AnimationPlayReverse( popup, "DialogMove2", false );
					ITEM		item	= Share.get().dataTableManager.GetItemMaster( MASTER_ITEM_ENA_MAX );
					GameUtility.SendShopRecovSplit( gameObject, "ConnectShopItemUse", "ConnectShopItemUseError_NG", item.category_id, 1 );
				}
				else if( Share.get().param.userData.diamond >= MenuShop.SPLIT_MAX_UP_COST )
				{
					MenuController.PopUpBlind(false, true);
					AnimationPlayReverse( popup, "DialogMove2", false );
					GameUtility.SendShopRecovSplit( gameObject, "ConnectShopItemUse", "ConnectShopItemUseError_NG", 1, MenuShop.SPLIT_MAX_UP_COST );
					buyShopCommand		= 4;
				}
				else
				{
					NotItemCountPopup();
				}
				break;
				
			case	"shop_pop40":
				if( Share.get().param.userData.diamond >= MenuShop.CARD_UP_COST )
				{
					MenuController.PopUpBlind(false, true);
					AnimationPlayReverse( popup, "DialogMove2", false );
					GameUtility.SendShopCardUp( gameObject, "ConnectShopItemUse", "ConnectShopItemUseError_NG" );
					buyShopCommand		= 5;
				}
				else
				{
					NotItemCountPopup();
				}
				break;
				
			case	"shop_pop50":
				if( Share.get().param.userData.diamond >= MenuShop.FOLLOW_UP_COST )
				{
					MenuController.PopUpBlind(false, true);
					AnimationPlayReverse( popup, "DialogMove2", false );
					GameUtility.SendShopFollowUp( gameObject, "ConnectShopItemUse", "ConnectShopItemUseError_NG" );
					buyShopCommand		= 6;
				}
				else
				{
					NotItemCountPopup();
				}
				break;
			}
			break;
			
		// Half recovery for stamina or energy, following the same item-first, then-diamonds,
		// then-popup order as Button0 with the mini items and half costs.
		case "Button1":
			Share.get().sound.PlaySound(0,25,0f);

			Share.get().sceneManager.ConnectScreen();
			switch( openPopupName )
			{
			case	"shop_pop20":
				// スタミナリカバーミニでスタミナ回復
				if( shopItemMini != 0 )
				{
					MenuController.PopUpBlind(false, true);
					AnimationPlayReverse( popup, "DialogMove2", false );
					ITEM		item	= Share.get().dataTableManager.GetItemMaster( MASTER_ITEM_STA_MINI );
					GameUtility.SendShopRecovStamina( gameObject, "ConnectShopItemUse", "ConnectShopItemUseError_NG", item.category_id, 1 );
				}
				else if( Share.get().param.userData.diamond >= MenuShop.STAMINA_FALF_UP_COST )
				{
					MenuController.PopUpBlind(false, true);
					AnimationPlayReverse( popup, "DialogMove2", false );
					GameUtility.SendShopRecovStamina( gameObject, "ConnectShopItemUse", "ConnectShopItemUseError_NG", 1, MenuShop.STAMINA_FALF_UP_COST );
					buyShopCommand		= 1;
				}
				else
				{
					NotItemCountPopup();
				}
				break;
			case	"shop_pop30":
				// エナジーミニでエナジー回復
				if( shopItemMini != 0 )
				{
					MenuController.PopUpBlind(false, true);
					AnimationPlayReverse( popup, "DialogMove2", false );
					ITEM		item	= Share.get().dataTableManager.GetItemMaster( MASTER_ITEM_ENA_MINI );
					GameUtility.SendShopRecovSplit( gameObject, "ConnectShopItemUse", "ConnectShopItemUseError_NG", item.category_id, 1 );
				}
				else if( Share.get().param.userData.diamond >= MenuShop.SPLIT_FALF_UP_COST )
				{
					MenuController.PopUpBlind(false, true);
					AnimationPlayReverse( popup, "DialogMove2", false );
					GameUtility.SendShopRecovSplit( gameObject, "ConnectShopItemUse", "ConnectShopItemUseError_NG", 1, MenuShop.SPLIT_FALF_UP_COST );
					buyShopCommand		= 3;
				}
				else
				{
					NotItemCountPopup();
				}
				break;
			}
			break;

			// 年齢確認用 はい
		case "ButtonAge0":
			Share.get().sound.PlaySound(0,25,0f);
			Share.get().sceneManager.ConnectScreen();
			Share.get().save.ageCheck	= 1;
			GameUtility.SendAgeUpdate( gameObject, "ConnectAgeChekOk", "ConnectAgeChekNg", Share.get().save.ageCheck );
			break;
			
			// 年齢確認用 ちいがう
		case "ButtonAge1":
			Share.get().sound.PlaySound(0,25,0f);
			Share.get().sceneManager.ConnectScreen();
			Share.get().save.ageCheck	= 2;
			GameUtility.SendAgeUpdate( gameObject, "ConnectAgeChekOk", "ConnectAgeChekNg", Share.get().save.ageCheck );
			break;
			
			// 年齢確認用 ?
		case "ButtonAge2":
			Share.get().save.ageCheck	= 3;
			Share.get().sceneManager.ConnectScreen();
			Share.get().sound.PlaySound(0,25,0f);
			GameUtility.SendAgeUpdate( gameObject, "ConnectAgeChekOk", "ConnectAgeChekNg", Share.get().save.ageCheck );
			break;
			
		case "Sprite":
			// Opens a help page under the domain taken from the save data.
			Application.OpenURL( Share.get().save.GetDommein()+"home/help/regal_representation_outside" );
			break;

		case "nijidamaBuy":
			Share.get().sound.PlaySound(0,25,0f);
			// The index comes from the button's grandparent name, read as the part after the first
			// underscore. "item_3" gives 3. A name with no underscore, or with no number after it,
			// throws. The index is the row's place in ShopList.itemList; the product bought is that row's.
			selItemNum			= int.Parse(UIButton.current.gameObject.transform.parent.parent.name.Split('_')[1]);
			Share.get().store.buy( Array.Find( Share.get().dataTableManager.shopTable, s => s.id == ((ShopList.ItemBuy)gameObject.GetComponent<ShopList>().itemList[selItemNum]).num ).product_id );
			// The connecting popup is closed later, by callback_ShopConnect status 2 or by
			// UpdateConnectShop.
			gameObject.GetComponent<MenuController>().OpenConnectingPopup();
			break;

		default:
			// Any other button under an object whose grandparent name contains "item_" is handled
			// as a purchase of that row. For example, "item_4" selects row 4.
			if( UIButton.current.gameObject.transform.parent.parent.name.IndexOf("item_") >= 0 )
			{			
				Share.get().sound.PlaySound(0,25,0f);
				int						itemNum			= int.Parse( UIButton.current.gameObject.transform.parent.parent.name.Split('_')[1] );
				
				selItemNum			= itemNum;
				Share.get().store.buy( Array.Find( Share.get().dataTableManager.shopTable, s => s.id == ((ShopList.ItemBuy)gameObject.GetComponent<ShopList>().itemList[selItemNum]).num ).product_id );
				gameObject.GetComponent<MenuController>().OpenConnectingPopup();
				ShopConnect();
			}
			break;
		}
	}


	/// <summary>
	/// After the age answer is stored: with value 3 the list opens with no limit. Otherwise the
	/// server is asked for the remaining monthly amount, and both its success and error callbacks
	/// go to PurchaseCheckOk.
	/// </summary>
	void ConnectAgeChekOk()
	{
		if( Share.get().save.ageCheck == 3 )
		{
			Share.get().sceneManager.ConnectScreenFinish();
			GameObject popup = null;
			if( openPopupName != string.Empty )
			{
				popup				= parent.transform.Find( openPopupName+"/"+openPopupName ).gameObject;
			}
			AnimationPlayReverse( popup, "DialogMove2" );
			
			ageLimitPhachese		= OVER_LIMIT_PHACHESE;
			SetShopPage();
		}
		else
		{
			GameUtility.SendPurchaseCheck( gameObject, "PurchaseCheckOk", "PurchaseCheckOk" );
		}
	}
	void ConnectAgeChekNg()
	{
		
	}
	
	/// <summary>
	/// Reads the remaining monthly amount into ageLimitPhachese. A value of 0 or less shows the
	/// limit-reached message in pop03. Otherwise pop01 asks for parental permission and shows the
	/// amount, and Yes there restarts InitPahase.
	/// </summary>
	void PurchaseCheckOk()
	{
		NetUtility.jsonData.GetField( ref ageLimitPhachese, "rest" );
		GameObject popup = null;
		if( openPopupName != string.Empty )
		{
			popup				= parent.transform.Find( openPopupName+"/"+openPopupName ).gameObject;
		}
		AnimationPlayReverse( popup, "DialogMove2" );
		Share.get().sceneManager.ConnectScreenFinish();
		if( ageLimitPhachese <= 0 )
		{
			openPopupName			= "shop_pop03";
			SetShopButton();
			parent.transform.Find(openPopupName + "/" + openPopupName + "/text").GetComponent<UILabel>().text	= "1ヶ月間の虹玉を買（か）える金額\n（きんがく）に達（たっ）しているため、\nこれ以上買（か）えません";
		}
		else
		{
			openPopupName			= "shop_pop01";
			SetShopButton();
			Transform			parttets		= parent.transform.Find(openPopupName + "/" + openPopupName);
			parttets.Find("text").GetComponent<UILabel>().text						= "虹玉を買（か）うには\n「おとうさん」や「おかあさん」の\nおゆるしが必要（ひつよう）です。\n\nおゆるしはもらっていますか？"
				+	string.Format("\n（今月の購入可能額：{0:D2}円）",ageLimitPhachese);
			// ShopList keeps its own copy of the limit, and UpdateShop later decrements that copy.
			gameObject.GetComponent<ShopList>().ageLimitPhachese		= ageLimitPhachese;
		}
	}
	
	/// <summary>
	/// Called after a spend or item use succeeds. It requests fresh home data, whose success runs
	/// UserUpdate, then records which diamond spend was made.
	/// </summary>
	void ConnectShopItemUse()
	{
		GameUtility.SendHome( gameObject, "UserUpdate", "ConnectShopItemUseError_NG" );
		
		switch( buyShopCommand )
		{
			// スタミナミニ
			case	1:
				Apsalar.SendEvent("nijidama_usedcount_stamina1");
				break;
				
			// スタミナマックス
			case	2:
				Apsalar.SendEvent("nijidama_usedcount_stamina2");
				break;
				
			// エナジーミニ
			case	3:
				Apsalar.SendEvent("nijidama_usedcount_energy1");
				break;
				
			// エナジーマックス
			case	4:
				Apsalar.SendEvent("nijidama_usedcount_energy2");
				break;
				
			// カード上限アップ
			case	5:
				Apsalar.SendEvent("nijidama_usedcount_cardstock");
				break;
				
			// フォロー上限アップ
			case	6:
				Apsalar.SendEvent("nijidama_usedcount_follow");
				break;

			default:
				break;
		}
		buyShopCommand			= 0;
	}
	
	/// <summary>
	/// Shows the result message for the popup that sent the request. openPopupName still names it,
	/// because closing a dialog does not clear the name. Afterwards the header is refreshed and the
	/// local notifications are rescheduled.
	/// </summary>
	void UserUpdate()
	{
		Connect.ConnectHone();

		switch( openPopupName )
		{
		case	"shop_pop20":
			SetSingleButtonSetup(SINGLE_POPUP.STAMINA_RECOVERY);
			SetShopButton();
			Share.get().sound.PlaySound(0,30,0f);	// スタミナ回復
			break;
			
		case	"shop_pop30":
			SetSingleButtonSetup(SINGLE_POPUP.SPILIT_RECOVERY);
			SetShopButton();
			Share.get().sound.PlaySound(0,35,0f);	// エナジー回復
			break;
			
		case	"shop_pop40":
			SetSingleButtonSetup(SINGLE_POPUP.CARD_BOX_RESULT);
			SetShopButton();
			break;
			
		case	"shop_pop50":
			SetSingleButtonSetup(SINGLE_POPUP.FOLLOW_RESULT);
			SetShopButton();
			break;
		}
		gameObject.GetComponent<MenuController>().UpdateHeader();

		//ローカルノーティフィケーション設定更新
		Share.get().sceneManager.ConnectScreenFinish();
		GameObject.Find("LocalNotifi").GetComponent<gameLocalNotifi>().setLocalNotification();
	}

	void ConnectShopItemUseError_NG()
	{
		// The message uses the error table text for NetUtility.code when one exists, and a generic
		// error text with the code otherwise.
		ERROR	error	= Share.get().dataTableManager.GetError( NetUtility.code );
		
		string message		= string.Empty;
		if( error != null )
		{
			message			= "CODE:" + NetUtility.code + "\n" + error.error_message;
		}
		else
		{
			message			= string.Format( "通信エラーです。\n\n(code:{0})", NetUtility.code );
		}
		
		// ShopErrorDialogClosed is invoked on this component when the dialog closes, and it turns
		// the blind off.
		Share.get().dlg.Open( message, this, "ShopErrorDialogClosed" );
		Share.get().sceneManager.ConnectScreenFinish();
	}
	
	void ShopErrorDialogClosed()
	{
		MenuController.PopUpBlind( false, true );
	}
	
	/// <summary>
	/// Opens the currency list. It rebuilds ShopList.itemList from the store products, closes any
	/// open popup, hides ShopTop, and hands ShopList its scroll view parts and the monthly limit
	/// before Init.
	/// </summary>
	public void SetShopPage()
	{
		CreateChengeItem();
		if( openPopupName != string.Empty )
		{
			AnimationPlayReverse( parent.transform.Find( openPopupName+"/"+openPopupName ).gameObject,
			                     ( openPopupName=="shop_nijidama" ) ? "DialogMove1" : "DialogMove2" );
		}
		openPopupName			= "shop_nijidama";

		Transform		popup	= parent.transform.Find(openPopupName);
		popup.gameObject.SetActive(true);
		SetShopButton();
		ShopTop.SetActive(false);

		GameObject					scrollView					= popup.Find(openPopupName+"/Scroll View").gameObject;
		gameObject.GetComponent<ShopList>().ageLimitPhachese	= ageLimitPhachese;
		gameObject.GetComponent<ShopList>().ScrollView			= scrollView;
		gameObject.GetComponent<ShopList>().item				= scrollView.transform.Find( "item" );
		gameObject.GetComponent<ShopList>().grid				= scrollView.transform.Find( "grid" );
		gameObject.GetComponent<ShopList>().specialItem			= null;
		gameObject.GetComponent<ShopList>().scene				= ShopList.SCENE_MENU;
		gameObject.GetComponent<ShopList>().Init( true, 0f, true );
	}
		
	void CreateChengeItem()
	{
		// Builds ShopList.itemList from the active Android shop rows that the store also returned,
		// ordered by each row's order field. A row with no matching store product is left out.
		// Rows with order 2 and 1 end up as list entries 1 then 2.
		gameObject.GetComponent<ShopList>().itemList.Clear();

		// SortedList throws on a duplicate key, so two active rows with the same order value
		// cannot both be added.
		SortedList	shopSortedList		= new SortedList();

		for( int i=0; i<Share.get().dataTableManager.shopTable.Length; ++i )
		{
			SHOP	shopData		= Share.get().dataTableManager.shopTable[i];
			if( (shopData.platform_id == ANDROID_TYPE) && (shopData.active_flag == 1) )
			{
				for( int j=0; j<BaseIStore.itemList.Count; ++j )
				{
					if( ((BaseIStore.Item)BaseIStore.itemList[j]).product == shopData.product_id )
					{
						// Price and name come from the store's item, and count, extra count and id
						// come from the shop row.
						shopSortedList.Add( shopData.order, new shopItem( shopData.count, ((BaseIStore.Item)BaseIStore.itemList[j]).price, shopData.count_sub, shopData.id, ((BaseIStore.Item)BaseIStore.itemList[j]).name ) );
						break;
					}
				}
			}
		}
		
		foreach( shopItem shopData in shopSortedList.Values )
		{
			gameObject.GetComponent<ShopList>().itemList.Add( new ShopList.ItemBuy( shopData.itemCount, shopData.price, shopData.addItem, shopData.num, shopData.name, false ) );
		}
	}
	
	void ShopTopConnect()
	{
		ShopTopInit();
	}
	
	/// <summary>
	/// Receives every store status change. Status 1 means the store is ready and prices are
	/// requested. Status 2 means the prices arrived. Status 3 means a purchase completed. The other
	/// codes are cancel, errors, or pending purchases to consume.
	/// </summary>
	void callback_ShopConnect()
	{
		int							i;
		
		int							status			= Share.get().store.GetStatus();
		
		switch( status )
		{
		case 1:
			Share.get().store.Prices( product_store_id );
			break;
			
		case 2:
			// Status 2: a saved age value of 3, or an age question already answered in this
			// session, opens the list. The first pass otherwise shows the age question in pop00.
			if(  Share.get().save.ageCheck == 3 )
			{
				openPopupName		= string.Empty;
				SetShopPage();
				MenuController.PopUpBlind(true, false);
				ageCheck			= true;
			}
			else if( ageCheck == false )
			{
				ageCheck			= true;
				openPopupName		= "shop_pop00";
				if( !otherCallShop )
				{
					parent.transform.Find(openPopupName).gameObject.SetActive(true);
				}
				MenuController.PopUpBlind(true, false);
			}
			else
			{
				SetShopPage();
				MenuController.PopUpBlind(true, false);
			}
			
			Share.get().store.Nonconsumes( product_store_id );
			SetShopButton();
			gameObject.GetComponent<MenuController>().CloseConnectingPopup();
			break;
			
		case 3:
			// The bought row is the one selected when the buy button was clicked. Its id goes to
			// the server along with the store's receipt data and signature.
			gItem		= (ShopList.ItemBuy)gameObject.GetComponent<ShopList>().itemList[selItemNum];
			GameUtility.SendPurchase( gameObject, "ShopConnectOk", "ShopConnectNg", BaseIStore.buyData.android.purchaseData, BaseIStore.buyData.android.signature, gItem.num );
			break;
			
		case 100:	// キャンセル
			// Cancel and error messages use a prefab clone that is separate from the shop popups.
			// popupObj holds only the most recent clone, and OnButtonClose destroys it.
			popupObj								= DpUtility.Clone( (GameObject)Resources.Load("Prefab/pop01"), GameObject.Find("PopUpParent").transform, true );
			popupObj.transform.Find("pop/text").GetComponent<UILabel>().text	= "キャンセルしました。";
			foreach( UIButton obj in popupObj.GetComponentsInChildren<UIButton>() )
			{
				EventDelegate.Add( obj.onClick, OnButtonClose );
			}
			Share.get().sceneManager.ConnectScreenFinish();
			break;
			
		case -2:
		case -1:
			popupObj								= DpUtility.Clone( (GameObject)Resources.Load("Prefab/pop01"), GameObject.Find("PopUpParent").transform, true );
			popupObj.transform.Find("pop/text").GetComponent<UILabel>().text	= "CODE:" + Share.get().store.GetStatus() + "\n情報の取得に失敗しました。\nアカウントの設定をご確認の上、\n再度お試しください。";
			foreach( UIButton obj in popupObj.GetComponentsInChildren<UIButton>() )
			{
				EventDelegate.Add( obj.onClick, OnButtonClose );
			}
			Share.get().sceneManager.ConnectScreenFinish();
			break;
			
		case 201:
			if( BaseIStore.nonconsumeList.Count > 0 )
			{
				for( i=0; i<BaseIStore.nonconsumeList.Count; i++ )
				{
					// Each pending purchase is consumed with a 0.5 second delay.
					Share.get().store.InvokeConsume( Share.get().store.NonconsumeProductID(i), 0.5f );
				}
			}
			break;
			
		case 200:
			if( BaseIStore.nonconsumeList.Count > 0 )
			{
				for( i=0; i<BaseIStore.nonconsumeList.Count; i++ )
				{
					Share.get().store.InvokeConsume( Share.get().store.NonconsumeProductID(i), 0.5f );
				}
			}
			break;
			
		case -3:
		case 101:
		case 102:
		case -200:
			popupObj								= DpUtility.Clone( (GameObject)Resources.Load("Prefab/pop01"), GameObject.Find("PopUpParent").transform, true );
			popupObj.transform.Find("pop/text").GetComponent<UILabel>().text	= "CODE:" + Share.get().store.GetStatus() + "\n情報の取得に失敗しました。";
			foreach( UIButton obj in popupObj.GetComponentsInChildren<UIButton>() )
			{
				EventDelegate.Add( obj.onClick, OnButtonClose );
			}
			Share.get().sceneManager.ConnectScreenFinish();
			break;

		default:
			break;
		}
	}
	
	/// <summary>
	/// Plays the clone's close animation and destroys the clone after that length. Its colliders
	/// are switched off, and the UI camera's colliders are switched back on.
	/// </summary>
	public void OnButtonClose()
	{
		DpUtility.AnimationPlay( popupObj.animation, "DialogMove2", true, 1f );
		Destroy( popupObj, popupObj.animation[ "DialogMove2" ].length );
		DpUtility.SetColliderInChildren( popupObj, false );
		DpUtility.SetColliderInChildren( GameObject.Find("UI Root/Camera"), true );
	}
	
	/// <summary>
	/// Entry for the shop top page. It hides every shop popup, routes the top buttons to
	/// OnButtonShopTop, refreshes the header, fades in, and turns the blind off.
	/// </summary>
	void ShopTopInit()
	{
		parent.transform.Find("shop_nijidama").gameObject.SetActive(false);
		parent.transform.Find("shop_pop00").gameObject.SetActive(false);
		parent.transform.Find("shop_pop01").gameObject.SetActive(false);
		parent.transform.Find("shop_pop02").gameObject.SetActive(false);
		parent.transform.Find("shop_pop20").gameObject.SetActive(false);
		parent.transform.Find("shop_pop30").gameObject.SetActive(false);
		parent.transform.Find("shop_pop40").gameObject.SetActive(false);
		parent.transform.Find("shop_pop50").gameObject.SetActive(false);
		parent.transform.Find("shop_pop99").gameObject.SetActive(false);

		foreach( UIButton obj in ShopTop.GetComponentsInChildren<UIButton>() )
		{
			EventDelegate.Add( obj.onClick, OnButtonShopTop );
		}
		gameObject.GetComponent<MenuController>().UpdateHeader();

		Blind.StartFade( true, null, "", 0.05f );
		MenuController.PopUpBlind(false, false);
	}
	
	/// <summary>
	/// Hides the same popups as ShopTopInit, without touching buttons or the blind.
	/// </summary>
	public void Term()
	{
		parent.transform.Find("shop_nijidama").gameObject.SetActive(false);
		parent.transform.Find("shop_pop00").gameObject.SetActive(false);
		parent.transform.Find("shop_pop01").gameObject.SetActive(false);
		parent.transform.Find("shop_pop02").gameObject.SetActive(false);
		parent.transform.Find("shop_pop20").gameObject.SetActive(false);
		parent.transform.Find("shop_pop30").gameObject.SetActive(false);
		parent.transform.Find("shop_pop40").gameObject.SetActive(false);
		parent.transform.Find("shop_pop50").gameObject.SetActive(false);
		parent.transform.Find("shop_pop99").gameObject.SetActive(false);
	}

	/// <summary>
	/// Message choices for two-button popups; each sets both a title and a body text.
	/// </summary>
	private enum DOUBLE_POPUP
	{
		CANPEN_END			= 0,
		EMPTY_ITEM,
	}
	
	/// <summary>
	/// Writes the title and text of whichever popup openPopupName names, so the caller sets
	/// openPopupName first.
	/// </summary>
	private void SetDoubleButtonSetup( DOUBLE_POPUP type )
	{
		GameObject 			obj			= parent.transform.Find(openPopupName+"/"+openPopupName+"/").gameObject;

		if( type == DOUBLE_POPUP.CANPEN_END )
		{
			obj.transform.Find("title").gameObject.GetComponent<UILabel>().text	= "キャンペーン終了";
			obj.transform.Find("text").GetComponent<UILabel>().text				= "キャンペーンは終了しました。\n通常価格で購入しますか？";
		}
		else if( type == DOUBLE_POPUP.EMPTY_ITEM )
		{
			obj.transform.Find("title").GetComponent<UILabel>().text			= "虹玉が不足しています。";
			obj.transform.Find("text").GetComponent<UILabel>().text				= "虹玉が足りません。\nショップに移動します。";
		}
	}

	private enum SINGLE_POPUP
	{
		STAMINA_MAX			= 0,
		STAMINA_RECOVERY	= 1,
		ITEM_NONE			= 2,
		SPILIT_RECOVERY		= 3,
		CARD_BOX_LIMIT		= 4,
		CARD_BOX_RESULT		= 5,
		FOLLOW_LIMIT		= 6,
		FOLLOW_RESULT		= 7,
		BUY_RESULT			= 8,
	}
	
	/// <summary>
	/// Switches openPopupName to the single-button popup and fills its text. Callers then run
	/// SetShopButton to animate it open.
	/// </summary>
	private void SetSingleButtonSetup( SINGLE_POPUP type )
	{
		parent.transform.Find("shop_pop99").gameObject.SetActive(true);
		openPopupName		= "shop_pop99";
		
		string		text	= string.Empty;
		switch( type )
		{
		case	SINGLE_POPUP.STAMINA_MAX:
			text			= "スタミナが満タンです。";
			break;
			
		case	SINGLE_POPUP.STAMINA_RECOVERY:
			text			= "スタミナが回復しました";
			break;
			
		case	SINGLE_POPUP.ITEM_NONE:
			text			= "アイテムが足りません。";
			break;
			
		case	SINGLE_POPUP.SPILIT_RECOVERY:
			text			= "エナジー\tが回復しました";
			break;
			
		case	SINGLE_POPUP.CARD_BOX_LIMIT:
			text			= "カード購入上限に達しているため\n購入できません。";
			break;
			
		case	SINGLE_POPUP.CARD_BOX_RESULT:
			// The card and follow results read the new slot totals from userData, so this runs
			// after the home data refresh.
			text			= string.Format("カード枠を拡張して\n{0}枠　になりました。", Share.get().param.userData.maxCard);
			break;
			
		case	SINGLE_POPUP.FOLLOW_LIMIT:
			text			= "フォロー購入上限に達しているため\n購入できません。";
			break;
			
		case	SINGLE_POPUP.FOLLOW_RESULT:
			text			= string.Format("フォロー枠を追加して\n{0}枠　になりました。", Share.get().param.userData.followMax);
			break;

		case	SINGLE_POPUP.BUY_RESULT:
			text			= "購入が完了しました。\n";
			break;
		}
		GameObject								obj			= parent.transform.Find("shop_pop99/shop_pop99/").gameObject;
		obj.transform.Find("text").GetComponent<UILabel>().text	= text;
	}

	/// <summary>
	/// Closes the current popup and opens pop04 with the not-enough-diamonds text. Yes there starts
	/// the currency purchase flow.
	/// </summary>
	private void NotItemCountPopup()
	{
		AnimationPlayReverse( parent.transform.Find(openPopupName+"/"+openPopupName).gameObject, "DialogMove2" );

		openPopupName				= "shop_pop04";

		parent.transform.Find(openPopupName).gameObject.SetActive(true);
		SetShopButton();
		SetDoubleButtonSetup(DOUBLE_POPUP.EMPTY_ITEM);
		Share.get().sceneManager.ConnectScreenFinish();
		MenuController.PopUpBlind(true, false);
	}

	void ShopExpensionConnectNg()
	{

	}

	private void ShopConnect()
	{
	}
	
	/// <summary>
	/// Server accepted the receipt. It requests fresh home data, whose success runs
	/// UpdateConnectShop, sends the purchase analytics event from gItem, and consumes each pending
	/// store purchase 0.5 seconds apart.
	/// </summary>
	void ShopConnectOk()
	{
		GameUtility.SendHome( gameObject, "UpdateConnectShop", "MenuConnectError" );

		// アプサラーズ
		Apsalar.SendEvent("__iap__",
		             "ps", "project_topaz",
		             "pk", gItem.num,
		             "pn", gItem.itemBuyName,
		             "pc", "nijidama",
		             "pcc", "JPY",
		             "pq", 1, 
		             "pp", gItem.itemProce,
		             "r", gItem.itemProce  );

		float			interval		= 0.5f;

		for( int i=0; i<BaseIStore.nonconsumeList.Count; ++i )
		{
			Share.get().store.InvokeConsume( Share.get().store.NonconsumeProductID(i), interval );
		}

	}
	
	private void UpdateConnectShop()
	{
		gameObject.GetComponent<MenuController>().CloseConnectingPopup();

		Connect.ConnectHone();
		UpdateShop();
	}
	
	
	/// <summary>
	/// Shows the purchase result and subtracts the item's price from ShopList's remaining limit,
	/// then copies it back. For example, 5000 minus 1200 leaves 3800, while the no-limit value
	/// 9999999 stays large. ShopList is then re-initialized with the new limit.
	/// </summary>
	private void UpdateShop()
	{
		SetSingleButtonSetup(SINGLE_POPUP.BUY_RESULT);
		SetShopButton();
		gameObject.GetComponent<MenuController>().UpdateHeader();

		Share.get().sound.PlaySound(0,29,0f);

		ShopList.ItemBuy	item		= (ShopList.ItemBuy)gameObject.GetComponent<ShopList>().itemList[selItemNum];
		gameObject.GetComponent<ShopList>().ageLimitPhachese			-= item.itemProce;
		ageLimitPhachese		= gameObject.GetComponent<ShopList>().ageLimitPhachese;
		gameObject.GetComponent<ShopList>().Init( true, 0f, true );
	}
	private void ShopConnectNg()
	{
		MenuController.PopUpBlind(false, false);
	}

	/// <summary>
	/// Only "top" is handled; it clears the open popup and runs the shop top setup.
	/// </summary>
	public void PageInit( string pageName )
	{
		switch( pageName )
		{
		case	"top":
			openPopupName	= string.Empty;
			ShopTopConnect();
			break;
		}
	}

	/// <summary>
	/// Entry used by other screens. It starts the store flow with the age question not yet shown,
	/// and keeps ShopTop hidden.
	/// </summary>
	public void OpenShop()
	{
		ageCheck			= false;
		otherCallShop		= true;
		InitPahase();
	}

	/// <summary>
	/// Collects the product ids of the active Android shop rows, stores them for the price and
	/// consume calls, then initializes the store. Results arrive at callback_ShopConnect.
	/// </summary>
	void InitPahase()
	{
		List<string>			idList			= new List<string>();
		
		for( int i=0; i<Share.get().dataTableManager.shopTable.Length; ++i )
		{
			SHOP	shopData		= Share.get().dataTableManager.shopTable[i];
			if( (shopData.platform_id == ANDROID_TYPE) && (shopData.active_flag == 1) )
			{
				idList.Add( shopData.product_id );
			}
		}

		// The product id array is rebuilt to hold exactly the active Android rows, in shop table
		// order.
		Array.Resize( ref product_store_id, idList.Count );

		for( int i=0; i<idList.Count; ++i )
		{
			product_store_id[i]		= idList[i];
		}

		Share.get().store.Init( gameObject, "callback_ShopConnect", androidKey );
		gameObject.GetComponent<MenuController>().OpenConnectingPopup();
	}
	
	/// <summary>
	/// Closes a dialog. Its colliders are off while the animation plays backward, and after the
	/// animation's length its container is hidden. With blind true the background blind is also
	/// removed.
	/// </summary>
	private void AnimationPlayReverse( GameObject obj, string name, bool blind = true )
	{
		closePopupObj			= obj;
		DpUtility.SetBoxColliderInChildren( closePopupObj, false );
		DpUtility.AnimationPlay( obj.animation, name, true, 1f );
		if( blind )
		{
			Invoke("AnimationPopupDisable", obj.animation[ name ].length );
		}
		else
		{
			Invoke("AnimationPopupDisable2", obj.animation[ name ].length );
		}
	}

	private void AnimationPopupDisable()
	{
		// The container is hidden only if the dialog is still active. Colliders are restored
		// either way, so the dialog responds when it is reopened.
		if( closePopupObj.activeSelf )
		{
			closePopupObj.transform.parent.gameObject.SetActive( false );
		}
		MenuController.PopUpBlind(false, false);
		DpUtility.SetBoxColliderInChildren( closePopupObj, true );
	}

	private void AnimationPopupDisable2()
	{
		if( closePopupObj.activeSelf )
		{
			closePopupObj.transform.parent.gameObject.SetActive( false );
		}
		DpUtility.SetBoxColliderInChildren( closePopupObj, true );
	}

	/// <summary>
	/// Value stored in CreateChengeItem's SortedList: shop row data paired with the store's price
	/// and name, copied into ShopList.ItemBuy in order.
	/// </summary>
	private struct shopItem
	{
		public int		itemCount;
		public int		price;
		public int		addItem;
		public int		num;
		public string	name;

		public shopItem( int cnt, int pri, int add, int n, string str )
		{
			itemCount	= cnt;
			price		= pri;
			addItem		= add;
			num			= n;
			name		= str;
		}
	}

}
