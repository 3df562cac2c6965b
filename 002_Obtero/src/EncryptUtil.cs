/*
 * Encrypts text to Base64 and back with Triple DES keyed by the MD5 digest of a passphrase. Both
 * methods derive the key the same way, use ECB mode with PKCS7 padding and encode text as UTF-8.
 * DecryptString therefore reverses EncryptString only when given the same passphrase.
 */
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// http://msdn.microsoft.com/ja-jp/library/system.security.cryptography.tripledescryptoserviceprovider(v=vs.80).aspx
/// </summary>
public class EncryptUtil
{

	/// ============ 暗号化 =============
	public static string EncryptString(string Message, string Passphrase)
	{
		byte[] Results;
		UTF8Encoding UTF8 = new UTF8Encoding();

		MD5CryptoServiceProvider HashProvider = new MD5CryptoServiceProvider();
		// MD5 yields 16 bytes, which TripleDES accepts as a two-part key.
		byte[] TDESKey = HashProvider.ComputeHash(UTF8.GetBytes(Passphrase));

		TripleDESCryptoServiceProvider TDESAlgorithm = new TripleDESCryptoServiceProvider();
		TDESAlgorithm.Key = TDESKey;
		// ECB takes no IV, so the same message and passphrase always give the same output.
		TDESAlgorithm.Mode = CipherMode.ECB;
		TDESAlgorithm.Padding = PaddingMode.PKCS7;

		byte[] DataToEncrypt = UTF8.GetBytes(Message);

		try
		{
			ICryptoTransform Encryptor = TDESAlgorithm.CreateEncryptor();

			Results = Encryptor.TransformFinalBlock(DataToEncrypt, 0, DataToEncrypt.Length);
		}
		finally
		{
			// Clears key material in both providers whether or not the transform threw.
			TDESAlgorithm.Clear();
			HashProvider.Clear();
		}

		return System.Convert.ToBase64String(Results);

	}

	/// ============ 復号化 =============
	public static string DecryptString(string Message, string Passphrase)
	{
		byte[] Results;
		UTF8Encoding UTF8 = new UTF8Encoding();

		MD5CryptoServiceProvider HashProvider = new MD5CryptoServiceProvider();
		byte[] TDESKey = HashProvider.ComputeHash(UTF8.GetBytes(Passphrase));

		TripleDESCryptoServiceProvider TDESAlgorithm = new TripleDESCryptoServiceProvider();
		TDESAlgorithm.Key = TDESKey;
		TDESAlgorithm.Mode = CipherMode.ECB;
		TDESAlgorithm.Padding = PaddingMode.PKCS7;

		// Input that is not valid Base64 throws FormatException here.
		byte[] DataToDecrypt = System.Convert.FromBase64String(Message);

		try
		{
			ICryptoTransform Decryptor = TDESAlgorithm.CreateDecryptor();

			Results = Decryptor.TransformFinalBlock(DataToDecrypt, 0, DataToDecrypt.Length);
		}
		finally
		{
			TDESAlgorithm.Clear();
			HashProvider.Clear();
		}
		return UTF8.GetString(Results);
	}

}
