/*
 * Base for dialog windows. AwakeBase finds the text label, the buttons and the button caption
 * sprites by child name, and adds a TweenScale. setOpen then shows the dialog, picks which buttons
 * are visible and points every UIButtonMessage beneath it at one target and method. setOpenLite
 * only shows the dialog and routes the buttons. isYes, isNo and isOK let that target tell which
 * button sent the message.
 */
using UnityEngine;
using System;

public class BaseDialog : MonoBehaviour {

	public enum Label
	{
		none	= -1,
		yes 	= 0,
		no  	= 1,
		ok		= 2,
	};

	public	string	methodName		= "dialogBtn";
	protected	Vector3		scaleWindow;
	protected	Vector3		ok;
	protected	Vector3		cancel;
	public	GameObject		objDelegate		= null;
	protected	UILabel			labText;
	/// <summary>
	/// Enum.GetNames returns four names (none, yes, no, ok), and subtracting one drops none,
	/// leaving three slots indexed by yes=0, no=1 and ok=2.
	/// </summary>
	protected	UISprite[]		label			= new UISprite[Enum.GetNames(typeof( Label )).Length - 1];
	protected	UISprite		sprYesBtn;
	protected	UISprite		sprNoBtn;
	protected	UISprite		sprOkBtn;
	protected	string		closeMethodName = string.Empty;
	protected	GameObject		objYesBtn;
	protected	GameObject		objNoBtn;
	protected	GameObject		objOKBtn;
	
	protected	bool		isOpen	= false;

	protected	TweenPosition	tweenPosition = null;
	protected	TweenScale		tweenScale = null;
	
	protected	float	marginTop		= 20.0f;
	protected	float	space1			= 20.0f;
	protected	float	space2			= 50.0f;
	protected	float	marginBottom	= 20.0f;


	bool	isAwaked	= false;
	
	//****************************************
	// プロトタイプ この関数を使用してAWAKEを行う 派生先で個別にawakeを持つ

	protected void	AwakeBase(GameObject obj)
	{
		// 名前から参照をゲットする
		Transform[] childList = obj.GetComponentsInChildren<Transform>();
		// Names are matched exactly, and a later matching child overwrites an earlier one; BtnRedC
		// and BtnBack both fill objOKBtn, so if both exist the one later in the child list wins.
		foreach(Transform child in childList)
		{
			string str = child.name;
			switch(str)
			{
			case "text":			labText		= child.gameObject.GetComponent<UILabel>();		break;
			case "BtnRight":		objYesBtn	= child.gameObject;		break;
			case "BtnLeft":			objNoBtn	= child.gameObject;		break;
			case "BtnRedC":			objOKBtn	= child.gameObject;		break;
			
			case "BtnBack":			objOKBtn	= child.gameObject;		break;
			
			case "btn_left_text":	label[(int)BaseDialog.Label.yes]	= child.gameObject.GetComponent<UISprite>();		break;
			case "btn_right_text":	label[(int)BaseDialog.Label.no]	= child.gameObject.GetComponent<UISprite>();		break;
			}
		}
		
		// startScale reads tweenScale, so it fails with a null reference if AwakeBase has not run
		// first.
		tweenScale = DpUtility.AddComponentOnce<TweenScale>(obj);

		isOpen = false;
		isAwaked = true;
	}
	
	void button(GameObject obj)
	{
		print("button:"+obj.name);
	}
	
