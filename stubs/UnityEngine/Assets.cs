// Stand-in for the Unity engine (a host program that can't be had here): Resources, asset types (text, textures, materials, shaders, sprites, meshes, clips), asset bundles.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		static readonly string[] s_textExtensions = { "", ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			string key = path + "|" + type.FullName;
			if (s_cache.TryGetValue(key, out Object cached) && cached) return cached;
			Object r = LoadUncached(path, type);
			if (r != null) s_cache[key] = r;
			return r;
		}

		internal static string FindFile(string path, params string[] extensions)
		{
			string root = EngineHost.ResourcesPath;
			if (string.IsNullOrEmpty(root)) return null;
			foreach (string ext in extensions)
			{
				string f = Path.Combine(root, path + ext);
				if (File.Exists(f)) return f;
			}
			return null;
		}

		static Object LoadUncached(string path, Type type)
		{
			string last = path.Replace('\\', '/').Split('/').Last();
			// A ScriptableObject asset: <path>.asset.json holding {"$type": "ClassName", field: value, ...}.
			string assetFile = FindFile(path, ".asset.json");
			if (assetFile != null && (type == typeof(Object) || typeof(ScriptableObject).IsAssignableFrom(type)))
			{
				Object so = AssetJson.Load(assetFile, type, last);
				if (so != null && type.IsInstanceOfType(so)) return so;
			}
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				string textFile = FindFile(path, s_textExtensions);
				if (textFile != null) return new TextAsset(File.ReadAllBytes(textFile)) { m_name = last };
				if (type == typeof(TextAsset)) return null;
			}
			// When no file matches, a blank placeholder of the asked type is returned, whereas
			// Unity's Resources.Load returns null for a path with no asset.
			return Placeholder(last, type);
		}

		// A blank stand-in of the asked type: a prefab (GameObject named `name`, with the component of that
		// name where the code has one) for GameObject and Component types, a blank asset for the rest.
		internal static Object Placeholder(string name, Type type)
		{
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				Type named = Engine.FindType(name, typeof(Component));
				Type carry = named != null && type.IsAssignableFrom(named) ? named : typeof(Component).IsAssignableFrom(type) ? type : named;
				if (carry != null && (carry.IsAbstract || carry == typeof(Transform))) carry = null;
				GameObject go = Engine.BuildFromType(name, carry);
				if (type == typeof(Object) || type == typeof(GameObject)) return go;
				return go.GetComponent(type);
			}
			if (type == typeof(Texture)) type = typeof(Texture2D);
			if (type.IsAbstract || type.ContainsGenericParameters) return null;
			if (type == typeof(TextAsset)) return new TextAsset(new byte[0]) { m_name = name };
			Object asset = Engine.CreateAsset(type, name);
			// A blank data asset's own prefab references (an atlas, ...) are blank prefabs too.
			if (asset is ScriptableObject)
				foreach (FieldInfo f in Serializer.Fields(type))
					if (typeof(Component).IsAssignableFrom(f.FieldType) && f.GetValue(asset) == null) f.SetValue(asset, Placeholder(f.Name, f.FieldType));
			return asset;
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string root = EngineHost.ResourcesPath;
			List<Object> r = new List<Object>();
			if (string.IsNullOrEmpty(root)) return r.ToArray();
			string dir = Path.Combine(root, path);
			if (!Directory.Exists(dir)) return r.ToArray();
			HashSet<string> names = new HashSet<string>();
			foreach (string f in Directory.GetFiles(dir).OrderBy(x => x, StringComparer.Ordinal))
			{
				string n = Path.GetFileName(f);
				if (n.EndsWith(".meta")) continue;
				n = n.EndsWith(".asset.json") ? n.Substring(0, n.Length - ".asset.json".Length) : Path.GetFileNameWithoutExtension(n);
				if (!names.Add(n)) continue;
				Object o = Load(path.TrimEnd('/') + "/" + n, systemTypeInstance);
				if (o != null && systemTypeInstance.IsInstanceOfType(o)) r.Add(o);
			}
			return r.ToArray();
		}

		public static Object[] FindObjectsOfTypeAll(Type type) { return Engine.FindObjects(type, true).ToArray(); }
		public static T[] FindObjectsOfTypeAll<T>() where T : Object { return Engine.FindObjects(typeof(T), true).Cast<T>().ToArray(); }
		/// <summary>
		/// The operation is already complete when returned and nothing is freed, whereas in Unity
		/// it runs over later frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { AsyncOperation op = new AsyncOperation(); op.Complete(); return op; }
		/// <summary>
		/// Does nothing in this stub, while Unity frees the asset's memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }
		internal static void Reset() { s_cache.Clear(); }
	}

	// Fills a ScriptableObject's serialized fields from a JSON file (the plain form of an .asset here).
	internal static class AssetJson
	{
		internal static Object Load(string file, Type asked, string name)
		{
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
			{
				JsonElement root = doc.RootElement;
				Type type = asked;
				if (root.TryGetProperty("$type", out JsonElement tn)) type = Engine.FindType(tn.GetString(), typeof(ScriptableObject)) ?? asked;
				if (type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type)) return null;
				Object o = Engine.CreateAsset(type, name);
				Fill(o, root);
				return o;
			}
		}

		static void Fill(object target, JsonElement e)
		{
			if (e.ValueKind != JsonValueKind.Object) return;
			foreach (FieldInfo f in Serializer.Fields(target.GetType()))
				if (e.TryGetProperty(f.Name, out JsonElement v))
				{
					object val = Value(f.FieldType, v, f.GetValue(target));
					if (val != null || !f.FieldType.IsValueType) f.SetValue(target, val);
				}
		}

		static object Value(Type t, JsonElement v, object current)
		{
			if (v.ValueKind == JsonValueKind.Null) return null;
			if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t == typeof(bool)) return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetInt32() != 0);
			if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt64());
			if (t.IsPrimitive) return Convert.ChangeType(v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetDouble(), t, System.Globalization.CultureInfo.InvariantCulture);
			if (typeof(Object).IsAssignableFrom(t)) return null;
			if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				List<object> items = new List<object>();
				if (v.ValueKind == JsonValueKind.Array) foreach (JsonElement x in v.EnumerateArray()) items.Add(Value(et, x, null));
				if (t.IsArray)
				{
					Array a = Array.CreateInstance(et, items.Count);
					for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
					return a;
				}
				System.Collections.IList l = (System.Collections.IList)Activator.CreateInstance(t);
				foreach (object x in items) l.Add(x);
				return l;
			}
			object obj = current ?? (t.IsValueType ? Activator.CreateInstance(t) : Activator.CreateInstance(t, true));
			if (t.IsValueType && t.Namespace == "UnityEngine")
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
					if (v.TryGetProperty(f.Name, out JsonElement fv)) f.SetValue(obj, Value(f.FieldType, fv, null));
				return obj;
			}
			Fill(obj, v);
			return obj;
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		public TextAsset() : this(new byte[0]) { }
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }
		public byte[] bytes { get { return m_bytes; } }
		public string text
		{
			get
			{
				int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
			}
		}
		public override string ToString() { return text; }
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
		internal Shader() { }
		/// <summary>
		/// Any name, known or not, gives a shader, created and cached on the first request; only
		/// null gives null. Unity instead returns null for a shader it can't find.
		/// </summary>
		public static Shader Find(string name)
		{
			if (name == null) return null;
			if (!s_shaders.TryGetValue(name, out Shader s) || !s) { s = new Shader { m_name = name }; s_shaders[name] = s; }
			return s;
		}
		/// <summary>
		/// These are fixed values in this stub; in Unity they depend on the shader and the
		/// hardware.
		/// </summary>
		public bool isSupported { get { return true; } }
		public int renderQueue { get { return 2000; } }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
		int m_renderQueue = -1;
		internal Material() { shader = Shader.Find("Standard"); }
		public Material(Shader shader) { this.shader = shader; m_name = shader != null ? shader.m_name : ""; }
		public Material(Material source) { CopyFrom(source); m_name = source.m_name; }
		internal void CopyFrom(Material source)
		{
			shader = source.shader;
			m_renderQueue = source.m_renderQueue;
			foreach (KeyValuePair<string, object> kv in source.m_props) m_props[kv.Key] = kv.Value;
		}
		public Shader shader { get; set; }
		public int renderQueue { get { return m_renderQueue >= 0 ? m_renderQueue : shader != null ? shader.renderQueue : 2000; } set { m_renderQueue = value; } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;
		public void SetFloat(string name, float value) { m_props[name] = value; }
		public float GetFloat(string name) { return m_props.TryGetValue(name, out object v) && v is float f ? f : 0f; }
		public void SetInt(string name, int value) { m_props[name] = (float)value; }
		public int GetInt(string name) { return (int)GetFloat(name); }
		public void SetColor(string name, Color value) { m_props[name] = value; }
		public Color GetColor(string name) { return m_props.TryGetValue(name, out object v) && v is Color c ? c : Color.white; }
		public void SetTexture(string name, Texture value) { m_props[name] = value; }
		public Texture GetTexture(string name) { return m_props.TryGetValue(name, out object v) ? v as Texture : null; }
		public void SetVector(string name, Vector4 value) { m_props[name] = value; }
		public bool HasProperty(string name) { return m_props.ContainsKey(name); }
		public void CopyPropertiesFromMaterial(Material source) { foreach (KeyValuePair<string, object> kv in source.m_props) m_props[kv.Key] = kv.Value; }
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, RGBA4444 = 13, BGRA32 = 14 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

	public class Texture : Object
	{
		internal int m_width, m_height;
		public virtual int width { get { return m_width; } set { m_width = value; } }
		public virtual int height { get { return m_height; } set { m_height = value; } }
		public TextureWrapMode wrapMode { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public int anisoLevel { get; set; } = 1;
	}

	public sealed class Texture2D : Texture
	{
		Color32[] m_pixels;
		internal Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
		{
			m_width = width; m_height = height; this.format = format;
			m_pixels = new Color32[Math.Max(0, width * height)];
		}
		public TextureFormat format { get; private set; }
		/// <summary>
		/// Always 1 here, even when mipmaps were requested; Unity reports the texture's real mip
		/// level count.
		/// </summary>
		public int mipmapCount { get { return 1; } }

		/// <summary>
		/// These are no-ops here, with no upload of pixel changes to a GPU copy; the pixel array is
		/// read directly.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public Color32[] GetPixels32() { return (Color32[])m_pixels.Clone(); }
		public void SetPixels32(Color32[] colors)
		{
			if (colors.Length != m_pixels.Length) throw new UnityException("SetPixels32 called with invalid number of pixels in the array");
			Array.Copy(colors, m_pixels, colors.Length);
		}
		public void SetPixels32(int x, int y, int blockWidth, int blockHeight, Color32[] colors) { SetPixels(x, y, blockWidth, blockHeight, colors.Select(c => (Color)c).ToArray()); }
		public Color[] GetPixels() { return m_pixels.Select(c => (Color)c).ToArray(); }
		public void SetPixels(Color[] colors) { SetPixels(0, 0, m_width, m_height, colors); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
				{
					int px = x + i, py = y + j;
					if (px < 0 || py < 0 || px >= m_width || py >= m_height) continue;
					m_pixels[py * m_width + px] = colors[j * blockWidth + i];
				}
		}
		public Color GetPixel(int x, int y)
		{
			x = Mathf.Clamp(x, 0, m_width - 1); y = Mathf.Clamp(y, 0, m_height - 1);
			return m_pixels.Length == 0 ? Color.clear : (Color)m_pixels[y * m_width + x];
		}
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < m_width && y < m_height) m_pixels[y * m_width + x] = c; }
		public bool Resize(int width, int height)
		{
			m_width = width; m_height = height;
			m_pixels = new Color32[Math.Max(0, width * height)];
			return true;
		}
		// Nothing is drawn here, so the pixels read back are left as they are.
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }

		// Reads the size from a PNG or JPEG header; the pixels stay blank (no decoder here).
		public bool LoadImage(byte[] data)
		{
			if (data == null) return false;
			int w = 0, h = 0;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 0x50 && data[2] == 0x4E && data[3] == 0x47)
			{
				w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			else if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < data.Length)
				{
					if (data[i] != 0xFF) { i++; continue; }
					byte marker = data[i + 1];
					int len = (data[i + 2] << 8) | data[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						h = (data[i + 5] << 8) | data[i + 6];
						w = (data[i + 7] << 8) | data[i + 8];
						break;
					}
					i += 2 + len;
				}
			}
			if (w <= 0 || h <= 0) { Resize(8, 8); return false; }
			Resize(w, h);
			return true;
		}
		public bool LoadImage(byte[] data, bool markNonReadable) { return LoadImage(data); }

		public byte[] EncodeToPNG()
		{
			using (MemoryStream raw = new MemoryStream())
			{
				for (int y = m_height - 1; y >= 0; y--)
				{
					raw.WriteByte(0);
					for (int x = 0; x < m_width; x++)
					{
						Color32 c = m_pixels[y * m_width + x];
						raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
					}
				}
				byte[] idat;
				using (MemoryStream z = new MemoryStream())
				{
					using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
					idat = z.ToArray();
				}
				using (MemoryStream png = new MemoryStream())
				{
					png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
					byte[] ihdr = new byte[13];
					WriteBE(ihdr, 0, m_width); WriteBE(ihdr, 4, m_height);
					ihdr[8] = 8; ihdr[9] = 6;
					Chunk(png, "IHDR", ihdr);
					Chunk(png, "IDAT", idat);
					Chunk(png, "IEND", new byte[0]);
					return png.ToArray();
				}
			}
		}
		static void WriteBE(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4]; WriteBE(len, 0, data.Length);
			s.Write(len, 0, 4);
			byte[] td = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			s.Write(td, 0, td.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte x in td)
			{
				crc ^= x;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			byte[] c = new byte[4]; WriteBE(c, 0, (int)~crc);
			s.Write(c, 0, 4);
		}

		// Packs the textures in rows into this texture (up to maxSize a side) and returns their UV rects.
		public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize, bool makeNoLongerReadable)
		{
			int size = 1;
			Rect[] px;
			while (true)
			{
				px = new Rect[textures.Length];
				int x = 0, y = 0, row = 0;
				bool fits = true;
				for (int i = 0; i < textures.Length; i++)
				{
					Texture2D t = textures[i];
					int w = t != null ? t.width : 0, h = t != null ? t.height : 0;
					if (x + w > size) { x = 0; y += row + padding; row = 0; }
					if (x + w > size || y + h > size) { fits = false; break; }
					px[i] = new Rect(x, y, w, h);
					x += w + padding;
					row = Math.Max(row, h);
				}
				if (fits || size >= maximumAtlasSize) break;
				size *= 2;
			}
			Resize(size, size);
			for (int i = 0; i < textures.Length; i++)
			{
				Texture2D t = textures[i];
				if (t == null) continue;
				Rect r = px[i];
				for (int j = 0; j < t.height && r.y + j < size; j++)
					for (int k = 0; k < t.width && r.x + k < size; k++)
						m_pixels[((int)r.y + j) * size + (int)r.x + k] = t.m_pixels[j * t.width + k];
			}
			return px.Select(r => new Rect(r.x / size, r.y / size, r.width / size, r.height / size)).ToArray();
		}
		public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize) { return PackTextures(textures, padding, maximumAtlasSize, false); }
		public Rect[] PackTextures(Texture2D[] textures, int padding) { return PackTextures(textures, padding, 2048, false); }
	}

	public sealed class RenderTexture : Texture
	{
		bool m_created;
		internal RenderTexture() : this(256, 256, 0) { }
		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { m_width = width; m_height = height; this.depth = depth; this.format = format; }
		public static RenderTexture active { get; set; }
		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		public int antiAliasing { get; set; } = 1;
		public bool Create() { m_created = true; return true; }
		public bool IsCreated() { return m_created; }
		public void Release() { m_created = false; }
		/// <summary>
		/// A new texture is made on every call and ReleaseTemporary does nothing, while Unity
		/// reuses textures from a pool.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }
		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public sealed class Sprite : Object
	{
		internal Sprite() { texture = new Texture2D(); }
		public Texture2D texture { get; private set; }
		public Rect rect { get { return new Rect(0f, 0f, texture.width, texture.height); } }
		public float pixelsPerUnit { get { return 100f; } }
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(texture.width / pixelsPerUnit, texture.height / pixelsPerUnit, 0.2f)); } }
		/// <summary>
		/// The rect and pivot are ignored, so the sprite's rect always covers the whole texture; in
		/// Unity it is the given rect.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { Sprite s = new Sprite(); s.texture = texture; return s; }
	}

	public sealed class Mesh : Object
	{
		public Mesh() { }
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public int[] triangles { get; set; } = new int[0];
		public Bounds bounds { get; set; }
		public int vertexCount { get { return vertices.Length; } }
		/// <summary>
		/// Every normal is set to Vector3.back whatever the triangles are, unlike Unity, which
		/// computes normals from the mesh faces.
		/// </summary>
		public void RecalculateNormals() { normals = vertices.Select(v => Vector3.back).ToArray(); }
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices) b.Encapsulate(v);
			bounds = b;
		}
		public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
	}

	public sealed class AudioClip : Object
	{
		internal AudioClip() { }
		/// <summary>
		/// Fixed values; a Unity clip reports its real length, sample count, channels and
		/// frequency.
		/// </summary>
		public float length { get { return 0f; } }
		public int samples { get { return 0; } }
		public int channels { get { return 1; } }
		public int frequency { get { return 44100; } }
	}

	public sealed class Font : Object
	{
		public Font() { }
		public Font(string name) { m_name = name; }
		public Material material { get; set; }
		public bool dynamic { get { return true; } }
		// A dynamic font draws any character.
		public bool HasCharacter(char c) { return true; }
	}

	// The bytes of a bundle are kept; the assets asked of it are blank placeholders of the asked type.
	public sealed class AssetBundle : Object
	{
		internal byte[] m_data;
		bool m_unloaded;
		List<GameObject> m_listed;
		internal AssetBundle() { }

		public static AssetBundle LoadFromFile(string path)
		{
			if (!File.Exists(path)) { Debug.EngineLog(LogType.Error, "Unable to open archive file: " + path); return null; }
			return new AssetBundle { m_data = File.ReadAllBytes(path), m_name = Path.GetFileName(path) };
		}
		public static AssetBundle LoadFromMemory(byte[] binary) { return new AssetBundle { m_data = binary }; }

		// A placeholder bundle file lists the prefabs it holds, one a line: the name, then the component the prefab carries
		// (else the one named like it, as a prefab loaded by path). Any other asset asked by name is a blank one of the asked type.
		List<GameObject> Listed()
		{
			if (m_listed != null) return m_listed;
			m_listed = new List<GameObject>();
			foreach (string line in Encoding.UTF8.GetString(m_data ?? new byte[0]).Split('\n'))
			{
				string[] parts = line.Split(new[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length == 0) continue;
				Type carry = parts.Length > 1 ? Engine.FindType(parts[1], typeof(Component)) : null;
				m_listed.Add(carry != null ? ((Component)Resources.Placeholder(parts[0], carry)).gameObject : (GameObject)Resources.Placeholder(parts[0], typeof(GameObject)));
			}
			return m_listed;
		}
		static Object As(GameObject go, Type type)
		{
			return type == typeof(Object) || type == typeof(GameObject) ? go : typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : Resources.Placeholder(go.name, type);
		}

		public Object mainAsset { get { return null; } }
		/// <summary>
		/// True for any name until Unload is called, unlike Unity, which checks whether the bundle
		/// holds that name.
		/// </summary>
		public bool Contains(string name) { return !m_unloaded; }
		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
		public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }
		/// <summary>
		/// A name the bundle doesn't list still gives a blank placeholder, where Unity returns
		/// null.
		/// </summary>
		public Object LoadAsset(string name, Type type)
		{
			if (m_unloaded) return null;
			string last = name.Replace('\\', '/').Split('/').Last();
			if (last.Contains(".")) last = last.Substring(0, last.LastIndexOf('.'));
			GameObject listed = Listed().FirstOrDefault(go => go.name == last);
			return listed != null ? As(listed, type ?? typeof(Object)) : Resources.Placeholder(last, type ?? typeof(Object));
		}
		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			AssetBundleRequest r = new AssetBundleRequest();
			Object o = LoadAsset(name, type);
			r.m_assets = o != null ? new[] { o } : new Object[0];
			r.Complete();
			return r;
		}
		public AssetBundleRequest LoadAssetAsync<T>(string name) { return LoadAssetAsync(name, typeof(T)); }
		public Object[] LoadAllAssets() { return LoadAllAssets(typeof(Object)); }
		public T[] LoadAllAssets<T>() where T : Object { return LoadAllAssets(typeof(T)).Cast<T>().ToArray(); }
		public Object[] LoadAllAssets(Type type) { return m_unloaded ? new Object[0] : Listed().Select(go => As(go, type)).Where(o => o != null).ToArray(); }
		public AssetBundleRequest LoadAllAssetsAsync(Type type) { AssetBundleRequest r = new AssetBundleRequest(); r.m_assets = LoadAllAssets(type); r.Complete(); return r; }
		public AssetBundleRequest LoadAllAssetsAsync() { return LoadAllAssetsAsync(typeof(Object)); }
		public string[] GetAllAssetNames() { return Listed().Select(go => go.name).ToArray(); }
		/// <summary>
		/// The argument is ignored and objects already loaded from the bundle are never destroyed,
		/// whereas Unity destroys them when it is true.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { m_unloaded = true; m_destroyed = true; }
	}
}
