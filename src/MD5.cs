/*
 * Encrypts and decrypts strings with AES (Rijndael, 128-bit block and key, CBC, PKCS7), producing
 * or reading Base64 text. Both methods derive the same 16-byte array from the static key and use
 * it as both key and IV, so Desencriptar reverses Encriptar.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public static class MD5
{
	public static string Encriptar(string data)
	{
		RijndaelManaged rijndaelManaged = new RijndaelManaged();
		rijndaelManaged.Mode = CipherMode.CBC;
		rijndaelManaged.Padding = PaddingMode.PKCS7;
		rijndaelManaged.KeySize = 128;
		rijndaelManaged.BlockSize = 128;
		byte[] bytes = Encoding.UTF8.GetBytes(MD5.key);
		// The UTF-8 key bytes are cut or zero-padded to 16: a 20-byte key keeps its first 16
		// bytes, a 10-byte key gets 6 zero bytes added.
		byte[] array = new byte[16];
		int num = bytes.Length;
		if (num > array.Length)
		{
			num = array.Length;
		}
		Array.Copy(bytes, array, num);
		rijndaelManaged.Key = array;
		rijndaelManaged.IV = array;
		ICryptoTransform cryptoTransform = rijndaelManaged.CreateEncryptor();
		byte[] bytes2 = Encoding.UTF8.GetBytes(data);
		return Convert.ToBase64String(cryptoTransform.TransformFinalBlock(bytes2, 0, bytes2.Length));
	}

	public static string Desencriptar(string data)
	{
		RijndaelManaged rijndaelManaged = new RijndaelManaged();
		rijndaelManaged.Mode = CipherMode.CBC;
		rijndaelManaged.Padding = PaddingMode.PKCS7;
		rijndaelManaged.KeySize = 128;
		rijndaelManaged.BlockSize = 128;
		// Text that is not valid Base64 throws FormatException here.
		byte[] array = Convert.FromBase64String(data);
		byte[] bytes = Encoding.UTF8.GetBytes(MD5.key);
		byte[] array2 = new byte[16];
		int num = bytes.Length;
		if (num > array2.Length)
		{
			num = array2.Length;
		}
		Array.Copy(bytes, array2, num);
		rijndaelManaged.Key = array2;
		rijndaelManaged.IV = array2;
		ICryptoTransform cryptoTransform = rijndaelManaged.CreateDecryptor();
		byte[] bytes2 = cryptoTransform.TransformFinalBlock(array, 0, array.Length);
		return Encoding.UTF8.GetString(bytes2);
	}

	private static string key = "YOUR_ENCRYPTION_KEY";
}
