// Stands in for the HOTween tween library's namespaces, which some files import without calling anything from them.
namespace Holoville.HOTween
{
	internal static class HOTweenPlaceholder
	{
	}
}

namespace Holoville.HOTween.Plugins
{
	internal static class HOTweenPluginsPlaceholder
	{
	}
}
