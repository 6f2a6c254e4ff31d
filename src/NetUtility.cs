/*
 * Parses the game server's replies and holds the networking state the client shares. ConnectStart
 * serializes a JSON body and posts it to domain plus a path, passing the delegate object and the
 * success and failure method names to the shared network component. DataAnalyzer then parses the
 * reply text into the static jsonData, copies status and side data (versions, stamina, maintenance
 * list, notices) into Share, and finally narrows jsonData to the "res" object. The SaveCsv methods
 * read master tables from whatever jsonData holds at that point and write them to encrypted
 * comma-separated files. Callers learn the outcome from the static code and status fields.
 */
using UnityEngine;
using System;

public class NetUtility
{
	// code
    public class Code
    {
        /// <summary>
        /// Result codes grouped by thousands: success values, HTTP failures in the 1000s, request
        /// validation in the 2000s, client-facing update and database errors in the 3000s, user
        /// state in the 5000s, cards in the 6000s, and jewels, battle resources and later features
        /// above that. DataAnalyzer compares the reply status against these values.
        /// </summary>
        public const int UNKNOWN = -1;                      //未知エラー(DB等)
        public const int OK = 0;                            //正常終了
        public const int OK_MASTER = 1002;                  //マスター配信あり
        public const int OK_END = 1003;                     //正常応答在、追加処理安
        //http201以外 
        public const int NG_HTTP403 = 1000;                 //403エラー
        public const int NG_HTTP404 = 1001;                 //404エラー
        public const int NG_HTTP500 = 1002;                 //500エラー
        public const int NG_HTTP503 = 1003;                 //503エラー
        //共通65535まで
        public const int NG_NOT_POST = 2000;                //POST以外のアクセス
        public const int NG_NOT_JSON = 2001;                //json判定エラー
        public const int NG_NUMER_VALIDATION = 2002;        //数値判定エラー
        public const int NG_CHAR_VALIDATION = 2003;         //文字列判定エラー
        public const int NG_USERID_VALIDATION = 2004;       //UserIdエラー
        public const int NG_KEY_VALIDATION = 2005;          //Keyエラー
        public const int NG_PLATFORM_VALIDATION = 2006;     //プラットフォーム判定エラー
        public const int NG_OSVER_VALIDATION = 2007;        //OSバージョン判定エラー
        public const int NG_DEVICENMAE_VALIDATION = 2008;   //デバイス名判定エラー
        public const int NG_NULL_STRING = 2009;             //必須入力項目が空
        public const int NG_PARAM = 2010;                   //PARAMエラー
        public const int NG_NICKNAME_EMPTY = 2011;          //ニックネーム入力がない
        public const int NG_NICKNAME = 2012;                //ニックネーム入力エラー
        // 3000代はクライアントに返すエラー
        public const int NG_MEINTENANSE = 3000;             // メンテ中
        public const int NG_APP_VER = 3001;                 // App更新
        public const int NG_RESOURCE = 3002;                // リソース更新
        /// <summary>
        /// NOT_RESOURCE is not among DataAnalyzer's fatal cases, so a reply with this status still
        /// returns true.
        /// </summary>
        public const int NOT_RESOURCE = 3013;               //リソース未配信
        public const int NG_DB0 = 3003;
        public const int NG_DB1 = 3004;
        public const int NG_DB2 = 3005;
        public const int NG_DB3 = 3006;
        public const int NG_DB4 = 3007;
        /// <summary>
        /// NG_NOT_USER is one of DataAnalyzer's fatal cases: it is stored in code and DataAnalyzer
        /// returns false.
        /// </summary>
        public const int NG_NOT_USER = 3008;               //まだユーザーデータがない
        public const int NG_DB5 = 3009;
        public const int NG_DB6 = 3010;
        //ユーザ情報65535まで
        public const int NG_USER_NONE = 5001;              //ユーザーデータがない
        public const int NG_USER_PENA00 = 5002;            //ペナルティ
        public const int NG_USER_PENA01 = 5003;            //ペナルティ（警告受信中）
        /// <summary>
        /// Unlike 5001 to 5003, NG_USER_FAILD is not in DataAnalyzer's fatal list, so it falls
        /// through to the default case and returns true.
        /// </summary>
        public const int NG_USER_FAILD = 5000;              //ユーザー情報に関するエラーFAILD
        //6000代は戦闘画面以外のカード, junel, item操作に関するエラー
        public const int NG_UNDEFINED000 = 6001;

