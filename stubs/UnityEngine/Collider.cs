// Stands in for the engine's Collider: the part of an object that touches and clicks hit. A box collider
// is hit by a ray through its box.
namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField]
		private bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public bool Raycast(Ray pRay, out RaycastHit pHitInfo, float pDistance)
		{
			pHitInfo = new RaycastHit();
			float distance;
			if (!enabled || !gameObject.activeInHierarchy || !Intersect(pRay, out distance) || distance > pDistance)
				return false;
			pHitInfo = new RaycastHit { distance = distance };
			return true;
		}

		/// <summary>The distance along the ray to where it enters the collider; a bare collider has no shape to hit.</summary>
		protected virtual bool Intersect(Ray pRay, out float pDistance)
		{
			pDistance = 0f;
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		protected override bool Intersect(Ray pRay, out float pDistance)
		{
			// Slab test in the box's local space, where it is axis-aligned; distances are measured in the world.
			pDistance = 0f;
			var toLocal = transform.worldToLocalMatrix;
			Vector3 origin = toLocal.MultiplyPoint3x4(pRay.origin);
			Vector3 direction = toLocal.MultiplyVector(pRay.direction);
			Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z;
				float d = i == 0 ? direction.x : i == 1 ? direction.y : direction.z;
				float lo = i == 0 ? min.x : i == 1 ? min.y : min.z;
				float hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
				if (Mathf.Abs(d) < 1e-9f)
				{
					if (o < lo || o > hi)
						return false;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				enter = Mathf.Max(enter, Mathf.Min(t1, t2));
				exit = Mathf.Min(exit, Mathf.Max(t1, t2));
			}
			if (exit < Mathf.Max(enter, 0f))
				return false;
			// The ray starts inside the box: the engine reports no hit for that.
			if (enter < 0f)
				return false;
			Vector3 local = origin + direction * enter;
			pDistance = Vector3.Distance(pRay.origin, transform.localToWorldMatrix.MultiplyPoint3x4(local));
			return true;
		}
	}
}
