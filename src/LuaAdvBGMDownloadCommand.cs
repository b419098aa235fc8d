/*
 * Lets a Lua script start a BGM download and poll it. The first call reads the arguments and
 * registers an outer iterator with lua_ctrl. When stepped, that iterator registers the
 * AdventureBGMDownloadCommand coroutine with end as its callback, then waits for end to clear
 * lua_ret_.
 */
using UnityEngine;
using System.Collections;
using UniLua;

public class LuaAdvBGMDownloadCommand
{
	AdventureLuaCommandData	adv_data_;
	IEnumerator				enumerator_;

	AdventureBGMDownloadCommand	adv_command_ = new AdventureBGMDownloadCommand();
	bool						lua_ret_	= true;

	////////////////////////////////////////////////////////////
	// public
	////////////////////////////////////////////////////////////
	public LuaAdvBGMDownloadCommand()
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
		// Only a call with no pending enumerator reads arguments; every later call just reports
		// lua_ret_.
		if (enumerator_ == null)
		{
			string script_path = string.Empty;
			string script_name = string.Empty;

			int top = in_lua.GetTop();

			// Two or more arguments give the path and then the name. With one argument the path
			// stays "bgm/", so ("x") and ("bgm/", "x") ask for the same thing.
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
			// Once false has been reported, clearing the enumerator lets the next call start a new
			// download.
			reset();
		}

		return 1;
	}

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
