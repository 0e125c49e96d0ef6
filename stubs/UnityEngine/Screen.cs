// Stands in for the engine's Screen: the size and pixel density of the display, which the host sets.
namespace UnityEngine
{
	public partial class Screen
	{
		public static int width { get; private set; } = 640;

		public static int height { get; private set; } = 960;

		/// <summary>Pixels per inch; 0 when not known. The host may set it.</summary>
		public static float dpi { get; set; }

		public static void SetResolution(int pWidth, int pHeight, bool pFullscreen)
		{
			width = pWidth;
			height = pHeight;
		}
	}
}
