/*
 * Fades a named BGM in on request from Lua. The first call reads the name and a duration, then
 * registers an outer iterator. That iterator passes both to AdventureFadeBGMInCommand with end as
 * callback and yields until lua_ret_ becomes false. Every call pushes lua_ret_, and a false value
 * resets enumerator_.
 */
using System;
using UnityEngine;
using System.Collections;
using UniLua;

public class LuaAdvFadeBGMInCommand
{
	AdventureLuaCommandData	adv_data_;
	IEnumerator				enumerator_;

	AdventureFadeBGMInCommand	adv_command_ = new AdventureFadeBGMInCommand();
	bool						lua_ret_	= true;

	////////////////////////////////////////////////////////////
	// public
	////////////////////////////////////////////////////////////
	public LuaAdvFadeBGMInCommand()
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
			string bgm_name	= in_lua.L_CheckString(1);
			// The time is read as a double and narrowed to float; a non-number second argument
			// raises a Lua error.
			float time = Convert.ToSingle( in_lua.L_CheckNumber(2) );

			// create coroutine
			enumerator_ = coroutine(
				bgm_name,
				time );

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

	IEnumerator coroutine(
		string in_bgm_name, 
		float in_time)
	{
		// init
		lua_ret_ = true;

		// set coroutine
		adv_data_.lua_ctrl.SetLuaCoroutine(
			adv_command_.coroutine(
				adv_data_.adventure_ctrl,
				in_bgm_name,
				in_time ),
			end,
			true);

		// main
		while(true)
		{
			// end is the only place that sets false, so the loop yields null each step until it
			// runs.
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
