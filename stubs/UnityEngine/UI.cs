// Stand-in for the Unity engine: the UnityEngine.UI namespace, imported by two scripts that use none of it.
namespace UnityEngine.UI
{
	internal static class Placeholder
	{
	}
}
