// Stands in for the engine's Material: a render setting asset, held and never drawn.
namespace UnityEngine
{
	public class Material : Object
	{
	}
}
