/*
 * Serializable five-int grow row, each field zeroed by the constructor; ENEMY_GROW in
 * Skill_Enemy.cs has exactly the same fields.
 */
using System;

/// <summary>
/// マスターデータフォーマットクラス
/// </summary>
[System.Serializable]
public class SKILL_CARD_GROW{
	public int		id;
	public int 		max_level;
	public int 	grow_type;
	public int 		stage;
	public int coefficient;
	public SKILL_CARD_GROW() {
		id = 0;
		max_level = 0;
		grow_type = 0;
		stage = 0;
		coefficient = 0;
	}
}
