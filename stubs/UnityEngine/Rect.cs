// Stands in for the engine's Rect.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's Rect, it has no Contains, center or size.
	/// </summary>
	[Serializable]
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float pX, float pY, float pWidth, float pHeight) { x = pX; y = pY; width = pWidth; height = pHeight; }

		public static bool operator ==(Rect pA, Rect pB) { return pA.x == pB.x && pA.y == pB.y && pA.width == pB.width && pA.height == pB.height; }
		public static bool operator !=(Rect pA, Rect pB) { return !(pA == pB); }
	}
}
