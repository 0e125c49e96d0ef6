// Stands in for the engine's AnimationCurve and Keyframe.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float pTime, float pValue) { time = pTime; value = pValue; inTangent = 0f; outTangent = 0f; }
	}

	// Keys are kept in time order; before the first key and after the last the curve holds their values.
	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys = new Keyframe[0];

		public AnimationCurve() { }

		public AnimationCurve(params Keyframe[] pKeys)
		{
			keys = (Keyframe[])pKeys.Clone();
			Array.Sort(keys, (pA, pB) => pA.time.CompareTo(pB.time));
		}

		// Returns the new key's index, or -1 if a key already sits at that time.

		public float Evaluate(float pTime)
		{
			int n = keys.Length;
			if (n == 0)
				return 0f;
			if (pTime <= keys[0].time)
				return keys[0].value;
			if (pTime >= keys[n - 1].time)
				return keys[n - 1].value;
			int lo = 0, hi = n - 1;
			while (hi - lo > 1)
			{
				int mid = (lo + hi) / 2;
				if (keys[mid].time <= pTime)
					lo = mid;
				else
					hi = mid;
			}
			Keyframe k0 = keys[lo], k1 = keys[hi];
			float m0 = k0.outTangent, m1 = k1.inTangent;
			if (float.IsInfinity(m0) || float.IsInfinity(m1))
				return k0.value;
			// Cubic Hermite over the segment; the tangents are slopes per unit of time.
			float dt = k1.time - k0.time, s = (pTime - k0.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * dt * m0 + (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * dt * m1;
		}

	}
}
