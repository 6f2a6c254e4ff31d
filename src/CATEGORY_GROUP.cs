/*
 * Serializable three-int row; its empty constructor leaves every field at zero.
 */
using UnityEngine;
using System;

[System.Serializable]
public class CATEGORY_GROUP{
	public int 		id;
	public int	chategory_group_id;
	public int 		chategory_id;
	public CATEGORY_GROUP() {

	}
}
