// A plain stand-in for the engine's art assets (materials, shaders, textures, meshes): plain objects that keep their values.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public class Shader : Object
	{
		public Shader()
		{
			name = "";
		}

		/// <summary>
		/// Always returns a new shader with the given name, where Unity returns null when no shader
		/// of that name exists.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader s = new Shader();
			s.name = name;
			return s;
		}

		public static void SetGlobalColor(string propertyName, Color color)
		{
			s_globalColors[propertyName] = color;
		}

		public static void SetGlobalFloat(string propertyName, float value)
		{
			s_globalFloats[propertyName] = value;
		}

		public static void WarmupAllShaders()
		{
		}

		private static readonly Dictionary<string, Color> s_globalColors = new Dictionary<string, Color>();
		private static readonly Dictionary<string, float> s_globalFloats = new Dictionary<string, float>();
	}

	public class Material : Object
	{
		private readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		private readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
		private readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
		private readonly Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();
		private readonly Dictionary<string, Vector2> m_scales = new Dictionary<string, Vector2>();

		public Material(Shader shader)
		{
			name = "";
			this.shader = shader;
			m_colors["_Color"] = new Color(1f, 1f, 1f, 1f);
		}

		public Material(Material source) : this((Shader)null)
		{
			if (source == null)
			{
				return;
			}
			name = source.name;
			shader = source.shader;
			renderQueue = source.renderQueue;
			m_colors = new Dictionary<string, Color>(source.m_colors);
			m_floats = new Dictionary<string, float>(source.m_floats);
			m_textures = new Dictionary<string, Texture>(source.m_textures);
			m_offsets = new Dictionary<string, Vector2>(source.m_offsets);
			m_scales = new Dictionary<string, Vector2>(source.m_scales);
		}

		public Shader shader { get; set; }

		public int renderQueue { get; set; } = 2000;

		public Color color
		{
			get
			{
				return GetColor("_Color");
			}
			set
			{
				SetColor("_Color", value);
			}
		}

		public Texture mainTexture
		{
			get
			{
				return GetTexture("_MainTex");
			}
			set
			{
				SetTexture("_MainTex", value);
			}
		}

		public Vector2 mainTextureOffset
		{
			get
			{
				return GetTextureOffset("_MainTex");
			}
			set
			{
				SetTextureOffset("_MainTex", value);
			}
		}

		public Vector2 mainTextureScale
		{
			get
			{
				return GetTextureScale("_MainTex");
			}
			set
			{
				SetTextureScale("_MainTex", value);
			}
		}

		// A property exists once it has a value (the standard colour and main texture always do).
		public bool HasProperty(string propertyName)
		{
			// Unity answers from the properties that the material's shader declares; here _Color
			// and _MainTex count for every material, and any other name counts only once a value
			// has been set for it.
			return propertyName == "_Color" || propertyName == "_MainTex" || m_colors.ContainsKey(propertyName) || m_floats.ContainsKey(propertyName)
				|| m_textures.ContainsKey(propertyName) || m_offsets.ContainsKey(propertyName) || m_scales.ContainsKey(propertyName);
		}

		public Color GetColor(string propertyName)
		{
			Color c;
			return m_colors.TryGetValue(propertyName, out c) ? c : new Color(0f, 0f, 0f, 0f);
		}

		public void SetColor(string propertyName, Color color)
		{
			m_colors[propertyName] = color;
		}

		public float GetFloat(string propertyName)
		{
			float f;
			return m_floats.TryGetValue(propertyName, out f) ? f : 0f;
		}

		public void SetFloat(string propertyName, float value)
		{
			m_floats[propertyName] = value;
		}

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return m_textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			m_textures[propertyName] = texture;
		}

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			return m_offsets.TryGetValue(propertyName, out v) ? v : new Vector2(0f, 0f);
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			m_offsets[propertyName] = offset;
		}

		public Vector2 GetTextureScale(string propertyName)
		{
			Vector2 v;
			return m_scales.TryGetValue(propertyName, out v) ? v : new Vector2(1f, 1f);
		}

		public void SetTextureScale(string propertyName, Vector2 scale)
		{
			m_scales[propertyName] = scale;
		}

		internal override Object CloneAsset()
		{
			return new Material(this);
		}
	}

	public class Texture : Object
	{
		protected int m_width;
		protected int m_height;

		public Texture()
		{
			name = "";
		}

		public virtual int width
		{
			get
			{
				return m_width;
			}
		}

		public virtual int height
		{
			get
			{
				return m_height;
			}
		}
	}

	public class Texture2D : Texture
	{
		private Color[] m_pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_width = width < 0 ? 0 : width;
			m_height = height < 0 ? 0 : height;
			this.format = format;
			m_pixels = new Color[m_width * m_height];
			for (int i = 0; i < m_pixels.Length; i++)
			{
				m_pixels[i] = new Color(1f, 1f, 1f, 1f);
			}
		}

		public TextureFormat format { get; private set; }

		public Color GetPixel(int x, int y)
		{
			if (m_width == 0 || m_height == 0)
			{
				return new Color(1f, 1f, 1f, 1f);
			}
			x = Wrap(x, m_width);
			y = Wrap(y, m_height);
			return m_pixels[y * m_width + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < m_width && y < m_height)
			{
				m_pixels[y * m_width + x] = color;
			}
		}

		private static int Wrap(int v, int size)
		{
			v %= size;
			return v < 0 ? v + size : v;
		}

		// Bilinear sample with repeat wrapping; a blank (0 x 0) texture reads white.
		public Color GetPixelBilinear(float u, float v)
		{
			if (m_width == 0 || m_height == 0)
			{
				return new Color(1f, 1f, 1f, 1f);
			}
			float x = u * m_width - 0.5f;
			float y = v * m_height - 0.5f;
			int x0 = (int)System.Math.Floor(x);
			int y0 = (int)System.Math.Floor(y);
			float fx = x - x0;
			float fy = y - y0;
			Color a = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx);
			Color b = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
			return Color.Lerp(a, b, fy);
		}

		// Nothing is rendered: the read area takes the main camera's background colour.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			Camera cam = Camera.main;
			Color fill = cam != null ? cam.backgroundColor : new Color(0f, 0f, 0f, 1f);
			for (int y = 0; y < (int)source.height; y++)
			{
				for (int x = 0; x < (int)source.width; x++)
				{
					SetPixel(destX + x, destY + y, fill);
				}
			}
		}

		public void ReadPixels(Rect source, int destX, int destY)
		{
			ReadPixels(source, destX, destY, true);
		}

		/// <summary>
		/// Does nothing here, while Unity uploads the changed pixels to the GPU; the stub keeps
		/// only the pixel array, which GetPixel already reads.
		/// </summary>
		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps)
		{
		}

		internal override Object CloneAsset()
		{
			Texture2D copy = new Texture2D(m_width, m_height, format, false);
			copy.m_pixels = (Color[])m_pixels.Clone();
			return copy;
		}
	}

	public class Mesh : Object
	{
		private Vector3[] m_vertices = new Vector3[0];

		public Mesh()
		{
			name = "";
			bounds = new Bounds(new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f));
		}

		public Vector3[] vertices
		{
			get
			{
				return (Vector3[])m_vertices.Clone();
			}
			set
			{
				m_vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone();
			}
		}

		public Bounds bounds { get; set; }

		internal override Object CloneAsset()
		{
			Mesh copy = new Mesh();
			copy.m_vertices = (Vector3[])m_vertices.Clone();
			copy.bounds = bounds;
			return copy;
		}
	}

	public sealed class RenderSettings
	{
		public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
	}

	public sealed class TouchScreenKeyboard
	{
		public static bool hideInput { get; set; }
	}
}
