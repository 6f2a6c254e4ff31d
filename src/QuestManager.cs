/*
 * Holds quest-wide scene and tap state in static fields, so any script can read or change it
 * without an instance. setScene saves the outgoing state as the previous one and zeroes the event
 * timers of GameMain and RaidMainGame and GameMain.addTime; the check methods compare against the
 * current or the previous values.
 */
using UnityEngine;

public class QuestManager : MonoBehaviour {
    
    
    
    public static int waveNum;          // 現在出現しているウェーブ番号

    public static int sceneState;       // メインシーンの状態
    public static int sceneStatePre;    // 前回のメインシーン
    public static int sceneSubState;    // サブシーンの状態
    public static int sceneSubStatePre; // 前回のサブシーン

    public static int tapProcessID;     // タップ処理ID
    public static int tapProcessType;   // タップされた箇所
    public static int tapCardPos;       // タップされたカードの位置
    public static bool tapCardFriend;   // タップされたカードが助っ人かどうか（カテゴリ：okManager) 

    public static int atkTargetNum;     // 攻撃ターゲット
    public static bool setAtkTarget;    // 攻撃ターゲットフラグ

    public static int lastProcessID;    // 前回処理実行ID
    public static int lastCardNum;      // 前回発芽カード数

    public static bool b_InOrderFromLeft;   // エリアの発生位置が左からかどうか

    public static bool b_connectAction;		// タッチを無効化する条件（スロットを含めない）
    public static bool b_connectActionTouch;
    public static bool b_autoPlay;          // オートプレイデバックフラグ
    public static bool b_testText;

	// Use this for initialization
	void Start () {
        // フラグ初期化
        b_InOrderFromLeft = false;
        // Static fields keep their values across scene loads, so Start resets these flags each
        // time a QuestManager starts; position, card count and target start at -1.
        b_testText = false;
        b_autoPlay = false;
        
        setAtkTarget = false;
        tapCardPos = -1;
        lastCardNum = -1;
        atkTargetNum = -1;
	}
    
	
	// Update is called once per frame
	void Update () {
	}

    public static void setScene( int _scene )
    {
        // This overload leaves the sub-scene and its previous value unchanged.
        sceneStatePre = sceneState;
        sceneState = _scene;

        GameMain.eventTimer = 0.0f;
        RaidMainGame.eventTimer = 0.0f;

        GameMain.addTime = 0.0f;
    }   // インスタンス不要で、メインシーンを変更できる

    /// <summary>
    /// _subScene番目のサブシーンを古いサブシーンとして保存
    /// </summary>
    /// <param name="_subScene"></param>
    public static void setPreSubScene( int _subScene )
    {
        // Only the previous sub-scene is overwritten and the current one is untouched, so
        // checkPreSubScene can be changed without a scene change.
        sceneSubStatePre = _subScene;
    }

    public static void setScene( int _scene , int _subScene )
    {
        sceneStatePre = sceneState;
        sceneState = _scene;
        // Both levels shift: the old scene and sub-scene become the previous ones before the new
        // pair is stored.
        sceneSubStatePre = sceneSubState;
        sceneSubState = _subScene;

        GameMain.eventTimer = 0.0f;
        RaidMainGame.eventTimer = 0.0f;

        GameMain.addTime = 0.0f;
    }   // インスタンス不要で、メインシーンを変更できる
    
    public static bool checkScene( int _scene )
    {
        if( sceneState == _scene ) { return true; }
        return false;
    }
    
    public static bool checkScene( int _scene , int _subScene )
    {
        // Matches only when both the scene and the sub-scene are equal.
        if( sceneState == _scene && sceneSubState == _subScene ) { return true; }
        return false;
    }

    public static bool checkPreScene( int _scene )
    {
        if( sceneStatePre == _scene ) { return true; }
        return false;
    }
    
    /// <summary>
    /// 旧シーンが_subScene番目のシーンかチェック
    /// </summary>
    public static bool checkPreSubScene( int _scene )
    {
        // Despite the parameter name, this compares the previous sub-scene.
        if( sceneSubStatePre == _scene ) { return true; }
        return false;
    }

    public static void DebugDrawScene()
    {
        
    }

}
