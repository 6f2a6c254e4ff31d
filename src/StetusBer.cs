/*
 * Shows or hides the Android status bar by clearing or adding the fullscreen flag on the current
 * Unity activity's window. The change is posted to the UI thread, and nothing happens if there is
 * no current activity.
 */
using UnityEngine;

/// <summary>
/// Android のステータスバーの表示/非表示.
/// </summary>
public class StetusBer
{
	private const int FLAG_FULLSCREEN = 0x00000400;		// WindowManager.LayoutParams.FLAG_FULLSCREEN

	public static void SetStatusBar(bool show)
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		if (activity == null)
		{
			return;
		}
		// ウィンドウのフラグは UI スレッドで変える
		activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
		{
			AndroidJavaObject window = activity.Call<AndroidJavaObject>("getWindow");
			// Clearing the flag shows the status bar; adding it hides it.
			if (show)
			{
				window.Call("clearFlags", FLAG_FULLSCREEN);
			}
			else
			{
				window.Call("addFlags", FLAG_FULLSCREEN);
			}
		}));
	}
}
