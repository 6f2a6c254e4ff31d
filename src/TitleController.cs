/*
 * Runs the title scene: it fades two logo sprites in and out, shows the title page, and on Start
 * either registers a new user or checks the app version, then syncs the resource list, downloads
 * changed master CSVs, waits for the data tables, calls startup, and sends the player to the
 * opening, the menu or a resume flow. Network calls go through GameUtility with this GameObject
 * and the names of private methods here, so results come back as separate callbacks such as
 * RegistOk, ConnectResourceList or RestertConnect. The resume flow is a step machine in
 * RestertConnect, driven by restartSqc: each step either sends a request whose callback re-enters
 * it, or increments the step and calls itself directly. State is shared through Share.get() (save,
 * param, sceneManager, resource) and through fields such as popupObj, popupConnect, csvList and
 * startObj, which later callbacks reuse.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TitleController : MonoBehaviour
{
	//--- Start Define ---
	private const int RESTART_CONNECT_INIT = 0;
	/// <summary>
	/// Steps of the RestertConnect machine held in restartSqc. Steps mostly advance by
	/// restartSqc++, so their numeric order is the order the resume flow runs in, but the restart
	/// check jumps straight to RESTART_CONNECT_RAIDINFO for raids. The RAIDINFO and RAID values are
	/// also passed to sound.stop wherever a resume ends.
	/// </summary>
	private const int RESTART_CONNECT_HOME = 1;
	private const int RESTART_CONNECT_BOOK = 2;
	private const int RESTART_CONNECT_MISSION = 3;
	private const int RESTART_CONNECT_CHALLENGE = 4;
	private const int RESTART_CONNECT_FRIEND = 5;
	private const int RESTART_CONNECT_QUEST = 6;
	private const int RESTART_CONNECT_QUEST_CHECK = 7;
	private const int RESTART_CONNECT_RESOUCE = 8;
	private const int RESTART_CONNECT_RESTART_CHECK = 9;
	private const int RESTART_CONNECT_RESTART = 10;
	private const int RESTART_CONNECT_TUTROARI_QUEST_START = 11;
	private const int RESTART_CONNECT_RAIDINFO = 12;
	private const int RESTART_CONNECT_RAID = 13;
	//--- End Define ---

	//--- Start Value  ---
	private List<GameObject>	pageList = new List<GameObject>();
	/// <summary>
	/// Connect popup created only on the new-user path of Start; it is shrunk and destroyed by
	/// CloseConnectPopup or ConnectError.
	/// </summary>
	private GameObject			popupConnect;
	/// <summary>
	/// Yes/No dialog built by the NameButton case; the YesButton and NoButton handlers assume it
	/// has already been created.
	/// </summary>
	private GameObject			popupYesNo;
	/// <summary>
	/// Page currently shown; it starts as the Logo object and is replaced by ChangePage.
	/// </summary>
	private GameObject			nowPage;
	/// <summary>
	/// Parent of the Inheriting (account takeover) popup, which is hidden at Start and opened from
	/// the title page.
	/// </summary>
	private GameObject			popupBase;

	//--- for restert popup
	private GameObject			popupObj;
	//--- for error
	private GameObject			popupError;

	/// <summary>
	/// Object whose child colliders are turned off while a request runs and turned back on by the
	/// failure paths. It is the Start button after a Start press, but the Camera after SendButton,
	/// so the whole UI is locked then.
	/// </summary>
	private GameObject			startObj;
	private UISprite			bgSprite;
	private bool				selectDomein;						// ドメイン選択ボタンを押したフラグ
	private bool				chengeDomein;						// ドメイン変更ボタンを押したフラグ
	private bool				regist;								// ユーザー登録しか
	private int                     restartSqc;	                        // 復帰接続のシーケンス
	/// <summary>
	/// Keys of the master CSVs to download; ConnectResourceList fills it and OnButtonRetry
	/// downloads the whole list again.
	/// </summary>
	private List<string>		csvList = new List<string>();
	//--- End Value   ---

	//--- Start Method ---
	// Use this for initialization
	void Start()
	{
		//--- Start 追加処理 ---
		Share.get();
		//--- End 追加処理   ---

		startObj = GameObject.Find("Start");
		// Every child of PageParent is collected and hidden, so ChangePage can later show exactly
		// one of them by name.
		Transform t = GameObject.Find("PageParent").transform;
		for(int i = 0; i < t.childCount; i++)
		{
			pageList.Add(t.GetChild(i).gameObject);
			t.GetChild(i).gameObject.SetActive(false);
		}

		GameObject objParent = GameObject.Find("ObjParent");
		// The Logo page sits under ObjParent, not PageParent, so it is not in pageList and
		// ChangePage only hides it.
		nowPage = objParent.transform.Find("Logo").gameObject;
		nowPage.SetActive(true);
		nowPage.transform.Find("dp").gameObject.SetActive(false);

		popupBase = GameObject.Find("PopUpParent");
		popupBase.transform.Find("Inheriting").gameObject.SetActive(false);
		// Both logo sprites start fully transparent so LogoView can fade them in; dp is also
		// inactive until obvirex has faded out.
		nowPage.transform.Find("obvirex").GetComponent<UISprite>().alpha = 0.0f;
		nowPage.transform.Find("dp").GetComponent<UISprite>().alpha = 0.0f;

		// Base addresses for resources and the API are set here, before any request in this scene
		// is sent.
		Common.RESOURCE_URL = "https://cdn.game.example/pro/resouce/";
		NetUtility.domain = "http://api.game.example/";
		Share.get().save.SetDommein("https://api.game.example/");

		StartCoroutine("LogoView");
		DpNGUIUtility.SetMultiTouch(false);
		DpUtility.SetMultiTouch(false);

		// The bytes returned by StringToByte for the current file name are read as an Int32, and
		// its decimal text becomes the name. The conversion applies to whatever the field holds at
		// that moment, and BitConverter needs at least four bytes.
		Common.RESOURCE_JSON_FILE = BitConverter.ToInt32(DpUtility.StringToByte(Common.RESOURCE_JSON_FILE), 0).ToString();
	}

	// ロゴの表示
	private IEnumerator LogoView()
	{
		// Each frame adds 0.02 to alpha, so a full fade takes roughly 50 frames (50 × 0.02 = 1.0).
		while(nowPage.transform.Find("obvirex").GetComponent<UISprite>().alpha < 1.0f)
		{
			nowPage.transform.Find("obvirex").GetComponent<UISprite>().alpha += 0.02f;
			yield return null;
		}

		// The fully visible logo holds for two seconds before it fades out.
		yield return new WaitForSeconds(2.0f);

		while(nowPage.transform.Find("obvirex").GetComponent<UISprite>().alpha > 0.0f)
		{
			nowPage.transform.Find("obvirex").GetComponent<UISprite>().alpha -= 0.02f;
			yield return null;
		}
		// obvirex is deactivated before dp is shown, so the two logos never overlap.
		nowPage.transform.Find("obvirex").gameObject.SetActive(false);

		nowPage.transform.Find("dp").GetComponent<UISprite>().alpha = 0.0f;
		nowPage.transform.Find("dp").gameObject.SetActive(true);
		while(nowPage.transform.Find("dp").GetComponent<UISprite>().alpha < 1.0f)
		{
			nowPage.transform.Find("dp").GetComponent<UISprite>().alpha += 0.02f;
			yield return null;
		}

		yield return new WaitForSeconds(2.0f);

		while(nowPage.transform.Find("dp").GetComponent<UISprite>().alpha > 0.0f)
		{
			nowPage.transform.Find("dp").GetComponent<UISprite>().alpha -= 0.02f;
			yield return null;
		}

		// The screen fades out, and InitTitle is named as the method to run when the fade ends.
		Blind.StartFade(false, this.gameObject, "InitTitle", 0.05f);
	}

	private void InitTitle()
	{
		// Fades back in from the blind left by LogoView.
		Blind.StartFade(true, this.gameObject, string.Empty, 0.05f);

		//--- サウンドの再生 ---
		Share.get().sound.PlaySoundBgm(6, false);

		ChangePage("Title");
		// A uId of 0 means no user is registered yet, so no ID label is shown.
		if(Share.get().save.uId == 0)
		{
			nowPage.transform.Find("Id").gameObject.SetActive(false);
		}
		else
		{
			nowPage.transform.Find("Id").GetComponent<UILabel>().text = "ID:" + Share.get().save.GetShowId();
		}
		nowPage.transform.Find("Version").GetComponent<UILabel>().text = "Version:" + AppVersion.GetAppVersionName();

		// 端末に保存されているリソースファイルバージョンを0にする
		if(!DpFileUtility.IsFile(DpUtility.GetDataSavePath(Common.RESOURCE_JSON_FILE)))
		{
			Share.get().save.SetFileVersion("0");
			Share.get().file.Save();
		}

		// Starts the data table check; CsvLoad later waits for that manager to reach
		// DATA_COMPLETE.
		Share.get().dataTableManager.ChackStart = true;
		Share.get().dataTableManager.StateStartSet();
	}

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// Title button handler, dispatched on the pressed object's name.
	/// </summary>
	public void OnButtonTitle(GameObject obj)
	{
		switch(obj.name)
		{
		case "Start":
			#region 処理 - ここから -

			// The connect screen goes up before either request; it is taken down by
			// ConnectScreenFinish on the later success or failure paths.
			Share.get().sceneManager.ConnectScreen(null);
			// New users register first and RegistOk continues. Existing users check the app
			// version and ConnectAppVerOk continues. Both paths end in the same SendResourceList
			// request.
			if(Share.get().save.uId == 0)
			{
				GameObject objParent = GameObject.Find("ObjParent");
				popupConnect = DpUtility.Clone(Resources.Load("Prefab/PopupConnect") as GameObject, objParent.transform);
				GameUtility.SendUserRegist(this.gameObject, "RegistOk", "RegistNG");
				regist = true;
				Share.get().notDlg = true;
			}
			else
			{
				// エラーのポップアップを出さないためのフラグ
				Share.get().notDlg = true;
				GameUtility.SendInitAppVersion(this.gameObject, "ConnectAppVerOk", "ConnectAppVerNg");
				regist = false;
			}
			startObj = obj.gameObject;
			// The Start button's colliders stay off until a failure path such as RegistNG or
			// ConnectError turns them back on, which blocks a second press while a request is
			// running.
			DpUtility.SetColliderInChildren(startObj, false);
			#endregion 処理 - ここまで -
			break;
		case "URLButton":
			#region 処理 - ここから -
			Application.OpenURL("http://www.game.example/");
			#endregion 処理 - ここまで -
			break;
		case "InheritingButton":
			#region 処理 - ここから -

			popupBase.transform.Find("Inheriting").gameObject.SetActive(true);
			// DialogMove2 plays forward to open the popup; ExitButton and ConnectNewDevice play it
			// reversed to close it.
			DpUtility.AnimationPlay(popupBase.transform.Find("Inheriting").gameObject.animation, "DialogMove2", false, 1f);
			popupBase.transform.Find("Inheriting/back").GetComponent<TweenAlpha>().ResetToBeginning();
			popupBase.transform.Find("Inheriting/back").GetComponent<TweenAlpha>().Play();

			#endregion 処理 - ここまで -
			break;
		}
	}

	// ユーザー登録が完了
	private void RegistOk()
	{
		// Reads the new user's fields from the last response in NetUtility.jsonData and saves them
		// to file before the resource list request is sent.
		JSONObject jsonUser = NetUtility.jsonData;
		int id = 0;
		string showId = string.Empty;
		string devId = string.Empty;
		jsonUser.GetField(ref id, "user_id");
		jsonUser.GetField(ref showId, "show_id");
		jsonUser.GetField(ref devId, "device_id");
		Share.get().save.uId = id;
		Share.get().save.SetDeviceVersion(devId);
		Share.get().save.SetShowId(showId);
		Share.get().file.Save();

		CloseConnectPopup();
		Share.get().notDlg = true;
		GameUtility.SendResourceList(this.gameObject, "ConnectResourceList", "ConnectResourceListError");
	}

	// ユーザー登録が失敗
	private void RegistNG()
	{
		// Puts the title back in a usable state: blind off, connect popup closed, page reset and
		// Start button pressable again.
		Blind.StartFade(true, this.gameObject, string.Empty, 0.05f);
		CloseConnectPopup();
		ChangePage("Title");
		Share.get().sceneManager.ConnectScreenFinish();
		DpUtility.SetColliderInChildren(startObj, true);
	}

	// ログイン時にエラーがはっせいしたらタイトルに戻る
	private void LoginNG()
	{
		// ChangePage hides the current page first, so calling it while Title is showing hides
		// Title and shows it again.
		ChangePage("Title");
	}

	private void ConnectAppVerOk()
	{
		GameUtility.SendResourceList(this.gameObject, "ConnectResourceList", "ConnectResourceListError");
	}

	private void ConnectAppVerNg()
	{
		ChangePage("Title");
	}

	private void NickNameOk()
	{
		// The nickname tutorial step is marked done and saved only after the server accepts the
		// name.
		Share.get().save.tutorialFlag[(int)Save.TUTORIAL_FLAG.NICKNAME] = 1;
		Share.get().file.Save();
	}

	private void NickNameNg()
	{
		
	}
	
	private void ConnectInitDeckOk()
	{
		// Fades out and moves to the menu through GotoMenu.
		Blind.StartFade(false, this.gameObject, "GotoMenu", 0.05f);
	}

	private void ConnectInitDeckNg()
	{

	}

	private void CloseConnectPopup()
	{
		// The popup exists only on the registration path. Destroy is delayed by the tween duration
		// so the reversed scale tween can finish. Because the field is not cleared, later checks
		// rely on Unity's == null being true for destroyed objects.
		if(popupConnect != null)
		{
			popupConnect.transform.Find("PopupConnect").GetComponent<TweenScale>().enabled = true;
			popupConnect.transform.Find("PopupConnect").GetComponent<TweenScale>().Play(false);
			GameObject.Destroy(popupConnect, popupConnect.transform.Find("PopupConnect").GetComponent<TweenScale>().duration);
		}
	}

	#region 家接処理
	/// <summary>
	/// Handler for the first-time page buttons and for the Yes/No dialog buttons that NameButton
	/// wires back here, dispatched on the object name.
	/// </summary>
	private void OnButtonFirst(GameObject obj)
	{
		switch(obj.name)
		{
		case "ContractButton":
			#region 処理 - ここから -
			
			nowPage.transform.Find("popupContract").gameObject.SetActive(true);
			DpUtility.AnimationPlay(nowPage.transform.Find("popupContract/popupBody").gameObject.animation, "DialogOpen", false, 1f);
			#endregion 処理 - ここまで -
			break;
		case "ContractExitButton":
			#region 処理 - ここから -

			DpUtility.AnimationPlay(nowPage.transform.Find("popupContract/popupBody").gameObject.animation, "DialogOpen", true, 1f);
			// The popup is deactivated only after the length of the reversed DialogOpen clip, so
			// the close animation plays out.
			DpUtility.SetActiveDelay(this, nowPage.transform.Find("popupContract").gameObject, nowPage.transform.Find("popupContract/popupBody").gameObject.animation["DialogOpen"].length, false);
			#endregion 処理 - ここまで -
			break;
		case "NameButton":
			#region 処理 - ここから -

			// The entered name is stored in param before the confirmation. YesButton later sends
			// that stored value, not the field text. An empty name opens a dialog whose two
			// buttons go to OnButtonNickName, and both only close it.
			string nickName = nowPage.transform.Find("NickName/popupName/name/BG/Field").GetComponent<UILabel>().text;
			Share.get().param.userData.nickName = nickName;
			if(!string.IsNullOrEmpty(Share.get().param.userData.nickName))
			{
				popupYesNo = DpUtility.Clone(Resources.Load("Prefab/PopUpYesNo") as GameObject, nowPage.transform);
				popupYesNo.GetComponent<DialogYesNo>().Open(this);
				popupYesNo.GetComponent<DialogYesNo>().SetButtonOnClickOk(this, "OnButtonFirst", popupYesNo.transform.Find("PopUpBody/YesButton").gameObject);
				popupYesNo.GetComponent<DialogYesNo>().SetButtonOnClickNo(this, "OnButtonFirst", popupYesNo.transform.Find("PopUpBody/NoButton").gameObject);
				popupYesNo.GetComponent<DialogYesNo>().SetBodyStr(string.Format("{0}\n\nでよろしいですか。", nickName));
				popupYesNo.GetComponent<DialogYesNo>().SetTitleStr("ニックネーム");
				popupYesNo.GetComponent<DialogYesNo>().SetButtonStrOk("OK");
				popupYesNo.GetComponent<DialogYesNo>().SetButtonStrNo("キャンセル");
			}
			else
			{
				popupYesNo = DpUtility.Clone(Resources.Load("Prefab/PopUpYesNo") as GameObject, nowPage.transform);
				popupYesNo.GetComponent<DialogYesNo>().Open(this);
				popupYesNo.GetComponent<DialogYesNo>().SetButtonOnClickOk(this, "OnButtonNickName", popupYesNo.transform.Find("PopUpBody/YesButton").gameObject);
				popupYesNo.GetComponent<DialogYesNo>().SetButtonOnClickNo(this, "OnButtonNickName", popupYesNo.transform.Find("PopUpBody/NoButton").gameObject);
				popupYesNo.GetComponent<DialogYesNo>().SetBodyStr("未入力です。再入力してください。");
				popupYesNo.GetComponent<DialogYesNo>().SetTitleStr("ニックネーム");
				popupYesNo.GetComponent<DialogYesNo>().SetButtonStrOk("OK");
				popupYesNo.GetComponent<DialogYesNo>().SetButtonStrNo("キャンセル");
			}
			#endregion 処理 - ここまで -
			break;
		case "YesButton":
			#region 処理 - ここから -

			popupYesNo.GetComponent<DialogYesNo>().Close(this);
			// The dialog closes right away; NickNameOk sets the tutorial flag when the request
			// succeeds, and NickNameNg does nothing.
			GameUtility.SendNickName(this.gameObject, "NickNameOk", "NickNameNg", Share.get().param.userData.nickName);
			#endregion 処理 - ここまで -
			break;
		case "NoButton":
			#region 処理 - ここから -

			popupYesNo.GetComponent<DialogYesNo>().Close(this);
			#endregion 処理 - ここまで -
			break;
		case "TakeoverButton":
			#region 処理 - ここから -
			
			// Hides the contract and nickname panels and shows the takeover panel in their place.
			nowPage.transform.Find("popupContract").gameObject.SetActive(false);
			nowPage.transform.Find("NickName").gameObject.SetActive(false);
			nowPage.transform.Find("popupTakeOver").gameObject.SetActive(true);
			
			#endregion 処理 - ここまで -
			break;
		case "ExitButton":
			#region 処理 - ここから -
			
			DpUtility.AnimationPlay(popupBase.transform.Find("Inheriting").gameObject.animation, "DialogMove2", true, 1f);
			popupBase.transform.Find("Inheriting/back").GetComponent<TweenAlpha>().PlayReverse();
			#endregion 処理 - ここまで -
			break;
		case "SendButton":
			#region 処理 - ここから -

			Share.get().sceneManager.ConnectScreen(null);
			// The code comes from a UILabel's text and the password from a UIInput's value.
			string code = popupBase.transform.Find("Inheriting/popupBody/Invitation/BG/Field").GetComponent<UILabel>().text;
			string pas = popupBase.transform.Find("Inheriting/popupBody/name/BG/Field").GetComponent<UIInput>().value;
			// The Camera becomes startObj, so all UI under it is locked during the request, and
			// ConnectNewDeviceNg unlocks that same object.
			startObj = GameObject.Find("Camera");
			// 切り替え実行
			GameUtility.SendNewDevice(this.gameObject, "ConnectNewDevice", "ConnectNewDeviceNg", code, pas);

			DpUtility.SetColliderInChildren(startObj, false);
			#endregion 処理 - ここまで -
			break;
		}
	}
	#endregion 家接処理

	//--- 引き継ぎ成功 ---
	private void ConnectNewDevice()
	{
		// 切り替え完了
		Share.get().sceneManager.ConnectScreenFinish();


		// ファイルの再セット
		Share.get().save.clear();

		// After save.clear, the user fields are read from the first element of the response list,
		// and uId is written straight into save by ref.
		JSONObject jsonUser = NetUtility.jsonData;
		string devId = string.Empty;
		string showId = string.Empty;
		int isTuto = 0;
		jsonUser.list[0].GetField(ref Share.get().save.uId, "user_id");
		jsonUser.list[0].GetField(ref devId, "device_id");
		jsonUser.list[0].GetField(ref isTuto, "tuto_flg");
		jsonUser.list[0].GetField(ref showId, "show_id");
		// A tuto_flg of 1 marks every tutorial flag done, so FirstResult on the next run skips the
		// opening and the tutorial quest.
		if (isTuto == 1)
		{
			for (int i = 0; i < Share.get().save.tutorialFlag.Length; i++)
			{
				Share.get().save.tutorialFlag[i] = 1;
			}
		}
		Share.get().save.SetShowId(showId);
		Share.get().save.SetDeviceVersion(devId);
		Share.get().file.Save();

		// Every button in the popup goes to OnButtonNewDeviceOk, which reloads the Title scene so
		// the start flow runs again under the new identity.
		popupObj = DpUtility.Clone(Resources.Load("Prefab/pop01") as GameObject, GameObject.Find("Camera").transform);
		popupObj.transform.Find("pop/text").GetComponent<UILabel>().text = "引き継ぎが完了しました";
		foreach(UIButton uiButton in popupObj.GetComponentsInChildren<UIButton>())
		{
			EventDelegate.Add(uiButton.onClick, OnButtonNewDeviceOk);
		}
		DpUtility.AnimationPlay(popupBase.transform.Find("Inheriting").gameObject.animation, "DialogMove2", true, 1f);
		popupBase.transform.Find("Inheriting/back").GetComponent<TweenAlpha>().PlayReverse();
	}

	//--- 引き継ぎ失敗 ---
	private void ConnectNewDeviceNg()
	{
		// Takes down the connect screen and unlocks the Camera set as startObj by SendButton.
		Share.get().sceneManager.ConnectScreenFinish();
		DpUtility.SetColliderInChildren(startObj, true);
	}

	//--- 引き継ぎ完了後のボタン処理 ---
	public void OnButtonNewDeviceOk()
	{
		// シーンをタイトルに戻す
		Share.get().sceneManager.SetScene("Title");
	}


	#region 名前入力処理確認
	/// <summary>
	/// Both buttons only close the "empty name" dialog, so the user returns to the name field.
	/// </summary>
	private void OnButtonNickName(GameObject obj)
	{
		switch(obj.name)
		{
		case "YesButton":
			#region 処理 - ここから -

			popupYesNo.GetComponent<DialogYesNo>().Close(this);
			#endregion 処理 - ここまで -
			break;
		case "NoButton":
			#region 処理 - ここから -

			popupYesNo.GetComponent<DialogYesNo>().Close(this);
			#endregion 処理 - ここまで -
			break;
		}
	}
	#endregion 名前入力処理確認

	//--- チェック終了 ---
	private void FirstCheck()
	{
		// Only forwards to FirstResult.
		FirstResult();
	}

	//--- メニュー画面へ移動 ---
	private void FirstResult()
	{
		// Decides where to go, checked in this order: LAST flag unset leads to Opening; quest
		// tutorial unfinished leads to the resume flow; raid tutorial started but unfinished
		// reloads the raid save and resumes; bReStart asks the user; otherwise the menu.
		if(Share.get().save.tutorialFlag[(int)Save.TUTORIAL_FLAG.LAST] == 0)
		{
			Share.get().sound.PlaySoundBgm((int)BgmData.TITLE, true);	// 音を再生
			Share.get().sound.PlaySound(0, (int)SeData.TITLE_TAP, 0.0f);	// 音を再生
			Share.get().sceneManager.SetScene("Opening");
			Share.get().sceneManager.ConnectScreenFinish();
		}
		else
		{
			// --- デッキ番号をparamに設定 ---
			// Saveに保存されたデッキ番号を読み込む
			Share.get().param.userData.useDeck = Share.get().save.useDeck;

			// This branch calls RestertConnect without resetting restartSqc or reloading save
			// data, so it starts from whatever step the field holds, which is RESTART_CONNECT_INIT
			// on a fresh scene.
			if(Share.get().save.tutorialFlag[(int)Save.TUTORIAL_FLAG.QUESTTUTORIAL] == 0)
			{
				// チュー子クエスト復帰チェック（チュー子クエ中にアプリ強制終了しても復帰）
				RestertConnect();
			}
			else if(Share.get().save.tutorialFlag[(int)Save.TUTORIAL_FLAG.RAID_TUTO1] == 1 && Share.get().save.tutorialFlag[(int)Save.TUTORIAL_FLAG.RAID_TUTO2] == 0)
			{
				// レイドボスチュートリアル中にアプリ強制終了しても復帰させる

				// 現在プレイ中のレイドとエネルギー数を取得
				ReloadRaidSaveData();
				// The sequence is reset so the resume starts again from the home request.
				restartSqc = RESTART_CONNECT_INIT;

				RestertConnect();
			}
			else if(Share.get().save.bReStart)
			{
				// A 1500×1500 BoxCollider is added to the popup root so taps behind the dialog are
				// caught by it.
				popupObj = DpUtility.Clone(Resources.Load("Prefab/pop00") as GameObject, GameObject.Find("Camera").transform);

				BoxCollider col = popupObj.AddComponent<BoxCollider>();
				col.size = new Vector2(1500f, 1500f);

				popupObj.transform.Find("pop/text").GetComponent<UILabel>().text = "中断データがあります。復帰しますか？\n\n注意\nクエストに入る際に\n消費したスタミナは戻りません。";
				foreach(UIButton uiButton in popupObj.GetComponentsInChildren<UIButton>())
				{
					EventDelegate.Add(uiButton.onClick, OnButtonRestert);
				}
				// The cancel button is relabelled; OnButtonRestert treats it as "discard and go
				// home" and every other button as "resume".
				popupObj.transform.Find("pop/CanselButton/Label").GetComponent<UILabel>().text = "ホームへ";
				Share.get().sceneManager.ConnectScreenFinish();
			}
			else
			{
				Blind.StartFade(false, this.gameObject, "GotoMenu", 0.05f);
				Share.get().sceneManager.ConnectScreenFinish();
			}
		}
	}

	//--- リソースファイルの確認 ---
	private void ConnectResourceList()
	{
		// Cleared on every call, so a repeated resource-list response does not queue duplicates.
		csvList.Clear();
		// A null response skips the sync and only loads local data through CsvLoad.
		if(NetUtility.jsonData != null)
		{
			string savePath;
			JSONObject field = NetUtility.jsonData.GetField("url");
			// The serialized url field has its escaped slashes undone, e.g. "master\/card" becomes
			// "master/card", before it is parsed and saved.
			string str = field.ToString().Replace("\\/", "/");

			// ファイルがまだ保存されていない場合、取得したリソースファイルを保存し、csvファイルのDLをかける
			if(!DpFileUtility.IsFile(DpUtility.GetDataSavePath(Common.RESOURCE_JSON_FILE)))
			{
				// jsonファイルを保存
				Utility.SaveStrAes(DpUtility.GetDataSavePath(Common.RESOURCE_JSON_FILE), str);

				// 保存したjsonファイルからcsvファイルを抜き出し（保存されていない場合）
				JSONObject jsonCsv1 = new JSONObject(str, -2, false, false);
				for(int i = 0; i < jsonCsv1.list.Count; i++)
				{
					if(jsonCsv1.keys[i].IndexOf("master/") >= 0)
					{
						// Split('/')[1] needs a slash in the key; keys that pass the "master/"
						// test always have one.
						string saveName = Utility.EncryptStrToIntAes((jsonCsv1.keys[i].Split('/')[1] + ".csv"));
						savePath = DpUtility.GetDataSavePath(saveName);
						DpFileUtility.Delete(savePath);

						csvList.Add(jsonCsv1.keys[i]);
					}
				}
			}
			// ファイルが保存されている場合、内容を比較して更新されているcsvファイルをDLをかける
			else
			{
				string loadPath = DpUtility.GetDataSavePath(Common.RESOURCE_JSON_FILE);
				// The stored list is read back with the same AES helper that saved it, then parsed
				// next to the new list.
				string recvPath = Utility.LoadStrAes(loadPath);
				JSONObject jsonCsv1 = new JSONObject(recvPath, -2, false, false);
				JSONObject jsonCsv2 = new JSONObject(str, -2, false, false);
				// jsonファイルを保存
				if(jsonCsv2.ToString() != jsonCsv1.ToString())
				{
					for(int i = 0; i < jsonCsv2.list.Count; i++)
					{
						// A known key with a changed version has its local CSV deleted and its
						// entry replaced. Only keys containing "master/" are queued for download,
						// but the file is deleted for any changed key.
						if(jsonCsv1.HasField(jsonCsv2.keys[i]))
						{
							int ver = 0;
							jsonCsv1.GetField(ref ver, jsonCsv2.keys[i]);
							// The new value is parsed with int.Parse from its text, so a
							// non-numeric version throws here.
							if(int.Parse(jsonCsv2.list[i].ToString()) != ver)
							{
								string saveName = Utility.EncryptStrToIntAes((jsonCsv2.keys[i].Split('/')[1] + ".csv"));
								savePath = DpUtility.GetDataSavePath(saveName);
								DpFileUtility.Delete(savePath);

								jsonCsv1.RemoveField(jsonCsv2.keys[i]);
								jsonCsv1.AddField(jsonCsv2.keys[i], jsonCsv2.list[i]);
								if(jsonCsv2.keys[i].IndexOf("master/") >= 0)
								{
									// csvファイル
									csvList.Add(jsonCsv2.keys[i]);
								}
							}
						}
						else
						{
							// A key not yet in the stored list is added, and queued if it is a
							// master CSV.
							jsonCsv1.AddField(jsonCsv2.keys[i], jsonCsv2.list[i]);
							if(jsonCsv2.keys[i].IndexOf("master/") >= 0)
							{
								// csvファイル
								csvList.Add(jsonCsv2.keys[i]);
							}
						}
					}
				}

				// A second pass queues any master CSV whose encrypted file is missing locally,
				// even when its version is unchanged; the Contains check keeps keys from the first
				// pass from being queued twice.
				for(int i = 0; i < jsonCsv1.list.Count; i++)
				{
					if(jsonCsv1.keys[i].IndexOf("master/") >= 0)
					{
						string saveName = Utility.EncryptStrToIntAes((jsonCsv1.keys[i].Split('/')[1] + ".csv"));

						if(!DpFileUtility.IsFile(DpUtility.GetDataSavePath(saveName)))
						{
							// csvファイル
							string key = jsonCsv1.keys[i];
							if(!csvList.Contains(key))
							{
								csvList.Add(key);
							}
						}
					}
				}

				// The merged list is saved, so keys that no longer appear in the response stay in
				// the stored list.
				Utility.SaveStrAes(DpUtility.GetDataSavePath(Common.RESOURCE_JSON_FILE), jsonCsv1.ToString());
			}
			// データをDLする
			StartCoroutine(CsvDownload(csvList));
		}
		else
		{
			// With no response, only the local data is loaded.
			StartCoroutine(CsvLoad());
		}
	}

	//--- csvファイルのダウンロード ---
	private IEnumerator CsvDownload(List<string> list)
	{
		// Example: key "master/card" gives url RESOURCE_URL + "master/card.csv" and saveName
		// "card.csv". The progress label is zero-based, e.g. "Downloding...0/3" while the first of
		// three files downloads.
		for(int i = 0; i < list.Count; i++)
		{
			string url = Common.RESOURCE_URL + list[i] + ".csv";
			string saveName = list[i].Split('/')[1] + ".csv";

			Share.get().sceneManager.loadingString = "Downloding..." + i + "/" + list.Count;
			Share.get().sceneManager.lodingSubString = true;
			IEnumerator coroutine = Share.get().resource.DataDownLoadCsv(url, saveName);
			// Waits for each download to finish before checking its error flag, so files arrive
			// one at a time in list order.
			yield return StartCoroutine(coroutine);

			// On the first failure the loop stops, shows a retry popup and leaves the remaining
			// files for OnButtonRetry.
			if(Share.get().resource.dataDownLoadCsvError)
			{
				DpFileUtility.Delete(DpUtility.GetDataSavePath(url));

				popupObj = DpUtility.Clone(Resources.Load("Prefab/pop01") as GameObject, GameObject.Find("Camera").transform);
				popupObj.transform.Find("pop/text").GetComponent<UILabel>().text = "リソースの取得に失敗しました。\n再ダウンロードを行います。";
				foreach(UIButton uiButton in popupObj.GetComponentsInChildren<UIButton>())
				{
					EventDelegate.Add(uiButton.onClick, OnButtonRetry);
				}
				Share.get().sceneManager.ConnectScreenFinish();
				yield break;
			}
		}

		// CsvLoad runs only after every file in the list has downloaded without an error.
		yield return StartCoroutine(CsvLoad());
	}

	public void OnButtonRetry()
	{
		// Closes the popup with its reversed animation, destroys it after the clip length and
		// disables its colliders so it cannot be pressed twice.
		DpUtility.AnimationPlay(popupObj.animation, "DialogMove2", true, 1f);
		GameObject.Destroy(popupObj, popupObj.animation["DialogMove2"].length);
		DpUtility.SetColliderInChildren(popupObj, false);
		Share.get().sceneManager.ConnectScreen(null);
		// The error flag is cleared and the whole csvList is downloaded again from its first
		// entry, including files that had already succeeded.
		Share.get().resource.dataDownLoadCsvError = false;
		StartCoroutine(CsvDownload(csvList));
	}

	//--- csvデータ読み込み ---
	private IEnumerator CsvLoad()
	{
		// Polls every frame with no time limit until the data tables report DATA_COMPLETE, showing
		// counter/total such as "Loading...5/20".
		Share.get().dataTableManager.ChackStart = true;

		while(Share.get().dataTableManager.dataState != DataTableManager.DATA_STATE.DATA_COMPLETE)
		{
			Share.get().sceneManager.loadingString = "Loading..." + Share.get().dataTableManager.dataCounter + "/" + Share.get().dataTableManager.GetMasterLength();
			Share.get().sceneManager.lodingSubString = false;
			yield return null;
		}
		// The resource version is saved only if one was received.
		if(Share.get().param.recvResourceVer != string.Empty)
		{
			Share.get().save.SetFileVersion(Share.get().param.recvResourceVer);
			Share.get().file.Save();
		}

		// Success and failure both call MasterDataLoadFinish, so the flow reaches the startup
		// request either way.
		GameUtility.SendResourceCheck(this.gameObject, "MasterDataLoadFinish", "MasterDataLoadFinish");
	}

	private void MasterDataLoadFinish()
	{
		// Error dialogs are no longer suppressed from here on, so startup failures are shown to
		// the user.
		Share.get().notDlg = false;
		GameUtility.SendStartup(this.gameObject, "LoginOk", "LoginNG");
	}

	//--- リソースファイルの確認エラー ---
	private void ConnectResourceListError()
	{

	}

	//--- 起動APIを叩いて成功した ---
	private void LoginOk()
	{
		//--- ここでログインボーナスの取得
		Connect.ConnectLoginBonus();

		// The mission update is sent only while SendFlag is set, and the flag is cleared before
		// sending. Both paths end with the same label refresh and FirstCheck, but the mission
		// error callback is empty, so a failed update stops the flow there.
		if(Share.get().missionController.SendFlag)
		{
			Share.get().missionController.SendFlag = false;

			//ミッション読み込み
			GameUtility.SendMissionUpdate(this.gameObject, "missionUpdateCompleteTitleController", "missionUpdateCompleteTitleControllerError", (int)MISSION_TIMING.MISSION_TIMING_TITLE);
		}
		else
		{
			CloseConnectPopup();
			nowPage.transform.Find("Id").GetComponent<UILabel>().text = "ID:" + Share.get().save.GetShowId();
			nowPage.transform.Find("Version").GetComponent<UILabel>().text = "Version:" + AppVersion.GetAppVersionName();
			FirstCheck();
		}
	}

	private void missionUpdateCompleteTitleController()
	{
		GameUtility.clearMissionPreReset();
		CloseConnectPopup();
		nowPage.transform.Find("Id").GetComponent<UILabel>().text = "ID:" + Share.get().save.GetShowId();
		nowPage.transform.Find("Version").GetComponent<UILabel>().text = "Version:" + AppVersion.GetAppVersionName();
		FirstCheck();
	}

	private void missionUpdateCompleteTitleControllerError()
	{
	}

	private void GotoMenu()
	{
		// Sets the menu's first tab before the scene change so Menu opens on home_top.
		Share.get().param.MenuTop = "home_top";
		Share.get().sceneManager.SetScene("Menu");
	}

	// 次のページに移動
	private void ChangePage(string nextPage)
	{
		// The current page is hidden first. If no page has the given name, nowPage stays on that
		// hidden page and nothing is shown.
		nowPage.SetActive(false);
		for(int i = 0; i < pageList.Count; i++)
		{
			if(pageList[i].name == nextPage)
			{
				pageList[i].SetActive(true);
				nowPage = pageList[i];
				break;
			}
		}
	}

	#region リスタート

	private void OnButtonRestert()
	{
		// UIButton.current tells the buttons of the shared popup apart; only CanselButton
		// discards, and every other button resumes.
		switch(UIButton.current.name)
		{
		case "CanselButton":
			#region 処理 - ここから -

			// cancelボタン
			DpUtility.AnimationPlay(popupObj.animation, "DialogMove2", true, 1f);
			GameObject.Destroy(popupObj, popupObj.animation["DialogMove2"].length);
			DpUtility.SetColliderInChildren(popupObj, false);
			// Clears and saves the suspended quest, so the resume offer does not come back on the
			// next start.
			Share.get().save.ClearQuest();
			Share.get().file.Save();
			Blind.StartFade(false, this.gameObject, "GotoMenu", 0.05f);
			#endregion 処理 - ここまで -
			break;
		default:
			#region 処理 - ここから -

			// restertボタン
			DpUtility.AnimationPlay(popupObj.animation, "DialogMove2", true, 1f);
			GameObject.Destroy(popupObj, popupObj.animation["DialogMove2"].length);
			DpUtility.SetColliderInChildren(popupObj, false);
			Share.get().sceneManager.ConnectScreen(null);

			// 現在プレイ中のレイドとエネルギー数を取得
			ReloadRaidSaveData();

			// Sets the step after ReloadRaidSaveData has filled param, so the requests below use
			// the restored quest and raid values.
			restartSqc = RESTART_CONNECT_INIT;
			RestertConnect();
			#endregion 処理 - ここまで -
			break;
		}
	}

	private void RestertConnect()
	{
		// Trace for a normal resume: 0 sends home, 1 applies it, 2 sends the picture book request,
		// 3 sends missions, 4 challenges, 5 user detail, 6 quest info, 7 applies quest data, 8
		// loads resources, and RestertFinish moves to 9, which opens the quest or jumps to 12 for
		// a raid. Most requests also use RestertConnect as their error callback, so a failed
		// request still advances the step.
		switch(restartSqc)
		{
		case RESTART_CONNECT_INIT:
			#region ホーム情報取得
			restartSqc++;
			GameUtility.SendHome(this.gameObject, "RestertConnect", "RestertConnect");
			#endregion ホーム情報取得
			break;
		case RESTART_CONNECT_HOME:
			#region ホーム情報取得結果処理
			restartSqc++;
			Connect.ConnectHone();
			RestertConnect();
			#endregion ホーム情報取得結果処理
			break;
		case RESTART_CONNECT_BOOK:
			#region 図鑑情報取得
			restartSqc++;
			GameUtility.SendPictureBooks(this.gameObject, "RestertConnect", "RestertConnect");
			#endregion 図鑑情報取得
			break;
		case RESTART_CONNECT_MISSION:
			#region 図鑑情報取得結果処理
			restartSqc++;
			// 図鑑情報取得失敗の場合、チェックせず次の処理に行く
			if(Share.get().param.picBookNumPre == 0 && Share.get().param.picBookNum == 0)
			{
				Connect.ConnectPicBook();
			}
			#endregion 図鑑情報取得結果処理

			#region ミッション値取得
			// The mission request has no error callback, so if it fails this method is not called
			// again.
			GameUtility.SendMission(this.gameObject, "RestertConnect", string.Empty);
			#endregion ミッション値取得

			break;
		case RESTART_CONNECT_CHALLENGE:
			#region ミッション値取得結果処理
			restartSqc++;
			Connect.ConnectMission();
			#endregion ミッション値取得結果処理

			#region チャレンジ情報取得
			GameUtility.SendChallenge(this.gameObject, "RestertConnect", "RestertConnect");
			#endregion チャレンジ情報取得

			break;
		case RESTART_CONNECT_FRIEND:
			#region チャレンジ情報取得結果処理
			restartSqc++;
			Connect.ConnectChallenge();
			#endregion チャレンジ情報取得結果処理

			#region フレンド情報取得
			// During the quest tutorial the user detail is requested for id 1; otherwise it uses
			// the saved friendId.
			if(Share.get().save.tutorialFlag[(int)Save.TUTORIAL_FLAG.QUESTTUTORIAL] == 0)
			{
				GameUtility.SendGetUserDetail(this.gameObject, "RestertConnect", "RestertConnect", 1);
			}
			else
			{
				GameUtility.SendGetUserDetail(this.gameObject, "RestertConnect", "RestertConnect", Share.get().save.friendId);
			}
			#endregion フレンド情報取得

			break;
		case RESTART_CONNECT_QUEST:
			#region フレンド情報取得結果処理
			restartSqc++;
			Connect.ConnectUserDetail(false);
			#endregion フレンド情報取得結果処理

			#region クエスト情報取得
			GameUtility.SendQuestInfo(this.gameObject, "RestertConnect", "RestertConnect");
			#endregion クエスト情報取得

			break;
		case RESTART_CONNECT_QUEST_CHECK:
			#region クエスト情報取得結果処理
			// Applies quest data and moves to the next step at once, without a request.
			Connect.ConnectQuestData();

			restartSqc++;
			RestertConnect();
			#endregion クエスト情報取得結果処理
			break;
		case RESTART_CONNECT_RESOUCE:
			// During the quest tutorial the resource load here is skipped; the tutorial loads its
			// own resource set at RESTART_CONNECT_RESTART.
			if(Share.get().save.tutorialFlag[(int)Save.TUTORIAL_FLAG.QUESTTUTORIAL] == 0)
			{
				restartSqc++;
				RestertConnect();
			}
			else
			{
				#region リソースファイルのダウンロード
				// RestertFinish increments the step when the download ends, so the flow continues
				// at RESTART_CONNECT_RESTART_CHECK.
				Share.get().resource.InitLoad();
				StartCoroutine("RestertFinish");
				#endregion リソースファイルのダウンロード
			}
			break;
		case RESTART_CONNECT_RESTART_CHECK:
			#region リスタートの条件チェック
			// Three outcomes: quest tutorial unfinished starts the tutorial quest, an empty raid
			// code opens QuestMain, and any raid code resumes that raid.
			if(Share.get().save.tutorialFlag[(int)Save.TUTORIAL_FLAG.QUESTTUTORIAL] == 0)
			{
				#region 	チュートリアルクエスト開始
				Share.get().param.userData.questType = 0;
				Share.get().param.userData.NowLevel = 0;
				Share.get().param.userData.NowMap = (int)QUEST.TUTORIAL_MAP;
				Share.get().param.userData.NowQuest = (int)QUEST.TUTORIAL_QUEST;
				Share.get().param.userData.NowDungeon = (int)QUEST.TUTORIAL_DUNGEON;
				// Success and error both go to TutorialQuestStart, which moves the step on to
				// RESTART_CONNECT_RESTART.
				GameUtility.SendQuestStart(this.gameObject, "TutorialQuestStart", "TutorialQuestStart", (int)QUEST.TUTORIAL_QUEST, 0, 1);
				#endregion 	チュートリアルクエスト開始
			}
			else if(Share.get().param.userData.selectRaidCode == string.Empty)
			{
				#region クエストを開始する

				#region 終了
				Share.get().sound.stop(RESTART_CONNECT_RAIDINFO);
				Share.get().sound.stop(RESTART_CONNECT_RAID);
				Share.get().sceneManager.ConnectScreenFinish();
				Share.get().sceneManager.SetSceneShutter("QuestMain", 0);
				#endregion 終了
				#endregion クエストを開始する
			}
			else
			{
				#region レイドを開始する

				#region ここから
				// The step jumps straight to RAIDINFO, so the raid restart response re-enters at
				// the raid info request and skips the tutorial steps.
				restartSqc = RESTART_CONNECT_RAIDINFO;
				string code = Share.get().param.userData.selectRaidCode;
				GameUtility.SendRaidReStart(this.gameObject, "RestertConnect", "RaidStartConnectError", code, Share.get().param.raidBossData.useEnergy, Share.get().save.friendId);
				#endregion ここまで
				#endregion レイドを開始する
			}

			#region フレンドへのリクエストボタン保持
			// Runs on every branch after its request or scene change has been started, copying the
			// follow state of the helper whose id matches friendId; if several match, the last one
			// wins.
			for(int i = 0; i < Share.get().param.HelperList.Count; i++)
			{
				if(Share.get().param.HelperList[i].id == Share.get().save.friendId)
				{
					Share.get().param.userDetailData.isFollow = Share.get().param.HelperList[i].follow;
				}
			}
			#endregion フレンドへのリクエストボタン保持
			#endregion リスタートの条件チェック
			break;
		case RESTART_CONNECT_RESTART:
			#region リスタートの処理
			// In the flows above this step is reached only after TutorialQuestStart, and only the
			// tutorial branch acts.
			if(Share.get().save.tutorialFlag[(int)Save.TUTORIAL_FLAG.QUESTTUTORIAL] == 0)
			{
				#region チュートリアルクエスト解放のためのリソースロード
				Share.get().resource.Init();
				Share.get().resource.SetDivideListDirectoryName("other");
				Share.get().resource.SetDivideListName("0007bg", "Bg");

				for(int i = 0; i < Share.get().param.userData.deckData[Share.get().param.userData.useDeck].card.Length; i++)
				{
					// Card numbers are zero-padded to five digits, e.g. No 42 gives "c00042".
					string name = string.Format("c{0:D5}", Share.get().param.userData.deckData[Share.get().param.userData.useDeck].card[i].No);
					Share.get().resource.SetDivideListName(name, "card");
				}

				for(int i = 0; i < Share.get().param.userData.deckData[Share.get().param.userData.useDeck].card.Length; i++)
				{
					string name = string.Format("c{0:D5}", Share.get().param.userData.deckData[Share.get().param.userData.useDeck].card[i].No);
					Share.get().resource.SetDivideListName(name, "card");
				}

				// Adds the cards from deck 0 of the user detail loaded at RESTART_CONNECT_FRIEND.
				for(int i = 0; i < Share.get().param.userDetailData.user.deckData[0].card.Length; i++)
				{
					string name = string.Format("c{0:D5}", Share.get().param.userDetailData.user.deckData[0].card[i].No);
					Share.get().resource.SetDivideListName(name, "card");
				}

				// Adds one enemy image per enemy in each wave, named from its picture id, e.g. 7
				// gives "00007".
				for(int i = 0; i < Share.get().param.questGameData.Count; i++)
				{
					for(int j = 0; j < Share.get().param.questGameData[i].enemy_id.Count; j++)
					{
						int id = Share.get().param.questGameData[i].enemy_id[j];
						ENEMY dbEnemy = Share.get().dataTableManager.GetEnemyMaster(id);
						Share.get().resource.SetDivideListName(string.Format("{0:D5}", dbEnemy.enemy_picture_id), "Enemy");
					}
				}
				Share.get().resource.DivideDownload();
				// RestertFinish increments the step when this divided download ends, which leads
				// to RESTART_CONNECT_TUTROARI_QUEST_START.
				StartCoroutine("RestertFinish");
				#endregion チュートリアルクエスト解放のためのリソースロード
			}
			#endregion リスタートの処理
			break;
		case RESTART_CONNECT_TUTROARI_QUEST_START:
			#region チュートリアルクエスト開始
			#region 終了
			// Ends the resume: stops the sounds and switches to the quest scene.
			Share.get().sound.stop(RESTART_CONNECT_RAIDINFO);
			Share.get().sound.stop(RESTART_CONNECT_RAID);
			Share.get().sceneManager.SetSceneShutter("QuestMain", 0);
			#endregion 終了
			#endregion チュートリアルクエスト開始
			break;
		case RESTART_CONNECT_RAIDINFO:
			#region レイド情報取得
			// Handles the raid restart response, then requests raid info, whose response comes
			// back at RESTART_CONNECT_RAID.
			Connect.ConnectRaidBoss(true);

			restartSqc++;
			GameUtility.SendRaidInfo(this.gameObject, "RestertConnect", "RaidStartConnectError");
			#endregion レイド情報取得
			break;
		case RESTART_CONNECT_RAID:
			#region レイド開始
			// jsonData is replaced by its "raid" field before ConnectRaidInfo reads it.
			NetUtility.jsonData = NetUtility.jsonData.GetField("raid");

			Connect.ConnectRaidInfo();

			#region 終了
			Share.get().sound.stop(RESTART_CONNECT_RAIDINFO);
			Share.get().sound.stop(RESTART_CONNECT_RAID);
			Share.get().sceneManager.SetSceneShutter("RaidMain", 0);
			#endregion 終了
			#endregion レイド開始
			break;
		}
	}

	private void TutorialQuestStart()
	{
		// Called for both success and failure of the tutorial quest start; it applies enemies,
		// resets eventId and moves from RESTART_CONNECT_RESTART_CHECK to RESTART_CONNECT_RESTART.
		Connect.ConnectEnemy((int)DEBATE_FACE_TYPE.NORMAL);

		#region 終了
		Share.get().sound.stop(RESTART_CONNECT_RAIDINFO);
		Share.get().sound.stop(RESTART_CONNECT_RAID);
		#endregion 終了
		Share.get().param.userData.eventId = 0;

		restartSqc++;
		RestertConnect();
	}

	//--- 再ダウンロード確認 ---
	public void OnButtonPop00()
	{
		#region 終了
		// Retry button of the popup raised by RestertFinish. It closes the popup the same way
		// OnButtonRetry does.
		DpUtility.AnimationPlay(popupObj.animation, "DialogMove2", true, 1f);
		GameObject.Destroy(popupObj, popupObj.animation["DialogMove2"].length);
		DpUtility.SetColliderInChildren(popupObj, false);
		Share.get().sceneManager.ConnectScreen(null);

		// restartSqc is not changed, so the same step runs again and starts its download again.
		RestertConnect();
		Share.get().sound.PlaySound(0, (int)SeData.TITLE_TAP, 0.0f);
		#endregion 終了
	}

	private IEnumerator RestertFinish()
	{
		// The quest tutorial waits on the divided download from RESTART_CONNECT_RESTART; other
		// flows wait on the full load from RESTART_CONNECT_RESOUCE.
		bool isDownloadEnd = Share.get().resource.IsAllDownload();
		if(Share.get().save.tutorialFlag[(int)Save.TUTORIAL_FLAG.QUESTTUTORIAL] == 0)
		{
			isDownloadEnd = Share.get().resource.IsEndDivideDownload();
		}
		while(!isDownloadEnd)
		{
			int now = Share.get().resource.notCashCount;
			int max = Share.get().resource.notCashCountMax;
			if(Share.get().save.tutorialFlag[(int)Save.TUTORIAL_FLAG.QUESTTUTORIAL] == 0)
			{
				now = Share.get().resource.DivideNowCount();
				max = Share.get().resource.DivideMaxCount();
			}
			Share.get().sceneManager.loadingString = "DownLoading..." + now + "/" + max;
			Share.get().sceneManager.lodingSubString = true;
			Share.get().sceneManager.loadingSubString = Share.get().resource.downloadBype + " bytes";

			// On a retry request from the resource manager, a popup wired to OnButtonPop00 is
			// shown and this coroutine ends without moving the step on.
			if(Share.get().resource.isRetry)
			{
				popupObj = DpUtility.Clone(Resources.Load("Prefab/pop01") as GameObject, GameObject.Find("UI Root/Camera").transform);
				popupObj.transform.Find("pop/text").GetComponent<UILabel>().text = "リソースの取得に失敗しました。\n再ダウンロードを行います。";
				foreach(UIButton uiButton in popupObj.GetComponentsInChildren<UIButton>())
				{
					EventDelegate.Add(uiButton.onClick, OnButtonPop00);
				}
				Share.get().sceneManager.ConnectScreenFinish();
				yield break;
			}
			else
			{
				if(Share.get().save.tutorialFlag[(int)Save.TUTORIAL_FLAG.QUESTTUTORIAL] == 0)
				{
					isDownloadEnd = Share.get().resource.IsEndDivideDownload();
				}
				else
				{
					isDownloadEnd = Share.get().resource.IsAllDownload();
				}
			}
			yield return null;
		}
		// Each sound bundle is loaded only if it is not loaded yet, and is stored from the asset
		// slot that GetAssetBundleNum returns.
		if(Share.get().sound.bundleBgmMenu == null)
		{
			int assNum = Share.get().resource.GetAssetBundleNum("other/BGM_MENU");
			yield return StartCoroutine(Share.get().resource.GetAssetBundle(assNum));
			Share.get().sound.bundleBgmMenu = Share.get().asset[assNum].bundle;
		}
		if(Share.get().sound.bundleSe == null)
		{
			int assNum = Share.get().resource.GetAssetBundleNum("other/SE");
			yield return StartCoroutine(Share.get().resource.GetAssetBundle(assNum));
			Share.get().sound.bundleSe = Share.get().asset[assNum].bundle;
		}
		if(Share.get().sound.bundleVoice == null)
		{
			int assNum = Share.get().resource.GetAssetBundleNum("other/VOICE");
			yield return StartCoroutine(Share.get().resource.GetAssetBundle(assNum));
			Share.get().sound.bundleVoice = Share.get().asset[assNum].bundle;
		}

		yield return new WaitForSeconds(0.35f);

		DpNGUIUtility.SetMultiTouch(false);

		// Moves the step on from the resource step (8 to 9) or the tutorial restart step (10 to
		// 11), then continues the flow.
		restartSqc++;
		RestertConnect();
	}

	#endregion リスタート

	#region エラー処理
	//--- エラーボタン ---
	public void OnButton()
	{
		// Only OkButton is handled; it closes the error popup and unlocks startObj.
		switch(UIButton.current.name)
		{
		case "OkButton":
			#region 再チェック
			DpUtility.AnimationPlay(popupError.animation, "DialogMove2", true, 1f);
			GameObject.Destroy(popupError, popupError.animation["DialogMove2"].length);
			DpUtility.SetColliderInChildren(startObj, true);
			#endregion 再チェック
			break;
		}
	}

	//--- エラー ---
	public void ConnectError(bool open, string text, MonoBehaviour delegateObj = null, string method = "")
	{
		// Picks the follow-up action from the network status. Plain NG drops the callback and
		// unlocks startObj. Timeouts, NG_KENGAI and unknown statuses call OnButtonRetray on
		// delegateObj.
		switch(Share.get().network.GetStatusString())
		{
		case "NG":
			method = string.Empty;
			DpUtility.SetColliderInChildren(startObj, true);
			break;
		case "NG_TIMEOUT":
			method = "OnButtonRetray";
			break;
		case "NG_KENGAI":
			method = "OnButtonRetray";
			break;
		case "OK":
			// On an OK status with a server code: 19002 only drops the callback and unlocks. 13004
			// and 13005 also clear and save the suspended quest and fade to the menu. Any other
			// code keeps the caller's method and unlocks startObj only when a method was given.
			switch(NetUtility.code)
			{
			case 19002:
				method = string.Empty;
				DpUtility.SetColliderInChildren(startObj, true);
				break;
			case 13004:
				method = string.Empty;
				DpUtility.SetColliderInChildren(startObj, true);
				Share.get().save.ClearQuest();
				Share.get().file.Save();
				Blind.StartFade(false, this.gameObject, "GotoMenu", 0.05f);
				break;
			case 13005:
				method = string.Empty;
				DpUtility.SetColliderInChildren(startObj, true);
				Share.get().save.ClearQuest();
				Share.get().file.Save();
				Blind.StartFade(false, this.gameObject, "GotoMenu", 0.05f);
				break;
			default:
				if(method != string.Empty)
				{
					DpUtility.SetColliderInChildren(startObj, true);
				}
				break;
			}
			break;
		default:
			method = "OnButtonRetray";
			break;
		}
		// SendMessage runs only when both a method name and a target remain after the status
		// checks.
		if(method != string.Empty && delegateObj != null)
		{
			delegateObj.SendMessage(method);
		}
		// Closes the connect popup the same way CloseConnectPopup does.
		if(popupConnect != null)
		{
			popupConnect.transform.Find("PopupConnect").GetComponent<TweenScale>().enabled = true;
			popupConnect.transform.Find("PopupConnect").GetComponent<TweenScale>().Play(false);
			GameObject.Destroy(popupConnect, popupConnect.transform.Find("PopupConnect").GetComponent<TweenScale>().duration);
		}
	}

	public void ConnectClose(MonoBehaviour delegateObj = null, string method = "")
	{
		// Plays DialogMove2 in reverse and destroys popupError after the clip's length.
		DpUtility.AnimationPlay(popupError.animation, "DialogMove2", true, 1f);
		GameObject.Destroy(popupError, popupError.animation["DialogMove2"].length);
	}

	public void OnButtonRetray()
	{
		// Repeats the request through GameUtility and shows the connect screen again while it
		// runs.
		GameUtility.Reconnect();

		Share.get().sceneManager.ConnectScreen(null);
	}
	#endregion エラー処理

	//--- レイド中断時の復帰処理 ---
	private void ReloadRaidSaveData()
	{
		// Copies the suspended quest or raid state from save into param and missionController so
		// the resume requests and scenes see it.
		Share.get().param.userData.selectRaidCode = Share.get().save.GetRaidCode();
		Share.get().param.userData.questType = Share.get().save.eventType;
		Share.get().param.userData.eventId = Share.get().save.eventId;
		Share.get().param.userData.NowLevel = Share.get().save.nowLevel;
		Share.get().param.userData.NowMap = Share.get().save.nowMap;
		Share.get().param.userData.NowQuest = Share.get().save.questId;
		Share.get().param.raidBossData.useEnergy	= Share.get().save.useRaidEnergy;
		Share.get().missionController.ClearedTurn	= Share.get().save.totalTurn;

		// The raid boss level is taken from the first saved enemy level.
		Share.get().param.raidBossData.lv = Share.get().save.enemyLevel[0];			// レイドボスのレベル取得

		// ダンジョンの場合、対象ダンジョン抽出
		int dungeonNo = 0;
		// For dungeon quests the quest table is scanned for the saved quest id and the first
		// match's dungeon_id is used; otherwise NowDungeon stays 0.
		if(Share.get().param.userData.questType == (int)QUEST_KIND.KIND_DUNGEON)
		{
			for(int i = 0; i < Share.get().dataTableManager.questTabl.Length; i++)
			{
				if(Share.get().dataTableManager.questTabl[i].id == Share.get().param.userData.NowQuest)
				{
					dungeonNo = Share.get().dataTableManager.questTabl[i].dungeon_id;
					break;
				}
			}
		}
		Share.get().param.userData.NowDungeon = dungeonNo;

		// 途中経過のゲームデータ作成
		Share.get().param.questGameData.Clear();
		int comEnemyNo = 0;		// countを使うとパスがずれることがあるためカウンタを用意
		int comItemNo = 0;		// countを使うとパスがずれることがあるためカウンタを用意
		// Rebuilds waves from flat save arrays using running indexes. Example: waveEnemy {2,0,1}
		// with waveItem {1,0,0} gives wave 0 enemies [0] and [1] plus drop [0], skips wave 1
		// entirely, and gives the next wave enemy [2].
		for(int waveCount = 0; waveCount < Share.get().save.waveEnemy.Length; waveCount++)
		{
			if(Share.get().save.waveEnemy[waveCount] != 0)
			{
				Param.QuestGameData Data = new Param.QuestGameData();
				// 各ウェーブの数だけ
				for(int enemyCount = 0; enemyCount < Share.get().save.waveEnemy[waveCount]; enemyCount++)
				{
					Data.enemy_id.Add(Share.get().save.enemyId[comEnemyNo]);
					Data.enemy_level.Add(Share.get().save.enemyLevel[comEnemyNo]);

					comEnemyNo++;		// 進める度に初期化する。パスがずれちゃう為(countを使っているため)。
				}
				for(int waveDropCount = 0; waveDropCount < Share.get().save.waveItem[waveCount]; waveDropCount++)
				{
					Param.ItemData temp;
			 	 	temp = new Param.ItemData();
			 	 	temp.id = Share.get().save.enemyDropId[comItemNo];
			 	 	temp.count = Share.get().save.enemyDropCount[comItemNo];
			 	 	temp.kind = Share.get().save.enemyDropCategory[comItemNo];
			 	 	temp.param2 = Share.get().save.enemyDropEnemy[comItemNo];
					comItemNo++;		// 進める度に初期化する。パスがずれちゃう為(countを使っているため)。
			 	 	Data.item.Add(temp);
				}
				Share.get().param.questGameData.Add(Data);
			}
		}
	}
	//--- End Method   ---
}
