/*
 * Runs the in-game "other" menu: a top popup whose buttons lead to sub-pages such as notices,
 * help, account, options, item list, card dictionary, serial codes and the currency breakdown.
 * Open and Close slide the top popup with the DialogMove1 clip, played forward or in reverse. A
 * "Collider" child blocks taps while the clip runs, and Invoke schedules the step that follows
 * once the clip ends. OpenOtherPage and CloseOtherPage do the same for one sub-page, which is held
 * in otherMenuPopUp. Pages that need server data send a GameUtility request with this gameObject
 * and method names, and the Connect methods build the page from NetUtility.jsonData. popupObj and
 * takeResultObj hold the dialogs currently stacked over the account page.
 */
using System.Collections.Generic;
using UnityEngine;

public class OtherPage : MonoBehaviour
{
    /// <summary>
    /// Invitation message shown on the account page's friend field and used as the body for the
    /// mail, tweet, LINE and Facebook share buttons.
    /// </summary>
    private const string SHARE_TEXT = "スマホアプリ『サンプル社公式アプリ ドリバト！ -DREAM CARD BATTLE-』で一緒に遊ぼう！\nhttp://www.cardbattle.example/official_site/check_download\n#ドリバト";

    /// <summary>
    /// Found under PopUpParent on the first Open only. The `!menuPopUp` test uses Unity's object
    /// check, so a destroyed popup also counts as missing.
    /// </summary>
    private Transform menuPopUp;
    /// <summary>
    /// The sub-page most recently opened by OpenOtherPage. CloseOtherPage, OpendWebView,
    /// ClosedOtherPage and the Copy handlers all act on it, so only one sub-page is tracked at a
    /// time.
    /// </summary>
    private Transform otherMenuPopUp;
    /// <summary>
    /// Assigned in Open or, lazily, in OpenInfo. OpenOtherPage uses it without a check, so one of
    /// those must have run first.
    /// </summary>
    private Transform PopUpParent;
    /// <summary>
    /// Set together with methodName by every Open call. Closed and ClosedOtherPage send methodName
    /// to this object only when it is non-null and the name is non-empty.
    /// </summary>
    private GameObject delegateObj;
    private string methodName;
    /// <summary>
    /// Target URL for the web-view pages. It must be set before OpenOtherPage, because OpendWebView
    /// reads it only after the open animation.
    /// </summary>
    private string webViewPath = string.Empty;
    /// <summary>
    /// The confirmation or result dialog currently shown. Account, Facebook and takeover flows all
    /// reuse this field, so each new dialog replaces the reference to the previous one.
    /// </summary>
    private GameObject popupObj;
    /// <summary>
    /// Result or error dialog shown above the takeover form. While it is up, popupObj keeps
    /// pointing at the form.
    /// </summary>
    private GameObject takeResultObj;
    /// <summary>
    /// Copy of newName taken when the rename is confirmed. ConnectNickNameOk applies it to the user
    /// data once the server accepts it.
    /// </summary>
    private string tmpNickName;
    private string newName;
    /// <summary>
    /// Set only by the top menu's close button, so that Closed also closes the header menu. Open
    /// clears it again.
    /// </summary>
    private bool openHomeWeb;
    /// <summary>
    /// Starts false, so the first change of the SE slider plays no preview sound. Every later
    /// change plays one.
    /// </summary>
    private bool setInitDrag;
    /// <summary>
    /// Set by OpenInfo. When the news page was opened that way, ClosedOtherPage hands control to
    /// MenuController and OnButtonMenuInfo does not reopen the top menu.
    /// </summary>
    private bool otherNoticeCall;
    private bool facebookOn;

    /// <summary>
    /// Shows the top menu and records obj/method as the callback for Closed. Calling Open() with no
    /// arguments clears any earlier callback, because both fields are overwritten.
    /// </summary>
    public void Open(GameObject obj = null, string method = "")
    {
        delegateObj = obj;
        methodName = method;
        webViewPath = string.Empty;
        // The first call locates the popup and wires every child button to OnButtonMenuChild.
        // Later calls only reactivate it, so the handlers are not added a second time.
        if (!(menuPopUp))
        {
            PopUpParent = GameObject.Find("PopUpParent").transform;
            menuPopUp = PopUpParent.Find("menu_top");
            menuPopUp.gameObject.SetActive(true);

            foreach (var child in menuPopUp.GetComponentsInChildren<UIButton>())
            {
                EventDelegate.Add(child.onClick, OnButtonMenuChild);
            }
        }
        else
        {
            menuPopUp.gameObject.SetActive(true);
        }

        // Turns on the tap-blocking collider for the duration of the slide-in. Opend turns it off
        // when the clip ends.
        menuPopUp.FindChild("Collider").gameObject.SetActive(true);

        MenuController.PopUpBlind(true);

        // Rewinds the clip to time 0 at speed 1, so it plays forward even if Close last left it
        // reversed at its end.
        var anim = menuPopUp.FindChild("Parent").GetComponent<Animation>()["DialogMove1"];
        anim.time = 0.0f;
        anim.speed = 1.0f;
        menuPopUp.FindChild("Parent").GetComponent<Animation>().Play();

        // Waits exactly one clip length. For example, a 0.4 s clip unblocks taps 0.4 s after the
        // call.
        Invoke("Opend", anim.length);

        openHomeWeb = false;

    }

