/*
 * Serializable mission master row plus a TYPE enum; the constructor zeroes every int and empties
 * the mission text.
 */
using UnityEngine;
using System;

/// <summary>
/// ミッションマスタ
/// </summary>
[System.Serializable]
public class MISSION{
	
	/// <summary>
	/// TYPE values run from 0 to 3: EVENT follows QUEST as 2, and ALL is 3.
	/// </summary>
	public enum TYPE{
		MISSION = 0,
		QUEST = 1,
		EVENT,
		ALL
	}

	public int 		id;
	public int		mission_type;
	public int		summary_id;
	public int 		category_id;
	public string mission;
	public int		max_count;
	public int 	release_mission_id;
	public int 	item_type;
	public int		item_id;
	public int		count;
	public MISSION() {
		id = 0;
		mission_type = 0;
		summary_id = 0;
		category_id = 0;
		mission = string.Empty;
		max_count = 0;
		release_mission_id = 0;
		item_type = 0;
		item_id = 0;
		count = 0;
	}
}
