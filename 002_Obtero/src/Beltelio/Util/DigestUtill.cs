/*
 * Computes HMAC-SHA256 and returns it as a hex string. The string overloads encode data and key as
 * UTF-8 and hand off to the byte overload. That overload hashes the data and passes the 32-byte
 * result to ByteArrayToHexString, which gives 64 lowercase hex digits.
 */
using System.Security.Cryptography;
using System.Text;

namespace Beltelio.Util
{
	/// <summary>
	/// ダイジェスト計算
	/// </summary>
	public static class DigestUtill
	{
		/// <summary>
		/// byte[]型のデータを16進数表記のStringに変換する。
		/// </summary>
		/// <param name="data">byte型のデータ列</param>
		/// <param name="upper">大文字で返すか？</param>
		/// <returns>16進数表記のString</returns>
		static string ByteArrayToHexString(byte[] data, bool upper = false)
		{
			string ReturnString = string.Empty;

			// X2 or x2 writes each byte as exactly two digits (0x0A -> "0a"), so the output is
			// always twice the byte count in length; the 0 alignment adds no padding.
			string Format = upper ? "{0,0:X2}" : "{0,0:x2}";

			foreach (byte num in data)
				ReturnString += string.Format(Format, num);

			return ReturnString;
		}

		/// <summary>
		/// HMAC（ハッシュベースのメッセージ認証コード）を計算する。
		/// </summary>
		/// <param name="data">計算するデータ</param>
        /// <param name="key">秘密鍵？</param>
		/// <returns>計算後文字列</returns>
        public static string HmacSha256Hex(string data, byte[] key)
        {
            return HmacSha256Hex(Encoding.UTF8.GetBytes(data), key);
        }

        /// <summary>
        /// HMAC（ハッシュベースのメッセージ認証コード）を計算する。
        /// </summary>
        /// <param name="data">計算するデータ</param>
        /// <param name="key">秘密鍵？</param>
        /// <returns>計算後文字列</returns>
        public static string HmacSha256Hex(string data, string key)
        {
            return HmacSha256Hex(Encoding.UTF8.GetBytes(data), Encoding.UTF8.GetBytes(key));
        }
        /// <summary>
        /// HMAC（ハッシュベースのメッセージ認証コード）を計算する。
        /// </summary>
        /// <param name="data">計算するデータ</param>
        /// <param name="key">秘密鍵？</param>
        /// <returns>計算後文字列</returns>
        public static string HmacSha256Hex(byte[] data, byte[] key)
        {
            HMACSHA256 hmac = new HMACSHA256(key);
            byte[] buf = hmac.ComputeHash(data);
            // upper keeps its default, so the digest is always lowercase hex.
            return ByteArrayToHexString(buf);
        }
    }
}
