/*
 * Opens the Facebook share page for a URL-encoded link in the browser.
 */
using UnityEngine;

public	class	DpFaceBook
{
	public static void	Browser(string url)
	{
		// 送信用の文字列（args）を作成します。
		string args = "http://www.facebook.com/sharer/sharer.php?u=" + DpNetUtility.UrlEncode(url);
		// Facebookの投稿画面を開きます。
		Application.OpenURL(args);
	}
}
