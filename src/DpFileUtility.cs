/*
 * Static helpers for writing, reading, checking and deleting files, plus a 16-bit CRC used to
 * verify a file's contents. IsFile, Delete and GetFileSize catch exceptions and give false,
 * nothing or 0 instead, whereas the Save and Load methods let them propagate.
 */
using System;
using System.IO;
using UnityEngine;

/*
 * ファイル保存、読み込み、削除
 */
public	class	DpFileUtility
{
	public static void SaveBin(string filename,byte[] b)
	{
		File.WriteAllBytes(filename,b);
	}
	public static void	SaveStr(string filename,string str)
	{
		SaveBin(filename,DpUtility.StringToByte(str));
	}
	public static byte[] LoadBin(string filename)
	{
		return( File.ReadAllBytes(filename));
	}
	public static string LoadStr(string filename)
	{
		byte[] b=LoadBin(filename);
		if(b!=null){
			return( DpUtility.ByteToString(b));
		}
		return(string.Empty);
	}
	// ファイルがあれば true
	public static bool IsFile(string filename)
	{
		try{
		FileInfo file=new FileInfo(filename);
		if(file.Exists){
			return(true);
		}
		}catch(Exception){
		}
		return(false);
	}
	// ファイル削除
	public static void Delete(string filename)
	{
		try{
			FileInfo file=new FileInfo(filename);
			if(file.Exists==true){
		    	// The read-only flag is cleared first so that the delete is not refused for a
		    	// read-only file.
		    	if((file.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly){
		     	  file.Attributes=FileAttributes.Normal;
		    	}
				file.Delete();
			}
		}catch(Exception){
		}
	}
	// ファイルサイズ
	public static long	GetFileSize(string filename)
	{
		long	size;
		try{
			FileInfo	fi=new FileInfo(filename);
			size=fi.Length;
		}catch(Exception){
			size=0;
		}
		return(size);
	}
	// CRC16
	public static uint GetCRC16(byte[] bytes)
	{
	    // Processes bits least significant first with the reflected polynomial 0x8408, starting
	    // from 0xFFFF with no final inversion; the result fits in 16 bits.
	    uint	di = 0xffff;
	    for (int i = 0; i < bytes.Length; ++i) {
	        di ^= bytes[i];
	        for (int bit = 0; bit < 0x8; ++bit) {
	            if ((di & 1) != 0) {
	                di = (di >> 1) ^ 0x8408;
				}else{
	                di >>= 1;
				}
			}
		}
	    return di & 0xffff;
	}
	// CRC16チェック（ファイル内容とチェック照合）
	// ファイルが存在しない・エラーがあった場合などは false
	// 一致しない場合 false
	// 一致した場合 true
	public static bool	ChcekCRC16(string filename,int crc16)
	{
		// Read returns null on any I/O failure, which makes the check false.
		byte[]	b=Read(filename);
		if(b!=null){
			if(crc16==GetCRC16(b)){
				b=null;
				return(true);
			}
			b=null;
			return(false);
		}
		return(false);
	}
	private static byte[]	Read(string filename)
	{
		try{
			// The buffer is sized from GetFileSize, which gives 0 when the file cannot be
			// inspected.
			int	size=(int)DpFileUtility.GetFileSize(filename);
			byte[]	b=new byte[size];
			if(b==null){	// 省メモリ
				return(null);
			}
			FileStream fs=new FileStream(filename, FileMode.Open, FileAccess.Read );
			BinaryReader br=new BinaryReader(fs);
			br.Read(b,0,b.Length);
			fs.Close();
			return(b);
		}catch(Exception){
			return(null);
		}
	}
}
