/*
 * Serializable machine row; image is a string here, and the constructor empties all three strings.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MACHINE{
	public int 		id;
	public string name;
	public string text; 
	public string image; 
	public MACHINE() {
		id = 0;
		name = string.Empty;
		text = string.Empty;
		image = string.Empty;
	}
}