    void Opend()
    {
        menuPopUp.FindChild("Collider").gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays the same clip backwards, starting at its last frame with speed -1, so the dialog
    /// retraces its opening motion. Closed runs after one clip length.
    /// </summary>
    public void Close()
    {

        menuPopUp.FindChild("Collider").gameObject.SetActive(true);

        var anim = menuPopUp.FindChild("Parent").GetComponent<Animation>()["DialogMove1"];
        anim.time = anim.length;
        anim.speed = -1.0f;
        menuPopUp.FindChild("Parent").GetComponent<Animation>().Play();

        Invoke("Closed", anim.length);
    }

    void Closed()
    {
        // The callback fires before the popup is hidden and before the blind is removed.
        if (delegateObj != null && methodName != string.Empty)
        {
            delegateObj.SendMessage(methodName);
        }

        menuPopUp.gameObject.SetActive(false);
        MenuController.PopUpBlind(false);

        // openHomeWeb is set after Close() in the ButtonClose case. That still works, because
        // Closed runs only after the Invoke delay.
        if (openHomeWeb)
        {
            gameObject.GetComponent<MenuController>().HeaderMenuClose();
        }
    }


    /// <summary>
    /// The methodName parameter shadows the field. It names the handler on this component that this
    /// sub-page's buttons will call.
    /// </summary>
    private void OpenOtherPage(string path, string methodName, bool webView = false)
    {

        otherMenuPopUp = PopUpParent.Find(path);
        otherMenuPopUp.gameObject.SetActive(true);

        foreach (var child in otherMenuPopUp.gameObject.GetComponentsInChildren<UIButton>())
        {
            // Only buttons with an empty onClick list receive the handler. Reopening a page
            // therefore does not stack duplicate delegates, and buttons already wired elsewhere
            // keep their own handler.
            if (child.onClick.Count == 0)
            {
                var btn = new EventDelegate(this, methodName);
                child.onClick.Add(btn);
            }
        }

        var anim = otherMenuPopUp.FindChild("Parent").GetComponent<Animation>()["DialogMove1"];
        anim.time = 0.0f;
        anim.speed = 1.0f;
        otherMenuPopUp.FindChild("Parent").GetComponent<Animation>().Play();

        // Closes any web view still showing from another page before the new page animates in. The
        // next line then re-enables the close button's collider.
        gameObject.GetComponent<WebViewController>().CloseWebView();
        otherMenuPopUp.FindChild("Parent/ButtonClose").GetComponent<BoxCollider>().enabled = true;

        // Web-view pages load their URL only after the slide-in finishes, so the view is placed
        // over a dialog that has stopped moving.
        if (webView)
        {
            Invoke("OpendWebView", anim.length);
        }
        else
        {
            Invoke("OpendOtherPage", anim.length);
        }
    }

    void OpendOtherPage()
    {
        otherMenuPopUp.FindChild("Collider").gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens webViewPath and passes the page's bg object to the web view controller.
    /// </summary>
    void OpendWebView()
    {
        otherMenuPopUp.FindChild("Collider").gameObject.SetActive(false);
        gameObject.GetComponent<WebViewController>().OpenWebView(webViewPath);
        gameObject.GetComponent<WebViewController>().SetMargineObject(otherMenuPopUp.FindChild("Parent/bg").gameObject);

    }

    /// <summary>
    /// Reverse-plays the sub-page's clip exactly as Close does. When webView is true, the web view
    /// is closed immediately rather than after the animation.
    /// </summary>
    public void CloseOtherPage(bool webView = false)
    {
        otherMenuPopUp.FindChild("Collider").gameObject.SetActive(true);

        var anim = otherMenuPopUp.FindChild("Parent").GetComponent<Animation>()["DialogMove1"];
        anim.time = anim.length;
        anim.speed = -1.0f;
        otherMenuPopUp.FindChild("Parent").GetComponent<Animation>().Play();

        Invoke("ClosedOtherPage", anim.length);

        if (webView)
        {
            gameObject.GetComponent<WebViewController>().CloseWebView();
        }
    }

    void ClosedOtherPage()
    {
        // The dictionary page's list entries are cleared on close. ConnectPic rebuilds them on the
        // next visit.
        if (otherMenuPopUp.name == "menu_dictionary")
        {
            gameObject.GetComponent<PictorialBooksList>().ListClear();
        }

        if (delegateObj != null && methodName != string.Empty)
        {
            delegateObj.SendMessage(methodName);
        }

        //たまにお知らせから遷移するとき
        if (otherNoticeCall)
        {
            gameObject.GetComponent<MenuController>().webviewFlg = true;
            gameObject.GetComponent<MenuController>().HeaderMenuClose();
            otherNoticeCall = false;
        }

        otherMenuPopUp.gameObject.SetActive(false);
        MenuController.PopUpBlind(false);
    }

    /// <summary>
    /// Dispatches on the pressed button's name. Pages that need server data (serial, follow, item,
    /// pic) leave the top menu open here; their Connect handler closes it only after the response
    /// arrives.
    /// </summary>
    public void OnButtonMenuChild()
    {
        string wkPath = string.Empty;

        switch (UIButton.current.name)
        {
            case "info":
                Close();
                // webViewPath is assigned before OpenOtherPage, because OpendWebView reads it
                // after the open animation.
                webViewPath = Share.get().save.GetDommein() + "home/notice/main";
                OpenOtherPage("menu_news", "OnButtonMenuInfo", true);
                Share.get().sound.PlaySound(0, 25);
                break;
            case "help":
                Close();
                webViewPath = Share.get().save.GetDommein() + "home/help/index";
                OpenOtherPage("menu_help", "OnButtonMenuHelp", true);
                Share.get().sound.PlaySound(0, 25);
                break;
            case "account":
                wkPath = string.Empty;
                wkPath = "menu_account";
                Close();
                OpenOtherPage(wkPath, "OnButtonMenuAccount");
                // The labels are filled after OpenOtherPage, because that call is what assigns
                // otherMenuPopUp to the account page.
                otherMenuPopUp.FindChild("Parent/EntryFormName/Label").GetComponent<UILabel>().text = Share.get().param.userData.nickName;
                otherMenuPopUp.FindChild("Parent/EntryForm/Label").GetComponent<UILabel>().text = Share.get().save.GetShowId();

                // コピー長押し追加
                var entryForm = otherMenuPopUp.FindChild("Parent/EntryForm").gameObject;
                var pressEvent = entryForm.GetComponent<LongPress>();
                // LongPress is added only if missing, so repeated visits reuse one component.
                // SetPressEndFunc then points it at Copy every time.
                if (pressEvent == null)
                {
                    pressEvent = entryForm.AddComponent<LongPress> ();
                }
                pressEvent.SetPressEndFunc (gameObject, "Copy");

                // コピー長押し追加２
                var entryForm2 = otherMenuPopUp.FindChild("Parent/friend/EntryForm").gameObject;
                var pressEvent2 = entryForm2.GetComponent<LongPress>();
                if (pressEvent2 == null)
                {
                    pressEvent2 = entryForm2.AddComponent<LongPress> ();
                }
                pressEvent2.SetPressEndFunc (gameObject, "Copy2");

                otherMenuPopUp.FindChild("Parent/friend/EntryForm/Label").GetComponent<UILabel>().text = SHARE_TEXT;
                wkPath = "info_pr_00003_m";
                GameUtility.SetCMTexture (wkPath, otherMenuPopUp.FindChild ("Parent/friend/CM").GetComponent<UITexture> ());
                Share.get().sound.PlaySound(0, 25);
                break;
            case "serial":
                GameUtility.SendSerialList(gameObject, "ConnectSerial", "ConnectSerialError");
                Share.get().sound.PlaySound(0, 25);
                break;
            case "follow":
                Share.get().sceneManager.ConnectScreen();
                GameUtility.SendFollowList(gameObject, "ConnectOtherPageFollow", "ConnectOtherPageFollow", 1);
                Share.get().sound.PlaySound(0, 25);
                break;
            case "option":
                Close();
                wkPath = "menu_option";
                OpenOtherPage(wkPath, "OnButtonMenuOption");
                // The sliders are loaded from the saved volumes before the change handlers are
                // attached.
                PopUpParent.FindChild(wkPath + "/Parent/music").GetComponent<UISlider>().value = Share.get().save.bgmVolume;
                PopUpParent.FindChild(wkPath + "/Parent/se").GetComponent<UISlider>().value = Share.get().save.seVolume;
                foreach (var child in PopUpParent.FindChild(wkPath + "/Parent").GetComponentsInChildren<UISlider>())
                {
                    EventDelegate.Add(child.onChange, OnDragFinish);
                }


                // Each notification row is drawn from its saved flag through SetSpriteButton.
                SetSpriteButton(PopUpParent.FindChild(wkPath + "/Parent/info/Stamina").gameObject, Share.get().save.pushStamina);
                SetSpriteButton(PopUpParent.FindChild(wkPath + "/Parent/info/Sprit").gameObject, Share.get().save.pushSpilit);
                SetSpriteButton(PopUpParent.FindChild(wkPath + "/Parent/info/News").gameObject, Share.get().save.pushNews);
                Share.get().sound.PlaySound(0, 25);
                break;
            case "item":
                Share.get().sceneManager.ConnectScreen();
                GameUtility.SendGetItem(gameObject, "ConnectItemData", string.Empty);
                Share.get().sound.PlaySound(0, 25);
                break;
            case "pic":
                Share.get().sceneManager.ConnectScreen();
                GameUtility.SendPictureBooks(gameObject, "ConnectPic", "ConnectPicError");
                Share.get().sound.PlaySound(0, 25);
                break;
            case "nijidama":
                Close();
                OpenOtherPage("menu_nijidama", "OnButtonMenuNijidama");

                var parent = PopUpParent.Find("menu_nijidama/Parent/");
                // Total shown is paid plus free balls. Each count is left-padded by AddSpace, and
                // the format places padding index {1}, {3} and {5} before its number. Example:
                // total 120 has 3 digits, so AddSpace(3) puts four spaces in front.
                int nijidamaSum =  Share.get ().param.userData.comp_ball + Share.get ().param.userData.free_ball;
                parent.Find("info/num").GetComponent<UILabel>().text =
                    string.Format("合計虹玉    {1}{0}個\n\n有償虹玉    {3}{2}個\n\n無償虹玉    {5}{4}個", nijidamaSum, AddSpace(nijidamaSum.ToString().Length),Share.get().param.userData.comp_ball,AddSpace( Share.get ().param.userData.comp_ball.ToString().Length),Share.get().param.userData.free_ball,AddSpace(Share.get().param.userData.free_ball.ToString().Length));

                parent.Find("info/warn").GetComponent<UILabel>().text = "[FF1111]※有償虹玉から先に消費されます";

                break;
            // Closes the top menu and flags Closed to also close the header menu.
            // MenuController.webviewFlg is set at the same time.
            case "ButtonClose":
                Close();
                openHomeWeb = true;
                gameObject.GetComponent<MenuController>().webviewFlg = true;
                Share.get().sound.PlaySound(0, 27);
                break;
        }
    }

    /// <summary>
    /// Adds two spaces for each digit the number lacks below five. Example: _num 1 gives 4 pairs, 8
    /// spaces; _num 5 or more gives an empty string.
    /// </summary>
    public string AddSpace(int _num){
        int max = 5;
        string ret = string.Empty;
        for (int i = 0; i < max - _num; i++) {
            ret += "  ";
        }
        return ret;
    }

    /// <summary>
    /// Passed to ItemList.Open as its return method. It reopens the top menu with no callback.
    /// </summary>
    void BackToTheMenu()
    {
        Open();
    }

    /// <summary>
    /// Copies the account ID label to the clipboard and shows a clipbord notice under StrongParent.
    /// Its MissionClear clip runs at speed 2, so destroying it after length / 2 removes it when the
    /// faster clip ends.
    /// </summary>
    void Copy()
    {
        ClipboardHelper.SetClipBoard (otherMenuPopUp.FindChild ("Parent/EntryForm/Label").GetComponent<UILabel>().text);

        var clip = DpUtility.Clone((GameObject)Resources.Load("Prefab/clipbord"), GameObject.Find("StrongParent").transform).transform;
        clip.localPosition = new Vector3(-87,265,0f);
        clip.gameObject.SetActive(true);

        AnimationState animStateClip = clip.GetComponentInChildren<Animation>()["MissionClear"];
        animStateClip.speed = 2;

        Destroy(clip.gameObject, animStateClip.length / 2);
    }

    /// <summary>
    /// Same as Copy, but copies the friend-invite text and places the notice at a different
    /// position.
    /// </summary>
    void Copy2()
    {
        ClipboardHelper.SetClipBoard (otherMenuPopUp.FindChild ("Parent/friend/EntryForm/Label").GetComponent<UILabel>().text);

        var clip = DpUtility.Clone((GameObject)Resources.Load("Prefab/clipbord"), GameObject.Find("StrongParent").transform).transform;
        clip.localPosition = new Vector3(0,-80,0f);
        clip.gameObject.SetActive(true);

        AnimationState animStateClip = clip.GetComponentInChildren<Animation>()["MissionClear"];
        animStateClip.speed = 2;

        Destroy(clip.gameObject, animStateClip.length / 2);
    }
    public void OnButtonMenuNijidama()
    {

        GameObject btn = UIButton.current.gameObject;
        switch (UIButton.current.name)
        {
            case "ButtonClose":
                // Open() runs right after CloseOtherPage, so the top menu slides in while the
                // sub-page slides out. Open also clears delegateObj, so ClosedOtherPage sends no
                // callback.
                CloseOtherPage();
                Open();
                Share.get().sound.PlaySound(0, 27);
                break;
        }

    }

    /// <summary>
    /// Handles the options page. ButtonOn and ButtonOff are told apart by name, and the setting
    /// they affect by their parent's name (Stamina, Sprit or News).
    /// </summary>
    public void OnButtonMenuOption()
    {

        GameObject btn = UIButton.current.gameObject;

        switch (UIButton.current.name)
        {
            case "ButtonOn":
                switch (UIButton.current.transform.parent.name)
                {
                    case "Stamina":
                        Share.get().sound.PlaySound(0, 25);
                        Share.get().save.pushStamina = true;
                        // Stamina and Sprit rebuild local notifications after the flag changes, so
                        // the schedule follows the new setting. News only stores the flag.
                        GameObject.Find("LocalNotifi").GetComponent<gameLocalNotifi>().setLocalNotification();
                        SetSpriteButton(UIButton.current.transform.parent.gameObject, true);
                        break;

                    case "Sprit":
                        Share.get().sound.PlaySound(0, 25);
                        Share.get().save.pushSpilit = true;
                        GameObject.Find("LocalNotifi").GetComponent<gameLocalNotifi>().setLocalNotification();
                        SetSpriteButton(UIButton.current.transform.parent.gameObject, true);
                        break;

                    case "News":
                        Share.get().sound.PlaySound(0, 25);
                        Share.get().save.pushNews = true;
                        SetSpriteButton(UIButton.current.transform.parent.gameObject, true);
                        break;
                }
                break;

            case "ButtonOff":
                switch (UIButton.current.transform.parent.name)
                {
                    case "Stamina":
                        Share.get().sound.PlaySound(0, 25);
                        Share.get().save.pushStamina = false;
						GameObject.Find("LocalNotifi").GetComponent<gameLocalNotifi>().setLocalNotification();
                        SetSpriteButton(UIButton.current.transform.parent.gameObject, false);
                        break;

                    case "Sprit":
                        Share.get().sound.PlaySound(0, 25);
                        Share.get().save.pushSpilit = false;
						GameObject.Find("LocalNotifi").GetComponent<gameLocalNotifi>().setLocalNotification();
                        SetSpriteButton(UIButton.current.transform.parent.gameObject, false);
                        break;

                    case "News":
                        Share.get().sound.PlaySound(0, 25);
                        Share.get().save.pushNews = false;
                        SetSpriteButton(UIButton.current.transform.parent.gameObject, false);
                        break;
                }
                break;

            // Reads both slider values from the close button's siblings and writes them to the
            // save file before leaving the page.
            case "ButtonClose":

                Share.get().save.bgmVolume = btn.transform.parent.FindChild("music").GetComponent<UISlider>().value;
                Share.get().save.seVolume = btn.transform.parent.FindChild("se").GetComponent<UISlider>().value;
                Share.get().file.Save();
                CloseOtherPage();
                Open();
                Share.get().sound.PlaySound(0, 27);

                break;

        }
    }

    /// <summary>
    /// Colors the On/Off pair. With flg true, On gets but64_00 and Off gets but64_03. With flg
    /// false, On gets but64_03 and Off gets setSprite, which is then but64_01. Both the Background
    /// sprite and normalSprite are set, so the choice survives hover changes.
    /// </summary>
    void SetSpriteButton(GameObject obj, bool flg)
    {
        string setSprite = flg ? "but64_00" : "but64_01";
        obj.transform.FindChild("ButtonOn/Background").GetComponent<UISprite>().spriteName = !flg ? "but64_03" : setSprite;
        obj.transform.FindChild("ButtonOn").GetComponent<UIButton>().normalSprite = !flg ? "but64_03" : setSprite;

        obj.transform.FindChild("ButtonOff/Background").GetComponent<UISprite>().spriteName = flg ? "but64_03" : setSprite;
        obj.transform.FindChild("ButtonOff").GetComponent<UIButton>().normalSprite = flg ? "but64_03" : setSprite;
    }


    /// <summary>
    /// Called on each slider change, with the slider found through UIProgressBar.current. Both
    /// slider values are saved to file on every change.
    /// </summary>
    public void OnDragFinish()
    {
        GameObject btn = UIProgressBar.current.gameObject;
        switch (UIProgressBar.current.name)
        {
            case "music":
                Share.get().save.bgmVolume = btn.transform.parent.FindChild("music").GetComponent<UISlider>().value;
                // Music uses channels 12 and 13. The master volume is the value times 10,
                // truncated; for example, 0.75 becomes 7.
                Share.get().sound.setVolume(12, Share.get().save.bgmVolume);
                Share.get().sound.setMasterVolume(12, (int)(Share.get().save.bgmVolume * 10));

                Share.get().sound.setVolume(13, Share.get().save.bgmVolume);
                Share.get().sound.setMasterVolume(13, (int)(Share.get().save.bgmVolume * 10));
                break;
            case "se":
                Share.get().save.seVolume = btn.transform.parent.FindChild("se").GetComponent<UISlider>().value;
                // The SE volume is applied to channels 0 through 10 inclusive, eleven in all.
                for (int i = 0; i <= 10; i++)
                {
                    Share.get().sound.setVolume(i, Share.get().save.seVolume);
                    Share.get().sound.setMasterVolume(i, (int)(Share.get().save.seVolume * 10));
                }

                if (setInitDrag)
                {
                    Share.get().sound.PlaySound(0, 25);
                }
                setInitDrag = true;
                break;
        }
        Share.get().file.Save();
    }



    #region States

    void OnButtonMenuInfo()
    {
        switch (UIButton.current.name)
        {
            case "ButtonClose":
                CloseOtherPage(true);
                // When the page was opened through OpenInfo, ClosedOtherPage handles the return
                // through MenuController instead of reopening the top menu.
                if (!otherNoticeCall)
                {
                    Open();
                }
                Share.get().sound.PlaySound(0, 27);
                break;
        }
    }

    public void OnButtonMenuClose()
    {
        CloseOtherPage(true);
        Share.get().sound.PlaySound(0, 27);
    }

    void OnButtonMenuHelp()
    {
        switch (UIButton.current.name)
        {
            case "ButtonClose":
                CloseOtherPage(true);
                Open();
                Share.get().sound.PlaySound(0, 27);
                break;
        }
    }

    /// <summary>
    /// Dismisses the "posted" dialog. Taps on the whole UI root are blocked during the DialogMove2
    /// exit and restored by DilaySetCollider after the same clip length.
    /// </summary>
    void OnButtonFaceBookOk()
    {
        switch (UIButton.current.name)
        {
            case "OkButton":
                DpUtility.SetColliderInChildren(GameObject.Find("UI Root"), false);
                DpUtility.AnimationPlay(popupObj.animation, "DialogMove2");
                Destroy(popupObj, popupObj.animation["DialogMove2"].length);
                Invoke("DilaySetCollider", popupObj.animation["DialogMove2"].length);
                Share.get().sound.PlaySound(0, 26);
                break;
        }
    }

    void OnButtonFaceBook()
    {
        switch (UIButton.current.name)
        {
            // The OK branch schedules no collider restore itself. FaceBookAccessFeedNg does so on
            // failure, and on success the result dialog's OK does it through OnButtonFaceBookOk.
            case "OkButton":
                DpUtility.SetColliderInChildren(GameObject.Find("UI Root"), false);
                DpUtility.AnimationPlay(popupObj.animation, "DialogMove2");
                Destroy(popupObj, popupObj.animation["DialogMove2"].length);
                gameObject.GetComponent<FaceBoolAccess>().FeedMessage(SHARE_TEXT, gameObject, "FaceBookAccessFeed", "FaceBookAccessFeedNg");
                Share.get().sound.PlaySound(0, 26);
                break;

            case "CanselButton":
                DpUtility.SetColliderInChildren(GameObject.Find("UI Root"), false);
                DpUtility.AnimationPlay(popupObj.animation, "DialogMove2");
                Destroy(popupObj, popupObj.animation["DialogMove2"].length);
                Invoke("DilaySetCollider", popupObj.animation["DialogMove2"].length);
                Share.get().sound.PlaySound(0, 27);
                break;
        }
    }

    /// <summary>
    /// Serves the account page and every dialog raised from it, since those dialogs' buttons are
    /// wired back to this method. Each case is chosen by button name.
    /// </summary>
    void OnButtonMenuAccount()
    {
        switch (UIButton.current.name)
        {
            case "ButtonClose":
                CloseOtherPage();
                Open();
                Share.get().sound.PlaySound(0, 27);
                break;
            case "nameButton":
                // Takes the name typed into the form label and converts it with
                // Utility.GetUnicodeString. UI Root colliders stay off until the dialog's OK or
                // Cancel schedules DilaySetCollider.
                newName = UIButton.current.transform.parent.FindChild("EntryFormName/Label").GetComponent<UILabel>().text;
                newName = Utility.GetUnicodeString(newName);
                DpUtility.SetColliderInChildren(GameObject.Find("UI Root"), false);

                //名前が同じだったら
                if (Share.get().param.userData.nickName == newName)
                {
                    popupObj = DpUtility.Clone((GameObject)Resources.Load("Prefab/pop01"), PopUpParent, true);
                    popupObj.transform.FindChild("pop/text").GetComponent<UILabel>().text = "ニックネームに\n変更はありません。";

                    foreach (var child in popupObj.GetComponentsInChildren<UIButton>())
                    {
                        EventDelegate.Add(child.onClick, OnButtonMenuAccount);
                    }
                }
                else
                {
                    popupObj = DpUtility.Clone((GameObject)Resources.Load("Prefab/pop00"), PopUpParent, true);
                    popupObj.transform.FindChild("pop/text").GetComponent<UILabel>().text = string.Format("ニックネームを\n『{0}』\nに変更してよろしいですか？", newName);

                    //ポップアップ内ボタンイベント登録
                    foreach (var child in popupObj.GetComponentsInChildren<UIButton>())
                    {
                        EventDelegate.Add(child.onClick, OnButtonMenuAccount);
                    }
                }

                Share.get().sound.PlaySound(0, 25);
                break;

            // On success, ConnectDataTakeOk shows the takeover form, whose buttons also route
            // here.
            case "dataTakeButton":
                Share.get().sound.PlaySound(0, 25);
                GameUtility.SendTakeOver(gameObject, "ConnectDataTakeOk", "ConnectDataTakeNg");
                break;
            case "takeStart":

                // Builds a mailto link containing the takeover ID read from the visible form. The
                // subject and body are escaped so that newlines and Japanese text survive in the
                // URI.
                string mail = "sample@sample.com";
                string subject = "ドリバト！ 引継ID";

                string wkTransitionId = UnityEngine.GameObject.Find("title_pop00").transform.FindChild("Parent/EntryFormId/Label").GetComponent<UILabel>().text;

                string body = string.Format("引継ID\n{0}\n\n移行したい端末でドリバト！を起動後、\nタイトル画面で「データ引継」を選択し、\n引継ID、パスワードを入力してください。",wkTransitionId);

                body = System.Uri.EscapeDataString(body);
                subject = System.Uri.EscapeDataString(subject);
                Application.OpenURL("mailto:" + mail + "?subject=" + subject + "&body=" + body);

                Share.get().sound.PlaySound(0, 25);
                break;

            case "takeSend":

                // 送信データ生成
                string rckId = popupObj.transform.FindChild("Parent/EntryFormId/Label").GetComponent<UILabel>().text;
                string pass1 = popupObj.transform.FindChild("Parent/EntryFormPassword/Label").GetComponent<UIInput>().value;
                string pass2 = popupObj.transform.FindChild("Parent/EntryFormRePassword/Label").GetComponent<UIInput>().value;

                // The form's taps stay off until OnButtonTakeoverResult or
                // ConnectDataTakePasswerdError turns them back on.
                DpUtility.SetColliderInChildren(popupObj, false);

                string logMsg = "パスワードが一致しません。\nもう一度入力してください。";

                // Shift_JIS byte count equal to character count means every character is
                // single-byte. Example: "abc123" is 6 bytes and 6 characters and passes, while
                // "abcdeあ" is 6 characters but 7 bytes and fails.
                if (pass1.Length < 6 || System.Text.Encoding.GetEncoding("Shift_JIS").GetByteCount(pass1) != pass1.Length)
                {
                    logMsg = "半角英数字6文字～12文字で入力してください。";

                }

                // Only a matching password of at least six single-byte characters is sent. pass2
                // is sent, which here equals pass1. Any other input shows logMsg in a pop01
                // dialog.
                if (pass1 == pass2 && pass1.Length >= 6 && System.Text.Encoding.GetEncoding("Shift_JIS").GetByteCount(pass1) == pass1.Length)
                {
                    GameUtility.SendTakeOverRegist(gameObject, "ConnectDataTakePasswerd", "ConnectDataTakePasswerdError", rckId, pass2);
                }
                else
                {

                    takeResultObj = DpUtility.Clone((GameObject)Resources.Load("Prefab/pop01"), PopUpParent, true);
                    takeResultObj.transform.FindChild("pop/text").GetComponent<UILabel>().text = logMsg;

                    foreach (var child in takeResultObj.GetComponentsInChildren<UIButton>())
                    {
                        EventDelegate.Add(child.onClick, OnButtonTakeoverResult);
                    }
                }

                break;

            case "takeClose":
                // Plays DialogMove1 on the form, deactivates it via PopupDisable after one clip
                // length, and reopens the top menu at once.
                DpUtility.AnimationPlay(popupObj.animation, "DialogMove1");
                Invoke("PopupDisable", popupObj.animation["DialogMove1"].length);
                Open();
                Share.get().sound.PlaySound(0, 27);
                break;

            // Opens a mailto draft that carries the share text as its body.
            case "MailButton":

                string email = "sample@sample.com";
                string subject2 = "件名を入力";
                string body2 = SHARE_TEXT;
                body2 = System.Uri.EscapeDataString(body2);
                subject2 = System.Uri.EscapeDataString(subject2);
                Application.OpenURL("mailto:" + email + "?subject=" + subject2 + "&body=" + body2);
                Share.get().sound.PlaySound(0, 25);

                break;
            case "TwitterButton":
                Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(SHARE_TEXT));
                Share.get().sound.PlaySound(0, 25);
                break;
            case "FBButton":
                gameObject.GetComponent<FaceBoolAccess>().FaceBookInit(gameObject, "FaceBookAccessInit", "FaceBookAccessInitNg");
                Share.get().sound.PlaySound(0, 25);
                break;
            case "LineButton":
                // The share text is URL-encoded as UTF-8 for the LINE message link.
                Application.OpenURL("http://line.naver.jp/R/msg/text/?" + WWW.EscapeURL(SHARE_TEXT, System.Text.Encoding.UTF8));
                Share.get().sound.PlaySound(0, 25);
                break;
            //ポップアップOKボタン
            case "OkButton":

                // The check relies on the cloned dialog being named pop01. That branch just
                // dismisses the dialog, while pop00 is the rename confirmation.
                if (popupObj.name == "pop01")
                {
                    DpUtility.AnimationPlay(popupObj.animation, "DialogMove2");
                    Destroy(popupObj, popupObj.animation["DialogMove2"].length);

                    DpUtility.SetColliderInChildren(GameObject.Find("UI Root"), false);
                }
                else
                {
                    DpUtility.AnimationPlay(popupObj.animation, "DialogMove2");
                    Destroy(popupObj, popupObj.animation["DialogMove2"].length);

                    // The name is saved here, because ConnectNickNameOk applies tmpNickName rather
                    // than newName.
                    tmpNickName = newName;

                    DpUtility.SetColliderInChildren(GameObject.Find("UI Root"), false);
                    GameUtility.SendNickName(gameObject, "ConnectNickNameOk", "MenuConnectError", newName);
                }
                // popupObj is still usable here, since Destroy is delayed by the clip length. Taps
                // return at the same moment the dialog is removed.
                Invoke("DilaySetCollider", popupObj.animation["DialogMove2"].length);
                Share.get().sound.PlaySound(0, 26);

                break;

            case "CanselButton":
                DpUtility.SetColliderInChildren(GameObject.Find("UI Root"), false);
                DpUtility.AnimationPlay(popupObj.animation, "DialogMove2");
                Destroy(popupObj, popupObj.animation["DialogMove2"].length);
                Invoke("DilaySetCollider", popupObj.animation["DialogMove2"].length);
                Share.get().sound.PlaySound(0, 27);
                break;

        }
    }

    /// <summary>
    /// Re-enables every collider under UI Root. It is scheduled after dialog exits, so taps return
    /// once the dialog is gone.
    /// </summary>
    void DilaySetCollider()
    {
        DpUtility.SetColliderInChildren(GameObject.Find("UI Root"), true);
    }

    /// <summary>
    /// Closes the takeover result dialog and makes the takeover form in popupObj tappable again.
    /// </summary>
    void OnButtonTakeoverResult()
    {
        DpUtility.AnimationPlay(takeResultObj.animation, "DialogMove2");
        Destroy(takeResultObj, takeResultObj.animation["DialogMove2"].length);
        Share.get().sound.PlaySound(0, 25);

        DpUtility.SetColliderInChildren(popupObj, true);
    }

    void PopupDisable()
    {
        popupObj.SetActive(false);
    }

    void OnButtonMenuSerial()
    {
        switch (UIButton.current.name)
        {
            case "ButtonClose":
                CloseOtherPage();
                Open();
                Share.get().sound.PlaySound(0, 27);
                break;
        }
    }

    /// <summary>
    /// Close handler for plain sub-pages, such as the dictionary page opened in ConnectPic.
    /// </summary>
    public void OnButtonClose()
    {
        switch (UIButton.current.name)
        {
            case "ButtonClose":
                CloseOtherPage();
                Open();
                Share.get().sound.PlaySound(0, 27);
                break;
        }
    }


    /// <summary>
    /// Expects a name of the form item_N and parses the text after its first five characters as the
    /// list index. It opens card master id N + 1 only when that entry is marked as found. Example:
    /// item_4 checks index 4 and shows card 5.
    /// </summary>
    public void SetCardDetailPic(GameObject obj)
    {
        GameObject cardDetailObj;

        cardDetailObj = UnityEngine.GameObject.Find("MenuParent").transform.FindChild("card_detail").gameObject;

        if (obj.name.LastIndexOf("item_") >= 0)
        {
            string startPut = "item_";
            int makecnt = int.Parse(obj.name.Substring(startPut.Length));
            List<PictorialBooksList.PictorialBooks> iziki = gameObject.GetComponent<PictorialBooksList>().list;

            //すでに見つけた
            if (iziki[makecnt].isOpen)
            {
                Param.CardData data = GameUtility.GetCardMasterData(makecnt + 1, 1);
                //カード設定
                cardDetailObj.GetComponent<CardDetail>().OpenPage("menu_dictionary", data, false, gameObject, "CardDetailEnd");
                MenuController.PopUpBlind(false, true);
            }
        }
    }

    /// <summary>
    /// Passed to CardDetail.OpenPage as its return method. It turns the popup blind back on.
    /// </summary>
    void CardDetailEnd()
    {
        MenuController.PopUpBlind(true);
    }

    void SetPageEnable(int page)
    {
    }

    #endregion

    #region Garbage
    /// <summary>
    /// Fades the blind in and hides the header.
    /// </summary>
    public void PageInit(string pageName)
    {
        Blind.StartFade(true);
        gameObject.GetComponent<MenuController>().HeaderActive(false);
    }

    /// <summary>
    /// Entry point for opening the news page from outside the menu; an empty url means the default
    /// notice page. If the news or help page is already active, the web view is reloaded in place.
    /// Otherwise the news page is opened. Either way, otherNoticeCall is set.
    /// </summary>
    public void OpenInfo(string url = "")
    {
        if (url != string.Empty)
        {
            webViewPath = url;
        }
        else
        {
            webViewPath = Share.get().save.GetDommein() + "home/notice/main";
        }


        // PopUpParent is looked up here, because this path can run before Open ever has.
        if (PopUpParent == null)
        {
            PopUpParent = UnityEngine.GameObject.Find("PopUpParent").transform;
        }

        if (PopUpParent.Find("menu_news").gameObject.activeSelf || PopUpParent.Find("menu_help").gameObject.activeSelf)
        {
            gameObject.GetComponent<WebViewController>().OpenWebView(webViewPath);
            gameObject.GetComponent<WebViewController>().SetMargineObject(otherMenuPopUp.FindChild("Parent/bg").gameObject);
        }
        else
        {
            OpenOtherPage("menu_news", "OnButtonMenuInfo", true);
        }

        otherNoticeCall = true;
        Share.get().sound.PlaySound(0, 25);
        MenuController.PopUpBlind(true);
    }


    void ReturnToTitle()
    {
        Share.get().sceneManager.SetScene("Title");
    }

    /// <summary>
    /// Replaces the account page with title_pop00, an existing object under PopUpParent, and wires
    /// its buttons to OnButtonMenuAccount.
    /// </summary>
    void ConnectDataTakeOk()
    {
        CloseOtherPage(false);

        popupObj = PopUpParent.transform.FindChild("title_pop00").gameObject;
        popupObj.SetActive(true);
        DpUtility.AnimationPlay(popupObj.animation, "DialogMove1", false);

        foreach (var child in popupObj.GetComponentsInChildren<UIButton>())
        {
            EventDelegate.Add(child.onClick, OnButtonMenuAccount);
        }

        if (NetUtility.jsonData != null)
        {
            string rckId = string.Empty;
            // Every list element writes move_id into the same variable, so the last element's
            // value is shown.
            for (int i = 0; i < NetUtility.jsonData.list.Count; i++)
            {
                NetUtility.jsonData.list[i].GetField(ref rckId, "move_id");
            }
            popupObj.transform.FindChild("Parent/EntryFormId/Label").GetComponent<UILabel>().text = rckId;
        }
    }

    void ConnectDataTakeNg()
    {
    }

    private void ConnectDataTakePasswerdError()
    {
        DpUtility.SetColliderInChildren(popupObj, true);
    }

    /// <summary>
    /// Shows the takeover success dialog. The expiry text comes from the first list element's
    /// expiration_date, starting from a placeholder that GetField overwrites.
    /// </summary>
    void ConnectDataTakePasswerd()
    {
        //ポップアップ生成
        takeResultObj = DpUtility.Clone((GameObject)Resources.Load("Prefab/pop02"), PopUpParent, true);

        string passerdExpirationDate = "2099/99/99";
        NetUtility.jsonData.list[0].GetField (ref passerdExpirationDate, "expiration_date");

        takeResultObj.transform.FindChild("pop/text").GetComponent<UILabel>().text = string.Format ("パスワードの設定が完了しました。\n\n他端末でアカウントを引き継いでプレイする場合は、\nアプリをダウンロードして、\nタイトル画面の「引き継ぎ」から\nこちらのID・パスワードを入力してください。\n\n※このパスワードは\n{0}まで有効です。",
                                                                                                    passerdExpirationDate);

        foreach (var child in takeResultObj.GetComponentsInChildren<UIButton>())
        {
            EventDelegate.Add(child.onClick, OnButtonTakeoverResult);
        }
    }

    /// <summary>
    /// Commits the pending name, refreshes the header and shows a pop01 notice. That notice's OK
    /// goes through OnButtonMenuAccount's pop01 branch.
    /// </summary>
    void ConnectNickNameOk()
    {

        Share.get().param.userData.nickName = tmpNickName;
        gameObject.GetComponent<MenuController>().UpdateHeader();

        popupObj = DpUtility.Clone((GameObject)Resources.Load("Prefab/pop01"), PopUpParent, true);
        popupObj.transform.FindChild("pop/text").GetComponent<UILabel>().text = "ニックネームの変更が\n完了しました。";

        foreach (var child in popupObj.GetComponentsInChildren<UIButton>())
        {
            EventDelegate.Add(child.onClick, OnButtonMenuAccount);
        }
    }

    void ConnectNickNameNG()
    {
        Share.get().param.userData.nickName = tmpNickName;
    }

    /// <summary>
    /// Rebuilds the dictionary with one unfound entry per card table row. Each returned card_id
    /// then marks index card_id - 1 as found; for example, card_id 1 marks index 0.
    /// </summary>
    void ConnectPic()
    {
		int cardTableLength = Share.get ().dataTableManager.cardTable.Length;

        int getNum = 0;

        PictorialBooksList list = gameObject.GetComponent<PictorialBooksList>();
        list.list.Clear();
		for (int i = 0; i < cardTableLength; i++)
        {
            list.list.Add(new PictorialBooksList.PictorialBooks());
        }

		NetUtility.jsonData.list[0].GetField(ref getNum, "get_count");

        // The loop reads main entries 0 to get_count - 1, so the main array is expected to hold at
        // least get_count items.
        for (int i = 0; i < getNum; i++)
        {
            var al1 = NetUtility.jsonData.list[0].GetField("main");
            if (al1 != null)
            {
                int cardNo = 0;
                al1.list[i].GetField(ref cardNo, "card_id");

                var wkData = list.list[cardNo - 1];
                wkData.isOpen = true;
                list.list[cardNo - 1] = wkData;
            }
        }

        //リスト設定
        var wkPopUpParent = PopUpParent.Find("menu_dictionary/Parent/");
        // The counter shows found over total, for example 37/120.
        wkPopUpParent.Find("comment/Sprite/follow_num").GetComponent<UILabel>().text = getNum + "/" + cardTableLength;

        // The list's scroll view, item template and grid must be assigned before ListClear and
        // Init.
        var wkParent = wkPopUpParent.Find("Scroll View");
        list.ScrollView = wkParent.gameObject;
        list.item = wkParent.Find("item");
        list.grid = wkParent.Find("grid");
        list.specialItem = null;
        list.ListClear();
        list.Init(true, 0.0f, true);

        Close();
        OpenOtherPage("menu_dictionary", "OnButtonClose");

        Share.get().sceneManager.ConnectScreenFinish();
    }

    void ConnectPicError()
    {
    }

    void ConnectOtherPageFollow()
    {
        Close();
        FollowList obj = GameObject.Find("PopUpParent").transform.FindChild("menu_followlist").GetComponent<FollowList>();
        obj.Open();
        Share.get().sceneManager.ConnectScreenFinish();
    }

    /// <summary>
    /// Opens the serial code page and refills InfometionList from the returned ids. Titles and end
    /// dates are looked up in the serial code table. A null response leaves the list empty before
    /// SerialList.Init reads it.
    /// </summary>
    void ConnectSerial()
    {
        Close();
        OpenOtherPage("menu_SerialCode", "OnButtonMenuSerial");

        JSONObject json = NetUtility.jsonData;
        Share.get().param.InfometionList.Clear();
        if (json != null)
        {
            for (int i = 0; i < json.list.Count; i++)
            {
                Param.Infomation Infomation = new Param.Infomation();

                int serialCode = 0;
                json.list[i].GetField(ref serialCode, "id");

                Infomation.id = serialCode;
                Infomation.title = Share.get().dataTableManager.GetSerialCodeList(serialCode).title;
                Infomation.end_date = Share.get().dataTableManager.GetSerialCodeList(serialCode).end_at;

                Share.get().param.InfometionList.Add(Infomation);

            }
        }
        GameObject.Find("PopUpParent").transform.FindChild("menu_SerialCode").GetComponent<SerialList>().Init();
    }

    void ConnectItemData()
    {
        // Narrows jsonData to its first element before Connect.ConnectItem runs, so ConnectItem
        // sees that element.
        NetUtility.jsonData = NetUtility.jsonData.list[0];
        Connect.ConnectItem();
        Close();
        ItemList list = GameObject.Find("PopUpParent").transform.FindChild("menu_itemlist").GetComponent<ItemList>();
        list.Open(gameObject, "BackToTheMenu");
        Share.get().sceneManager.ConnectScreenFinish();
    }

    /// <summary>
    /// Same as ConnectItemData but leaves the top menu as it is.
    /// </summary>
    void ConnectWebOpenItemData()
    {
        NetUtility.jsonData = NetUtility.jsonData.list[0];
        Connect.ConnectItem();
        ItemList list = GameObject.Find("PopUpParent").transform.FindChild("menu_itemlist").GetComponent<ItemList>();
        list.Open(gameObject, "BackToTheMenu");
        Share.get().sceneManager.ConnectScreenFinish();
    }

    /// <summary>
    /// After Facebook initializes, every UI Root collider is turned off and then only the new
    /// confirm dialog's colliders are turned on. This leaves that dialog as the only tappable
    /// element.
    /// </summary>
    void FaceBookAccessInit()
    {
        DpUtility.SetColliderInChildren(GameObject.Find("UI Root"), false);

        //ポップアップ生成
        popupObj = DpUtility.Clone((GameObject)Resources.Load("Prefab/pop00"), PopUpParent, true);
        popupObj.transform.FindChild("pop/text").GetComponent<UILabel>().text = "FaceBookに投稿をしても\nよろしいですか。";

        DpUtility.SetColliderInChildren(popupObj, true);
        foreach (var child in popupObj.GetComponentsInChildren<UIButton>())
        {
            EventDelegate.Add(child.onClick, OnButtonFaceBook);
        }
    }

    void FaceBookAccessInitNg()
    {
    }

    /// <summary>
    /// Shows the success notice. Its OK button closes it and restores taps.
    /// </summary>
    void FaceBookAccessFeed()
    {
        //ポップアップ生成
        popupObj = DpUtility.Clone((GameObject)Resources.Load("Prefab/pop01"), PopUpParent, true);
        popupObj.transform.FindChild("pop/text").GetComponent<UILabel>().text = "FaceBookに投稿しました！";

        foreach (var child in popupObj.GetComponentsInChildren<UIButton>())
        {
            EventDelegate.Add(child.onClick, OnButtonFaceBookOk);
        }
    }

    void FaceBookAccessFeedNg()
    {
        // Taps are restored after a short 0.01 s delay, because the OK branch of OnButtonFaceBook
        // left them off.
        Invoke("DilaySetCollider", 0.01f);
    }

    #endregion



}
