/*
 * Serializable quest master row with tutorial id constants. The constructor zeroes every int and
 * empties name and text, so no field of a new QUEST is null.
 */
using UnityEngine;
using System;

/// <summary>
/// クエストマスタ
/// </summary>
[System.Serializable]
public class QUEST{
	/// <summary>The tutorial quest: map, quest and dungeon 1, as OpeningStory starts it.</summary>
	public const int TUTORIAL_MAP = 1, TUTORIAL_QUEST = 1, TUTORIAL_DUNGEON = 1;
	/// <summary>
	/// The constants above are compile-time values on the type, not per-record fields, so loading a
	/// QUEST never changes them.
	/// </summary>
	public int	id;
	public int		dungeon_id;
	public int		dungeon_level;
	public string		name;
	public int 		background_id;
	public int 		order;
	public int 		quest_level;
	public int		stage_count;
	public int 	enemy_group_id;
	public int 	boss_id;
	public int		raid_boss_ratio;
	public int		raid_boss_id;
	public int 		rank_exp;
	public int		release_dungeon_id;
	public int 		stamina;
	public string text;
	public int 		mission_summary_id;
	public int 		category_id;
	public int 		target_id;
	public int		count;

	public QUEST() {
		id = 0;
		dungeon_id = 0;
		dungeon_level = 0;
		name = string.Empty;
		background_id = 0;
		order = 0;
		quest_level = 0;
		stage_count = 0;
		enemy_group_id = 0;
		boss_id = 0;
		raid_boss_ratio = 0;
		raid_boss_id = 0;
		rank_exp = 0;
		release_dungeon_id = 0;
		stamina = 0;
		text = string.Empty;
		mission_summary_id = 0;
		category_id = 0;
		target_id = 0;
		count = 0;
	}
}
