using UnityEngine;
using System;

/// <summary>
/// ゲーム全体で参照する変数や関数.
/// </summary>
public class Share : DpBaseShare
{
    public Save save = new Save();
    public Param param = new Param();

    public DpCapture capture;
    public DpTimer timer;
    public DpFade fade;
    public DpFile file;
    public DpNetwork network;
    public DpFileUpload fileUpload;
    public DpStoreHelper store;
    public Sound sound;
    public DpDebugMenu debugMenu_;
    public AssetBundleData[] asset;
    public EncryptionThread enc;
    public ObjectController gobj;
    
    public SceneManager sceneManager;
    public DataTableManager dataTableManager;
    public ResourceController resource;
    
    public MissionController missionController = new MissionController();
    
    public bool debugMenu = false;
    public bool debugView = false;
    public bool debugResponceView = false;
    
    public GameObject touchObj = null;

    public Dlg dlg;
    public bool notDlg;
    
	public bool getLoginBonusFlag = false;
	
    private int retryCnt;
    public bool retryFlg = false;

    /// <summary>
    /// コンストラクタ
    /// 他クラスからUnityインスタンスを呼び出して生成する場合に使用します(static系プロパティでのObject呼び出しなど)。
    /// </summary>
    public static Share get()
    {
        if (_obj == null)
        {
            CreateInstance<Share>("__ShareObject");
            (_obj as Share).init();
        }
        return (Share)_obj;
    }

    public static Share Instance { get { return get(); } }

    /// <summary>
    /// ローカル変数の初期化
    /// </summary>
    private void init()
    {
        sound = DpUtility.AddComponentOnce<Sound>(_objectName);
        capture = DpUtility.AddComponentOnce<DpCapture>(_objectName);
        timer = DpUtility.AddComponentOnce<DpTimer>(_objectName);
        fade = DpUtility.AddComponentOnce<DpFade>(_objectName);
        file = DpUtility.AddComponentOnce<DpFile>(_objectName);
        network = DpUtility.AddComponentOnce<DpNetwork>(_objectName);
        fileUpload = DpUtility.AddComponentOnce<DpFileUpload>(_objectName);
        store = DpUtility.AddComponentOnce<DpStoreHelper>(_objectName);
        gobj = DpUtility.AddComponentOnce<ObjectController>(_objectName);
        dlg = DpUtility.AddComponentOnce<Dlg>(_objectName);
        sceneManager = DpUtility.AddComponentOnce<SceneManager>(_objectName);
        dataTableManager = DpUtility.AddComponentOnce<DataTableManager>(_objectName);
        resource = DpUtility.AddComponentOnce<ResourceController>(_objectName);
        enc = DpUtility.AddComponentOnce<EncryptionThread>(_objectName);
        DpUtility.AddComponentOnce<AudioListener>(_objectName);

        if (this.touchObj == null)
        {
            this.touchObj = Instantiate(Resources.Load("Prefab/touchEff")) as GameObject;
        }

        network.SetBaseReceiver(gameObject, "BaseReceiver");

        param.clear();

        fileLoad();
        Application.targetFrameRate = 60;
		
		// BGM SEの音量を初期化する
        Share.get().sound.setVolume(12, Share.get().save.bgmVolume);
        Share.get().sound.setMasterVolume(12, (int)(Share.get().save.bgmVolume * 10));
        Share.get().sound.setVolume(13, Share.get().save.bgmVolume);// VOICEはBGM音量
        Share.get().sound.setMasterVolume(13, (int)(Share.get().save.bgmVolume * 10));// VOICEはBGM音量
        for (int i = 0; i <= 10; i++)
        {
            Share.get().sound.setVolume(i, Share.get().save.seVolume);
            Share.get().sound.setMasterVolume(i, (int)(Share.get().save.seVolume * 10));
        }
        retryCnt = 0;
        retryFlg = false;
    }
    
    private bool fileLoad()
    {
        save.clear();
        file.SetExtensionMethod(gameObject, "extension");

        file.ClassAnalyzer(DpUtility.GetDataSavePath("Save.bin"), save);

        if (!file.Load())
        {
            // 作成に失敗した場合
            save.clear();
            if (!file.Save())
            {
                return false;
            }
        }
        return true;
    }
    
