// Stands in for the Unity engine's rendering types (not rebuilt here): they keep sizes and values; nothing is drawn.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Shader : Object
	{
		static readonly System.Collections.Generic.Dictionary<string, Shader> found = new System.Collections.Generic.Dictionary<string, Shader>();
		/// <summary>One shader object per name.</summary>
		public static Shader Find(string name) => found.TryGetValue(name, out Shader s) && s != null ? s : found[name] = new Shader { name = name };
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureScale = Vector2.one;
		public Vector2 mainTextureOffset = Vector2.zero;
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name; color = source.color; mainTexture = source.mainTexture;
			mainTextureScale = source.mainTextureScale; mainTextureOffset = source.mainTextureOffset; shader = source.shader;
		}
		internal Material() { }
	}

	/// <summary>A placeholder picture: a rect on a texture (pixels per unit 100 unless given).</summary>
	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100f;
		public Bounds bounds => new Bounds(new Vector3((rect.width / 2f - pivot.x) / pixelsPerUnit, (rect.height / 2f - pivot.y) / pixelsPerUnit, 0f),
			new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));
		/// <summary>pivot is relative (0..1), as in Unity.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
			=> new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		Material shared;
		[NonSerialized] bool instanced;
		public Material sharedMaterial { get => shared; set { shared = value; instanced = false; } }
		/// <summary>As in Unity, the first read gives this renderer its own copy of the shared material.</summary>
		public Material material
		{
			get {
				if (!instanced) { shared = shared == null ? new Material { name = "Default (Instance)" } : new Material(shared) { name = shared.name + " (Instance)" }; instanced = true; }
				return shared;
			}
			set { shared = value; instanced = true; }
		}
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;
		/// <summary>The sprite's bounds scaled by the transform and placed at its position.</summary>
		public override Bounds bounds
		{
			get {
				if (sprite == null) return new Bounds(transform.position, Vector3.zero);
				Vector3 s = transform.lossyScale; Bounds b = sprite.bounds;
				Vector3 size = new Vector3(Math.Abs(b.size.x * s.x), Math.Abs(b.size.y * s.y), 0f);
				return new Bounds(transform.TransformPoint(b.center), size);
			}
		}
	}

	public class Camera : Behaviour
	{
		internal static Camera mainCache;
		public float orthographicSize = 5f;
		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get {
				if (mainCache != null && mainCache.isActiveAndEnabled && mainCache.CompareTag("MainCamera")) return mainCache;
				return mainCache = Engine.FindObjects(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
			}
		}
	}

	/// <summary>A fixed 16:9 screen.</summary>
	public static class Screen
	{
		public static int width => 1920;
		public static int height => 1080;
	}
}
