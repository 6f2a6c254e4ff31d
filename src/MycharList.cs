/*
 * List controller for the player's character records. ListDataUpdate adds one Param.Mycharctor per
 * entry of the shared mycharList to dataList, and SetObjData names each row object, fills its icon
 * through MenuDeck on this same object and gives it a LongPress that reports to
 * SetMycharDetailPage. The Compare methods fit the Comparison<object> alias; every one except
 * CompareGet breaks ties with CompareLv, which in turn falls back to CompareGet, and that returns
 * 0.
 */
using UnityEngine;

using SortFunc = System.Comparison<object>;

public class MycharList : ListController
{
	public enum SORT
    {
        GET,    // 獲得順
        LV,     // レベル順
        FAVORITE,   //おまかせ
        MODELS,     // 機種順
        ATTRIBUTE,  // 属性順
        ATK,        // 攻撃力順
        HP,         // ＨＰ順
        REA,        // レア度順
        SP,         //SP順
    };

    private GameObject delegateObj;
    private string methodName;

    public void Open( GameObject obj = null,string method = "" )
    {
       
	}
	
	public void Close()
    {
        
	}

	private void Closed()
    {
        
	}

    /// <summary>
    /// Replaces entry i in place; i must already be a valid index into dataList.
    /// </summary>
    public void UpdateListData( int i, Param.CardData cd )
    {
        dataList[i] = cd;
    }

    public int GetNowPage()
    {
        return page;
    }

    /// <summary>
    /// Returns the raw entry, so the caller must cast it.
    /// </summary>
    public object GetList( int i )
    {
        return dataList[i];
    }

    override protected void SetObjData( Transform obj, int dataNum )
    {
        // Every entry must be a Param.Mycharctor, or this cast throws InvalidCastException.
        Param.Mycharctor d = (Param.Mycharctor) dataList[dataNum];

        // The row name is objName followed by the index, e.g. a prefix of item and dataNum 3 gives
        // item3.
        obj.name = objName + dataNum;

        gameObject.GetComponent<MenuDeck>().SetMycharListIconData( obj.gameObject, d );
        // An existing LongPress is reused, so a row object that is set up again does not get a
        // second component.
        LongPress lp = obj.gameObject.GetComponent<LongPress>();
        if ( lp == null )
            lp = obj.gameObject.AddComponent<LongPress>();

        lp.SetPressEndFunc( gameObject, "SetMycharDetailPage" );


    }

    override protected void ListDataUpdate()
    {
        // mains情報取得
        for( int i = 0 ; i < Share.get().param.mycharList.Count ; ++i )
        {
			// Appends one entry per shared character, in list order.
			Param.Mycharctor cd = new Param.Mycharctor( Share.get().param.mycharList[i] );
            dataList.Add( cd ); 
        }
    }

    /// <summary>
    /// Always returns true.
    /// </summary>
    override protected bool WorkDataDelete( object data, int id )
    {
        return true;
    }

    override protected void GlobalDataDelete( int id )
    {
    }

    override protected void InitEnd()
    {
    }

    public int CompareGet( object x, object y )
    {
        int result = 0;

   
        return result;
    }

    /// <summary>
    /// Sorts by level, highest first: lv 10 against lv 5 returns -1, so 10 comes first; equal
    /// levels fall through to CompareGet.
    /// </summary>
    public int CompareLv( object x, object y )
    {
        Param.CardData x_ = x as Param.CardData;
        Param.CardData y_ = y as Param.CardData;

        // レベル降順
        if ( x_.lv > y_.lv ) return -1;
        if ( x_.lv < y_.lv ) return 1;
        return CompareGet( x, y );
    }

    /// <summary>
    /// Favorites come before non-favorites; two of the same kind are then ordered by level.
    /// </summary>
    public int CompareFavorite( object x, object y )
    {
        Param.CardData x_ = x as Param.CardData;
        Param.CardData y_ = y as Param.CardData;

        // お気に入り降順
        if ( x_.Favorite && !y_.Favorite ) return -1;
        if ( !x_.Favorite && y_.Favorite ) return 1;
        return CompareLv( x, y );
    }

    /// <summary>
    /// Sorts by Models, lowest first, then by level.
    /// </summary>
    public int CompareModels( object x, object y )
    {
        Param.CardData x_ = x as Param.CardData;
        Param.CardData y_ = y as Param.CardData;

        // 機種順昇順
        if ( x_.Models < y_.Models ) return -1;
        if ( x_.Models > y_.Models ) return 1;
        return CompareLv( x, y );
    }

    /// <summary>
    /// Sorts by Attribute, lowest first, then by level.
    /// </summary>
    public int CompareAttribute( object x, object y )
    {
        Param.CardData x_ = x as Param.CardData;
        Param.CardData y_ = y as Param.CardData;

        // 属性昇順
        if ( x_.Attribute < y_.Attribute ) return -1;
        if ( x_.Attribute > y_.Attribute ) return 1;
        return CompareLv( x, y );
    }

    /// <summary>
    /// Sorts by AT, highest first, then by level.
    /// </summary>
    public int CompareAtk( object x, object y )
    {
        Param.CardData x_ = x as Param.CardData;
        Param.CardData y_ = y as Param.CardData;

        // 攻撃力降順
        if ( x_.AT > y_.AT ) return -1;
        if ( x_.AT < y_.AT ) return 1;
        return CompareLv( x, y );
    }

    /// <summary>
    /// Sorts by MaxHp, highest first, then by level.
    /// </summary>
    public int CompareHp( object x, object y )
    {
        Param.CardData x_ = x as Param.CardData;
        Param.CardData y_ = y as Param.CardData;

        // HP降順
        if ( x_.MaxHp > y_.MaxHp ) return -1;
        if ( x_.MaxHp < y_.MaxHp ) return 1;
        return CompareLv( x, y );
    }

    /// <summary>
    /// Sorts by Rarity, highest first, then by level.
    /// </summary>
    public int CompareRea( object x, object y )
    {
        Param.CardData x_ = x as Param.CardData;
        Param.CardData y_ = y as Param.CardData;

        // レアリティ降順
        if ( x_.Rarity > y_.Rarity ) return -1;
        if ( x_.Rarity < y_.Rarity ) return 1;
        return CompareLv( x, y );
    }
}