        public const int NG_DECK_OVERPAP = 6010;
        public const int NG_DECK_NUM = 6011;                //デッキ番号が0-5でない
        public const int NG_CARD_COUNT = 6012;              //デッキのカード枚数が5枚でない

        public const int NG_SALL_CARD = 6020;               //売却対象のカードIDが指定上限を超えてる
        public const int NG_SALL_CARD_DECK = 6021;          //売却不可なカード（デッキ編成に入っているカード）がコールされた
        public const int NG_CARD_FAILD = 6100;              //カードに関わるエラー

        public const int NG_COIN_SHOTAGE = 6200;            //カード関わる条件、カード作成時に小銭不足
        public const int NG_CARD_LEVEL = 6201;              //カードのレベルアップ上限

        public const int NG_JUEL_EMPTY = 7000;              //ジュエル登録がない
        public const int NG_JUEL_ANOMALY = 7001;            //不自然なジュエルが送れてきた
                                                            //戦闘画面8100まで
        public const int NG_PARAMETER = 8001;               //不自然な値が送れてきた

        public const int NG_AP_SHOTAGE = 8002;              //AP不足
        public const int NG_CARD_SHOTAGE = 8003;            //所持カード不足
        public const int NG_JUEL_SHOTAGE = 8004;            //JUEL不足
        public const int NG_BP_SHOTAGE = 8005;              //BP不足   
        public const int NG_TICKET_SHOTAGE = 8006;          //チケット不足

        public const int NG_UNDEFINED001 = 9001;

        public const int NG_UNDEFINED002 = 10001;

        public const int NG_UNDEFINED003 = 11001;

        public const int NG_UNDEFINED004 = 12001;

        public const int NG_UNDEFINED005 = 13001;
        public const int NG_RAID_FINISHD = 13004;            //討伐済み＝敗退
        public const int NG_RAID_FINISHD2 = 13005;           //討滅済み＝敗退

        public const int NG_USSUED = 14001;                 //参照権限なし
        public const int NG_USED = 14051;                   //ユーザー情報書き換え

        public const int NG_COOLDOWNING = 15001;            //クールダウン中で処理不可
        public const int NG_DOOLDOWN_FINISH = 15002;
        public const int NG_FOLLOW_MAX = 15003;             //フォロー登録数がオーバー
        public const int NG_FOLLOW_REGISTERED = 15004;      //既フォロー登録済み
        public const int NG_NOT_FOLLOW = 15005;             //フォローしてない 

        //16000代はアイテム、ショップ回り
        public const int NG_ITEM_OVERLIMIT = 16001;         //アイテム数がMAX以上    
        public const int NG_NONE_ITEM = 16002;              //対象アイテムがユーザー情報に登録なし             

        //17000番台　プレゼントBOX回り
        public const int NG_NONE_PRESENT = 17001;           //プレゼントＩＤが登録なし

        //18000代は回復時間回り
        public const int NG_STAMINA_NOT_RECVER = 18001;     //回復タイミングが来ていない
        public const int NG_SPILIT_NOT_RECVER = 18002;      //回復タイミングが来ていない

        public const int NG_TAKEOVER = 19002;               //引継ぎ登録機能が対応していない,エラーコードはまだ仮
    }

	/// <summary>
	/// Starts at -1 and is overwritten by DataAnalyzer with the final status. A reply that fails to
	/// parse also sets it back to -1.
	/// </summary>
	public static int code = -1;                    // コード
    public static int status;                       // ステータス    
    public static int sessionID;                    // セッション番号
    public static string domain = "https://api.game-server.example/";    // ドメイン
    /// <summary>
    /// Defaults to the SHORT value of 0.3 seconds.
    /// </summary>
    public static float connectingTime = ConnectingTime.SHORT;  // タイムアウト秒

    /// <summary>
    /// Timeout presets in seconds, used as values for connectingTime.
    /// </summary>
    public class ConnectingTime
    {
        public const float SHORT = 0.3f;                    // 秒
        public const float LONG = 12.0f;                    // 秒
    }

	// ユーザー情報  
	public static JSONObject jsonData;

    private static string _jsonCommonStr;


