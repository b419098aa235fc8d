// Stand-in for the Utage story engine (namespace Utage): the game names the namespace in using directives and takes nothing from it.
namespace Utage
{
	// A namespace is seen from another assembly only through a type in it.
	internal static class AdvEngine
	{
	}
}
