/*
 * Runs one HTTP or HTTPS request at a time and reports the end by SendMessage to a caller-chosen
 * GameObject. A Connect call made while a request is running is stored in a ten-slot cache, and
 * Update starts a stored one once CallBack has cleared _start. Plain http goes through a WWW
 * coroutine, while https goes through an Android Java object whose buffer Update polls each frame.
 * Both paths share the status, error, receive buffer, header table and timeout fields, which
 * callers read through the getters once their callback fires.
 */
using UnityEngine;
using System;
using System.Collections;

public class DpNetwork : MonoBehaviour
{
/*--------------------------------------------------------------------
	const
--------------------------------------------------------------------*/
	//ステータス
	public const int NONE		= 0;
	/// <summary>
	/// OK follows a response without error, NG a WWW error, NG_TIMEOUT an expired timer, and
	/// NG_KENGAI a device with no network or _denpa false; NONE is set at the start of each request
	/// and again by Disconnect.
	/// </summary>
	public const int OK			= 1;
	public const int NG			= -1;
	public const int NG_TIMEOUT	= -2;
	public const int NG_KENGAI	= -3;

	//送信データタイプ
	private class Type
	{
		/// <summary>
		/// Selects the body Connecting sends: nothing for NONE, the form's data for FORM, the raw
		/// byte array for BYTE.
		/// </summary>
		public const int NONE	= 0;
		public const int FORM	= 1;
		public const int BYTE	= 2;
	}

/*--------------------------------------------------------------------
	private
--------------------------------------------------------------------*/
	private WWW _www;
	private string _url;

	//コールバック
	private GameObject _delegateObj;
	private string _methodName;
	private string _methodNameNG;

	private WWWForm _form;

	//ステータス
	private int _status;

	//接続中フラグ
	private bool _connecting;

	/// <summary>
	/// Holds the WWW error text after an NG result and is emptied at the start of each request and
	/// on timeout.
	/// </summary>
	string _error=string.Empty;

	//タイムアウト
	private Timeout _timeout;
	/// <summary>
	/// timer adds up frame time while active, and the request times out once timer reaches sec.
	/// </summary>
	private struct Timeout
	{
		public float	timer;
		public float	sec;
		public bool		active;
	}

	private byte[] _buffer;

	//送信データタイプ
	private int _type;

	//受信バッファ
	private byte[] _recvBuffer;

	//ネットワーク通信中フラグ
	private bool _start;

	//デバッグ表示制御
	private DbgPrint _dbgPrint=new DbgPrint();
	//デバッグ表示制御
	private class DbgPrint
	{
		public bool sendDump;
		public bool sendText;
		public bool recvDump;
		public bool recvText;

		public DbgPrint(){}

		public void Clear()
		{
			sendDump=false;
			sendText=false;
			recvDump=false;
			recvText=false;
		}
	}

	/// <summary>
	/// Up to ten requests can wait here while another runs; a push when all ten are still waiting
	/// prints "[NG]busy" and the request is dropped.
	/// </summary>
	private Cache[] _cache=new Cache[10];
	/// <summary>
	/// Slot where CacheIndexFree starts its search; CachePush advances it and wraps from the last
	/// slot back to 0.
	/// </summary>
	private int _cacheIndex;
	private class Cache
	{
		public string		url;

		public GameObject	delegateObj;
		public string		methodName;
		public string		methodNameNG;

		public byte[]		b;
		public WWWForm		form;

		public float		sec;

		public int			type;

		/// <summary>
		/// True while the slot holds a request not yet handed to a Connect call; Update clears it
		/// after dispatch.
		/// </summary>
		public bool			start;

		public Cache(){}

		public void Clear()
		{
			url="";
			delegateObj=null;
			methodName="";
			methodNameNG="";

			b=null;
			form=null;

			sec=0;

			type=Type.NONE;

			start=false;
		}
	}

	/*--------------------------------------------------------------------
		Awake
	--------------------------------------------------------------------*/
	void Awake()
	{
		int i;

		// The slots must exist before Clear runs at the end of Awake, because Clear calls Clear on
		// every slot.
		for(i=0;i<_cache.Length;i++){
			_cache[i]=new Cache();
			_cache[i].Clear();
		}
	
		_dbgPrint.Clear();
		// Leaves methodName as an empty string rather than null, which CallBack needs for its
		// Length check.
		_receiver.Clear();

		Clear();
	}

