/*
 * Vibrates an Android device for msec milliseconds: each call gets the current activity from
 * Unity's player class, asks it for the vibrator service, calls vibrate and disposes all three
 * references.
 */
using UnityEngine;

public class VibrateClass : MonoBehaviour {

	private static AndroidJavaObject unityPlayer;
	private static AndroidJavaObject currentActivity;
	private static AndroidJavaObject vibrator;

	public static void Vibrate(long msec)
	{
		unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		currentActivity = unityPlayer.GetStatic <AndroidJavaObject>("currentActivity");
		vibrator = currentActivity.Call <AndroidJavaObject>("getSystemService", "vibrator");
		vibrator.Call("vibrate", msec);
		vibrator.Dispose();
		currentActivity.Dispose();
		unityPlayer.Dispose();
	}
}
