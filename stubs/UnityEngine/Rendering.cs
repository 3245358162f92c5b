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

	/// <summary>A shader plus the named colours, numbers and textures set on it.</summary>
	public class Material : Object
	{
		public Shader shader;
		public int renderQueue = -1;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		// The renderer or graphic whose own instance this is (see Renderer.material).
		internal object owner;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = "";
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			renderQueue = source.renderQueue;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public bool HasProperty(string name)
		{
			return colors.ContainsKey(name) || floats.ContainsKey(name) || textures.ContainsKey(name);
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

		public void SetFloat(string name, float value)
		{
			floats[name] = value;
		}

		public float GetFloat(string name)
		{
			float f;
			return floats.TryGetValue(name, out f) ? f : 0f;
		}

		public void SetInt(string name, int value)
		{
			floats[name] = value;
		}

		public int GetInt(string name)
		{
			return (int)GetFloat(name);
		}

		public void SetTexture(string name, Texture value)
		{
			textures[name] = value;
		}

		public Texture GetTexture(string name)
		{
			Texture t;
			return textures.TryGetValue(name, out t) ? t : null;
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
		public float weight0, weight1, weight2, weight3;
		public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
	}

	public class Mesh : Object
	{
		Vector3[] m_vertices = new Vector3[0];
		int[] m_triangles = new int[0];
		Vector2[] m_uv = new Vector2[0];
		Vector2[] m_uv2 = new Vector2[0];
		Vector3[] m_normals = new Vector3[0];
		Color[] m_colors = new Color[0];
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
			m.m_uv = (Vector2[])m_uv.Clone();
			m.m_uv2 = (Vector2[])m_uv2.Clone();
			m.m_normals = (Vector3[])m_normals.Clone();
			m.m_colors = (Color[])m_colors.Clone();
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

		public int vertexCount
		{
			get { return m_vertices.Length; }
		}

		public int[] triangles
		{
			get { return CopyOf(m_triangles); }
			set { m_triangles = CopyOf(value); RecalculateBounds(); }
		}

		public Vector2[] uv
		{
			get { return CopyOf(m_uv); }
			set { m_uv = CopyOf(value); }
		}

		public Vector2[] uv2
		{
			get { return CopyOf(m_uv2); }
			set { m_uv2 = CopyOf(value); }
		}

		public Vector3[] normals
		{
			get { return CopyOf(m_normals); }
			set { m_normals = CopyOf(value); }
		}

		public Color[] colors
		{
			get { return CopyOf(m_colors); }
			set { m_colors = CopyOf(value); }
		}

		public Color32[] colors32
		{
			get
			{
				Color32[] c = new Color32[m_colors.Length];
				for (int i = 0; i < c.Length; i++)
				{
					c[i] = m_colors[i];
				}
				return c;
			}
			set
			{
				Color[] c = new Color[value == null ? 0 : value.Length];
				for (int i = 0; i < c.Length; i++)
				{
					c[i] = value[i];
				}
				m_colors = c;
			}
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

		public void SetVertices(List<Vector3> inVertices)
		{
			vertices = inVertices.ToArray();
		}

		public void SetTriangles(int[] triangles, int submesh)
		{
			this.triangles = triangles;
		}

		public void SetTriangles(List<int> triangles, int submesh)
		{
			this.triangles = triangles.ToArray();
		}

		public void SetUVs(int channel, List<Vector2> uvs)
		{
			if (channel == 0)
			{
				uv = uvs.ToArray();
			}
			else if (channel == 1)
			{
				uv2 = uvs.ToArray();
			}
		}

		public void SetColors(List<Color> inColors)
		{
			colors = inColors.ToArray();
		}

		public void Clear()
		{
			m_vertices = new Vector3[0];
			m_triangles = new int[0];
			m_uv = new Vector2[0];
			m_uv2 = new Vector2[0];
			m_normals = new Vector3[0];
			m_colors = new Color[0];
			m_boneWeights = new BoneWeight[0];
			m_bounds = new Bounds(Vector3.zero, Vector3.zero);
		}

		/// <summary>The box around all vertices, in the mesh's own space.</summary>
		public void RecalculateBounds()
		{
			m_bounds = BoxAround(m_vertices);
		}

		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[m_vertices.Length];
			for (int i = 0; i < n.Length; i++)
			{
				n[i] = new Vector3(0f, 0f, -1f);
			}
			m_normals = n;
		}

		public void RecalculateTangents()
		{
		}

		public void MarkDynamic()
		{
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
		public int sortingLayerID;

		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		public bool isVisible
		{
			get { return m_enabled && gameObject.activeInHierarchy; }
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

		public Material sharedMaterial
		{
			get { return m_material; }
			set { m_material = value; }
		}

		public Material[] materials
		{
			get { return new Material[] { material }; }
			set { material = value != null && value.Length > 0 ? value[0] : null; }
		}

		public Material[] sharedMaterials
		{
			get { return m_material == null ? new Material[0] : new Material[] { m_material }; }
			set { m_material = value != null && value.Length > 0 ? value[0] : null; }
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
		public Transform[] bones = new Transform[0];
		public Transform rootBone;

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
		public bool loop;
		public int numCapVertices;
		public int numCornerVertices;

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

		public Vector3 GetPosition(int index)
		{
			if (index < 0 || index >= positions.Length)
			{
				Debug.LogError("LineRenderer.GetPosition index out of bounds!");
				return Vector3.zero;
			}
			return positions[index];
		}

		public void SetPositions(Vector3[] newPositions)
		{
			for (int i = 0; i < newPositions.Length && i < positions.Length; i++)
			{
				positions[i] = newPositions[i];
			}
		}

		public int GetPositions(Vector3[] dest)
		{
			int n = Mathf.Min(dest.Length, positions.Length);
			for (int i = 0; i < n; i++)
			{
				dest[i] = positions[i];
			}
			return n;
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

	public enum FilterMode
	{
		Point = 0,
		Bilinear = 1,
		Trilinear = 2
	}

	public enum TextureWrapMode
	{
		Repeat = 0,
		Clamp = 1
	}

	public class Texture : Object
	{
		protected int m_width, m_height;
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode = TextureWrapMode.Repeat;

		public virtual int width
		{
			get { return m_width; }
			set { m_width = value; }
		}

		public virtual int height
		{
			get { return m_height; }
			set { m_height = value; }
		}
	}

	/// <summary>
	/// Pixels kept as RGBA bytes, rows from the bottom up like the engine's (GetPixel(0,0) is the
	/// bottom-left pixel).
	/// </summary>
	public class Texture2D : Texture
	{
		public TextureFormat format = TextureFormat.RGBA32;
		byte[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			name = "";
			format = textureFormat;
			Resize(width, height);
		}

		void Resize(int w, int h)
		{
			m_width = Mathf.Max(0, w);
			m_height = Mathf.Max(0, h);
			pixels = new byte[m_width * m_height * 4];
		}

		public override int width
		{
			get { return m_width; }
			set { }
		}

		public override int height
		{
			get { return m_height; }
			set { }
		}

		public Color GetPixel(int x, int y)
		{
			x = Mathf.Clamp(x, 0, m_width - 1);
			y = Mathf.Clamp(y, 0, m_height - 1);
			if (m_width == 0 || m_height == 0)
			{
				return new Color(0f, 0f, 0f, 0f);
			}
			int i = (y * m_width + x) * 4;
			return new Color32(pixels[i], pixels[i + 1], pixels[i + 2], pixels[i + 3]);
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

		public Color[] GetPixels()
		{
			Color[] c = new Color[m_width * m_height];
			for (int y = 0; y < m_height; y++)
			{
				for (int x = 0; x < m_width; x++)
				{
					c[y * m_width + x] = GetPixel(x, y);
				}
			}
			return c;
		}

		public void SetPixels(Color[] colors)
		{
			for (int i = 0; i < colors.Length && i < m_width * m_height; i++)
			{
				SetPixel(i % m_width, i / m_width, colors[i]);
			}
		}

		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps)
		{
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

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			ReadPixels(source, destX, destY);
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
			return EncodeToJPG(75);
		}

		public byte[] EncodeToJPG(int quality)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				new StbImageWriteSharp.ImageWriter().WriteJpg(TopDown(), m_width, m_height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms, quality);
				return ms.ToArray();
			}
		}

		public byte[] EncodeToPNG()
		{
			using (MemoryStream ms = new MemoryStream())
			{
				new StbImageWriteSharp.ImageWriter().WritePng(TopDown(), m_width, m_height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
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

		public bool LoadImage(byte[] data, bool markNonReadable)
		{
			return LoadImage(data);
		}
	}

	public class RenderTexture : Texture
	{
		public int depth;

		/// <summary>The render texture that ReadPixels copies from; null means the screen.</summary>
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth)
		{
			name = "";
			m_width = width;
			m_height = height;
			this.depth = depth;
		}

		public bool Create()
		{
			return true;
		}

		public void Release()
		{
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		/// <summary>In pixels from the rectangle's bottom-left corner, like the engine's.</summary>
		public Vector2 pivot;
		public float pixelsPerUnit = 100f;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return Create(texture, rect, pivot, 100f);
		}

		/// <summary>pivot is relative to the rectangle (0..1); null when there is no texture.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			if (texture == null)
			{
				Debug.LogError("Sprite.Create: texture is null");
				return null;
			}
			Sprite s = new Sprite();
			s.name = texture.name;
			s.texture = texture;
			s.rect = rect;
			s.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			s.pixelsPerUnit = pixelsPerUnit;
			return s;
		}

		public Bounds bounds
		{
			get
			{
				Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
				Vector3 center = new Vector3((rect.width / 2f - pivot.x) / pixelsPerUnit, (rect.height / 2f - pivot.y) / pixelsPerUnit, 0f);
				return new Bounds(center, size);
			}
		}
	}
}