	/*--------------------------------------------------------------------
		Update
	--------------------------------------------------------------------*/
	void Update()
	{
		int n;

		// At most one stored request starts per frame, and only when nothing is running.
		// CacheIndexActive returns the lowest waiting slot, so the start order follows slot
		// position rather than push order.
		if(!_start){
			n=CacheIndexActive();
			if(n!=-1){
				switch(_cache[n].type){
				case Type.NONE:
					Connect(	_cache[n].url,
								_cache[n].delegateObj,_cache[n].methodName,_cache[n].methodNameNG,
								_cache[n].sec);
					break;
				case Type.FORM:
					ConnectForm(_cache[n].url,
								_cache[n].delegateObj,_cache[n].methodName,_cache[n].methodNameNG,
								_cache[n].form,
								_cache[n].sec);
					break;
				case Type.BYTE:
					ConnectByte(_cache[n].url,
								_cache[n].delegateObj,_cache[n].methodName,_cache[n].methodNameNG,
								_cache[n].b,
								_cache[n].sec);
					break;
				}				

				// The Connect call above sees _start false and so runs the request at once instead
				// of storing it again; clearing start then frees the slot.
				_cache[n].start=false;
			}
		}

		// The timer counts from ConnectSub, so any SetDelay time before the coroutine starts is
		// part of the timeout. CallBack runs before Disconnect, so a handler reading GetStatus
		// sees NG_TIMEOUT, and Disconnect afterwards sets it back to NONE.
		if(_connecting && _timeout.active){
			_timeout.timer+=Time.deltaTime;

			if(_timeout.timer>=_timeout.sec){
				print("timeout!");
				_error=string.Empty;
				_status=NG_TIMEOUT;
				CallBack();
				Disconnect();
				_timeout.active=false;
			}
		}

		//https
		if(_webView!=null){
			if(_https){
				// The Java side hands the response back as a string, and an empty string means
				// nothing has arrived yet.
				string str=_webView.CallStatic<string>("getBuffer");

				if(_timeout.active){
					_timeout.timer+=Time.deltaTime;

					if(_timeout.timer>=_timeout.sec){
						print("timeout!");
						_error=string.Empty;
						_status=NG_TIMEOUT;
						CallBack();
						Disconnect();
						_timeout.active=false;
						_https=false;
					}else{
						if(str.Length>0){
							// A non-empty buffer is turned back into bytes and handled like a WWW
							// success, including the receive debug prints.
							_recvBuffer=DpUtility.StringToByte(str);

							_status=OK;
							
							if(_dbgPrint.recvText){
								DbgRecvText();
							}

							if(_dbgPrint.recvDump){
								DbgRecvDump();
							}

							CallBack();

							_timeout.active=false;
							_https=false;
						}
					}
				}
			}
		}
	}

/*--------------------------------------------------------------------
	Clear / Connect / Disconnect
--------------------------------------------------------------------*/

	/*------------------------------------------------
		Clear
	--------------------------------------------------*/
	public void Clear()
	{
		// Every request waiting in the cache is discarded; a request that is already running is
		// not stopped.
		_timeout.active=false;
		_timeout.timer=0;
		_timeout.sec=0;

		for(int i=0;i<_cache.Length;i++){
			_cache[i].Clear();
		}

		_cacheIndex=0;
	}

	/*------------------------------------------------
		Connect
	--------------------------------------------------*/
	public bool Connect(string url,float sec=0)
	{
		// A busy call stores the request and returns false, the same value as an offline failure,
		// so false alone does not tell whether the request will still run.
		if(_start){
			CachePush(url,null,"","",sec,Type.NONE,null,null);
			return false;
		}

		_type=Type.NONE;
		_form=null;
		_buffer=null;

		// Null callback names are harmless, because CallBack reads a name only after finding the
		// target GameObject non-null.
		return ConnectSub(url,null,null,null,sec);
	}

	/*------------------------------------------------
		Connect
	--------------------------------------------------*/
	public bool Connect(string url,GameObject delegateObj,string methodName,string methodNameNG,float sec=40)
	{
		if(_start){
			CachePush(url,delegateObj,methodName,methodNameNG,sec,Type.NONE,null,null);
			return false;
		}

		_type=Type.NONE;
		_form=null;
		_buffer=null;

		return ConnectSub(url,delegateObj,methodName,methodNameNG,sec);
	}

