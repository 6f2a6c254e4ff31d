/*
 * Serializable shop row without a constructor. Its ints start at zero, while name, text,
 * product_id and both date strings start at null.
 */
using UnityEngine;
using System;

/// <summary>
/// ショップクラス
/// </summary>
[System.Serializable]
public class SHOP{
	public int		id;
	public int		shop_type;
	public int		default_flag;
	public int		platform_id;
	public string name;
	public string 		text;
	public int 		image;
	public int		order; 
	public string product_id; 
	public int	category_id; 
	public int		target_id;
	public int 		count;
	public int 		target_id_sub;
	public int 		count_sub;
	public int 		price;
	public string		start_at; 
	public string		end_at; 
	public int 		active_flag; 
}