	/// <summary>
    /// 通信開始
    /// </summary>
	public static void ConnectStart(GameObject delegateObj, string methodName, string methodNameNG,string url, JSONObject json, bool flg = true) {
        // The JSON text is converted to bytes and sent with a JSON content-type header set on the
        // shared network component. The full URL is domain followed by url, so url must not repeat
        // the domain.
        byte[] stream = DpUtility.StringToByte(json.ToString());

        Share.get().network.Headers()["Content-Type"] = "application/json;charset=UTF-8";
        Share.get().network.ConnectByte(NetUtility.domain + url, delegateObj, methodName, methodNameNG, stream, 40f);
	}

	/// <remarks>
	/// CSV DL
	/// </remarks>
	private static void MasterDownload(GameObject obj, string method, string methodNG, string path, string fileName) {
        // Hands the download to the shared data table manager along with the callback object and
        // method names.
        Share.get().dataTableManager.FileDownLoad(obj, method, methodNG, path, fileName);
	}
	
	/// <remarks>
	/// CSV バックグラウンド 処理
	/// </remarks>
	public static bool SaveCsv_BG() {
		JSONObject searchJSON;
		string str = string.Empty;
		// Returns false and writes nothing when jsonData has no "MasterBack" field. An empty list
		// still writes an empty file and returns true.
		if( (searchJSON = jsonData.GetField("MasterBack")) != null ) {
			foreach( JSONObject json in searchJSON.list ) {
				// Entries that serialize as the literal text null are skipped, so they produce no
				// line.
				if( json.ToString() == "null" ) continue;

	            str += NetUtility.GetFieldStr(json, "id"); str += ","; 			// バックグラウンドID
	            str += NetUtility.GetFieldStr(json, "name"); str += "\n";		// 名称
			}
			// Each entry becomes one line "id,name", for example {id:3, name:"x"} gives "3,x\n".
			// Readers of MasterBack.bin depend on this column order.
			Utility.SaveStrAes( DpUtility.GetDataSavePath("MasterBack.bin"), str );
			return true;
		}
		return false;
	}
	
	/// <remarks>
	/// CSV イベント 処理
	/// </remarks>
	public static bool SaveCsv_Event() {
		JSONObject searchJSON;
		string str = string.Empty;
		// Works like SaveCsv_BG, but each event becomes one line of 21 fixed columns ending with
		// the background ID. Readers rely on the column positions, so the order of the appends
		// must not change.
		if( (searchJSON = jsonData.GetField("MasterEvent")) != null ) {
			foreach( JSONObject json in searchJSON.list ) {
				if( json.ToString() == "null" ) continue;

	            str += NetUtility.GetFieldStr(json, "id"); str += ","; 			// イベントID
	            str += NetUtility.GetFieldStr(json, "number"); str += ","; 		// 枝番１
	            str += NetUtility.GetFieldStr(json, "name"); str += ","; 		// 名称
	            str += NetUtility.GetFieldStr(json, "cost"); str += ","; 		// 掛け金
	            str += NetUtility.GetFieldStr(json, "coinposition"); str += ","; // コイン位置
	            str += NetUtility.GetFieldStr(json, "coinvalue"); str += ","; 	// コイン枚数
	            str += NetUtility.GetFieldStr(json, "rarets"); str += ","; 		// レアTS
	            str += NetUtility.GetFieldStr(json, "middlets"); str += ","; 	// ミドルTS
	            str += NetUtility.GetFieldStr(json, "normalts"); str += ","; 	// ノーマルTS
	            str += NetUtility.GetFieldStr(json, "outlawid"); str += ","; 	// 乱入先ID
	            str += NetUtility.GetFieldStr(json, "lvl"); str += ","; 		// 族レベル
	            str += NetUtility.GetFieldStr(json, "gamelvl"); str += ","; 	// 懲役レベル
	            str += NetUtility.GetFieldStr(json, "bounty"); str += ","; 	// 賞金

	            str += NetUtility.GetFieldStr(json, "turn"); str += ","; 		// ラウンド数

	            str += NetUtility.GetFieldStr(json, "exp"); str += ","; 		// 経験値
	            str += NetUtility.GetFieldStr(json, "coin"); str += ","; 		// 枚数
	            str += NetUtility.GetFieldStr(json, "gold"); str += ","; 		// 債権

	            str += NetUtility.GetFieldStr(json, "itemid"); str += ","; 	// アイテムID
	            str += NetUtility.GetFieldStr(json, "ivalue"); str += ","; 	// アイテム枚数

	            str += NetUtility.GetFieldStr(json, "firstclear"); str += ","; // FirstClear
	            str += NetUtility.GetFieldStr(json, "back"); str += "\n"; 		// 背景ID
			}
			// Returns false without writing when jsonData has no "MasterEvent" field.
			Utility.SaveStrAes( DpUtility.GetDataSavePath("MasterEvent.bin"), str );
			return true;
		}
		return false;
	}

