/*
 * Builds a list of asset bundle URLs from an encrypted resource list file and checks each one
 * against Unity's version cache. Missing bundles are downloaded one at a time through coroutines,
 * and each result is recorded in the shared Share.get().asset array, whose slot index matches the
 * entry's index in splitStr. Init must run first because it fills splitStr and _pashList and sizes
 * the shared array. After that, InitLoad or StartAssetBundleDownloadAll walks the whole list,
 * while DivideDownload walks only the indices gathered by the SetDivideList methods. The later
 * methods find a bundle's slot by name, load it on demand, take textures or prefabs from it and
 * unload it again, using AssetBundleData.loadCount as a shared count of current users.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Net;
using System;
using System.Linq;
using System.Collections.Generic;
/// <summary>
/// AssetBundleを管理する為コントロールクラスです
/// </summary>
[System.Serializable]
public class ResourceController : MonoBehaviour
{
	/// <summary>
	/// リソースタイムアウト
	/// </summary>
	private const float RESOUCE_TIME_OUT = 30f;

    /// <summary>
    /// ダウンロードリストデータ構造体
    /// </summary>
    private struct DownloadData
    {
        /// <summary>
        /// The full download URL, which is also the key used for the cache check.
        /// </summary>
        public string path;
        /// <summary>
        /// The version number from the resource list; a bundle counts as cached only when this
        /// exact version is stored for the URL.
        /// </summary>
        public int version;
    }

    /// <summary>
    /// ダウンロードリスト
    /// </summary>
    private List<DownloadData> _pashList = new List<DownloadData>();
	/// <summary>
	/// 配列事のロード数チェック
	/// </summary>
	private int loadListAssetsCount = 0;
	/// <summary>
	/// 全てのダウンロードが完了しているかチェック
	/// </summary>
	private bool isAllDownload = false;
	/// <summary>
	/// AssetBundleの格納先
	/// </summary>
    private AssetBundle asset;
    /// <summary>
    /// ダウンロードの経過率をキープする変数
    /// </summary>
	private float dataProgress = 0f;
    /// <summary>
    /// ダウンロードリストのパスを配列で持つ
    /// </summary>
    public string [] splitStr;

	/// <summary>
	/// リトライフラグ
	/// </summary>
	public bool isRetry = false;

#region キャッシュ画面用変数群

	/// <summary>
	/// キャッシュで持つ要素が存在するか
	/// </summary>
	public bool isCash = true;
	/// <summary>
	/// 格納してる数
	/// </summary>
	public int notCashCountMax = 0;
	/// <summary>
	/// リトライ時の数
	/// </summary>
    public int notCashCount = 0;
    /// <summary>
    /// ダウンロード容量（キロバイト）
    /// </summary>
    public float downloadBype = 0f;

#endregion

    /// <summary>
    /// CSVダウンロードでエラーが発生したか
    /// </summary>
    public bool dataDownLoadCsvError;

    void Start()
    {
		
    }

    void Update()
    {

    }

    /// <summary>
    /// 各の変数の初期化と、ダウンロードパシの追加
    /// </summary>
    public void Init()
	{
		// jar and ex become the prefix and suffix wrapped around every entry name to build its
		// URL.
		String jar = string.Empty;
		String ex = string.Empty;
		
		// The retry state and counters are reset so that a repeated Init starts a fresh pass.
		notCashCount = 0;
		isRetry = false;
		notCashCountMax = 0;
        divideLoadCount = 0;

		
		jar = "jar:file://" + Application.dataPath + "!/assets/";
		// For example, the entry "other/Map" becomes Common.RESOURCE_URL +
		// "other/Map.Android.unity3d" once jar is set below.
		ex = ".Android.unity3d";

		//キャッシュ管理フラグ
		isCash = true;

        
		jar = Common.RESOURCE_URL;

        //リソースリストファイル読み込み
        string json = Utility.LoadStrAes(DpUtility.GetDataSavePath(Common.RESOURCE_JSON_FILE));
        // The decrypted file is parsed as one JSON object whose keys are bundle names and whose
        // values are their versions.
        JSONObject jsonObj = new JSONObject(json);
        List<string> tmpStr = new List<string>();
        for (int i = 0; i < jsonObj.list.Count; i++)
        {
            // Keys containing "master/" are dropped, so they get neither a splitStr entry nor a
            // shared slot.
            if (jsonObj.keys[i].IndexOf("master/") != -1) continue;
            // Each entry is packed as "name,version" and split apart again in the loop below.
            tmpStr.Add(jsonObj.keys[i] + "," + jsonObj.list[i]);
        }        
        splitStr = tmpStr.ToArray();
        
        //共通データの格納先作成前
        if (Share.get().asset == null)
        {
            // The shared array is sized only when it does not exist yet, so later Init calls keep
            // the slots and any bundles already loaded in them.
            Share.get().asset = new AssetBundleData [splitStr.Length];
        }

        //パスのクリーンアップ
        _pashList.Clear();
        // Both lists are cleared so that a repeated Init does not add duplicate paths or stale
        // indices.
        _divideList.Clear();

        //パシの追加
        for (int i = 0; i < splitStr.Length; i++)
        {
            if (splitStr[i] != string.Empty) 
            {
                string[] name = splitStr[i].Split(',');
                // int.Parse throws on a non-numeric version, which aborts Init. For example,
                // "other/Map,3" gives name "other/Map" and ver 3.
                int ver = int.Parse(name [1].ToString());       //バージョン情報
                // The entry is cut back to the bare name, because every name lookup below compares
                // against these values.
                splitStr [i] = name [0].ToString();
				
				//リソースURL+pash+拡張子でDLリストパシ作成
                string divide = jar + name [0] + ex;

                //パシ追加（現在は全部固定で入れてる
                AddDownloadPash(divide, ver);

                //キャッシュするべき容量が未だあるかチェック
                if (!IsVersionCheck(divide, ver))
                {
                    // A single uncached entry is enough to send InitLoad down the download path;
                    // notCashCountMax counts how many entries need downloading.
                    isCash = false;
                    notCashCountMax++;
                }
            }
        }

        loadListAssetsCount = 0;
        isAllDownload = false;
    }

    /// <summary>
    /// ローディングバーの更新を別のコンポーネントに書くための関数群
    /// </summary>
    public void InitLoad()
    {
        // Init runs again here, so the cache state is freshly checked on every call.
        Init();
        if (!isCash)
        {
            // DownLoadList downloads each missing bundle and counts each cached one toward
            // isAllDownload.
            StartCoroutine(DownLoadList());
        }
        else
        {
            //キャッシュで持ってる場合
            isAllDownload = true;
            // When everything is cached, nothing is downloaded; empty slots only get a record
            // holding their path, and loadListAssetsCount counts just those new records.
            for (int i = 0; i < _pashList.Count; i++)
            {
                //ロードの制御
                DownloadData target = _pashList[i];
                if (Share.get().asset[i] == null)
                {
                    Share.get().asset[i] = new AssetBundleData();
                    Share.get().asset[i].name = target.path;
                    loadListAssetsCount++;
                }
            }
        }
    }

    /// <summary>
    /// 現在はいらないが格好悪いので作る
    /// </summary>
    public void StartAssetBundleDownloadAll()
    {
        StartCoroutine(DownLoadList());
    }

    /// <summary>
    /// 全てのダウンロードを確認する為のフラグ
    /// </summary>
    /// <returns>The all download.</returns>
    public bool IsAllDownload()
    {
        return isAllDownload;
    }

    /// <summary>
    /// パスをリストに追加
    /// </summary>
    /// <param name="path">Path.</param>
    /// <param name="version">Version.</param>
    public void AddDownloadPash(string path, int version)
    {
		DownloadData tmpData = new DownloadData();
        tmpData.path = path;
        tmpData.version = version;
        _pashList.Add(tmpData);
    }

    /// <summary>
    /// キャッシュチェック付きのダウンロードリスト
    /// </summary>
    /// <returns>The down load list.</returns>
    IEnumerator DownLoadList() {
        // Downloads run one after another because each one is awaited with yield return
        // StartCoroutine. The slot written is loadListAssetsCount, which advances once per entry,
        // either here or inside DataDownLoadAssetBundle.
        for (int i = 0; i < _pashList.Count; i++)
        {
            //ロードの制御
            DownloadData target = _pashList[i];
            // The cache is checked again because its state can change after Init.
            if (!IsVersionCheck(target.path, target.version))
            {
                
				//ここで非同期ダウンロード処理
                yield return StartCoroutine(DataDownLoadAssetBundle(target.path, target.version));
            }
            else
            {
                //キャッシュで持ってる場合
                if (Share.get().asset[loadListAssetsCount] == null)
                {
                    Share.get().asset[loadListAssetsCount] = new AssetBundleData();
                    Share.get().asset[loadListAssetsCount].name = target.path;
                }
            
                //計測様の保存先
            	loadListAssetsCount++;
                // Becomes true only when no failure has set isRetry and the counter has reached
                // the array length. For example, with 10 slots it becomes true after the 10th
                // cached entry.
                isAllDownload = !isRetry && loadListAssetsCount == Share.get().asset.Length;
            }

            
        }
    }

	/// <summary>
	/// このクラスで管理している非同期のアセットバンドルをそのまま使うように訂正しているが、
	/// 環境によっては、アセットバンドルに対応してないのでキャッシュだけしておく形にした
	/// </summary>
	/// <returns>The down load list.</returns>
	/// <param name="iCount">I count.</param>
	public IEnumerator DownLoadList(int iCount)
	{
		for (int i = 0; i < _pashList.Count; ++i) {
			// Only the entry whose index equals iCount is processed, so this downloads a single
			// bundle; an index outside the list does nothing.
			if(iCount != i)continue;
			//ロードの制御
			DownloadData target = _pashList[i];
			//ここで非同期ダウンロード処理
			yield return StartCoroutine(DataDownLoadAssetBundleNoRelase(target.path, target.version, iCount));
		}

	}

    /// <summary>
    /// リスト分けしてるときのダウンロードリスト
    /// </summary>
    /// <returns>The down load list.</returns>
    public IEnumerator DownLoadDivideList()
    {
        // Each index in _divideList is looked up in _pashList and is either downloaded into that
        // same slot or given an empty record if it is already cached.
        for (int i = 0; i < _divideList.Count; i++)
        {
            int count = _divideList[i];
            for (int j = 0; j < _pashList.Count; j++)
            {
                if (count != j) continue;

                //ロードの制御
                DownloadData target = _pashList[j];

                if (!IsVersionCheck(target.path, target.version))
                {

                    //ここで非同期ダウンロード処理
                    yield return StartCoroutine(DataDownLoadAssetBundle(target.path, target.version, count));
                }
                else
                {
                    //キャッシュで持ってる場合
                    if (Share.get().asset[count] == null)
                    {
                        Share.get().asset[count] = new AssetBundleData();
                        Share.get().asset[count].name = target.path;
                    }

                }
                // The count advances even when a download failed or was skipped after isRetry, so
                // IsEndDivideDownload still becomes true after every listed index has been
                // visited.
                divideLoadCount++;
            }


        }
    }
    /// <summary>
    /// キャッシュで管理しているか
    /// </summary>
    /// <returns><c>true</c>, if version check was ised, <c>false</c> otherwise.</returns>
    /// <param name="path">Path.</param>
    /// <param name="version">Version.</param>
    public bool IsVersionCheck(string path, int version)
    {
        // Caching.IsVersionCached is true when Unity's cache holds the bundle for this URL at this
        // version.
        return Caching.IsVersionCached(path, version);
    }

    public void DownLoad(string pash,int version)
    {
        // The download is started without waiting, and its result goes into the slot at the
        // current loadListAssetsCount.
        StartCoroutine(DataDownLoadAssetBundle(pash, version));
    }


	/// <summary>
	/// ゲームスタート時に保存しているアセットバンドルをキャッシュから削除する
	/// ※開発してる間だけ
	/// </summary>
	public void CleanCash()
	{
        for (int i = 0; i < Share.get().asset.Length; i++) {
            // Each loaded bundle is unloaded before the cache is wiped. Empty slots are skipped.
            if (Share.get().asset [i] == null || Share.get().asset [i].bundle == null) continue;
            // Unload(true) also destroys every object that was loaded from the bundle, so anything
            // still using them loses them.
            Share.get().asset [i].bundle.Unload(true);
            Share.get().asset [i].bundle = null;
        }
		// Caching.CleanCache returns false when the cache is in use; that result is not checked
		// here.
		Caching.CleanCache();
	}

	/// <summary>
	/// アセトのダウンロード処理
	/// </summary>
	/// <returns>The down load asset bundle.</returns>
	/// <param name="pash">Pash.</param>
	/// <param name="version">Version.</param>
	IEnumerator DataDownLoadAssetBundle(string pash, int version)
	{
        //リトライが必要だったらループ処理に行かない
		if (isRetry) 
		{ 
			// After any failure, later calls return at once without advancing loadListAssetsCount,
			// so isAllDownload stays false.
			yield break;
		}
		if (!IsVersionCheck(pash, version)) {

            // LoadFromCacheOrDownload fetches the bundle and stores it in Unity's cache under the
            // version; the using block disposes the WWW at the end.
            using (WWW www = WWW.LoadFromCacheOrDownload(pash, version)) {

                float ContentLength = 0f;
                try
                {
                    // A separate HEAD request reads only the Content-Length header to get the
                    // size. GetResponse is synchronous, and any failure leaves the size at 0.
                    WebRequest req = WebRequest.Create(pash);
                    req.Method = "HEAD";
                    using (WebResponse resp = req.GetResponse())
                    {
                        float.TryParse(resp.ContentLength.ToString(), out ContentLength);
                    }
                }
                catch
                {
                    ContentLength = 0f;
                }
				float _timeOut = 0f;
				bool _timeOutFlg = false;
                // Polls once per frame until the download finishes, reports an error or times out.
                while (!www.isDone && www.error == null && !_timeOutFlg)
                {
					// Time adds up only while DpNetUtility.IsNetwork() reports no network and
					// resets as soon as it returns. A timeout therefore means more than 30 seconds
					// in a row without a network, and a slow but connected download never times
					// out.
					if(!DpNetUtility.IsNetwork())
					{
						_timeOut += Time.deltaTime;
						if(_timeOut > RESOUCE_TIME_OUT )
						{
							_timeOutFlg = true;
						}
					}
					else
					{
						_timeOut = 0f;
					}
                    dataProgress = www.progress;
                    // For example, a Content-Length of 250000 gives a downloadBype of 2500.
                    downloadBype = ContentLength / 100f;
					yield return null;
				}

				if (www.error != null || _timeOutFlg) {
					Debug.LogWarning (www.error + " .. Error:" + pash + "," + version + " timeout=" + _timeOutFlg);
					// Setting isRetry makes every later call return early. The counter still
					// advances here, but notCashCount does not.
					isRetry = true;
                    //リトライ毎にこのカウンタを進める設定にしろと言われたので以下のように設定
                    loadListAssetsCount++;
                    yield break;
				} else {
					if (Share.get().asset [loadListAssetsCount] == null) 
					{
						Share.get().asset [loadListAssetsCount] = new AssetBundleData();
						Share.get().asset [loadListAssetsCount].name = pash;
		            }
					// The bundle is read from the WWW and unloaded straight away, so the only
					// effect is a filled cache. The slot keeps its name with a null bundle, and
					// GetAssetBundle(int) reloads it when needed.
					Share.get().asset[loadListAssetsCount].bundle = www.assetBundle;
					Share.get().asset[loadListAssetsCount].bundle.Unload(false);
					Share.get().asset[loadListAssetsCount].bundle =  null;
					
				}
                // Counts successful downloads, which can be compared with notCashCountMax.
                notCashCount++;

                loadListAssetsCount += 1;
			}
		} else {
        
			// For a cached bundle, only the slot record is created and nothing is loaded.
			if (Share.get().asset [loadListAssetsCount] == null) 
			{
				Share.get().asset [loadListAssetsCount] = new AssetBundleData();
				Share.get().asset [loadListAssetsCount].name = pash;
		    }
            loadListAssetsCount += 1;
        }
		// This is reached only on success or a cache hit, because a failure leaves the method
		// earlier.
		isAllDownload = loadListAssetsCount == Share.get().asset.Length ? true : false;
		yield return true;
	}

	/// <summary>
	/// このクラスで管理している非同期のアセットバンドルをそのまま使うように訂正しているが、
	/// 環境によっては、アセットバンドルに対応してないのでキャッシュだけしておく形にした
	/// </summary>
	/// <returns>The down load asset bundle.</returns>
	/// <param name="pash">Pash.</param>
	/// <param name="version">Version.</param>
	/// <param name="count">Count.</param>
	IEnumerator DataDownLoadAssetBundleNoRelase(string pash, int version, int count)
	{
		// Unlike DataDownLoadAssetBundle, this path has no isRetry check and no timeout, and the
		// bundle stays loaded in slot count for callers to use.
		WWW www = WWW.LoadFromCacheOrDownload(pash, version);
		while (!www.isDone && www.error == null) {
			dataProgress = www.progress;
			// Unity treats a yielded false like null, so this waits one frame.
			yield return false;
		}

		if (www.error != null) {
			// On an error the slot is left as it was, so GetAssetBundle(int) keeps waiting while
			// that slot is still null.
			Debug.LogError (www.error + ":" + pash + " ver:" + version);
		} else {
			if (Share.get().asset [count] == null) 
			{
				Share.get().asset [count] = new AssetBundleData();
				Share.get().asset [count].name = pash;
            }
			
			Share.get().asset[count].bundle = www.assetBundle;
		}
		yield return true;
	}

    /// <summary>
    /// アセトのダウンロード処理
    /// </summary>
    /// <returns>The down load asset bundle.</returns>
    /// <param name="pash">Pash.</param>
    /// <param name="version">Version.</param>
    IEnumerator DataDownLoadAssetBundle(string pash, int version,int cnt)
    {
        //リトライが必要だったらループ処理に行かない
        if (isRetry)
        {
            // This overload writes only to slot cnt and never touches loadListAssetsCount,
            // notCashCount or isAllDownload; the caller's divideLoadCount tracks progress instead.
            yield break;
        }
        if (!IsVersionCheck(pash, version))
        {

            using (WWW www = WWW.LoadFromCacheOrDownload(pash, version))
            {

                float ContentLength = 0f;
                try
                {
                    WebRequest req = WebRequest.Create(pash);
                    req.Method = "HEAD";
                    using (WebResponse resp = req.GetResponse())
                    {
                        float.TryParse(resp.ContentLength.ToString(), out ContentLength);
                    }
                }
                catch
                {
                    ContentLength = 0f;
                }
                float _timeOut = 0f;
                bool _timeOutFlg = false;
                while (!www.isDone && www.error == null && !_timeOutFlg)
                {
                    if (!DpNetUtility.IsNetwork())
                    {
                        _timeOut += Time.deltaTime;
                        if (_timeOut > RESOUCE_TIME_OUT)
                        {
                            _timeOutFlg = true;
                        }
                    }
                    else
                    {
                        _timeOut = 0f;
                    }
                    dataProgress = www.progress;
                    downloadBype = ContentLength / 100f;
                    yield return null;
                }

                if (www.error != null || _timeOutFlg)
                {
                    Debug.LogWarning(www.error + " .. Error:" + pash + "," + version + " timeout=" + _timeOutFlg);
                    // The failure stops the remaining divided downloads, because they return at
                    // the isRetry check.
                    isRetry = true;
                    yield break;
                }
                else
                {
                    if (Share.get().asset[cnt] == null)
                    {
                        Share.get().asset[cnt] = new AssetBundleData();
                        Share.get().asset[cnt].name = pash;
                    }
                    Share.get().asset[cnt].bundle = www.assetBundle;

                    // As in the other overload, the bundle is only cached and then unloaded,
                    // leaving the slot with a null bundle.
                    Share.get().asset[cnt].bundle.Unload(false);
                    Share.get().asset[cnt].bundle = null;
                }
            }
        }
        else
        {

            if (Share.get().asset[cnt] == null)
            {
                Share.get().asset[cnt] = new AssetBundleData();
                Share.get().asset[cnt].name = pash;
            }
        }
        yield return true;
    }

    //アセットバンドルに注入した時に自動にキャッシュを掃除できないので、使用終わり掃除するように

	/// <summary>
	/// テクスチャのロードを実装する場合
    /// ここに書く
	/// </summary>
	/// <returns>The down load texture.</returns>
	/// <param name="str">String.</param>
	public Texture DownLoadTexture(string str)
	{
		// The URL is Common.RESOURCE_URL plus str. DataDownLoadTexture ignores the version
		// argument, and the coroutine is stepped directly inside this call, not through Unity.
		IEnumerator ie = DataDownLoadTexture (Common.RESOURCE_URL + str, 0);
		// The download is run to its end here, so the texture is returned and not a waiting step's null.
		while (ie.MoveNext () && ie.Current == null) {
		}
		return ie != null ? (Texture)ie.Current : null;
	}

	/// <summary>
	/// Datas the down load texture.
	/// </summary>
	/// <returns>The down load texture.</returns>
	/// <param name="pash">Pash.</param>
	/// <param name="version">Version.</param>
	IEnumerator DataDownLoadTexture(string pash, int version)
	{
		// A plain WWW request does not use Unity's bundle cache.
		WWW www = new WWW(pash);

		
		while (!www.isDone && www.error == null) {
            yield return null;
		}

		if (www.error != null) {
			Debug.LogError (www.error);
		}

        // The texture is yielded even after an error. This last yielded value is what
        // DownLoadTexture returns.
        yield return www.texture;
	}

	/// <summary>
	/// ロード名からアセトインデックスを探してそこで保存しているアセットのBundleを返す
	/// </summary>
	/// <returns>The asset bundle.</returns>
	/// <param name="name">Name.</param>
	public AssetBundle GetAssetBundle(string name)
	{
		// A linear search on the exact name. The matching slot must already hold a record, and the
		// bundle it returns is null unless it is currently loaded.
		for (int i = 0; i < splitStr.Length; i++) {
			if (splitStr [i] == name) {
				return Share.get().asset[i].bundle;
			}
		}
		Debug.LogWarning ("<color=red>GetAssetBundle is null!! name=" + name + "</color>");
		return null;
	}
	/// <summary>
	/// ロード名からAssetBundleDataを返却する
	/// </summary>
	/// <param name="name"></param>
	/// <returns></returns>
	public AssetBundleData GetAssetBundleData(string name)
	{
		for (int i = 0; i < splitStr.Length; i++)
		{
			if (splitStr[i] == name)
			{
				// Returns the whole record, so callers can also read its loadCount and obj list.
				return Share.get().asset[i];
			}
		}
		Debug.LogWarning("<color=red>GetAssetBundle is null!! name=" + name + "</color>");
		return null;
	}

	/// <summary>
	/// ロード名からアセトインデックスを返す
	/// </summary>
	/// <returns>The asset bundle number.</returns>
	/// <param name="name">Name.</param>
	public int GetAssetBundleNum(string name)
	{
		for (int i = 0; i < splitStr.Length; i++) {
			if (splitStr [i] == name) {
				return i;
			}
		}
		Debug.LogWarning ("<color=red>GetAssetBundle is null!! name=" + name + "</color>");
		// An unknown name maps to slot 0, so callers then work on the first entry's slot.
		return 0;
	}

	/// <summary>
	/// ブラウザ上に
	/// テクスチャやトランスフォームで放り込む場合は
	/// 上記のようにコルーチン側にアセットを渡して生成すること
	/// </summary>
	/// <returns>The asset bundle.</returns>
	/// <param name="num">Number.</param>
	public IEnumerator GetAssetBundle(int num)
	{
		// Loads entry num with DataDownLoadAssetBundleNoRelase and then waits one frame at a time
		// while the slot is still null.
		yield return StartCoroutine (DownLoadList(num));
		while (Share.get ().asset [num] == null) {
			yield return null;
		}
		yield return null;
	}

	//途中でキャッシュにファイル数が達したかチェック
	/// <summary>
	/// 読み込み数処理中
	/// </summary>
	/// <returns>The load count.</returns>
	public int GetLoadCount()
	{
		return loadListAssetsCount;
    }
    /// <summary>
    /// Datas the down load csv.
    /// </summary>
    /// <returns>The down load csv.</returns>
    /// <param name="pash">Pash.</param>
    /// <param name="name">Name.</param>
    public IEnumerator DataDownLoadCsv(string pash, string name)
    {
        // Uses the same timeout that counts only network loss. The text is saved encrypted under a
        // name turned by Utility.EncryptStrToIntAes, and only on success.
        WWW www = new WWW(pash);
        
		float _timeOut = 0f;
		bool _timeOutFlg = false;
        while (!www.isDone && www.error == null && !_timeOutFlg)
		{
			if(!DpNetUtility.IsNetwork())
			{
				_timeOut += Time.deltaTime;
				if(_timeOut > RESOUCE_TIME_OUT )
				{
					_timeOutFlg = true;
				}
			}
			else
			{
				_timeOut = 0f;
			}            
			// Unity treats a yielded true like null, so this waits one frame.
			yield return true;
        }

        if (!string.IsNullOrEmpty(www.error) || _timeOutFlg) {
            Debug.LogError(www.error + " .. Error:" + pash);
            // The flag is set here but never cleared in this class, so it stays set after any
            // failure.
            dataDownLoadCsvError = true;
			yield break;
        }
		name = Utility.EncryptStrToIntAes (name);
		String savePath = DpUtility.GetDataSavePath (name);
		Utility.SaveStrAes (savePath, www.text);
        yield return true;
    }



    //↓リストの分割処理に使うもの

    private List<int> _divideList = new List<int>();

    /// <summary>
    /// リストの分割処理でダウンロードさせるものを先につっこむ
    /// </summary>
    /// <param name="name"></param>
    public void SetDivideListName(string name, string directoryName)
    {
        for (int i = 0; i < splitStr.Length; i++)
        {
            string[] str = splitStr[i].Split('/');
            // For example, with directoryName "other" and name "Item", the entry "other/Item"
            // matches because its second part contains "Item".
            if (str[0] == directoryName)
            {
                if (str[1].IndexOf(name) >= 0)
                {
                    // The same index can be added more than once; DivideDownload removes the
                    // duplicates.
                    _divideList.Add(i);
                }
            }
        }
    }

    /// <summary>
    /// ディレクトリ名でキャッシュ分割してます
    /// </summary>
    /// <param name="directoryName"></param>
    public void SetDivideListDirectoryName(string directoryName)
    {
        for (int i = 0; i < splitStr.Length; i++)
        {
            string[] str = splitStr[i].Split('/');
            if (str[0] == directoryName)
            {
                // Adds every entry whose first path part is exactly directoryName.
                _divideList.Add(i);
            }
        }
    }

    /// <summary>
    /// これを使って分割処理
    /// </summary>
    public void DivideDownload()
    {
        _divideList.Sort();
        _divideList.Reverse();
        // Sorting, reversing and then Distinct leaves the unique indices in descending order. For
        // example, [3,1,3] becomes [3,3,1] and then [3,1], so downloads go from the highest index
        // down.
        _divideList = _divideList.Distinct().ToList();
        // The counter is reset before the coroutine starts, so IsEndDivideDownload cannot report a
        // finish left over from an earlier run.
        divideLoadCount = 0;
        StartCoroutine(DownLoadDivideList());
    }

    /// <summary>
    /// カウント数が分割リストの数と一致して終了
    /// </summary>
    /// <returns></returns>
    public bool IsEndDivideDownload()
    {
        // With an empty list this is already true, because 0 equals 0.
        return (divideLoadCount == _divideList.Count);
    }

    /// <summary>
    /// 現在何個目か取る
    /// </summary>
    /// <returns></returns>
    public int DivideNowCount()
    {
        return divideLoadCount;
    }
    /// <summary>
    /// 最大でいくつの数がたまるのか取る
    /// </summary>
    /// <returns></returns>
    public int DivideMaxCount()
    {
        return _divideList.Count;
    }
    /// <summary>
    /// Advanced by DownLoadDivideList and reset by Init and DivideDownload.
    /// </summary>
    private int divideLoadCount = 0;

    //ここから下はリソース制作用

    /// <summary>
    /// ダンジョンアイコンをセット
    /// </summary>
    /// <param name="name"></param>
    /// <param name="tex"></param>
    public void SetDungeoniconTexture(string name, UITexture tex)
    {
        // Each setter names the bundle to use, and SetAssetTexture loads the texture called name
        // from it into tex.
        StartCoroutine(SetAssetTexture(name, tex, "other/dungeonicon"));
    }
    /// <summary>
    /// マップ画像セット
    /// </summary>
    /// <param name="name"></param>
    /// <param name="tex"></param>
    public void SetMapTexture(string name, UITexture tex)
    {
        StartCoroutine(SetAssetTexture(name, tex, "other/Map"));
    }
    /// <summary>
    /// マイキャラ画像セット
    /// </summary>
    public void SetMycharaTexture(string name,UITexture tex)
    {
        StartCoroutine(SetAssetTexture(name, tex, "other/Mychara"));
    }

    public void SetMycharaIconTexture(string name, UITexture tex)
    {
        StartCoroutine(SetAssetTexture(name, tex, "other/MycharaIcon"));
    }

    public void SetCMTexture(string name, UITexture tex)
    {
        StartCoroutine(SetAssetTexture(name, tex, "other/CM"));
    }

    public void SetRaidIcon(string name, UITexture tex)
    {
        StartCoroutine(SetAssetTexture(name, tex, "other/RaidIcon"));
    }
    public void SetOugiTexture(string name, UITexture tex)
    {
        StartCoroutine(SetAssetTexture(name, tex, "other/MycharaSkill"));
    }
    IEnumerator SetAssetTexture(string name, UITexture tex,string assetBundleName)
    {
        // isOpen records that this coroutine is the one that started the bundle load.
        bool isOpen = false;
        int num = GetAssetBundleNum(assetBundleName);
        // An empty record is created so that loadCount can be read and changed before any
        // download.
        if (Share.get().asset[num] == null)
        {
            Share.get().asset[num] = new AssetBundleData();
        }

        // The first caller to find no bundle and a count of 0 sets the count to 1 and loads the
        // bundle; the raised count makes the loop run only once.
        while (Share.get().asset[num].bundle == null 
            && Share.get().asset[num].loadCount == 0)
        {
            Share.get().asset[num].loadCount++;
            isOpen = true;
            yield return StartCoroutine(GetAssetBundle(num));
        }
        if(isOpen== false)
        {
            // Callers that did not start the load just register as one more user.
            Share.get().asset[num].loadCount++;
        }
        while (Share.get().asset[num].bundle == null)
        {
            if (isOpen)
            {
                // If the loader finishes with no bundle, it resets the count to 0 and leaves on
                // the next check, and any waiters leave once they see the 0.
                Share.get().asset[num].loadCount = 0;
            }
            if (Share.get().asset[num].loadCount == 0)
            {
                yield break;
            }
            yield return null;
        }

        // The bundle is fetched again by name through the shared ResourceController held in
        // Share.get().resource.
        AssetBundle asset = Share.get().resource.GetAssetBundle(assetBundleName);

        // The texture is null when the bundle has nothing with that name or the object is not a
        // Texture.
        tex.mainTexture = asset.Load(name) as Texture;
        yield return new WaitForSeconds(0.5f);
        
        // Only the last remaining user unloads the bundle, and Unload(false) keeps the texture
        // already assigned. For example, if A loads (count 1) and B joins (count 2), A skips the
        // unload and leaves 1, then B unloads and leaves 0.
        if (Share.get().asset[num].bundle != null
            && Share.get().asset[num].loadCount == 1)
        {
            Share.get().asset[num].bundle.Unload(false);
            Share.get().asset[num].bundle = null;
        }
        Share.get().asset[num].loadCount--;
        
    }
    /// <summary>
    /// アイテムアイコンを取るのに使う
    /// </summary>
    /// <param name="name"></param>
    /// <param name="tex"></param>
    public void SetItemIcon(string name, UITexture tex)
    {        
        // Loads from the "other/Item" bundle in the same way as the other texture setters.
        StartCoroutine(SetAssetTexture(name, tex, "other/Item"));
    }

    /// <summary>
    /// 指定したアセットバンドルから、背景画像Prefabのクローンを生成する
    /// </summary>
    /// <param name="name">アセトバンドル名</param>
    /// <param name="bgNumber">背景番号</param>
    /// <param name="tra">Tra.</param>
    public void GetAssetBundleQuestBg(string name, int bgNumber, Transform tra)
    {
        StartCoroutine(SetAssetBundleBg(name, bgNumber, tra));
    }

    /// <summary>
    /// ResourceController GetAssetBundleで取ってきたのをとるとるだけでbgを写せなかったので
    /// ちゃんと取れるようにこんなこと書いてます・・・
    /// </summary>
    /// <param name="name"></param>
    /// <param name="bgNumber"></param>
    /// <param name="tra"></param>
    public IEnumerator SetAssetBundleBg(string name, int bgNumber, Transform tra)
    {
        int num = GetAssetBundleNum(name);
        // Always loads through GetAssetBundle(int) and does not touch loadCount, so this path does
        // not share the bundle with other users.
        yield return StartCoroutine(Share.get().resource.GetAssetBundle(num));
        AssetBundle asset = Share.get().resource.GetAssetBundle(name);
        // The prefab name is bgNumber padded to four digits, so 7 becomes "0007".
        if (asset != null && asset.Contains(string.Format("{0:D4}", bgNumber)))
        {
            //Create
            DpUtility.Clone(asset.Load(string.Format("{0:D4}", bgNumber)) as GameObject, tra, false);
        }
        if (Share.get().asset[num].bundle != null)
        {
            // Unloading right after the clone is possible because Unload(false) leaves the clone
            // and the assets it uses in place.
            Share.get().asset[num].bundle.Unload(false);
            Share.get().asset[num].bundle = null;
        }
    }

    /// <summary>
    /// Clears every slot whose name contains "card/c". DestroyImmediate with true is allowed to
    /// destroy assets, and loadCount is reset only when the obj list exists.
    /// </summary>
    public void CardCashClear()
    {
        string name = "card/c";
        for (int i = 0; i < splitStr.Length; i++)
        {
            if (splitStr[i].IndexOf(name) >= 0)
            {
                if(Share.get().asset [i] != null)
                {
                    if(Share.get().asset [i].obj != null)
                    {
                        for(int j = 0; j < Share.get().asset [i].obj.Count; j++)
                        {
                            UnityEngine.Object.DestroyImmediate( Share.get().asset [i].obj [j],true );
                            Share.get().asset [i].obj [j] = null;
                        }
                        Share.get().asset [i].obj.Clear();
                        Share.get().asset [i].loadCount = 0;
                    }
                    
                    if(Share.get().asset [i].bundle != null)
                    {
                        Share.get().asset[i].bundle.Unload(true);
                        Share.get().asset[i].bundle = null;
                    }

                }
            }
        }
    }

    /// <summary>
    /// Works like CardCashClear for names containing "Enemy/", except that loadCount is reset even
    /// when there is no obj list.
    /// </summary>
    public void EnemyCashClear()
    {
        string name = "Enemy/";
        for (int i = 0; i < splitStr.Length; i++)
        {
			if (Share.get ().asset [i] != null && splitStr [i].IndexOf (name) >= 0) {
				if (Share.get ().asset [i].obj != null) {
					for (int j = 0; j < Share.get ().asset [i].obj.Count; j++) {
						UnityEngine.Object.DestroyImmediate (Share.get ().asset [i].obj [j], true);
						Share.get ().asset [i].obj [j] = null;
					}
					Share.get ().asset [i].obj.Clear ();
				}
				Share.get ().asset [i].loadCount = 0;

				if (Share.get ().asset [i].bundle != null) {
					Share.get ().asset [i].bundle.Unload (true);
					Share.get ().asset [i].bundle = null;
				}
			}
        }
    }

    public void GetAssetBundleCardTexture(int cardId, UITexture tex, int type, Material mat = null)
    {
        // For example, cardId 42 gives "card/c00042". When no entry matches, nothing is started.
        string name = "card/c" + string.Format("{0:D5}", cardId);
        for (int i = 0; i < splitStr.Length; i++)
        {
            if (splitStr[i] == name)
            {
                StartCoroutine(LoadCardTexture(i,tex, type, cardId, mat));
                break;
            }
        }
    }
    /// <summary>
    /// type 0, 1 and 2 select the objects ending in "_104", "_190" and "_384". Objects already
    /// loaded stay in the slot's obj list and are reused.
    /// </summary>
    IEnumerator LoadCardTexture(int bundlePos, UITexture tex, int type, int cardId, Material mat)
    {
		bool isLoad = true;
		bool isOpen = false;

        //パスからAssetBundleDataに穴を開けて空を放り込んで上げることでNullチェックを緩くしてみる
        if (Share.get().asset[bundlePos] == null)
        {
            Share.get().asset[bundlePos] = new AssetBundleData();
        }
        
        // isLoad becomes false when a cached object already matches the requested type, and then
        // the bundle is not loaded at all.
        if (Share.get().asset[bundlePos].obj != null)
        {
            for (int i = 0; i < Share.get().asset[bundlePos].obj.Count; i++)
            {
                if (Share.get().asset[bundlePos].obj[i] != null)
                {
                    if (Share.get().asset[bundlePos].obj[i].name.IndexOf("_104") >= 0 && type == 0)
                    {
                        isLoad = false;
                        break;
                    }
                    if (Share.get().asset[bundlePos].obj[i].name.IndexOf("_190") >= 0 && type == 1)
                    {
                        isLoad = false;
                        break;
                    }
                    if (Share.get().asset[bundlePos].obj[i].name.IndexOf("_384") >= 0 && type == 2)
                    {
                        isLoad = false;
                        break;
                    }
                }
                else
                {
                    Debug.LogWarning("<color=red>bundlePos:" + bundlePos + " :" + i + " is null!!!</color>");
                }
            }
        }
        
        if (isLoad)
        {
            // Uses the same loadCount sharing as SetAssetTexture, with the first caller doing the
            // load.
            while (Share.get().asset[bundlePos].bundle == null
                && Share.get().asset[bundlePos].loadCount == 0)
            {
                Share.get().asset[bundlePos].loadCount++;
                isOpen = true;
                yield return StartCoroutine(GetAssetBundle(bundlePos));
            }
        }
        if (isOpen == false)
        {
            Share.get().asset[bundlePos].loadCount++;
        }

        // !isLoad==false is the same as isLoad, so this waits for the bundle only when a load is
        // needed.
        while (Share.get().asset[bundlePos].bundle == null
            && !isLoad==false)
        {
            yield return null;
        }
        if (isLoad)
        {
            string loadName = string.Empty;
            // For example, cardId 42 with type 1 gives "card00042_190". Any other type leaves the
            // name empty, and nothing is loaded.
            switch (type)
            {
                case 0:
                    loadName = "cardicon" + string.Format("{0:D5}", cardId) + "_104";
                    break;

                case 1:
                    loadName = "card" + string.Format("{0:D5}", cardId) + "_190";
                    break;

                case 2:
                    loadName = "card" + string.Format("{0:D5}", cardId) + "_384";
                    break;
            }
            if (loadName != string.Empty)
            {
                UnityEngine.Object obj = Share.get().asset[bundlePos].bundle.Load(loadName);
                if(obj != null)
                {
                    // The loaded object is kept so that later requests for this card and type can
                    // skip the bundle.
                    Share.get().asset[bundlePos].obj.Add(obj);
                }
                else
                {
                    Debug.LogWarning("<color=red>Object not Load name is = " + loadName + "</color>");
                }
            }
        }
        // Every cached object that matches the type is assigned, so the last match wins. tex takes
        // priority over mat.
        for (int i = 0; i < Share.get().asset[bundlePos].obj.Count; i++)
        {
            if(Share.get().asset[bundlePos].obj[i] == null) continue;
            bool texSet = false;
            if (Share.get().asset[bundlePos].obj[i].name.IndexOf("_104") >= 0 && type == 0)
            {
                texSet = true;
            }
            else if (Share.get().asset[bundlePos].obj[i].name.IndexOf("_190") >= 0 && type == 1)
            {
                texSet = true;
            }
            else if (Share.get().asset[bundlePos].obj[i].name.IndexOf("_384") >= 0 && type == 2)
            {
                texSet = true;
            }
            if (texSet)
            {
                if (tex != null)
                {
                    tex.mainTexture = Share.get().asset[bundlePos].obj[i] as Texture;
                }
		        else if(mat != null)
				{
			        mat.mainTexture = Share.get().asset[bundlePos].obj[i] as Texture;
		        }
                else
                {
                    Debug.LogWarning("<color=red>Object not cardId is = " + cardId + "</color>");
                }
            }
        }
        // Only the last user unloads. Because the bundle is checked again after the half-second
        // wait, a bundle cleared in the meantime by something like CardCashClear is not unloaded
        // twice.
        if (Share.get().asset[bundlePos].bundle != null
            && Share.get().asset[bundlePos].loadCount == 1)
        {
            yield return new WaitForSeconds(0.5f);
            if (Share.get().asset[bundlePos].bundle != null)
            {
                Share.get().asset[bundlePos].bundle.Unload(false);
                Share.get().asset[bundlePos].bundle = null;
            }
        }
        // Releases this caller's use of the bundle whether or not it unloaded it.
        Share.get().asset[bundlePos].loadCount--;
    }
}
