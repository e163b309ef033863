/*
 * Provides static helpers for a time-windowed checksum and for symmetric byte encryption.
 * GetCheckSum chains TimeStamp, SHA1 and HMACSHA1Base64, keying an HMAC with the input's SHA-1
 * digest and signing the current 30-second window number. The 3DES and AES overloads only pick a
 * key encoding, a byte length and a padding mode. They then hand off to Encrypt3DES_ECB,
 * Decrypt3DES_ECB or EncryptAES_ECB, each of which builds a new cipher per call. On a null or
 * empty source, byte overloads return false with a null output and string wrappers return
 * string.Empty; no state is kept between calls.
 */
using System;
using System.Security.Cryptography;
using System.Text;
public class MySecurity
{
	/// <summary>
	/// 取得時間戳記
	/// </summary>
	public static int TimeStamp(float addHour)
	{
		// Seconds between the Unix epoch and the current UTC time shifted by addHour hours; the
		// epoch value has Unspecified kind, but Subtract compares raw ticks, so it acts as UTC.
		var dt0 = new DateTime(1970, 1, 1);
		var dt1 = DateTime.UtcNow.AddHours(addHour);
		TimeSpan ts = dt1.Subtract(dt0);
		// Convert.ToInt32 rounds to the nearest whole second, halves to even, and throws
		// OverflowException once the total exceeds Int32.MaxValue; addHour of 1.5f moves the
		// result 5400 seconds later.
		return Convert.ToInt32(ts.TotalSeconds);
	}
	#region SHA1
	/// <summary>
	/// Returns the 20-byte SHA-1 digest, or null for null input; an empty array is not refused and
	/// yields the digest of zero bytes.
	/// </summary>
	public static byte[] SHA1(byte[] sourceData)
	{
		if(sourceData == null)
		{
			return null;
		}
		SHA1 sha1 = new SHA1CryptoServiceProvider();
		return sha1.ComputeHash(sourceData);
	}

	public static string SHA1Base64(byte[] sourceData)
	{
		// A null source reaches Convert.ToBase64String as null, which throws
		// ArgumentNullException; a 20-byte digest becomes 28 Base64 characters.
		return Convert.ToBase64String(SHA1(sourceData));
	}

	public static string HMACSHA1Base64(byte[] sourceBytes, byte[] keyBytes)
	{
		// Either argument null yields string.Empty rather than null or an exception.
		if(sourceBytes == null || keyBytes == null)
		{
			return string.Empty;
		}
		// HMAC accepts a key of any length: keys over 64 bytes are hashed first, and shorter ones,
		// such as the 20-byte digest from GetCheckSum, are zero-padded to the 64-byte block.
		HMACSHA1 hmac = new HMACSHA1 {Key = keyBytes};
		byte[] checkSum = hmac.ComputeHash(sourceBytes);
		return Convert.ToBase64String(checkSum);
	}

	/// <summary>
	/// 取得登入編輯器驗證帳號用的checksum
	/// </summary>
	public static string GetCheckSum(byte[] sourceData)
	{
		// Unlike SHA1, an empty array is refused here as well as null.
		if(sourceData == null || sourceData.Length == 0)
		{
			return string.Empty;
		}
		// Integer division turns the Unix time into a 30-second window number whose decimal text
		// is the message: at 1000000015 seconds the key string is "33333333", unchanged until
		// 1000000020.
		string key = string.Empty + TimeStamp(0.0f) / 30;
		// The roles are reversed from the usual HMAC use: the digest of sourceData is the key and
		// the window text is the data, so two calls agree only for the same bytes within the same
		// window.
		return HMACSHA1Base64(Encoding.UTF8.GetBytes(key), SHA1(sourceData));
	}
	#endregion
	
