/*
 * Serializable enemy group row with three numbered id and level slots; its empty constructor
 * leaves every int at zero.
 */
using UnityEngine;
using System;

/// <summary>
/// 敵グループ情報
/// </summary>
[System.Serializable]
public class ENEMY_GROUP{
	public int		id;
	public int enemy_group_id;
	public int		stage_count;
	public int 	odds;
	public int enemy_id_1;
	public int 	enemy_level_1;
	public int 	enemy_id_2;
	public int	enemy_level_2;
	public int		enemy_id_3;
	public int 	enemy_level_3;
	public ENEMY_GROUP() {
		
	}
}
