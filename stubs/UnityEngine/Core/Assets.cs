// Stand-in for Unity's asset types (Texture/Texture2D/Sprite/Material/Shader/Font/AudioClip/TextAsset/ScriptableObject): blank placeholders, no art.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, RGBA4444 = 13, BGRA32 = 14 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }

	public class Texture : Object
	{
		internal int w = 2, h = 2;
		public virtual int width { get => w; set => w = value; }
		public virtual int height { get => h; set => h = value; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; } = 1;
		public float mipMapBias { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		Color32[] pixels;
		public TextureFormat format { get; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			w = Math.Max(1, width); h = Math.Max(1, height); this.format = format;
			pixels = new Color32[w * h];
		}
		public override int width { get => w; set { } }
		public override int height { get => h; set { } }

		public void Resize(int width, int height) { w = width; h = height; pixels = new Color32[w * h]; }
		public bool Reinitialize(int width, int height) { Resize(width, height); return true; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = c; }
		public Color GetPixel(int x, int y) => pixels[Math.Clamp(y, 0, h - 1) * w + Math.Clamp(x, 0, w - 1)];
		public void SetPixels(Color[] colors) { for (int i = 0; i < pixels.Length && i < colors.Length; i++) pixels[i] = colors[i]; }
		public Color[] GetPixels() { var r = new Color[pixels.Length]; for (int i = 0; i < r.Length; i++) r[i] = pixels[i]; return r; }
		public void SetPixels32(Color32[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
		public Color32[] GetPixels32() => (Color32[])pixels.Clone();
		public void Apply() { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { }

		// Reads the size of a PNG or JPEG; the pixels stay blank (no image decoding in the stand-in).
		public bool LoadImage(byte[] data) => LoadImage(data, false);
		public bool LoadImage(byte[] data, bool markNonReadable)
		{
			if (data == null || data.Length < 24) return false;
			if (data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
			{
				Resize(BE(data, 16), BE(data, 20));
				return true;
			}
			if (data[0] == 0xFF && data[1] == 0xD8)
			{
				for (int i = 2; i + 9 < data.Length;)
				{
					if (data[i] != 0xFF) { i++; continue; }
					byte m = data[i + 1];
					if (m >= 0xC0 && m <= 0xC3) { Resize((data[i + 7] << 8) | data[i + 8], (data[i + 5] << 8) | data[i + 6]); return true; }
					i += 2 + ((data[i + 2] << 8) | data[i + 3]);
				}
				return true;
			}
			return false;
		}
		static int BE(byte[] d, int o) => (d[o] << 24) | (d[o + 1] << 16) | (d[o + 2] << 8) | d[o + 3];

		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = h - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < w; x++) { var p = pixels[y * w + x]; raw.WriteByte(p.r); raw.WriteByte(p.g); raw.WriteByte(p.b); raw.WriteByte(p.a); }
			}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
			var ihdr = new byte[13];
			PutBE(ihdr, 0, w); PutBE(ihdr, 4, h); ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		public byte[] EncodeToJPG() => EncodeToPNG();
		public byte[] EncodeToJPG(int quality) => EncodeToPNG();

		static void PutBE(byte[] d, int o, int v) { d[o] = (byte)(v >> 24); d[o + 1] = (byte)(v >> 16); d[o + 2] = (byte)(v >> 8); d[o + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var head = new byte[4]; PutBE(head, 0, data.Length); s.Write(head);
			var td = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type).CopyTo(td, 0); data.CopyTo(td, 4);
			s.Write(td);
			uint c = 0xFFFFFFFF;
			foreach (var b in td) { c ^= b; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1; }
			PutBE(head, 0, (int)~c); s.Write(head);
		}
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100f;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
			new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
		internal static Sprite Blank(string name)
		{
			var t = new Texture2D(2, 2) { name = name };
			return new Sprite { texture = t, rect = new Rect(0, 0, 2, 2), name = name };
		}
	}

	public sealed class Shader : Object
	{
		static readonly System.Collections.Generic.Dictionary<string, int> ids = new System.Collections.Generic.Dictionary<string, int>();
		public static Shader Find(string name) => new Shader { name = name };
		public static int PropertyToID(string name) { if (!ids.TryGetValue(name, out var id)) ids[name] = id = ids.Count + 1; return id; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; props = new Dictionary<string, object>(source.props); name = source.name; }
		public Shader shader { get; set; }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => props.TryGetValue("_MainTex", out var v) ? v as Texture : null; set => props["_MainTex"] = value; }
		public void SetColor(string n, Color c) => props[n] = c;
		public void SetColor(int nameID, Color c) => props["#" + nameID] = c;
		public Color GetColor(string n) => props.TryGetValue(n, out var v) && v is Color c ? c : Color.white;
		public void SetFloat(string n, float f) => props[n] = f;
		public float GetFloat(string n) => props.TryGetValue(n, out var v) && v is float f ? f : 0f;
		public void SetTextureOffset(string n, Vector2 o) => props[n + "_ST_offset"] = o;
		public void SetTextureScale(string n, Vector2 s) => props[n + "_ST_scale"] = s;
	}

	public sealed class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
	}

	public sealed class AudioClip : Object
	{
		public float length { get; internal set; } = 1f;
		public int samples => (int)(length * frequency);
		public int channels => 1;
		public int frequency => 44100;
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this("") { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(byte[] bytes) { data = bytes; }
		public string text
		{
			get
			{
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}
		public byte[] bytes => data;
		public override string ToString() => text;
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			Loop.Call(so, "Awake");
			Loop.Call(so, "OnEnable");
			return so;
		}
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
	}
}
