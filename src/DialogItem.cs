/*
 * Shows the player's items from Share.Instance.param.ItemList as a paged, sortable list dialog
 * that slides in and out with the DialogMove1 animation. Open stores an optional callback target,
 * hooks child buttons to OnButton, builds the list through the inherited Init and fills the page
 * labels. ListDataUpdate and SetObjData supply the rows from the shared list. Close plays the
 * animation backward, and once it has run its length Closed notifies the callback target, clears
 * the list and hides the object. The sort buttons reorder only the local dataList, using comparers
 * that fall back to id.
 */
using UnityEngine;

//============================================================================
//============================================================================
public class DialogItem : ListController
{
    /// <summary>
    /// Receiver and method name for the SendMessage in Closed; the message is sent only when both
    /// are given.
    /// </summary>
    GameObject delegateObj;
    string methodName;

	//----------------------------------
	public void Open(GameObject obj = null, string method = "" )
	{
        delegateObj = obj;
        methodName = method;

        gameObject.SetActive( true );

        foreach( UIButton btn in transform.GetComponentsInChildren<UIButton>() )
        {
            EventDelegate.Add( btn.onClick , OnButton );
        }

        Init(true,0);
		
		// The NoItem placeholder is shown only when the shared item list is empty.
		if (Share.Instance.param.ItemList.Count > 0) {
			transform.Find("Parent/NoItem").gameObject.SetActive(false);
		} else {
			transform.Find("Parent/NoItem").gameObject.SetActive(true);
		}

        transform.Find("Parent/page/page").GetComponent<UILabel>().text = (page+1).ToString();
        // The last page number is ((Count - 1) / ITEM_MAX) + 1 with integer division: 25 items
        // with an ITEM_MAX of 10 give 24 / 10 + 1 = 3, and an empty list gives 0 + 1 = 1 when
        // ITEM_MAX is above 1.
        transform.Find("Parent/page/pageMax").GetComponent<UILabel>().text = ((((Share.Instance.param.ItemList.Count-1) / ITEM_MAX)+1)).ToString();

        AnimationState state;
        // Starting at time 0 with speed 1 plays the slide-in forward; Close reuses the same state
        // in reverse.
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
        // Run at speed -1 from its end, the clip takes state.length seconds to reach its start, so
        // Closed runs when the slide-out finishes.
        Invoke("Closed", state.length);
    }
    //----------------------------------
    void Closed()
    {
        if (delegateObj != null && methodName != string.Empty )
        {
            delegateObj.SendMessage(methodName);
        }

        ListClear();
        gameObject.SetActive(false);
    }
    //------------------------------------
    public void OnButton()
    {
        string name = UIButton.current.name;

        switch (name)
        {
        case "ButtonClose":
            Close();
            break;

        case "Kind":
            dataList.Sort( CompareKind );
            SortUpdate();
            break;

        case "Limit":
            dataList.Sort( CompareParam1 );
            SortUpdate();
            break;

        case "ButtonLeft":
            PageLeft();
            // Paging updates only the current page label; the page count set in Open stays as it
            // is.
            transform.Find("Parent/page/page").GetComponent<UILabel>().text = (page+1).ToString();
            break;
        case "ButtonRight":
            PageRight();
            transform.Find("Parent/page/page").GetComponent<UILabel>().text = (page+1).ToString();
            break;
        }
    }
    //----------------------------------
    protected override void SetObjData( Transform obj , int dataNum )
    {
        // dataNum indexes dataList, so after a sort a row shows the entry at that sorted position.
        Param.ItemData data = (Param.ItemData)dataList[dataNum];

        obj.Find("name").GetComponent<UILabel>().text = Share.Instance.dataTableManager.GetItemMaster(data.id).name;
        obj.Find("comment").GetComponent<UILabel>().text = "param1 = " + data.param1;
        obj.Find("day").GetComponent<UILabel>().text = "param2 = " + data.param2;
        obj.name = objName + data.id;
    }
    //----------------------------------
    protected override void ListDataUpdate()
    {
        for (int i = 0; i < Share.Instance.param.ItemList.Count; i++)
        {
            // Each shared entry goes into dataList as a new ItemData, so sorting dataList leaves
            // the order of ItemList unchanged.
            Param.ItemData data = new Param.ItemData(Share.Instance.param.ItemList[i]);
            dataList.Add(data);
        }
   }
	//---------------------------------
	protected override bool WorkDataDelete( object data , int id )
	{
		// An entry matches the delete request when its id equals the given id.
		if( ((Param.ItemData)data).id == id ) return true;
		return false;
	}
	//----------------------------------
	protected override void GlobalDataDelete( int id )
	{
		for (int i = 0; i < Share.Instance.param.ItemList.Count; i++) {
			if (Share.Instance.param.ItemList [i].id == id) {
				// Only the first entry with a matching id is removed, and the break ends the loop
				// as soon as the list has changed.
				Share.Instance.param.ItemList.Remove (Share.Instance.param.ItemList [i]);
				break;
			}
		}
	}
    //---------------------------------
    public int CompareId(object x, object y)
    {
        Param.ItemData item1 = x as Param.ItemData;
        Param.ItemData item2 = y as Param.ItemData;

        // Id ordering is the final tie-break for the other comparers, so entries with equal kind
        // or param values still sort in a fixed order.
        if (item1.id < item2.id) return -1;
        if (item1.id > item2.id) return 1;
        return 0;
    }
    //---------------------------------
    public int CompareKind(object x, object y)
    {
        Param.ItemData item1 = x as Param.ItemData;
        Param.ItemData item2 = y as Param.ItemData;

        if (item1.kind < item2.kind) return -1;
        if (item1.kind > item2.kind) return 1;
        return CompareId( x, y );
    }
    //---------------------------------
    public int CompareParam1(object x, object y)
    {
        Param.ItemData item1 = x as Param.ItemData;
        Param.ItemData item2 = y as Param.ItemData;

        if (item1.param1 < item2.param1) return -1;
        if (item1.param1 > item2.param1) return 1;
        return CompareId(x, y);
    }
    //---------------------------------
    public int CompareParam2(object x, object y)
    {
        Param.ItemData item1 = x as Param.ItemData;
        Param.ItemData item2 = y as Param.ItemData;

        if (item1.param2 < item2.param2) return -1;
        if (item1.param2 > item2.param2) return 1;
        return CompareId(x, y);
    }
}