	/// <remarks>
	/// 改行コーチェック
	/// </remarks>
	private static string NewLineCheck(string str) {
		Debug.Log("AAAAAAAA    "+str);
		string newStr = str;
		int n;
		// 改行
		if( (n = newStr.IndexOfAny(new char[]{'\n'})) != -1 ) {
			Debug.Log("HAHAHAH!!!!!!");
		}
		// double quote
		if ( (n = newStr.IndexOfAny(new char[]{'\"'})) != -1 ) {
			int cnt = 1;
			string ss = string.Empty;
			while( cnt%2 != 0 ) {
				newStr += ("\n" + str);
				ss = newStr.Replace("\"", string.Empty);
				cnt = newStr.Length - ss.Length;
			}
			newStr = ss;
		}

		return str;
	}

	/// <remarks>
	/// JSON解析　トップ画面
	/// </remarks>
	public static bool DataAnalyzer() {
        // The raw reply text is parsed anew on every call, which replaces the previous jsonData.
        jsonData = new JSONObject(Share.get().network.TextUTF8(), -2, false, false); 
        // An unparsable reply returns true with code -1, so callers cannot tell it from a normal
        // result by the return value alone.
        if(jsonData.IsNull) {
            Debug.LogWarning("<color=red>json is null</color>");
            code = -1;
            return true;
        }
        // data解析
        jsonData = jsonData.GetField("data");
        if (Common.CIPHER) {
            jsonData = new JSONObject(_AES.Decrypt(jsonData.ToString()), -2, false, false);
            jsonData.GetField(ref status, "cod", null);//status
        }else{
            jsonData.GetField(ref status, "cod", null);//status
        }

        // This must run after status is read and before the switch. AppJsonCheck can overwrite
        // status with NG_APP_VER, which turns a reply with cod 0 into a fatal result that returns
        // false.
        AppJsonCheck();
        RemainTimeCheck();
        MeintenanceCheck();
		// ログボ 
        jsonData.GetField(ref Share.get().param.getLoginBonus, "lb", null);

        // デバッガー
        jsonData.GetField(ref Share.get().param.debugUser, "d", null);
		
		// 通信時刻
		Share.get().param.recvTime = System.DateTime.Now.ToString ("s");
		
		// リクエストサーバーから渡された時刻
        jsonData.GetField(ref Share.get().param.recvServerTime, "now", null);


		// notice
        int notice = 0;
        // The saved notice value is updated and written to file only when it changes. For example,
        // saved 3 and received 4 stores 4, sets the user's notice flag and saves. The starting 0
        // is what gets compared if the field does not set it.
        jsonData.GetField(ref notice, "info", null);
        if (notice != Share.get().save.homeNotice) {
            Share.get().save.homeNotice = notice;
            Share.get().param.userData.notice = true;
            Share.get().file.Save();
        }

		// res解析 失敗しても渡すもの
        jsonData = jsonData.GetField("res");

        // Fatal codes store status in code and return false. Every other status returns true; a
        // status of -1 is replaced by the "code" field of res, which is also stored in code.
        switch (status) {
			
			// upadte系 & エラー系> 3000 - 3999 DB_ERROR 
            case Code.NG_MEINTENANSE:			// メンテ (3000)
            case Code.NG_APP_VER:				// アプリ    (3001)
            case Code.NG_RESOURCE:				// リソース (3002)
            case Code.NG_USER_NONE:
            case Code.NG_USER_PENA00:
            case Code.NG_USER_PENA01:
            case Code.NG_DB0:
            case Code.NG_DB1:
            case Code.NG_DB2:
            case Code.NG_DB3:
            case Code.NG_DB4:
            case Code.NG_NOT_USER:
            case Code.NG_DB5:
            case Code.NG_DB6:
                code = status;
                return false;
            default:
                if (status == -1) {
                    // A status of -1 means the real result is in res. For example, res
                    // {"code":"6012"} sets both code and status to 6012 and returns true.
                    code = status = GetFieldStr2Int(jsonData, "code");
                    return true;
                } else {
                    code = status;
                    return true;
                }
		}
	}
	
