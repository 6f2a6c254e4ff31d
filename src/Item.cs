/*
 * Serializable item base record; its constructor zeroes every int and empties every string.
 */
using System;

/// <summary>
/// アイテム基底クラス
/// </summary>
[System.Serializable]
public class ITEM{
	public int 		id;
	public int 		category_id;
	public int		order;
	public string 		name;
	public string		text;
	public int 		image;
	public int 		limit_flag;
	public string 		start_at;
	public string 		end_at;
	public string 		notes;
	/// <summary>
	/// create_at and update_at are ints here, while start_at and end_at are strings, and
	/// QUEST_DUNGEON stores its timestamps as text.
	/// </summary>
	public int 	create_at;
	public int		update_at;
	public ITEM() {
		id = 0;
		category_id = 0;
		order = 0;
		name = string.Empty;
		text = string.Empty;
		image = 0;
		limit_flag = 0;
		start_at = string.Empty;
		end_at = string.Empty;
		notes = string.Empty;
		create_at = 0;
		update_at = 0;
	}
};
