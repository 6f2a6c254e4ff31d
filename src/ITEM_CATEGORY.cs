using System;

[System.Serializable]
public class ITEM_CATEGORY{

	/// <summary>
	/// ニジ
	/// </summary>
	public const int CATEGORY_NIJI = 1;
	
	/// <summary>
	/// コイン
	/// </summary>
	public const int CATEGORY_COIN = 2;

	/// <summary>
	/// カード
	/// </summary>
	public const int CATEGORY_CARD = 3;

	/// <summary>
	/// マイキャラ
	/// </summary>
	public const int CATEGORY_MYCHAR = 4;

	/// <summary>
	/// AP
	/// </summary>
	public const int CATEGORY_AP = 5;

	/// <summary>
	/// BP
	/// </summary>
	public const int CATEGORY_BP = 6;

	/// <summary>
	/// GT
	/// </summary>
	public const int CATEGORY_GT = 7;

	/// <summary>
	/// GT+3
	/// </summary>
	public const int CATEGORY_GT3 = 8;

	/// <summary>
	/// GT+4
	/// </summary>
	public const int CATEGORY_GT4 = 9;

	/// <summary>
	/// GT+5
	/// </summary>
	public const int CATEGORY_GT5 = 10;

	public int		id;
	public string name;
	public string gross;
	public string table_name;
	public int 		item_box_flag;
	public int	item_box_order;
	/// <summary>
	/// Strings start empty and flags at 0.
	/// </summary>
	public ITEM_CATEGORY() {
		id = 0;
		name = string.Empty;
		gross = string.Empty;
		table_name = string.Empty;
		item_box_flag = 0;
		item_box_order = 0;
	}
} 
