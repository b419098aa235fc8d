using UniLua;

namespace Tutorial
{
	/// <summary>
	/// A Lua library of the tutorial: LuaFunctions opens each one, under its name, in every Lua state that runs a
	/// lesson script.
	/// </summary>
	public interface ILuaLib
	{
		string lib_name { get; }

		int OpenLib(ILuaState lua);
	}
}