	/*------------------------------------------------
		Connect
	--------------------------------------------------*/
	public bool Connect(string url,GameObject delegateObj,string methodName,float sec=40)
	{
		// The same method receives both success and failure, so the handler has to check
		// GetStatus.
		return Connect(url,delegateObj,methodName,methodName,sec);
	}

	/*------------------------------------------------
		ConnectByte
	--------------------------------------------------*/
	public bool ConnectByte(string url,GameObject delegateObj,string methodName,string methodNameNG,byte[] b,float sec=40)
	{
		if(_start){
			CachePush(url,delegateObj,methodName,methodNameNG,sec,Type.BYTE,b,null);
			return false;
		}

		_type=Type.BYTE;
		_form=null;
		_buffer=b;

		return ConnectSub(url,delegateObj,methodName,methodNameNG,sec);
	}
	
	/*------------------------------------------------
		ConnectByte
	--------------------------------------------------*/
	public bool ConnectByte(string url,GameObject delegateObj,string methodName,byte[] b,float sec=40)
	{
		return ConnectByte(url,delegateObj,methodName,methodName,b,sec);
	}

	/*------------------------------------------------
		ConnectForm
	--------------------------------------------------*/
	public bool ConnectForm(string url,GameObject delegateObj,string methodName,string methodNameNG,WWWForm form,float sec=40)
	{
		if(_start){
			CachePush(url,delegateObj,methodName,methodNameNG,sec,Type.FORM,null,form);
			return false;
		}

		_type=Type.FORM;
		_form=form;
		_buffer=null;

		return ConnectSub(url,delegateObj,methodName,methodNameNG,sec);
	}

	/*------------------------------------------------
		ConnectForm
	--------------------------------------------------*/
	public bool ConnectForm(string url,GameObject delegateObj,string methodName,WWWForm form,float sec=40)
	{
		return ConnectForm(url,delegateObj,methodName,methodName,form,sec);
	}

/*--------------------------------------------------------------------
	ConnectSub
--------------------------------------------------------------------*/
	/*------------------------------------------------
		ConnectSub
	--------------------------------------------------*/
	private bool ConnectSub(	string url,
								GameObject delegateObj,string methodName,string methodNameNG,
								float sec)
	{
		// Saves the request and its callback targets into the shared fields that the coroutines,
		// the timeout check and CallBack read later.
		_url=url;

		_delegateObj	=delegateObj;
		_methodName		=methodName;
		_methodNameNG	=methodNameNG;

		_status=NONE;
		_error=string.Empty;

		_timeout.active=false;
		_timeout.timer=0;

		_recvBuffer=null;

		_start=true;

		// Any sec of zero or more arms the timeout, while a negative sec leaves it off. The
		// url-only Connect defaults sec to 0, a limit the first counting Update already reaches.
		if(sec>=0){
			_timeout.active=true;
			_timeout.sec=sec;
		}

		// Drops any WWW left over from an earlier request before this one starts.
		Disconnect();

		// An offline result is reported at once: CallBack runs inside this call, before it returns
		// false.
		if(!DpNetUtility.IsNetwork() || !_denpa){
			_status=NG_KENGAI;

			_timeout.active=false;
			CallBack();
			return false;
		}

		_connecting=true;	//connect中

		// Only these two prefixes start a transfer; any other URL still returns true, and only an
		// armed timeout then ends it.
		if(url.StartsWith("http://")){
			_https=false;
			// Invoke starts the coroutine after the SetDelay value, 0 unless set, and takes a
			// method name, hence the parameterless wrappers.
			Invoke("__Connecting__",_delayTime);
		}
		if(url.StartsWith("https://")){
			_https=true;
			Invoke("__Connecting2__",_delayTime);
		}

		return true;
	}

	private void __Connecting__()
	{
		StartCoroutine ("Connecting");
	}

	private void __Connecting2__()
	{
		StartCoroutine ("Connecting2");
	}

	private float _delayTime;


	public void SetDelay(float delayTime=0)
	{
		_delayTime=delayTime;
	}

