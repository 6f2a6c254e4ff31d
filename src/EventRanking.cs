/*
 * Runs the event ranking dialog. Its content depends on
 * Share.Instance.param.eventQuestData.displayType: 1 shows the ranking list or a no-entry notice,
 * 2 shows only the player's own rank, 3 shows the list with a reward claim button, and 4 shows the
 * list without it. The top and near-me buttons send ranking requests whose replies come back to
 * SendResponse, which rebuilds the view with the same displayType branches. A reward claim passes
 * from its button through ConnectRankingItem, a message dialog and GetPresented to PopUpButton,
 * which sets displayType to 4. Tapping a player row opens that player's detail page through
 * ConnectDetail.
 */
using UnityEngine;

//============================================================================
//============================================================================
public class EventRanking : ListController
{
    /// <summary>
    /// Receiver and method name for the SendMessage in Closed; both must be set for the message to
    /// be sent.
    /// </summary>
    GameObject delegateObj;
    string methodName;

    /// <summary>
    /// Event id used by the near-me and reward requests. Only SendRankingTop sets it, so
    /// SendRankingTop must run before those buttons are pressed, or the requests carry the default
    /// 0.
    /// </summary>
    int eventId;
	
    /// <summary>
    /// True while the top ranking is the listing on screen; the top and near-me buttons use it to
    /// ignore a press for the listing already shown.
    /// </summary>
    bool rankingTop;

