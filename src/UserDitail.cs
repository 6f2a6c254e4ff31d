/*
 * Shows another player's detail page and lets the user follow or unfollow them. OpenPage stores
 * the deck and callbacks, shows the page invisible and starts a fade whose callback,
 * UserDetailOpend, fills in the page, hides the return page and fades back in. The follow buttons
 * open a yes/no popup (pop00) or a notice popup (pop01). Confirming sends a register or erase
 * request, and its success callback records the result and closes the page. UserDetailClosed
 * restores the return page and footer, then calls the end delegate.
 */
using UnityEngine;

/// <summary>
/// 他のプレイヤーの詳細ページ（名前・ランク・デッキ・マイキャラ・フォロー状態）
/// フォロー登録/解除を行い、閉じたら終了デリゲートを呼ぶ
/// </summary>
public class UserDitail : MonoBehaviour
{
	const string PAGE_NAME = "user_detail";

	/// <summary>
	/// Reset to NONE by every OpenPage and set to FOLLOW or FOLLOW_OUT only after a successful
	/// request, so the end delegate can read it to learn what changed.
	/// </summary>
	public int followSteteus = (int)PartyParam.HelperTabType.NONE;	// 今回のフォロー操作の結果

	Transform pageObj;			// ページ
	Transform returnObj;		// 戻り先ページ
	Param.DeckData deck;
	bool isFollow;
	GameObject delegateObj;		// 開いた後の呼び出し先
	string methodName;
	GameObject endDelegateObj;	// 閉じた後の呼び出し先
	string endMethodName;
	GameObject popupObj;
	bool popupConfirm;			// true:はい/いいえ（pop00） false:お知らせ（pop01）
	bool followRequest;			// true:フォロー false:フォロー解除

	/// <summary>
	/// ページを開く
	/// </summary>
	public void OpenPage(string returnPage, Param.DeckData deckData, bool follow, GameObject obj = null, string method = "")
	{
		deck = deckData;
		isFollow = follow;
		delegateObj = obj;
		methodName = method;
		// OpenPage clears the end callback, so SetEndDelagete must be called after OpenPage; a
		// callback set before it is lost.
		endDelegateObj = null;
		endMethodName = string.Empty;
		followSteteus = (int)PartyParam.HelperTabType.NONE;

		// 非アクティブだと見つからないので開く前に取得
		GameObject wk = GameObject.Find(returnPage);
		// If the return page is not found, returnObj stays null and both hiding and restoring it
		// are skipped.
		returnObj = (wk != null) ? wk.transform : null;

		pageObj = GameObject.Find("MenuParent").transform.Find(PAGE_NAME);
		// Alpha 0 keeps the page invisible until UserDetailOpend has filled it in and set alpha
		// back to 1.
		pageObj.GetComponent<UIPanel>().alpha = 0;
		pageObj.gameObject.SetActive(true);
		Blind.StartFade(false, gameObject, "UserDetailOpend", 0.05f);
	}

	/// <summary>
	/// 閉じた時に呼ぶメソッドを設定
	/// </summary>
	public void SetEndDelagete(GameObject obj, string method)
	{
		endDelegateObj = obj;
		endMethodName = method;
	}

