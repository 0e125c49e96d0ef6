// Stands in for the engine's TextAnchor: where a text block sits around its position.
namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft,
		UpperRight,
		MiddleLeft,
		MiddleRight,
		LowerLeft,
		LowerRight
	}
}
