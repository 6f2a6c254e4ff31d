/*
 * Decrypts a file on a worker thread and exposes the text through LoadStr. LoadStrAesThread clears
 * LoadStr, starts Load on a new thread and runs a coroutine on the main thread that polls every
 * frame until LoadStr is non-empty, then releases the thread and clears the file name.
 */
using UnityEngine;
using System.Collections;
using System.Threading;

public class EncryptionThread : MonoBehaviour
{
	private Thread thread = null;
	private string fileName = string.Empty;
	public string LoadStr = string.Empty;
	
	// Use this for initialization
	void Start ()
	{
	
	}

	// スレッドバージョンAES
	public void LoadStrAesThread(string file)
	{
		fileName = file;
		LoadStr = string.Empty;
		thread = new Thread(new ThreadStart(Load));
		thread.Start();

		StartCoroutine(WaitForRequest());
	}

	private void Load()
	{
		string key = "REPLACE_KEY_0016";
		string iv = "REPLACE_IV_00016";
		
		DpCryptography.SetDefaultParam();
		
		// ファイルから指定のバイト数を読み込む
		byte[] byteData = DpFileUtility.LoadBin(fileName);
		
		// 読み込んだデータを複合化する
		byte[] plainData = DpCryptography.Decrypt(byteData, DpUtility.StringToByte(key), DpUtility.StringToByte (iv));
		
		LoadStr = DpUtility.ByteToString(plainData);
	}

	private IEnumerator WaitForRequest ()
	{
		// The loop ends only when Load writes a non-empty string, so an empty decrypted result
		// keeps it waiting.
		while(LoadStr == string.Empty)
		{
			yield return 0;
		}
		
		thread.Abort();
		thread = null;
		fileName = string.Empty;
	}
}
