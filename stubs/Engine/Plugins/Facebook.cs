// Stand-in for the Facebook SDK (FB, FBResult, Facebook.HttpMethod): initialises, but no one is ever signed in.
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { POST }
}

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);
public delegate void FacebookDelegate(FBResult result);

/// <summary>An answer from the SDK.</summary>
public class FBResult
{
	public FBResult(string text, string error = null) { Text = text; Error = error; }
	public string Text { get; private set; }
	public string Error { get; private set; }
	public Texture2D Texture { get { return null; } }
}

/// <summary>Init completes a frame later; Login and API answer a frame later with an error, and IsLoggedIn stays false.</summary>
public static class FB
{
	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get { return false; } }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		PluginCallbacks.Later(() =>
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		});
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		Answer(callback, "Login cancelled: there is no Facebook sign-in here");
	}

	public static void Logout() { }

	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback = null, WWWForm formData = null)
	{
		Answer(callback, "Not logged in");
	}

	static void Answer(FacebookDelegate callback, string error)
	{
		if (callback == null) return;
		PluginCallbacks.Later(() => callback(new FBResult("", error)));
	}
}
