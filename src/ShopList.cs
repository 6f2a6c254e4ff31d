using UnityEngine;
using System.Collections;
using JsonFx.Json;

/// <summary>
/// Shop list.
/// </summary>
public class ShopList : ListController {

	public static int SCENE_MENU	= 0;
	public static int SCENE_QUEST	= 1;
	/// <summary>
	/// The Scene No.
	/// </summary>
	public int scene;

	/// <summary>
	/// The delegate object.
	/// </summary>
	private GameObject delegateObj;
	
	/// <summary>
	/// The name of the method.
	/// </summary>
	private string methodName;

	/// <summary>
	/// The item list.
	/// </summary>
	public ArrayList itemList = new ArrayList();

	/// <summary>
	/// The age limit phachese.
	/// </summary>
	public int ageLimitPhachese = 100000;
	
	/// <summary>
	/// Open the specified obj and method.
	/// </summary>
	public void Open(GameObject obj=null, string method="")
	{		
	}

	/// <summary>
	/// Close this instance.
	/// </summary>
	public void Close()
	{
	}

	/// <summary>
	/// Closed this instance.
	/// </summary>
	private void Closed()
	{			
	}

	/// <summary>
	/// Raises the button event.
	/// </summary>
	public void OnButton () {
		if (UIButton.current.name.IndexOf("item_") >= 0) {
			if( scene == SCENE_MENU ) {
				gameObject.GetComponent<MenuDeck>().OnItem (UIButton.current.gameObject);
			} else if( scene == SCENE_QUEST ) {
				gameObject.GetComponent<QuestShop>().OnItem ();
			}
			Share.get().sound.PlaySound(0, 25);
		}
	}

	/// <summary>
	/// Sets the object data.
	/// </summary>
	protected override void SetObjData( Transform obj, int dataNum )
	{
		ShopList.ItemBuy iterm = (ShopList.ItemBuy)dataList[ dataNum ];

		Transform parent = obj.transform.Find ("bar_item00");

		if (!iterm.sale) {
			parent.Find ("nameAddition").gameObject.SetActive (false);
			parent.Find ("comment").gameObject.SetActive (false);
			GameUtility.SetItemTexture (iterm.itemCount<30? 1 : 2, parent.Find ("Item").GetComponent<UITexture> ());
			parent.Find ("name").GetComponent<UILabel> ().text = iterm.itemBuyName.ToString ();
		} else {
			parent.Find ("nameAddition").gameObject.SetActive(true);
			parent.Find ("comment").gameObject.SetActive(true);
			parent.Find ("nameAddition/num").GetComponent<UILabel> ().text = string.Format( "{0}個", iterm.itemCount.ToString() );
			GameUtility.SetItemTexture (iterm.itemCount<30? 1 : 2, parent.Find ("Item").GetComponent<UITexture> ());
		}

		// N0 adds group separators, so a price of 12000 shows as 12,000.
		parent.Find ("day").GetComponent<UILabel> ().text = string.Format( "価格: ￥{0:N0}", iterm.itemProce );


		if (iterm.itemProce <= ageLimitPhachese) {
			obj.transform.Find ("guard").gameObject.SetActive(false);
		} else {
			obj.transform.Find ("guard").gameObject.SetActive(true);
		}

		// Rows are named by list position, not item id, so OnButton gets the position within
		// dataList.
		obj.name = objName + dataNum;
	}

	/// <summary>
	/// Lists the data update.
	/// </summary>
	protected override void ListDataUpdate()
	{
		for (int i = 0; i < itemList.Count; i++) {
			dataList.Add (itemList [i]);
		}
	}

	/// <summary>
	/// Work the data delete.
	/// </summary>
	protected override bool WorkDataDelete( object data, int id )
	{
		return false;
	}

	/// <summary>
	/// Globals the data delete.
	/// </summary>
	protected override void GlobalDataDelete( int id ){
	}

	/// <summary>
	/// Ines the end.
	/// </summary>
	protected override void InitEnd()
	{
	}

	/// <summary>
	/// Item buy.
	/// </summary>
	public class ItemBuy
	{
		/// <summary>
		/// The count of the item.
		/// </summary>
		public int itemCount;

		/// <summary>
		/// The price of the item.
		/// </summary>
		public int itemProce;

		/// <summary>
		/// The item addition.
		/// </summary>
		public int itemAddition;

		/// <summary>
		/// The sale.
		/// </summary>
		public bool sale;

		/// <summary>
		/// The number.
		/// </summary>
		public int num;

		/// <summary>
		/// The name of the item buy.
		/// </summary>
		public string itemBuyName;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ShopList+ItemBuy"/> class.
		/// </summary>
		/// <param name="a">The item count.</param>
		/// <param name="b">The price.</param>
		/// <param name="c">The item addition.</param>
		/// <param name="d">The number.</param>
		/// <param name="str">The item name.</param>
		/// <param name="e">If set to <c>true</c> the item is on sale.</param>
		public ItemBuy ( int a, int b, int c, int d, string str, bool e=false )
		{
			itemCount = a;
			itemProce = b;
			itemAddition = c;
			num = d;
			sale = e;
			itemBuyName = str;
		}
	}
}