	#region 3DES加密解密
	/// <summary>
	/// 加密3DES(ECB模式，密钥24位)字符串
	/// </summary>
	/// <param name="strSource">字符串</param>
	/// <param name="key">密钥</param>
	/// <returns>加密后的字符串</returns>
	public static string Encrypt3DES_ECB_PKCS7(string strSource, string key)
	{
		// Null and empty both short-circuit to string.Empty before any cipher work.
		if (string.IsNullOrEmpty(strSource) || string.IsNullOrEmpty(key))
		{
			return string.Empty;
		}
		byte[] target = null;
		// Here the key is encoded as UTF-8; 3DES accepts only 16- or 24-byte keys, so a key of 24
		// ASCII characters works, while other byte counts throw CryptographicException when Key is
		// set.
		Encrypt3DES_ECB_PKCS7(Encoding.UTF8.GetBytes(strSource), out target, Encoding.UTF8.GetBytes(key));
		// PKCS7 always adds 1 to 8 bytes: 5 input bytes give 8 cipher bytes (12 Base64 characters)
		// and 8 input bytes give 16 (24 characters).
		return Convert.ToBase64String(target);
	}

	/// <summary>
	/// 解密3DES(ECB模式，密钥24位)字符串
	/// </summary>
	/// <param name="strSource">字符串</param>
	/// <param name="key">密钥</param>
	/// <returns>解密后的字符串</returns>
	public static string Decrypt3DES_ECB_PKCS7(string strSource, string key)
	{
		if (string.IsNullOrEmpty(strSource) || string.IsNullOrEmpty(key))
		{
			return string.Empty;
		}
		byte[] target = null;
		// strSource must be Base64 text or FormatException is thrown; a wrong key usually fails
		// the PKCS7 padding check and throws CryptographicException.
		Decrypt3DES_ECB_PKCS7(Convert.FromBase64String(strSource), out target, Encoding.UTF8.GetBytes(key));
		return Encoding.UTF8.GetString(target);
	}

	/// <summary>
	/// 加密3DES(ECB模式，密钥24位)字符串
	/// </summary>
	/// <param name="strSource">字符串</param>
	/// <param name="key">密钥</param>
	/// <returns>加密后的字符串</returns>
	public static string Encrypt3DES_ECB_Zeros(string strSource, string key)
	{
		if (string.IsNullOrEmpty(strSource) || string.IsNullOrEmpty(key))
		{
			return string.Empty;
		}
		byte[] target = null;
		// Zero padding adds nothing to a length that is already a multiple of 8, so 8 input bytes
		// give 8 cipher bytes, while 10 give 16.
		Encrypt3DES_ECB_Zeros(Encoding.UTF8.GetBytes(strSource), out target, Encoding.UTF8.GetBytes(key));
		return Convert.ToBase64String(target);
	}

	/// <summary>
	/// 解密3DES(ECB模式，密钥24位)字符串
	/// </summary>
	/// <param name="strSource">原文</param>
	/// <param name="key">密钥</param>
	/// <returns>解密后的字符串</returns>
	public static string Decrypt3DES_ECB_Zeros(string strSource, string key)
	{
		if (string.IsNullOrEmpty(strSource) || string.IsNullOrEmpty(key))
		{
			return string.Empty;
		}
		byte[] target = null;
		Decrypt3DES_ECB_Zeros(Convert.FromBase64String(strSource), out target, Encoding.UTF8.GetBytes(key));
		// Zero padding is not removed by the cipher, so trailing NUL characters are trimmed; a
		// string that itself ended in NULs loses them too.
		return Encoding.UTF8.GetString(target).TrimEnd('\0');
	}

	/// <summary>
	/// 加密3DES字符串
	/// </summary>
	public static bool Encrypt3DES_ECB_PKCS7(byte[] sourceBytes, out byte[] targetBytes, string key)
	{
		if(IsArrayNullOrZero(sourceBytes))
		{
			targetBytes = null;
			return false;
		}
		// The string key is encoded as ASCII here, not UTF-8 as in the string wrappers, so
		// non-ASCII characters become '?' and the two paths derive different keys from the same
		// text.
		return Encrypt3DES_ECB(sourceBytes, out targetBytes, Encoding.ASCII.GetBytes(key), sourceBytes.Length, PaddingMode.PKCS7);
	}

