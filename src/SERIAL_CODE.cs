/*
 * Serializable serial code master row; the constructor zeroes the ints and empties title,
 * image_file, begin_at and end_at. Here image_file is text, not an int as in BONUS.
 */
using UnityEngine;
using System;

/// <summary>
/// 抽選券マスタ
/// </summary>
[System.Serializable]
public class SERIAL_CODE{
	public int		id;
	public int 		issue_id;
	public int 		type;
	public string title;
	public int		circulation;
	public string image_file;
	public int weighting;
	public string begin_at;
	public string end_at;

	public SERIAL_CODE() {
		id = 0;
		issue_id = 0;
		type = 0;
		title = string.Empty;
		circulation = 0;
		image_file = string.Empty;
		weighting = 0;
		begin_at = string.Empty;
		end_at = string.Empty;
	}
}
