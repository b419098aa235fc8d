/*
 * Wraps AdventureBGModelDownloadCommand as a Lua function that reports lua_ret_ on every call. The
 * iterator sets lua_ret_ true when it starts, and end sets it false. A non-null enumerator_ marks
 * a request in flight, and the next call that pushes false resets it so a later call can start a
 * fresh download.
 */
using UnityEngine;
using System.Collections;
using UniLua;

public class LuaAdvBGModelDownloadCommand
{
	AdventureLuaCommandData	adv_data_;
	IEnumerator				enumerator_;

	AdventureBGModelDownloadCommand	adv_command_ = new AdventureBGModelDownloadCommand();
	bool							lua_ret_	= true;

	////////////////////////////////////////////////////////////
	// public
	////////////////////////////////////////////////////////////
	public LuaAdvBGModelDownloadCommand()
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
			// Only argument 1, the background name, is read; a missing or non-string value raises
			// a Lua error.
			string	bg_name			= in_lua.L_CheckString(1);

			// create coroutine
			enumerator_ = coroutine(
				bg_name);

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

	IEnumerator coroutine(string in_bg_name)
	{
		// init
		lua_ret_ = true;

		// set coroutine
		adv_data_.lua_ctrl.SetLuaCoroutine(
			adv_command_.coroutine(
				adv_data_.adventure_ctrl,
				in_bg_name),
			end,
			true);

		// main
		while(true)
		{
			if (lua_ret_ == false)
			{
				break;
			}

			// Yields null each step so the outer iterator stays alive until end flips lua_ret_.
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