	/*------------------------------------------------
		Disconnect
	--------------------------------------------------*/
	public void Disconnect()
	{
		if(_www!=null){
			_headers.Clear();
			// Stopping by name only affects the http coroutine; Connecting2 finishes after one
			// yield.
			StopCoroutine("Connecting");
			_www.Dispose();
			_www=null;
			_start=false;
		}

		// These lines run even when there is no WWW, so the https and timeout paths also end with
		// _connecting false and the status at NONE.
		_connecting=false;
		_status=NONE;
	}

	/*------------------------------------------------
		SetBaseReceiver
	--------------------------------------------------*/
	private Receiver _receiver=new Receiver();
	private class Receiver
	{
		public GameObject delegateObj;
		public string methodName;

		public Receiver(){}

		public void Clear()
		{
			delegateObj=null;
			methodName="";
		}
	}

	public void SetBaseReceiver(GameObject delegateObj,string methodName)
	{
		// The base receiver gets a message with no argument for every finished request, whatever
		// the result, before the per-request callback.
		_receiver.delegateObj=delegateObj;
		_receiver.methodName=methodName;
	}

/*--------------------------------------------------------------------
	Connecting
--------------------------------------------------------------------*/
	private IEnumerator Connecting()
	{
		switch(_type){
		case Type.NONE:
			// A null body makes WWW send a GET, while form or byte data makes it a POST. _headers
			// is read here, so headers added before the delayed start still apply.
			_www=new WWW(_url,(byte[])null,_headers);
			break;
		case Type.FORM:
			_www=new WWW(_url,_form.data,_headers);
			break;
		case Type.BYTE:
			_www=new WWW(_url,_buffer,_headers);
			break;
		}

		if(_dbgPrint.sendText || _dbgPrint.sendDump){
			print("[URL]"+_url);
			if(_headers.Count>0){
				foreach(string key in _headers.Keys){
					print("[HEADER]{"+key+"}"+_headers[key]);
				}
			}
		}

		if(_dbgPrint.sendText){
			switch(_type){
			case Type.FORM:
				DbgSendText(_form.data);
				break;
			case Type.BYTE:
				DbgSendText(_buffer);
				break;
			}
		}

		if(_dbgPrint.sendDump){
			switch(_type){
			case Type.FORM:
				DbgSendDump(_form.data);
				break;
			case Type.BYTE:
				DbgSendDump(_buffer);
				break;
			}
		}

		yield return _www;

		// _www is null only if it was released during the yield; then no second
		// callback is sent.
		if(_www!=null){
			_timeout.active=false;
			_connecting=false;

			if(_www.error!=null){
				print("NG:"+_www.error);
				_error=_www.error;
				_status=NG;
			}else{
				_error=_www.error;
				_status=OK;
				_recvBuffer=_www.bytes;
			}

			// With a non-empty match, the whole Set-Cookie value is kept only when it contains the
			// match text; otherwise the previous cookie stays.
			if(_cookieMatch.Length>0){
				if(_www.responseHeaders.ContainsKey("SET-COOKIE")){
					if(_www.responseHeaders["SET-COOKIE"].IndexOf(_cookieMatch)!=-1){
						_cookie=_www.responseHeaders["SET-COOKIE"];
					}
				}
			}
			// Headers are cleared after each http request, so they have to be set again before the
			// next one.
			_headers.Clear();

			_www.Dispose();
			_www=null;

			if(_dbgPrint.recvText){
				DbgRecvText();
			}

			if(_dbgPrint.recvDump){
				DbgRecvDump();
			}

			// The buffer and status are already set, so the callback can read them through the
			// getters.
			CallBack();
		}
	}

    IEnumerator Connecting2()
	{
		if(_dbgPrint.sendText || _dbgPrint.sendDump){
			print("[URL]"+_url);
		}

		if(_dbgPrint.sendText){
			switch(_type){
			case Type.FORM:
				DbgSendText(_form.data);
				break;
			case Type.BYTE:
				DbgSendText(_buffer);
				break;
			}
		}

		if(_dbgPrint.sendDump){
			switch(_type){
			case Type.FORM:
				DbgSendDump(_form.data);
				break;
			case Type.BYTE:
				DbgSendDump(_buffer);
				break;
			}
		}

		// Clearing first keeps Update from taking an earlier response for this one. Type.NONE
		// makes no conn call.
		_webView.CallStatic("clearBuffer");
		switch(_type){
		case Type.FORM:
			_webView.CallStatic("conn",_url,DpUtility.ByteToString(_form.data));
			break;
		case Type.BYTE:
			_webView.CallStatic("conn",_url,DpUtility.ByteToString(_buffer));
			break;
		}

// The response comes back through Update's polling of getBuffer, not through this coroutine.
yield return 0;
	}


/*--------------------------------------------------------------------
	CallBack
--------------------------------------------------------------------*/

