/*
 * Shows a detail page for one card in place of the page the player came from. OpenPage stores the
 * card and the optional callback, hides the panel and starts a fade that is given the name Opend.
 * Opend hides the return page, fills every label from the card and the data tables, and fades back
 * in. All button presses reach OnButton. A favorite toggle goes out as a request whose success
 * path runs FavoriteConnect and then FavoriteFinish. Close fades out into Closed, which restores
 * the return page, hides this one and fires the callback.
 */
using UnityEngine;
public class CardDetail : MonoBehaviour {

	/// <summary>
	/// Parent of the return page, kept so that Closed can find the page again after it has been
	/// deactivated, because GameObject.Find only returns active objects.
	/// </summary>
	Transform parentObj;
	string returnPageName;
	Param.CardData cd;
	/// <summary>
	/// True when the card belongs to the player; only then are the favorite buttons shown and acted
	/// on.
	/// </summary>
	bool myCard;
	/// <summary>
	/// Closed sends methodName to this object only when the object is set and the name is not
	/// empty.
	/// </summary>
	GameObject delegateObj = null;
	string methodName;
	
	/// <summary>
	/// Opend reads every field set here, so this must run first. The panel starts fully
	/// transparent, and the back button stays unavailable until Closed clears it.
	/// </summary>
	public void OpenPage(string returnPage, Param.CardData cardData, bool maycard, GameObject deleObj = null, string method = ""){
		returnPageName = returnPage;
		cd = cardData;
		myCard = maycard;
		delegateObj = deleObj;
		methodName = method;
		GetComponent< UIPanel >().alpha = 0;
		this.gameObject.SetActive(true);
		GameObject.Find("Controller").GetComponent<DpBackButton>().Unavailable();
		Blind.StartFade(false, this.gameObject, "Opend", 0.05f);
	}
	