    // Update is called once per frame
    private void Update()
    {
        Screen.fullScreen = false;
    }

    private void BaseReceiver()
    {
        if (network.GetRecvSize() == 0)
        {
            print("DataZero1");
            //エラーコードが取得できない場合がある為、強制で定数を代入する
            NetUtility.code = -1;
            NetUtility.status = 0;

			//データが取得できない時もリトライ対象する
			if (RetryDialog() != true) {
				dlg.Open (string.Format ("接続に失敗しました。\n通信環境の良い場所で\nお試しください。", NetUtility.code), null, "");
			}

            network.CallBackCancel();
            return;
        }

        //通信完了した場合
        if (network.GetStatus() == 1)
        {
            // ステータスコードを見て処理を分ける
            if (! NetUtility.DataAnalyzer())
            {
                if (RetryDialog())
                {
                    network.CallBackCancel();
                    return;
                }
                else
                {
                    ERROR data = dataTableManager.GetError(NetUtility.code);
                    string message = (data == null) ? string.Format("通信エラーです。\n\n(code:{0})", NetUtility.code) : data.error_message;
                  
                    switch (NetUtility.code)
                    {

                        case 3000:
                            this.dlg.Open(message, this, "TitleMove");
                            network.CallBackCancel();
                            break;
                        case 3001:
                            dlg.Open(message, this, "PopStore");
                            network.CallBackCancel();
                            break;
                        case 3003:
                            this.dlg.Open(message, this, "TitleMove");
                            network.CallBackCancel();
                            break;
                        case 3004:
                            this.dlg.Open(message, this, "TitleMove");
                            network.CallBackCancel();
                            break;
                        case 3005:
                            this.dlg.Open(message, this, "TitleMove");
                            network.CallBackCancel();
                            break;
                        case 3006:
                            this.dlg.Open(message, this, "TitleMove");
                            network.CallBackCancel();
                            break;
                        case 3007:
                            this.dlg.Open(message, this, "TitleMove");
                            network.CallBackCancel();
                            break;
                        case 3008:
                            this.dlg.Open(message, this, "TitleMove");
                            network.CallBackCancel();
                            break;
                        case 3009:
                            this.dlg.Open(message, this, "TitleMove");
                            network.CallBackCancel();
                            break;
                        case 3010:
                            this.dlg.Open(message, this, "TitleMove");
                            network.CallBackCancel();
                            break;
                        case 5001:
                            this.dlg.Open(message, this, "TitleMove");
                            network.CallBackCancel();
                            break;
                        case 5002:
                            this.dlg.Open(message, this, "TitleMove");
                            network.CallBackCancel();
                            break;
                        case 5003:
                            this.dlg.Open(message, this, "TitleMove");
                            network.CallBackCancel();
                            break;
                        //リソース情報が更新されているので、再取得が必要(resource情報収得時)
                        case 3002:
                            if (notDlg != true)
                            {
                                if (data != null)
                                {
                                    dlg.Open(data.error_message, this, "ResourceDownload");
                                }
                                else
                                {
                                    dlg.Open(string.Format("通信エラーです。\n\n(code:{0})", NetUtility.code), null, "");
                                }
                                network.CallBackCancel();
                            }
                            return;
                        case -1:
                            this.dlg.Open(message, this, "Retry");
                            network.CallBackCancel();
                            break;
                        default:
                            break;
                    }
                    network.CallBackCancel();
                    return;
                }
            }
            
            if (NetUtility.code != 0)
            {
                switch (NetUtility.code)
                {
                    case 3013:
                        //データなし
                        return;
                    default:
                        if (RetryDialog())
                        {
                            network.CallBackCancel();
                            return;
                        }
                        ERROR data = dataTableManager.GetError(NetUtility.code);
                        string str = string.Empty;

                        if (data != null)
                        {
                            str = "CODE:" + NetUtility.code + "\n" + data.error_message;
                        }
                        else
                        {
                            str = string.Format("通信エラーです。\n\n(code:{0})", NetUtility.code);
                        }

                        if (network.GetMethodNameNG().IndexOf("_NG") >= 0) network.GetDelegateObj().SendMessage(network.GetMethodNameNG());
                        else dlg.Open(str, null, "");
                        //応答を取得したいネットワーク通信でエラーが発生
                        network.CallBackCancel();
                        break;
                }
                return;
            }
            else
            {
                retryCnt = 0;
                retryFlg = false;
            }
        }
    }

