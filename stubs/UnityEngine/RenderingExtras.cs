// Stands in for more of the engine's rendering types (Rendering.cs and Screen.cs hold the rest): what
// the game part reads of renderers, materials, textures and the screen.
namespace UnityEngine
{
	public partial class Renderer
	{
		/// <summary>The world box around the mesh of this object's MeshFilter; a point at the object without one.</summary>
		public Bounds bounds
		{
			get
			{
				var filter = GetComponent<MeshFilter>();
				if (filter == null || filter.sharedMesh == null)
					return new Bounds(transform.position, Vector3.zero);
				Bounds local = filter.sharedMesh.bounds;
				var result = new Bounds(transform.TransformPoint(local.min), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					var corner = new Vector3((i & 1) == 0 ? local.min.x : local.max.x, (i & 2) == 0 ? local.min.y : local.max.y, (i & 4) == 0 ? local.min.z : local.max.z);
					result.Encapsulate(transform.TransformPoint(corner));
				}
				return result;
			}
		}

		/// <summary>Whether an enabled camera that draws this object's layer has its bounds in view.</summary>
		public bool isVisible
		{
			get
			{
				if (!enabled || !gameObject.activeInHierarchy)
					return false;
				Bounds box = bounds;
				foreach (var camera in Camera.allCameras)
				{
					if ((camera.cullingMask & (1 << gameObject.layer)) == 0)
						continue;
					Vector3 a = camera.WorldToViewportPoint(box.min), b = camera.WorldToViewportPoint(box.max);
					if (Mathf.Max(a.x, b.x) >= 0f && Mathf.Min(a.x, b.x) <= 1f && Mathf.Max(a.y, b.y) >= 0f && Mathf.Min(a.y, b.y) <= 1f)
						return true;
				}
				return false;
			}
		}
	}

	public partial class Material
	{
		public Color color = Color.white;
		public Texture mainTexture;

		/// <summary>Every material here has the two properties it holds: "_Color" and "_MainTex".</summary>
		public bool HasProperty(string pName)
		{
			return pName == "_Color" || pName == "_MainTex";
		}
	}

	public partial class Texture2D
	{
		public float mipMapBias;
	}

	public partial class Screen
	{
		/// <summary>SleepTimeout.NeverSleep keeps the display on; the host may read it.</summary>
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}
}
