// Stands in for the engine's Gizmos, the editor's scene drawings: there is no editor, nothing is drawn.
namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawLine(Vector3 pFrom, Vector3 pTo)
		{
		}

		public static void DrawWireCube(Vector3 pCenter, Vector3 pSize)
		{
		}
	}
}
