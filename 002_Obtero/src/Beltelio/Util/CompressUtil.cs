using System;
using System.IO;
using System.IO.Compression;

namespace Beltelio.Util
{
	/// <summary>
	/// gzip compression of byte data, in memory and to files.
	/// </summary>
	public static class CompressUtil
	{
		public static byte[] Compress(byte[] data)
		{
			using (var output = new MemoryStream())
			{
				using (var gzip = new GZipStream(output, CompressionMode.Compress))
				{
					gzip.Write(data, 0, data.Length);
				}
				return output.ToArray();
			}
		}

		public static byte[] Decompress(byte[] compressedData)
		{
			using (var input = new MemoryStream(compressedData))
			using (var gzip = new GZipStream(input, CompressionMode.Decompress))
			using (var output = new MemoryStream())
			{
				gzip.CopyTo(output);
				return output.ToArray();
			}
		}

		/// <summary>
		/// Writes the data gzip-compressed, creating the folder and replacing the file.
		/// </summary>
		public static void WriteToCompressedFile(string filePath, byte[] data)
		{
			string directory = Path.GetDirectoryName(filePath);
			if (!string.IsNullOrEmpty(directory))
			{
				Directory.CreateDirectory(directory);
			}
			File.WriteAllBytes(filePath, Compress(data));
		}

		public static byte[] ReadFromCompressedFile(string filePath)
		{
			return Decompress(File.ReadAllBytes(filePath));
		}
	}
}
