/*
 * Encrypts and decrypts strings with 256-bit Rijndael in CBC mode and zero padding, keyed by MD5
 * hex digests of two stored strings. Encrypt returns Base64 text with three characters swapped,
 * and Decrypt undoes the swap, decodes and decrypts. The two only round-trip while they share the
 * same key, IV and character mapping.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class _AES
{
	private static string sKy  = "YOUR_AES_KEY";
	 
	private static string sIV = "YOUR_AES_IV";
	
	public static void Action(){

		// Decrypts an empty input and writes the result to the Unity console.
		string encrypted = Decrypt("");
		
		Debug.Log (encrypted);

	}
	 
	private static string EncryptRJ256(string prm_key, string prm_iv, string prm_text_to_encrypt)
	{
		
		string sEncrypted = prm_text_to_encrypt;
	 
		RijndaelManaged objRJ = new System.Security.Cryptography.RijndaelManaged();
		objRJ.Padding = PaddingMode.Zeros;
		objRJ.Mode = CipherMode.CBC;
		objRJ.KeySize = 256;
		// A 256-bit block size also requires a 32-byte IV, and this block size exists only in
		// Rijndael, not in standard AES.
		objRJ.BlockSize = 256;
	 
		byte[] objKeyBytes = new byte[0];
		byte[] objIVBytes = new byte[0];
	 
		// The key and IV arrive as 32-character hex digests, so UTF-8 yields exactly 32 bytes
		// each.
		objKeyBytes = System.Text.Encoding.UTF8.GetBytes(prm_key);
		objIVBytes = System.Text.Encoding.UTF8.GetBytes(prm_iv);
	 
		ICryptoTransform objTransform = objRJ.CreateEncryptor(objKeyBytes, objIVBytes);
	 
		MemoryStream objMemoryStream = new MemoryStream();
		CryptoStream objCryptoStream = new CryptoStream(objMemoryStream, objTransform, CryptoStreamMode.Write);
		byte[] objPlainTextByteArray = System.Text.Encoding.UTF8.GetBytes(sEncrypted);
	 
		objCryptoStream.Write(objPlainTextByteArray, 0, objPlainTextByteArray.Length);
		// FlushFinalBlock pads and writes the last block; without it the final partial block never
		// reaches the memory stream.
		objCryptoStream.FlushFinalBlock();
	 
		byte[] objCipherTextByteArray = objMemoryStream.ToArray();
	 
		return Convert.ToBase64String(objCipherTextByteArray);
	 
	}

	public static string Encrypt(string str){
		
		string md5key = getMd5Hash(sKy);
		string md5iv = getMd5Hash(sIV);
		
		string ret = EncryptRJ256 (md5key, md5iv, str);
		// None of '_', '-' or '.' appear in Base64 output, so this swap is reversible, and Decrypt
		// maps them back.
		ret = ret.Replace ("+", "_");
		ret = ret.Replace ("/", "-");
		ret = ret.Replace ("=", ".");
		return ret;
	}

	//쉬운 암호화와 복호화
	private static string DecryptRJ256(string prm_key, string prm_iv, string prm_text_to_decrypt)
	{
		
		string sEncrypted = prm_text_to_decrypt;
		RijndaelManaged objRJ = new RijndaelManaged();
		
		objRJ.Padding = PaddingMode.Zeros;
		objRJ.Mode = CipherMode.CBC;
		objRJ.KeySize = 256;
		objRJ.BlockSize = 256;
		byte[] objKeyBytes = new byte[0];
		byte[] objIVBytes = new byte[0];
		objKeyBytes = Encoding.UTF8.GetBytes(prm_key);
		objIVBytes = Encoding.UTF8.GetBytes(prm_iv);
		ICryptoTransform objTransform = objRJ.CreateDecryptor(objKeyBytes, objIVBytes);
		// Base64 decoding rejects quote characters, so they are removed first.
		sEncrypted = sEncrypted.Replace("\"", string.Empty);
		byte[] objEncryptedByteArray = Convert.FromBase64String(sEncrypted);
		// The buffer matches the ciphertext length, a multiple of 32 bytes, and zero padding is
		// not stripped, so the string can end with NUL characters.
		byte[] objPlainTextByteArray = new byte[objEncryptedByteArray.Length];
		MemoryStream objMemoryStream = new MemoryStream(objEncryptedByteArray);
		CryptoStream objCryptoStream = new CryptoStream(objMemoryStream, objTransform, CryptoStreamMode.Read);
		objCryptoStream.Read(objPlainTextByteArray, 0, objPlainTextByteArray.Length);
		return Encoding.UTF8.GetString(objPlainTextByteArray);
		
		
	}

	public static string Decrypt(string str){
		// The same stored strings are hashed again to rebuild the key and IV that Encrypt used.
		string md5key = getMd5Hash(sKy);
		string md5iv = getMd5Hash(sIV);
		
		str = str.Replace ("_", "+");
		str = str.Replace ("-", "/");
		str = str.Replace (".", "=");
		
		return DecryptRJ256 (md5key, md5iv, str);
	}
	
	
	
	// MD5 해싱
	private static string getMd5Hash(string s)
	{
		// Returns the 16-byte digest as 32 lowercase hex characters, two per byte, so byte 0x0A
		// becomes "0a".
		MD5 md5 = System.Security.Cryptography.MD5.Create();
		byte[] bs = System.Text.Encoding.UTF8.GetBytes(s);
		byte[] hash = md5.ComputeHash(bs);
		StringBuilder sb = new StringBuilder();
		foreach (byte b in hash)
		{
			sb.Append(b.ToString("x2"));
		}
		return sb.ToString();
	}


}
