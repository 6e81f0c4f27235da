// Stand-in for the Unity engine: scene components and assets that only keep their values (nothing is drawn):
// Camera, Light, Rigidbody, SpriteRenderer, CanvasGroup, Material, Shader, RenderSettings, Texture, Texture2D,
// Sprite, and UnityEngine.U2D.SpriteAtlas (whose sprites are blank placeholders named as asked).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public int cullingMask { get; set; } = -1;

		// The first enabled Camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject g in EngineLoop._objects)
				{
					Camera c = g.GetComponent<Camera>();
					if (c != null && c.enabled && g.CompareTag("MainCamera") && g.activeInHierarchy) return c;
				}
				return null;
			}
		}
	}

	public sealed class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
	}

	public sealed class Rigidbody : Component
	{
		public bool useGravity { get; set; } = true;
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; }
	}

	public sealed class MeshRenderer : Renderer { }

	public sealed class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
		public Sprite sprite { get; set; }
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}

	public class Shader : Object
	{
		/// <summary>
		/// Always gives a new Shader with the asked name in this stub; Unity's Shader.Find gives
		/// null when no shader has that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		Dictionary<string, float> _floats = new Dictionary<string, float>();

		public Material(Shader shader) => this.shader = shader;
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			_colors = new Dictionary<string, Color>(source._colors);
			_floats = new Dictionary<string, float>(source._floats);
		}

		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string name, Color value) => _colors[name] = value;
		public Color GetColor(string name) => _colors.TryGetValue(name, out Color c) ? c : Color.white;
		public void SetFloat(string name, float value) => _floats[name] = value;
		internal override Object CloneAsset() => new Material(this);
	}

	public static class RenderSettings
	{
		public static Material skybox { get; set; }
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = Color.black;
		public static float fogDensity { get; set; }
		public static Color ambientSkyColor { get; set; } = Color.black;
		public static Color ambientEquatorColor { get; set; } = Color.black;
		public static Color ambientGroundColor { get; set; } = Color.black;

		internal static void Reset()
		{
			skybox = null;
			fog = false;
			fogDensity = 0;
			fogColor = ambientSkyColor = ambientEquatorColor = ambientGroundColor = Color.black;
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		// A PNG gets the size in its IHDR header; anything else is a 2x2.
		internal static Texture2D FromImage(byte[] d)
		{
			byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
			bool png = d.Length >= 24;
			for (int i = 0; png && i < 8; i++) png = d[i] == sig[i];
			return png ? new Texture2D(BigEndian(d, 16), BigEndian(d, 20)) : new Texture2D(2, 2);
		}

		static int BigEndian(byte[] d, int at) => d[at] << 24 | d[at + 1] << 16 | d[at + 2] << 8 | d[at + 3];
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		/// <summary>
		/// The pivot argument is ignored in this stub, so the Sprite has no pivot; Unity stores it
		/// in the Sprite's pivot property.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect };
		}

	}
}

namespace UnityEngine.U2D
{
	public class SpriteAtlas : Object
	{
		/// <summary>
		/// Always gives a new blank 2x2 sprite in this stub; Unity's GetSprite gives a clone of the
		/// packed sprite, or null when the atlas has none with that name.
		/// </summary>
		public Sprite GetSprite(string name)
		{
			Sprite s = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
			s.name = name;
			return s;
		}
	}
}
