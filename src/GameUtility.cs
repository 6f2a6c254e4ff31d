/*
 * Builds and sends the game's client requests and holds shared helpers for card and icon textures,
 * level and experience maths, prices, mission counters, event and gacha timing, and page slides.
 * Each Send method builds an inner object, usually the saved user_id and device_id plus a
 * one-element 'req' array. It wraps that object under 'data', encrypted through _AES when
 * Common.CIPHER is set, and passes it with an endpoint path to the private ConnectStart.
 * ConnectStart hands the request to NetUtility and records it in static fields, so Reconnect can
 * send the latest request again. The helpers read shared state through Share.get(): the saved
 * profile, the runtime param lists and the master data tables.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameUtility {

	/// <summary>
	/// Single shared slot for the most recent request. ConnectStart overwrites these five fields on
	/// every send and Reconnect replays them, so only the latest request can be retried; there is
	/// no queue of earlier ones.
	/// </summary>
	static GameObject retryDelegate;
	static string retryFunc;
	static string retryError;
	static string retryUrl;
	static JSONObject retryJson;
	
	public static string siteUrl = "http://www.game-site.example/index2.html";
	
	/// <summary>
	/// Sends only the saved user id and device value to the startup path. Every Send method ends
	/// with the same wrapping step as this one. When Common.CIPHER is true, the inner object is
	/// serialized to text and the value returned by _AES.Encrypt is stored under 'data'. Otherwise
	/// the JSON object itself is stored there.
	/// </summary>
	public static void SendStartup(GameObject delgateObj,string func, string error)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		// The cipher switch is read on each call, so the same method can produce either an
		// encrypted value or plain nested JSON under 'data'. The choice depends on Common.CIPHER
		// at that moment.
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/home/startup/",cipherJson,true);
	}
	
	/// <summary>
	/// Sends a version check. The req array carries one object holding the app version name and the
	/// saved resource file version, next to the usual user and device fields.
	/// </summary>
	public static void SendInitAppVersion(GameObject delgateObj,string func, string error)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject verJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		verJson.AddField("app_ver",AppVersion.GetAppVersionName());
		verJson.AddField("resource_ver",Share.get().save.GetFileVersion());
		arrJson.Add(verJson);

		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/home/ver_check/",cipherJson,true);
	}
	
	/// <summary>
	/// Registers a new user, so unlike most requests it sends no user_id or device_id. Instead the
	/// top level carries a fixed registration code, the app and resource versions, platform_id 2, a
	/// shortened device name and the OS version.
	/// </summary>
	public static void SendUserRegist(GameObject delgateObj,string func, string error)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		
		json.AddField("regist_code","YOUR_REGIST_CODE");
		json.AddField("app_ver",AppVersion.GetAppVersionName());
		json.AddField("resource_ver",Share.get().save.GetFileVersion());
		json.AddField("platform_id",2);
		// Only the last space-separated word of SystemInfo.deviceModel is kept. A model string
		// "Maker Series X1" gives the device_name "X1", and an empty model string gives an empty
		// name.
		string[] arrDev = SystemInfo.deviceModel.Split(' ');
		string dev = arrDev[arrDev.Length -1];

		json.AddField("device_name",dev);
		// The OS version is the text before the first '/', with the "Android OS " prefix and every
		// space removed. For example, "Android OS 4.4.2 / API-19" becomes "4.4.2".
		string[] arr = SystemInfo.operatingSystem.Split('/');
		json.AddField("os_ver",arr[0].Replace("Android OS ",string.Empty).Replace(" ",string.Empty));
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/user/regist/",cipherJson,true);
	}
	
	/// <summary>
	/// Sends a nickname change. The req array holds one object whose 'nickname' is the argument
	/// exactly as given; this method does no trimming and no length check.
	/// </summary>
	public static void SendNickName(GameObject delgateObj,string func, string error, string nickName)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("nickname",nickName);
		arrJson.Add(reqJson);
		
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/user/nickname/",cipherJson,true);
	}
	
	/// <summary>
	/// Requests the serial codes available to this user. The body holds only the user and device
	/// fields.
	/// </summary>
	public static void SendSerialList(GameObject delgateObj,string func, string error)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/system/serialcode/enable_list/",cipherJson,true);
	}
	
	/// <summary>
	/// Redeems a serial code. The numeric serialId and the entered code string travel together in
	/// the single req element, so the server gets them as a pair.
	/// </summary>
	public static void SendUseSerial(GameObject delgateObj,string func, string error,int serialId,string serialCode)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("id",serialId);
		reqJson.AddField("code",serialCode);
		arrJson.Add(reqJson);
		
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		
		ConnectStart(delgateObj,func,error,"/system/serialcode/use_code/",cipherJson,true);
	}
	
	/// <summary>
	/// Fetches the stamina shop listing, sending only the identity fields.
	/// </summary>
	public static void SendShopStaminaList(GameObject delgateObj,string func, string error)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"shop/shop/stamina/",cipherJson,true);
	}
	
	/// <summary>
	/// Fetches the shop listing at the energy path, with the same two identity fields as the
	/// stamina listing.
	/// </summary>
	public static void SendShopSpilitList(GameObject delgateObj,string func, string error)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"shop/shop/energy/",cipherJson,true);
	}
	
	/// <summary>
	/// Asks for stamina recovery. The item_category_id and item_count are sent exactly as given,
	/// inside one req element.
	/// </summary>
	public static void SendShopRecovStamina(GameObject delgateObj,string func, string error,int item_category,int count)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("item_category_id",item_category);
		reqJson.AddField("item_count",count);
		arrJson.Add(reqJson);
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/shop/shop/stamina_recover/",cipherJson,true);
	}
	
	/// <summary>
	/// Uses the same body shape as SendShopRecovStamina, with the category and count in one req
	/// element, but posts to the energy recovery path.
	/// </summary>
	public static void SendShopRecovSplit(GameObject delgateObj,string func, string error,int item_category,int count)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("item_category_id",item_category);
		reqJson.AddField("item_count",count);
		arrJson.Add(reqJson);
		
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"shop/shop/energy_recover/",cipherJson,true);
	}
	
	/// <summary>
	/// Fetches the shop entry at the card path, sending identity fields only.
	/// </summary>
	public static void SendShopCard(GameObject delgateObj,string func, string error)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"shop/shop/card/",cipherJson,true);
	}
	
	/// <summary>
	/// Posts to the max_card_up shop path with identity fields only; the body names no item or
	/// amount.
	/// </summary>
	public static void SendShopCardUp(GameObject delgateObj,string func, string error)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"shop/shop/max_card_up/",cipherJson,true);
	}
	
	/// <summary>
	/// Fetches the shop listing at the follow path, sending identity fields only.
	/// </summary>
	public static void SendShopFollow(GameObject delgateObj,string func, string error)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"shop/shop/follow/",cipherJson,true);
	}
	
	/// <summary>
	/// Posts to the user_follow_up shop path with identity fields only; the body carries no
	/// quantity.
	/// </summary>
	public static void SendShopFollowUp(GameObject delgateObj,string func, string error)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"shop/shop/user_follow_up/",cipherJson,true);
	}
	
	/// <summary>
	/// Loads the gacha top screen. The req array holds a single empty object.
	/// </summary>
	public static void SendGachaTop(GameObject delgateObj,string func, string error,int page)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());

		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		arrJson.Add(reqJson);

		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/gacha/gacha/",cipherJson,true);
	}
	
	/// <summary>
	/// Draws from the gacha chosen by gachaId. All four objects are created first, and the id goes
	/// into the single req element.
	/// </summary>
	public static void SendGacha(GameObject delgateObj,string func, string error,int gachaId)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		json.AddField("req",arrJson);
		reqJson.AddField("gacha_id",gachaId);
		arrJson.Add(reqJson);

		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}

		ConnectStart(delgateObj,func,error,"/gacha/gacha/gacha_main/",cipherJson,true);
	}
	
	/// <summary>
	/// Builds exactly the same body as SendGacha but posts it to the tutorial gacha path.
	/// </summary>
	public static void SendTutorialGacha(GameObject delgateObj,string func, string error,int gachaId)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		json.AddField("req",arrJson);
		reqJson.AddField("gacha_id",gachaId);
		arrJson.Add(reqJson);
		
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		
		ConnectStart(delgateObj,func,error,"/tutorial/tutorial/gacha_main/",cipherJson,true);
	}
	
	/// <summary>
	/// Lists one page of the present box by appending the page number directly to the path. Page 2
	/// gives "/item/present_box/present_list/2" with no trailing slash. The body carries only the
	/// identity fields.
	/// </summary>
	public static void SendPresentList(GameObject delgateObj,string func, string error, int page)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/item/present_box/present_list/" + page,cipherJson,true);
	}
	
	/// <summary>
	/// Same as SendPresentList, but for the present log path: page 3 gives
	/// "/item/present_box/present_log/3".
	/// </summary>
	public static void SendOldPresentList(GameObject delgateObj,string func, string error, int page)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/item/present_box/present_log/" + page,cipherJson,true);
	}
	
	/// <summary>
	/// Claims one present. Its id goes into the req element as present_id.
	/// </summary>
	public static void SendGetPresentItem(GameObject delgateObj,string func, string error, int presenId)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("present_id",presenId);
		arrJson.Add(reqJson);
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/item/present_box/individual/",cipherJson,true);
	}
	
	/// <summary>
	/// Claims presents in bulk. Here the page number travels inside the req body, not in the path
	/// as in the listing methods.
	/// </summary>
	public static void SendGetPresentItemAll(GameObject delgateObj,string func, string error, int page)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("page",page);
		arrJson.Add(reqJson);
		
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/item/present_box/bulk/",cipherJson,true);
	}
	
	/// <summary>
	/// Fetches the user's card data from the card path with identity fields only.
	/// </summary>
	public static void SendGetCardData(GameObject delgateObj,string func, string error)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/card/card/",cipherJson,true);
	}
	
	/// <summary>
	/// Fetches the deck information, sending identity fields only.
	/// </summary>
	public static void SendGetDeck(GameObject delgateObj,string func, string error)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}

		ConnectStart(delgateObj,func,error,"/card/card/card_deck_info/",cipherJson,true);
	}
	
	/// <summary>
	/// Posts a deck description built by the caller. deckJson is placed under 'req' as it is, so
	/// the caller decides its shape (array or object) and its contents.
	/// </summary>
	public static void SendDeckInsert(GameObject delgateObj,string func, string error,JSONObject deckJson)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		json.AddField("req",deckJson);
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}

		ConnectStart(delgateObj,func,error,"/card/card/deck_edit_insert/",cipherJson,true);
	}
	
	/// <summary>
	/// Uses the same envelope as SendDeckInsert for the update path. The caller's deckJson goes
	/// under 'req' unchanged.
	/// </summary>
	public static void SendDeckUpdate(GameObject delgateObj,string func, string error,JSONObject deckJson)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject deck = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		json.AddField("req",deckJson);
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}

		ConnectStart(delgateObj,func,error,"/card/card/deck_edit_update/",cipherJson,true);
	}
	
	/// <summary>
	/// Sends the caller's saleJson under 'req' without checking it, to the card box sale path.
	/// </summary>
	public static void SendDeckSale(GameObject delgateObj,string func, string error,JSONObject saleJson)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject deck = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		json.AddField("req",saleJson);
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}

		ConnectStart(delgateObj,func,error,"/card/card/card_box_sale/",cipherJson,true);
	}
	
	/// <summary>
	/// Posts to the compose path with the caller's JSON under 'req', unchanged. This method does
	/// not inspect that JSON.
	/// </summary>
	public static void SendCardGrow(GameObject delgateObj,string func, string error,JSONObject saleJson)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject deck = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		json.AddField("req",saleJson);
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}

		ConnectStart(delgateObj,func,error,"/card/card/card_box_compose/",cipherJson,true);
	}

	/// <summary>
	/// Requests one page of the follow list. The page number is put into the path with a trailing
	/// slash, so page 1 gives "/follow/follow/follow_list/1/".
	/// </summary>
	public static void SendFollowList(GameObject delgateObj,string func, string error,int page)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}

		ConnectStart(delgateObj,func,error,"/follow/follow/follow_list/" + page.ToString() + "/",cipherJson,true);
	}

	/// <summary>
	/// Looks up a user with searchId, sent as the string field show_id in the req element.
	/// </summary>
	public static void SendFollowerSearch(GameObject delgateObj,string func, string error, string searchId)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("show_id",searchId);
		arrJson.Add(reqJson);
		
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		
		ConnectStart(delgateObj,func,error,"/follow/follow/search_user/",cipherJson,true);
	}

	/// <summary>
	/// Sends the numeric id as target_id to the user_on path.
	/// </summary>
	public static void SendFollowerRegist(GameObject delgateObj,string func, string error, int searchId)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("target_id",searchId);
		arrJson.Add(reqJson);
		
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/follow/follow/user_on/",cipherJson,true);
	}

	/// <summary>
	/// The body is the same as in SendFollowerRegist; only the path differs, user_off instead of
	/// user_on. Callers choose the action by choosing the method, not by passing a flag.
	/// </summary>
	public static void SendFollowerErase(GameObject delgateObj,string func, string error, int searchId)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("target_id",searchId);
		arrJson.Add(reqJson);
		
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		
		ConnectStart(delgateObj,func,error,"/follow/follow/user_off/",cipherJson,true);
	}

	/// <summary>
	/// Requests the member list with fixed values, page 1 and follow 0. Callers cannot change
	/// either value through this method.
	/// </summary>
	public static void SendFollowerView(GameObject delgateObj,string func, string error)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("page",1);
		reqJson.AddField("follow",0);
		arrJson.Add(reqJson);
		
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		
		ConnectStart(delgateObj,func,error,"/follow/member/",cipherJson,true);
	}
	
	/// <summary>
	/// Unlike most requests here, target_id sits directly on the top-level object beside user_id,
	/// not inside a req array.
	/// </summary>
	public static void SendFollowerCoolDown(GameObject delgateObj,string func, string error, int targaetId)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		json.AddField("target_id",targaetId);
		
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		
		ConnectStart(delgateObj,func,error,"/follow/follow/follow_active/",cipherJson,true);
	}
	
	/// <summary>
	/// Fetches the home notices, sending identity fields only.
	/// </summary>
	public static void SendInfoHome(GameObject delgateObj,string func, string error)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/home/notice/main/",cipherJson,true);
	}
	
	/// <summary>
	/// Fetches the event notices, sending identity fields only.
	/// </summary>
	public static void SendEvnetCheck(GameObject delgateObj,string func, string error)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"home/notice/event/",cipherJson,true);
	}
	
	/// <summary>
	/// Fetches the picture book data, sending identity fields only.
	/// </summary>
	public static void SendPictureBooks(GameObject delgateObj,string func, string error)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/system/picture_book/",cipherJson,true);
	}
	
	/// <summary>
	/// Fetches the mission state, sending identity fields only.
	/// </summary>
	public static void SendMission(GameObject delgateObj,string func, string error)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/mission/mission/",cipherJson,true);
	}
	
	/// <summary>
	/// Reports progress for missions of type 0 or 3 whose count has risen above preCount. Each
	/// report holds the mission id with now_count and past_count, so the server gets the old and
	/// new values together. This method does not move preCount. Until clearMissionPreReset copies
	/// count into preCount, a later call sends the same missions again. An empty selection still
	/// sends a request with an empty req array.
	/// </summary>
	public static void SendMissionUpdate(GameObject delgateObj,string func, string error,int sendNum=32768)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject missionUpdateJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject missionJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		json.AddField("req",missionUpdateJson);
		
		List<Param.MissionData> missionlist = Share.get().param.MissionList;
		List<Param.MissionData> commitData = null;
		// Only missions with new progress (count greater than preCount) and of type 0 or 3 are
		// included. Type-1 missions appear instead in the 'challenge' object of SendQuestResult
		// and SendTutorialResult.
		commitData = missionlist.FindAll((x) => {
			return x.count > x.preCount && (x.missionType == 0 || x.missionType == 3);
		});
		int count = commitData.Count;
		for (int idx = 0; idx < count; idx++) {
			missionJson = new JSONObject(JSONObject.Type.OBJECT);
			missionJson.AddField("mission_id",commitData[idx].id);
			// The counts are read by position id - 1, which requires mission id N to sit at index
			// N-1 in MissionList. For id 7, the entry at index 6 is read.
			missionJson.AddField("now_count",Share.get().param.MissionList[commitData[idx].id - 1].count);
			missionJson.AddField("past_count",Share.get().param.MissionList[commitData[idx].id - 1].preCount);
			
			
			missionUpdateJson.Add(missionJson);
		}
		
		
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		
		
		ConnectStart(delgateObj,func,error,"/mission/mission/mission_update/",cipherJson,true);
	}
	
	/// <summary>
	/// Claims the reward of one mission; the id is sent as 'id' in the req element.
	/// </summary>
	public static void SendMissionItemGet(GameObject delgateObj,string func, string error,int id)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject missionGetJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject missionJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		json.AddField("req",missionGetJson);
		missionJson.AddField("id",id);
		missionGetJson.Add(missionJson);
		
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		
		ConnectStart(delgateObj,func,error,"/mission/mission/mission_item_get/",cipherJson,true);
	}
	
	/// <summary>
	/// Fetches the challenge data, sending identity fields only.
	/// </summary>
	public static void SendChallenge(GameObject delgateObj,string func, string error)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/mission/challenge/get",cipherJson,true);
	}
	
	/// <summary>
	/// Requests the challenge summary for one id, which travels in the req element.
	/// </summary>
	public static void SendChallengeSummary(GameObject delgateObj,string func, string error, int id)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject missionGetJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject missionJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		json.AddField("req",missionGetJson);
		missionJson.AddField("id",id);
		missionGetJson.Add(missionJson);
		
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		
		ConnectStart(delgateObj,func,error,"mission/challenge/summary",cipherJson,true);
	}
	
	/// <summary>
	/// Fetches the home screen data, sending identity fields only.
	/// </summary>
	public static void SendHome(GameObject delgateObj,string func, string error)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/home/home/",cipherJson,true);
	}
	
	/// <summary>
	/// Sends a store purchase to the purchase path. The receipt string is parsed into a JSON value
	/// and nested as 'receipt', with the signature and shop_id beside it in the single req element.
	/// </summary>
	public static void SendPurchase(GameObject delgateObj,string func, string error,string resept,string sig,int id)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject seceiptJson;
		JSONObject purchaseJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject seceiptAllJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		json.AddField("req",purchaseJson);
		// Parsing nests the receipt as structured JSON instead of as a quoted string inside the
		// body.
		seceiptJson = new JSONObject(resept,-2,false,false);
		seceiptAllJson.AddField("receipt",seceiptJson);
		seceiptAllJson.AddField("signature",sig);
		seceiptAllJson.AddField("shop_id",id);
		purchaseJson.Add(seceiptAllJson);
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/system/purchase/android/",cipherJson,true);
	}
	
	/// <summary>
	/// Sends the num argument as age_flag in the single req element. The local names refer to
	/// purchases, but the only field sent is that flag.
	/// </summary>
	public static void SendAgeUpdate(GameObject delgateObj,string func, string error,int num)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject purchaseJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject seceiptAllJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		json.AddField("req",purchaseJson);
		
		seceiptAllJson.AddField("age_flag",num);
		purchaseJson.Add(seceiptAllJson);
		
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/system/purchase/age_update/",cipherJson,true);
	}
	
	/// <summary>
	/// Queries the purchase check path with identity fields only.
	/// </summary>
	public static void SendPurchaseCheck(GameObject delgateObj,string func, string error)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/system/purchase/check/",cipherJson,true);
	}
	
	/// <summary>
	/// Fetches the takeover data, sending identity fields only.
	/// </summary>
	public static void SendTakeOver(GameObject delgateObj,string func, string error)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/system/takeover/",cipherJson,true);
	}
	
	/// <summary>
	/// Registers takeover credentials for the current account. move_id and password are sent
	/// together in the req element, along with the usual user and device fields.
	/// </summary>
	public static void SendTakeOverRegist(GameObject delgateObj,string func, string error,string moveId,string password)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("move_id",moveId);
		reqJson.AddField("password",password);
		arrJson.Add(reqJson);
		
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/system/takeover/regist/",cipherJson,true);
	}
	
	/// <summary>
	/// Restores an account on this device from move_id and password, so, like SendUserRegist, it
	/// sends no user_id or device_id. It repeats the registration device details, with two
	/// differences. Here device_name is the full SystemInfo.deviceModel string, not just its last
	/// word. All fields sit inside the req element, not at the top level.
	/// </summary>
	public static void SendNewDevice(GameObject delgateObj,string func, string error,string moveId,string password)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("move_id",moveId);
		reqJson.AddField("password",password);
		reqJson.AddField("app_ver",AppVersion.GetAppVersionName());
		reqJson.AddField("resource_ver",Share.get().save.GetFileVersion());
		reqJson.AddField("platform_id",2);
		reqJson.AddField("device_name",SystemInfo.deviceModel);
		string[] arr = SystemInfo.operatingSystem.Split('/');
		reqJson.AddField("os_ver",arr[0].Replace("Android OS ",string.Empty).Replace(" ",string.Empty));
		arrJson.Add(reqJson);
		
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/system/new_device/",cipherJson,true);
	}
	
	/// <summary>
	/// Fetches the mycharacter data, sending identity fields only.
	/// </summary>
	public static void SendMycharData(GameObject delgateObj,string func, string error)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/card/mycharacter/",cipherJson,true);
	}
	
	/// <summary>
	/// Requests the tree for one mycharacter id, carried in the req element.
	/// </summary>
	public static void SendMycharTree(GameObject delgateObj,string func, string error,int mycharId)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("mycharacter_id",mycharId);
		arrJson.Add(reqJson);
		
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/card/mycharacter/mycharacter_tree/",cipherJson,true);
	}
	
	/// <summary>
	/// Sends mycharacter_id, tree_id and item_flag together. useItem is passed on unchanged as
	/// item_flag.
	/// </summary>
	public static void SendMycharTreeOpen(GameObject delgateObj,string func, string error,int mycharId,int treeId,int useItem)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("mycharacter_id",mycharId);
		reqJson.AddField("tree_id",treeId);
		reqJson.AddField("item_flag",useItem);
		arrJson.Add(reqJson);
		
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/card/mycharacter/mycharacter_strengthen/",cipherJson,true);
	}
	
	/// <summary>
	/// Fetches the item list, sending identity fields only.
	/// </summary>
	public static void SendGetItem(GameObject delgateObj,string func, string error)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/item/item/",cipherJson,true);
	}
	
	/// <summary>
	/// Sends r_ball and target_id together in one req element to the quest cool_down path.
	/// </summary>
	public static void SendQuestCooldown(GameObject delgateObj,string func, string error, int rboll,int targetID)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		
		reqJson.AddField("r_ball",rboll);
		reqJson.AddField("target_id",targetID);
		arrJson.Add(reqJson);
		
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/quest/cool_down/",cipherJson,true);
	}
	
	/// <summary>
	/// Fetches the quest information, sending identity fields only.
	/// </summary>
	public static void SendQuestInfo(GameObject delgateObj,string func, string error)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/quest/info/",cipherJson,true);
	}
	
	/// <summary>
	/// Starts a quest with the deck currently in use, that deck's mycharacter, the quest id, the
	/// dungeon level and the helper id.
	/// </summary>
	public static void SendQuestStart(GameObject delgateObj,string func, string error, int questID,int level,int helperId)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		
		// useDeck is a zero-based index into deckData, while deck_id is sent one-based, so useDeck
		// 0 goes out as deck_id 1. The same index picks the mychar on the next line, so both
		// fields always describe the same deck.
		reqJson.AddField("deck_id",Share.get().param.userData.useDeck + 1);
		reqJson.AddField("mychar_id",Share.get().param.userData.deckData[Share.get().param.userData.useDeck].mychar.id);
		reqJson.AddField("quest_id",questID);
		reqJson.AddField("dungeon_level",level);

		reqJson.AddField("follow",helperId);
		
		arrJson.Add(reqJson);
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/quest/start/",cipherJson,true);
	}
	
	/// <summary>
	/// Continues a quest, sending the r_ball value in the req element.
	/// </summary>
	public static void SendQuestConeinue(GameObject delgateObj,string func, string error, int rboll)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		
		
		reqJson.AddField("r_ball",rboll);
		
		arrJson.Add(reqJson);
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/quest/game_continue/",cipherJson,true);
	}
	
	/// <summary>
	/// Abandons the running quest. quest_id and dungeon_level come from userData.NowQuest and
	/// NowMap, not from arguments, so those fields must still describe the running quest when this
	/// is called.
	/// </summary>
	public static void SendQuestGiveup(GameObject delgateObj,string func, string error)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("quest_id",Share.get().param.userData.NowQuest);
		reqJson.AddField("dungeon_level",Share.get().param.userData.NowMap);
		arrJson.Add(reqJson);
		
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/quest/give_up/",cipherJson,true);
	}
	
	/// <summary>
	/// Reports a finished quest. The body holds the quest id, the tutorial flag and the helper id,
	/// and every item collected and enemy defeated across all questGameData entries. It also holds
	/// a 'challenge' object of this quest's type-1 missions, each marked 0 or 1. Items and enemies
	/// are flattened into single arrays in questGameData order.
	/// </summary>
	public static void SendQuestResult(GameObject delgateObj,string func, string error,int tutorial)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("quest_id",Share.get().param.userData.NowQuest);
		reqJson.AddField("tu",tutorial);
		// follow is taken from userDetailData.userId when the result is sent; it is not passed in.
		reqJson.AddField("follow",Share.get().param.userDetailData.userId);
		
		JSONObject item = new JSONObject(JSONObject.Type.ARRAY);
		for(int i = 0; i<Share.get().param.questGameData.Count;i++){
			// Entries with no items are skipped. Each item becomes one object with category_id
			// (taken from kind), item_id and item_count.
			if(Share.get().param.questGameData[i].item.Count > 0){
				// ITEM
				for(int itemCount = 0; itemCount < Share.get().param.questGameData[i].item.Count; itemCount++){
					JSONObject itemList = new JSONObject(JSONObject.Type.OBJECT);
					itemList.AddField("category_id",Share.get().param.questGameData[i].item[itemCount].kind);
					itemList.AddField("item_id",Share.get().param.questGameData[i].item[itemCount].id);
					itemList.AddField("item_count",Share.get().param.questGameData[i].item[itemCount].count);
					item.Add(itemList);
				}
			}
		}
		reqJson.AddField("item",item);
		
		//enemy
		JSONObject enemy = new JSONObject(JSONObject.Type.ARRAY);
		for(int enemyD = 0; enemyD<Share.get().param.questGameData.Count;enemyD++){
			// enemy_level is read at the same index as enemy_id, so each questGameData entry must
			// keep the two lists the same length. Two ids give two {id, level} objects.
			if(Share.get().param.questGameData[enemyD].enemy_id.Count > 0){
				for(int enemyCount = 0; enemyCount < Share.get().param.questGameData[enemyD].enemy_id.Count; enemyCount++){
					JSONObject enemyList = new JSONObject(JSONObject.Type.OBJECT);
					enemyList.AddField("id",Share.get().param.questGameData[enemyD].enemy_id[enemyCount]);
					enemyList.AddField("level",Share.get().param.questGameData[enemyD].enemy_level[enemyCount]);
					enemy.Add(enemyList);
				}
			}
		}
		reqJson.AddField("enemy",enemy);
		JSONObject missions = new JSONObject(JSONObject.Type.OBJECT);
		reqJson.AddField("challenge",missions);

		List<Param.MissionData> missionList = new List<Param.MissionData>();
		// NowQuest is one-based, so quest 12 reads questTabl[11] to get its mission_summary_id.
		int tempNowQuestIDX = Share.get().param.userData.NowQuest - 1;
		int l_summaryId = Share.get().dataTableManager.questTabl[tempNowQuestIDX].mission_summary_id;
		// Keeps every mission in this summary group; the loop below then reports only those with
		// missionType 1.
		missionList = Share.get().param.MissionList.FindAll((x) => {return x.summaryId == l_summaryId;});

		for(int mCount = 0; mCount < missionList.Count; mCount++){
			if(missionList[mCount].missionType == 1){
				// The key is the master mission id as text, looked up by position id - 1. The
				// value is 1 for any nonzero clear and 0 otherwise, so a clear of 1 or 2 both send
				// 1.
				missions.AddField(Share.get().dataTableManager.missionTabl[missionList[mCount].id-1].id.ToString(),
				                  (missionList[mCount].clear ==0) ? 0 : 1);
			}
		}
		
		arrJson.Add(reqJson);
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/quest/result/",cipherJson,true);
	}
	
	/// <summary>
	/// Builds the same body as SendQuestResult; only the endpoint differs. It is chosen by first:
	/// true posts to the tutorial quest_result path, false to the regular quest result path.
	/// </summary>
	public static void SendTutorialResult(GameObject delgateObj,string func, string error,int tutorial, bool first)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("quest_id",Share.get().param.userData.NowQuest);
		reqJson.AddField("tu",tutorial);
		reqJson.AddField("follow",Share.get().param.userDetailData.userId);
		
		JSONObject item = new JSONObject(JSONObject.Type.ARRAY);
		
		for(int i = 0; i<Share.get().param.questGameData.Count;i++){
			if(Share.get().param.questGameData[i].item.Count > 0){
				// ITEM
				for(int itemCount = 0; itemCount < Share.get().param.questGameData[i].item.Count; itemCount++){
					JSONObject itemList = new JSONObject(JSONObject.Type.OBJECT);
					itemList.AddField("category_id",Share.get().param.questGameData[i].item[itemCount].kind);
					itemList.AddField("item_id",Share.get().param.questGameData[i].item[itemCount].id);
					itemList.AddField("item_count",Share.get().param.questGameData[i].item[itemCount].count);
					item.Add(itemList);
				}
			}
		}
		reqJson.AddField("item",item);
		
		//enemy
		JSONObject enemy = new JSONObject(JSONObject.Type.ARRAY);
		for(int enemyD = 0; enemyD<Share.get().param.questGameData.Count;enemyD++){
			if(Share.get().param.questGameData[enemyD].enemy_id.Count > 0){
				for(int enemyCount = 0; enemyCount < Share.get().param.questGameData[enemyD].enemy_id.Count; enemyCount++){
					JSONObject enemyList = new JSONObject(JSONObject.Type.OBJECT);
					enemyList.AddField("id",Share.get().param.questGameData[enemyD].enemy_id[enemyCount]);
					enemyList.AddField("level",Share.get().param.questGameData[enemyD].enemy_level[enemyCount]);
					enemy.Add(enemyList);
				}
			}
		}
		reqJson.AddField("enemy",enemy);
		
		JSONObject missions = new JSONObject(JSONObject.Type.OBJECT);
		reqJson.AddField("challenge",missions);

		List<Param.MissionData> missionList = new List<Param.MissionData>();
		int tempNowQuestIDX = Share.get().param.userData.NowQuest - 1;
		int l_summaryId = Share.get().dataTableManager.questTabl[tempNowQuestIDX].mission_summary_id;
		missionList = Share.get().param.MissionList.FindAll((x) => {return x.summaryId == l_summaryId;});
		for(int mCount = 0; mCount < missionList.Count; mCount++){
			if(missionList[mCount].missionType == 1){
				missions.AddField(Share.get().dataTableManager.missionTabl[missionList[mCount].id-1].id.ToString(),
				                  (missionList[mCount].clear ==0) ? 0 : 1);
			}
		}
		
		arrJson.Add(reqJson);
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		if(first) {
			ConnectStart(delgateObj,func,error,"/tutorial/tutorial/quest_result/",cipherJson,true);
		} else {
			ConnectStart(delgateObj,func,error,"/quest/result/",cipherJson,true);
		}		
	}
	
	/// <summary>
	/// Fetches the raid information, sending identity fields only.
	/// </summary>
	public static void SendRaidInfo(GameObject delgateObj,string func, string error)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/raid/info/",cipherJson,true);
	}
	
	/// <summary>
	/// Rejoins a raid board, sending board_code, energy, follow and deck_id (useDeck + 1, as in
	/// SendQuestStart). The body matches SendRaidStart; only the comeback path differs.
	/// </summary>
	public static void SendRaidReStart(GameObject delgateObj,string func, string error, string raidCode, int useEnergy,int follow)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("board_code",raidCode);
		reqJson.AddField("energy",useEnergy);
		reqJson.AddField("follow",follow);
		reqJson.AddField("deck_id",Share.get().param.userData.useDeck + 1);
		arrJson.Add(reqJson);
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/raid/battle/comeback/",cipherJson,true);
	}
	
	/// <summary>
	/// Starts a raid on the given board, using the same four fields as SendRaidReStart.
	/// </summary>
	public static void SendRaidStart(GameObject delgateObj,string func, string error, string raidCode, int useEnergy,int follow)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("board_code",raidCode);
		reqJson.AddField("energy",useEnergy);
		reqJson.AddField("follow",follow);
		reqJson.AddField("deck_id",Share.get().param.userData.useDeck + 1);
		arrJson.Add(reqJson);
		
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/raid/battle/start/",cipherJson,true);
	}
	
	/// <summary>
	/// Sends the first attack on a raid boss. 'event' is 1 when userData.isEventRaid is set and 0
	/// otherwise.
	/// </summary>
	public static void SendRaidFirstAttack(GameObject delgateObj,string func, string error, int bossID)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("raid_boss_id",bossID);
		reqJson.AddField("event",(Share.get().param.userData.isEventRaid)? 1 : 0);
		arrJson.Add(reqJson);
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/raid/battle/first_attack/",cipherJson,true);
	}
	

	/// <summary>
	/// Reports progress on a raid board: the damage dealt and the boss's current hp, read from
	/// raidBossData.nowHp when the request is built.
	/// </summary>
	public static void SendRaidFighting(GameObject delgateObj,string func, string error, string raidCode, ulong damage)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("board_code",raidCode);
		// A float stores whole numbers exactly only up to 16,777,216. Larger damage is rounded, so
		// 16,777,217 is sent as 16,777,216, and values near the ulong limit keep about seven
		// significant digits.
		reqJson.AddField("damage",(float)damage);	// 64BITになっているのでfloatを挿入する
		reqJson.AddField("hp",Share.get().param.raidBossData.nowHp);
		arrJson.Add(reqJson);
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/raid/battle/fighting/",cipherJson,true);
	}

	/// <summary>
	/// Reports the raid outcome: clear is written as a JSON boolean, damage as an int and follow as
	/// the helper id.
	/// </summary>
	public static void SendRaidResult(GameObject delgateObj,string func, string error, string raidCode, bool clear, int damage,int helperId)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("board_code",raidCode);
		reqJson.AddField("clear",clear);
		reqJson.AddField("damage",damage);
		reqJson.AddField("follow",helperId);
		arrJson.Add(reqJson);
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/raid/battle/result/",cipherJson,true);
	}

	/// <summary>
	/// Uses the same body as SendRaidResult; only the first_result path differs.
	/// </summary>
	public static void SendRaidFirstResult(GameObject delgateObj,string func, string error, string raidCode, bool clear, int damage,int helperId)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("board_code",raidCode);
		reqJson.AddField("clear",clear);
		reqJson.AddField("damage",damage);
		reqJson.AddField("follow",helperId);
		arrJson.Add(reqJson);
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/raid/battle/first_result/",cipherJson,true);
	}
	
	/// <summary>
	/// Sets or clears the favorite mark. The bool is sent as 1 or 0 under 'favorite', and the
	/// userID argument goes under 'id'.
	/// </summary>
	public static void SendCardFavorite(GameObject delgateObj,string func, string error, int userID,bool favorite)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("id",userID);
		reqJson.AddField("favorite",(favorite) ? 1 : 0);
		arrJson.Add(reqJson);
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/card/card/favorite/",cipherJson,true);
	}

	/// <summary>
	/// Fetches another user's details, with the id sent as target_id.
	/// </summary>
	public static void SendGetUserDetail(GameObject delgateObj,string func, string error, int userID)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("target_id",userID);
		arrJson.Add(reqJson);
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/user/detail/",cipherJson,true);
	}
	
	/// <summary>
	/// Uses the same body as SendGetUserDetail, sent to the cool_detail path.
	/// </summary>
	public static void SendGetUserDetailQuest(GameObject delgateObj,string func, string error, int userID)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("target_id",userID);
		arrJson.Add(reqJson);
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/user/cool_detail/",cipherJson,true);
	}
	
	/// <summary>
	/// Sends the tutorial starting deck choice. select is turned into a string, so deck_info goes
	/// out as "2", not 2.
	/// </summary>
	public static void SendInitDeck(GameObject delgateObj,string func, string error, int select)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("deck_info",select.ToString());
		arrJson.Add(reqJson);
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/tutorial/tutorial/initial_deck/",cipherJson,true);
	}
	
	/// <summary>
	/// Fetches day-quest info for one event. The event id is appended to the path without a
	/// trailing slash, so event 5 ends in "/info/5".
	/// </summary>
	public static void SendWeekEventDetail(GameObject delgateObj,string func, string error, int eventId)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson= new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/event_quest/day_quest/info/" + eventId,cipherJson,true);
	}
	
	/// <summary>
	/// Starts a day quest with the same deck_id, mychar_id and follow fields as SendQuestStart.
	/// There is no dungeon_level, and the event id is appended to the path.
	/// </summary>
	public static void SendWeekEventQuestStart(GameObject delgateObj,string func, string error, int questID,int helperId,int eventId)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		
		reqJson.AddField("deck_id",Share.get().param.userData.useDeck + 1);
		reqJson.AddField("mychar_id",Share.get().param.userData.deckData[Share.get().param.userData.useDeck].mychar.id);
		reqJson.AddField("quest_id",questID);
		
		reqJson.AddField("follow",helperId);
		arrJson.Add(reqJson);
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/event_quest/day_quest/start/" + eventId,cipherJson,true);
	}
	
	/// <summary>
	/// Gives up a day quest. Unlike SendQuestGiveup, the quest id is passed in and no dungeon level
	/// is sent.
	/// </summary>
	public static void SendWeekGiveup(GameObject delgateObj,string func, string error, int questId,int eventId)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("quest_id",questId);
		arrJson.Add(reqJson);
		
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/event_quest/day_quest/give_up/" + eventId,cipherJson,true);
	}
	
	/// <summary>
	/// Reports a finished day quest. It uses the same item and enemy arrays as SendQuestResult but
	/// no tutorial flag, and its challenge object comes from mission master rows of mission_type 2.
	/// </summary>
	public static void SendWeekResult(GameObject delgateObj,string func, string error,int eventID)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("quest_id",Share.get().param.userData.NowQuest);
		// The helper is read from HelperList at index helperNum, so helperNum must point to a
		// valid entry when the result is sent.
		reqJson.AddField("follow",Share.get().param.HelperList[Share.get().param.helperNum].id);
		
		JSONObject item = new JSONObject(JSONObject.Type.ARRAY);
		for(int i = 0; i<Share.get().param.questGameData.Count;i++){
			if(Share.get().param.questGameData[i].item.Count > 0){
				// ITEM
				for(int itemCount = 0; itemCount < Share.get().param.questGameData[i].item.Count; itemCount++){
					JSONObject itemList = new JSONObject(JSONObject.Type.OBJECT);
					itemList.AddField("category_id",Share.get().param.questGameData[i].item[itemCount].kind);
					itemList.AddField("item_id",Share.get().param.questGameData[i].item[itemCount].id);
					itemList.AddField("item_count",Share.get().param.questGameData[i].item[itemCount].count);
					item.Add(itemList);
				}
			}
		}
		reqJson.AddField("item",item);
		
		//enemy
		JSONObject enemy = new JSONObject(JSONObject.Type.ARRAY);
		for(int enemyD = 0; enemyD<Share.get().param.questGameData.Count;enemyD++){
			if(Share.get().param.questGameData[enemyD].enemy_id.Count > 0){
				for(int enemyCount = 0; enemyCount < Share.get().param.questGameData[enemyD].enemy_id.Count; enemyCount++){
					JSONObject enemyList = new JSONObject(JSONObject.Type.OBJECT);
					enemyList.AddField("id",Share.get().param.questGameData[enemyD].enemy_id[enemyCount]);
					enemyList.AddField("level",Share.get().param.questGameData[enemyD].enemy_level[enemyCount]);
					enemy.Add(enemyList);
				}
			}
		}
		reqJson.AddField("enemy",enemy);
		JSONObject missions = new JSONObject(JSONObject.Type.OBJECT);
		reqJson.AddField("challenge",missions);
		
		// The event quest master for NowQuest supplies the summary id that decides which type-2
		// missions belong to this quest.
		int missionLineID = Share.get().dataTableManager.GetEventQuestMaster(Share.get().param.userData.NowQuest).mission_summary_id;
		for(int id= 0; id < Share.get().dataTableManager.missionTabl.Length; id++){
			if(Share.get().dataTableManager.missionTabl[id].mission_type == 2){
				MISSION mTable = Share.get().dataTableManager.missionTabl[id];
				if(mTable != null && mTable.summary_id == missionLineID){
					// The master row and the runtime mission are read at the same index id, so
					// MissionList must keep the same order as missionTabl. A nonzero clear is sent
					// as 1 and zero as 0.
					missions.AddField(Share.get().dataTableManager.missionTabl[id].id.ToString(),
					                  (Share.get().param.MissionList[id].clear ==0) ? 0 : 1);
				}
			}

		}
		arrJson.Add(reqJson);
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/event_quest/day_quest/result/"+eventID,cipherJson,true);
	}
	
	/// <summary>
	/// Continues a day quest. r_ball is written twice, once on the top-level object and once in the
	/// req element, and the event id is appended to the path.
	/// </summary>
	public static void SendWeekConeinue(GameObject delgateObj,string func, string error, int rboll,int eventId)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		json.AddField("r_ball",rboll);
		
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		
		
		reqJson.AddField("r_ball",rboll);
		
		arrJson.Add(reqJson);
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/event_quest/day_quest/game_continue/" + eventId,cipherJson,true);
	}
	
	/// <summary>
	/// Event-quest counterpart of SendWeekEventDetail: it appends the event id to the event_quest
	/// info path.
	/// </summary>
	public static void SendEventDetail(GameObject delgateObj,string func, string error, int eventId)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson= new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/event_quest/event_quest/info/" + eventId,cipherJson,true);
	}
	
	/// <summary>
	/// Event-quest counterpart of SendWeekEventQuestStart, with the same body; only the path prefix
	/// differs.
	/// </summary>
	public static void SendEventQuestStart(GameObject delgateObj,string func, string error, int questID,int helperId,int eventId)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		
		reqJson.AddField("deck_id",Share.get().param.userData.useDeck + 1);
		reqJson.AddField("mychar_id",Share.get().param.userData.deckData[Share.get().param.userData.useDeck].mychar.id);
		reqJson.AddField("quest_id",questID);
		
		reqJson.AddField("follow",helperId);
		arrJson.Add(reqJson);
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/event_quest/event_quest/start/" + eventId,cipherJson,true);
	}
	
	/// <summary>
	/// Event-quest counterpart of SendWeekGiveup: the quest id travels in req and the event id in
	/// the path.
	/// </summary>
	public static void SendEventGiveup(GameObject delgateObj,string func, string error, int questId,int eventId)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("quest_id",questId);
		arrJson.Add(reqJson);
		
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/event_quest/event_quest/give_up/" + eventId,cipherJson,true);
	}
	
	/// <summary>
	/// Builds the same body as SendWeekResult, including the helper from HelperList[helperNum] and
	/// the type-2 challenge missions. It posts to the event_quest result path with the event id
	/// appended.
	/// </summary>
	public static void SendEventResult(GameObject delgateObj,string func, string error,int eventID)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("quest_id",Share.get().param.userData.NowQuest);
		reqJson.AddField("follow",Share.get().param.HelperList[Share.get().param.helperNum].id);
		
		JSONObject item = new JSONObject(JSONObject.Type.ARRAY);
		for(int i = 0; i<Share.get().param.questGameData.Count;i++){
			if(Share.get().param.questGameData[i].item.Count > 0){
				// ITEM
				for(int itemCount = 0; itemCount < Share.get().param.questGameData[i].item.Count; itemCount++){
					JSONObject itemList = new JSONObject(JSONObject.Type.OBJECT);
					itemList.AddField("category_id",Share.get().param.questGameData[i].item[itemCount].kind);
					itemList.AddField("item_id",Share.get().param.questGameData[i].item[itemCount].id);
					itemList.AddField("item_count",Share.get().param.questGameData[i].item[itemCount].count);
					item.Add(itemList);
				}
			}
		}
		reqJson.AddField("item",item);
		
		//enemy
		JSONObject enemy = new JSONObject(JSONObject.Type.ARRAY);
		for(int enemyD = 0; enemyD<Share.get().param.questGameData.Count;enemyD++){
			if(Share.get().param.questGameData[enemyD].enemy_id.Count > 0){
				for(int enemyCount = 0; enemyCount < Share.get().param.questGameData[enemyD].enemy_id.Count; enemyCount++){
					JSONObject enemyList = new JSONObject(JSONObject.Type.OBJECT);
					enemyList.AddField("id",Share.get().param.questGameData[enemyD].enemy_id[enemyCount]);
					enemyList.AddField("level",Share.get().param.questGameData[enemyD].enemy_level[enemyCount]);
					enemy.Add(enemyList);
				}
			}
		}
		reqJson.AddField("enemy",enemy);
		JSONObject missions = new JSONObject(JSONObject.Type.OBJECT);
		reqJson.AddField("challenge",missions);
		
		int missionLineID = Share.get().dataTableManager.GetEventQuestMaster(Share.get().param.userData.NowQuest).mission_summary_id;
		// The same index rule applies as in SendWeekResult: missionTabl[id] and MissionList[id]
		// must describe the same mission.
		for(int id = 0; id < Share.get().dataTableManager.missionTabl.Length; id++){
			if(Share.get().dataTableManager.missionTabl[id].mission_type == 2){
				MISSION mTable = Share.get().dataTableManager.missionTabl[id];
				if(mTable != null && mTable.summary_id == missionLineID){
					missions.AddField(Share.get().dataTableManager.missionTabl[id].id.ToString(),
					                  (Share.get().param.MissionList[id].clear ==0) ? 0 : 1);
				}
			}
			
		}
		arrJson.Add(reqJson);
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/event_quest/event_quest/result/"+eventID,cipherJson,true);
	}
	
	/// <summary>
	/// Like SendWeekConeinue, this sends r_ball both at the top level and inside req, posted to the
	/// event_quest continue path.
	/// </summary>
	public static void SendEventConeinue(GameObject delgateObj,string func, string error, int rboll,int eventId)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		json.AddField("r_ball",rboll);
		
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		
		
		reqJson.AddField("r_ball",rboll);
		
		arrJson.Add(reqJson);
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/event_quest/event_quest/game_continue/" + eventId,cipherJson,true);
	}
	
	/// <summary>
	/// Fetches the top ranking for an event; the body holds the identity fields and the event id is
	/// appended to the path.
	/// </summary>
	public static void SendEventRankingTop(GameObject delgateObj,string func, string error, int eventId)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson= new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"event_quest/event_quest/ranking_top/" + eventId,cipherJson,true);
	}
	
	/// <summary>
	/// Fetches the ranking entries at the ranking_near path for an event, with the event id
	/// appended to the path.
	/// </summary>
	public static void SendEventRankingNear(GameObject delgateObj,string func, string error, int eventId)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson= new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"event_quest/event_quest/ranking_near/" + eventId,cipherJson,true);
	}
	
	/// <summary>
	/// Posts to the rank_reward_get path for an event, with identity fields and the event id in the
	/// path.
	/// </summary>
	public static void SendEventRankingItem(GameObject delgateObj,string func, string error, int eventId)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson= new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"event_quest/event_quest/rank_reward_get/" + eventId,cipherJson,true);
	}
	
	/// <summary>
	/// Sends tutorial progress. The step number goes out as a string, so 3 is sent as "3".
	/// </summary>
	public static void SendTutorialProgress(GameObject delgateObj,string func, string error, int progress)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("tutorial_progress",progress.ToString());
		arrJson.Add(reqJson);
		
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/tutorial/tutorial/",cipherJson,true);
	}
	
	/// <summary>
	/// Queries the download resource path with identity fields only.
	/// </summary>
	public static void SendResourceCheck(GameObject delgateObj,string func, string error)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/system/download/resource/",cipherJson,true);
	}
	
	/// <summary>
	/// Sends the saved resource file version as 'rv' to the parts_check path.
	/// </summary>
	public static void SendResourceList(GameObject delgateObj,string func, string error)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("rv",Share.get().save.GetFileVersion());
		arrJson.Add(reqJson);
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/system/download/parts_check/",cipherJson,true);
	}
	
	/// <summary>
	/// Sends the deck in use. num is sent unchanged as use_deck; this method adds no +1 as
	/// SendQuestStart does for deck_id.
	/// </summary>
	public static void SendDeckIdUpdate(GameObject delgateObj,string func, string error, int num)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject cipherJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("user_id",Share.get().save.uId);
		json.AddField("device_id",Share.get().save.GetDeviceVersion());
		
		JSONObject arrJson = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("req",arrJson);
		reqJson.AddField("use_deck",num);
		arrJson.Add(reqJson);
		if(Common.CIPHER){
			cipherJson.AddField("data",_AES.Encrypt(json.ToString()));
		}else{
			cipherJson.AddField("data",json);
		}
		ConnectStart(delgateObj,func,error,"/card/card/deck_change/",cipherJson,true);
	}

	/// <summary>
	/// The single exit for every Send method. It passes the request to NetUtility.ConnectStart,
	/// then records the delegate object, the callback names, the path and the wrapped body for
	/// Reconnect. Each call overwrites the record, so after two sends only the second can be
	/// replayed.
	/// </summary>
	private static void ConnectStart(GameObject delgateObj,string func, string error,string url,JSONObject json, bool flg){
		NetUtility.ConnectStart(delgateObj,func,error,url,json,flg);
		// The stored body is the same object that was just sent, not a rebuilt one. A replay
		// therefore repeats the values, and any encryption, from the original call, even if the
		// Share state has changed since.
		retryDelegate = delgateObj;
		retryFunc = func;
		retryError = error;
		retryUrl = url;
		retryJson = json;
	}
	
	/// <summary>
	/// Sends the request recorded by ConnectStart again, with the flag set to true. Before the
	/// first send, retryDelegate is null and the method only logs and returns. Empty callback names
	/// also stop it. A destroyed GameObject compares equal to null under Unity's overloaded ==, so
	/// a replay aimed at a destroyed receiver is skipped as well.
	/// </summary>
	public static void Reconnect ()
	{
		if (
			retryDelegate == null ||
			retryFunc == string.Empty ||
			retryError == string.Empty
		) {
			Debug.Log("<color=red>Reconnect param error</color>");
			return;
		}
		NetUtility.ConnectStart(retryDelegate,retryFunc,retryError,retryUrl,retryJson,true);
	}

	/// <summary>
	/// Gets the card texture large...384
	/// </summary>
	/// <returns>The card texture large.</returns>
	/// <param name="tag">Tag.0:other 1:MYSELF</param>
	/// <param name="iCardID">I card ID.</param>
	/// <param name="type">Type.0:params 1:DeckData 2:playerData</param>
	/// <param name="limit">Limit.0</param>
	public static Texture GetCardTextureL(int tag, int iCardID, int type, int limit)
	{
		tag = 0;
		type = 0;
		limit = 0;
		// The file name is "card", then the id padded to five digits, then "_384", so id 42 gives
		// "card00042_384".
		string FileName = string.Format("card{0:D5}", iCardID) + "_384";
		// Returns null when the bundle is not loaded. When the bundle lacks the file, Load yields
		// null and the as-cast passes that null through.
		if(Share.get().resource.GetAssetBundle("384") == null)
		{
			return null;
		}
		return Share.get().resource.GetAssetBundle("384").Load(FileName) as Texture;
	}

	/// <summary>
	/// Gets the card texture mid...190
	/// </summary>
	/// <returns>The card texture mid.</returns>
	/// <param name="tag">Tag.0:other 1:MYSELF</param>
	/// <param name="iCardID">I card ID.</param>
	/// <param name="type">Type.0:params 1:DeckData 2:playerData</param>
	/// <param name="limit">Limit.0</param>
	public static Texture GetCardTextureM(int tag, int iCardID, int type, int limit)
	{
		tag = 0;
		type = 0;
		limit = 1;
		// Builds a name such as "card00042_190" and loads it from the bundle keyed "160"; the
		// result is null when that bundle is not available.
		string FileName = string.Format("card{0:D5}", iCardID) + "_190";
		if(Share.get().resource.GetAssetBundle("160") == null)
		{
			return null;
		}
		return Share.get().resource.GetAssetBundle("160").Load(FileName) as Texture;
	}

	/// <summary>
	/// Gets the card icon texture. ... 106
	/// </summary>
	/// <returns>The card icon texture.</returns>
	/// <param name="iCardID">I card ID.</param>
	public static Texture GetCardIconTexture(int iCardID)
	{
		// Icon names use the "cardicon" prefix and the "_104" suffix, so id 7 gives
		// "cardicon00007_104". The file is looked up in the bundle keyed "106".
		string FileName = string.Format("cardicon{0:D5}", iCardID) + "_104";
		if(Share.get().resource.GetAssetBundle("106") == null)
		{
			return null;
		}
		return Share.get().resource.GetAssetBundle("106").Load(FileName) as Texture;
	}

	/// <summary>
	/// Sets the card texture icon... 106 
	/// </summary>
	/// <param name="iCardID">I card ID.</param>
	/// <param name="tex">Tex.</param>
	public static void SetCardTextureIcon(int iCardID, UITexture tex)
	{
		// The suffix is joined to the format string before formatting, which gives the same form:
		// "cardicon00007_104" for id 7.
		string sFileName = string.Format("cardicon{0:D5}" + "_104", iCardID); 
		// When the UITexture's name already equals this file name, nothing happens. Otherwise the
		// empty placeholder from Resources is shown at once, and GetAssetBundleCardTexture
		// receives the card id with code 0.
		if (sFileName != tex.name)
		{
			tex.mainTexture = Resources.Load("Images/CardIcon/empty_null") as Texture;
			Share.get().resource.GetAssetBundleCardTexture(iCardID, tex, 0);
		}
	}
	
	/// <summary>
	/// Sets the card texture large.. 384
	/// </summary>
	/// <param name="iCardID">I card ID.</param>
	/// <param name="tex">Tex.</param>
	public static void SetCardTextureL(int iCardID, UITexture tex)
	{
		string sFileName = string.Format("card{0:D5}", iCardID) + "_384";
		// Same name check and placeholder step as the icon setter, using the "_384" name and
		// passing code 2 to the loader.
		if (sFileName != tex.name)
		{
			tex.mainTexture = Resources.Load("Images/CardIcon/empty_null") as Texture;
			Share.get().resource.GetAssetBundleCardTexture(iCardID, tex, 2);
		}
	}

	/// <summary>
	/// This material overload has no name check. Every call resets mainTexture to the placeholder
	/// and then hands the material to the loader with code 2 and a null UITexture.
	/// </summary>
	public static void SetCardTextureL(int iCardID, Material mat) {
		string sFileName = string.Format("card{0:D5}", iCardID) + "_384";
		
		mat.mainTexture = Resources.Load("Images/CardIcon/empty_null") as Texture;
		Share.get().resource.GetAssetBundleCardTexture(iCardID, null, 2, mat);
	}
	
	/// <summary>
	/// Sets the card texture mid.. 190
	/// </summary>
	/// <param name="iCardID">I card ID.</param>
	/// <param name="tex">Tex.</param>
	public static void SetCardTextureM(int iCardID, UITexture tex)
	{
		string sFileName = string.Format("card{0:D5}", iCardID) + "_384"; 
		// Same name check and placeholder step as the other UITexture setters, passing code 1 to
		// the loader.
		if (sFileName != tex.name)
		{
			tex.mainTexture = Resources.Load("Images/CardIcon/empty_null") as Texture;
			Share.get().resource.GetAssetBundleCardTexture(iCardID, tex, 1);
		}
	}
	
	/// <summary>
	/// Loads directly from Resources with no bundle fallback: raid 3 reads
	/// "Images/RaidIcon/raidbossicon00003". The direct cast gives null when the asset is missing
	/// and throws if the asset is not a Texture.
	/// </summary>
	public static Texture GetRaidIconTexture(int raidID)
	{
		string filePath = string.Format("Images/RaidIcon/raidbossicon{0:D5}",raidID);
		Texture tex = (Texture)Resources.Load(filePath);
		return tex;
	}
	/// <summary>
	/// The same direct Resources load for mycharacter icons: id 4 reads
	/// "Images/MycharaIcon/mycharaicon00004_104".
	/// </summary>
	public static Texture GetMyCharIconTexture(int id)
	{
		string filePath = string.Format("Images/MycharaIcon/mycharaicon{0:D5}_104",id);
		Texture tex = (Texture)Resources.Load(filePath);
		return tex;
	}

	/// <summary>
	/// Gets the quest bg.
	/// </summary>
	public static void GetQuestBg(int bgNumber, Transform parent) {
		// Number 7 becomes "Bg/0007bg". The name, the raw number and the parent transform are all
		// passed on to GetAssetBundleQuestBg.
		string FileName = "Bg/" + string.Format ("{0:D4}", bgNumber) + "bg";
		Share.get ().resource.GetAssetBundleQuestBg (FileName, bgNumber, parent);
	}

	/// <summary>
	/// Replaces all click handlers of the button with one EventDelegate that calls the named method
	/// on target. The list is cleared first, so the new delegate sits at index 0.
	/// </summary>
	private void SetButtonEvent(UIButton btn, MonoBehaviour target, string func) {
		btn.onClick.Clear();
		btn.onClick.Add(new EventDelegate());
		btn.onClick[0].target = target;
		btn.onClick[0].methodName = func;
	}

	public static void SetRaidTexture(int raidID,UITexture uiTex)
	{
		// Formats the id, so 3 becomes "raidbossicon00003", and hands the name to the string
		// overload.
		string sFileName = string.Format("raidbossicon{0:D5}",raidID);
		SetRaidTexture(sFileName,uiTex);
	}

	public static void SetRaidTexture(string fileNmae,UITexture uiTex)
	{
		// Tries the copy in Resources first, and calls the resource manager's SetRaidIcon only
		// when that load gives null. The item, dungeon, map, mycharacter, CM and ougi setters
		// below use the same two-step lookup.
		string rPath = "Images/RaidIcon/" + fileNmae;
		Texture temp = Resources.Load(rPath) as Texture;
		if(temp != null)
		{
			uiTex.mainTexture = temp;
		}
		else
		{
			Share.get().resource.SetRaidIcon(fileNmae,uiTex);
		}
	}

	public static void SetItemTexture(string itemName, UITexture uiTex) {
		// Looks under Images/Item in Resources, then falls back to SetItemIcon with the same bare
		// name.
		Texture temp = Resources.Load("Images/Item/" + itemName) as Texture;
		if(temp != null) {
			uiTex.mainTexture = temp;
		} else {
			Share.get().resource.SetItemIcon (itemName, uiTex);
		}
	}
	
	public static void SetItemTexture(int id, UITexture uiTex) {
		// Item id 12 becomes "item00012" before the string overload runs.
		string sFileName = string.Format ("item{0:D5}", id);
		SetItemTexture (sFileName, uiTex);
	}
	
	public static void SetDungeonIconTexture(string fileNmae,UITexture uiTex)
	{
		// Dungeon icons and maps share the Images/Map folder in Resources, but each falls back to
		// a different loader on the resource manager.
		string rPath = "Images/Map/" + fileNmae;
		Texture temp = Resources.Load(rPath) as Texture;
		if(temp != null)
		{
			uiTex.mainTexture = temp;
		}
		else
		{
			Share.get().resource.SetDungeoniconTexture(fileNmae,uiTex);
		}
	}
	
	public static void SetMapTexture(string fileNmae,UITexture uiTex)
	{
		// Same Resources folder as dungeon icons; only the fallback, SetMapTexture, differs.
		string rPath = "Images/Map/" + fileNmae;
		Texture temp = Resources.Load(rPath) as Texture;
		if(temp != null)
		{
			uiTex.mainTexture = temp;
		}
		else
		{
			Share.get().resource.SetMapTexture(fileNmae,uiTex);
		}
	}
	
	public static void SetMycharIconTexture(int charId,UITexture uiTex)
	{
		// The Resources load happens before uiTex is checked. A null uiTex produces the warnings
		// and an early return, so nothing is assigned and no fallback runs.
		string rPath = "Images/MycharaIcon/" + string.Format("mycharaicon{0:D5}_104",charId);
		Texture temp = Resources.Load(rPath) as Texture;
		if(uiTex==null)
		{
			Debug.LogWarning("<color=green>uiTex is null!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!</color>");
			Debug.LogWarning("<color=green>uiTex is null!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!</color>");
			Debug.LogWarning("<color=green>uiTex is null!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!</color>");
			Debug.LogWarning("<color=green>uiTex is null!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!</color>");
			Debug.LogWarning("<color=green>uiTex is null!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!</color>");
			return;
		}
		if(temp != null)
		{
			uiTex.mainTexture = temp;
		}
		else
		{
			// The fallback gets only the file name, such as "mycharaicon00004_104", not the
			// Resources folder path.
			Share.get().resource.SetMycharaIconTexture(string.Format("mycharaicon{0:D5}_104",charId),uiTex);
		}
	}
	
	public static void SetMycharDetailTexture(int charId,UITexture uiTex)
	{
		// Detail art uses the "mychara" prefix and the "_384" suffix, so id 4 gives
		// "mychara00004_384".
		string rPath = "Images/Mychara/" + string.Format("mychara{0:D5}_384",charId);
		Texture temp = Resources.Load(rPath) as Texture;
		if(temp != null)
		{
			uiTex.mainTexture = temp;
		}
		else
		{
			Share.get().resource.SetMycharaTexture(string.Format("mychara{0:D5}_384",charId),uiTex);
		}
	}
	
	public static void SetCMTexture(string fileName,UITexture uiTex)
	{
		// Looks in Images/CM first, then falls back to the resource manager's SetCMTexture with
		// the bare file name.
		string rPath = "Images/CM/" + fileName;
		Texture temp = Resources.Load(rPath) as Texture;
		if(temp != null)
		{
			uiTex.mainTexture = temp;
		}
		else
		{
			Share.get().resource.SetCMTexture(fileName,uiTex);
		}	
	}
	
	public static void SetOugiTexture(string fileName,UITexture uiTex)
	{
		// This one's Resources path is under Quest/mychara, not Images; the fallback is
		// SetOugiTexture.
		string rPath = "Quest/mychara/" + fileName;
		Texture temp = Resources.Load(rPath) as Texture;
		if(temp != null)
		{
			uiTex.mainTexture = temp;
		}
		else
		{
			Share.get().resource.SetOugiTexture(fileName,uiTex);
		}	
	}

	public static void GetItemImage(int itemId, int itemCategory, UITexture uitex){
		// The image source depends on the table_name of the item category master. Charge items
		// always show item image 1, whatever itemId is. item_master rows use their image field,
		// and cards and mycharacters use their icons. Any other table name leaves uitex unchanged.
		ITEM_CATEGORY table = Share.get().dataTableManager.GetItemCategoryMaster(itemCategory);
		switch (table.table_name) {
		case "item_charge_master":
			SetItemTexture(1,uitex);
			break;
		case "item_master":
			SetItemTexture(Share.get().dataTableManager.GetItemMaster(itemId).image,uitex);
			break;
		case "card_master":
			SetCardTextureIcon(Share.get().dataTableManager.GetCardData(itemId).id,uitex);
			break;
		case "mycharacter_master":
			SetMycharIconTexture(Share.get().dataTableManager.GetMychar(itemId).id,uitex);
			break;
		}
	}

	/// <summary>
	/// Progress within the current level: nowExp is the experience gained since the level's
	/// threshold, and nextExp is the size of the step to the next threshold.
	/// </summary>
	public struct NowNextExp{
		public int nowExp;
		public int nextExp;
	}
	
	/// <summary>
	/// 一意なIDからカードデータを取得する
	/// </summary>
	/// <returns>
	/// The card data from user passage.
	/// </returns>
	/// <param name='uniqueID'>
	/// Unique I.
	/// </param>
	public static Param.CardData GetCardData(int uniqueID) {
		// カード一覧にあるユーザーが持つカードをチェック
		for(int hitCount = 0; hitCount < Share.get().param.CardList.Count; hitCount++) {
			// Linear search of the owned card list. The first card whose UniqueID matches is
			// returned; null means no owned card has that id.
			if(Share.get().param.CardList[hitCount].UniqueID == uniqueID) {
				return Share.get().param.CardList[hitCount];
			}
		}
		
		return null;
	}

	/// <summary>
	/// 経験値からLVを出す
	/// </summary>
	/// <returns>
	/// LV
	/// </returns>
	/// <param name='type'>
	public static int GetLv(int type, int exp)
	{
		// Walks cardExpTable looking one row ahead. Rows of the requested level_type update lv,
		// and the first such row whose total_exp exceeds exp returns the level of the row before
		// it. With type-1 rows level 1 at 0, level 2 at 100 and level 3 at 250, exp 120 first
		// finds level 3 above it, so level 2 is returned. Exp past every threshold falls through
		// to the last level seen, 3. A null row ends the walk and returns the row before it.
		int lv = 0;
		for (int i = 0; i < Share.get().dataTableManager.cardExpTable.Length - 1; i++)
		{
			if(Share.get().dataTableManager.cardExpTable[i+1] != null)
			{
				if (Share.get().dataTableManager.cardExpTable[i+1].level_type == type)
				{
					lv = Share.get().dataTableManager.cardExpTable[i+1].level;
					if (Share.get().dataTableManager.cardExpTable[i+1].total_exp > exp)
					{
						// The row before the match is taken as the current level, so the table
						// must list each type's rows together and in ascending order.
						return Share.get().dataTableManager.cardExpTable[i].level;
					}
				}
			}
			else
			{
				return Share.get().dataTableManager.cardExpTable[i].level;
			}
		}

		return lv;
	}
	
	public static NowNextExp GetNowNextExp(int type, int exp){
		NowNextExp nne;
		nne = new NowNextExp();
		// Finds the first row of the given type whose total_exp exceeds exp and measures from the
		// row before it. With thresholds 0, 100 and 250, exp 120 gives nowExp 20 and nextExp 150.
		// Exp at or past the last threshold returns 0 and 0.
		for(int i = 0;i < Share.get().dataTableManager.cardExpTable.Length; i++){
			if(Share.get().dataTableManager.cardExpTable[i].level_type == type){
				if(exp < Share.get().dataTableManager.cardExpTable[i].total_exp){
					// Row i - 1 is read unchecked, so rows must be grouped by type in ascending
					// order. The first row of each type also needs a threshold, such as 0, at or
					// below any exp passed in.
					nne.nowExp = exp - Share.get().dataTableManager.cardExpTable[i-1].total_exp;
					nne.nextExp = Share.get().dataTableManager.cardExpTable[i].total_exp - Share.get().dataTableManager.cardExpTable[i-1].total_exp;
					return nne;
				}
			}

		}
		nne.nowExp = 0;
		nne.nextExp = 0;
		return nne;
	}
	
	/// <summary>
	/// Returns the total_exp threshold for the exact type and level pair, or -1 when no row
	/// matches. Callers must treat -1 as "not found", not as an amount of experience.
	/// </summary>
	public static int GetExpFromLv(int type, int lv)
	{
		for (int i = 0; i < Share.get().dataTableManager.cardExpTable.Length; i++)
		{
			if (type == Share.get().dataTableManager.cardExpTable[i].level_type && lv == Share.get().dataTableManager.cardExpTable[i].level)
			{
				return Share.get().dataTableManager.cardExpTable[i].total_exp;
			}
		}
		return -1;
	}
	
	public static int GetMaterialExp(Param.CardData cd, float bonus = 1.0f) {
		// baseExp is the card's own exp plus the threshold of its current level, skipped at level
		// 1. It is halved per level and added to the master base_exp before the bonus. For exp 20,
		// level 2, threshold 100 and base_exp 50: (120 / 2 / 2 + 50) * 1.0 = 80.
		float baseExp = (float)cd.exp;
		if (cd.lv > 1) {
			baseExp += Share.get().dataTableManager.GetCardExp(cd.GrowType, cd.lv).total_exp;
		}

		float calcExp = ((baseExp / cd.lv / 2) + Share.get().dataTableManager.GetCardData(cd.No).base_exp) * bonus;
		// Truncation drops the fraction toward zero, so 80.9 becomes 80.
		return (int)System.Math.Truncate(calcExp);
	}

	public static int GetSalePrice(Param.CardData cd) {
		// The price is base_coin plus a level bonus of base_coin * lv * limitPer / 100, truncated.
		// limitPer grows by 0.1 per overLimit step, and overLimit 0 gives 1.0 through either
		// branch. For base_coin 300, lv 10 and overLimit 2: limitPer is 1.2, the bonus is 3600 /
		// 100 = 36, and the result is 336.
		float price = Share.get ().dataTableManager.GetCardData (cd.No).base_coin;
		float limitPer = (cd.overLimit == 0) ? 1.0f : (cd.overLimit / 10f) + 1.0f;
		int result = (int)(System.Math.Truncate((price * cd.lv * limitPer) / 100f) + price);
		return result;
	}
	
	public static int GetGroeCoin(Param.CardData cd) {
		// Half the base_coin times the level, truncated: base_coin 300 at level 10 gives 1500, and
		// base_coin 45 at level 3 gives 67.5, which truncates to 67.
		float price = Share.get ().dataTableManager.GetCardData (cd.No).base_coin; 
		int result = (int)System.Math.Truncate((price / 2 * cd.lv));
		return result;
	}
	/// <summary>
	/// 経験値から自分のレベルを算出する
	/// </summary>
	/// <returns>
	/// LV
	/// </returns>
	/// <param name='exp'>
	public static int GetPlayerLv(int exp)
	{
		// Finds the first rank row whose total_exp exceeds exp and returns the id of the row
		// before it, or that row's own id when it is the first. With thresholds 0, 50 and 120 for
		// ids 1, 2 and 3, exp 60 gives 2. When no threshold exceeds exp, returnLv stays 0 and the
		// last row's id is used, so exp 500 gives 3.
		int returnLv = 0;
		for (int i = 0; i < Share.get().dataTableManager.userRankTable.Length; i++) {
			if(Share.get().dataTableManager.userRankTable[i].total_exp > exp){
				if(i > 0){
					returnLv= Share.get().dataTableManager.userRankTable[i-1].id;
				}else{
					returnLv= Share.get().dataTableManager.userRankTable[i].id;
				}
				break;
			}
		}

		if(returnLv == 0){
			returnLv = Share.get().dataTableManager.userRankTable[Share.get().dataTableManager.userRankTable.Length-1].id;
		}
		return returnLv;
	}
	
	/// <summary>
	/// ページ移動、フェードの有無、スライドの方向
	/// </summary>
	public static void PageMove(GameObject tweenObj,bool fade=false,bool vector=false,MonoBehaviour delegateObj=null,string method="")
	{
		// Slides tweenObj horizontally by 1000 units over 0.2 seconds, keeping its y. With fade
		// true it moves to x 0, starting from -1000 when vector is true and from 1000 otherwise.
		// With fade false it moves from x 0 to 1000 when vector is true and to -1000 otherwise.
		// When a callback is requested, the object must already have a TweenPosition, because it
		// is fetched with GetComponent before the tween starts.
		if(delegateObj!=null&&method!=string.Empty)
		{
			EventDelegate del = new EventDelegate();
			del.target = delegateObj;
			del.methodName = method;
			tweenObj.GetComponent<TweenPosition>().AddOnFinished(del);
		}

		float start,end;
		if(fade)
		{	// フェードあり
			end = 0f;
			if(vector)
			{	// 左スライド
				start = -1000f;
			}
			else
			{	// 右スライド
				start = 1000f;
			}
		}
		else
		{	// フェードなし
			start = 0f;
			if(vector)
			{	// 左スライド
				end = 1000f;
			}
			else
			{	// 右スライド
				end = -1000f;
			}
		}
		
		float posY = tweenObj.transform.localPosition.y;
		// The zero-length tween first puts the object at the start x; the 0.2-second tween then
		// moves it to the end x.
		TweenPosition.Begin(tweenObj,0f,new Vector2(start,posY));
		TweenPosition.Begin(tweenObj,0.2f,new Vector2(end,posY));
	}

	/// <summary>
	/// 敵パラメータからdefense,hp,expを計算する
	/// </summary>
	/// <param name="enemyID"></param>
	public static Param.EnemyData GetEnemyParamData(int enemyID,int level)
	{
		// Works out an enemy's hp, defence, exp and coin at a given level from its base and max
		// values and the growth rows for its enemy_grow_type. Level 1 returns the base values and
		// the growth max_level returns the max values. Every other level starts from the base
		// values and adds, per level step, each stat's base-to-max gap divided by the total growth
		// scale and multiplied by a row coefficient, floored.
		Param.EnemyData ed = new Param.EnemyData();
		ENEMY enemyTable = Share.get().dataTableManager.GetEnemyMaster(enemyID);
		double a_totalScale = 0.0;	//成長倍率
		int maxLevel = 0;
		
		double deffenceDelta = enemyTable.max_defense_power - enemyTable.base_defense_power;
		double hpDelta = enemyTable.max_hp - enemyTable.base_hp;
		double coinDelta = enemyTable.max_drop_coin - enemyTable.base_drop_coin;
		double expDelta = enemyTable.max_exp - enemyTable.base_exp;

		double calcDeffence = 0.0;
		double calcHp = 0.0;
		double calcCoin = 0.0;
		double calcExp = 0.0;
		
		// maxLevel ends up as the max_level of the last matching row in table order.
		List<ENEMY_GROW> enemyGrow = new List<ENEMY_GROW>();
		for(int i = 0;i<Share.get().dataTableManager.enemyGrowTabl.Length; i++){
			ENEMY_GROW table = Share.get().dataTableManager.enemyGrowTabl[i];
			if(enemyTable.enemy_grow_type == table.grow_type){
				maxLevel = table.max_level;
				enemyGrow.Add(table);
			}
		}
		

		
		// The first matching row adds (stage - 1) * coefficient; each later row at position g adds
		// stage / (g + 1) * coefficient. A single row with stage 10 and coefficient 1 gives a
		// total scale of 9.
		for(int gCount = 0; gCount < enemyGrow.Count; gCount++){
			ENEMY_GROW table = enemyGrow[gCount];
			if(gCount == 0){
				//初期は別計算
				a_totalScale = (a_totalScale + (table.stage -1))*table.coefficient;
			}else{
				a_totalScale = a_totalScale + (table.stage/(gCount+1f)) * table.coefficient;
			}
		}
		
		
		// Adds one increment per level step from 1 to level - 1, using the first matching row
		// whose stage reaches i + 1. With the single row above, base hp 100 and max hp 1000, each
		// step adds floor(900 / 9 * 1) = 100, so level 5 gets hp 500. A total scale of 0 skips
		// this loop, leaving the base values.
		for (int i = 1; (a_totalScale != 0 && i < level); i++)
		{
			foreach (var table in Share.get().dataTableManager.enemyGrowTabl)
			{
				if (enemyTable.enemy_grow_type == table.grow_type && table.stage >= i + 1)
				{
					calcDeffence += System.Math.Floor((deffenceDelta / a_totalScale) * table.coefficient);
					calcHp += System.Math.Floor((hpDelta / a_totalScale) * table.coefficient);
					calcCoin += System.Math.Floor((coinDelta / a_totalScale) * table.coefficient);
					calcExp += System.Math.Floor((expDelta / a_totalScale) * table.coefficient);
					break;
				}
			}
		}
		// The end points skip the sum, so level 1 and maxLevel match the table exactly even when
		// flooring leaves the sum short.
		if(level == 1){
			ed.hp = enemyTable.base_hp;
			ed.deffence = enemyTable.base_defense_power;
			ed.exp = enemyTable.base_exp;
			ed.coin = enemyTable.base_drop_coin;
		}else if(level == maxLevel){
			ed.hp = enemyTable.max_hp;
			ed.deffence = enemyTable.max_defense_power;
			ed.exp = enemyTable.max_exp;
			ed.coin = enemyTable.max_drop_coin;
		}else{
			ed.hp = (int)(calcHp + enemyTable.base_hp);
			ed.deffence = (int)(calcDeffence + enemyTable.base_defense_power);
			ed.exp = (int)(calcExp + enemyTable.base_exp);
			ed.coin = (int)(calcCoin + enemyTable.base_drop_coin);
		}
		
		return ed;
	}
	
	/// <summary>
	/// Instance method, so calling it needs a GameUtility object. For each quest in
	/// userData.NowDungeon, it looks up that quest's raid boss row. It then returns the enemy
	/// master of enemy_id_1 from the first enemy group whose group id equals that row's
	/// raid_boss_id. Returns null when nothing matches.
	/// </summary>
	public ENEMY GetRaidEnemyData(int raid_boss_id)
	{

		for(int ii=0;ii<Share.get().dataTableManager.questTabl.Length;ii++)	//クエスト一覧を走査
		{
			if(Share.get().dataTableManager.questTabl[ii].dungeon_id == Share.get().param.userData.NowDungeon)	//該当するダンジョンとクエスト
			{
				for(int jj = 0;jj<Share.get().dataTableManager.enemyGroupTable.Length;jj++)	//エネミーグループ一覧を走査
				{
					ENEMY_GROUP eg = Share.get().dataTableManager.enemyGroupTable[jj];
					if(eg.enemy_group_id == Share.get().dataTableManager.GetRaidBossTable((int)Share.get().dataTableManager.questTabl[ii].raid_boss_id).raid_boss_id)	//該当
					{
						return Share.get().dataTableManager.GetEnemyMaster((int)eg.enemy_id_1);
					}
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// ミッションカウントの更新を行う
	/// </summary>
	public static void clearMission(int mId, int addCount) {
		// Adds addCount to mission mId, which is one-based: mId 5 is MissionList[4]. For types 0
		// and 3, reaching max_count on a mission not yet cleared marks it cleared. If the next
		// list entry has the same category, that entry's count and preCount are set to this
		// mission's count from before the addition. Example: count 4, addCount 1 and max_count 5
		// give preCount 4, count 5 and clear 1, and the next mission in the category starts at 4.
		// Missions of other types are marked cleared on any call.
		int  CLEAR_FALG = 0;
		// After this step preCount holds the count from just before the addition, so count -
		// preCount equals addCount.
		Share.get().param.MissionList[mId - 1].preCount = Share.get().param.MissionList[mId - 1].count;
		Share.get().param.MissionList[mId - 1].count = Share.get().param.MissionList[mId - 1].preCount + addCount;
			
		Param.MissionData cntData = Share.get().param.MissionList[mId - 1];
		MISSION indexData = Share.get().dataTableManager.GetMission( cntData.id );

		if (cntData.missionType == 0 || cntData.missionType == 3) { // MissionType=.累計に対するカウンタ処理
			if (( cntData.count >= indexData.max_count ) && (Share.get().param.MissionList[mId - 1].clear == 0)) {
			// 同一クリア条件のミッションで未クリアのものがあればカウンタを引き継ぎ
				if ((Share.get().param.MissionList.Count > mId) && (Share.get().param.MissionList[mId].categoryId == indexData.category_id)){
					Share.get().param.MissionList[mId].preCount = Share.get().param.MissionList[mId - 1].preCount;
					Share.get().param.MissionList[mId].count = Share.get().param.MissionList[mId - 1].preCount;
				}

				Share.get().param.MissionList[mId - 1].clear = 1;
				// nowClear is raised for type-0 missions, and for type-3 missions only once
				// missionController.BeginerCompFlag is true. clear is set in both cases.
				if ((cntData.missionType != 3) || (Share.get().missionController.BeginerCompFlag != false)) {
				// チャレンジミッションなら初心者ミッション完了フラグを評価
					Share.get().param.MissionList[mId - 1].nowClear = true;		// クリア通知フラグを立てる
				} 
			}
		} else { // MissionType != 0,3
			if (Share.get().param.MissionList[mId - 1].clear == 0) {
				Share.get().param.MissionList[mId - 1].clear = 1;
			}
         }
	}

	/// <summary>
	/// Marks all pending progress as reported by copying count into preCount for every mission
	/// whose count is above preCount, indexing by id - 1 as SendMissionUpdate does. Missions of
	/// every type are reset, not only the types that SendMissionUpdate reports.
	/// </summary>
	public static void clearMissionPreReset() {
		List<Param.MissionData> commitData = null;
		commitData = Share.get ().param.MissionList.FindAll((x) => {
			return x.count > x.preCount;
		});
		int count = commitData.Count;
		for(int i = 0;i < count;i++) {
			Share.get ().param.MissionList [commitData [i].id - 1].preCount = Share.get ().param.MissionList [commitData [i].id - 1].count;
		}
	}
	
	/// <summary>
	/// 限界突破も込みのカードのLV上限を返却する
	/// </summary>
	/// <returns>The card max level.</returns>
	/// <param name="no">No.</param>
	/// <param name="limit">Limit.</param>
	public static int GetCardMaxLevel(int no, int limit) {
		// The cap is the rarity's gate_level plus ten per limit step: gate_level 50 with limit 2
		// gives 70.
		int rarityID = Share.get ().dataTableManager.GetCardData (no).rarity_id;
		int gateLv = Share.get().dataTableManager.GetRarity (rarityID).gate_level;
		return (gateLv + (limit * 10));
	}
	
	public static string GetLevelString(Param.CardData cd) {
		string result = string.Empty;
		int maxLv = GetCardMaxLevel (cd.No, cd.overLimit);
		// Only exact equality with the cap gives the MAX label, which is prefixed with an NGUI
		// colour tag. Any other level, including one above the cap, gives plain text such as
		// "Lv.12".
		if (maxLv == cd.lv) {
			result = "[FFFF00]Lv.MAX";
		} else {
			result = string.Format("Lv.{0}", cd.lv); 
		}
		return result;
	}
	
	public static string GetLevelString(int cardNo, int lv, int limit) {
		string result = string.Empty;
		// Same rule for callers that have only the card number, level and limit, not a CardData.
		int maxLv = GetCardMaxLevel (cardNo, limit);
		if (maxLv == lv) {
			result = "[FFFF00]Lv.MAX";
		} else {
			result = string.Format("Lv.{0}", lv); 
		}
		return result;
	}
	
	/// <summary>
	/// Returns true only when the server-adjusted current time lies strictly between begin and end;
	/// a time equal to either bound gives false. DateTime.Parse reads both strings with the current
	/// culture and throws FormatException on text it cannot parse.
	/// </summary>
	public static bool NtpDateTimeCheck(string beginTime,string endTime) {
		bool result = false;	
		DateTime begin = DateTime.Parse(beginTime);
		DateTime end = DateTime.Parse(endTime);
		DateTime now = GetNowDateTime ();
		if (begin < now && end > now) {
			result = true;
		}
		return result;
	}
	
	/// <summary>
	/// Gives the time left until the next midnight of the server-adjusted clock as HH:MM, dropping
	/// seconds: at 21:35:20 the span is 2:24:40, shown as "02:24". At exactly midnight the span is
	/// one whole day, whose Hours and Minutes parts are both 0, so the result is "00:00".
	/// </summary>
	public static string GetDayLimitTime() {
		DateTime now = GetNowDateTime ();
		DateTime nowDate = new DateTime(now.Year,now.Month,now.Day);
		nowDate = nowDate.AddDays(1);
		string result = string.Format ("{0:D2}",(nowDate - now).Hours) + ":" +
						string.Format("{0:D2}",(nowDate - now).Minutes);
		return result;
	}
	
	/// <summary>
	/// Returns the id of the last event in table order that is active, has a nonzero default_flag
	/// and is inside its period, so later rows override earlier ones. Returns 0 when no event
	/// qualifies.
	/// </summary>
	public static int GetEventIcon() {
		int eventId = 0;
		for(int cnt = 0; cnt <Share.get().dataTableManager.eventTable.Length; cnt ++) {
			if(Share.get().dataTableManager.eventTable[cnt].active_flg == 1 
			   && Share.get().dataTableManager.eventTable[cnt].default_flag != 0
			   && GameUtility.NtpDateTimeCheck(Share.get().dataTableManager.eventTable[cnt].start_date,Share.get().dataTableManager.eventTable[cnt].end_date)) {
				eventId = Share.get().dataTableManager.eventTable[cnt].id;
			}
		}
		return eventId;
	}
	
	/// <summary>
	/// Among active gachas of type 1, 2 or 4 that are inside their period, returns the id with the
	/// highest priorty. The comparison is strict, so on a tie the earlier row keeps its place, and
	/// a gacha with priorty 0 or less is never chosen. Returns 0 when nothing qualifies.
	/// </summary>
	public static int GetGachaIcon() {
		int id = 0;
		int priorty = 0;
		for(int cnt = 0;cnt < Share.get().dataTableManager.gachaTable.Length; cnt ++) {
			if (Share.get().dataTableManager.gachaTable[cnt].active_flag == 1) {
				if (Share.get().dataTableManager.gachaTable[cnt].type_id == 1 || Share.get().dataTableManager.gachaTable[cnt].type_id == 2 || Share.get().dataTableManager.gachaTable[cnt].type_id == 4) {
					if (NtpDateTimeCheck(Share.get().dataTableManager.gachaTable[cnt].start_date,Share.get().dataTableManager.gachaTable[cnt].end_date)){
						if (priorty < Share.get().dataTableManager.gachaTable[cnt].priorty) {
							id = Share.get().dataTableManager.gachaTable[cnt].id;
							priorty = Share.get().dataTableManager.gachaTable[cnt].priorty;
						}
					}
				}
			}
		}
		return id;
	}
	
	/// <summary>
	/// Example: the server reported 12:00:00 when the device clock read 11:58:00. At device time
	/// 12:03:00, the elapsed 5 minutes give 12:05:00. Both recorded strings must parse, or
	/// DateTime.Parse throws.
	/// </summary>
	public static DateTime GetNowDateTime() {
		// 測定時のNTP時間
		DateTime serverTime = DateTime.Parse (Share.get ().param.recvServerTime);
		// 測定時のOS時間
		DateTime recvTime = DateTime.Parse (Share.get ().param.recvTime);
		// 現在の時間と測定時のOS時間の差分を取る
		TimeSpan ts = DateTime.Now - recvTime;
		// NTP時間に差分を足したものが現在のNTP時間となる
		DateTime endTime = serverTime + ts;
		return endTime;
	}
	
	// カードマスターから対象のカードマスターを引っ張ってくる
	public static Param.CardData GetCardMasterData(int no, int lv, int limit = 0) {
		// Builds a new CardData for a card number, level and limit from the card master. Stats
		// come from the base values, and machine, character and category are resolved through
		// their group tables. Skills come from SkillUtility.GetCardSkilDatas, and rows with skill
		// id 0 are logged and skipped. The first kept row's explain text becomes the template,
		// which Connect.ChangeSkillText rewrites once per kept skill, and the final text is stored
		// as skillText.
		Param.CardData c = new Param.CardData ();
		c.No = no;
		c.lv = lv;
		c.overLimit = limit;
		c.Attribute = Share.get ().dataTableManager.GetCardData (c.No).property_id;
		c.Rarity = Share.get ().dataTableManager.GetCardData (c.No).rarity_id;
		c.cost = Share.get ().dataTableManager.GetCardData (c.No).deck_cost;
		c.Name = Share.get ().dataTableManager.GetCardData (c.No).name;
		c.MaxHp = Share.get ().dataTableManager.GetCardData (c.No).base_hp;
		c.AT = Share.get ().dataTableManager.GetCardData (c.No).base_offense_power;
		c.Models = Share.get ().dataTableManager.GetMachineGroup(Share.get ().dataTableManager.GetCardData (c.No).card_machine_id).machine_id;
		c.charctorId = Share.get ().dataTableManager.GetCharGroup (Share.get ().dataTableManager.GetCardData (c.No).card_character_id).character_id;
		c.categoryId = Share.get ().dataTableManager.GetCategoryGroup (Share.get ().dataTableManager.GetCardData (c.No).card_category_id).chategory_id;
		c.GrowType = Share.get ().dataTableManager.GetCardData (c.No).level_type;
		c.recovery = Share.get ().dataTableManager.GetCardData (c.No).base_recuperative_power;
		c.type = (Param.CardData.MATERIL_TYPE)Share.get ().dataTableManager.GetCardData (c.No).material_flag;
		CARD_SKILL[] cardSkill = SkillUtility.GetCardSkilDatas (no);
		
		string tempSkillText = string.Empty;
		for(int j = 0;j < cardSkill.Length; j ++) {
			Param.Skill data = new Param.Skill();
			CARD_SKILL indexData = cardSkill[j];
			data.id = indexData.skill_id;
			if (data.id == 0) {
				Debug.LogWarning("<color=red>SKILL ID = 0!!! ERROR</color>");
				continue;
			}
			int range = 0;
			int type = 0;
			int subjectType = 0;
			int rate = 0;
			int turn = 0;
			// Only the first row that passes the id check supplies the template. The j == 0 flag
			// passed later is true only for the table's first row, so when that row is skipped no
			// call receives true.
			if (tempSkillText == string.Empty) {
				tempSkillText = indexData.explain;
			}
			
			if (data.id != 0 && indexData != null) {
				int value = 0;
				// Range, type, subject, rate, value, place and turn come from the table named by
				// table_name. skill_etc_master supplies only the value, and an unknown name leaves
				// them all at 0.
				switch (indexData.table_name) {
				case "skill_master":
					range = SkillUtility.GetSkill (indexData.target_id, 0).range_type;
					type = SkillUtility.GetSkill (indexData.target_id, 0).skill_type;
					subjectType = SkillUtility.GetSkill (indexData.target_id, 0).subject_type;
					value = SkillUtility.GetSkill (indexData.target_id, 0).max_value;
					data.influence_place = SkillUtility.GetSkill (indexData.target_id, 0).influence_place;
					turn = SkillUtility.GetSkill (indexData.target_id, 0).persistency_from;
					break;
				case "skill_abnormal_state_master":
					range = SkillUtility.GetSkillAbromal (indexData.target_id, 0).range_type;
					type = SkillUtility.GetSkillAbromal (indexData.target_id, 0).skill_type;
					subjectType = SkillUtility.GetSkillAbromal (indexData.target_id, 0).subject_type;
					rate = SkillUtility.GetSkillAbromal (indexData.target_id, 0).rate;
					value = SkillUtility.GetSkillAbromal (indexData.target_id, 0).max_value;
					data.influence_place = SkillUtility.GetSkillAbromal (indexData.target_id, 0).influence_place;
					turn = SkillUtility.GetSkillAbromal (indexData.target_id, 0).persistency_from;
					break;
				case "skill_etc_master":
					range = 0;
					type = 0;
					value = SkillUtility.GetSkillEtc (indexData.target_id, 0).value;
					break;
				}
				
				// level_up_flag 0 uses the master max_value; 1 asks GetCardSkillValue for this
				// level and skill position j. Any other flag leaves data.value at its default.
				if (indexData.level_up_flag == 0) {
					data.value = value;
				} else if (indexData.level_up_flag == 1) {
					data.value = SkillUtility.GetCardSkillValue (no, lv, j);
				}
			} else {
				Debug.LogWarning("<color=red>skill.id="+ data.id + " skillTabl=" + indexData + "</color>");
			}
			
			data.range_type = range;
			data.skill_type = type;
			data.skill_subjectType = subjectType;
			data.rate = rate;
			data.turn = turn;
			// targetAttribute is always read through GetSkill, whichever table the row came from,
			// and is passed to the text rewrite together with the card's own attribute.
			data.targetAttribute = SkillUtility.GetSkill(indexData.target_id, 0).property_id;
			
			tempSkillText = Connect.ChangeSkillText(tempSkillText, (j == 0), data.value, data.targetAttribute, turn, 
			                                        c.Attribute
			                                        );
			c.skill.Add (data);
		}
		c.skillText = tempSkillText;
		return(c);
	}
	
	/// <summary>
	/// ミッションリストからバックアイコンの完了チェック関数
	/// </summary>
	public static void CheckMissionList()
	{
		// Sets param.getMission to 1 when any mission is cleared but its reward has not been
		// taken, and to 0 otherwise. Before missionController.BeginerCompFlag becomes true, only
		// categories 1 to 8 are checked; after that, every category is. Each loop stops at the
		// first hit.
		Share.get().param.getMission = 0;
		if(Share.get().missionController.BeginerCompFlag) {
			for(int count = 0; count<Share.get().param.MissionList.Count; count++) {
				if(Share.get().param.MissionList[count].clear  ==1 && !Share.get().param.MissionList[count].getItem){
					Share.get().param.getMission = 1;
					break;
				}
			}
		} else {
			for(int count = 0; count<Share.get().param.MissionList.Count; count++) {
				if(Share.get().param.MissionList[count].categoryId >= 1
				   && Share.get().param.MissionList[count].categoryId <= 8
				   && Share.get().param.MissionList[count].clear  ==1 && !Share.get().param.MissionList[count].getItem){
					Share.get().param.getMission = 1;
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// プレゼントリストからバックアイコンの完了チェック関数
	/// </summary>
	public static void CheckPresentList()
	{
		// getPresent is 1 whenever GiftList holds any entry and 0 when it is empty; the entries
		// themselves are not examined.
		if(Share.get().param.GiftList.Count > 0 ) {
			Share.get().param.getPresent = 1;
		} else {
			Share.get().param.getPresent = 0;
		}
	}
}
