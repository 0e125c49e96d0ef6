// Stands in for the engine's ray casts: a ray against the colliders of the active scene objects (Collider.cs).
using System.Linq;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public float distance;
	}

	public static class Physics
	{
		private const int IgnoreRaycastLayer = 2;

		/// <summary>Whether the ray hits an enabled collider of an active object within this distance.</summary>
		public static bool Raycast(Ray pRay, float pDistance)
		{
			RaycastHit hit;
			return Engine.SceneObjects.Where(go => go.layer != IgnoreRaycastLayer).SelectMany(go => go.GetComponents<Collider>())
				.Any(c => c.Raycast(pRay, out hit, pDistance));
		}
	}
}
