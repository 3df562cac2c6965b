/*
 * String helpers: cryptographically random alphanumeric strings, Base64 of encoded text, a
 * char-wise XOR mask, camel-to-snake conversion, compression round trips through CompressUtil,
 * fixed-length splitting, full-width digits, and trimming NGUI label text until it fits a size.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Beltelio.Util
{
	public static class StringUtil
	{
		private static char[] C = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789".ToCharArray();
		/// <summary>
		/// Must equal the length of C, because the rejection bound in GenerateRandom is built from
		/// it.
		/// </summary>
		private static int CLength = 62;

		/// <summary>
		/// One shared generator serves every call.
		/// </summary>
		private static RandomNumberGenerator r = new RNGCryptoServiceProvider();

		/// <summary>
		/// 指定した文字数のランダムな文字列を返す。
		/// </summary>
		/// <param name="n">文字数</param>
		/// <returns>s作製した文字列</returns>
		public static string GenerateRandom(int n)
		{
			StringBuilder sb = new StringBuilder();
			byte[] buffer = new byte[1];
			// An n of 0 or less returns an empty string.
			for (int i = 0; i < n; i++)
			{
				int index;
				// Rejection sampling: 256 / 62 = 4, so bytes 0-247 are kept and 248-255 are drawn
				// again. Each of the 62 characters then maps from exactly four byte values and is
				// equally likely.
				do
				{
					r.GetBytes(buffer);
					index = buffer[0];
				} while (index >= CLength * (256 / CLength));
				sb.Append(C[index % CLength]);
			}

			return sb.ToString();
		}

		/// <summary>
		/// UTF8で文字列をBase64エンコード
		/// </summary>
		public static string EncodeBase64(String str)
		{
			// Example: "abc" -> "YWJj".
			return EncodeBase64(str, System.Text.Encoding.GetEncoding("utf-8"));
		}
		public static string EncodeBase64(String str, System.Text.Encoding e)
		{
			return Convert.ToBase64String(e.GetBytes(str));
		}

		/// <summary>
		/// 2つの文字列のXORを行う
		/// </summary>
		public static string XOR(string data, string mask)
		{
			char[] dataBuffer = data.ToCharArray();
			char[] maskBuffer = mask.ToCharArray();

			int dataLength = dataBuffer.Length;
			int maskLength = maskBuffer.Length;

			int _valueA;
			int _valueB;

			List<char> result = new List<char>();

			for (int i = 0; i < dataLength; ++i)
			{
				_valueA = dataBuffer[i];
				// The output has the data's length, and characters past the end of the mask pass
				// through unchanged (XOR 0). Example: 'A' (0x41) ^ 'a' (0x61) = 0x20, a space. XOR
				// with the same mask again restores the data.
				_valueB = (i < maskLength) ? maskBuffer[i] : 0;

				result.Add((char)(_valueA ^ _valueB));
			}

			return new string(result.ToArray());
		}

		/// <summary>
		/// キャメルケースの文字列をスネークケースに変換します。
		/// </summary>
		public static string CamelToSnake(string camelStr)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < camelStr.Length; i++)
			{
				Char c = camelStr[i];
				if (Char.IsUpper(c))
				{
					c = Char.ToLower(c);
					bool isLowerBefore = i > 0 && Char.IsLower(camelStr[i - 1]);
					bool isUpperBefore = i > 0 && Char.IsUpper(camelStr[i - 1]);
					bool isLowerAfter = i < camelStr.Length - 1 && Char.IsLower(camelStr[i + 1]);
					// An underscore goes before an uppercase letter that follows a lowercase one,
					// or that ends a run of capitals before a lowercase letter. Examples: "userID"
					// -> "user_id", "HTTPServer" -> "http_server"; a leading capital just becomes
					// lowercase.
					if (isLowerBefore || (isUpperBefore && isLowerAfter))
					{
						sb.Append('_');
					}
				}
				sb.Append(c);
			}
			return sb.ToString();
		}

		/// <summary>
		/// テキストをバイトデータに変換し圧縮する
		/// </summary>
		/// <remarks>
		/// 現状はUTF8 => gzip
		/// </remarks>
		/// <param name="text">圧縮対象テキスト</param>
		/// <returns>圧縮済byte列</returns>
		public static byte[] TextToCompressedData(string text)
		{
			var textBytes = Encoding.UTF8.GetBytes(text);
			// CompressedDataToText reverses this, including the UTF-8 step.
			return CompressUtil.Compress(textBytes);
		}

		/// <summary>
		/// バイトデータをテキストに展開する
		/// </summary>
		/// <remarks>
		/// 現状はgzip => UTF8
		/// </remarks>
		/// <param name="compressedData">圧縮済byte列</param>
		/// <returns>テキスト</returns>
		public static string CompressedDataToText(byte[] compressedData)
		{
			var r = CompressUtil.Decompress(compressedData);
			return Encoding.UTF8.GetString(r);
		}

		/// <summary>
		/// 文字列を読み込む際にUI上の都合上「文字の途中」で改行をはさみたい場合がある。
		/// その際には指定文字数でスプリットしてリストを返す。
		/// </summary>
		/// <param name="str">分割対象文字列</param>
		/// <param name="length">最大文字数</param>
		public static List<string> SplitWithLength(string str, int length)
		{
			List<string> result = new List<string>();

			// length must be positive for the loop to end. Example: "abcdefg" with 3 -> "abc",
			// "def", "g"; an empty string gives an empty list.
			for (int i = 0; i * length < str.Length; i++)
				result.Add(str.Substring(i * length, Math.Min(length, str.Length - (i * length))));

			return result;
		}
		
		/// <summary>
		/// strUtil.StrConvNumToWide
		/// 半角数字を全角に変換
		/// 例：1 → １
		/// </summary>
		public static string StrConvNumToWide(int num)
		{
			string _num = num.ToString("D");
			var _numChanged = new char[_num.Length];

			for (int i = 0; i < _num.Length; i++)
			{
				// Each character is shifted by its distance from '0' into the full-width block
				// starting at U+FF10, so 12 -> "１２"; a '-' lands on U+FF0D, the full-width
				// hyphen-minus.
				_numChanged[i] = (char)((_num[i] - '0') + '\uFF10');
			}

			return new string(_numChanged);
		}

		/// <summary>
		/// labelの高さが上限を超えたら、末尾から文字を削って「…」を加えしめる
		/// </summary>
		public static void SetLabelUseEllipsis(string text, UILabel label, int max)
		{
			// Height is tested for labels that grow downward and width for labels that grow
			// freely; any other overflow mode leaves label.text untouched.
			if (label.overflowMethod == UILabel.Overflow.ResizeHeight)
			{
				StringBuilder sb = new StringBuilder();
				sb.Append(text);
				label.text = sb.ToString();

				// Relies on label.height updating when text is assigned. Each pass cuts one
				// character and appends "...", and when all text is gone only "..." remains.
				while (label.height > max)
				{
					if (sb.Length == 0)
					{
						label.text = HORIZONTAL_ELLIPSIS;
						break;
					}
					sb.Remove(sb.Length - 1, 1);
					label.text = sb.ToString() + HORIZONTAL_ELLIPSIS;
				}
			}
			else if (label.overflowMethod == UILabel.Overflow.ResizeFreely)
			{
				StringBuilder sb = new StringBuilder();
				sb.Append(text);
				label.text = sb.ToString();

				while (label.width > max)
				{
					if (sb.Length == 0)
					{
						label.text = HORIZONTAL_ELLIPSIS;
						break;
					}
					sb.Remove(sb.Length - 1, 1);
					label.text = sb.ToString() + HORIZONTAL_ELLIPSIS;
				}
			}
		}
		/// <summary>
		/// Three periods rather than the single ellipsis character.
		/// </summary>
		static string HORIZONTAL_ELLIPSIS = "...";
	}
}
