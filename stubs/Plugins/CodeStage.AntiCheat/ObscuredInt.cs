// Stand-in for Code Stage's Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): the game names the namespace in using directives and takes nothing from it.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	// A namespace is seen from another assembly only through a type in it.
	internal static class ObscuredInt
	{
	}
}
