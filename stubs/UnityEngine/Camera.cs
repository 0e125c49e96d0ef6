// Stands in for the engine's Camera: an orthographic camera (the game has no other kind) that
// converts points between world, viewport and screen through its projection, which the code may
// replace. It draws nothing.
using System.Linq;

namespace UnityEngine
{
	public partial class Camera : Behaviour
	{
		private const float NearClipPlane = 0.3f;
		private const float FarClipPlane = 1000f;
		public float orthographicSize = 5f;
		public float depth;
		public int cullingMask = -1;
		/// <summary>The part of the screen drawn to, 0..1 of its width and height.</summary>
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		private bool _hasProjection;
		private Matrix4x4 _projection;

		/// <summary>The enabled cameras of active objects, lowest depth first.</summary>
		public static Camera[] allCameras
		{
			get
			{
				return Engine.SceneObjects.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<Camera>())
					.Where(c => c.enabled).OrderBy(c => c.depth).ToArray();
			}
		}

		/// <summary>The first enabled camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get { return allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")); }
		}

		private Rect PixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
		}

		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (_hasProjection)
					return _projection;
				float w = orthographicSize * PixelRect.width / PixelRect.height;
				return Matrix4x4.Ortho(-w, w, -orthographicSize, orthographicSize, NearClipPlane, FarClipPlane);
			}
			set
			{
				_projection = value;
				_hasProjection = true;
			}
		}

		public void ResetProjectionMatrix()
		{
			_hasProjection = false;
		}

		/// <summary>World to camera space: the camera looks down its own -z, so its forward axis is flipped.</summary>
		private Matrix4x4 WorldToCamera
		{
			get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
		}

		/// <summary>x, y in 0..1 across the camera's rect; z is the distance in front of the camera.</summary>
		public Vector3 WorldToViewportPoint(Vector3 pPosition)
		{
			Vector3 view = WorldToCamera.MultiplyPoint3x4(pPosition);
			Vector3 ndc = projectionMatrix.MultiplyPoint(view);
			return new Vector3((ndc.x + 1f) * 0.5f, (ndc.y + 1f) * 0.5f, -view.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 pPosition)
		{
			// Unprojects the point on the near and far planes and takes the one at depth z between them.
			var inverse = projectionMatrix.inverse;
			float x = pPosition.x * 2f - 1f, y = pPosition.y * 2f - 1f;
			Vector3 near = inverse.MultiplyPoint(new Vector3(x, y, -1f));
			Vector3 far = inverse.MultiplyPoint(new Vector3(x, y, 1f));
			float t = far.z == near.z ? 0f : (-pPosition.z - near.z) / (far.z - near.z);
			Vector3 view = near + (far - near) * t;
			return WorldToCamera.inverse.MultiplyPoint3x4(view);
		}

		/// <summary>Pixels, 0,0 at the bottom left of the screen; z is the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 pPosition)
		{
			Vector3 v = WorldToViewportPoint(pPosition);
			Rect r = PixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 pPosition)
		{
			Rect r = PixelRect;
			return ViewportToWorldPoint(new Vector3((pPosition.x - r.x) / r.width, (pPosition.y - r.y) / r.height, pPosition.z));
		}

		/// <summary>A ray from the near plane through the screen point, along the camera's view.</summary>
		public Ray ScreenPointToRay(Vector3 pPosition)
		{
			Vector3 from = ScreenToWorldPoint(new Vector3(pPosition.x, pPosition.y, NearClipPlane));
			Vector3 to = ScreenToWorldPoint(new Vector3(pPosition.x, pPosition.y, FarClipPlane));
			return new Ray(from, to - from);
		}
	}
}
