/*
 * Handles scene changes and the shared loading screen. SetScene records a target and starts a
 * blind fade whose callback, NextSceneAction, begins an async level load and sets nowLoading. When
 * the level has loaded, CloseSceneShutter waits one second, clears nowLoading and closes the
 * loading screen. The loading text properties read and write DpConnecting static fields.
 */
using UnityEngine;
using System;
public class SceneManager : MonoBehaviour {
    
    private string 	nextScene = string.Empty;
    public	string 	beforeScene;
    public bool nowLoading = false;

    /// <summary>
    /// 遷移フェードインを入れてほしい時はこちら
    /// </summary>
    public void SetScene (string str) {
        // A request for the scene already pending is ignored; a null name only logs.
        if (nextScene != str) {
            if (str != null) {
                nextScene = (string)str;
                // ブラインドを閉じた後
                Blind.StartFade (false, gameObject, "NextSceneAction");
            } else {
                Debug.Log ("ERROR: SCENE NAME IS NULL !!");
            }
        }
    }

    /// <summary>
    /// ブラインドを閉じたらシーンが切り替わる
    /// </summary>
    void NextSceneAction () {
        Resources.UnloadUnusedAssets ();
        // Only when leaving level 1 are the home scene objects sent to the resource manager before
        // the load.
        if(Application.loadedLevel == 1){
        	Share.get ().resource.SendHomeSceneObject ();//ホーム画面で買われてるリソースをけっしー送る
        }
        Application.LoadLevelAsync (nextScene);
        nowLoading = true;
    }

    /// <summary>
    /// シーンが切り替わった時
    /// </summary>
    void OnLevelWasLoaded (int level) {
        if (Blind.isFadeing ()) {
            Blind.PreFade ();
        }
        CloseSceneShutter ();
    }

    /**
     * シーンシャッター
     */
    public void CloseSceneShutter () {
        //１秒後にレベルでシャッター閉じる
        Invoke ("CloseShutterTask", 1f);
    }

    private void CloseShutterTask () {
    		nowLoading = false;
        ConnectScreenFinish ();
    }
    
    /// <summary>
    /// ローディングを開く
    /// </summary>
    public void ConnectScreen(MonoBehaviour delegateObj, string str = null){
        DpConnecting.SetActive(true,this,"OpenWait",delegateObj,str);
    }
    
    // ローディング画面が閉じた時に呼ばれる（コネクション後）
    void OpenWait(MonoBehaviour delegateObj,string str){
        // Forwards the message to the delegate only when a delegate was given.
        if(delegateObj != null){
            delegateObj.SendMessage(str);
        }
    }
    
    /// <summary>
    /// ローディングを閉じる
    /// </summary>
    public void ConnectScreenFinish(){
        DpConnecting.SetConnectEnd();
    }
    
    //String
    public string loadingString{
        get{return DpConnecting.m_String;}
        set{DpConnecting.m_String = value;}
    }
    public string loadingSubString {
        get {return DpConnecting.m_subString;}
        set {DpConnecting.m_subString = value;}
    }
    public bool lodingSubString{
        get {
            return DpConnecting._issub;
        }
        set {
            DpConnecting._issub = value;
        }
    }
}
