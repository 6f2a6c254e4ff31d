/*
 * Backs the deck card list. It fills the inherited dataList from the shared card list, orders it
 * with one of many comparers, and hands each shown entry to the MenuDeck component on the same
 * object for display. OnButton routes clicks, by the clicked button's name, to sorting, paging or
 * MenuDeck handlers. SetListSort also saves the chosen sort in the user data before refreshing.
 * Most comparers rank one key from high to low and then fall back to CompareFurther, which breaks
 * ties by rarity, then level, then unique ID, all from high to low.
 */
using UnityEngine;

public class DeckList : ListController 
{
	private GameObject delegateObj;		// 呼び出し元
	private string methodName;		// 戻りメソッド名

	// 開く
	public void Open( GameObject obj = null, string method = "" ) {
	}
	
	// 閉じる
	public void Close () {
	}

	// 閉じ終わった
	void Closed () {
	}

	// ボタン処理
	public void OnButton () {
		// UIButton.current is the button whose click is being handled, so this only works when
		// called from a button event.
		string objName = UIButton.current.name;
		switch( objName ) {
		case "ButtonClose":
			Close();
			break;
		case "Kind":		// 取得順ソート
			// Kind and Limit sort and refresh without saving the choice, unlike SetListSort.
			dataList.Sort( CompareGet );
			SortUpdate();
			break;
		case "Limit":		// レベル順ソート
			dataList.Sort( CompareLv );
			SortUpdate();
			break;
		case "ButtonLeft":
			Share.get().sound.PlaySound(0, 25, 0);
			PageLeft();
			// page counts from zero, so the label shows page + 1; page 0 reads "1".
			transform.Find("Parent/page/page").GetComponent<UILabel>().text = (page + 1).ToString();
			break;
		case"ButtonRight":
			Share.get().sound.PlaySound(0, 25, 0);
			PageRight();
			transform.Find("Parent/page/page").GetComponent<UILabel>().text = (page + 1).ToString();
			break;
		case"omit":
			Share.get().sound.PlaySound(0, 25, 0);
			gameObject.GetComponent<MenuDeck>().OnExcept(UIButton.current.gameObject);
			break;
		default:
			// item_***　→　オブジェクト設定
			if(UIButton.current.name.IndexOf("item_") >= 0) {
				Share.get().sound.PlaySound(0,25,0);
				gameObject.GetComponent<MenuDeck>().OnItem(UIButton.current.gameObject);
			}
			break;
		}
	}

	/// <summary>
	/// リストを更新
	/// </summary>
	/// <param name="i">リストポジションと同じ要素数</param>
	/// <param name="cd">カードのデータ</param>
	public void UpdateListData( int i, Param.CardData cd ) {
		// Replaces the entry in place; i must be a valid index of dataList.
		dataList[i] = cd;
	}


	/// <summary>
	/// 現在のページを取得
	/// </summary>
	/// <returns>現在のページ</returns>
	public int GetNowPage() {
		return page;
	}

	/// <summary>
	/// 最大ページ数を取得
	/// </summary>
	/// <returns>最大ページ数</returns>
	public int GetMaxPage() {
		// Rounded up: with ITEM_MAX 10, 25 cards give 3 and 20 cards give 2.
		return ((dataList.Count + ITEM_MAX - 1) / ITEM_MAX);
	}
	public object GetList(int i)
	{
		// Returns the raw entry; callers cast it to the type they expect.
		return dataList[i];
	}
	 
	/// <summary>
	/// リストのポジションにデータを渡す
	/// </summary>
	/// <param name="obj">リストポジション.</param>
	/// <param name="dataNum">リストのデータ.</param>
	protected override void SetObjData (Transform obj, int dataNum) {
		// データ表示
		Param.CardData wk = dataList[dataNum] as Param.CardData;
		
		// カードデータの設定
		gameObject.GetComponent<MenuDeck>().SetListCardData(obj.gameObject,wk);
		
		// オブジェクト名の設定
		obj.name = objName + dataNum;

		// The null check keeps a single LongPress on each list object even when SetObjData runs
		// again for it. Each pass points its press-end call at "SetCardDetail" on this object.
		LongPress lp = obj.gameObject.GetComponent<LongPress>();
		if( lp == null ) {
			lp = obj.gameObject.AddComponent<LongPress>();
		}
		lp.SetPressEndFunc( gameObject, "SetCardDetail" );
	}

