/*
 * Opens the browser at a Twitter tweet-intent URL, with the text and an optional link URL-encoded
 * as query parameters.
 */
using UnityEngine;

public class DpTwitter
{
	/*------------------------------------------------
		Browser
	--------------------------------------------------*/
	public static void Browser(string text,string url="")
	{
		string str="https://twitter.com/intent/tweet?text=";
		
		if(text!=null && text.Length>0){
			str+=DpNetUtility.UrlEncode(text);
		}else{
			str+="";
		}
		
		if(url!=null && url.Length>0){
			str+="&url="+DpNetUtility.UrlEncode(url);
		}
		
		Application.OpenURL(str);
	}
}