	/*------------------------------------------------
		CallBackCancel
	--------------------------------------------------*/
	public void CallBackCancel()
	{
		// The request keeps running but its callback goes nowhere; the base receiver is still
		// notified.
		_delegateObj	=null;
		_methodName		=null;
		_methodNameNG	=null;
	}

	/*------------------------------------------------
		GetDelegateObj
	--------------------------------------------------*/
	public GameObject GetDelegateObj()
	{
		return _delegateObj;
	}

	/*------------------------------------------------
		GetMethodNameNG
	--------------------------------------------------*/
	public string GetMethodNameNG()
	{
		return _methodNameNG;
	}

	/*------------------------------------------------
		CallBack
	--------------------------------------------------*/
	void CallBack()
	{
		if(_receiver.delegateObj!=null && _receiver.methodName.Length>0){
			_receiver.delegateObj.SendMessage(_receiver.methodName);
		}

		// Any status other than OK, including a timeout or no network, goes to the NG method.
		string methodName=(_status==OK)?_methodName:_methodNameNG;

		if(_delegateObj!=null && methodName.Length>0){
			_delegateObj.SendMessage(methodName);
		}

		// Clearing _start here is what lets Update start the next cached request on a later frame.
		_start=false;
	}

/*--------------------------------------------------------------------
	デバッグ表示
--------------------------------------------------------------------*/
	/*------------------------------------------------
		SetSendPrint
	--------------------------------------------------*/
	public void SetSendPrint(bool text,bool dump)
	{
		_dbgPrint.sendDump=dump;
		_dbgPrint.sendText=text;
	}

	/*------------------------------------------------
		SetRecvPrint
	--------------------------------------------------*/
	public void SetRecvPrint(bool text,bool dump)
	{
		_dbgPrint.recvDump=dump;
		_dbgPrint.recvText=text;
	}


/*--------------------------------------------------------------------
	Get
--------------------------------------------------------------------*/
	/*------------------------------------------------
		GetProgress
	--------------------------------------------------*/
	public float GetProgress()
	{
		// The result is 0 again once a request finishes, because the WWW is disposed and set to
		// null at that point.
		return (_www==null) ? 0 : _www.progress;
	}

	/*------------------------------------------------
		GetRecvBuffer
	--------------------------------------------------*/
	public byte[] GetRecvBuffer()
	{
		return _recvBuffer;
	}

	/*------------------------------------------------
		GetRecvSize
	--------------------------------------------------*/
	public int GetRecvSize()
	{
		return (_recvBuffer==null) ? 0 : _recvBuffer.Length;
	}

	/*------------------------------------------------
		TextUTF8
	--------------------------------------------------*/
	public string TextUTF8()
	{
		// An empty string when nothing has been received, for example after an error or a timeout.
		return (_recvBuffer==null) ? string.Empty : System.Text.Encoding.UTF8.GetString(_recvBuffer);
	}

	/*------------------------------------------------
		GetStatus
	--------------------------------------------------*/
	public int GetStatus()
	{
		return _status;
	}

	/*------------------------------------------------
		GetStatusString
	--------------------------------------------------*/
	public string GetStatusString()
	{
		switch(_status){
		case NONE:		return "NONE";
		case OK:		return "OK";
		case NG:		return "NG";
		case NG_TIMEOUT:return "NG_TIMEOUT";
		case NG_KENGAI:	return "NG_KENGAI";
		}

		// "?" is returned for any value outside the five defined statuses.
		return "?";
	}

	/*------------------------------------------------
		GetLastError
	--------------------------------------------------*/
	public string GetLastError()
	{
		return _error;
	}

/*--------------------------------------------------------------------
	Dbg
--------------------------------------------------------------------*/
	/*------------------------------------------------
		DbgSendDump
	--------------------------------------------------*/
	private void DbgSendDump(byte[] b)
	{
		string str="[SEND]size="+b.Length+", dump"+"\n";
		DpUtility.Dump(256,b,str);
	}