	/// <summary>
	/// 加密3DES字符串
	/// </summary>
	public static bool Encrypt3DES_ECB_Zeros(byte[] sourceBytes, out byte[] targetBytes, string key)
	{
		if(IsArrayNullOrZero(sourceBytes))
		{
			targetBytes = null;
			return false;
		}
		return Encrypt3DES_ECB(sourceBytes, out targetBytes, Encoding.ASCII.GetBytes(key), sourceBytes.Length, PaddingMode.Zeros);
	}

	/// <summary>
	/// 加密3DES字符串，指定長度
	/// </summary>
	public static bool Encrypt3DES_ECB_PKCS7(byte[] sourceBytes, out byte[] targetBytes, string key, int length)
	{
		if(IsArrayNullOrZero(sourceBytes))
		{
			targetBytes = null;
			return false;
		}
		// length counts bytes from offset 0: bytes past it are ignored, and a length beyond
		// sourceBytes.Length makes TransformFinalBlock throw.
		return Encrypt3DES_ECB(sourceBytes, out targetBytes, Encoding.ASCII.GetBytes(key), length, PaddingMode.PKCS7);
	}
	/// <summary>
	/// 加密3DES字符串，指定長度
	/// </summary>
	public static bool Encrypt3DES_ECB_Zeros(byte[] sourceBytes, out byte[] targetBytes, string key, int length)
	{
		if(IsArrayNullOrZero(sourceBytes))
		{
			targetBytes = null;
			return false;
		}
		return Encrypt3DES_ECB(sourceBytes, out targetBytes, Encoding.ASCII.GetBytes(key), length, PaddingMode.Zeros);
	}

	/// <summary>
	/// 加密3DES字符串
	/// </summary>
	public static bool Encrypt3DES_ECB_PKCS7(byte[] sourceBytes, out byte[] targetBytes, byte[] keyBytes)
	{
		if(IsArrayNullOrZero(sourceBytes))
		{
			targetBytes = null;
			return false;
		}
		return Encrypt3DES_ECB(sourceBytes, out targetBytes, keyBytes, sourceBytes.Length, PaddingMode.PKCS7);
	}

	/// <summary>
	/// 加密3DES字符串
	/// </summary>
	public static bool Encrypt3DES_ECB_Zeros(byte[] sourceBytes, out byte[] targetBytes, byte[] keyBytes)
	{
		if(IsArrayNullOrZero(sourceBytes))
		{
			targetBytes = null;
			return false;
		}
		return Encrypt3DES_ECB(sourceBytes, out targetBytes, keyBytes, sourceBytes.Length, PaddingMode.Zeros);
	}

	/// <summary>
	/// 加密3DES字符串，指定長度
	/// </summary>
	public static bool Encrypt3DES_ECB_PKCS7(byte[] sourceBytes, out byte[] targetBytes, byte[] keyBytes, int length)
	{
		if(IsArrayNullOrZero(sourceBytes))
		{
			targetBytes = null;
			return false;
		}
		return Encrypt3DES_ECB(sourceBytes, out targetBytes, keyBytes, length, PaddingMode.PKCS7);
	}

	/// <summary>
	/// 加密3DES字符串，指定長度
	/// </summary>
	public static bool Encrypt3DES_ECB_Zeros(byte[] sourceBytes, out byte[] targetBytes, byte[] keyBytes, int length)
	{
		if(IsArrayNullOrZero(sourceBytes))
		{
			targetBytes = null;
			return false;
		}
		return Encrypt3DES_ECB(sourceBytes, out targetBytes, keyBytes, length, PaddingMode.Zeros);
	}

	/// <summary>
	/// 加密3DES字符串，指定長度
	/// </summary>
	public static bool Encrypt3DES_ECB(byte[] sourceBytes, out byte[] targetBytes, byte[] keyBytes, int length, PaddingMode padding)
	{
		// Also public, so it repeats the null/empty guard; an empty source never reaches the
		// cipher.
		if(IsArrayNullOrZero(sourceBytes))
		{
			targetBytes = null;
			return false;
		}
		// ECB enciphers each 8-byte block independently and uses no IV, so equal plaintext blocks
		// under one key give equal cipher blocks.
		TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
		des.Key		= keyBytes;
		des.Mode	= CipherMode.ECB;
		des.Padding = padding;
		ICryptoTransform transform = des.CreateEncryptor();
		targetBytes = transform.TransformFinalBlock(sourceBytes, 0, length);
		return true;
	}

