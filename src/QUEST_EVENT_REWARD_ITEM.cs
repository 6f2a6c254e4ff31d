/*
 * Serializable six-int reward item row; its empty constructor leaves every field zero.
 */
using System;

[System.Serializable]
public class QUEST_EVENT_REWARD_ITEM{
	public int		id;
	public int 		event_id;
	public int 		reward_id;
	public int 		category_id;
	public int 		item_id;
	public int 		item_count;
	public QUEST_EVENT_REWARD_ITEM() {
	}
}
