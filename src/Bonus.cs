/*
 * Serializable bonus master row; it has no constructor, so its ints start at zero and its three
 * strings start at null.
 */
using UnityEngine;
using System;

/// <summary>
/// ボーナスマスタクラス
/// </summary>
[System.Serializable]
public class BONUS{
	public int		id;
	public int 		type;
	public int		lapsed_days;
	public int		max_count;
	public string explanation;
	public int 		image_file;
	public string		begin_at;
	public string		end_at;
	public int 		active_flag;
}
