// Stands in for the engine's AudioClip: a sound asset, held and never played aloud.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}
}
