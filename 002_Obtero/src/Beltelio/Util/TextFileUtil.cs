using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace Beltelio.Util {
    public class TextFileUtil {

		/// <summary>
		/// Root for the relative paths used by ReadFromFile and WriteToFile.
		/// Application.persistentDataPath is read again on each access.
		/// </summary>
		private static string _persistentDataPath{
			get{
				return Application.persistentDataPath;
			}
		}


        /// <summary>
        /// ファイル存在Flagを返す
        /// </summary>
		public static bool IsExist( string fullPath )
		{
			return File.Exists( fullPath );
		}

		/// <summary>
		/// 空のファイルを作る
		/// </summary>
		public static bool CreateNewFile( string fullPath )
		{
			// The parent folder is created first so that File.Create does not fail on a folder
			// that does not exist yet.
			string directory = Directory.GetParent( fullPath ).FullName;
			if ( !Directory.Exists( directory ) ){
				Directory.CreateDirectory( directory );
			}
			
			// An existing file is left as it is and the method returns false, so true means this
			// call created the file.
			if ( !File.Exists( fullPath ) ) {
				var fs = File.Create( fullPath );
				// File.Create returns an open FileStream. Closing it releases the handle so later
				// writers can open the file.
				fs.Close();
				return true;
			}
			else { 
				return false;
			}
		}

        /// <summary>
        /// Documents下のファイルを全て削除する
        /// </summary>
		public static void DeleteDocumentDirectoryFiles()
		{
			// DocumentPath creates the folder on first use, so GetFiles does not throw. Only
			// top-level files are deleted; subfolders and their contents stay.
			var filePaths = Directory.GetFiles( DocumentPath() );
			
			foreach( var filePath in filePaths ) {
				File.Delete( filePath );
			}
		}

		/// <summary>
		/// Documentフォルダ内のファイルを削除
		/// </summary>
        /// <param name="fileName">削除したいファイルの名前</param>
        public static void DeleteDocumentDirectoryFile(string fileName)
        {
            // The path comes from JsonExporter.GetFilePath, not from DocumentPath. File.Delete
            // does nothing when the file does not exist.
            File.Delete(JsonExporter.GetFilePath(fileName));
        }
		/// <summary>
		/// テキストファイルをアセットから読み込む
		/// </summary>
		/// <returns>行ごとの文字列リスト</returns>
		public static List<string> ReadFromTextObject( TextAsset textAsset ) {

			StringReader reader = null;

			// Callers must check for null before using the list.
			if ( textAsset == null ) {
				Debug.LogError( "TextAsset null" );
				return null;
			}

			reader = new StringReader( textAsset.text );

			if ( reader == null ) {
				textAsset = null;
				Debug.LogError( textAsset.name + " not readable" );
				return null;
			}

			List<string> stringList = new List<string>();
			string tempStr = string.Empty;
			
			// ReadLine strips the line breaks, and a trailing newline adds no empty entry. For
			// example, "a\nb\n" gives ["a", "b"].
			while ( ( tempStr = reader.ReadLine() ) != null )
			{
				stringList.Add( tempStr );
			}
			
			reader.Close();
			reader = null;
			return stringList;
		}
		
		/// <summary>
		/// テキストファイルを読み込む
		/// </summary>
		/// <returns>行ごとの文字列リスト</returns>
		public static List<string> ReadFromResources( string filePath ) {
			
			StringReader reader = null;
			
			// Resources.Load takes a path relative to a Resources folder, without the file
			// extension.
			TextAsset textAsset = ( TextAsset )Resources.Load( filePath, typeof( TextAsset ) );
			if ( textAsset == null ) {
				Debug.LogError( filePath + " not found" );
				return null;
			}

			reader = new StringReader( textAsset.text );
			
			if ( reader == null ) {
				textAsset = null;
				Debug.LogError( filePath + " not readable" );
				return null;
			}

			List<string> stringList = new List<string>();
			string tempStr = string.Empty;
			
			while ( ( tempStr = reader.ReadLine() ) != null )
			{
				stringList.Add( tempStr );
			}
			
			reader.Close();
			reader = null;
			return stringList;
		}
		

        /// <summary>
        /// テキストファイルを読み込む
        /// </summary>
        /// <returns>行ごとの文字列リスト</returns>
		public static List<string> ReadFromFile( string filePath )
		{
			FileInfo fileInfo = null;
			StreamReader reader = null;
			
			// For example, filePath "save/data.txt" becomes "<persistentDataPath>/save/data.txt".
			fileInfo = new FileInfo( _persistentDataPath + "/" + filePath );
			
			// OpenText reads the file as UTF-8. A missing file leaves reader null and falls into
			// the error branch below.
			if ( fileInfo != null && fileInfo.Exists )
			{
				reader = fileInfo.OpenText();
			}
			
			if ( reader == null ) {
				Debug.LogError( _persistentDataPath + "/" + filePath + " not found or not readable" );
				return null;
			}
			List<string> stringList = new List<string>();
			string tempStr = string.Empty;

			while ( ( tempStr = reader.ReadLine() ) != null )
			{
				stringList.Add( tempStr );
			}

			reader.Close();
			
			reader = null;
			fileInfo = null;
			
			return stringList;
		}
		
		
		
        /// <summary>
        /// URLフォルダ内のファイルを読み込んで文字列にする
        /// </summary>
        /// <returns>行ごとの文字列リスト</returns>
        public static List<string> ReadFromUrl(string url)
        {
            var req = (HttpWebRequest)HttpWebRequest.Create(url);

            // GetResponse blocks the calling thread until the server answers. It throws a
            // WebException on failed requests or error status codes instead of returning.
            var result = req.GetResponse();

            // HaveResponse is checked once GetResponse has been called.
            if(req.HaveResponse == false)
            {
                return null;
            }

            var stream = result.GetResponseStream();


            var sr = new StreamReader(stream);

			if ( sr == null ) {
				Debug.LogError( url + " not found or not readable" );
			} else {
				List<string> stringList = new List<string>();
				string tempStr = string.Empty;
				
				// Lines are split the same way as in the other line readers.
				while ( ( tempStr = sr.ReadLine() ) != null )
				{
					stringList.Add( tempStr );
				}
			    return stringList;
			}


            return null;
        }
		
        /// <summary>
        /// ファイルを書き出し
        /// </summary>
		public static void WriteToFile( string filePath, List<string> stringList ) {
			
			// The StreamWriter overwrites any existing file. It throws if the folder under
			// persistentDataPath does not exist. Each entry gets its own newline, so ReadFromFile
			// gives back the same list.
			using ( StreamWriter sw = new StreamWriter( _persistentDataPath + "/" + filePath ) ) {
				foreach ( string textLine in stringList ) {
					sw.WriteLine( textLine );
				}
				sw.Close();
			}
		}
		
        /// <summary>
        /// キャッシュパス取得
        /// </summary>
		public static string CachePath() {
			// Created on the first call and returned as-is afterwards.
			string cacheDirectoryPath = _persistentDataPath + "/Caches";
			if (!Directory.Exists( cacheDirectoryPath )) {
				Directory.CreateDirectory( cacheDirectoryPath );
			}
			return cacheDirectoryPath;
		}

        /// <summary>
        /// ドキュメントパス取得
        /// </summary>
		public static string DocumentPath() {
			// Also the folder that DeleteDocumentDirectoryFiles empties.
			string documentDirectoryPath = _persistentDataPath + "/Documents";
			if (!Directory.Exists( documentDirectoryPath )) {
				Directory.CreateDirectory( documentDirectoryPath );
			}
			return documentDirectoryPath;
		}
		//---------------------------------------------------------------------------

        
		/// <summary>
		/// テキストファイルを全体を一挙に読み込む
		/// </summary>
		/// <returns>ファイル全体の文字列</returns>
		public static string ReadAllFromFile( string fullPath )
		{
			FileInfo fileInfo = null;
			StreamReader reader = null;
			
			fileInfo = new FileInfo( fullPath );
			
			if ( fileInfo != null && fileInfo.Exists ) {
				reader = fileInfo.OpenText();
			}
			
			if ( reader == null ) {
				Debug.LogError( fullPath + " not found or not readable" );
				return null;
			}
			
			// ReadToEnd keeps the line breaks, unlike the line-list readers above.
			string text = reader.ReadToEnd();
			reader.Close();
			
			reader = null;
			fileInfo = null;
			
			return text;
		}
		
		
		
        /// <summary>
        /// テキストファイルを全体を一挙に書き出し
        /// </summary>
		public static void WriteAllToFile( string fullPath, string text ) {
			
			FileInfo fileInfo = null;
			
			fileInfo = new FileInfo( fullPath );
			
			if ( fileInfo != null ) {
				// CreateText creates the file, or truncates an existing one, and writes UTF-8. The
				// parent folder must already exist.
				using ( StreamWriter sw = fileInfo.CreateText() ) {
					sw.Write( text );
					sw.Close();
				}
			}
		}
		
		//---------------------------------------------------------------------------

        /// <summary>
        /// Resources内テキストファイルを全体を一挙に読み込んで文字列にする
        /// </summary>
        /// <returns>ファイル全体の文字列</returns>
		public static string ReadAllFromResource( string filePath ) {
			
			TextAsset textAsset = ( TextAsset )Resources.Load( filePath, typeof( TextAsset ) );
			if ( textAsset == null ) {
				Debug.LogError( filePath + " not found" );
				return null;
			}
			// Returns the whole text, where ReadFromResources splits it into lines.
			return textAsset.text;
		}


        /// <summary>
        ///圧縮したファイルを読み込んでstringに変換して返してやる
        /// </summary>
        /// <returns>圧縮された文字列</returns>
        public static string ReadTextFromCompressFile(string filePath)
        {
            byte[] bytes = CompressUtil.ReadFromCompressedFile(filePath);

            // The bytes are decoded as UTF-8 to match the encoding used by
            // WriteTextToCompressFile.
            string text = System.Text.Encoding.UTF8.GetString(bytes);

            return text;
        }
        /// <summary>
        ///stringで貰ったtextをbyte[]に変換して圧縮したファイルを書き出す
        /// </summary>
        public static void WriteTextToCompressFile(string filePath, string text)
        {
            // The string is encoded as UTF-8 before compression, so ReadTextFromCompressFile can
            // decode it back.
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
            CompressUtil.WriteToCompressedFile(filePath, bytes);
        }

        /// <summary>
        /// StreamingAssetsからファイル取得
        /// </summary>
        public static WWW ReadFromStreamingAssets(string fileName)
        {

            string path = Application.streamingAssetsPath + "/" + fileName;

            // WWW loads in the background. The caller must yield on it or wait for isDone before
            // reading its text or bytes.
            return new WWW(path);

        }



	}
}
