/*
 * Runs a camera cross effect for Lua: the script passes type, frame count and rate, and gets back
 * lua_ret_ on every call. The outer iterator registers AdventureCameraCrossCommand with end as
 * callback and yields null until end clears lua_ret_. After that, the next call resets
 * enumerator_.
 */
using System;
using UnityEngine;
using System.Collections;
using UniLua;

public class LuaAdvCameraCrossCommand
{
	AdventureLuaCommandData	adv_data_;
	IEnumerator				enumerator_;
	
	bool									lua_ret_ = false;
	AdventureCameraCrossCommand			adv_command_ = new AdventureCameraCrossCommand();

	////////////////////////////////////////////////////////////
	// public
	////////////////////////////////////////////////////////////
	public LuaAdvCameraCrossCommand()
	{
	}
	public CSharpFunctionDelegate get_command(AdventureLuaCommandData in_adv_command_data)
	{
		// init
		adv_data_ = in_adv_command_data;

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
			int 	type 	= in_lua.L_CheckInteger(1);
			int 	frame 	= in_lua.L_CheckInteger(2);
			// Only the rate is read as a number and narrowed to float; type and frame must be
			// integers or a Lua error is raised.
			float 	rate 	= Convert.ToSingle(in_lua.L_CheckNumber(3));

			// create coroutine
			enumerator_ = coroutine(
				type,
				frame,
				rate);

			// set lua coroutine
			adv_data_.lua_ctrl.SetLuaCoroutine(enumerator_, reset, true);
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

	IEnumerator coroutine(int in_type, int in_frame, float in_rate)
	{
		// init
		lua_ret_ = true;

		// set coroutine
		adv_data_.lua_ctrl.SetLuaCoroutine(
			adv_command_.coroutine(
				adv_data_.adventure_ctrl,
				in_type,
				in_frame,
				in_rate),
			end,
			true);

		// main
		while(true)
		{
			// Checked before each yield, so the iterator ends on the first step after end has run.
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
