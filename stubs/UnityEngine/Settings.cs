// Stands in for the engine's QualityLevel and SleepTimeout values.
namespace UnityEngine
{
	public enum QualityLevel { Simple = 2 }

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
