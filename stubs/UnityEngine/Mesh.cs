// Stands in for the engine's Mesh, MeshFilter, MeshRenderer and TrailRenderer: they hold the values
// the code sets and reads, and draw nothing.
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		[SerializeField]
		private Vector3[] _vertices = new Vector3[0];
		[SerializeField]
		private Vector2[] _uv = new Vector2[0];
		[SerializeField]
		private Color[] _colors = new Color[0];
		[SerializeField]
		private int[] _triangles = new int[0];

		public Mesh()
		{
			name = "";
		}

		// The engine hands out copies of the arrays, so changing one changes the mesh only when set back.
		public Vector3[] vertices
		{
			get { return (Vector3[])_vertices.Clone(); }
			set { _vertices = (Vector3[])value.Clone(); }
		}

		public Vector2[] uv
		{
			get { return (Vector2[])_uv.Clone(); }
			set { _uv = (Vector2[])value.Clone(); }
		}

		public Color[] colors
		{
			get { return (Color[])_colors.Clone(); }
			set { _colors = (Color[])value.Clone(); }
		}

		/// <summary>Setting the triangles recalculates the bounds, as in the engine.</summary>
		public int[] triangles
		{
			get { return (int[])_triangles.Clone(); }
			set
			{
				_triangles = (int[])value.Clone();
				RecalculateBounds();
			}
		}

		public Bounds bounds { get; private set; }

		public void Clear()
		{
			Clear(true);
		}

		public void Clear(bool pKeepVertexLayout)
		{
			_vertices = new Vector3[0];
			_uv = new Vector2[0];
			_colors = new Color[0];
			_triangles = new int[0];
		}

		public void RecalculateBounds()
		{
			var result = new Bounds(_vertices.Length > 0 ? _vertices[0] : Vector3.zero, Vector3.zero);
			foreach (var v in _vertices)
				result.Encapsulate(v);
			bounds = result;
		}

		/// <summary>A hint for the graphics driver; nothing to do here.</summary>
		public void MarkDynamic()
		{
		}

		/// <summary>Reorders the mesh for the graphics driver; nothing to do here.</summary>
		public void Optimize()
		{
		}
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh;
		private bool _ownMesh;

		/// <summary>The mesh of this filter alone: the first read copies a shared mesh, as the engine does.</summary>
		public Mesh mesh
		{
			get
			{
				if (!_ownMesh && sharedMesh != null)
					sharedMesh = (Mesh)Instantiate(sharedMesh);
				_ownMesh = true;
				return sharedMesh;
			}
			set
			{
				sharedMesh = value;
				_ownMesh = true;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public sealed class TrailRenderer : Renderer
	{
		public float time = 5f;
	}
}
