/*
 * Serializable enemy master row. Its constructor sets every int to zero and sets name, explanation
 * and text to empty, so a fresh record holds no null strings.
 */
using System;

/// <summary>
/// エネミーマスタ
/// </summary>
[System.Serializable]
public class ENEMY{
	public int	id;
	public int 	enemy_picture_id;
	public string name;
	public string explanation;
	public string text;
	public int 	size_id;
	public int 		property_id;
	/// <summary>
	/// Each base_ and max_ pair is two independent ints; the record keeps no relation between them.
	/// </summary>
	public int 	base_hp;
	public int 	max_hp;
	public int 	base_defense_power;
	public int 	max_defense_power;
	public int 	enemy_grow_type;
	public int		skill_id;
	public int drop_item_group_id;
	public int		base_drop_coin;
	public int		max_drop_coin;
	public int	base_exp;
	public int	max_exp;
	public int		wait_count;

	public ENEMY() {
		id = 0;
		enemy_picture_id = 0;
		name = string.Empty;
		explanation = string.Empty;
		text = string.Empty;
		size_id = 0;
		property_id = 0;
		base_hp = 0;
		max_hp = 0;
		base_defense_power = 0;
		max_defense_power = 0;
		enemy_grow_type = 0;
		skill_id = 0;
		drop_item_group_id = 0;
		base_drop_coin = 0;
		max_drop_coin = 0;
		base_exp = 0;
		max_exp = 0;
		wait_count = 0;
	}
}
