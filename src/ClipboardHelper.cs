using UnityEngine;

public class ClipboardHelper
{
	static AndroidJavaClass unityPlayer;
	static AndroidJavaClass customActivity;
	static AndroidJavaObject currentActivity;
	
	/// <summary>
	/// Runs on first use of the class on any platform, so the Java bridge is only built on
	/// Android.
	/// </summary>
	static ClipboardHelper()
	{
		if(Application.platform != RuntimePlatform.Android)
			return;
		unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
	}
	
	/// <summary>
	/// Androidのバージョンを取得する
	/// </summary>
	/// <returns>
	/// Androidのバージョン
	/// </returns>
	public static int GetVersion()
	{
		// バージョン文字列を取得する
		string strVersion = SystemInfo.operatingSystem.Split('/')[0].Replace("Android OS ",string.Empty).Replace(" ",string.Empty);
		
		// ドットで区切る
		int index = int.Parse(strVersion.Split('.')[0]);
		
		// Only the major part is returned; "4.2.1" gives 4.
		return index;
	}

	/// <summary>
	/// クリップボードにセットする
	/// </summary>
	/// <param name="stringText">
	/// セットする値
	/// </param>
	public static void SetClipBoard(string stringText)
	{
		if(Application.platform != RuntimePlatform.Android)
			return;

		// バージョン取得
		if(GetVersion() < 3)
		{
			// Unity側ClassのActivity取得処理から現在のActivityを取得
			AndroidJavaObject clipboardObjec = currentActivity.Call<AndroidJavaObject>("getSystemService", "clipboard");
			
			// ClassのセッターでTextプロパティ取得
			clipboardObjec.Call("setText", stringText);
			
			// 破棄
			clipboardObjec.Dispose();
			// The static activity is kept alive so that a second call on this branch can use
			// it again.
			unityPlayer.Dispose();
		}
		else
		{
			// クリップボードコピーをセット
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			// Local objects shadow the static fields so this branch never touches the ones
			// disposed above.
			AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			
			// メインスレッドの取得
			activity.Call("runOnUiThread", new AndroidJavaRunnable(delegate
				{
					//Unity側ClassのActivity取得処理から現在のActivityを取得
					AndroidJavaObject clipboardObjec = activity.Call<AndroidJavaObject>("getSystemService", "clipboard");
					
					// クリップデータのクラスを取得
					AndroidJavaClass clipDataClass = new AndroidJavaClass("android.content.ClipData");
					// The clip label "simple text" only names the clip; the copied content is
					// stringText.
					AndroidJavaObject clipData = clipDataClass.CallStatic<AndroidJavaObject>
						("newPlainText", "simple text", stringText);
					
					// クリップボードに文字をセット
					clipboardObjec.Call("setPrimaryClip", clipData);
				}
				)
			);
        }
	}
}
