// Stand-in for UnityEngine.Renderer, LineRenderer, TextMesh, Material, Shader and Texture (the engine is
// not rebuilt): nothing is drawn; they hold what the game sets on them.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal Texture() { }
	}

	public class Shader : Object
	{
		internal Shader() { }

		// The engine's built-in shaders are not there to look up: any name asked for gives a shader of that name.
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		internal Material() { }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			renderQueue = source.renderQueue;
			mainTextureScale = source.mainTextureScale;
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Vector2 mainTextureScale { get; set; } = new Vector2(1f, 1f);
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
	}

	public class Renderer : Component
	{
		Material m_Shared;
		[System.NonSerialized] bool instanced;

		public bool enabled { get; set; } = true;

		// The mesh's material is missing: a renderer starts with a blank one of its own.
		public Material sharedMaterial
		{
			get { if (m_Shared == null) { m_Shared = new Material(); m_Shared.name = "Default-Diffuse"; } return m_Shared; }
			set { m_Shared = value; instanced = false; }
		}

		// As in Unity, the first read makes this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (!instanced) { m_Shared = new Material(sharedMaterial); m_Shared.name += " (Instance)"; instanced = true; }
				return m_Shared;
			}
			set { sharedMaterial = value; }
		}

		// The mesh is missing: the bounds are a unit cube on the transform.
		public Bounds bounds
		{
			get { return Bounds.Around(transform, Vector3.zero, Vector3.one); }
		}
	}

	public class LineRenderer : Renderer
	{
		readonly Vector3[] positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
	}
}
