using UnityEngine;
using System;
using System.Security.Cryptography;

public class Utility
{
    /// <summary>
    /// Codes returned by IsAspect, which only ever returns ASPECT_HDPI, ASPECT_XHDPI or
    /// ASPECT_XXHDPI.
    /// </summary>
    public const int ASPECT_IOS1 = 0;
    public const int ASPECT_IOS2 = 1;
    public const int ASPECT_HDPI = 2;
	public const int ASPECT_XHDPI = 3;
	public const int ASPECT_XXHDPI = 4;
	public const int ASPECT_IOS3 = 5;

    // 最後にロードしたレベル名 
    static public string loadedLevelName = Application.loadedLevelName;

	/// <summary>
	/// b must already hold at least as many bytes as the UTF-8 form of str, e.g. 3 for "aé"; length
	/// receives that count.
	/// </summary>
	public static void StringToByte2(string str, ref byte[] b, ref int length)
    {
        // Encoding.UTF8.GetBytesメソッドで、byte型配列に変換
        byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(str);

        // 格納した数をコピー
        length = byteArray.Length;

        // 変換した配列を戻り値に代入
        for (int i = 0; i < length; i++)
        {
            b[i] = byteArray[i];
        }
    }

    /// <summary>
    /// Decodes only the first length bytes of b, so a buffer filled by StringToByte2 round-trips; a
    /// length of 0 gives an empty string.
    /// </summary>
    public static string ByteToString2(byte[] b, int length)
    {
        string s = string.Empty;

        // 入っていない場合何もしない
        if (length == 0)
        {
            return s;
        }

        // byte配列を渡す時に、不要な値まで格納されないように、
        // 指定したバイト数だけ格納するものに入れ替える
        byte[] byteArray = new byte[length];
        for (int i = 0; i < length; i++)
        {
            byteArray[i] = b[i];
        }

        // Encoding.UTF8.GetStringメソッドで、byte型配列を文字列に変換して返す
        s = System.Text.Encoding.UTF8.GetString(byteArray);

        return s;
    }

	public static int IsAspect ()
	{
		// Reduces width and height by their common divisor, e.g. 640x960 becomes 2x3 and 1080x1920
		// becomes 9x16 (divisor 120).
		int max = MaxKouyakusu(Screen.width, Screen.height);

		int x = Screen.width / max;
		int y = Screen.height / max;

		int type = ASPECT_XHDPI; // default
		// A 2:3 ratio is split on width: 640x960 is HDPI and 320x480 is XHDPI. Width:height is
		// taken as it is, so a landscape 960x640 reduces to 3x2 and gets the default.
		if (x == 2 && y == 3) {
			if (Screen.width > 500) {
				// iOS4
				type = ASPECT_HDPI;
			} else {
				// iOS3
				type = ASPECT_XHDPI;
			}
		} else if (x == 9 && y == 16) {
			type = ASPECT_XXHDPI;
		}

		return type;
	}

	/// <summary>
	/// Euclid's method by recursion: (640, 960) gives (960, 640), then (640, 320), then (320, 0),
	/// which returns 320.
	/// </summary>
	public static int MaxKouyakusu(int x, int y) {
        if (y == 0 ) {
            return x;
        }
        int i = MaxKouyakusu(y, x % y);
        return i;
    }

	/// <summary>
	/// LoadStrAes reads the written file back with the same key and IV strings.
	/// </summary>
	public static void SaveStrAes(string filename, string str)
	{
		string passkey = "PASSKEY_16_CHARS";
		string vkey    = "IVKEY_16_CHARS__";

		DpCryptography.SetDefaultParam();
		byte[] temp = DpCryptography.Encrypt(DpUtility.StringToByte(str), DpUtility.StringToByte(passkey), DpUtility.StringToByte(vkey));

		DpFileUtility.SaveBin(filename, temp);
	}

	public static string LoadStrAes(string filename)
	{
		string passkey = "PASSKEY_16_CHARS";
		string vkey    = "IVKEY_16_CHARS__";

		DpCryptography.SetDefaultParam();
		byte[] bin = DpFileUtility.LoadBin(filename);
		byte[] temp = DpCryptography.Decrypt(bin, DpUtility.StringToByte(passkey), DpUtility.StringToByte(vkey));
		return DpUtility.ByteToString(temp);
	}

	/// <summary>
	/// The cipher bytes are turned back into a string with DpUtility.ByteToString; DecryptStrAes
	/// starts from DpUtility.StringToByte on its input.
	/// </summary>
	public static string EncryptStrAes(string str)
	{
		string passkey = "PASSKEY_16_CHARS";
		string vkey    = "IVKEY_16_CHARS__";
		
		DpCryptography.SetDefaultParam();
		byte[] temp = DpCryptography.Encrypt(DpUtility.StringToByte(str), DpUtility.StringToByte(passkey), DpUtility.StringToByte(vkey));

		return DpUtility.ByteToString(temp);
	}

	public static string DecryptStrAes(string str)
	{
		string passkey = "PASSKEY_16_CHARS";
		string vkey    = "IVKEY_16_CHARS__";

		DpCryptography.SetDefaultParam();
		byte[] temp = DpCryptography.Decrypt(DpUtility.StringToByte(str), DpUtility.StringToByte(passkey), DpUtility.StringToByte(vkey));

		return DpUtility.ByteToString(temp);
	}

	/// <summary>
	/// Writes each cipher byte as two uppercase hex digits, e.g. the bytes 0x0A and 0xFF give
	/// "0AFF".
	/// </summary>
	public static string EncryptStrToIntAes(string str)
	{
		string passkey = "PASSKEY_16_CHARS";
		string vkey    = "IVKEY_16_CHARS__";

		DpCryptography.SetDefaultParam();
		byte[] temp = DpCryptography.Encrypt(DpUtility.StringToByte(str), DpUtility.StringToByte(passkey), DpUtility.StringToByte(vkey));

		string str2 = string.Empty;
		for (int i = 0; i < temp.Length; i++)
			str2 += string.Format("{0:X2}", temp[i]);

		return str2;
	}

	/// <summary>
	/// Reads the first 8 decrypted bytes as a UInt64 in the machine's byte order; fewer than 8
	/// bytes throws.
	/// </summary>
	public static UInt64 DecryptStrToIntAes(string str)
	{
		string passkey = "PASSKEY_16_CHARS";
		string vkey    = "IVKEY_16_CHARS__";

		DpCryptography.SetDefaultParam();
		byte[] temp = DpCryptography.Decrypt(DpUtility.StringToByte(str), DpUtility.StringToByte(passkey), DpUtility.StringToByte(vkey));
		return BitConverter.ToUInt64(temp, 0);
	}

	public static string GetUnicodeString(string unicodeString)
	{
		unicodeString = System.Text.RegularExpressions.Regex.Replace(unicodeString, @"\\u(?<code>[0-9a-fA-F]{4})",  new System.Text.RegularExpressions.MatchEvaluator(Replace));

		return unicodeString;
	}

	private static string Replace(System.Text.RegularExpressions.Match m)
	{
		int charCode = Convert.ToInt32(m.Groups["code"].Value, 16);
		return ((char)charCode).ToString();
	}

	/// <summary>
	/// Reads the first 4 bytes of DpUtility.StringToByte(str) as an Int32 and returns it as decimal
	/// text; fewer than 4 bytes throws.
	/// </summary>
	public static string StringToIntConvert(string str)
	{
		return BitConverter.ToInt32(DpUtility.StringToByte(str), 0).ToString();
	}
}
