// Stand-in for the Unity engine: namespaces that the game names in a using directive but takes nothing from.
// A namespace is seen from another assembly only when it holds a type, so each holds one of its own.
namespace UnityEngine.iOS
{
	static class NamespaceMarker
	{
	}
}

namespace UnityEngine.Experimental.Director
{
	static class NamespaceMarker
	{
	}
}
