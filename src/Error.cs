/*
 * Serializable error master row; its empty constructor leaves title and message null.
 */
using UnityEngine;
using System;

/// <summary>
/// エラーマスタ
/// </summary>
[System.Serializable]
public class ERROR{
	public int 		id;
	public int	error_id;
	public string 	error_title;
	public string 	error_message;
	public ERROR() {
		
	}
}
