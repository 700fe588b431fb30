// Stands in for the Unity engine: assets (Resources, TextAsset, Sprite, Texture2D), WWW downloads and AssetBundle.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	// No art ships with the scripts: a load gives a blank asset of the asked type, named after the path (Load(path) without a type: an empty TextAsset).
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(TextAsset)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			// A GameObject or component type gives null in this stub. Unity's Resources.Load
			// instead returns the prefab, or its component, saved under that path.
			if (typeof(Component).IsAssignableFrom(systemTypeInstance) || systemTypeInstance == typeof(GameObject)) return null;
			Type type = systemTypeInstance == typeof(Object) ? typeof(TextAsset) : systemTypeInstance;
			// Any path yields a fresh blank asset here, even one with nothing behind it. Unity
			// returns null when no asset of that type exists at the path.
			var asset = (Object)Activator.CreateInstance(type, true);
			asset.name = path.Substring(path.LastIndexOf('/') + 1);
			return asset;
		}
		public static T[] LoadAll<T>(string path) where T : Object
		{
			T asset = Load<T>(path);
			return asset == null ? new T[0] : new[] { asset };
		}
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			Object asset = Load(path, systemTypeInstance);
			return asset == null ? new Object[0] : new[] { asset };
		}
		public static AsyncOperation UnloadUnusedAssets()
		{
			var op = new AsyncOperation();
			op.Complete();
			return op;
		}
		public static void UnloadAsset(Object assetToUnload) { }
	}

	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text); }
		public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
		public byte[] bytes { get { return m_Bytes; } }
	}

	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		// Reads the size from a PNG or JPEG header; the pixels themselves are never drawn.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24) return false;
			if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
				height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
				return true;
			}
			if (data[0] != 0xFF || data[1] != 0xD8) return false;
			for (int i = 2; i + 8 < data.Length;)
			{
				if (data[i] != 0xFF) return false;
				int marker = data[i + 1], length = data[i + 2] << 8 | data[i + 3];
				if (marker >= 0xC0 && marker <= 0xC3)
				{
					height = data[i + 5] << 8 | data[i + 6];
					width = data[i + 7] << 8 | data[i + 8];
					return true;
				}
				i += 2 + length;
			}
			return false;
		}
		/// <summary>
		/// Does nothing here. In Unity, Apply uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Rect textureRect { get { return rect; } }
		public Vector2 pivot { get; private set; }
		public Vector4 border { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100f;
		public Bounds bounds
		{
			get { return new Bounds((rect.size * 0.5f - pivot) / pixelsPerUnit, rect.size / pixelsPerUnit); }
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
		}
	}

	// A real HTTP GET (HttpClient follows the http_proxy setting); yield it in a coroutine to wait until it is done.
	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		readonly bool m_Bundle;
		volatile bool m_Done;
		byte[] m_Bytes;
		string m_Error;
		Dictionary<string, string> m_Headers = new Dictionary<string, string>();

		public WWW(string url) : this(url, null, false) { }
		public WWW(string url, byte[] postData) : this(url, postData, false) { }

		WWW(string url, byte[] postData, bool bundle)
		{
			this.url = url;
			m_Bundle = bundle;
			Task.Run(() => Fetch(postData));
		}

		async Task Fetch(byte[] postData)
		{
			try
			{
				using (var client = new HttpClient())
				using (HttpResponseMessage response = postData == null ? await client.GetAsync(url, m_Cancel.Token) : await client.PostAsync(url, new ByteArrayContent(postData), m_Cancel.Token))
				{
					m_Bytes = await response.Content.ReadAsByteArrayAsync();
					var headers = new Dictionary<string, string>();
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
					m_Headers = headers;
					if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
					else if (m_Bundle) m_Error = "Cannot load the AssetBundle from " + url + ": asset bundles cannot be loaded here.";
				}
			}
			catch (Exception e)
			{
				m_Error = e.InnerException?.Message ?? e.Message;
			}
			finally { m_Done = true; }
		}

		/// <summary>
		/// The version is ignored and nothing is cached in this stub. Unity keeps a versioned cache
		/// of downloaded bundles and reuses it.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, null, true); }

		public string url { get; private set; }
		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Done ? 1f : 0f; } }
		public override bool keepWaiting { get { return !m_Done; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { return m_Done ? m_Bytes ?? new byte[0] : new byte[0]; } }
		public string text
		{
			get
			{
				byte[] b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}
		public Dictionary<string, string> responseHeaders { get { return m_Headers; } }
		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(8, 8);
				t.LoadImage(bytes);
				return t;
			}
		}
		public AssetBundle assetBundle
		{
			get
			{
				if (m_Done) Debug.LogError("The AssetBundle '" + url + "' can't be loaded: asset bundles cannot be loaded here.");
				return null;
			}
		}

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public void Dispose() { m_Cancel.Cancel(); }
	}

	// No bundle can be loaded (WWW.assetBundle is always null), so a bundle holds nothing.
	public sealed class AssetBundle : Object
	{
		AssetBundle() { }
		public Object mainAsset { get { return null; } }
		public bool Contains(string name) { return false; }
		public Object LoadAsset(string name) { return null; }
		public Object LoadAsset(string name, Type type) { return null; }
		public T LoadAsset<T>(string name) where T : Object { return null; }
		public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest(); }
		public T[] LoadAllAssets<T>() where T : Object { return new T[0]; }
		public Object[] LoadAllAssets() { return new Object[0]; }
		public T[] LoadAssetWithSubAssets<T>(string name) where T : Object { return new T[0]; }
		public string[] GetAllAssetNames() { return new string[0]; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public sealed class AssetBundleRequest : AsyncOperation
	{
		internal AssetBundleRequest() { Complete(); }
		public Object asset { get { return null; } }
		public Object[] allAssets { get { return new Object[0]; } }
	}
}
