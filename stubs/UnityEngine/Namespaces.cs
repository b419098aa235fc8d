// Stand-in for the Unity engine: namespaces that the game names in a using directive but takes nothing from.
namespace UnityEngine.iOS
{
}

namespace UnityEngine.Experimental.Director
{
}