	/// <summary>
	/// 解密 3DES字符串
	/// </summary>
	public static bool Decrypt3DES_ECB_PKCS7(byte[] sourceBytes, out byte[] targetBytes, string key)
	{
		if(IsArrayNullOrZero(sourceBytes))
		{
			targetBytes = null;
			return false;
		}
		// Ciphertext length must be a multiple of 8 for decryption, or TransformFinalBlock throws
		// CryptographicException.
		return Decrypt3DES_ECB(sourceBytes, out targetBytes, Encoding.ASCII.GetBytes(key), sourceBytes.Length, PaddingMode.PKCS7);
	}

	/// <summary>
	/// 解密 3DES字符串
	/// </summary>
	public static bool Decrypt3DES_ECB_Zeros(byte[] sourceBytes, out byte[] targetBytes, string key)
	{
		if(IsArrayNullOrZero(sourceBytes))
		{
			targetBytes = null;
			return false;
		}
		return Decrypt3DES_ECB(sourceBytes, out targetBytes, Encoding.ASCII.GetBytes(key), sourceBytes.Length, PaddingMode.Zeros);
	}

	/// <summary>
	/// 解密 3DES字符串，指定長度
	/// </summary>
	public static bool Decrypt3DES_ECB_PKCS7(byte[] sourceBytes, out byte[] targetBytes, string key, int length)
	{
		if(IsArrayNullOrZero(sourceBytes))
		{
			targetBytes = null;
			return false;
		}
		return Decrypt3DES_ECB(sourceBytes, out targetBytes, Encoding.ASCII.GetBytes(key), length, PaddingMode.PKCS7);
	}

	/// <summary>
	/// 解密 3DES字符串，指定長度
	/// </summary>
	public static bool Decrypt3DES_ECB_Zeros(byte[] sourceBytes, out byte[] targetBytes, string key, int length)
	{
		if(IsArrayNullOrZero(sourceBytes))
		{
			targetBytes = null;
			return false;
		}
		return Decrypt3DES_ECB(sourceBytes, out targetBytes, Encoding.ASCII.GetBytes(key), length, PaddingMode.Zeros);
	}

	/// <summary>
	/// 解密 3DES字符串
	/// </summary>
	public static bool Decrypt3DES_ECB_PKCS7(byte[] sourceBytes, out byte[] targetBytes, byte[] keyBytes)
	{
		if(IsArrayNullOrZero(sourceBytes))
		{
			targetBytes = null;
			return false;
		}
		return Decrypt3DES_ECB(sourceBytes, out targetBytes, keyBytes, sourceBytes.Length, PaddingMode.PKCS7);
	}

	/// <summary>
	/// 解密 3DES字符串
	/// </summary>
	public static bool Decrypt3DES_ECB_Zeros(byte[] sourceBytes, out byte[] targetBytes, byte[] keyBytes)
	{
		if(IsArrayNullOrZero(sourceBytes))
		{
			targetBytes = null;
			return false;
		}
		return Decrypt3DES_ECB(sourceBytes, out targetBytes, keyBytes, sourceBytes.Length, PaddingMode.Zeros);
	}

	/// <summary>
	/// 解密 3DES字符串，指定長度
	/// </summary>
	public static bool Decrypt3DES_ECB_PKCS7(byte[] sourceBytes, out byte[] targetBytes, byte[] keyBytes, int length)
	{
		if(IsArrayNullOrZero(sourceBytes))
		{
			targetBytes = null;
			return false;
		}
		return Decrypt3DES_ECB(sourceBytes, out targetBytes, keyBytes, length, PaddingMode.PKCS7);
	}

	/// <summary>
	/// 解密 3DES字符串，指定長度
	/// </summary>
	public static bool Decrypt3DES_ECB_Zeros(byte[] sourceBytes, out byte[] targetBytes, byte[] keyBytes, int length)
	{
		if(IsArrayNullOrZero(sourceBytes))
		{
			targetBytes = null;
			return false;
		}
		return Decrypt3DES_ECB(sourceBytes, out targetBytes, keyBytes, length, PaddingMode.Zeros);
	}

