/*
 * Serializable user rank row of seven ints; the constructor sets each one to zero, the same as the
 * int default.
 */
using UnityEngine;
using System;


/// <summary>
/// ランク管理クラス
/// </summary>
[System.Serializable]
public class USER_RANK{
    public int     id;
	public int 		exp;
	public int 		total_exp;
	public int 		max_stamina;
	public int 		max_reid;
	public int 		deck_cost;
	public int 		deck_count;
    public USER_RANK()
    {
		id  = 0;
		exp = 0;
		total_exp = 0;
		max_stamina = 0;
		max_reid = 0;
		deck_cost = 0;
		deck_count = 0;
    }
}
