/*
 * Uploads a file or byte array as a multipart form POST and shows the outcome as a full-screen
 * button. Send stores the data and URL in fields and starts the Upload coroutine, which reads them
 * only at the end of the frame. _sendState carries the result to OnGUI: -1 idle or in progress, 0
 * request error, 1 success, 2 local file read error.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// ファイルのアップロード
public	class	DpFileUpload:MonoBehaviour
{
	private	byte[]		_b= null;
	private	string		_url=string.Empty;
	private	int		_sendState=-1;
	private	string	_filename=string.Empty;
	private	string	_svfilename=string.Empty;

	public	void	Send(string url,string filename,string svfilename="")
	{
		_filename=filename;
		_svfilename=svfilename;
		// ファイルをバイナリで読み込む
		// Filesを使うと16MB以上に対応してない可能性に備える
		try{
			FileStream	fs=new FileStream(filename, FileMode.Open, FileAccess.Read );
			BinaryReader br=new BinaryReader(fs);
			_b=new byte[fs.Length];
			br.Read(_b,0,_b.Length);
			fs.Close();
			// URLセットしてアップロード処理（コルーチン）
			_url=url;
			_sendState=-1;
			StartCoroutine("Upload");
		}catch(Exception){
			Debug.LogError("Upload NG:"+filename);
			// The coroutine is not started here, so this failure is shown on the next GUI event.
			_sendState=2;	// ERROR
		}
	}
	public	void	Send(string url,byte[] b,string svfilename="")
	{
		_url=url;
		_b=b;
		_sendState=-1;
		_svfilename=svfilename;
		StartCoroutine("Upload");
	}
	
	private IEnumerator Upload()
	{
		yield return new WaitForEndOfFrame();
		// WWWFormを作成します。
		WWWForm	form=new WWWForm();
		// 入力したバイナリデータを突っ込む
		form.AddBinaryData("data", _b, _svfilename);
		// WWWパラメータのURLにPHPファイルのパスを設定して、Formの入ったコネクション作成
		WWW w = new WWW(_url, form);
	   	// コネクションが返ってくるまで待つ
		yield return w;
		// エラーチェック
		if (w.error != null) {
			Debug.LogWarning("upload NG:"+w.error);
			_sendState=0;	// ERROR
		}else{
			_sendState=1;
		}
		w.Dispose();
		w=null;
		_b=null;
	}
    void OnGUI()
	{
		if(_sendState!=-1){	// 通信中
			string str="?";
			switch(_sendState){
			case 0:
				str="UP NG"; 
				break;
			case 1:
				str="UP OK";
				break;
			case 2:
				str="UP NG\n"+_filename;
				break;
			}
			// Pressing anywhere on the screen dismisses the message and returns to the idle state.
			if(GUI.Button(new Rect(0,0,Screen.width,Screen.height),str)){
				_sendState=-1;
			}
		}
	}
}
