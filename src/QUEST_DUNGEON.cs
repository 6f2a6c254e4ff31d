/*
 * Serializable quest dungeon row. The constructor zeroes the ints and sets name, text and both
 * timestamps, which are strings here, to empty.
 */
using System;

[System.Serializable]
public class QUEST_DUNGEON{
	public int id;
	public int dungeon_id;
	public int dungeon_level;
	public int map_id;
	public string name;
	public int image;
	public int card_id;
	public string text;
	public string create_at;
	public string update_at;
	public QUEST_DUNGEON() {
		id = 0;
		dungeon_id = 0;
		dungeon_level = 0;
		map_id = 0;
		name = string.Empty;
		image = 0;
		card_id = 0;
		text = string.Empty;
		create_at = string.Empty;
		update_at = string.Empty;
	}
}