    /// <summary>
    /// 通信中
    /// </summary>
    void Connecting()
    {

    }
    
    private void TitleMove()
    {
        if (Share.get().sound.bundleBgmMenu != null)
        {
            Share.get().sound.bundleBgmMenu.Unload(true);
            Share.get().sound.bundleBgmMenu = null;
        }
        if (Share.get().sound.bundleBgm != null)
        {
            Share.get().sound.bundleBgm.Unload(true);
            Share.get().sound.bundleBgm = null;
        }
        if (Share.get().sound.bundleSe != null)
        {
            Share.get().sound.bundleSe.Unload(true);
            Share.get().sound.bundleSe = null;
        }
        if (Share.get().sound.bundleVoice != null)
        {
            Share.get().sound.bundleVoice.Unload(true);
            Share.get().sound.bundleVoice = null;
        }
        Share.get().sceneManager.SetScene("Title");
    }
    

    private void Retry()
    {
        GameUtility.Reconnect();
    }

    private void PopStore()
    {
        string url = string.Empty;


#if UNITY_ANDROID
        url = "market://details?id=com.obdador.game2.dalrolix.tpz";
#else
        url = "market://details?id=com.obdador.game2.dalrolix.tpz";
#endif

        Application.OpenURL(url);
        Share.get().sceneManager.SetScene("Title");
    }

    /// <summary>
    /// バナー等のリソース情報が更新されていた時にポップアップから遷移する
    /// </summary>
    private void ResourceDownload()
    {
        if (Share.get().sound.bundleBgmMenu != null)
        {
            Share.get().sound.bundleBgmMenu.Unload(true);
            Share.get().sound.bundleBgmMenu = null;
        }
        if (Share.get().sound.bundleBgm != null)
        {
            Share.get().sound.bundleBgm.Unload(true);
            Share.get().sound.bundleBgm = null;
        }
        if (Share.get().sound.bundleSe != null)
        {
            Share.get().sound.bundleSe.Unload(true);
            Share.get().sound.bundleSe = null;
        }
        if (Share.get().sound.bundleVoice != null)
        {
            Share.get().sound.bundleVoice.Unload(true);
            Share.get().sound.bundleVoice = null;
        }
        Share.get().sceneManager.SetScene("Title");
    }
    
    private void extension()
    {

    }

    private void scene()
    {
        Share.get().sceneManager.SetScene("Top");
    }

    /// <summary>
    /// コライダー設定
    /// </summary>
    /// <param name="buttonObj">対象オブジェクト</param>
    /// <param name="buttonPos">ポジション</param>
    /// <param name="buttonSize">サイズ</param>
    /// <param name="dimension">true:3Dカメラ配下 false:2Dカメラ配下</param>
    private void SetBoxCollider(GameObject buttonObj, Vector3 buttonPos, Vector3 buttonSize, bool dimension)
    {
        if (dimension)
        {
            if (!buttonObj.GetComponent<BoxCollider>())
            {
                buttonObj.AddComponent(typeof(BoxCollider));
            }
            buttonObj.transform.localPosition = buttonPos;
            buttonObj.GetComponent<BoxCollider>().size = buttonSize;
        }
        else
        {
            if (!buttonObj.GetComponent<BoxCollider2D>())
            {
                buttonObj.AddComponent(typeof(BoxCollider2D));
            }
            buttonObj.transform.localPosition = buttonPos;
            buttonObj.GetComponent<BoxCollider2D>().size = buttonSize;
        }
    } 

    private void OnButtonTitleOrRetryDialog(GameObject obj)
    {
        switch (obj.name)
        {
            case "GoTitle":
                sceneManager.SetScene("Title");
                sound.stopAll();
                break;
            case "Retry":

                GameObject dialogClose = GameObject.Find("TitleOrRetryDialog");
                DpUtility.SetColliderInChildren(dialogClose, false);

                AnimationState tmpState = dialogClose.GetComponentInChildren<Animation>()["DialogOpen"];
                tmpState.time = tmpState.length;
                tmpState.speed = -1;
                dialogClose.GetComponentInChildren<Animation>().Play();
                Destroy(dialogClose, tmpState.length);

                retryFlg = true;

                GameUtility.Reconnect();

                sceneManager.ConnectScreen(null);

                sound.PlaySound(0, 25, 0);
                break;
        }
    }
    