	///<summary>
	///開けた後
	///</summary>
	void Opend(){
		
		GameObject detailObj;	
		
		// The return page is looked up while it is still active; once it is deactivated below,
		// only the stored parent can reach it.
		GameObject returnObj = GameObject.Find(returnPageName);
		parentObj = returnObj.transform.parent;
		returnObj.SetActive(false);
		
		GetComponent< UIPanel >().alpha = 1;
		
		transform.Find("detail").gameObject.SetActive(true);
		
		
		// Every child UIButton routes its click to OnButton, which tells the buttons apart by
		// GameObject name.
		UIButton[] baseButtons = GetComponentsInChildren< UIButton >();
		foreach( UIButton button in baseButtons ) {
			EventDelegate.Add( button.onClick, OnButton );
		}
		
		// Favorite buttons exist only for the player's own cards; for other cards both are hidden.
		if(myCard){
			DrawFavoriteButton(cd.Favorite);
		}
		else{
			transform.Find("Button_okiniiri_on").gameObject.SetActive(false);
			transform.Find("Button_okiniiri_off").gameObject.SetActive(false);
		}
		
		// Shows overLimit over Rarity, e.g. overLimit 2 and Rarity 4 gives "2/4".
		transform.Find("detail/cardgenkaitoppa/cardlv_num").GetComponent<UILabel>().text = cd.overLimit + "/" + cd.Rarity;
		GameUtility.SetCardTextureL( cd.No, this.transform.Find("card").GetComponent< UITexture >() );

		transform.Find("tokko").gameObject.SetActive(cd.Special);

		// Overwrites cd.Models with the machine id of the card's machine group, so the model name
		// below comes from the tables rather than from the passed-in data.
		cd.Models =  Share.@get().dataTableManager.GetMachineGroup(Share.@get().dataTableManager.GetCardData(cd.No).card_machine_id).machine_id;

		// モデル
		transform.Find("detail/model_name").GetComponent<UILabel>().text = Share.@get().dataTableManager.GetMachine(cd.Models).name;
		
		detailObj = transform.Find("detail/cardname").gameObject;
		detailObj.transform.Find("card_name").GetComponent<UILabel>().text = Share.@get().dataTableManager.GetCardData(cd.No).name;										//カード名
		
		detailObj = transform.Find("detail/cardlv").gameObject;
		// Current level over the maximum level that GameUtility gives for this card at its
		// overLimit.
		detailObj.transform.Find("cardlv_num").GetComponent<UILabel>().text =cd.lv + "/" + GameUtility.GetCardMaxLevel(cd.No, cd.overLimit);		//カードレベル
		
		detailObj = transform.Find("detail/cardkougeki").gameObject;
		// Attack, HP and recovery come from the table's base values, not from cd, and are shown
		// with a leading "+".
		detailObj.transform.Find("cardlv_num").GetComponent<UILabel>().text ="+" + Share.@get().dataTableManager.GetCardData(cd.No).base_offense_power;	//カード攻撃力
		
		detailObj = transform.Find("detail/cardhp").gameObject;
		detailObj.transform.Find("cardlv_num").GetComponent<UILabel>().text = "+" + Share.@get().dataTableManager.GetCardData(cd.No).base_hp;		//カードHP
		
		detailObj = transform.Find("detail/cardkaihuku").gameObject;
		detailObj.transform.Find("cardlv_num").GetComponent<UILabel>().text = "+" + Share.@get().dataTableManager.GetCardData(cd.No).base_recuperative_power;	// カード回復力
		
		detailObj = transform.Find("detail/cardcost").gameObject;
		detailObj.transform.Find("cardlv_num").GetComponent<UILabel>().text = cd.cost.ToString ();
		
		// The speak button appears only when the card's table entry has a non-zero voice.
		transform.Find("Button_speak").gameObject.SetActive(Share.@get().dataTableManager.GetCardData(cd.No).voice != 0);
		
		// With a null skill list the skill labels keep what they already held. A first entry with
		// a non-zero id fills name, value and text; a zero id shows the raw id; an empty list or a
		// null first entry shows a placeholder.
		if(cd.skill != null) {
			if(cd.skill.Count > 0 && cd.skill[0] != null && cd.skill[0].id != 0) {
				transform.Find("detail/skill/skill_name").GetComponent<UILabel>().text = SkillUtility.GetCardSkilDataForSkillId(cd.skill[0].id,0).name; //スキル名
				transform.Find("detail/skill/skill_num").GetComponent<UILabel>().text = cd.skill[0].value.ToString();
				transform.Find("detail/skill/skill_detail/Label").GetComponent<UILabel>().text = cd.skillText; //スキル説明
			} else if(cd.skill.Count != 0 && cd.skill[0] != null) {
				transform.Find("detail/skill/skill_name").GetComponent<UILabel>().text = "skill id = " + cd.skill[0].id;
			} else {
				transform.Find("detail/skill/skill_name").GetComponent<UILabel>().text = "skill data null";
			}
		}
		
		transform.Find("detail/skill/LabelValue").GetComponent<UILabel>().text = "効果値 :";
		transform.Find("flavortext_text").GetComponent<UILabel>().text = Share.@get().dataTableManager.GetCardData(cd.No).text;
		
		Blind.StartFade(true, null, "", 0.05f);
		
		
	}
	
	
	public void OnButton() {
		// Matching is on GameObject name, so a button renamed in the scene stops reacting.
		switch(UIButton.current.name) {
		case "Button_speak":
			// Voice clip names are padded to three digits: voice 7 gives "c_007" and voice 123
			// gives "c_123".
			string voiceData = string.Format("c_{0:D3}", Share.@get().dataTableManager.GetCardData(cd.No).voice);
			Share.@get().sound.PlaySoundEx((int)Sound.TYPE.VOICE, 0, voiceData, 0.0f);
			break;
		case "Button_okiniiri_on":
		case "Button_okiniiri_off":
			// Favorites on other players' cards are ignored even if a favorite button is reached.
			if(!myCard)
				break;
			
			// The stored record found by UniqueID is toggled first and cd copies it, so the two
			// agree before the request is sent.
			Param.CardData data = GameUtility.GetCardData(cd.UniqueID);
			// お気に入り更新
			data.Favorite = !data.Favorite;
			// 更新したデータを持つ
			cd.Favorite = data.Favorite;
			
			// 通信
			GameUtility.SendCardFavorite( gameObject, "FavoriteConnect", "FavoriteConnectError", cd.UniqueID , cd.Favorite );
			
			// Disable
			DpUtility.SetColliderInChildren(transform.Find("Button_speak").gameObject, false);
			// Together with the speak button above, both favorite buttons and Close lose their
			// colliders until FavoriteFinish restores them, so no second toggle or close can start
			// while the request is pending.
			DpUtility.SetColliderInChildren(transform.Find("Button_okiniiri_on").gameObject, false);
			DpUtility.SetColliderInChildren(transform.Find("Button_okiniiri_off").gameObject, false);
			DpUtility.SetColliderInChildren(transform.Find("Close").gameObject, false);
			
			Share.@get().sound.PlaySound((int)Sound.TYPE.SYSTEM, (int)Sound.SYSTEM.DECIDE, 0f);
			
			// 待ち画面呼び出し
			Share.@get().sceneManager.ConnectScreen(null);
			break;
		case "Change":
			GameObject detailObj = transform.Find("detail").gameObject;
			// flavortext takes the detail panel's state from before the flip, so the two always
			// end up opposite.
			transform.Find("flavortext").gameObject.SetActive(detailObj.activeSelf);
			detailObj.SetActive( !detailObj.activeSelf );
			Share.@get().sound.PlaySound((int)Sound.TYPE.SYSTEM, (int)Sound.SYSTEM.DECIDE, 0f);
			break;
		case "Close":
			Share.@get().sound.PlaySound((int)Sound.TYPE.SYSTEM, (int)Sound.SYSTEM.CANCEL, 0f);
			// The fade is given the name Closed, the method that restores the return page.
			Blind.StartFade(false, this.gameObject, "Closed", 0.05f);
			break;
		}
	}
	
