// Stands in for the engine's Camera (only as far as the 2D sprite toolkit stand-in names it).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
	}
}
