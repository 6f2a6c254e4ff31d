/*
 * Runs the opening tutorial scene as a per-frame state machine. Update switches on a PHASE value,
 * and NextPhaseMove parks it in the interval phase until a countdown ends. TextSet types lines
 * from OpeningText one character per 0.02-second tick, with pauses for the nickname popup and for
 * picking one of three heroes through OnButton and the swipe handler. Finished steps are reported
 * to the server, and the replies arrive by method name at callbacks such as TutorialProgressOk,
 * which set the saved tutorial flags in order. After the last step, TutorialQuestConnect chains
 * four requests, and LoadFinish waits for the asset downloads before moving to the quest scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OpeningStory : MonoBehaviour
{
//----------------------------------テキスト用----------------------------------
	private enum PHASE 
	{ 
		 /// <summary>
		 /// Only Update's switch and the callers of NextPhaseMove decide which phase follows which.
		 /// init is the field's default value and does nothing, so nothing runs until Fadein or
		 /// StartText sets a phase.
		 /// </summary>
		 init = 0
		,startText			//スタートボタンが押されてからのテキスト
    
		,text_1				//文章うつしてるだけ
		,nickNamePop	//ポップが出てきます。
    
		,text_2				//文章うつしてるだけ
    
    ,mayCharaFadein
    ,mayCharSelect//マイキャラ選択
    ,selectCharaText
    ,buttonDisplay
    ,buttonHid
		,text_3				//文章うつしてるだけ
    
		,openingEnd			 				 
				 
		,idle
		,interval
	};
	
	/// <summary>
	/// TextSet reports either kind of space as 3, and the text phases skip those characters within
	/// the same tick, so the padding spaces cost no typing time.
	/// </summary>
	private const char BLANK_TEXT = '　';		//全角スペース
	private const char BLANK_TEXT2 = ' ';		//半角スペース
	
	/// <summary>
	/// Update reads this every frame; the hero icon buttons and swipes act only while it is idle.
	/// </summary>
	private PHASE			phase;
	/// <summary>
	/// The interval phase switches to this phase once timeCnt reaches zero; only NextPhaseMove sets
	/// it.
	/// </summary>
	private PHASE			nextPhase;
	/// <summary>
	/// Counts up as the per-character timer in the text phases and counts down as the remaining
	/// wait in the interval phase. NextPhaseMove overwrites it, so a finished line does not need to
	/// reset it.
	/// </summary>
	private float			timeCnt = 0.0f;
	
	private Transform	inputParent;
	/// <summary>
	/// The label in the message window that the typed text is written into.
	/// </summary>
	private UILabel		text;
	/// <summary>
	/// Index into OpeningText of the entry being shown. StartText, the text phases and the hero
	/// buttons move it, and any value at or past the array length makes TextSet report the entry as
	/// finished.
	/// </summary>
	private int				textCnt = 0;
	/// <summary>
	/// Index of the next character to reveal within the current entry; 999 forces the whole entry
	/// to show at once.
	/// </summary>
	private int				strCnt = 0;
	private string		nickname;
	/// <summary>
	/// The hero currently in front, from 1 to 3. Icon buttons and swipes change it, selectCharaText
	/// reads it for the labels, and OpeningEnd maps it before sending.
	/// </summary>
	private int				selectChara = 1;//1～３選択チャラの番号
  
  private int       posCnt = 0;//初期位置から見てどれくらいずれているか
	
	/// <summary>
	/// Newlines still ahead of the typing position. lineText holds that many newline characters and
	/// is appended to the partial text, so the label always has as many lines as the finished
	/// entry.
	/// </summary>
	private int				lineCnt = 0;
	private string		lineText;
	/// <summary>
	/// The retry popup that LoadFinish creates and OnButtonPop00 destroys.
	/// </summary>
	private GameObject popupObj;
	/// <summary>
	/// Download failures counted across retries; reaching 3 sends the player to Title instead of
	/// retrying.
	/// </summary>
	private int				resouceRetry = 0;
  /// <summary>
  /// Set while a hero is enlarged for confirmation, and swipes are refused while it is set.
  /// mayCharSelect and buttonHid clear it.
  /// </summary>
  private bool      selectFlg = false;        //中に入ってる時は切り替えを受け付けないフラグ
	
  /// <summary>
  /// Entries 0 and 1 are the story, 2 is the name prompt that ends text_1, 3 to 5 are the hero
  /// introduction shown by text_2, 6 is the confirmation line forced by buttonDisplay, and 7 is the
  /// closing line of text_3. The phase code tests these indices, so inserting or reordering entries
  /// means changing those numbers too.
  /// </summary>
  private static readonly string[] OpeningText = new string[] { 
		 //オープニングテキストここから
		 "　　　　　　　　突然の落雷によって\n　　　　　 重大なバグが発生してしまった\n　　　　　　　　スロット世界・・・"
		,"　　　　 大量発生したバグデータ達と戦って\n　　　　　　　　平穏を取り戻そう！"
		
		,"　　　　　 まずはキミの名前を教えてね！"
		
		,"　　　　　　キミのような生身の人間では\n　　 バグデータと直接戦うことはできない・・・"
		,"　　　　　　そこで力を貸してくれるのが\n　　 大きなパワーを持っているヒーローたちだ！"
		,"　　　 好きなヒーローを選んでタップしてね！\n　　　　　　　キミに力を貸してくれる\n　　　　　\"マイキャラ\"になってくれるよ！\n"
		
		,"　　　キミの\"マイキャラ\"はこのヒーローかな？"
		,"　　　　　 では\"マイキャラ\"の力を借りて\n　　　バグデータとのバトルに挑戦してみよう！"
    //オープニングテキストここまで
	};
	
//--------------------------------------共通--------------------------------------
	void Start () 
	{
		// Init is a coroutine so that it can wait a frame while the scene manager is still
		// loading.
		StartCoroutine(Init());
	}
	
	IEnumerator Init()
	{
		// Waits a single frame, not until loading ends, when the scene manager reports that it is
		// loading.
		if(Share.get().sceneManager.nowLoading == true)
		{
			print("Now Loading...");
			yield return null;
		}
		
		inputParent					= GameObject.Find("Camera2D").transform.Find("2DobjInput");
		text								= inputParent.Find("WindowParent/window00/Label").GetComponent<UILabel>();
		text.text						= "";	
		
		selectChara					= 1;
		selectFlg = false;
		
		posCnt							= 0;
		
		// GetComponentsInChildren with no arguments skips inactive objects. Every child is
		// therefore switched on just long enough for each UIButton to get OnButton as a click
		// handler, then all are switched off again.
		for(int i=0; i<inputParent.childCount; i++)
		{
			inputParent.GetChild(i).gameObject.SetActive(true);
		}
		foreach (UIButton btItem in this.inputParent.GetComponentsInChildren<UIButton>())
		{
			EventDelegate.Add(btItem.onClick, OnButton);
		}
		
		for(int i=0; i<inputParent.childCount; i++)
		{
			inputParent.GetChild(i).gameObject.SetActive(false);
		}
        
        // ドリバトでは固定
        inputParent.Find("NickName/popupName/name/BG/Field").GetComponent<UILabel>().text = "ドリバト";

        // While tutorialFlag[0] is 0, the intro plays on the anim Animator. Otherwise the Animator
        // is turned off and Fadein goes straight to the text. TutorialProgressOk sets this flag
        // once step 1 is reported.
        if ( Share.get().save.tutorialFlag[0] == 0 )//演出
        {
            //アニメーションの再生
            GameObject.Find("anim").GetComponent<Animator>().enabled = true;
        }
        else
        {
            GameObject.Find("anim").GetComponent<Animator>().enabled = false;//自動再生をオフに
            Fadein();
        }
    }

    /// <summary>
    /// Reports tutorial step 1 and names TutorialProgressOk and TutorialProgressNg on this object
    /// as the reply handlers.
    /// </summary>
    void TutorialProgress()
	{
        GameUtility.SendTutorialProgress(gameObject, "TutorialProgressOk", "TutorialProgressNg", 1);//1:演出
	}

	//通信エラー処理
	public void ConnectError(string text, MonoBehaviour delegateObj, string method)
	{
		// Lowers the input barrier so the screen accepts taps again after any error.
		inputParent.Find("Barrier").gameObject.SetActive(false);
		
		
		string code = Share.get().network.GetStatusString();

		// An OK status means the connection worked but the server returned a result code. Codes
		// 2009 to 2012 route to NgNicName to reopen name entry, and any other code clears method
		// so the generic reconnect path runs. Any other status keeps the caller's method.
		switch(code)
		{
		  case "OK":	//通信成功
			if(NetUtility.code == 2009 ||//ニックネームエラー系
			   NetUtility.code == 2010 ||//ニックネームエラー系
			   NetUtility.code == 2011 ||//ニックネームエラー系
			   NetUtility.code == 2012)	//ニックネームエラー系
			   method = "NgNicName";
			else
			   method = "";
			break;
		}
		
		
		// A named method goes to delegateObj when one is given, otherwise to this object by
		// SendMessage. An empty name sets the retry flag, reconnects and shows the connect screen.
		if(delegateObj != null && method != "")
		{
			delegateObj.SendMessage(method);
		}
		else if(method == "")
		{
			Share.get().retryFlg = true;
			GameUtility.Reconnect();
			Share.get().sceneManager.ConnectScreen(null);
		}
      else
      {
        SendMessage(method);
      }
    }

    /// <summary>
    /// Swaps the dialogs the same way the NickNameNo button does, but without the barrier or sound.
    /// The confirmation popup plays DialogOpen backward from its end, and the name popup plays it
    /// forward from 0.
    /// </summary>
    private void NgNicName()
    {
      Animation inp00;
      Animation inp01;
      inp01 = inputParent.Find("InputName01").GetComponent<Animation>();
      inp00 = inputParent.Find("NickName").GetComponent<Animation>();
      //ポップを戻す
      inp01["DialogOpen"].time = inp01["DialogOpen"].length;
      // Starting at the clip length with speed -1 makes the following Play run the open animation
      // backward, which closes the dialog.
      inp01["DialogOpen"].speed = -1;
      inputParent.Find("InputName01").GetComponent<Animation>().Play();

      inp00["DialogOpen"].time = 0.0F;
      inp00["DialogOpen"].speed = 1.0F;
      inputParent.Find("NickName").gameObject.SetActive(true);
      inputParent.Find("NickName").GetComponent<Animation>().Play();
    }

    /// <summary>
    /// Hands over from the intro animation to the input layer. It stops the Animator, swaps 2Dobj
    /// for 2DobjInput and the cut01 particles for cut02, then starts a fade-in that names StartText
    /// as its callback.
    /// </summary>
    void Fadein()
	{
		GameObject anim = GameObject.Find("anim");
		anim.GetComponent<Animator>().enabled = false;
		
		Transform trans = anim.transform.Find("Camera2D").transform;
		trans.Find("2Dobj").gameObject.SetActive(false);
		trans.Find("2DobjInput").gameObject.SetActive(true);
		
		trans = anim.transform.Find("Camera").transform;
		trans.Find("obj/cut02_Particle").gameObject.SetActive(true);
		trans.Find("obj/cut01_Particle").gameObject.SetActive(false);
		
		Blind.StartFade(true, this.gameObject, "StartText", 0.05f);
		
		// Idle keeps Update doing nothing until the fade's callback starts the text.
		phase = PHASE.idle;
	}
	
	public void StartText()
	{
		// Begins the text once the fade-in has finished.
		inputParent.Find("WindowParent").gameObject.SetActive(true);
		
        // If the nickname step is still open, text_1 starts at entry 0 and ends on the name
        // prompt. Otherwise text_2 resumes at entry 3, skipping the story and the prompt. Both
        // start after a one-second interval with the tap collider on.
        if (Share.get().save.tutorialFlag[1] == 0 )//ニックネーム
        {
            NextPhaseMove(PHASE.text_1, 1);
            NextColliderEnable(true);
            textCnt = 0;
        }
        else
        {
            NextPhaseMove(PHASE.text_2, 1);
            NextColliderEnable(true);
            textCnt = 3;
        }
        strCnt = 0;

		// Puts time back to normal in case FastMoveStart left it at 3 or the skip dialog left it
		// at 0.
		Time.timeScale = 1f;
	}
	
	void Update () 
	{

		switch(phase)
		{
		 case PHASE.init:
			break;

		 // Typing tick: once 0.02 seconds have built up, one character is revealed, and spaces
		 // (result 3) are consumed in the same tick. Example: entry 0 begins with eight full-width
		 // spaces, so the first tick moves strCnt from 0 to 9 while showing only the spaces, and
		 // the first visible character appears on the next tick.
		 case PHASE.text_1:
			timeCnt += Time.deltaTime;
			if(timeCnt >= 0.02f)
			{
				int ret = TextSet(strCnt);
				while(ret == 3)
				{
					strCnt ++;
					ret = TextSet(strCnt);
				}
				
				// Result 2 means the whole entry is on screen. Finishing entry 2, the name prompt,
				// opens the popup phase; earlier entries wait two seconds before the next one.
				// textCnt moves on either way, so text_2 later starts at 3.
				if(ret == 2)
				{
					if(textCnt == 2)
						phase = PHASE.nickNamePop;
					else
						NextPhaseMove(PHASE.text_1, 2);

					strCnt = 0;
					textCnt ++;
				}
				else
				{					
					// Results 0 and 1 both use up a tick, so a newline costs one tick without
					// changing the text.
					strCnt ++;
					timeCnt = 0;
				}
			}
			
			break;
		
		 // Shows the name popup and removes the tap collider, then idles. After the server accepts
		 // the name, TutorialProgressOk restarts text_2.
		 case PHASE.nickNamePop:
			GameObject.Find("2DobjInput").transform.Find("NickName").gameObject.SetActive(true);
			NextColliderEnable(false);
			phase = PHASE.idle;
		 break;
		
		 case PHASE.text_2:
			timeCnt += Time.deltaTime;
			if(timeCnt >= 0.02f)
			{
				int ret = TextSet(strCnt);
				while(ret == 3)
				{
					strCnt ++;
					ret = TextSet(strCnt);
				}
				
				if(ret == 2)
				{
					// Types the same way as text_1, over entries 3 to 5. After entry 5 the hero
					// panel opens instead of another interval.
					if(textCnt == 5)
						phase = PHASE.mayCharaFadein;
					else
						NextPhaseMove(PHASE.text_2, 2);

					strCnt = 0;
					textCnt ++;
				}
				else
				{
					strCnt ++;
					timeCnt = 0;
				}
			}
		 break;
		
		 // Fills the hero panel with hero 1, which matches selectChara's starting value. It hides
		 // the confirm buttons and shows the window's extra label, and removes the tap collider
		 // because picking a hero replaces tapping through text.
		 case PHASE.mayCharaFadein:
			//マイキャラの情報を挿入
			Transform myCharaParent = GameObject.Find("2DobjInput").transform.Find("InputMychara00");
			myCharaParent.Find("MycharParent").gameObject				.SetActive(true);
			myCharaParent.Find("ButtonParent").gameObject				.SetActive(false);
			myCharaParent.Find("MycharParent/mychara_detail/mychara_name/mychara_name").GetComponent<UILabel>().text
											= Share.get().dataTableManager.GetMychar(1).name;
						
			//マイキャラの説明文を「まいキャラ１番のテキスト」で挿入
			myCharaParent.Find("MycharParent/mychara_detail/flavortext").GetComponent<UILabel>().text
											= Share.get().dataTableManager.GetMychar(1).text;
			
			myCharaParent.gameObject.SetActive(true);
			
			Transform winbuttonlabel = GameObject.Find("WindowParent").transform.Find("window00/SpecialLabel");
			winbuttonlabel.gameObject.SetActive(true);
			
			NextColliderEnable(false);
			NextPhaseMove(PHASE.mayCharSelect, 1);
			break;
		
            
		 // Clears selectFlg and starts the hero panel Animator, whose Pos parameter the icon
		 // buttons and swipes set.
		 case PHASE.mayCharSelect:
			//マイキャラ選択できます
            selectFlg = false;
       		GameObject.Find("InputMychara00").transform.Find("MycharParent").GetComponent<Animator>().enabled = true;
			phase = PHASE.idle;
		 break;
			
		 // Rewrites the name and description labels for the hero now in front, after the rotation
		 // has had time to play.
		 case PHASE.selectCharaText:
				
				Transform mticn = GameObject.Find("InputMychara00").transform.Find("MycharParent/mychara_detail");
        if(selectChara == 1)
        {
         
            mticn.Find("mychara_name/mychara_name").GetComponent<UILabel>().text
                            = Share.get().dataTableManager.GetMychar(1).name;
				
            //マイキャラの説明文を選択したマイキャラのテキストに挿入
            mticn.Find("flavortext").GetComponent<UILabel>().text
                            = Share.get().dataTableManager.GetMychar(1).text;
        }
        else if(selectChara == 2)
        {
            mticn.Find("mychara_name/mychara_name").GetComponent<UILabel>().text
                            = Share.get().dataTableManager.GetMychar(2).name;
				
            //マイキャラの説明文を選択したマイキャラのテキストに挿入
            mticn.Find("flavortext").GetComponent<UILabel>().text
                            = Share.get().dataTableManager.GetMychar(2).text;
        }
        else if(selectChara == 3)
        {
            mticn.Find("mychara_name/mychara_name").GetComponent<UILabel>().text
                            = Share.get().dataTableManager.GetMychar(3).name;
				
            //マイキャラの説明文を選択したマイキャラのテキストに挿入
            mticn.Find("flavortext").GetComponent<UILabel>().text
                            = Share.get().dataTableManager.GetMychar(3).text;
        }
			
			phase = PHASE.idle;
		 break;
		 
     // Shows the Ok/Ng buttons for the enlarged hero and hides the extra label. Setting textCnt to
     // 6 lets TextSet(999) put entry 6 on screen at once, since 999 is past every entry's length.
     case PHASE.buttonDisplay:
        GameObject.Find("InputMychara00").transform.Find("ButtonParent").gameObject.SetActive(true);
        GameObject.Find("WindowParent").transform.Find("window00/SpecialLabel").gameObject.SetActive(false);
            
        textCnt = 6;//違うセリフを出さないように
        TextSet(999);
        phase = PHASE.idle;
       break;

     // Reverses buttonDisplay after MyCharNg: puts entry 5 back in full, restarts the Animator,
     // shows the label again and allows swiping.
     case PHASE.buttonHid:
        selectFlg = false;
        textCnt = 5;//違うセリフを出さないように
        TextSet(999);
        GameObject.Find("InputMychara00").transform.Find("MycharParent").GetComponent<Animator>().enabled = true;
        GameObject.Find("WindowParent").transform.Find("window00/SpecialLabel").gameObject.SetActive(true);
        phase = PHASE.idle;
       break;

     case PHASE.text_3:
     timeCnt += Time.deltaTime;
     if(timeCnt >= 0.02f)
     {
     	int ret = TextSet(strCnt);
     	while(ret == 3)
     	{
     		strCnt ++;
     		ret = TextSet(strCnt);
     	}
     	
     	if(ret == 2)
     	{
     		// Compares with the array length, so finishing entry 7 still leads into a two-second
     		// interval with textCnt at 8. On the next tick TextSet returns 2 at once, and
     		// openingEnd follows after one second.
     		if(textCnt == OpeningText.Length)
     			NextPhaseMove(PHASE.openingEnd, 1);
     		else
     			NextPhaseMove(PHASE.text_3, 2);

     		strCnt = 0;
     		textCnt ++;
     	}
     	else
     	{
     		strCnt ++;
     		timeCnt = 0;
     	}
     }
     break;

    // Fades out with OpeningEnd named as the callback; idle keeps the fade from starting again
    // each frame.
    case PHASE.openingEnd:
      Blind.StartFade(false, this.gameObject, "OpeningEnd", 0.01f);
      phase = PHASE.idle;
      break;

		 //通常フェーズ
		 case PHASE.idle:
			break;
		 
		 //インターバルフェーズ
		 case PHASE.interval:
			// Counts down the wait set by NextPhaseMove. Clearing timeCnt at zero lets the next
			// text phase start its character timer from nothing.
			timeCnt -= Time.deltaTime;
			if(timeCnt <= 0)
			{
				timeCnt = 0f;
				phase = nextPhase;
			}
			break;
		}
  }
	
	/// <summary>
	/// Schedules pr to start after time seconds of scaled time by going through the interval phase.
	/// Calling it again before the wait ends replaces both the target phase and the wait.
	/// </summary>
	void NextPhaseMove(PHASE pr, float time = 1)
	{
		nextPhase = pr;
		timeCnt = time;
		phase = PHASE.interval;
	}
	
	/// <summary>
	/// Sends the chosen hero as the initial deck: heroes 1 and 2 swap numbers and 3 stays the same.
	/// ConnectInitDeckOk follows on success.
	/// </summary>
	void OpeningEnd()
	{
		int initCharaNo = selectChara;
		if(initCharaNo == 1)
		{
			initCharaNo = 2;
		}
		else if(initCharaNo == 2)
		{
			initCharaNo = 1;
		}
		GameUtility.SendInitDeck(gameObject, "ConnectInitDeckOk", "ConnectInitDeckNg", initCharaNo);
	}

	/// <summary>
	/// Handles taps on the full-screen collider. In a text phase it sets strCnt past every entry,
	/// so the next tick shows the whole entry and ends it. During an interval or any other phase it
	/// does nothing.
	/// </summary>
	public void NextCollider()
	{
		switch(phase)
		{
		 case PHASE.text_1:
		 case PHASE.text_2:
		 case PHASE.text_3:
			
			strCnt = 999;
			break;
		}
	}
	
	/// <summary>
	/// Shows or hides the tap collider, and plays sound 25 on every call, including when hiding.
	/// </summary>
	private void NextColliderEnable(bool flg)
	{
		GameObject.Find("Camera2D").transform.Find("NextCollider").gameObject.SetActive(flg);
		Share.get().sound.PlaySound(0, 25);
	}
	
	/// <summary>
	/// Advances typing of OpeningText[textCnt] and returns a code. 2 means the entry is finished or
	/// textCnt is past the array; 3 is a space the caller should skip at once; 0 is a newline or
	/// backslash that changes no text; 1 means the characters before stringNum are now shown.
	/// </summary>
	private int TextSet(int stringNum)
	{
		if(OpeningText.Length <= textCnt)
			return 2;
		

		// At the start of an entry, counts its newlines by comparing its length with the length
		// after they are removed. Example: entry 0 has two, so lineCnt is 2 and lineText is two
		// newlines.
		if(stringNum == 0)
		{
			lineCnt = OpeningText[textCnt].Length - OpeningText[textCnt].Replace("\n", "").Length;
			lineText = "";
			for(int i=0; i<lineCnt; i++)
			{
				lineText += "\n";
			}
		}
		
		// Any index at or past the end, such as the 999 used by NextCollider and the button
		// phases, shows the full entry.
		if(OpeningText[textCnt].Length <= stringNum)
		{
			text.text = OpeningText[textCnt];
			return 2;
		}
		
		if(OpeningText[textCnt].Substring(stringNum , 1) == "\\")
		   return 0;
		
		// Passing a newline drops one padding line; in entry 0, lineText becomes a single newline
		// after the first one.
		if(OpeningText[textCnt].Substring(stringNum , 1) == "\n")
		{
			lineCnt -= 1;
			lineText = "";
			for(int i=0; i<lineCnt; i++)
			{
				lineText += "\n";
			}
		 	return 0;
		}
					
		// Only the two space constants count as blank; every other character takes a tick.
		if(OpeningText[textCnt][stringNum] == BLANK_TEXT ||	OpeningText[textCnt][stringNum] == BLANK_TEXT2)
			return 3;
			
		// Shows characters 0 to stringNum-1 plus the padding, so the character at stringNum
		// appears on the next call.
		text.text = OpeningText[textCnt].Substring(0, stringNum) + lineText;
		return 1;
	}

	/// <summary>
	/// Called after a dialog animation's length to lower the Barrier that was raised while it
	/// played.
	/// </summary>
	void HiddenBarrier()
	{
		inputParent.Find("Barrier").gameObject.SetActive(false);
	}
	
  //------------------------------------ボタン周りはここからがメイン------------------------------------
   public void OnButton()
   {
      // Every UIButton under the input layer calls this, as registered in Init; UIButton.current
      // names the button that was pressed.
      switch(UIButton.current.name)
      {
       case "NameButton":
        nickname = inputParent.Find("NickName/popupName/name/BG/Field").GetComponent<UILabel>().text;
        
        // Init sets the field to a fixed name; if it is empty, nothing changes.
        if(nickname == "")
          break;
        
        Animation inp;
        //ポップを戻す
        inp = inputParent.Find("NickName").GetComponent<Animation>();
        inp["DialogOpen"].time = inp["DialogOpen"].length;
        inp["DialogOpen"].speed = -1;
        inputParent.Find("NickName").GetComponent<Animation>().Play();
        //確認ポップへ移行
        inp = inputParent.Find("InputName01").GetComponent<Animation>();
        inp["DialogOpen"].time = 0.0F;
        inp["DialogOpen"].speed = 1.0F;
        inputParent.Find("InputName01").gameObject.SetActive(true);
        inputParent.Find("InputName01").GetComponent<Animation>().Play();
        
        inputParent.Find("InputName01/name").GetComponent<UILabel>().text = "\"" + nickname + "\"";
        
  	    // The Barrier blocks taps until the confirmation popup's open animation ends. inp refers
  	    // to InputName01's Animation here, so its DialogOpen length sets the delay.
  	    inputParent.Find("Barrier").gameObject.SetActive(true);
  	    Invoke("HiddenBarrier", inp["DialogOpen"].length);		
        Share.get().sound.PlaySound(0, 25);
        break;

        case "ContractButton":
            // Opens the terms page under the saved domain in the system browser.
            Application.OpenURL(Share.get().save.GetDommein() + "home/help/terms_of_use_outside");
            Share.get().sound.PlaySound(0, 25);
          break;

         case "NickNameOk":
            // The Barrier stays up until NickNameOk or ConnectError lowers it.
            GameUtility.SendNickName(gameObject, "NickNameOk", "NickNameNg", nickname);//ニックネーム送信
		    inputParent.Find("Barrier").gameObject.SetActive(true);
			Share.get().sound.PlaySound(0, 26);
          break;

         // Goes back from the confirmation to the name popup as NgNicName does, and keeps the
         // Barrier up for the name popup's opening time.
         case "NickNameNo":
           //ポップを戻す
           Animation inp00;
           Animation inp01;
		    inp01 = inputParent.Find("InputName01").GetComponent<Animation>();
		    inp00 = inputParent.Find("NickName").GetComponent<Animation>();
           inp01["DialogOpen"].time = inp01["DialogOpen"].length;
		    inp01["DialogOpen"].speed = -1;
		    inputParent.Find("InputName01").GetComponent<Animation>().Play();
		 
		    inp00["DialogOpen"].time = 0.0F;
		    inp00["DialogOpen"].speed = 1.0F;
		    inputParent.Find("NickName").gameObject.SetActive(true);
		    inputParent.Find("NickName").GetComponent<Animation>().Play();
		 
		    inputParent.Find("Barrier").gameObject.SetActive(true);
		    Invoke("HiddenBarrier", inp00["DialogOpen"].length);
      
			Share.get().sound.PlaySound(0, 27);
          break;

			//各マイキャラのボタン動作
			//こちらはセリフと画像の入れ替えのみで
			//ポジションタウィーンを使用しての移動等は使えない模様
			//多分アニメーションから操作してるので・・・
				
			//選択しているマイキャラの情報をポップの方から見て右
         case "MycharaIcon01":
            // MycharaIcon01 to 03 share one pattern and act only when idle. Pressing the hero
            // already in front enlarges it: the Animator stops, the panel tweens up 120 units, the
            // icon plays MyCharaSelect and the other two play their fade-in clips backward.
            // buttonDisplay follows after 0.5 seconds. Pressing another hero sets Pos to rotate it
            // to the front.
            if(phase != PHASE.idle)
            break;
            
            if(selectChara == 1)
            {
              //選択しているので移動させます
              Transform mycParent = inputParent.Find("InputMychara00").transform.Find("MycharParent");
              mycParent.GetComponent<Animator>().enabled = false;
              TweenPosition.Begin(mycParent.gameObject, 0.5f, new Vector3(0,120,0));

              Animation anime = mycParent.Find("MycharaIcon01Parent").GetComponent<Animation>();
              anime["MyCharaSelect"].speed = 1;
              anime["MyCharaSelect"].time = 0;
              // Setting the default clip lets MyCharNg replay each icon later with a bare Play(),
              // after only changing speed and time.
              mycParent.Find("MycharaIcon01Parent").GetComponent<Animation>().clip = anime["MyCharaSelect"].clip;
              mycParent.Find("MycharaIcon01Parent").GetComponent<Animation>().Play();

              //selectCharaがくるくる回るので、残りの２キャラパラメータはここでセットしてます
              //マイキャラが２体目
              anime = mycParent.Find("MycharaIcon02Parent").GetComponent<Animation>();
              
              //右にいたマイキャラを左に
              anime["MyCharaRightFadeIn"].speed = -1;
              anime["MyCharaRightFadeIn"].time = anime["MyCharaRightFadeIn"].length;
              mycParent.Find("MycharaIcon02Parent").GetComponent<Animation>().clip
                              = anime["MyCharaRightFadeIn"].clip;
              mycParent.Find("MycharaIcon02Parent").GetComponent<Animation>().Play();

              //マイキャラが３体目
              anime = mycParent.Find("MycharaIcon03Parent").GetComponent<Animation>();
              
              anime["MyCharaLeftFadeIn"].speed = -1;
              anime["MyCharaLeftFadeIn"].time = anime["MyCharaLeftFadeIn"].length;
              mycParent.Find("MycharaIcon03Parent").GetComponent<Animation>().clip
                              = anime["MyCharaLeftFadeIn"].clip;
              mycParent.Find("MycharaIcon03Parent").GetComponent<Animation>().Play();
              
              selectFlg = true;
              NextPhaseMove(PHASE.buttonDisplay, 0.5f);
            }
            else if(selectChara == 2)
            {
              Transform mycParent = inputParent.Find("InputMychara00/MycharParent");
              // Pos codes name rotations. 1 goes from hero 2 to 1, 2 from 3 to 1, 3 from 3 to 2, 4
              // from 1 to 2, 5 from 1 to 3 and 6 from 2 to 3. SwipeMyCharaSelect uses the same
              // table.
              mycParent.GetComponent<Animator>().SetInteger("Pos", 1);
              // Waits the length of the Animator state that is current when Pos is set, then
              // selectCharaText rewrites the labels.
              NextPhaseMove(PHASE.selectCharaText, mycParent.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
            }
            else if(selectChara == 3)
            {
              Transform mycParent = inputParent.Find("InputMychara00/MycharParent");
              mycParent.GetComponent<Animator>().SetInteger("Pos", 2);
              NextPhaseMove(PHASE.selectCharaText, mycParent.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
            }
         		// selectChara is updated only after the branch, so the branch can still tell
         		// whether the pressed hero was already in front.
         		selectChara = 1;
			Share.get().sound.PlaySound(0, 25);
          break;
			
			//選択しているマイキャラの情報をポップの方から見て真ん中
         case "MycharaIcon02":
            if(phase != PHASE.idle)
            break;

            if(selectChara == 1)
            {
              Transform mycParent = inputParent.Find("InputMychara00/MycharParent");
              mycParent.GetComponent<Animator>().SetInteger("Pos", 4);
              NextPhaseMove(PHASE.selectCharaText, mycParent.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
            }
            else if(selectChara == 2)
            {
              //選択しているので移動させます
              Transform mycParent = inputParent.Find("InputMychara00").transform.Find("MycharParent");
              mycParent.GetComponent<Animator>().enabled = false;
              TweenPosition.Begin(mycParent.gameObject, 0.5f, new Vector3(0,120,0));

              Animation anime = mycParent.Find("MycharaIcon02Parent").GetComponent<Animation>();
              anime["MyCharaSelect"].speed = 1;
              anime["MyCharaSelect"].time = 0;
              mycParent.Find("MycharaIcon02Parent").GetComponent<Animation>().clip = anime["MyCharaSelect"].clip;
              mycParent.Find("MycharaIcon02Parent").GetComponent<Animation>().Play();

              //selectCharaがくるくる回るので、残りの２キャラパラメータはここでセットしてます
              //マイキャラが３体目
              anime = mycParent.Find("MycharaIcon03Parent").GetComponent<Animation>();
              
              anime["MyCharaRightFadeIn"].speed = -1;
              anime["MyCharaRightFadeIn"].time = anime["MyCharaRightFadeIn"].length;
              mycParent.Find("MycharaIcon03Parent").GetComponent<Animation>().clip
                              = anime["MyCharaRightFadeIn"].clip;
              mycParent.Find("MycharaIcon03Parent").GetComponent<Animation>().Play();

              //マイキャラが１体目
              anime = mycParent.Find("MycharaIcon01Parent").GetComponent<Animation>();
              
              anime["MyCharaLeftFadeIn"].speed = -1;
              anime["MyCharaLeftFadeIn"].time = anime["MyCharaLeftFadeIn"].length;
              mycParent.Find("MycharaIcon01Parent").GetComponent<Animation>().clip
                              = anime["MyCharaLeftFadeIn"].clip;
              mycParent.Find("MycharaIcon01Parent").GetComponent<Animation>().Play();
              
              selectFlg = true;
              NextPhaseMove(PHASE.buttonDisplay, 0.5f);
            }
            else if(selectChara == 3)
            {
              Transform mycParent = inputParent.Find("InputMychara00/MycharParent");
              mycParent.GetComponent<Animator>().SetInteger("Pos", 3);
              NextPhaseMove(PHASE.selectCharaText, mycParent.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
            }
            selectChara = 2;
			Share.get().sound.PlaySound(0, 25);
          break;

			//選択しているマイキャラの情報をポップの方から見て左
         case "MycharaIcon03":
            if(phase != PHASE.idle)
            break;
            
            if(selectChara == 1)
            {
              Transform mycParent = inputParent.Find("InputMychara00/MycharParent");
              mycParent.GetComponent<Animator>().SetInteger("Pos", 5);
              NextPhaseMove(PHASE.selectCharaText, mycParent.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
            }
            else if(selectChara == 2)
            {
              Transform mycParent = inputParent.Find("InputMychara00/MycharParent");
              mycParent.GetComponent<Animator>().SetInteger("Pos", 6);
              NextPhaseMove(PHASE.selectCharaText, mycParent.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
            }
            else if(selectChara == 3)
            {
              //選択しているので移動させます
              Transform mycParent = inputParent.Find("InputMychara00").transform.Find("MycharParent");
              mycParent.GetComponent<Animator>().enabled = false;
              TweenPosition.Begin(mycParent.gameObject, 0.5f, new Vector3(0,120,0));

              Animation anime = mycParent.Find("MycharaIcon03Parent").GetComponent<Animation>();
              anime["MyCharaSelect"].speed = 1;
              anime["MyCharaSelect"].time = 0;
              mycParent.Find("MycharaIcon03Parent").GetComponent<Animation>().clip = anime["MyCharaSelect"].clip;
              mycParent.Find("MycharaIcon03Parent").GetComponent<Animation>().Play();

              //selectCharaがくるくる回るので、残りの２キャラパラメータはここでセットしてます
              //マイキャラが２体目
              anime = mycParent.Find("MycharaIcon02Parent").GetComponent<Animation>();
              
              anime["MyCharaLeftFadeIn"].speed = -1;
              anime["MyCharaLeftFadeIn"].time = anime["MyCharaLeftFadeIn"].length;
              mycParent.Find("MycharaIcon02Parent").GetComponent<Animation>().clip
                              = anime["MyCharaLeftFadeIn"].clip;
              mycParent.Find("MycharaIcon02Parent").GetComponent<Animation>().Play();

              //マイキャラが１体目
              anime = mycParent.Find("MycharaIcon01Parent").GetComponent<Animation>();
              
              anime["MyCharaRightFadeIn"].speed = -1;
              anime["MyCharaRightFadeIn"].time = anime["MyCharaRightFadeIn"].length;
              mycParent.Find("MycharaIcon01Parent").GetComponent<Animation>().clip
                              = anime["MyCharaRightFadeIn"].clip;
              mycParent.Find("MycharaIcon01Parent").GetComponent<Animation>().Play();
              
              selectFlg = true;
              NextPhaseMove(PHASE.buttonDisplay, 0.5f);
            }
			selectChara = 3;
			Share.get().sound.PlaySound(0, 25);
         break;
		 
         case "MyCharNg":
            // Undoes the enlarge: hides the buttons, tweens the panel back to the origin, plays
            // MyCharaSelect backward on the chosen icon and the other two fade-ins forward.
            // buttonHid follows after 0.5 seconds. Each branch pairs the icons and clips the same
            // way as the matching select branch.
            Transform mycParentAnm = GameObject.Find("InputMychara00").transform.Find("MycharParent");
			GameObject.Find("InputMychara00").transform.Find("ButtonParent").gameObject.SetActive(false);
           TweenPosition.Begin(mycParentAnm.gameObject, 0.5f, new Vector3(0,0,0));
			
			//文章を戻す処理
           if(selectChara == 1)
           {
             //アニメーションの情報を取ってくる
             Animation anime = mycParentAnm.Find("MycharaIcon01Parent").GetComponent<Animation>();
       		//今現在の情報を変更する
       		anime["MyCharaSelect"].speed = -1;
             anime["MyCharaSelect"].time = anime["MyCharaSelect"].length;
             
             //アニメーションを再生する
       		mycParentAnm.Find("MycharaIcon01Parent").GetComponent<Animation>().Play();

             //アニメーションの情報を取ってくる
             anime = mycParentAnm.Find("MycharaIcon02Parent").GetComponent<Animation>();
       		//今現在の情報を変更する
       		anime["MyCharaRightFadeIn"].speed = 1;
       		anime["MyCharaRightFadeIn"].time = 0;

             anime = mycParentAnm.Find("MycharaIcon03Parent").GetComponent<Animation>();
             
       		//今現在の情報を変更する
       		anime["MyCharaLeftFadeIn"].speed = 1;
       		anime["MyCharaLeftFadeIn"].time = 0;
       		
             //アニメーションを再生する
       		mycParentAnm.Find("MycharaIcon02Parent").GetComponent<Animation>().Play();
      		mycParentAnm.Find("MycharaIcon03Parent").GetComponent<Animation>().Play();
             }
           else if(selectChara == 2)
           {
             //アニメーションの情報を取ってくる
             Animation anime = mycParentAnm.Find("MycharaIcon02Parent").GetComponent<Animation>();
       		//今現在の情報を変更する
       		anime["MyCharaSelect"].speed = -1;
             anime["MyCharaSelect"].time = anime["MyCharaSelect"].length;
             
             //アニメーションを再生する
       		mycParentAnm.Find("MycharaIcon02Parent").GetComponent<Animation>().Play();
             
             //アニメーションの情報を取ってくる
             anime = mycParentAnm.Find("MycharaIcon01Parent").GetComponent<Animation>();
       		//今現在の情報を変更する
       		anime["MyCharaLeftFadeIn"].speed = 1;
       		anime["MyCharaLeftFadeIn"].time = 0;

             anime = mycParentAnm.Find("MycharaIcon03Parent").GetComponent<Animation>();
             
       		//今現在の情報を変更する
       		anime["MyCharaRightFadeIn"].speed = 1;
       		anime["MyCharaRightFadeIn"].time = 0;
       		
             //アニメーションを再生する
       		mycParentAnm.Find("MycharaIcon01Parent").GetComponent<Animation>().Play();
      		mycParentAnm.Find("MycharaIcon03Parent").GetComponent<Animation>().Play();
             }
           else
           {
             //アニメーションの情報を取ってくる
             Animation anime = mycParentAnm.Find("MycharaIcon03Parent").GetComponent<Animation>();
       		//今現在の情報を変更する
       		anime["MyCharaSelect"].speed = -1;
             anime["MyCharaSelect"].time = anime["MyCharaSelect"].length;
             
             //アニメーションを再生する
       		mycParentAnm.Find("MycharaIcon03Parent").GetComponent<Animation>().Play();
             
             //アニメーションの情報を取ってくる
             anime = mycParentAnm.Find("MycharaIcon01Parent").GetComponent<Animation>();
       		//今現在の情報を変更する
       		anime["MyCharaRightFadeIn"].speed = 1;
       		anime["MyCharaRightFadeIn"].time = 0;

             anime = mycParentAnm.Find("MycharaIcon02Parent").GetComponent<Animation>();
             
       		//今現在の情報を変更する
       		anime["MyCharaLeftFadeIn"].speed = 1;
       		anime["MyCharaLeftFadeIn"].time = 0;
       		
             //アニメーションを再生する
       		mycParentAnm.Find("MycharaIcon01Parent").GetComponent<Animation>().Play();
      		mycParentAnm.Find("MycharaIcon02Parent").GetComponent<Animation>().Play();
             }

           Share.get().sound.PlaySound(0, 27);
			NextPhaseMove(PHASE.buttonHid, 0.5f);
			
	        break;
          case "MyCharOk":
            inputParent.Find("InputMychara00/ButtonParent").gameObject.SetActive(false);
  			inputParent.Find("InputMychara00/MycharParent/mychara_detail").gameObject.SetActive(false);
            TweenPosition.Begin(GameObject.Find("InputMychara00").transform.Find("MycharParent").gameObject, 0.5f, new Vector3(0,0,0));
  			
            // textCnt goes from 6, set by buttonDisplay, to 7, so text_3 types the last entry; the
            // tap collider comes back for it.
            textCnt ++;
        	strCnt = 0;
  			NextColliderEnable(true);
         	NextPhaseMove(PHASE.text_3, 0.5f);
            Share.get().sound.PlaySound(0, 26);
          break;

         case "SkipButton":
            // A time scale of 0 stops the deltaTime-driven typing and interval countdown while the
            // skip dialog is open; SkipCancel puts it back to 1.
            Time.timeScale = 0f;
          GameObject.Find("Camera2D").transform.Find("2Dobj/SkipDialog").gameObject.SetActive(true);
          break;

         case "SkipCancel":
            Time.timeScale = 1f;
          GameObject.Find("Camera2D").transform.Find("2Dobj/SkipDialog").gameObject.SetActive(false);
          break;

         case "SkipOk":
          // Stops the intro animation, restores normal time and fades out to SkipOpening.
          GameObject.Find("anim").GetComponent<Animator>().enabled = false;//自動再生をオフに
          Time.timeScale = 1f;
          Blind.StartFade(false, this.gameObject, "SkipOpening", 0.05f);
          GameObject.Find("Camera2D").transform.Find("2Dobj/SkipDialog").gameObject.SetActive(false);
          break;
      }
   }

    /// <summary>
    /// Turns off the intro particles and reports step 1. The reply runs the first branch of
    /// TutorialProgressOk, which sets the flag and calls Fadein.
    /// </summary>
    void SkipOpening()
    {
		Transform trans = GameObject.Find("Camera").transform.Find("obj");
		trans.Find("cut00_Particle").gameObject.SetActive(false);
		trans.Find("cut01_Particle").gameObject.SetActive(false);
		
		TutorialProgress();
      }
     //マイキャラを選ぶところの左右の動作
  void SwipeMyCharaSelect(bool muki)
   {
          // When muki is true the front hero moves on through 1, 2, 3 and back to 1; when false it
          // goes the other way. Swipes are ignored unless the phase is idle and no hero is
          // enlarged.
          if(phase != PHASE.idle)
          {
            return;
          }

          if(selectFlg)
            return;//中に入っていたら移動できないように

          Transform mycParent01 = inputParent.Find("InputMychara00/MycharParent");

          //右なら
          if(muki)
          {
           if(selectChara == 1)
           {
              mycParent01.GetComponent<Animator>().SetInteger("Pos", 4);
              NextPhaseMove(PHASE.selectCharaText, mycParent01.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
              selectChara = 2;
           }
           else if(selectChara == 2)
           {
              mycParent01.GetComponent<Animator>().SetInteger("Pos", 6);
              NextPhaseMove(PHASE.selectCharaText, mycParent01.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
              selectChara = 3;
           }
           else if(selectChara == 3)
           {
              mycParent01.GetComponent<Animator>().SetInteger("Pos", 2);
              NextPhaseMove(PHASE.selectCharaText, mycParent01.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
              selectChara = 1;
           }
          }
          //左なら
          else
          {
           if(selectChara == 1)
           {
              mycParent01.GetComponent<Animator>().SetInteger("Pos", 5);
              NextPhaseMove(PHASE.selectCharaText, mycParent01.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
              selectChara = 3;
           }
           else if(selectChara == 2)
           {
              mycParent01.GetComponent<Animator>().SetInteger("Pos", 1);
              NextPhaseMove(PHASE.selectCharaText, mycParent01.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
              selectChara = 1;
           }
           else if(selectChara == 3)
           {
              mycParent01.GetComponent<Animator>().SetInteger("Pos", 3);
              NextPhaseMove(PHASE.selectCharaText, mycParent01.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
              selectChara = 2;
           }
          }
          Share.get().sound.PlaySound(0, 25);
     }
  //------------------------------------ボタン周りはここまで------------------------------------



  //通信成功時の処理
  private void TutorialProgressOk()
  {
      // Handles each step's reply by checking the saved flags in order, so the first flag still at
      // 0 picks the branch. Finishing the intro leads to Fadein, finishing the nickname closes the
      // confirmation popup and resumes text_2, and otherwise the hero step is marked and the quest
      // setup chain starts. Each flag is saved first, so Init and StartText skip the finished
      // parts on a later run.
      if ( Share.get().save.tutorialFlag[0] == 0 )//演出
      {
          Share.get().save.tutorialFlag[0] = 1;
          Share.get().file.Save();
          Apsalar.SendEvent("tutorial_1_movie_complete");
          Fadein();
      }
      else if ( Share.get().save.tutorialFlag[1] == 0 )//ニックネーム
      {
          Share.get().save.tutorialFlag[1] = 1;
          Share.get().file.Save();
          Apsalar.SendEvent("tutorial_2_nickname_complete");
          Animation inp;
          //ポップを戻す
          inp = inputParent.Find("InputName01").GetComponent<Animation>();
          inp["DialogOpen"].time = inp["DialogOpen"].length;
          inp["DialogOpen"].speed = -1;
          inputParent.Find("InputName01").GetComponent<Animation>().Play();


          NextPhaseMove(PHASE.text_2, 0.5f);
          NextColliderEnable(true);
       }
       else//マイキャラ
       {
          Share.get().save.tutorialFlag[2] = 1;
          Share.get().file.Save();
          Apsalar.SendEvent("tutorial_3_mychara_complete");

           //クエスト接続処理
           questConnect = 0;
           // questConnect is reset just before, so each reply into TutorialQuestConnect moves
           // forward by exactly one step.
           GameUtility.SendHome(gameObject, "TutorialQuestConnect", "TutorialQuestConnect");
       }
       // Runs after every branch to close the connection state.
       Share.get().sceneManager.ConnectFinish();
   }
   //通信失敗時の処理
   private void TutorialProgressNg()
   {
   }

   //クエスト接続処理
   int questConnect = 0;
   /// <summary>
   /// Chains four requests. Each request names this method for both success and failure, and
   /// questConnect picks the next step. Step 0 handles the home reply and asks for quest info; 1
   /// sets the first quest position and asks for user detail; 2 handles that and starts the quest;
   /// 3 handles enemies, then starts the downloads and LoadFinish.
   /// </summary>
   private void TutorialQuestConnect()
   {
      switch(questConnect)
      {
         case 0:
            questConnect ++;
            Connect.ConnectHone();
            GameUtility.SendQuestInfo(gameObject, "TutorialQuestConnect", "TutorialQuestConnect");
            break;

         case 1:
            // Points the user at quest type 0, map 1, quest 1 and dungeon 1 before the quest data
            // is read.
            Share.get().param.userData.questType = 0;
            Share.get().param.userData.NowLevel = 0;
            Share.get().param.userData.NowMap = 1;
            Share.get().param.userData.NowQuest = 1;
            Share.get().param.userData.NowDungeon = 1;
            questConnect ++;
            Connect.ConnectQuestData();
            
			GameUtility.SendGetUserDetail(gameObject, "TutorialQuestConnect", "TutorialQuestConnect", 1);
            break;

         case 2:
            questConnect ++;
	         Connect.ConnectUserDetail(false);
			// イニシャルカード設定
			int initCharaNo = selectChara;
			if(initCharaNo == 1)
			{
				initCharaNo = 2;
			}
			else if(initCharaNo == 2)
			{
				initCharaNo = 1;
			}
            GameUtility.SendQuestStart(gameObject, "TutorialQuestConnect", "TutorialQuestConnect", 1, 0, 1);

            break;

         case 3:
            Connect.ConnectEnemy(3);

            questConnect ++;
            Share.get().sceneManager.ConnectScreen(null);
            DivideDownloadStart();
            StartCoroutine("LoadFinish");
            break;
         }
   }
   
   
   /// <summary>
   /// Closes the retry popup, turning its colliders off so it cannot be pressed again while it
   /// animates away.
   /// </summary>
   public void OnButtonPop00()
	{
		DpUtility.AnimationPlay(popupObj.animation, "DialogMove2", true, 1f);
		Destroy(popupObj, popupObj.animation["DialogMove2"].length);
		DpUtility.SetColliderInChildren(popupObj, false);
		
		// Below three failures the download and LoadFinish start over; otherwise the game returns
		// to Title, matching the message LoadFinish chose.
		if(resouceRetry < 3)
		{
			Share.get().sceneManager.ConnectScreen(null);
			DivideDownloadStart();
			StartCoroutine("LoadFinish");
		}
		else
		{
			Share.get().sceneManager.SetScene("Title");
		}
		
		Share.get().sound.PlaySound(0, 25);
	}
	
	IEnumerator LoadFinish()
	{
		// Polls once per frame and shows progress as a count of bundles and a byte total.
		while(!Share.get().resource.IsEndDivideDownload())
		{
			Share.get().sceneManager.loadingString = "DownLoading..." + Share.get().resource.DivideNowCount() + "/" + Share.get().resource.DivideMaxCount();
			Share.get().sceneManager.lodingSubString = true;
            Share.get().sceneManager.loadingSubString = Share.get().resource.downloadBype + " bytes";
			
			// On a download failure it counts the retry, shows a popup and ends, leaving
			// OnButtonPop00 to restart or leave. Example: the third failure sets resouceRetry to
			// 3, so both the message and the button lead to Title.
			if(Share.get().resource.isRetry)
			{
				resouceRetry ++;
				popupObj = DpUtility.Clone(Resources.Load("Prefab/pop01_2D") as GameObject, GameObject.Find("Camera2D").transform, true);
				popupObj.transform.Find("pop/text").GetComponent<UILabel>().text =
					(resouceRetry >= 3) ? "リソースの取得に失敗しました。\nタイトルへ戻ります。" : "リソースの取得に失敗しました。\n再ダウンロードを行います。";
				
				foreach (UIButton btItem in popupObj.GetComponentsInChildren<UIButton>())
				{
					EventDelegate.Add(btItem.onClick, OnButtonPop00);
				}
				Share.get().sceneManager.ConnectScreenFinish();
				yield break;
			}
			
			yield return null;
		}
 
      //チュートリアル最初だけここに
        if(Share.get().sound.bundleBgmMenu == null){
            // Each sound bundle is fetched only if it is not already held. The code waits for the
            // loader's coroutine, then takes the bundle from the shared asset table at the
            // returned index.
            int id = Share.get().resource.GetAssetBundleNum("other/BGM_MENU");
            yield return StartCoroutine(Share.get().resource.GetAssetBundle(id));
            Share.get().sound.bundleBgmMenu = Share.get().asset[id].bundle;
        }
        
        if(Share.get().sound.bundleSe == null){
            int id = Share.get().resource.GetAssetBundleNum("other/SE");
            yield return StartCoroutine(Share.get().resource.GetAssetBundle(id));
            Share.get().sound.bundleSe = Share.get().asset[id].bundle;
        }
        
        if(Share.get().sound.bundleVoice == null){
            int id = Share.get().resource.GetAssetBundleNum("other/VOICE");
            yield return StartCoroutine(Share.get().resource.GetAssetBundle(id));
            Share.get().sound.bundleVoice = Share.get().asset[id].bundle;
        }
	   
      // オープニングの時のメニューBGMが鳴るのでここで強制停止
      Share.get().sound.stop(12);

      // オープニングの時のゲーム中のBGMが鳴っているのでここで強制停止
      Share.get().sound.stop(13);
      // Quest fields are set again just before the scene change to QuestMain.
      Share.get().param.userData.NowQuest = 1;
      Share.get().param.userData.questType = 0; //NowQuestは最小で 1 とする。
      Share.get().param.userData.eventId = 0;
      
      Share.get().sceneManager.ConnectScreenFinish();
      // ドリバトではデフォルトのデッキセットをすでに行っているので、
      // ドリバトのときだけこっちのチュートリアルは飛ばす。
      Share.get().sceneManager.SetSceneShutter("QuestMain",        0 ); 
   }
   
   /// <summary>
   /// Queues every bundle the first quest needs and then starts them all: the background, the cards
   /// of the deck in use, the cards of the first deck in the user detail data, and the picture of
   /// each enemy listed in the quest data.
   /// </summary>
   void DivideDownloadStart()
   {
		// 同時接続数を設定
		Share.get().resource.Init();
		
		//other
		Share.get().resource.SetDivideListDirectoryName("other");
		//背景
		Share.get().resource.SetDivideListName("0007bg", "Bg");

		// ドリバトでは、非同期で動かす callback のみリストに、
		// DownloadDpCardSet() でデッキセットを行うものはチュートリアルの中ではロードしない。
		// 初回のデッキセットの後程 DownloadDpCardSet() 終了後 Title でロードするようにする。

		//カード
		for(int i=0; i<Share.get().param.userData.deckData[Share.get().param.userData.useDeck].card.Length; i++)
		{
			// Card numbers are padded to five digits after a c; card 123 becomes c00123.
			string   bundleName = string.Format("c{0:D5}", Share.get().param.userData.deckData[Share.get().param.userData.useDeck].card[i].No);
			Share.get().resource.SetDivideListName(bundleName, "card");
		}
		
		for(int i=0; i<Share.get().param.userData.deckData[Share.get().param.userData.useDeck].card.Length; i++)
		{
			string   bundleName = string.Format("c{0:D5}", Share.get().param.userData.deckData[Share.get().param.userData.useDeck].card[i].No);
			Share.get().resource.SetDivideListName(bundleName, "card");
		}
   
		//仲間カード
		for(int i=0; i<Share.get().param.userDetailData.user.deckData[0].card.Length; i++)
		{
			string   bundleName = string.Format("c{0:D5}", Share.get().param.userDetailData.user.deckData[0].card[i].No);
			Share.get().resource.SetDivideListName(bundleName, "card");
		}
	   
		//エネミー
		for(int i=0; i<Share.get().param.questGameData.Count; i++)
		{
			for(int j=0; j<Share.get().param.questGameData[i].enemy_id.Count; j++)
			{
				int enemyId = Share.get().param.questGameData[i].enemy_id[j];
				ENEMY enemy = Share.get().dataTableManager.GetEnemyMaster(enemyId);
				// Enemy picture ids use the same five-digit padding with no prefix; 42 becomes
				// 00042.
				Share.get().resource.SetDivideListName(string.Format("{0:D5}", enemy.enemy_picture_id), "Enemy");
			}
		}
		Share.get().resource.DivideDownload();
   }
	
	/// <summary>
	/// Success reply for the nickname. It stores the name locally and reports step 2, whose reply
	/// closes the confirmation popup and resumes text_2.
	/// </summary>
	void NickNameOk()
	{
		Share.get().sceneManager.ConnectFinish();
		
		Share.get().param.userData.nickName = nickname;
		
		GameUtility.SendTutorialProgress(gameObject, "TutorialProgressOk", "TutorialProgressNg", 2);

		inputParent.Find("Barrier").gameObject.SetActive(false);
	}
	
	void NickNameNg()
	{
	}

	/// <summary>
	/// Success reply for the deck sent by OpeningEnd. Reporting step 3 leads into the last branch
	/// of TutorialProgressOk.
	/// </summary>
	void ConnectInitDeckOk()
	{
		Share.get().sceneManager.ConnectFinish();
		
		GameUtility.SendTutorialProgress(gameObject, "TutorialProgressOk", "TutorialProgressNg", 3);
	}
	
	void ConnectInitDeckNg()
	{
	}
	
	/// <summary>
	/// Triples scaled time, which speeds up the typing, the intervals and any time-scaled
	/// animation; FastMoveEnd and StartText set it back to 1.
	/// </summary>
	public void FastMoveStart()
	{
		Time.timeScale = 3f;
	}
	
	public void FastMoveEnd()
	{
		Time.timeScale = 1f;
	}
}
