// Stands in for the engine's textures until the engine stand-in's own parts land (removed then).
namespace UnityEngine
{
	public partial class Texture : Object
	{
	}

	public partial class Texture2D : Texture
	{
	}
}
