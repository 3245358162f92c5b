// Stand-in for the Unity engine's rendering types: renderers, meshes, materials, shaders, line renderers,
// textures, render textures and sprites. Nothing is drawn; they keep what they are given, work out
// bounds, and textures decode and encode images (StbImageSharp, StbImageWriteSharp).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		/// <summary>A shader of that name; the same object for the same name.</summary>
		public static Shader Find(string name)
		{
			if (name == null)
			{
				return null;
			}
			Shader s;
			if (!found.TryGetValue(name, out s))
			{
				s = new Shader();
				s.name = name;
				found[name] = s;
			}
			return s;
		}
	}

	/// <summary>The named colours and numbers set on a material.</summary>
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		// The renderer or graphic whose own instance this is (see Renderer.material).
		internal object owner;

		public Material(Shader shader)
		{
			name = "";
		}

		public Material(Material source)
		{
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public void SetColor(string name, Color value)
		{
			colors[name] = value;
		}

		public Color GetColor(string name)
		{
			Color c;
			return colors.TryGetValue(name, out c) ? c : new Color(0f, 0f, 0f, 0f);
		}

		public void SetInt(string name, int value)
		{
			floats[name] = value;
		}

		// A copy that belongs to one renderer or graphic, named like the engine's instances.
		internal static Material InstanceFor(Material source, object owner)
		{
			Material m = source != null ? new Material(source) : new Material(Shader.Find("Standard")) { name = "Default-Material" };
			m.name = m.name + " (Instance)";
			m.owner = owner;
			return m;
		}
	}

	public struct BoneWeight
	{
		public float weight0;
		public int boneIndex0;
	}

	public class Mesh : Object
	{
		Vector3[] m_vertices = new Vector3[0];
		int[] m_triangles = new int[0];
		BoneWeight[] m_boneWeights = new BoneWeight[0];
		Bounds m_bounds;
		// The mesh filter whose own copy this is (see MeshFilter.mesh).
		internal object owner;

		public Mesh()
		{
			name = "";
		}

		internal Mesh Copy()
		{
			Mesh m = new Mesh();
			m.name = name;
			m.m_vertices = (Vector3[])m_vertices.Clone();
			m.m_triangles = (int[])m_triangles.Clone();
			m.m_boneWeights = (BoneWeight[])m_boneWeights.Clone();
			m.m_bounds = m_bounds;
			return m;
		}

		static T[] CopyOf<T>(T[] a)
		{
			return a == null ? new T[0] : (T[])a.Clone();
		}

		/// <summary>Setting the vertices also recalculates the bounds.</summary>
		public Vector3[] vertices
		{
			get { return CopyOf(m_vertices); }
			set { m_vertices = CopyOf(value); RecalculateBounds(); }
		}

		public int[] triangles
		{
			get { return CopyOf(m_triangles); }
			set { m_triangles = CopyOf(value); RecalculateBounds(); }
		}

		public BoneWeight[] boneWeights
		{
			get { return CopyOf(m_boneWeights); }
			set { m_boneWeights = CopyOf(value); }
		}

		public Bounds bounds
		{
			get { return m_bounds; }
			set { m_bounds = value; }
		}

		/// <summary>The box around all vertices, in the mesh's own space.</summary>
		public void RecalculateBounds()
		{
			m_bounds = BoxAround(m_vertices);
		}

		internal static Bounds BoxAround(IList<Vector3> points)
		{
			if (points == null || points.Count == 0)
			{
				return new Bounds(Vector3.zero, Vector3.zero);
			}
			Vector3 min = points[0], max = points[0];
			foreach (Vector3 p in points)
			{
				min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
				max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
			}
			return new Bounds((min + max) * 0.5f, max - min);
		}
	}

	public class MeshFilter : Component
	{
		Mesh m_mesh;

		/// <summary>
		/// This filter's own mesh: created when there is none, and copied when the mesh came from
		/// somewhere else (another filter, or the original of an Instantiate).
		/// </summary>
		public Mesh mesh
		{
			get
			{
				if (m_mesh == null)
				{
					m_mesh = new Mesh();
					m_mesh.owner = this;
				}
				else if (!object.ReferenceEquals(m_mesh.owner, this))
				{
					Mesh copy = m_mesh.Copy();
					copy.name = m_mesh.name + " Instance";
					copy.owner = this;
					m_mesh = copy;
				}
				return m_mesh;
			}
			set
			{
				m_mesh = value;
				if (value != null && value.owner == null)
				{
					value.owner = this;
				}
			}
		}

		public Mesh sharedMesh
		{
			get { return m_mesh; }
			set { m_mesh = value; }
		}
	}

	public class Renderer : Component
	{
		bool m_enabled = true;
		Material m_material;
		public int sortingOrder;
		public string sortingLayerName = "Default";

		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		/// <summary>
		/// This renderer's own material: the first read makes a copy of the shared one (or a default
		/// material), so changes reach no other renderer. An assigned material becomes its own.
		/// </summary>
		public Material material
		{
			get
			{
				if (m_material == null || !object.ReferenceEquals(m_material.owner, this))
				{
					m_material = Material.InstanceFor(m_material, this);
				}
				return m_material;
			}
			set
			{
				m_material = value;
				if (value != null)
				{
					value.owner = this;
				}
			}
		}

		/// <summary>World-space box: the mesh's box with its 8 corners put through the transform.</summary>
		public virtual Bounds bounds
		{
			get
			{
				MeshFilter mf = GetComponent<MeshFilter>();
				return WorldBox(mf != null ? mf.sharedMesh : null);
			}
		}

		internal Bounds WorldBox(Mesh mesh)
		{
			Transform t = transform;
			if (mesh == null)
			{
				return new Bounds(t.position, Vector3.zero);
			}
			Bounds b = mesh.bounds;
			Vector3 mn = b.min, mx = b.max;
			List<Vector3> corners = new List<Vector3>();
			for (int i = 0; i < 8; i++)
			{
				Vector3 c = new Vector3((i & 1) == 0 ? mn.x : mx.x, (i & 2) == 0 ? mn.y : mx.y, (i & 4) == 0 ? mn.z : mx.z);
				corners.Add(t.TransformPoint(c));
			}
			return Mesh.BoxAround(corners);
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;

		public override Bounds bounds
		{
			get { return WorldBox(sharedMesh); }
		}
	}

	/// <summary>Keeps its points, widths and colours; draws nothing.</summary>
	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[0];
		public float startWidth = 1f;
		public float endWidth = 1f;
		public float widthMultiplier = 1f;
		public Color startColor = Color.white;
		public Color endColor = Color.white;
		public bool useWorldSpace = true;
		public int numCapVertices;

		/// <summary>Growing keeps the points there are and adds zero points; shrinking drops the last ones.</summary>
		public int positionCount
		{
			get { return positions.Length; }
			set
			{
				Vector3[] np = new Vector3[Mathf.Max(0, value)];
				for (int i = 0; i < np.Length && i < positions.Length; i++)
				{
					np[i] = positions[i];
				}
				positions = np;
			}
		}

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= positions.Length)
			{
				Debug.LogError("LineRenderer.SetPosition index out of bounds!");
				return;
			}
			positions[index] = position;
		}

		/// <summary>The box around the points, in world space.</summary>
		public override Bounds bounds
		{
			get
			{
				List<Vector3> w = new List<Vector3>();
				foreach (Vector3 p in positions)
				{
					w.Add(useWorldSpace ? p : transform.TransformPoint(p));
				}
				if (w.Count == 0)
				{
					return new Bounds(transform.position, Vector3.zero);
				}
				return Mesh.BoxAround(w);
			}
		}
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		RGB565 = 7,
		DXT1 = 10,
		DXT5 = 12,
		RGBA4444 = 13,
		BGRA32 = 14
	}

	public class Texture : Object
	{
		protected int m_width, m_height;

		public int width
		{
			get { return m_width; }
		}

		public int height
		{
			get { return m_height; }
		}
	}

	/// <summary>Pixels kept as RGBA bytes, rows from the bottom up like the engine's.</summary>
	public class Texture2D : Texture
	{
		byte[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			name = "";
			Resize(width, height);
		}

		void Resize(int w, int h)
		{
			m_width = Mathf.Max(0, w);
			m_height = Mathf.Max(0, h);
			pixels = new byte[m_width * m_height * 4];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_width || y >= m_height)
			{
				return;
			}
			Color32 c = color;
			int i = (y * m_width + x) * 4;
			pixels[i] = c.r;
			pixels[i + 1] = c.g;
			pixels[i + 2] = c.b;
			pixels[i + 3] = c.a;
		}

		/// <summary>
		/// Copies the rectangle from the active render texture (or the screen) to (destX, destY). Nothing
		/// is ever drawn there, so the copied pixels are opaque black.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int w = Mathf.RoundToInt(source.width), h = Mathf.RoundToInt(source.height);
			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w; x++)
				{
					SetPixel(destX + x, destY + y, new Color(0f, 0f, 0f, 1f));
				}
			}
		}

		// RGBA rows from the top down, as image files store them.
		byte[] TopDown()
		{
			byte[] data = new byte[pixels.Length];
			int row = m_width * 4;
			for (int y = 0; y < m_height; y++)
			{
				System.Array.Copy(pixels, (m_height - 1 - y) * row, data, y * row, row);
			}
			return data;
		}

		public byte[] EncodeToJPG()
		{
			using (MemoryStream ms = new MemoryStream())
			{
				new StbImageWriteSharp.ImageWriter().WriteJpg(TopDown(), m_width, m_height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms, 75);
				return ms.ToArray();
			}
		}

		/// <summary>Decodes a PNG or JPG into this texture, taking its size; false (texture unchanged) if it can't.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0)
			{
				return false;
			}
			StbImageSharp.ImageResult img;
			try
			{
				img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (System.Exception)
			{
				return false;
			}
			if (img == null || img.Data == null)
			{
				return false;
			}
			Resize(img.Width, img.Height);
			int row = m_width * 4;
			for (int y = 0; y < m_height; y++)
			{
				System.Array.Copy(img.Data, y * row, pixels, (m_height - 1 - y) * row, row);
			}
			return true;
		}
	}

	public class RenderTexture : Texture
	{
		/// <summary>The render texture that ReadPixels copies from; null means the screen.</summary>
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth)
		{
			name = "";
			m_width = width;
			m_height = height;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;

		/// <summary>Null when there is no texture.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			if (texture == null)
			{
				Debug.LogError("Sprite.Create: texture is null");
				return null;
			}
			Sprite s = new Sprite();
			s.name = texture.name;
			s.texture = texture;
			return s;
		}
	}
}
