/*
 * Three serializable event records: the event itself, its dungeons and its quests. None of them
 * has a constructor, so ints start at zero. Strings, including the start_date and end_date text,
 * start at null until filled.
 */
using UnityEngine;
using System;

[System.Serializable]
public class EVENT{
	public int		id;
	public int		type_id;
	public int		default_flag;
	public int		day_type;
	public string 		name;
	public string 		text;
	public string 		point_name;
	public int 		point_image;
	public int 		category_id;
	public int 		target_id;
	public int		count;
	public int 		dungeon_id;
	public int		magnification;
	public string 		start_date;
	public string 		end_date;
	/// <summary>
	/// This field is spelled active_flg, unlike active_flag in the other masters, so anything
	/// matched by field name must use this spelling.
	/// </summary>
	public int active_flg;
}

[System.Serializable]
public class EVENT_DUNGEON{
	public int		id;
	public int		event_id;
	public int 		dungeon_id;
	public string 		name;
	public string 		text;
	public int		sound_id;
}

[System.Serializable]
public class EVENT_QUEST{
	public int 		id;
	public int		dungeon_id;
	public int		dungeon_level;
	public string name;
	public int 		background_id;
	public int 		order;
	public int 		quest_level;
	public int		stage_count;
	public int 	enemy_group_id;
	public int 	boss_id;
	public int 		rank_exp;
	public int		release_dungeon_id;
	public int		point;
	public string text;
	public int 		mission_summary_id;
	public int		category_id;
	public int 		target_id;
	public int		count;
}