    /// <summary>
    /// トップシーンへ
    /// </summary>
    private void dbg_top()
    {
        get().sceneManager.SceneNameReset();
        Application.LoadLevel("Title");
    }

    /// <summary>
    /// メインゲームへ
    /// </summary>
    private void dbg_maingame()
    {
        get().sceneManager.SceneNameReset();
        Application.LoadLevel("QuestMain");
    }

    /// <summary>
    /// メニューシーンへ
    /// </summary>
    private void dbg_menu()
    {
        get().sceneManager.SceneNameReset();
        Application.LoadLevel("Menu");
    }
    
    /// <summary>
    /// リザルトへ
    /// </summary>
    private void dbg_result()
    {
        get().sceneManager.SceneNameReset();
        Application.LoadLevel("QuestResult");
    }

    private void dbg_view()
    {
        debugView = !debugView;
    }

    private void dbg_capture()
    {
        if (Time.timeScale == 1)
        {
            Time.timeScale = 6;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    private void dbg_response()
    {
    }

    private void dbg_retray()
    {
        GameUtility.Reconnect();
    }
    
    private void dbg_res()
    {
        debugResponceView = !debugResponceView;
    }

    private void dbg_1()
    {
        resource.isRetry = true;
    }

    private void dbg_2()
    {
        Common.CIPHER = !Common.CIPHER;
    }
    
    private bool RetryDialog()
    {
        if (retryFlg)
        {
            retryCnt++;
        }

        if (retryCnt >= 3)
        {
            get().sceneManager.ConnectScreenFinish();

            GameObject tmpParent;
            if (sceneManager.nowScene == "QuestMain" || sceneManager.nowScene == "RaidMain")
            {
                tmpParent = Instantiate(Resources.Load("Prefab/RetryErrorMAIN"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            }
            else if (sceneManager.nowScene == "Title")
            {
                return false;
            }
            else
            {
                tmpParent = Instantiate(Resources.Load("Prefab/RetryErrorMENU"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            }
            GameObject cameraObject = GameObject.Find("PopUpParent");
            if (cameraObject == null) cameraObject = GameObject.Find("Camera2D");
            if (cameraObject == null) cameraObject = GameObject.Find("Camera");

            bool flg = true;
            Transform trans = cameraObject.transform;
            do
            {
                if (trans.GetComponent<UICamera>())
                {
                    switch (trans.GetComponent<UICamera>().eventType)
                    {
                        case UICamera.EventType.World_2D:
                        case UICamera.EventType.UI_2D:
                            flg = false;
                            break;
                        case UICamera.EventType.World_3D:
                        case UICamera.EventType.UI_3D:
                            flg = true;
                            break;
                    }
                    break;
                }
                trans = trans.parent;
            } while (trans != null);

            //コライダー設定
            SetBoxCollider(tmpParent.transform.Find("RetryError_/GoTitle").gameObject, tmpParent.transform.Find("RetryError_/GoTitle").localPosition, new Vector3(192, 80, 0), flg);

            SetBoxCollider(tmpParent.transform.Find("RetryError_/Retry").gameObject, tmpParent.transform.Find("RetryError_/Retry").localPosition, new Vector3(192, 80, 0), flg);

            SetBoxCollider(tmpParent.transform.Find("Barrier").gameObject, tmpParent.transform.Find("Barrier").localPosition, new Vector3(1000, 1500, 0), flg);

            tmpParent.transform.parent = cameraObject.transform;
            tmpParent.transform.localScale = new Vector3(1, 1, 1);
            tmpParent.transform.localPosition = Vector3.zero;
            tmpParent.name = "TitleOrRetryDialog";
            Transform paret = tmpParent.transform;
            foreach (UIButtonMessage but in paret.GetComponentsInChildren<UIButtonMessage>())
            {
                but.target = gameObject;
                but.functionName = "OnButtonTitleOrRetryDialog";
            }

            tmpParent.SetActive(true);
            tmpParent.GetComponent<UIPanel>().depth = 1000;

            retryCnt = 0;
            return true;
        }
        return false;
    }
}
