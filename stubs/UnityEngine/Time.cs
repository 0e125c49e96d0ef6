// Stands in for the engine's clock. It is simulated: each frame the host steps advances it.
namespace UnityEngine
{
	/// <summary>
	/// Moves only as the host calls Advance; even realtimeSinceStartup, which in Unity reads the
	/// real clock.
	/// </summary>
	public static class Time
	{
		private static float sTimeScale = 1f;

		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		public static float timeScale
		{
			get { return sTimeScale; }
			set { sTimeScale = Mathf.Max(0f, value); }
		}

		internal static void Advance(float pDeltaTime)
		{
			frameCount++;
			unscaledDeltaTime = pDeltaTime;
			deltaTime = pDeltaTime * sTimeScale;
			time += deltaTime;
			realtimeSinceStartup += pDeltaTime;
		}

		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0f;
			frameCount = 0;
			sTimeScale = 1f;
		}
	}
}
