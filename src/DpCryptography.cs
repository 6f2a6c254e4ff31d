/*
 * Encrypts and decrypts whole byte arrays in one call with Rijndael. Every call builds a new
 * cipher from the three static settings, so a change to them holds for all later calls until
 * SetDefaultParam restores CBC, PKCS7 and a 128-bit block.
 */
using System.Security.Cryptography;

/// <summary>
/// 端末に保存するデータの暗号化(AES, CBC, PKCS7).
/// 鍵と IV の長さ(16 バイトなら AES-128)は呼び出し元が渡すものに従う.
/// </summary>
public static class DpCryptography
{
	private static CipherMode mode = CipherMode.CBC;
	private static PaddingMode padding = PaddingMode.PKCS7;
	private static int blockSize = 128;

	/// <summary>
	/// 暗号の設定を既定値に戻す.
	/// </summary>
	public static void SetDefaultParam()
	{
		mode = CipherMode.CBC;
		padding = PaddingMode.PKCS7;
		blockSize = 128;
	}

	public static byte[] Encrypt(byte[] data, byte[] key, byte[] iv)
	{
		using (RijndaelManaged aes = Create(key, iv))
		using (ICryptoTransform encryptor = aes.CreateEncryptor())
		{
			// TransformFinalBlock handles and pads the whole input at once, so a 20-byte input
			// with PKCS7 and 16-byte blocks becomes 32 bytes of ciphertext.
			return encryptor.TransformFinalBlock(data, 0, data.Length);
		}
	}

	public static byte[] Decrypt(byte[] data, byte[] key, byte[] iv)
	{
		using (RijndaelManaged aes = Create(key, iv))
		using (ICryptoTransform decryptor = aes.CreateDecryptor())
		{
			return decryptor.TransformFinalBlock(data, 0, data.Length);
		}
	}

	private static RijndaelManaged Create(byte[] key, byte[] iv)
	{
		RijndaelManaged aes = new RijndaelManaged();
		aes.BlockSize = blockSize;
		aes.Mode = mode;
		aes.Padding = padding;
		aes.Key = key;
		aes.IV = iv;
		return aes;
	}
}
