// Stand-in for the native web view plug-in's WebViewController: shows nothing, logs what it is asked to show.
using UnityEngine;

public class WebViewController : MonoBehaviour
{
	public void OpenWebView(string url) { Debug.Log("WebView: " + url); }

	public void SetMargineObject(GameObject obj) { }

	public void CloseWebView() { }
}
