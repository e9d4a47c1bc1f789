// Stand-in for HOTween.Core: the callback delegate, and the namespaces the game imports but does not use.
namespace Holoville.HOTween.Core
{
	public static class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}

namespace Holoville.HOTween.Core.Easing
{
	internal static class EasingNamespace
	{
	}
}

namespace Holoville.HOTween.Plugins
{
	internal static class PluginsNamespace
	{
	}
}
