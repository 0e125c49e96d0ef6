// Stands in for the engine's Ray.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 pOrigin, Vector3 pDirection) { origin = pOrigin; direction = pDirection.normalized; }
	}
}
