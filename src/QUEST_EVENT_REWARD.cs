/*
 * Serializable six-int reward row; the empty constructor leaves every field at zero.
 */
using System;

[System.Serializable]
public class QUEST_EVENT_REWARD{
	public int		id;
	public int 		event_id;
	public int 		place_id;
	public int 		point;
	public int 		from_rank;
	public int 		to_rank;
	public QUEST_EVENT_REWARD() {
	}
}