	void UserDetailOpend()
	{
		// 呼び出し元へ（非アクティブになる前に送る）
		if (delegateObj != null && methodName != string.Empty) {
			delegateObj.SendMessage(methodName);
		}
		if (returnObj != null) {
			returnObj.gameObject.SetActive(false);
		}

		pageObj.GetComponent<UIPanel>().alpha = 1;

		foreach (UIButton button in pageObj.GetComponentsInChildren<UIButton>()) {
			// Every button on the page goes to OnButton, which tells the buttons apart by their
			// GameObject name.
			EventDelegate.Add(button.onClick, OnButton);
		}

		// Name, rank and id come from the shared userDetailData; only the deck slots and the
		// mychar use deckData.
		Param.UserDetailData user = Share.get().param.userDetailData;
		pageObj.Find("name").GetComponent<UILabel>().text = user.user.nickName;
		pageObj.Find("rank").GetComponent<UILabel>().text = string.Format(Texts.RANK_TEXT, user.user.lv);
		pageObj.Find("id").GetComponent<UILabel>().text = user.showId;
		pageObj.Find("deck_title").GetComponent<UILabel>().text = string.Format(Texts.USER_DETAIL_DECK, user.user.nickName);

		// デッキ
		Transform deckBase = pageObj.Find("deckbase00");
		for (int i = 0; i < Param.MAX_DECK_CARDS; i++) {
			// Slot 0 is the leader; every later slot i maps to subcard/sub(i-1), so i = 3 uses
			// sub2.
			Transform slot = (i == 0) ? deckBase.Find("leader") : deckBase.Find("subcard/sub" + (i - 1));
			// A null deck, or a deck with fewer cards than MAX_DECK_CARDS, leaves the remaining
			// slots empty, as does a card whose No is below 0.
			Param.CardData cd = (deck != null && i < deck.card.Length) ? deck.card[i] : null;
			GameObject icon = slot.Find("Icon_card").gameObject;
			if (cd == null || cd.No < 0) {
				icon.SetActive(false);
				continue;
			}
			icon.SetActive(true);
			icon.transform.Find("card_icon").GetComponent<UITexture>().mainTexture = GameUtility.GetCardIconTexture(cd.No);
			icon.transform.Find("Label").GetComponent<UILabel>().text = GameUtility.GetLevelString(cd);
		}

		// マイキャラ
		Transform mychar = pageObj.Find("Icon_mychara/mychara_icon");
		if (deck != null && deck.mychar.id > 0) {
			mychar.gameObject.SetActive(true);
			GameUtility.SetMycharIconTexture(deck.mychar.id, mychar.GetComponent<UITexture>());
			mychar.Find("Label").GetComponent<UILabel>().text = string.Format(Texts.LV_TEXT, deck.mychar.level);
			// The element icon comes from the first skill's property_id, or 0 if there is no
			// skill, so property_id 3 gives icon32_element_03.
			int att = (deck.mychar.skill != null && deck.mychar.skill.Count > 0) ? deck.mychar.skill[0].property_id : 0;
			mychar.Find("Sprite").GetComponent<UISprite>().spriteName = "icon32_element_0" + att;
		} else {
			mychar.gameObject.SetActive(false);
		}

		DrawFollow();

		// The footer stays hidden while the page is open; UserDetailClosed shows it again.
		GameObject.Find("Controller").GetComponent<MenuController>().FooterActive(false);
		Blind.StartFade(true, null, string.Empty, 0.05f);
	}

	void DrawFollow()
	{
		// 自分自身はフォローできない
		bool self = Share.get().param.userDetailData.showId == Share.get().save.GetShowId();
		// On the user's own page both follow buttons are hidden, but the follow pattern still
		// follows isFollow.
		pageObj.Find("Pattern_follow").gameObject.SetActive(isFollow);
		pageObj.Find("FollowButton").gameObject.SetActive(!isFollow && !self);
		pageObj.Find("FollowOutButton").gameObject.SetActive(isFollow && !self);
	}

	public void OnButton()
	{
		switch (UIButton.current.name) {
		case "FollowButton":
			// 25 is the tap sound, 27 the back sound and 26 the decide sound, as listed in
			// SoundID.E_SE.
			Share.get().sound.PlaySound(0, 25);
			// フォロー枠の上限はサーバーが判定する（NG_FOLLOW_MAX はエラーダイアログで知らせる）
			followRequest = true;
			OpenPopup("pop00", string.Format(Texts.RESULT_FOLLOW, Share.get().param.userDetailData.user.nickName));
			break;
		case "FollowOutButton":
			Share.get().sound.PlaySound(0, 25);
			// A non-empty coolDown shows only a notice popup; pop01 never confirms, so
			// followRequest is not needed on that path.
			if (!string.IsNullOrEmpty(Share.get().param.userDetailData.coolDown)) {
				OpenPopup("pop01", Texts.MENU_FOLLOW_RELEASE_COOLDOWN);
				break;
			}
			followRequest = false;
			OpenPopup("pop00", Texts.MENU_FOLLOW_RELEASE);
			break;
		case "Close":
			Share.get().sound.PlaySound(0, 27);
			Close();
			break;
		}
	}

