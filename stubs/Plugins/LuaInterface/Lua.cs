// Stand-in for the LuaInterface Lua binding (namespace LuaInterface): the game names the namespace in using directives and takes nothing from it.
namespace LuaInterface
{
	// A namespace is seen from another assembly only through a type in it.
	internal static class Lua
	{
	}
}
