/*
 * Runs the in-quest purchase flow for the premium currency: an age gate, a server check of the
 * monthly spending limit, the product list and the purchase callbacks. Open either calls
 * InitPahase at once when the saved ageCheck is 3, or shows the age dialog. The age and limit
 * answers come back through callbacks that are passed to GameUtility as method-name strings
 * (ConnectQuestAgeChekOk, PurchaseCheckOk). The store overrides PriceOk and BuyOk lead to
 * SetShopPage and, through a server purchase call, to ShopBuyConnectOk. selItemNum, together with
 * the ShopList component's itemList and ageLimitPhachese, is shared across these steps, so OnItem
 * must pick an item before BuyOk runs.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class QuestShop : Shop
{
    private const int IOS_TYPE = 1;
    private const int ANDROID_TYPE = 2;

    private GameObject shopDlg;
    /// <summary>
    /// Current result or error popup cloned from Prefab/pop01; the close handlers check it for null
    /// and for a running animation before tearing it down.
    /// </summary>
    private GameObject popupObj;
    /// <summary>
    /// Dialog being slid out by AnimationPlayReverse and later hidden by the AnimationPopupDisable
    /// timer; only one can be pending, as a second reverse call before the timer fires replaces it.
    /// </summary>
    private GameObject closePopupObj;
    private Transform parent;

    /// <summary>
    /// Index into ShopList.itemList of the product tapped in OnItem, read again by BuyOk and
    /// ShopBuyConnectOk.
    /// </summary>
    private int selItemNum;
    /// <summary>
    /// Remaining monthly purchase amount, taken from the server field "rest" and reduced after each
    /// purchase; it is mirrored into ShopList.ageLimitPhachese.
    /// </summary>
    private int ageLimitPhachese;

    public void Open()
    {
        // ShopList is added on demand so the many GetComponent<ShopList>() calls below always find
        // one.
        if (this.gameObject.GetComponent<ShopList>() == null)
        {
            this.gameObject.AddComponent("ShopList");
        }

        parent = GameObject.Find("PopUpParent").transform;

        if (this.GetComponent<Shop>() == null)
        {
            this.gameObject.AddComponent("Shop");
        }

        // An ageCheck of 3 skips the age dialog: the limit is set to 9999999 and InitPahase runs
        // at once. Otherwise shop_pop00 opens with colliders on and every button in it routed to
        // OnButtonAgeCheck, which branches on the pressed button's name.
        if (Share.get().save.ageCheck == 3)
        {
            this.gameObject.GetComponent<ShopList>().ageLimitPhachese = 9999999;
            InitPahase();
        }
        else
        {
            parent.Find("shop_pop00").gameObject.SetActive(true);
            DpUtility.SetBoxColliderInChildren(parent.Find("shop_pop00").gameObject, true);
            DpUtility.AnimationPlay(parent.Find("shop_pop00/shop_pop00").animation, "DialogMove2");
            foreach (UIButton button_ in parent.Find("shop_pop00").gameObject.GetComponentsInChildren<UIButton>())
            {
                EventDelegate.Add(button_.onClick, OnButtonAgeCheck);
            }
        }
    }

    /// <summary>
    /// Handles the answer to the parental-permission question shown by PurchaseCheckOk; the two
    /// answers are told apart by UIButton.current.name.
    /// </summary>
    public void OnButtonPurchaseCheck()
    {
        switch (UIButton.current.name)
        {
        case "ageButtonYes":
            // Yes: the permission dialog slides out, and InitPahase is delayed by that same
            // animation length so it starts only after the dialog is gone.
            AnimationPlayReverse(parent.transform.Find("shop_pop01/shop_pop01").gameObject, "DialogMove2");
            DpUtility.SetColliderInChildren(parent.transform.Find("shop_nijidama").gameObject, true);
            Invoke("InitPahase", parent.transform.Find("shop_pop01/shop_pop01").gameObject.animation["DialogMove2"].length);
            Share.get().sound.PlaySound(SoundManager.TYPE.SE, (int)QuestData.SE.CLICK_OK);
            break;
        case "ageButtonNo":
            // No: the permission dialog closes and shop_pop03 is reused with a message that
            // under-20 users need a parent's permission; its buttons lead to OnButtonBack.
            AnimationPlayReverse(parent.transform.Find("shop_pop01/shop_pop01").gameObject, "DialogMove2");
            DpUtility.SetColliderInChildren(parent.transform.Find("shop_pop01/shop_pop01").gameObject, false);
            //購入の方は「shop_pop03」を使ってください。
            parent.transform.Find("shop_pop03").gameObject.SetActive(true);
            DpUtility.SetBoxColliderInChildren(parent.transform.Find("shop_pop03").gameObject, true);
            DpUtility.AnimationPlay(parent.transform.Find("shop_pop03/shop_pop03").animation, "DialogMove2");
            parent.transform.Find("shop_pop03/shop_pop03/text").GetComponent<UILabel>().text = "20歳未満（みまん）の方は、\n「おとうさん」や「おかあさん」からの\nおゆるしがなければ虹玉を買えません。\n\nおゆるしをもらってから買ってくださいね。\n";
            foreach (UIButton button_ in parent.transform.Find("shop_pop03").gameObject.GetComponentsInChildren<UIButton>())
            {
                EventDelegate.Add(button_.onClick, OnButtonBack);
            }
            Share.get().sound.PlaySound(SoundManager.TYPE.SE, (int)QuestData.SE.CLICK_S2);
            break;
        }
    }

    /// <summary>
    /// Closes shop_pop03, reached from both the refusal path and the limit-reached path, and hands
    /// control back to QuestDialog.ContinuePopOpen.
    /// </summary>
    public void OnButtonBack()
    {
        AnimationPlayReverse(parent.transform.Find("shop_pop03/shop_pop03").gameObject, "DialogMove2");
        DpUtility.SetColliderInChildren(parent.transform.Find("shop_pop03/shop_pop03").gameObject, false);
        GetComponent<QuestDialog>().ContinuePopOpen();
    }

    /// <summary>
    /// Saves the chosen age band as ageCheck 1, 2 or 3 and reports it to the server, with
    /// ConnectQuestAgeChekOk as the callback for both outcomes. Only ButtonAge0 and ButtonAge1 show
    /// the connect screen; ButtonAge2 also sets the ShopList limit to 9999999 before sending.
    /// </summary>
    public void OnButtonAgeCheck()
    {
        switch (UIButton.current.name)
        {
        case "ButtonAge0":
            Share.get().sound.PlaySound(SoundManager.TYPE.SE,(int)QuestData.SE.CLICK_S);
            Share.get().sceneManager.ConnectScreen();
            Share.get().save.ageCheck = 1;
            GameUtility.SendAgeUpdate(this.gameObject, "ConnectQuestAgeChekOk", "ConnectQuestAgeChekOk", Share.get().save.ageCheck);
            break;
        case "ButtonAge1":
            Share.get().sound.PlaySound(SoundManager.TYPE.SE,(int)QuestData.SE.CLICK_S);
            Share.get().sceneManager.ConnectScreen();
            Share.get().save.ageCheck = 2;
            GameUtility.SendAgeUpdate(this.gameObject, "ConnectQuestAgeChekOk", "ConnectQuestAgeChekOk", Share.get().save.ageCheck);
            break;
        case "ButtonAge2":
            Share.get().sound.PlaySound(SoundManager.TYPE.SE,(int)QuestData.SE.CLICK_S);
            Share.get().save.ageCheck = 3;
            this.gameObject.GetComponent<ShopList>().ageLimitPhachese = 9999999;
            GameUtility.SendAgeUpdate(this.gameObject, "ConnectQuestAgeChekOk", "ConnectQuestAgeChekOk", Share.get().save.ageCheck);
            break;
        }
    }

    /// <summary>
    /// Closes a popup raised during store setup: it plays DialogMove2 in reverse and is destroyed
    /// once that clip's length has passed, with colliders cut at once so it can't be tapped while
    /// leaving. Unlike OnButtonClose, it leaves the shop_nijidama list as it is.
    /// </summary>
    void OnButtonInitClose()
    {
        if (popupObj != null && !popupObj.animation.isPlaying)
        {
            DpUtility.AnimationPlay(popupObj.animation, "DialogMove2", true);
            GameObject.Destroy(popupObj, popupObj.animation["DialogMove2"].length);

            DpUtility.SetColliderInChildren(popupObj, false);

            GetComponent<QuestDialog>().ContinuePopOpen();
        }
    }

    /// <summary>
    /// Closes the current popup and also slides the shop_nijidama list out, deactivating it through
    /// CloseNijiPopup after DialogMove1's length. The isPlaying check ignores taps while the popup
    /// is still animating.
    /// </summary>
    public void OnButtonClose()
    {
        if (popupObj != null && !popupObj.animation.isPlaying)
        {
            DpUtility.AnimationPlay(popupObj.animation, "DialogMove2", true);
            GameObject.Destroy(popupObj, popupObj.animation["DialogMove2"].length);
            DpUtility.SetColliderInChildren(popupObj, false);
            DpUtility.AnimationPlay(parent.transform.Find("shop_nijidama/shop_nijidama").animation, "DialogMove1", true);
            Invoke("CloseNijiPopup", parent.transform.Find("shop_nijidama/shop_nijidama").animation["DialogMove1"].length);
            DpUtility.SetColliderInChildren(parent.transform.Find("shop_nijidama").gameObject, false);
            GetComponent<QuestDialog>().ContinuePopOpen();
        }
    }
    
    /// <summary>
    /// Takes the same steps as OnButtonClose, wired to the purchase-complete popup.
    /// </summary>
    public void OnButtonBuyClose()
    {
        if (popupObj != null && !popupObj.animation.isPlaying)
        {
            DpUtility.AnimationPlay(popupObj.animation, "DialogMove2", true);
            GameObject.Destroy(popupObj, popupObj.animation["DialogMove2"].length);
            DpUtility.SetColliderInChildren(popupObj, false);
            DpUtility.AnimationPlay(parent.transform.Find("shop_nijidama/shop_nijidama").animation, "DialogMove1", true);
            Invoke("CloseNijiPopup", parent.transform.Find("shop_nijidama/shop_nijidama").animation["DialogMove1"].length);
            DpUtility.SetColliderInChildren(parent.transform.Find("shop_nijidama").gameObject, false);
            GetComponent<QuestDialog>().ContinuePopOpen();
        }
    }

    protected override void Init()
    {
        // Passes callback_ShopConnect as a method name on this object, together with androidKey
        // from the base Shop.
        Share.get().store.Init(this.gameObject, "callback_ShopConnect", androidKey);
    }

    
    /// <summary>
    /// Temporary row that joins a shop table entry (count, count_sub, id) with the store's price
    /// and name before it is copied into ShopList.ItemBuy.
    /// </summary>
    struct shopItem
    {
        public int itemCount;
        public int price;
        public int addItem;
        public int num;
        public string name;
        public shopItem(int cnt, int pri, int add, int n, string str)
        {
            itemCount = cnt;
            price = pri;
            addItem = add;
            num = n;
            name = str;
        }
    }
    
    private void SetShopPage()
    {
        //shop用のリスト
        this.gameObject.GetComponent<ShopList>().itemList.Clear();
        //アイテム表示用にわざわざソートしてやる
        SortedList tmpList = new SortedList();
        // Keeps only active ANDROID_TYPE rows that the store also returned a product for, matched
        // by product_id. Keying by order sorts them, e.g. orders 3, 1, 2 come out as 1, 2, 3; two
        // kept rows with the same order would make SortedList.Add throw ArgumentException.
        for (int i = 0; i < Share.get().dataTableManager.shopTable.Length; i++)
        {
            SHOP shp = Share.get().dataTableManager.shopTable[i];
            if (shp.platform_id != ANDROID_TYPE || shp.active_flag != 1)
            {
                continue;
            }
            for (int n = 0; n < BaseIStore.itemList.Count; n++)
            {
                if (((BaseIStore.Item)BaseIStore.itemList[n]).product == shp.product_id)
                {
                    tmpList.Add(shp.order, new shopItem(shp.count, ((BaseIStore.Item)BaseIStore.itemList[n]).price, shp.count_sub, shp.id, ((BaseIStore.Item)BaseIStore.itemList[n]).name));
                    break;
                }
            }
        }
        foreach (shopItem shp in tmpList.Values)
        {
            this.gameObject.GetComponent<ShopList>().itemList.Add(new ShopList.ItemBuy(shp.itemCount,	shp.price, shp.addItem, shp.num, shp.name));
        }
        // The panel is shown and its scroll view parts are handed to ShopList before Init(true)
        // builds the list. Every button found under shop_nijidama after that is routed to OnItem.
        parent.transform.Find("shop_nijidama").gameObject.SetActive(true);
        DpUtility.SetColliderInChildren(parent.transform.Find("shop_nijidama").gameObject, true);
        DpUtility.AnimationPlay(parent.transform.Find("shop_nijidama/shop_nijidama").animation, "DialogMove1");
        {
            GameObject scroll = parent.transform.Find("shop_nijidama/shop_nijidama/Scroll View").gameObject;
            this.gameObject.GetComponent<ShopList>().ScrollView = scroll;
            this.gameObject.GetComponent<ShopList>().item = scroll.transform.Find("item");
            this.gameObject.GetComponent<ShopList>().grid = scroll.transform.Find("grid");
            this.gameObject.GetComponent<ShopList>().specialItem = null;			// なし
            this.gameObject.GetComponent<ShopList>().scene = ShopList.SCENE_QUEST;

            this.gameObject.GetComponent<ShopList>().Init(true);
            foreach (UIButton button_ in parent.transform.Find("shop_nijidama").GetComponentsInChildren<UIButton>())
            {
                EventDelegate.Add(button_.onClick, OnItem);
            }
        }
    }

    public void OnItem()
    {
        switch (UIButton.current.name)
        {
        case "nijidamaBuy":
            Share.get().sound.PlaySound(SoundManager.TYPE.SE,(int)QuestData.SE.CLICK_S);
            // The index comes from the button's grandparent name after the first underscore, e.g.
            // "item_2" gives 2. That row's num is matched against shopTable ids to get the
            // product_id sent to store.buy, and the list colliders go off so nothing else can be
            // tapped while the purchase is pending.
            selItemNum = int.Parse(UIButton.current.gameObject.transform.parent.parent.name.Split ('_') [1]);
            DpUtility.SetColliderInChildren(parent.transform.Find("shop_nijidama").gameObject, false);
            Share.get().store.buy(Array.Find(Share.get().dataTableManager.shopTable, s => s.id == ((ShopList.ItemBuy)this.gameObject.GetComponent<ShopList>().itemList[selItemNum]).num).product_id);
            break;
        case "ButtonClose":
            DpUtility.AnimationPlay(parent.transform.Find("shop_nijidama/shop_nijidama").animation, "DialogMove1", true);
            Invoke("CloseNijiPopup", parent.transform.Find("shop_nijidama/shop_nijidama").animation["DialogMove1"].length);
            DpUtility.SetColliderInChildren(parent.transform.Find("shop_nijidama").gameObject, false);
            GetComponent<QuestDialog>().ContinuePopOpen();
            break;
        case "Sprite":
            // Opens a help page under the domain returned by save.GetDommein().
            Application.OpenURL(Share.get().save.GetDommein() + "home/help/regal_representation_outside");
            break;
        }
    }

    void CloseNijiPopup()
    {
        parent.transform.Find("shop_nijidama").gameObject.SetActive(false);
    }

    /// <summary>
    /// Confirms a purchase on the server side. Each entry in nonconsumeList is queued for
    /// consumption after 0.5 seconds. The selected item's itemCount is then added to diamond and
    /// its itemProce is taken off the remaining limit, e.g. 5000 minus 1200 leaves 3800. That value
    /// is copied into this class's field before the list is rebuilt and a purchase-complete popup
    /// is shown.
    /// </summary>
    void ShopBuyConnectOk()
    {
        for (int i = 0; i < BaseIStore.nonconsumeList.Count; i++)
        {
            Share.get().store.InvokeConsume(Share.get().store.NonconsumeProductID(i), 0.5f);
        }

        //受け取ったﾃﾞｰﾀの処理
        ShopList.ItemBuy currentItem = (ShopList.ItemBuy)this.gameObject.GetComponent<ShopList>().itemList[selItemNum];

        Share.get().param.userData.diamond += currentItem.itemCount;
        this.gameObject.GetComponent<ShopList>().ageLimitPhachese -= currentItem.itemProce;
        ageLimitPhachese = this.gameObject.GetComponent<ShopList>().ageLimitPhachese;

        this.gameObject.GetComponent<ShopList>().Init(true);
        popupObj = DpUtility.Clone(Resources.Load("Prefab/pop01") as GameObject, GameObject.Find("PopUpParent").transform);
        popupObj.transform.Find("pop/text").GetComponent<UILabel>().text = "購入が完了しました。\n";
        foreach (UIButton button_ in popupObj.GetComponentsInChildren<UIButton>())
        {
            EventDelegate.Add(button_.onClick, OnButtonBuyClose);
        }
    }

    /// <summary>
    /// Plays the named clip backwards on obj with box colliders off. After the clip length, the
    /// scheduled method hides obj's parent and turns the colliders back on; both values of blind
    /// take these same steps.
    /// </summary>
    void AnimationPlayReverse(GameObject obj, string name, bool blind = true)
    {
        closePopupObj = obj;
        DpUtility.SetBoxColliderInChildren(closePopupObj, false);
        DpUtility.AnimationPlay(obj.animation, name, true);
        if (blind)
        {
            Invoke("AnimationPopupDisable", obj.animation[name].length);
        }
        else
        {
            Invoke("AnimationPopupDisable2", obj.animation[name].length);
        }
    }

    void AnimationPopupDisable()
    {
        // Hides the parent, not closePopupObj itself, because dialogs are nested as X/X; colliders
        // are restored so the dialog can be used when it is shown again.
        if (closePopupObj.activeSelf)
        {
            closePopupObj.transform.parent.gameObject.SetActive(false);
        }
        DpUtility.SetBoxColliderInChildren(closePopupObj, true);
    }

    void AnimationPopupDisable2()
    {
        if (closePopupObj.activeSelf)
        {
            closePopupObj.transform.parent.gameObject.SetActive(false);
        }
        //コライダーのONOFF
        DpUtility.SetBoxColliderInChildren(closePopupObj, true);
    }

	//年齢認証
    void ConnectQuestAgeChekOk()
    {
        // With ageCheck 3 the dialog closes and the shop opens at once; any other age asks the
        // server for the remaining monthly amount, and the answer arrives in PurchaseCheckOk.
        if (Share.get().save.ageCheck == 3)
        {
            Share.get().sceneManager.ConnectScreenFinish();
            AnimationPlayReverse(parent.transform.Find("shop_pop00/shop_pop00").gameObject, "DialogMove2");
            this.gameObject.GetComponent<ShopList>().ageLimitPhachese = 9999999;
            InitPahase();
        }
        else
        {
            GameUtility.SendPurchaseCheck(this.gameObject, "PurchaseCheckOk", "PurchaseCheckOk");
        }
    }
	
    void PurchaseCheckOk()
    {
        // Reads "rest" from the last server JSON. At zero or below, shop_pop03 shows the
        // limit-reached message; otherwise shop_pop01 asks for permission and shows the amount
        // with {0:D2}, which only pads values under two digits, e.g. 3800 stays "3800".
        NetUtility.jsonData.GetField(ref ageLimitPhachese, "rest");
		
        AnimationPlayReverse(parent.transform.Find("shop_pop00/shop_pop00").gameObject, "DialogMove2");
        Share.get().sceneManager.ConnectScreenFinish();
        if (ageLimitPhachese <= 0)
        {
            //１ヶ月間の虹玉を買える金額に達してたら購入できませんよ
            parent.transform.Find("shop_pop03").gameObject.SetActive(true);
            DpUtility.SetBoxColliderInChildren(parent.transform.Find("shop_pop03").gameObject, true);
            DpUtility.AnimationPlay(parent.transform.Find("shop_pop03/shop_pop03").animation, "DialogMove2");
            parent.transform.Find("shop_pop03/shop_pop03/text").GetComponent<UILabel>().text = "1ヶ月間の虹玉を買（か）える金額\n（きんがく）に達（たっ）しているため、\nこれ以上買（か）えません";
            foreach (UIButton button_ in parent.transform.Find("shop_pop03").gameObject.GetComponentsInChildren<UIButton>())
            {
                EventDelegate.Add(button_.onClick, OnButtonBack);
            }
        }
        else
        {
            parent.transform.Find("shop_pop01").gameObject.SetActive(true);
            DpUtility.AnimationPlay(parent.transform.Find("shop_pop01/shop_pop01").animation, "DialogMove2");
            DpUtility.SetColliderInChildren(parent.transform.Find("shop_pop01/shop_pop01").gameObject, true);
            Transform currentTransform = parent.transform.Find("shop_pop01/shop_pop01");
            currentTransform.Find("text").GetComponent<UILabel>().text = string.Format("虹玉を買（か）うには\n「おとうさん」や「おかあさん」の\nおゆるしが必要（ひつよう）です。\n\nおゆるしはもらっていますか？\n（今月の購入可能額：{0:D2}円）", ageLimitPhachese);
            // Stored on ShopList too, so the list side sees the same remaining amount.
            this.gameObject.GetComponent<ShopList>().ageLimitPhachese = ageLimitPhachese;
            foreach (UIButton button_ in parent.transform.Find("shop_pop01").gameObject.GetComponentsInChildren<UIButton>())
            {
                EventDelegate.Add(button_.onClick, OnButtonPurchaseCheck);
            }
        }
    }

	#region エラー処理
    /// <summary>
    /// Store setup failed: shows the store status code in a popup that closes through
    /// OnButtonInitClose.
    /// </summary>
    protected override void ShopInitNg()
    {
        popupObj = DpUtility.Clone(Resources.Load("Prefab/pop01") as GameObject, GameObject.Find("PopUpParent").transform);
        popupObj.transform.Find("pop/text").GetComponent<UILabel>().text = "CODE:" + Share.get().store.GetStatus() + "\n情報の取得に失敗しました。\nアカウントの設定をご確認の上、\n再度お試しください。";
        foreach (UIButton button_ in popupObj.GetComponentsInChildren<UIButton>())
        {
            EventDelegate.Add(button_.onClick, OnButtonInitClose);
        }
    }
    /// <summary>
    /// Also serves as the failure callback of SendPurchase in BuyOk; closing this popup closes the
    /// item list as well.
    /// </summary>
    protected override void ShopNg()
    {
        popupObj = DpUtility.Clone(Resources.Load("Prefab/pop01") as GameObject, GameObject.Find("PopUpParent").transform);
        popupObj.transform.Find("pop/text").GetComponent<UILabel>().text = "CODE:" + Share.get().store.GetStatus() + "\n情報の取得に失敗しました。";
        foreach (UIButton button_ in popupObj.GetComponentsInChildren<UIButton>())
        {
            EventDelegate.Add(button_.onClick, OnButtonClose);
        }
    }
    protected override void ShopCansel()
    {
        popupObj = DpUtility.Clone(Resources.Load("Prefab/pop01") as GameObject, GameObject.Find("PopUpParent").transform);
        popupObj.transform.Find("pop/text").GetComponent<UILabel>().text = "キャンセルしました。";
        foreach (UIButton button_ in popupObj.GetComponentsInChildren<UIButton>())
        {
            EventDelegate.Add(button_.onClick, OnButtonClose);
        }
    }
	#endregion エラー処理

    /// <summary>
    /// Runs once the store has prices, which is when the product list can be built.
    /// </summary>
    protected override void PriceOk()
    {
        SetShopPage();
    }

    #region 購入ok
    protected override void BuyOk()
    {
        //課金ﾘｽﾄを選択
        ShopList.ItemBuy currentItem = (ShopList.ItemBuy)this.gameObject.GetComponent<ShopList>().itemList[selItemNum];
        // Sends the store receipt (purchaseData and signature) and the selected row's num to the
        // server; success calls ShopBuyConnectOk and failure calls ShopNg.
        GameUtility.SendPurchase(this.gameObject, "ShopBuyConnectOk", "ShopNg", BaseIStore.buyData.android.purchaseData, BaseIStore.buyData.android.signature, currentItem.num);
    }
    #endregion 購入ok


}
