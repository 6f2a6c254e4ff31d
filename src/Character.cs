/*
 * Two serializable records, a character group row and a character row; their empty constructors
 * leave ints at zero and strings at null.
 */
using UnityEngine;
using System;

[System.Serializable]
public class CHARACTOR_GROUP{
	public int		id;
	public int character_group_id;
	public int		character_id;
	public CHARACTOR_GROUP() {

	}
} 

[System.Serializable]
public class CHARACTOR{
	public int 		id;
	public string 		name;
	public string 		text;
	public int 		image;
	public CHARACTOR() {

	}
}