	/// <summary>
	/// データリストの初期化
	/// </summary>
	protected override void ListDataUpdate () {
		// データリストの作成
		for( int i = 0; i < Share.get().param.CardList.Count; i++ ) {
			// Each entry is a new Param.CardData built from the shared one. It is appended to
			// whatever dataList already holds, since nothing here clears the list first.
			Param.CardData wk = new Param.CardData( Share.get().param.CardList[i] as Param.CardData );
			dataList.Add( wk );
		}
	}
	
	/// <summary>
	/// 選択中で選択不可であることを確認してフラグを返す
	/// </summary>
	protected override bool WorkDataDelete (object data, int id) {
		// 選択中で選択不可であることを確認してフラグを返す
		Param.CardData param = data as Param.CardData;
		// Returns true only when Select equals 2; every other value gives false.
		if (param.Select == 2) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// 共有データ削除
	/// </summary>
	protected override void GlobalDataDelete (int id) {
	}

	protected override void InitEnd () {
	}
	
	/// <summary>
	/// リストをソートする関数
	/// </summary>
	/// <param name="type">ソートする種類</param>
	/// <param name="idx">どちらのソートをするのかを判定.</param>
	public void SetListSort(SORT type, int idx)
	{
		// SORT members with no case, such as SP, leave the order unchanged, but the type is still
		// saved and the list refreshed.
		switch(type) {
		case SORT.GET:
			dataList.Sort( CompareGet );
			break;
		case SORT.LV:
			dataList.Sort( CompareLv );
			break;
			
		case SORT.FAVORITE:
			dataList.Sort( CompareFavorite );
			break;
			
		case SORT.MODELS:
			dataList.Sort( CompareModels );
			break;
		
		case SORT.ATTRIBUTE:
			dataList.Sort( CompareAttribute );
			break;
		
		case SORT.REA:
			dataList.Sort( CompareRea );
			break;
			
		case SORT.S_TYPE:
			dataList.Sort( CompareSkillType );
			break;
		
		case SORT.S_POWER:
			dataList.Sort( CompareSkillPower );
			break;
			
		case SORT.B_HP:
			dataList.Sort( CompareBonusHP );
			break;
		
		case SORT.B_ATK:
			dataList.Sort( CompareBonusATK );
			break;
		
		case SORT.B_RECOVERY:
			dataList.Sort( CompareBonusRecovery );
			break;
		
		case SORT.COST:
			dataList.Sort( CompareCost );
			break;
		
		case SORT.B_TOTAL:
			dataList.Sort( CompareBonusTotal );
			break;
			
		case SORT.SPECIAL:
			dataList.Sort( CompareSpecial );
			break;
			
		case SORT.GROW:
			dataList.Sort( CompareGrow );
			break;
		}
		
		// This saves the enum's number, so the order of the SORT members fixes what saved values
		// mean; idx picks the slot.
		Share.get().param.userData.sordType[ idx ] = (int)type;
		SortUpdate();
	}
	
	/// <summary>
	/// ソート比較関数
	/// </summary>
	/// <returns>ソート結果.</returns>
	/// <param name="x">X.</param>
	/// <param name="y">Y.</param>
	public int CompareGet(object x, object y) {
		// Sorts by UniqueID alone, lowest first. Every entry must be a Param.CardData, because
		// `as` yields null otherwise and the field read throws.
		Param.CardData x_ = x as Param.CardData;
		Param.CardData y_ = y as Param.CardData;
		if (x_.UniqueID < y_.UniqueID)	return -1;
		if (x_.UniqueID > y_.UniqueID)	return 1;
		return 0;
	}
	public int CompareLv(object x, object y) {
		Param.CardData x_ = x as Param.CardData;
		Param.CardData y_ = y as Param.CardData;
		// Higher level first, then higher rarity, then higher UniqueID. For example, two level 10
		// cards with rarity 4 and 3 put the rarity 4 card first.
		if (x_.lv > y_.lv)	return -1;
		if (x_.lv < y_.lv)	return 1;
		if (x_.Rarity > y_.Rarity)	return -1;
		if (x_.Rarity < y_.Rarity)	return 1;
		if (x_.UniqueID > y_.UniqueID)	return -1;
		if (x_.UniqueID < y_.UniqueID)	return 1;
		return 0;
	}
	
	// お気に入り
	public int CompareFavorite(object x, object y) {
		Param.CardData x_ = x as Param.CardData;
		Param.CardData y_ = y as Param.CardData;
		// Favorites sort ahead of non-favorites, and cards that share the flag fall back to
		// CompareFurther.
		if (x_.Favorite == false && y_.Favorite == true) {
			return 1;
		}
		if (x_.Favorite == true && y_.Favorite == false) {
			return -1;
		}
		
		return CompareFurther(x, y);
	}
	
	/// <summary>
	/// 種族のソート比較関数
	/// </summary>
	/// <returns>ソート結果.</returns>
	/// <param name="x">X.</param>
	/// <param name="y">Y.</param>
	public int CompareModels(object x, object y) {
		Param.CardData x_ = x as Param.CardData;
		Param.CardData y_ = y as Param.CardData;
		// Sorts by Models from lowest to highest, unlike most comparers here, then by card number
		// from highest via CompareCardId.
		if (x_.Models > y_.Models)	return 1;
		if (x_.Models < y_.Models)	return -1;
		return CompareCardId(x, y);
	}
	
	/// <summary>
	/// 属性のソート比較関数
	/// </summary>
	/// <returns>ソート結果.</returns>
	/// <param name="x">X.</param>
	/// <param name="y">Y.</param>
	public int CompareAttribute(object x, object y) {
		Param.CardData x_ = x as Param.CardData;
		Param.CardData y_ = y as Param.CardData;
		// Sorts by Attribute from lowest to highest, then by CompareFurther.
		if (x_.Attribute < y_.Attribute)	return -1;
		if (x_.Attribute > y_.Attribute)	return 1;
		
		return CompareFurther(x,y);
	}
	
	/// <summary>
	/// 攻撃のソート比較関数
	/// </summary>
	/// <returns>ソート結果.</returns>
	/// <param name="x">X.</param>
	/// <param name="y">Y.</param>
	public int CompareAtk(object x, object y) {
		Param.CardData x_ = x as Param.CardData;
		Param.CardData y_ = y as Param.CardData;
		// Higher AT first, with ties going to CompareFurther.
		if (x_.AT > y_.AT)	return -1;
		if (x_.AT < y_.AT)	return 1;
		
		return CompareFurther(x,y);
	}
	
	/// <summary>
	/// hpのソート比較関数
	/// </summary>
	/// <returns>ソート結果.</returns>
	/// <param name="x">X.</param>
	/// <param name="y">Y.</param>
	public int CompareHp(object x, object y) {
		Param.CardData x_ = x as Param.CardData;
		Param.CardData y_ = y as Param.CardData;
		// Higher MaxHp first, with ties going to CompareFurther.
		if (x_.MaxHp > y_.MaxHp)	return -1;
		if (x_.MaxHp < y_.MaxHp)	return 1;
		
		return CompareFurther(x,y);
	}
	
	/// <summary>
	/// レアリティのソート比較関数
	/// </summary>
	/// <returns>ソート結果.</returns>
	/// <param name="x">X.</param>
	/// <param name="y">Y.</param>
	public int CompareRea(object x, object y) {
		Param.CardData x_ = x as Param.CardData;
		Param.CardData y_ = y as Param.CardData;
		// These are the same keys as CompareFurther: rarity, then level, then UniqueID, each from
		// high to low.
		if (x_.Rarity > y_.Rarity)	return -1;
		if (x_.Rarity < y_.Rarity)	return 1;
		if (x_.lv > y_.lv)	return -1;
		if (x_.lv < y_.lv)	return 1;
		if (x_.UniqueID > y_.UniqueID)	return -1;
		if (x_.UniqueID < y_.UniqueID)	return 1;
		return 0;
	}
	
	/// <summary>
	/// スキルタイプのソート比較関数
	/// </summary>
	/// <returns>ソート結果.</returns>
	/// <param name="x">X.</param>
	/// <param name="y">Y.</param>
	public int CompareSkillType(object x, object y) {
		Param.CardData x_ = x as Param.CardData;
		Param.CardData y_ = y as Param.CardData;
		// Reads skill[0] on both cards, so each card needs at least one skill entry. Lower skill
		// type comes first, and ties fall to CompareSkillPower.
		if (x_.skill[0].skill_type < y_.skill[0].skill_type)	return -1;
		if (x_.skill[0].skill_type > y_.skill[0].skill_type)	return 1;
		
		return CompareSkillPower(x, y);
	}
	
	/// <summary>
	/// スキル倍率のソート比較関数
	/// </summary>
	/// <returns>ソート結果.</returns>
	/// <param name="x">X.</param>
	/// <param name="y">Y.</param>
	public int CompareSkillPower(object x, object y) {
		Param.CardData x_ = x as Param.CardData;
		Param.CardData y_ = y as Param.CardData;
		// Higher first-skill value first, then CompareFurther; this also needs skill[0] on both
		// cards.
		if (x_.skill[0].value > y_.skill[0].value)	return -1;
		if (x_.skill[0].value < y_.skill[0].value)	return 1;
		
		return CompareFurther(x,y);
	}
	
	/// <summary>
	/// ボーナス(ＨＰ)のソート比較関数
	/// </summary>
	/// <returns>ソート結果.</returns>
	/// <param name="x">X.</param>
	/// <param name="y">Y.</param>
	public int CompareBonusHP(object x, object y) {
		Param.CardData x_ = x as Param.CardData;
		Param.CardData y_ = y as Param.CardData;
		// The same ordering as CompareHp, with the highest MaxHp first.
		if (x_.MaxHp > y_.MaxHp)	return -1;
		if (x_.MaxHp < y_.MaxHp)	return 1;
		
		return CompareFurther(x,y);
	}
	
	/// <summary>
	/// ボーナス(攻撃)のソート比較関数
	/// </summary>
	/// <returns>ソート結果.</returns>
	/// <param name="x">X.</param>
	/// <param name="y">Y.</param>
	public int CompareBonusATK(object x, object y) {
		Param.CardData x_ = x as Param.CardData;
		Param.CardData y_ = y as Param.CardData;
		// The same ordering as CompareAtk, with the highest AT first.
		if (x_.AT > y_.AT)	return -1;
		if (x_.AT < y_.AT)	return 1;
		
		return CompareFurther(x,y);
	}
	
	/// <summary>
	/// ボーナス(回復)のソート比較関数
	/// </summary>
	/// <returns>ソート結果.</returns>
	/// <param name="x">X.</param>
	/// <param name="y">Y.</param>
	public int CompareBonusRecovery(object x, object y) {
		Param.CardData x_ = x as Param.CardData;
		Param.CardData y_ = y as Param.CardData;
		// Higher recovery first, then CompareFurther.
		if (x_.recovery > y_.recovery)	return -1;
		if (x_.recovery < y_.recovery)	return 1;
		
		return CompareFurther(x,y);
	}
	
	/// <summary>
	/// コストのソート比較関数
	/// </summary>
	/// <returns>ソート結果.</returns>
	/// <param name="x">X.</param>
	/// <param name="y">Y.</param>
	public int CompareCost(object x, object y) {
		Param.CardData x_ = x as Param.CardData;
		Param.CardData y_ = y as Param.CardData;
		// Highest cost first, then CompareFurther.
		if (x_.cost > y_.cost)	return -1;
		if (x_.cost < y_.cost)	return 1;
		
		return CompareFurther(x,y);
	}
	
	/// <summary>
	/// ボーナスの総合のソート比較関数
	/// </summary>
	/// <returns>ソート結果.</returns>
	/// <param name="x">X.</param>
	/// <param name="y">Y.</param>
	public int CompareBonusTotal(object x, object y) {
		Param.CardData x_ = x as Param.CardData;
		Param.CardData y_ = y as Param.CardData;
		// Example: AT 100, MaxHp 500 and recovery 50 give 650, which beats 200 + 400 + 40 = 640,
		// so that card comes first. Equal totals go to CompareLv instead of CompareFurther.
		int total1 = x_.AT + x_.MaxHp + x_.recovery;
		int total2 = y_.AT + y_.MaxHp + y_.recovery;
		if (total1 > total2)	return -1;
		if (total1 < total2)	return 1;
		
		return CompareLv(x,y);
	}
	
	/// <summary>
	/// スペシャルのソート比較関数
	/// </summary>
	/// <returns>ソート結果.</returns>
	/// <param name="x">X.</param>
	/// <param name="y">Y.</param>
	public int CompareSpecial(object x, object y) {
		Param.CardData x_ = x as Param.CardData;
		Param.CardData y_ = y as Param.CardData;
		// Turns the flag into 1 or 0 so Special cards come first.
		int iCount_x = (!x_.Special) ? 0 : 1;
		int iCount_y = (!y_.Special) ? 0 : 1;
		
		if (iCount_x > iCount_y)	return -1;
		if (iCount_x < iCount_y)	return 1;
		
		return CompareFurther(x,y);
	}
	
	/// <summary>
	/// 育成ポイントのソート比較関数
	/// </summary>
	/// <returns>ソート結果.</returns>
	/// <param name="x">X.</param>
	/// <param name="y">Y.</param>
	public int CompareGrow(object x, object y) {
		Param.CardData x_ = x as Param.CardData;
		Param.CardData y_ = y as Param.CardData;
		// Higher type value first, then CompareFurther.
		if (x_.type > y_.type)	return -1;
		if (x_.type < y_.type)	return 1;
		
		return CompareFurther(x,y);
	}
	
	/// <summary>
	/// モンスターＩＤのソート比較関数
	/// </summary>
	/// <returns>ソート結果.</returns>
	/// <param name="x">X.</param>
	/// <param name="y">Y.</param>
	public int CompareCardId(object x, object y) {
		Param.CardData x_ = x as Param.CardData;
		Param.CardData y_ = y as Param.CardData;
		// Higher No first, then CompareFurther.
		if (x_.No > y_.No)	return -1;
		if (x_.No < y_.No)	return 1;
		
		return CompareFurther(x,y);
	}
	
	/// <summary>
	/// 次の優先比較関数
	/// </summary>
	/// <returns>ソート結果.</returns>
	/// <param name="x">X.</param>
	/// <param name="y">Y.</param>
	private int CompareFurther(object x, object y) {
		Param.CardData x_ = x as Param.CardData;
		Param.CardData y_ = y as Param.CardData;
		// This is the last tie-breaker. It returns 0 only when UniqueID also matches, so cards
		// with different IDs always get a fixed order.
		if (x_.Rarity > y_.Rarity)	return -1;
		if (x_.Rarity < y_.Rarity)	return 1;
		if (x_.lv > y_.lv)	return -1;
		if (x_.lv < y_.lv)	return 1;
		if (x_.UniqueID > y_.UniqueID)	return -1;
		if (x_.UniqueID < y_.UniqueID)	return 1;
		
		return 0;
	}
	
	// ソートENUM
	public enum SORT {
		GET,		// 取得順
		LV,			// レベル順
		FAVORITE,	// お気に入り順
		MODELS,		// 種族順
		ATTRIBUTE,	// 属性順
		REA,		// レアリティ順
		SP,
		S_TYPE, 	// スキルタイプ順
		S_POWER,	// スキル倍率順
		B_HP,		// ボーナスHP順
		B_ATK,		// ボーナス攻撃順
		B_RECOVERY,	// ボーナス回復順
		B_TOTAL,	// ボーナス総合順
		COST,		// コスト順
		SPECIAL,	// スペシャル順
		GROW,		// 育成ポイント順
	}
}
