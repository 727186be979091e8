// Stand-in for UnityEngine assets: Texture, Texture2D (really holds pixels), RenderTexture, Shader, Material, Sprite,
// AudioClip, AudioSource, AudioListener, Renderer. Nothing is drawn or played; a render or ReadPixels gives blank pixels;
// AudioSource records what it played (playCount, lastPlayedClip).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, RFloat = 18, RGBAFloat = 20, ETC_RGB4 = 34, ETC2_RGBA8 = 47 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7 }

	public class Texture : Object
	{
		[SerializeField] internal int m_Width;
		[SerializeField] internal int m_Height;
		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
	}

	public class Texture2D : Texture
	{
		[SerializeField] Color[] m_Pixels;
		[SerializeField] TextureFormat m_Format;
		[SerializeField] bool m_MipChain;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			m_Width = Math.Max(0, width); m_Height = Math.Max(0, height);
			m_Format = textureFormat; m_MipChain = mipChain;
			m_Pixels = new Color[m_Width * m_Height];
		}
		/// <summary>
		/// The linear flag is dropped. In Unity it makes the texture use linear rather than sRGB
		/// colour space.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) : this(width, height, textureFormat, mipChain) { }

		public override int width { get { return m_Width; } set { throw new NotSupportedException("Texture2D width is read-only; use Resize"); } }
		public override int height { get { return m_Height; } set { throw new NotSupportedException("Texture2D height is read-only; use Resize"); } }
		public TextureFormat format { get { return m_Format; } }

		/// <summary>
		/// Clamps a coordinate into 0..n-1 (0 when n is 0), so GetPixel acts as if the wrap mode
		/// were Clamp: on a 4-wide texture, x = 5 reads column 3. Unity follows the texture's
		/// wrapMode, which repeats by default, so it would read column 1.
		/// </summary>
		static int Wrap(int v, int n) { return n == 0 ? 0 : Math.Min(Math.Max(v, 0), n - 1); }

		public Color GetPixel(int x, int y) { return m_Pixels.Length == 0 ? Color.clear : m_Pixels[Wrap(y, m_Height) * m_Width + Wrap(x, m_Width)]; }
		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
			m_Pixels[y * m_Width + x] = color;
		}
		public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }
		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length != m_Pixels.Length) throw new ArgumentException("SetPixels: array size does not match the texture");
			Array.Copy(colors, m_Pixels, colors.Length);
		}
		public void Apply() { }
		/// <summary>Nothing is rendered, so the read region is blank (transparent).</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int j = 0; j < (int)source.height; j++)
				for (int i = 0; i < (int)source.width; i++) SetPixel(destX + i, destY + j, Color.clear);
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTextureFormat format;
		public int depth;
		public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; this.depth = depth; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
		public static RenderTexture active { get; set; }
		internal void Clear() { }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Never null: any name, known or not, gives a new Shader with that name. Unity's
		/// Shader.Find returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	/// <summary>Holds its properties in dictionaries; color is "_Color", mainTexture is "_MainTex".</summary>
	public class Material : Object
	{
		public Shader shader;
		public int renderQueue = -1;
		readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		readonly Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
		readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();
		readonly HashSet<string> m_Keywords = new HashSet<string>();

		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			if (source == null) return;
			CopyPropertiesFromMaterial(source);
			name = source.name;
		}
		public Material() { }

		internal override Object CloneAsset() { return new Material(this); }

		public void CopyPropertiesFromMaterial(Material m)
		{
			shader = m.shader; renderQueue = m.renderQueue;
			foreach (var kv in m.m_Colors) m_Colors[kv.Key] = kv.Value;
			foreach (var kv in m.m_Floats) m_Floats[kv.Key] = kv.Value;
			foreach (var kv in m.m_Vectors) m_Vectors[kv.Key] = kv.Value;
			foreach (var kv in m.m_Textures) m_Textures[kv.Key] = kv.Value;
			foreach (var kv in m.m_Offsets) m_Offsets[kv.Key] = kv.Value;
			foreach (var kv in m.m_Scales) m_Scales[kv.Key] = kv.Value;
			foreach (var k in m.m_Keywords) m_Keywords.Add(k);
		}

		public void SetColor(string name, Color value) { m_Colors[name] = value; }
		public void SetFloat(string name, float value) { m_Floats[name] = value; }
		public void SetVector(string name, Vector4 value) { m_Vectors[name] = value; }
		public Vector4 GetVector(string name) { Vector4 v; return m_Vectors.TryGetValue(name, out v) ? v : Vector4.zero; }
		public void SetTexture(string name, Texture value) { m_Textures[name] = value; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public Vector2 pivot;
		public float pixelsPerUnit = 100f;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public int samples;
		public int channels = 1;
		public int frequency = 44100;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = frequency > 0 ? lengthSamples / (float)frequency : 0f };
		}
	}

	/// <summary>Plays nothing: Play sets isPlaying (until Stop, or the clip's length passes for a non-looping clip).</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		public bool mute;
		public bool loop;
		bool m_Playing;
		bool m_Paused;
		float m_StartedAt;

		/// <summary>Host-visible record of what was played.</summary>
		public int playCount;
		public AudioClip lastPlayedClip;
		public readonly List<AudioClip> oneShots = new List<AudioClip>();

		public bool isPlaying
		{
			get
			{
				if (!m_Playing || m_Paused) return false;
				// Pitch is not counted. A 2-second clip at pitch 2 still reports playing for 2
				// seconds of unscaled time, where Unity would end it after about 1.
				if (!loop && clip != null && clip.length > 0 && Time.unscaledTime - m_StartedAt >= clip.length) m_Playing = false;
				return m_Playing;
			}
		}

		public void Play() { m_Playing = true; m_Paused = false; m_StartedAt = Time.unscaledTime; playCount++; lastPlayedClip = clip; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { oneShots.Add(clip); lastPlayedClip = clip; playCount++; }
	}

	public class AudioListener : Behaviour
	{
	}

	public class Renderer : Component
	{
		public int sortingOrder;
	}
}
