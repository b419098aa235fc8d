/*
 * Reads consecutive Lua stack arguments, from a start index up to the first none or nil slot, into
 * either a joined string or a typed list. The list helpers share ParamsToList and pass it a getter
 * that checks the type of each argument.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UniLua;

public class LuaUtility
{
	/// <summary>
	/// 指定番目以降の引数をinsertでつなぐ
	/// </summary>
	public static string ParamsToConcatString(UniLua.ILuaState lua, int start_index, string insert)
	{
		bool use_insert = !string.IsNullOrEmpty(insert);
		// The start argument must pass L_CheckString, and later arguments stop at the first none
		// or nil slot. With arguments "a" and "b" and insert ",", the result is "a,b".
		StringBuilder builder = new StringBuilder(lua.L_CheckString(start_index));
		for (int i = start_index + 1; !lua.IsNoneOrNil(i); ++i)
		{
			if(use_insert)
			{
				builder.Append(insert);
			}
			builder.Append(lua.L_CheckString(i));
		}

		return builder.ToString();
    }

    public static List<string> ParamsToStringList(ILuaState lua, int start_index = 1)
    {
        return ParamsToList<string>(lua, start_index, (iLua, index) =>
        {
            return iLua.L_CheckString(index);
        });
    }

    public static List<double> ParamsToDoubleList(ILuaState lua, int start_index)
    {
        return ParamsToList<double>(lua, start_index, (iLua, index) =>
        {
            return iLua.L_CheckNumber(index);
        });
    }

	public static List<int> ParamsToIntList(ILuaState lua, int start_index = 1)
	{
		return ParamsToList<int>(lua, start_index, (iLua, index) =>
		{
			return iLua.L_CheckInteger(index);
		});
	}

	/// <summary>
	/// 渡された関数で指定番目以降の引数をリストにして返す
	/// </summary>
	private static List<T> ParamsToList<T>(ILuaState lua, int start_index, Func<UniLua.ILuaState, int, T> param_getter)
	{
		List<T> ret = new List<T>();
		// Unlike ParamsToConcatString, this returns an empty list when the start slot is none or
		// nil.
		for (int i = start_index; !lua.IsNoneOrNil(i); ++i)
		{
			ret.Add(param_getter(lua, i));
        }
        return ret;
	}
}
