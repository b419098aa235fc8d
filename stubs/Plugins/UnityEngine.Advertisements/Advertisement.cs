// Stand-in for Unity Ads (UnityEngine.Advertisements): the game names the namespace in using directives and takes nothing from it.
namespace UnityEngine.Advertisements
{
	// A namespace is seen from another assembly only through a type in it.
	internal static class Advertisement
	{
	}
}
