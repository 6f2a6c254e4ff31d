/*
 * Serializable item issue row of eight ints; it has no constructor, so each starts at zero.
 */
using UnityEngine;
using System;

/// <summary>
/// アイテムマスタ
/// </summary>
[System.Serializable]
public class ITEM_ISSUE{
	public int		id;
	public int 		issue_id;
	public int 		category_id;
	public int		target_id;
	public int		item_count;
	public int		item_level;
	public int 		show_flag;
	public int 		active_flag;
}