	/// <remarks>
	/// ""付きから""を省いて正統なjsonに
	/// </remarks>
	private static string ToJsonFormat(string str) {
		// Strips the quotes wrapped around embedded objects: "{ becomes { and }" becomes }, so
		// {"a":"{...}"} turns into {"a":{...}}.
		string str1 = str.Replace("\"{", "{");
		string str2 = str1.Replace("}\"", "}");
		return str2;
	}

	/// <remarks>
	/// App更新チェック
	/// </remarks>
	private static void AppJsonCheck() {
		JSONObject json;
        // Nothing happens when the reply has no "ver" object.
        if ((json = jsonData.GetField("ver")) != null) {
		    string appVer = string.Empty;

            // リソースバージョン
			int srcVer = 0;
            json.GetField(ref srcVer, "src", null); 
			// The resource version number is compared as text with the saved file version. Only a
			// difference stores it, for example src 12 against saved "11" sets recvResourceVer to
			// "12".
			if( string.Compare(srcVer.ToString(), Share.get().save.GetFileVersion(), true) != 0 ) { 
				Share.get().param.recvResourceVer = srcVer.ToString();            
			}
			
			// App バージョン
            json.GetField(ref appVer, "app", null);
			string clientAppVer = AppVersion.GetAppVersionName(); // App上に設定したApp ver
            // Any textual difference counts, including a server version older than the client's.
            // The server version is saved to file and status becomes NG_APP_VER.
            if (string.Compare(appVer, clientAppVer, true) != 0) {
                status = Code.NG_APP_VER;
                Share.get().save.SetAppVersion(appVer.ToString());
                Share.get().file.Save();
            }
		}
	}
	
	/// <remarks>
	/// 体力と空き時間のチェック
	/// </remarks>
	private static void RemainTimeCheck() {
        JSONObject json;
        if ((json = jsonData.GetField("stat")) != null) {
            // Stamina and energy may arrive either as strings or as numbers. Strings are parsed
            // with int.Parse, which throws on text that is not numeric.
            if (json.GetField("st").IsString) {
                string st = string.Empty;
                json.GetField(ref st, "st", null);
                Share.get().param.userData.stamina = int.Parse(st);
            } else {
                json.GetField(ref Share.get().param.userData.stamina, "st", null);
            }
            json.GetField(ref Share.get().param.userData.remainStaminaTime, "st_time", null);
            // Flags that a fresh stamina remaining time has arrived, for code that consumes the
            // new value.
            Share.get().param.userData.remainStaminaTimeUpdate = true;

            if (json.GetField("en").IsString) {
                string en = string.Empty;
                json.GetField(ref en, "en", null);
                Share.get().param.userData.energy = int.Parse(en);
            } else {
                json.GetField(ref Share.get().param.userData.energy, "en", null);
            }
            json.GetField(ref Share.get().param.userData.remainEnagyTime, "en_time", null);
		}
	}

	/// <remarks>
	/// メンテナンスリスト
	/// </remarks>
	private static void MeintenanceCheck() {
        // The list is cleared first, so a reply without "maint" leaves it empty rather than stale.
        Share.get().param.maintList.Clear();
        JSONObject json;
        if ((json = jsonData.GetField("maint")) != null) {
            for (int i=0; i < json.list.Count; i++) {
                // Each key is parsed as an int and mapped to the value's ToString() text, for
                // example key "3" becomes entry 3.
                Share.get().param.maintList.Add(int.Parse(json.keys[i]), json.list[i].ToString());
            }
        }
	}
	
	/// <remarks>
	/// str->int
	/// </remarks>
    public static int GetFieldStr2Int(JSONObject json, string key) {
        // Reads the field as a string through DpNetUtility and converts it with
        // DpUtility.StringToInt, so numeric and string fields are both accepted.
        return DpUtility.StringToInt(DpNetUtility.GetFieldStr(json, key));
    }
	
	/// <remarks>
	/// int->str
	/// </remarks>
    public static string GetFieldStr(JSONObject json, string key) {
        // Delegates directly to DpNetUtility.GetFieldStr.
        return DpNetUtility.GetFieldStr(json, key);
    }
	
	/// <remarks>
	/// int->str
	/// </remarks>
    public static string GetFieldStrDec(JSONObject json, string key) {
        // Delegates directly to DpNetUtility.GetFieldStrDec.
        return DpNetUtility.GetFieldStrDec(json, key);
	}
}