	void FavoriteConnectError() {
	}
	
	void FavoriteConnect()   {
		// Waits 0.3 seconds before re-enabling the buttons through FavoriteFinish.
		Invoke("FavoriteFinish", 0.3f);
	}
	
	void FavoriteFinish()   {
		// Enable
		DpUtility.SetColliderInChildren(transform.Find("Button_speak").gameObject, true);
		DpUtility.SetColliderInChildren(transform.Find("Button_okiniiri_on").gameObject, true);
		DpUtility.SetColliderInChildren(transform.Find("Button_okiniiri_off").gameObject, true);
		DpUtility.SetColliderInChildren(transform.Find("Close").gameObject, true);
		
		// Redraws from cd.Favorite, which OnButton already toggled before the request went out.
		DrawFavoriteButton(cd.Favorite);
		
		// 待ち画面削除
		Share.@get().sceneManager.ConnectScreenFinish();
	}
	
	void DrawFavoriteButton(bool favorite) {
		transform.Find("Button_okiniiri_on").gameObject.SetActive(favorite);
		transform.Find("Button_okiniiri_off").gameObject.SetActive(!favorite);
	}
	
	///<summary>
	///閉じた後
	///</summary>
	void Closed(){
		
		// Reached through the saved parent because the return page is inactive, and
		// GameObject.Find would not see it.
		parentObj.Find(returnPageName).gameObject.SetActive(true);
		
		Blind.StartFade(true, null, "", 0.05f);
		
		this.gameObject.SetActive(false);
		
		// The callback runs after this page is deactivated, so the receiver already sees the
		// return page active.
		if (delegateObj != null && methodName != "") {
			delegateObj.SendMessage(methodName);
		}
		
		// Pairs with the Unavailable call made in OpenPage.
		GameObject.Find("Controller").GetComponent<DpBackButton>().Clear();
	}

}