    //----------------------------------
    public void Open(GameObject obj = null, string method = "")
    {
        delegateObj = obj;
        methodName = method;
        rankingTop = true;

        gameObject.SetActive(true);

        if (Share.Instance.param.eventQuestData.displayType == 1)
        {
            if (Share.Instance.param.EventRankingList.Count == 0) 
            {
                transform.Find("Parent/NoItem").gameObject.SetActive (true);
                transform.Find ("Parent/Scroll View").gameObject.SetActive (false);
                transform.Find ("Parent/Scroll Bar").gameObject.SetActive (false);
                transform.Find ("Parent/end").gameObject.SetActive (false);
            }
            else
            {
                Init(true,0,true);
            }
        }
        else if (Share.Instance.param.eventQuestData.displayType == 2)
        {
            transform.Find("Parent/NoItem").gameObject.SetActive(false);
            transform.Find("Parent/Scroll View").gameObject.SetActive(false);
            transform.Find("Parent/Scroll Bar").gameObject.SetActive(false);
            transform.Find("Parent/end").gameObject.SetActive(true);

            string eventRanking;
            // A point total of 0 or less means the player has no rank and is shown as "-".
            // Otherwise the rank is formatted with group separators, for example 12345 as 12,345.
            if (Share.Instance.param.eventQuestData.eventPoint <= 0)
            {
                eventRanking = "-";
            }
            else
            {
                eventRanking = string.Format ("{0:N0}", Share.Instance.param.eventQuestData.eventRanking);
            }

            transform.Find("Parent/end/ranking").GetComponent<UILabel>().text = eventRanking + "位";
        }
        else if(Share.Instance.param.eventQuestData.displayType == 3)
        {
            transform.Find("Parent/ButtonGetRankingReward").gameObject.SetActive(true);
            transform.Find("Parent/NoItem").gameObject.SetActive(false);
            transform.Find("Parent/Scroll View").gameObject.SetActive(true);
            transform.Find("Parent/Scroll Bar").gameObject.SetActive(true);
            transform.Find("Parent/end").gameObject.SetActive(false);

            Init(true,0,true);
        }
        else if(Share.Instance.param.eventQuestData.displayType == 4)
        {
            transform.Find("Parent/ButtonGetRankingReward").gameObject.SetActive(false);
            transform.Find("Parent/NoItem").gameObject.SetActive(false);
            transform.Find("Parent/Scroll View").gameObject.SetActive(true);
            transform.Find("Parent/Scroll Bar").gameObject.SetActive(true);
            transform.Find("Parent/end").gameObject.SetActive(false);

            Init(true,0,true);
        }

        // Buttons are hooked after Init, so the scan also reaches buttons inside the list rows.
        foreach (UIButton btn in transform.GetComponentsInChildren<UIButton>()) 
        {
            EventDelegate.Add(btn.onClick, OnButton);
        }

        AnimationState state;
        state = transform.Find("Parent").GetComponent<Animation>()["DialogMove1"];
        state.time = 0;
        state.speed = 1.0f;
        transform.Find("Parent").GetComponent<Animation>().Play();
    }
    //----------------------------------
    public void Close()
    {
        AnimationState state;
        state = transform.Find("Parent").GetComponent<Animation>()["DialogMove1"];
        state.time = state.length;
        state.speed = -1.0f;
        transform.Find("Parent").GetComponent<Animation>().Play();
        // Run in reverse, the clip takes state.length seconds, so Closed runs after the slide-out
        // ends.
        Invoke("Closed", state.length);
    }
    //----------------------------------
    void Closed()
    {
        if (delegateObj != null && methodName != string.Empty)
        {
            delegateObj.SendMessage(methodName);
        }

		gameObject.SetActive(false);
	}
	//------------------------------------
	private void OnButton()
	{
        AnimationState state;

		string name = UIButton.current.name;

        switch (name)
        {
		case "ButtonClose":
			Close();
            Share.Instance.sound.PlaySound(ConfigSoundArea.SCENE, (int)AssetTable.SoundEnum.system04, 0);

			break;
		case "ButtonTop50":
			// Pressing the button for the listing already shown does nothing and sends no request.
			if (rankingTop) {
				break;
			}
			rankingTop = true;
			SendRankingTop (this.gameObject, "SendResponse", "Error", eventId);
            Share.Instance.sound.PlaySound(ConfigSoundArea.SCENE, (int)AssetTable.SoundEnum.system05, 0);

            break;
        case "ButtonMyRanking":
            if (!rankingTop)
            {
                break;
            }
            rankingTop = false;
            GameUtility.SendEventRankingNear(this.gameObject, "SendResponse", "Erorr", eventId);
            Share.Instance.sound.PlaySound(ConfigSoundArea.SCENE, (int)AssetTable.SoundEnum.system05, 0);

            break;
        case "ButtonGotoReward":
            // Slides this dialog out first, and opens the reward popup through OpenRankingReword
            // only after the clip's length has passed.
            state = transform.Find("Parent").GetComponent<Animation>()["DialogMove1"];
            state.time = state.length;
            state.speed = -1.0f;
            transform.Find("Parent").GetComponent<Animation>().Play();
            Invoke("OpenRankingReword", state.length);
            Share.Instance.sound.PlaySound(ConfigSoundArea.SCENE, (int)AssetTable.SoundEnum.system05, 0);
				
			break;
		case "ButtonGetRankingReward":
            // Colliders are turned off so nothing can be pressed while the claim request is
            // running. GetPresented (through PopUpButton) turns them back on.
            DpUtility.SetColliderInChildren(this.gameObject, false);
			GameUtility.SendEventRankingItem( this.gameObject, "ConnectRankingItem", string.Empty ,eventId);
            Share.Instance.sound.PlaySound(ConfigSoundArea.SCENE, (int)AssetTable.SoundEnum.system03, 0);

            break;
        case "Icon_card":
            Share.Instance.sceneManager.ConnectScreen(null);
			// The player id is the second underscore-separated part of the row's name, which
			// SetObjData sets to objName plus the id. Icon_card sits inside bar_follow00, so
			// reaching the row takes two parent steps.
			GameUtility.SendGetUserDetail( this.gameObject, "ConnectDetail", string.Empty, int.Parse(((UIButton.current.transform.parent.parent).name).Split('_')[1]));
			break;
        case "bar_follow00":
            Share.Instance.sceneManager.ConnectScreen(null);
            // For the bar itself, the row is its direct parent, so a single parent step is enough.
            GameUtility.SendGetUserDetail(this.gameObject, "ConnectDetail", string.Empty, int.Parse(((UIButton.current.transform.parent).name).Split('_')[1]));
            break;
        }
	}

	//----------------------------------
	private void ConnectDetail()
	{
		// Ends the connect screen started by the Icon_card or bar_follow00 press, then opens the
		// detail page for the first card of that player's deck.
		Share.Instance.sceneManager.ConnectScreenFinish();
        Connect.ConnectUserDetail(false);
        GameObject.Find("Controller").GetComponent<UserDitail>().OpenPage("quest_event_ranking", Share.Instance.param.userDetailData.user.deckData[0], Share.Instance.param.userDetailData.isFollow, this.gameObject, "DetailEnd");
        // When the detail page ends, ListRefresh hooks OnButton again on the buttons that now
        // exist.
        GameObject.Find("Controller").GetComponent<UserDitail>().SetEndDelagete(this.gameObject, "ListRefresh");
    }

    private void DetailEnd()
    {
        // Rebuilds the list from the start, with the same arguments as Open.
        Init(true, 0, true);
    }

    private void ListRefresh()
    {
        foreach (UIButton btn in transform.GetComponentsInChildren<UIButton>())
        {
            EventDelegate.Add(btn.onClick, OnButton);
        }
    }

