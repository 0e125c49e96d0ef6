// Stands in for the engine's Bounds (an axis-aligned box).
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;

		public Bounds(Vector3 pCenter, Vector3 pSize) { center = pCenter; extents = pSize * 0.5f; }

		public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
		public Vector3 min { get { return center - extents; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return center + extents; } set { SetMinMax(min, value); } }

		public void SetMinMax(Vector3 pMin, Vector3 pMax)
		{
			extents = (pMax - pMin) * 0.5f;
			center = pMin + extents;
		}

		public void Encapsulate(Vector3 pPoint) { SetMinMax(Vector3.Min(min, pPoint), Vector3.Max(max, pPoint)); }
	}
}
