/*
 * Static helpers for network code: a reachability check, Base64, URL escaping through Unity's WWW
 * with UTF-8 as the default encoding, hex and byte conversion, and typed reads from a JSONObject
 * that fall back to an empty string or zero. Each JSON getter has an overload with a ref flag that
 * tells a missing field apart from a real empty or zero value, and the flagless overloads discard
 * that flag.
 */
using UnityEngine;
using System;

public class DpNetUtility
{
	/*--------------------------------------------------------------------
		IsNetwork
	--------------------------------------------------------------------*/
	public static bool IsNetwork()
	{
		// Any reachability other than NotReachable, by carrier or by local network, counts as
		// connected, which says nothing about whether a given server answers.
		if(Application.internetReachability == NetworkReachability.NotReachable){
			return false;
		}

		return true;
	}

	/*--------------------------------------------------------------------
		Base64
	--------------------------------------------------------------------*/
	public static string Base64Encode(byte[] b)
	{
		return Convert.ToBase64String(b);
	}

	public static byte[] Base64Decode(string str)
	{
		return Convert.FromBase64String(str);
	}

	/*--------------------------------------------------------------------
		URL encode / decode
	--------------------------------------------------------------------*/
	public static string UrlEncode(string str)
	{
		return UrlEncode(str, System.Text.Encoding.UTF8);
	}

	public static string UrlEncode(string str, System.Text.Encoding enc)
	{
		return WWW.EscapeURL (str, enc);
	}

	public static string UrlDecode(string str)
	{
		return UrlDecode(str, System.Text.Encoding.UTF8);
	}

	public static string UrlDecode(string str, System.Text.Encoding enc)
	{
		return WWW.UnEscapeURL (str, enc);
	}

	/*--------------------------------------------------------------------
		Hex <-> byte変換
	--------------------------------------------------------------------*/
	public static byte[] Hex2Bin(string str)
	{
		int len=str.Length;

		// Each byte needs two digits, so an odd length is rejected: "0A1" logs len=3 and returns
		// null. Pairs are parsed in base 16, so "0aFF" gives {0x0A, 0xFF}, and a non-hex character
		// makes Convert.ToInt32 throw.
		if((len%2)==0){
			byte[] bin=new byte[len/2];
			for(int i=0;i<(len/2);i++){
				bin[i]=(byte)Convert.ToInt32(string.Empty+str[i*2+0]+str[i*2+1],16);
			}
			return bin;
		}else{
			Debug.Log("[NG]hex2Bin len="+len);
		}
				
		return null;
	}

	public static string Bin2Hex(string str)
	{
		string hex=string.Empty;

		char[] charAry=str.ToCharArray();
		foreach(char c in charAry){
			// Each char is written as its numeric code in at least two uppercase hex digits, so
			// 'A' gives "41" and a code above 255 gives more than two digits.
			hex+=string.Format("{0:X2}",Convert.ToInt32(c));
		}

		return hex;
	}

	public static string Bin2Hex(byte[] str)
	{
		string hex=string.Empty;

		for(int i=0;i<str.Length;i++){
			hex+=string.Format("{0:X2}",str[i]);
		}

		return hex;
	}

	/*--------------------------------------------------------------------
		JSON
	--------------------------------------------------------------------*/
	public static string GetFieldStr(JSONObject json,string key)
	{
		bool tmp=false;

		return GetFieldStr(json,key,ref tmp);
	}

	public static string GetFieldStrDec(JSONObject json,string key)
	{
		bool tmp=false;

		string str=GetFieldStr(json,key,ref tmp);

		return UrlDecode(str);
	}

	public static string GetFieldStr(JSONObject json,string key,ref bool ret)
	{
		if(json){
			JSONObject obj=json.GetField(key);
			if(obj){
				// ret is true only when the field is found, which lets a caller of this overload
				// tell a missing field from one whose string is empty.
				ret=true;
				return obj.str;
			}
		}

		ret=false;

		return string.Empty;
	}

	public static int GetFieldInt(JSONObject json,string key)
	{
		bool tmp=false;

		return GetFieldInt(json,key,ref tmp);
	}

	public static int GetFieldInt(JSONObject json,string key,ref bool ret)
	{
		if(json){
			JSONObject obj=json.GetField(key);
			if(obj){
				ret=true;
				// The cast drops any fractional part, so a stored 2.9 reads as 2.
				return (int)obj.n;
			}
		}

		ret=false;

		return 0;
	}

	public static float GetFieldFloat(JSONObject json,string key)
	{
		bool tmp=false;

		return GetFieldFloat(json,key,ref tmp);
	}

	public static float GetFieldFloat(JSONObject json,string key,ref bool ret)
	{
		if(json){
			JSONObject obj=json.GetField(key);
			if(obj){
				ret=true;
				return (float)obj.n;
			}
		}

		ret=false;

		return 0;
	}

	public static JSONObject GetFieldObject(JSONObject json,string key)
	{
		// Unlike the other getters, this one calls GetField on json directly, with no fallback and
		// no found flag.
		return json.GetField(key);
	}
}