    //---------------------------------
    private void ConnectRankingItem()
    {
        string itemName = string.Empty;
        // Reads the reward from the first entry of the last response: category_id goes into kind,
        // item_id into param1 and item_count into count.
        JSONObject item = NetUtility.jsonData.list[0].GetField("item");
        Param.ItemData data = new Param.ItemData();
        item.GetField(ref data.kind, "category_id");
        item.GetField(ref data.param1, "item_id");
        item.GetField(ref data.count, "item_count");
        data.gross = Share.Instance.dataTableManager.GetItemCategoryMaster(data.kind).gross;
        
        // The name is looked up in whichever master table the category names; any other table name
        // leaves data.name unset.
        switch (Share.Instance.dataTableManager.GetItemCategoryMaster(data.kind).table_name)
        {
        case "mycharacter_master":
            data.name = Share.Instance.dataTableManager.GetMychar(data.param1).name;
            break;
        case "card_master":
            data.name = Share.Instance.dataTableManager.GetCardData(data.param1).name;
            break;
        case "item_master":
            data.name = Share.Instance.dataTableManager.GetItemMaster(data.param1).name;
            break;
        }

        // Builds one line made of the name, a space, then the count followed by the category's
        // gross text.
        itemName += string.Format ("{0} {1}{2}\n", data.name, data.count, data.gross);
        Share.Instance.dlg.Open("ランキング報酬\n" + itemName + "をプレゼントボックスに送りました。", this, "GetPresented");
        
        // Also updates the limited-event popup under MenuParent: it sets the rank label, and shows
        // the receive button but disables and greys it, with a no-reward message.
        Transform popUp = GameObject.Find("MenuParent").transform.Find("quest_limitedEvent");
        string eventRanking;
        if (Share.Instance.param.eventQuestData.eventPoint <= 0)
        {
            eventRanking = "-";
        }
        else
        {
            eventRanking = string.Format("{0:N0}", Share.Instance.param.eventQuestData.eventRanking);
        }
        popUp.Find("end/ranking").GetComponent<UILabel>().text = eventRanking + "位";

        Transform recieve = popUp.Find("end/Sprite/Button_64_00");
        recieve.gameObject.SetActive(true);
        recieve.GetComponent<BoxCollider>().enabled = false;
        recieve.GetComponent<UIButton>().enabled = false;
        recieve.Find("Background").GetComponent<UISprite>().color = Color.gray;
        recieve.Find("Label").GetComponent<UILabel>().text = "受け取れる報酬は\nありません";
        transform.Find("Parent/ButtonGetRankingReward").gameObject.SetActive(false);
    }

    //---------------------------------
    private void GetPresented()
    {
        // After the message dialog closes, colliders are turned back on under the whole UI camera,
        // not only under this dialog.
        DpUtility.SetColliderInChildren(GameObject.Find("UI Root/Camera"), true);
        PopUpButton();
    }

	//----------------------------------
	private void PopUpButton()
	{
        // displayType 4 makes later Open and SendResponse calls show the list without the claim
        // button.
        Share.Instance.param.eventQuestData.displayType = 4;
        transform.Find("Parent/ButtonGetRankingReward").gameObject.SetActive(false);
        DpUtility.SetColliderInChildren(this.gameObject, true);
    }

