// Stand-in for MiniJSON: the game names the namespace in using directives and takes nothing from it.
namespace MiniJSON
{
	// A namespace is seen from another assembly only through a type in it.
	internal static class Json
	{
	}
}
