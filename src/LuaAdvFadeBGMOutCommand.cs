/*
 * Fades the BGM out over a time given from Lua. The first call reads only the time, then registers
 * an outer iterator. That iterator hands the time to AdventureFadeBGMOutCommand with end as
 * callback and yields until lua_ret_ is false. Later calls report lua_ret_ and clear enumerator_
 * once it is false.
 */
using System;
using UnityEngine;
using System.Collections;
using UniLua;

public class LuaAdvFadeBGMOutCommand
{
	AdventureLuaCommandData	adv_data_;
	IEnumerator				enumerator_;

	AdventureFadeBGMOutCommand	adv_command_ = new AdventureFadeBGMOutCommand();
	bool						lua_ret_	= true;

	////////////////////////////////////////////////////////////
	// public
	////////////////////////////////////////////////////////////
	public LuaAdvFadeBGMOutCommand()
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
			// Argument 1 must be a number; it is narrowed from double to float.
			float time = Convert.ToSingle( in_lua.L_CheckNumber(1) );


			// create coroutine
			enumerator_ = coroutine(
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

	/// <summary>
	/// lua_ret_ is set true only once this body first runs, not when command calls the method.
	/// </summary>
	IEnumerator coroutine(float in_time)
	{
		// init
		lua_ret_ = true;

		// set coroutine
		adv_data_.lua_ctrl.SetLuaCoroutine(
			adv_command_.coroutine(
				adv_data_.adventure_ctrl,
				in_time ),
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
