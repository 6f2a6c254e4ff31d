/*
 * Wraps Facebook SDK login and feed posting and reports each outcome by sending a caller-supplied
 * method name to a caller-supplied game object. FaceBookInit and FeedMessage store the target and
 * the success and failure names in shared fields that Callback and LoginCallback read later, so a
 * newer request overwrites them and receives the reply of an earlier one. Init, once complete,
 * leads to Login through OnInitComplete.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// FB組込みのクラスです
/// </summary>
public class FaceBoolAccess : MonoBehaviour
{

	protected GameObject delagateObj = null;


	protected string feedMessage = string.Empty;// フィードするメッセージ


	protected string delagateSuccess = string.Empty;// 成功判定
	protected string delagateNoSuccess = string.Empty;// 失敗判定

	void Awake()
	{
	}

	// コールバック
	protected void Callback(FBResult result)
	{
		string msg = string.Empty;

		// An error reports failure, non-empty text reports success, a texture-only reply sends
		// nothing, and a reply with none of these reports failure.
		if (!string.IsNullOrEmpty(result.Error))
		{
			msg = "Error Response:\n" + result.Error;

			// コールバック呼び出し
			if( delagateObj != null )
			    delagateObj.SendMessage(this.delagateNoSuccess);
			
			
		}
		else if (!string.IsNullOrEmpty(result.Text))
		{
			msg = "Success Response:\n" + result.Text;

			// コールバック呼び出し
			if( delagateObj != null )
			    delagateObj.SendMessage(this.delagateSuccess);


		}
		else if (result.Texture != null)
		{

			msg = "Success Response: texture\n";
		}
		else
		{
			msg = "Empty Response\n";

			// コールバック呼び出し
			if( delagateObj != null )
			    delagateObj.SendMessage(this.delagateNoSuccess);
		}
	}

	private void CallFBInit()
	{
		FB.Init(OnInitComplete, OnHideUnity);
	}

	private void OnInitComplete()
	{
		CallFBLogin();
	}

	private void OnHideUnity(bool isGameShown)
	{
		Debug.Log("Is game showing? " + isGameShown);
	}

	private void CallFBLogin()
	{
		FB.Login("public_profile,email,user_friends", LoginCallback);
	}

	private void CallFBLoginForPublish()
	{
		// It is generally good behavior to split asking for read and publish
		// permissions rather than ask for them all at once.
		FB.Login("publish_actions", LoginCallback);
	}

	private void LoginCallback(FBResult result)
	{
		string msg = string.Empty;

		if (result.Error != null)
		{
			msg = "Error Response:\n" + result.Error;


			// コールバック呼び出し
			if( delagateObj != null )
			    delagateObj.SendMessage(this.delagateNoSuccess);
		}
		else if (!FB.IsLoggedIn)
		{
			msg = "Login cancelled by Player";


			// コールバック呼び出し
			if( delagateObj != null )
			    delagateObj.SendMessage(this.delagateNoSuccess);
		}
		else
		{
			// コールバック呼び出し
			if( delagateObj != null )
			    delagateObj.SendMessage(this.delagateSuccess);

			msg = "Login was successful!";
		}
	}
	
	private void CallFBLogout()
	{
		FB.Logout();
	}
	
	IEnumerator Feed()
	{
		// Waits until the end of the frame, then posts the stored message to the user's feed with
		// Callback handling the result.
		yield return new WaitForEndOfFrame();
		
		var wwwForm = new WWWForm();

		wwwForm.AddField("message", feedMessage);
		
		FB.API("me/feed", Facebook.HttpMethod.POST, Callback, wwwForm);

	}
	
	
	/// <summary>
	/// ログイン処理
	/// </summary>
	public void FaceBookInit( GameObject obj , string success , string noSuccess)
	{
		this.delagateObj = obj;
		this.delagateSuccess = success;
		this.delagateNoSuccess = noSuccess;
		
		// When the SDK is already initialized and logged in, success is sent at once; otherwise
		// Init leads to Login through OnInitComplete, or Login is called directly.
		if( FB.IsInitialized == false ) CallFBInit();
		if( FB.IsInitialized == true && FB.IsLoggedIn == false ) CallFBLogin();
		if( FB.IsInitialized == true && FB.IsLoggedIn == true && delagateObj != null ) delagateObj.SendMessage(this.delagateSuccess);
	}
	

	/// <summary>
	/// フィードの送信
	/// </summary>
	/// <param name="msg">Message.</param>
	/// <param name="obj">Callback target.</param>
	/// <param name="success">Success.</param>
	/// <param name="noSuccess">No success.</param>
	public void FeedMessage( string msg , GameObject obj , string success , string noSuccess )
	{
		this.delagateObj = obj;
		this.delagateSuccess = success;
		this.delagateNoSuccess = noSuccess;
		
		
		this.feedMessage = msg;
		
		StartCoroutine(Feed());
	}
	
}
