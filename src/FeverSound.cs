/*
 * Plays one of two fixed entries through the shared sound object, one entry for each public
 * method.
 */
using UnityEngine;

public class FeverSound : MonoBehaviour {
	public void FeverStart(){
		Share.get ().sound.PlaySound (0, 103, 0);
	}
	public void FeverConsole(){
		Share.get ().sound.PlaySound (0, 104, 0);
	}
}
