// Stands in for the engine's Vector4.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Vector4
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4(float pX, float pY, float pZ, float pW) { x = pX; y = pY; z = pZ; w = pW; }

		public float sqrMagnitude { get { return Dot(this, this); } }

		public static float Dot(Vector4 pA, Vector4 pB) { return pA.x * pB.x + pA.y * pB.y + pA.z * pB.z + pA.w * pB.w; }

		public static Vector4 operator -(Vector4 pA, Vector4 pB) { return new Vector4(pA.x - pB.x, pA.y - pB.y, pA.z - pB.z, pA.w - pB.w); }

		// The engine compares with a small tolerance; Equals stays exact.
		public static bool operator ==(Vector4 pA, Vector4 pB) { return (pA - pB).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=(Vector4 pA, Vector4 pB) { return !(pA == pB); }
	}
}
