// Stand-in for the Unity engine: assets (textures, text, fonts, materials, skins) and Resources.Load from the
// folder that the host names. Nothing is drawn: a texture only knows its name and size.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal string m_text = "";
		internal byte[] m_bytes = new byte[0];

		public string text
		{
			get { return m_text; }
		}

		public byte[] bytes
		{
			get { return m_bytes; }
		}
	}

	public class Texture : Object
	{
		internal int m_width;
		internal int m_height;

		public int width
		{
			get { return m_width; }
		}

		public int height
		{
			get { return m_height; }
		}

		public float mipMapBias { get; set; }
	}

	public enum TextureFormat
	{
		RGB24 = 3
	}

	public sealed class Texture2D : Texture
	{
		internal Texture2D()
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			// The format and mipmap arguments are ignored and no pixels are kept; Unity allocates
			// a texture of that format.
			m_width = width;
			m_height = height;
		}

		// reads only the size of a PNG or JPEG
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (!Resources.ImageSize(data, out w, out h))
				return false;
			m_width = w;
			m_height = h;
			return true;
		}
	}

	public sealed class Font : Object
	{
		public Material material { get; set; } = new Material((Shader)null);

		public bool HasCharacter(char c)
		{
			// Every non-control, non-surrogate character counts as present here; Unity checks the
			// font's own glyphs.
			return !char.IsControl(c) && !char.IsSurrogate(c);
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			// A shader is made for any name; Unity returns null when no shader has that name.
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}

	public class Material : Object
	{
		Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();

		public Material(Shader shader)
		{
			this.shader = shader;
			color = Color.white;
		}

		public Shader shader { get; set; }
		public Color color { get; set; }
		public Texture mainTexture { get; set; }
		public int renderQueue { get; set; }

		internal override Object CloneAsset()
		{
			Material m = (Material)base.CloneAsset();
			m.m_offsets = new Dictionary<string, Vector2>(m_offsets);
			return m;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			m_offsets[propertyName] = offset;
		}
	}

	public class AssetBundle : Object
	{
		public Object Load(string name)
		{
			// Always null here; Unity returns the named asset from the bundle.
			return null;
		}
	}

	public class WWW : IDisposable
	{
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			// Nothing is downloaded or cached, and the request counts as finished at once; Unity
			// fetches the bundle from the URL or from its cache.
			return new WWW();
		}

		public float progress
		{
			get { return 1f; }
		}

		internal bool isDone
		{
			get { return true; }
		}

		// no bundles are served
		public AssetBundle assetBundle
		{
			get { return null; }
		}

		public void Dispose()
		{
		}
	}

	public static class Caching
	{
		public static bool CleanCache()
		{
			return true;
		}
	}

	public static class Resources
	{
		static Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

		// path without extension, under EngineHost.ResourcesFolder; the same asset is returned each time
		public static Object Load(string path)
		{
			GameObject prefab;
			if (EngineHost.s_prefabs.TryGetValue(path, out prefab))
				return prefab;
			Object asset;
			if (s_loaded.TryGetValue(path, out asset))
				return asset;
			asset = LoadFile(path);
			if ((object)asset != null)
				s_loaded[path] = asset;
			return asset;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}

		static Object LoadFile(string path)
		{
			if (EngineHost.ResourcesFolder == null)
				return null;
			string full = Path.Combine(EngineHost.ResourcesFolder, path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir))
				return null;
			string file = null;
			foreach (string f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
				if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full) && !f.EndsWith(".meta"))
				{
					file = f;
					break;
				}
			if (file == null)
				return null;
			Object asset = null;
			// A file with any other extension, a .jpg among them, gives null here, while Unity
			// imports such files as assets too.
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".xml":
				case ".txt":
					TextAsset t = new TextAsset();
					t.m_bytes = File.ReadAllBytes(file);
					t.m_text = File.ReadAllText(file);
					asset = t;
					break;
				case ".png":
					Texture2D tex = new Texture2D();
					tex.LoadImage(File.ReadAllBytes(file));
					asset = tex;
					break;
				case ".wav":
				case ".mp3":
					AudioClip clip = new AudioClip();
					clip.m_length = AudioClip.FileLength(file);
					asset = clip;
					break;
				case ".ttf":
					asset = new Font();
					break;
				case ".guiskin":
					asset = GUISkin.FromNames(File.ReadAllLines(file));
					break;
			}
			if ((object)asset != null)
				asset.name = Path.GetFileName(full);
			return asset;
		}

		internal static bool ImageSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null)
				return false;
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
				h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
				return true;
			}
			if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < d.Length && d[i] == 0xFF)
				{
					int marker = d[i + 1];
					int len = (d[i + 2] << 8) | d[i + 3];
					if (marker >= 0xC0 && marker <= 0xC3)
					{
						h = (d[i + 5] << 8) | d[i + 6];
						w = (d[i + 7] << 8) | d[i + 8];
						return true;
					}
					i += 2 + len;
				}
				return false;
			}
			return false;
		}
	}
}
