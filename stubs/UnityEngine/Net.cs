// Stand-in for the Unity engine (a host program that can't be had here): WWW over HTTP and file://, WWWForm, and the bundle cache.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_http = new HttpClient();
		readonly CancellationTokenSource m_cts = new CancellationTokenSource();
		readonly Task m_task;
		byte[] m_bytes = new byte[0];
		string m_error;
		Dictionary<string, string> m_headers = new Dictionary<string, string>();
		Texture2D m_texture;
		AssetBundle m_bundle;
		string m_cacheFile;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form != null ? form.data : null, form != null ? form.headers : null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			m_task = Fetch(url, postData, headers);
		}
		WWW(string url, string cacheFile, bool fromCache)
		{
			this.url = url;
			m_cacheFile = cacheFile;
			m_task = fromCache ? ReadFile(cacheFile) : Fetch(url, null, null);
		}

		public string url { get; private set; }
		public bool isDone { get { return m_task.IsCompleted; } }
		/// <summary>
		/// Progress jumps from 0 to 1 when the task completes, with none of the in-between values
		/// Unity reports during a download; uploadProgress below does the same.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public float uploadProgress { get { return isDone ? 1f : 0f; } }
		public int bytesDownloaded { get { return isDone ? m_bytes.Length : 0; } }
		public string error { get { return isDone ? m_error : null; } }
		public byte[] bytes { get { return isDone ? m_bytes : new byte[0]; } }
		public string text
		{
			get
			{
				byte[] b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}
		public Dictionary<string, string> responseHeaders { get { return isDone ? m_headers : new Dictionary<string, string>(); } }
		public Texture2D texture
		{
			get
			{
				if (m_texture == null) { m_texture = new Texture2D(2, 2); if (isDone) m_texture.LoadImage(m_bytes); }
				return m_texture;
			}
		}
		/// <summary>
		/// This returns the same readable texture as texture, unlike Unity, whose non-readable
		/// texture cannot be read back from script.
		/// </summary>
		public Texture2D textureNonReadable { get { return texture; } }
		public void LoadImageIntoTexture(Texture2D tex) { if (isDone) tex.LoadImage(m_bytes); }
		public AssetBundle assetBundle
		{
			get
			{
				if (!isDone || m_error != null) return null;
				if (m_bundle == null) m_bundle = new AssetBundle { m_data = m_bytes, m_name = url };
				return m_bundle;
			}
		}
		public override bool keepWaiting { get { return !isDone; } }

		public void Dispose() { m_cts.Cancel(); }

		async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
		{
			await Task.Yield();
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("jar:file://", StringComparison.OrdinalIgnoreCase))
				{
					string path = Uri.UnescapeDataString(url.Substring(url.IndexOf("file://", StringComparison.OrdinalIgnoreCase) + 7));
					await ReadFile(path);
					if (m_error == null && m_cacheFile != null) Caching.Store(m_cacheFile, m_bytes);
					return;
				}
				using (HttpRequestMessage req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url))
				{
					if (postData != null) req.Content = new ByteArrayContent(postData);
					if (headers != null)
						foreach (KeyValuePair<string, string> kv in headers)
							if (!req.Headers.TryAddWithoutValidation(kv.Key, kv.Value) && req.Content != null)
							{
								req.Content.Headers.Remove(kv.Key);
								req.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
							}
					using (HttpResponseMessage res = await s_http.SendAsync(req, m_cts.Token).ConfigureAwait(false))
					{
						byte[] body = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						Dictionary<string, string> h = new Dictionary<string, string>();
						h["STATUS"] = "HTTP/" + res.Version.ToString(2) + " " + (int)res.StatusCode + " " + res.ReasonPhrase;
						foreach (KeyValuePair<string, IEnumerable<string>> kv in res.Headers.Concat(res.Content.Headers))
							h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
						m_headers = h;
						m_bytes = body;
						if ((int)res.StatusCode >= 400) m_error = (int)res.StatusCode + " " + res.ReasonPhrase;
						else if (m_cacheFile != null) Caching.Store(m_cacheFile, body);
					}
				}
			}
			catch (OperationCanceledException) { m_error = "Request aborted"; }
			catch (HttpRequestException e) { m_error = "Cannot connect to destination host (" + e.Message + ")"; }
			catch (Exception e) { m_error = e.Message; }
		}

		async Task ReadFile(string path)
		{
			await Task.Yield();
			try { m_bytes = await File.ReadAllBytesAsync(path, m_cts.Token).ConfigureAwait(false); }
			catch (Exception) { m_error = "Couldn't open file " + path; }
		}

		public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
		public static string EscapeURL(string s, Encoding e) { return s == null ? null : System.Web.HttpUtility.UrlEncode(s, e); }
		public static string UnEscapeURL(string s) { return s == null ? null : System.Web.HttpUtility.UrlDecode(s, Encoding.UTF8); }

		public static WWW LoadFromCacheOrDownload(string url, int version) { return LoadFromCacheOrDownload(url, version, 0u); }
		/// <summary>
		/// The crc argument is ignored in this stub, unlike Unity, which checks a nonzero CRC
		/// against the downloaded bundle.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
		{
			string file = Caching.FileFor(url, version);
			return new WWW(url, file, File.Exists(file));
		}
	}

	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
		public WWWForm() { }
		public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
		public byte[] data
		{
			get
			{
				return Encoding.UTF8.GetBytes(string.Join("&", m_fields.Select(kv =>
					System.Web.HttpUtility.UrlEncode(kv.Key, Encoding.UTF8) + "=" + System.Web.HttpUtility.UrlEncode(kv.Value, Encoding.UTF8))));
			}
		}
	}

	// Downloaded bundles are kept as files under temporaryCachePath/UnityCache, one per url and version.
	public static class Caching
	{
		static string Root { get { return Path.Combine(EngineHost.TemporaryCachePath, "UnityCache"); } }
		public static bool ready { get { return true; } }
		public static bool enabled { get { return true; } }
		public static long spaceOccupied
		{
			get { return Directory.Exists(Root) ? new DirectoryInfo(Root).GetFiles().Sum(f => f.Length) : 0L; }
		}
		/// <summary>
		/// This stub only stores the limit and never evicts cached files when they grow past it,
		/// unlike Unity, which removes old entries to stay under it.
		/// </summary>
		public static long maximumAvailableDiskSpace { get; set; } = 4L << 30;

		internal static string FileFor(string url, int version)
		{
			byte[] hash = System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes(url));
			return Path.Combine(Root, Convert.ToHexString(hash) + "_" + version);
		}
		internal static void Store(string file, byte[] data)
		{
			try { Directory.CreateDirectory(Path.GetDirectoryName(file)); File.WriteAllBytes(file, data); }
			catch (IOException) { }
		}
		public static bool IsVersionCached(string url, int version) { return url != null && File.Exists(FileFor(url, version)); }
		public static bool CleanCache()
		{
			try { if (Directory.Exists(Root)) Directory.Delete(Root, true); return true; }
			catch (IOException) { return false; }
		}
	}
}