	/// <summary>
	/// 解密 3DES字符串，指定長度
	/// </summary>
	public static bool Decrypt3DES_ECB(byte[] sourceBytes, out byte[] targetBytes, byte[] keyBytes, int length, PaddingMode padding)
	{
		if(IsArrayNullOrZero(sourceBytes))
		{
			targetBytes = null;
			return false;
		}
		TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
		des.Key		= keyBytes;
		des.Mode	= CipherMode.ECB;
		des.Padding = padding;
		ICryptoTransform transform = des.CreateDecryptor();
		// PKCS7 padding is stripped from the result; with Zeros the result keeps its full block
		// length, trailing zeros included, which is why the Zeros string wrapper trims them.
		targetBytes = transform.TransformFinalBlock(sourceBytes, 0, length);
		return true;
	}
	#endregion

	#region AES加密解密
	/// <summary>
	/// 加密 AES字符串
	/// </summary>
	public static bool EncryptAES_ECB_PKCS7(byte[] sourceBytes, out byte[] targetBytes, byte[] keyBytes)
	{
		if(IsArrayNullOrZero(sourceBytes))
		{
			targetBytes = null;
			return false;
		}
		return EncryptAES_ECB(sourceBytes, out targetBytes, keyBytes, sourceBytes.Length, PaddingMode.PKCS7);
	}

	/// <summary>
	/// 加密 AES字符串
	/// </summary>
	public static bool EncryptAES_ECB_Zeros(byte[] sourceBytes, out byte[] targetBytes, byte[] keyBytes)
	{
		if(IsArrayNullOrZero(sourceBytes))
		{
			targetBytes = null;
			return false;
		}
		return EncryptAES_ECB(sourceBytes, out targetBytes, keyBytes, sourceBytes.Length, PaddingMode.Zeros);
	}

	/// <summary>
	/// 加密 AES字符串，指定長度
	/// </summary>
	public static bool EncryptAES_ECB_PKCS7(byte[] sourceBytes, out byte[] targetBytes, byte[] keyBytes, int length)
	{
		if(IsArrayNullOrZero(sourceBytes))
		{
			targetBytes = null;
			return false;
		}
		return EncryptAES_ECB(sourceBytes, out targetBytes, keyBytes, length, PaddingMode.PKCS7);
	}

	/// <summary>
	/// 加密 AES字符串，指定長度
	/// </summary>
	public static bool EncryptAES_ECB_Zeros(byte[] sourceBytes, out byte[] targetBytes, byte[] keyBytes, int length)
	{
		if(IsArrayNullOrZero(sourceBytes))
		{
			targetBytes = null;
			return false;
		}
		return EncryptAES_ECB(sourceBytes, out targetBytes, keyBytes, length, PaddingMode.Zeros);
	}

	/// <summary>
	/// 加密 AES字符串，指定長度
	/// </summary>
	public static bool EncryptAES_ECB(byte[] sourceBytes, out byte[] targetBytes, byte[] keyBytes, int length, PaddingMode padding)
	{
		if(IsArrayNullOrZero(sourceBytes))
		{
			targetBytes = null;
			return false;
		}
		// RijndaelManaged keeps its default 128-bit block, making this AES; Key must be 16, 24 or
		// 32 bytes, or setting it throws.
		RijndaelManaged rijndael	= new RijndaelManaged();
		rijndael.Key				= keyBytes;
		rijndael.Mode				= CipherMode.ECB;
		rijndael.Padding			= padding;
		ICryptoTransform transform	= rijndael.CreateEncryptor();
		// Blocks are 16 bytes here: 20 input bytes give 32 under either padding, while 16 give 32
		// with PKCS7 but 16 with Zeros.
		targetBytes					= transform.TransformFinalBlock(sourceBytes, 0, length);
		return true;
	}
	#endregion
	public static bool IsArrayNullOrZero<T>(T[] source)
	{
		// Generic so any element type works; a zero-length array counts the same as null.
		return source == null || source.Length == 0;
	}
}
