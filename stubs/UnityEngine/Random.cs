// Stands in for the engine's Random: a seeded generator, so a seed repeats its sequence.
using System;

namespace UnityEngine
{
	public static class Random
	{
		// The whole generator state is the seed: a Weyl sequence scrambled by a 32-bit mixer.
		private static uint _state = (uint)Environment.TickCount;

		public static int seed
		{
			get { return (int)_state; }
			set { _state = (uint)value; }
		}

		private static uint Next()
		{
			uint z = _state += 0x9E3779B9u;
			z = (z ^ (z >> 16)) * 0x85EBCA6Bu;
			z = (z ^ (z >> 13)) * 0xC2B2AE35u;
			return z ^ (z >> 16);
		}

		// 0..1, both ends included.
		public static float value { get { return (Next() >> 8) / 16777215f; } }

		public static float Range(float pMin, float pMax) { return pMin + (pMax - pMin) * value; }

		// pMax excluded; an empty range gives pMin.
		public static int Range(int pMin, int pMax)
		{
			if (pMax <= pMin)
				return pMin;
			return pMin + (int)(((ulong)Next() * (ulong)(uint)(pMax - pMin)) >> 32);
		}

	}
}