	void OpenPopup(string prefab, string text)
	{
		// Page colliders stay off while a popup is open; ClosePopup turns them back on.
		DpUtility.SetColliderInChildren(pageObj.gameObject, false);
		// OnButtonPopup uses this to treat the OkButton of pop01 as a plain close.
		popupConfirm = prefab == "pop00";
		popupObj = DpUtility.Clone((GameObject)Resources.Load("Prefab/" + prefab), GameObject.Find("PopUpParent").transform, true);
		popupObj.transform.Find("pop/text").GetComponent<UILabel>().text = text;
		foreach (UIButton button in popupObj.GetComponentsInChildren<UIButton>()) {
			EventDelegate.Add(button.onClick, OnButtonPopup);
		}
	}

	void ClosePopup()
	{
		DpUtility.SetColliderInChildren(popupObj, false);
		DpUtility.AnimationPlay(popupObj.animation, "DialogMove2", true);
		// The popup is destroyed only after the DialogMove2 animation has had time to play
		// through.
		Destroy(popupObj, popupObj.animation["DialogMove2"].length);
		popupObj = null;
		DpUtility.SetColliderInChildren(pageObj.gameObject, true);
	}

	void OnButtonPopup()
	{
		// pop01（お知らせ）のOKは閉じるだけ
		bool confirm = popupConfirm && UIButton.current.name == "OkButton";
		ClosePopup();
		if (!confirm) {
			Share.get().sound.PlaySound(0, 27);
			return;
		}
		Share.get().sound.PlaySound(0, 26);
		// 通信中はページの入力を止める。エラーはエラーダイアログが出て、通信画面の終了で入力が戻る
		Share.get().sceneManager.ConnectScreen(pageObj.gameObject);
		if (followRequest) {
			// Register and erase both call back UserDetailFollowOk, which is reached only when the
			// request succeeds.
			GameUtility.SendFollowerRegist(gameObject, "UserDetailFollowOk", string.Empty, Share.get().param.userDetailData.userId);
		} else {
			GameUtility.SendFollowerErase(gameObject, "UserDetailFollowOk", string.Empty, Share.get().param.userDetailData.userId);
		}
	}

	void UserDetailFollowOk()
	{
		Share.get().sceneManager.ConnectScreenFinish();
		if (followRequest) {
			isFollow = true;
			followSteteus = (int)PartyParam.HelperTabType.FOLLOW;
		} else {
			isFollow = false;
			followSteteus = (int)PartyParam.HelperTabType.FOLLOW_OUT;
		}
		// Writing the new state to the shared userDetailData lets DrawFollow and other readers of
		// that data see it.
		Share.get().param.userDetailData.isFollow = isFollow;
		DrawFollow();
		// 結果を呼び出し元に反映させるため閉じる
		Close();
	}

	void Close()
	{
		// Colliders stay off during the fade so the page cannot be pressed twice. UserDetailClosed
		// turns them back on before hiding the page, so it starts usable on the next open.
		DpUtility.SetColliderInChildren(pageObj.gameObject, false);
		Blind.StartFade(false, gameObject, "UserDetailClosed", 0.05f);
	}

	void UserDetailClosed()
	{
		DpUtility.SetColliderInChildren(pageObj.gameObject, true);
		pageObj.gameObject.SetActive(false);
		// 戻り先を先に戻す（非アクティブだとメッセージが届かない）
		if (returnObj != null) {
			returnObj.gameObject.SetActive(true);
		}
		GameObject.Find("Controller").GetComponent<MenuController>().FooterActive(true);
		Blind.StartFade(true, null, string.Empty, 0.05f);

		// The end delegate runs last, after the return page is active again, and can read
		// followSteteus to see the result.
		if (endDelegateObj != null && endMethodName != string.Empty) {
			endDelegateObj.SendMessage(endMethodName);
		}
	}
}
