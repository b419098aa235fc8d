/*
 * Lets Lua scripts run AdventureBGMLoadCommand and poll it until it finishes. The first call
 * builds an outer iterator and hands it to lua_ctrl with reset as its callback. Once stepped, that
 * iterator registers the load coroutine with end and yields until end sets lua_ret_ false.
 */
using UnityEngine;
using System.Collections;
using UniLua;

public class LuaAdvBGMLoadCommand
{
	AdventureLuaCommandData	adv_data_;
	IEnumerator				enumerator_;

	AdventureBGMLoadCommand	adv_command_ = new AdventureBGMLoadCommand();
	bool					lua_ret_	 = true;

	////////////////////////////////////////////////////////////
	// public
	////////////////////////////////////////////////////////////
	public LuaAdvBGMLoadCommand()
	{
	}
	public CSharpFunctionDelegate get_command(AdventureLuaCommandData in_adv_data)
	{
		// init
		adv_data_ = in_adv_data;

		// return command
		return command;
	}

	////////////////////////////////////////////////////////////
	// private
	////////////////////////////////////////////////////////////
	int command(ILuaState in_lua)
	{
		if (enumerator_ == null)
		{
			string script_path = string.Empty;
			string script_name = string.Empty;

			int top = in_lua.GetTop();

			// With at least two arguments the first is the path; otherwise the path is "bgm/" and
			// argument 1 is the name. A missing or non-string argument raises a Lua error.
			if (top > 1)
			{
				script_path  = in_lua.L_CheckString(1);
				script_name = in_lua.L_CheckString(2);
			}
			else
			{
				script_path = "bgm/";
				script_name = in_lua.L_CheckString(1);
			}

			// create coroutine
			enumerator_ = coroutine(
				script_path,
				script_name);

			// set lua coroutine
			adv_data_.lua_ctrl.SetLuaCoroutine(enumerator_, reset, false);
		}

		// set return value
		in_lua.PushBoolean(lua_ret_);

		// リセット
		if(!lua_ret_)
		{
			reset();
		}

		return 1;
	}

	/// <summary>
	/// The body, including setting lua_ret_ true, runs only when lua_ctrl steps the enumerator, not
	/// when command calls this method.
	/// </summary>
	IEnumerator coroutine(
		string in_path,
		string in_name)
	{
		// init
		lua_ret_ = true;

		// set coroutine
		adv_data_.lua_ctrl.SetLuaCoroutine(
			adv_command_.coroutine(
				adv_data_.adventure_ctrl,
				in_path,
				in_name),
			end,
			true);

		// main
		while(true)
		{
			if (lua_ret_ == false)
			{
				break;
			}

			yield return null;
		}
	}

	public void end()
	{
		// set return value
		lua_ret_ = false;
	}
	public void reset()
	{
		enumerator_ = null;
	}
}