	/*------------------------------------------------
		DbgSendText
	--------------------------------------------------*/
	private void DbgSendText(byte[] b)
	{
		print("[SEND]size="+b.Length+", text=["+System.Text.Encoding.UTF8.GetString(b)+"]");
	}

	/*------------------------------------------------
		DbgRecvDump
	--------------------------------------------------*/
	private void DbgRecvDump()
	{
		string str="[RECV]size="+GetRecvSize()+", dump"+"\n";
		DpUtility.Dump(1024,GetRecvBuffer(),str);
	}

	/*------------------------------------------------
		DbgRecvText
	--------------------------------------------------*/
	private void DbgRecvText()
	{
		print("[RECV]size="+GetRecvSize()+", text=["+TextUTF8()+"]");
	}

	/*------------------------------------------------
		CacheIndexFree
	--------------------------------------------------*/
	private int CacheIndexFree()
	{
		// Searches from _cacheIndex to the end, then from slot 0, and returns the first slot not
		// waiting after clearing it; -1 means all ten are waiting.
		for(int i=_cacheIndex;i<_cache.Length;i++){
			if(!_cache[i].start){
				_cache[i].Clear();
				return i;
			}
		}

		for(int i=0;i<_cache.Length;i++){
			if(!_cache[i].start){
				_cache[i].Clear();
				return i;
			}
		}

		return -1;
	}

	/*------------------------------------------------
		CacheIndexActive
	--------------------------------------------------*/
	private int CacheIndexActive()
	{
		int i;

		if(_cache==null){
			return -1;
		}

		for(i=0;i<_cache.Length;i++){
			// A null slot ends the search with -1; Awake fills every slot before the first Update.
			if(_cache[i]==null){
				return -1;
			}

			if(_cache[i].start){
				return i;
			}
		}

		return -1;
	}

	/*------------------------------------------------
		CachePush
	--------------------------------------------------*/
	bool CachePush(string url,GameObject delegateObj,string methodName,string methodNameNG,float sec,int type,byte[] b,WWWForm form)
	{
		int n=CacheIndexFree();
		if(n==-1){
			print("[NG]busy");
			return false;
		}

		_cache[n].url			=url;
		_cache[n].delegateObj	=delegateObj;
		_cache[n].methodName	=methodName;
		_cache[n].methodNameNG	=methodNameNG;

		_cache[n].b				=b;
		_cache[n].form			=form;

		_cache[n].sec=sec;

		_cache[n].type=type;

		_cache[n].start=true;

		// With _cacheIndex at 9 this push sets it back to 0, so the next search starts at the
		// first slot.
		_cacheIndex++;
		if(_cacheIndex>=_cache.Length){
			_cacheIndex=0;
		}

		return true;
	}

	/*------------------------------------------------
		Cookie
	--------------------------------------------------*/
	private string _cookie=string.Empty;

	/*------------------------------------------------
		Cookie
	--------------------------------------------------*/
	public string Cookie()
	{
		// The full Set-Cookie value from the last http response that matched SetCookieMatch, empty
		// until one does.
		return _cookie;
	}


/*--------------------------------------------------------------------
	Headers
--------------------------------------------------------------------*/
	private Hashtable _headers=new Hashtable();

	/*------------------------------------------------
		Headers
	--------------------------------------------------*/
	public Hashtable Headers()
	{
		// Returns the live table, so callers add headers to it directly; the http path sends them
		// and then clears them.
		return _headers;
	}

	/*------------------------------------------------
		HeadersClear
	--------------------------------------------------*/
	public void HeadersClear()
	{
		_headers.Clear();
	}

/*--------------------------------------------------------------------
	SetCookieMatch
--------------------------------------------------------------------*/
	string _cookieMatch=string.Empty;

	public void SetCookieMatch(string match)
	{
		_cookieMatch=match;
	}

/*--------------------------------------------------------------------
	ダミー
--------------------------------------------------------------------*/
	public bool disp;
	public void SetDisp(bool disp)
	{
		this.disp=disp;
	}
	public void SetDispPos(int dispPos)
	{
	}

/*--------------------------------------------------------------------
	通信制御
--------------------------------------------------------------------*/
	private AndroidJavaObject _webView;
	private bool _https;

	/// <summary>
	/// When false, ConnectSub reports NG_KENGAI even with a network present.
	/// </summary>
	bool _denpa=true;

	public string GetUrl()
	{
		return _url;
	}
}
