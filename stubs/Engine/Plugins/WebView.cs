// Stand-in for the native web view plug-in's WebViewController: shows nothing, records what it is asked to show.
using System.Collections.Generic;
using UnityEngine;

public class WebViewController : MonoBehaviour
{
	/// <summary>Every URL any web view was asked to show, in order.</summary>
	public static readonly List<string> opened = new List<string>();

	/// <summary>The URL last asked for, kept after closing.</summary>
	public string url;
	public bool isOpen;
	/// <summary>The object whose area the view would fill.</summary>
	public GameObject marginObject;

	public void OpenWebView(string url)
	{
		this.url = url;
		isOpen = true;
		opened.Add(url);
		Debug.Log("WebView: " + url);
	}

	public void SetMargineObject(GameObject obj) { marginObject = obj; }

	public void CloseWebView() { isOpen = false; }
}