	protected void	setOpen(GameObject delegateObj, string methodName, int labelCount)
	{
		// The references are filled lazily on the first open, and isAwaked stops the child search
		// from repeating on later opens.
		if( !isAwaked ) {
			AwakeBase(gameObject);
		}

		isOpen = true;
		
		DpUtility.SetActive(gameObject, true);
		DpUtility.SetColliderInChildren(gameObject, true);
		
		//セットする
		switch( labelCount )
		{
		// A labelCount other than 0, 1 or 2 matches no case and leaves every button's active state
		// as it was.
		case 0:	// カウントが０の場合はラベルなし
			if( objOKBtn != null )
				DpUtility.SetActive( objOKBtn, false );
			if( objYesBtn != null )
				DpUtility.SetActive( objYesBtn, false );
			if( objNoBtn != null )
				DpUtility.SetActive( objNoBtn, false );
			break;
		case 1:	// １の場合はボタン１
			if( objOKBtn != null )
				DpUtility.SetActive( objOKBtn, true );
			if( objYesBtn != null )
				DpUtility.SetActive( objYesBtn, false );
			if( objNoBtn != null )
				DpUtility.SetActive( objNoBtn, false );
			break;
		case 2:	// ２の場合はボタン２
			if( objOKBtn != null )
				DpUtility.SetActive( objOKBtn, false );
			if( objYesBtn != null )
				DpUtility.SetActive( objYesBtn, true );
			if( objNoBtn != null )
				DpUtility.SetActive( objNoBtn, true );
			break;
		}

		// ボタンにデリゲートセット
		
		UIButtonMessage	buttonMsg;
		Transform[] childList = gameObject.GetComponentsInChildren<Transform>();
		foreach(Transform child in childList)
		{
			buttonMsg = child.gameObject.GetComponent<UIButtonMessage>();
			if( buttonMsg == null )
				continue;
			// With a null delegateObj the buttons keep their previous target, yet objDelegate is
			// still overwritten with null below.
			if( buttonMsg != null && delegateObj != null ) {
				buttonMsg.target		= delegateObj;
				buttonMsg.functionName	= methodName;
			}
		}
		objDelegate = delegateObj;
	}
	
	/// <summary>
	/// Unlike setOpen, this neither runs AwakeBase nor changes which buttons are visible, so
	/// setMessage and startScale still depend on an earlier AwakeBase.
	/// </summary>
	protected void	setOpenLite(GameObject delegateObj, string methodName)
	{
		isOpen = true;
		objDelegate = delegateObj;
		DpUtility.SetActive(gameObject, true);
		// ボタンにデリゲートセット
		Transform[] childList = gameObject.GetComponentsInChildren<Transform>();
		foreach(Transform child in childList)
		{
			UIButtonMessage	buttonMsg = child.gameObject.GetComponent<UIButtonMessage>();
			if( buttonMsg != null && delegateObj != null ) {
				DpNGUIUtility.SetButtonMessage(buttonMsg, delegateObj, methodName);
			}
		}
		objDelegate = delegateObj;
		DpUtility.SetColliderInChildren(gameObject, true);
	}
	
	/// <summary>
	/// The scale is set to from before the tween begins; when delegateObj is null, a finish
	/// callback set by an earlier call is left in place.
	/// </summary>
	protected void	startScale(float duration, Vector3 from, Vector3 to, UITweener.Method tween, GameObject delegateObj, string methodName)
	{
		transform.localScale	= from;
		TweenScale.Begin( gameObject, duration, to );
		tweenScale.method = tween;
		if( delegateObj != null ) {
			tweenScale.eventReceiver	= delegateObj;
			tweenScale.callWhenFinished	= methodName;
		}
	}
	
	//**********************
	//　ボタンに対応したメソッド
	
	public		bool	isYes( GameObject obj )
	{
		// These checks compare the sender's name with the child names AwakeBase looks for, so
		// renaming a button child breaks both lookups.
		return obj.name == "BtnRight"? true: false;
	}
	public		bool	isNo( GameObject obj )
	{
		return obj.name == "BtnLeft"? true: false;
	}
	public		bool	isOK( GameObject obj )
	{
		return obj.name == "BtnRedC"? true: false;
	}
	
	public		bool	IsOpen()
	{
		return isOpen;
	}
	
	public		void	setMessage(string str)
	{
		labText.text	= str;
	}
}