	//----------------------------------
    public void EndCoolDown( int id )
    {
        // id is an index into both dataList and EventRankingList, so both lists must hold the same
        // entries in the same order.
        Param.EventRankingData data = (Param.EventRankingData)dataList[id];

        data.coolDown = false;

        // The updated entry goes back at the same index, so it keeps its place before SortUpdate
        // runs.
        dataList.RemoveAt(id);
        dataList.Insert(id, data );

        data = Share.Instance.param.EventRankingList[id];
        data.coolDown = false;
        Share.Instance.param.EventRankingList.RemoveAt(id);
        Share.Instance.param.EventRankingList.Insert(id, data );

        SortUpdate();
    }
	/// <summary>
	/// Returns the inherited current page index.
	/// </summary>
	public int Getpage()
	{
		return page;
	}
	//----------------------------------
	public void SendRankingTop( GameObject callback , string method , string error , int id )
	{
		GameUtility.SendEventRankingTop( callback , method , error , id );
		// Stores the id so that later near-me and reward requests use the same event.
		eventId = id;
	}
	//----------------------------------
	private void OpenRankingReword()
    {
        Transform popup = GameObject.Find("PopUpParent").transform.Find("quest_event_reward");

        EventReward script = popup.GetComponent<EventReward> ();
		// ClosedRankingReword is the callback the reward popup receives for when it closes.
		script.Open (this.gameObject, "ClosedRankingReword", false);

	}
	//----------------------------------
	private void ClosedRankingReword()
	{
        AnimationState state;
        // Plays the slide-in forward again to bring this dialog back after the reward popup.
        state = transform.Find("Parent").GetComponent<Animation>()["DialogMove1"];
        state.time = 0;
        state.speed = 1.0f;
        transform.Find("Parent").GetComponent<Animation>().Play();
    }
    //----------------------------------
    private void SendResponse ()
    {
        // Runs as the reply method for the top and near-me requests, then repeats the displayType
        // branches of Open, using Init(true, 0).
        Connect.ConnectEventRanking();

        if (Share.Instance.param.eventQuestData.displayType == 1)
        {
            if (Share.Instance.param.EventRankingList.Count == 0) 
            {
                transform.Find("Parent/NoItem").gameObject.SetActive (true);
                transform.Find ("Parent/Scroll View").gameObject.SetActive (false);
            }
            else
            {
                Init(true,0);
            }
        }
        else if (Share.Instance.param.eventQuestData.displayType == 2)
        {
            transform.Find("Parent/end").gameObject.SetActive(true);
            transform.Find("Parent/Scroll View").gameObject.SetActive(false);
        }
        else if(Share.Instance.param.eventQuestData.displayType == 3)
        {
            transform.Find("Parent/ButtonGetRankingReward").gameObject.SetActive(true);

            Init(true,0);
        }
        else if(Share.Instance.param.eventQuestData.displayType == 4)
        {
            transform.Find("Parent/ButtonGetRankingReward").gameObject.SetActive(false);

            Init(true,0);
        }
        
        // Buttons are hooked again after Init, so buttons in the rebuilt rows also call OnButton.
        foreach (UIButton btn in transform.GetComponentsInChildren<UIButton>()) 
        {
            EventDelegate.Add(btn.onClick, OnButton);
        }
    }

    //----------------------------------
    protected override void SetObjData( Transform obj , int dataNum )
    {
        Param.EventRankingData data = (Param.EventRankingData)dataList[dataNum];

        obj.Find("bar_follow00/name").GetComponent<UILabel>().text = data.name;
        obj.Find("rank_other").gameObject.SetActive(true);
        // Rank and points use group separators: rank 1234 shows as "1,234位" and 56789 points as
        // "56,789Pt".
        obj.Find("rank_other/ranking").GetComponent<UILabel>().text = string.Format ("{0:N0}", data.rank) + "位";
        obj.Find("rank_other/point").GetComponent<UILabel>().text = string.Format("{0:N0}Pt", data.point);

        GameUtility.SetCardTextureIcon(data.userData.cd.PicId, obj.Find("bar_follow00/Icon_card/card_icon").GetComponent<UITexture>() );
        obj.Find("bar_follow00/Icon_card/Label").GetComponent<UILabel>().text = string.Format("Lv.{0}", data.userData.cd.lv);
        obj.Find("bar_follow00/name").GetComponent<UILabel>().text = data.name;
        obj.Find("bar_follow00/rank").GetComponent<UILabel>().text = "ランク:" + data.userData.rank;
        obj.Find("bar_follow00/comment").GetComponent<UILabel>().text =  "最終プレイ:"  +  data.userData.finalPlay;
        obj.Find("bar_follow00/Icon_mychara").gameObject.SetActive(true);
        obj.Find("bar_follow00/Icon_mychara/mychara_icon/Label").GetComponent<UILabel>().text = "Lv." + data.userData.mychar.level;
        GameUtility.SetMycharIconTexture(data.userData.mychar.charId, obj.Find("bar_follow00/Icon_mychara/mychara_icon").GetComponent<UITexture>());
        // The sprite name ends in "0" followed by ougiAtt, so an ougiAtt of 3 gives
        // icon32_element_03.
        obj.Find("bar_follow00/Icon_mychara/mychara_icon/Sprite").GetComponent<UISprite>().spriteName = "icon32_element_0" + data.userData.ougiAtt;
        // The Icon_card and bar_follow00 handlers split this name to find the player id.
        obj.name = objName + data.id;
    }

    //----------------------------------
    protected override void ListDataUpdate()
    {
        // ListDataに一括変換
        for (int i = 0; i < Share.Instance.param.EventRankingList.Count; i++)
        {
            // Each shared entry goes into dataList as a new EventRankingData at the same index,
            // which EndCoolDown relies on.
            Param.EventRankingData data = new Param.EventRankingData(Share.Instance.param.EventRankingList[i]);
            dataList.Add(data);
        }
    }
}
