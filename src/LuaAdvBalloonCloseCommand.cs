/*
 * Bridges Lua to AdventureBalloonCloseCommand with the same polling pattern: an outer iterator
 * waits on lua_ret_, end clears it, and reset drops enumerator_. The inner coroutine gets the
 * adventure controller and adv_data_.screen_no from the shared command data.
 */
using UnityEngine;
using System.Collections;
using UniLua;

public class LuaAdvBalloonCloseCommand
{
	AdventureLuaCommandData	adv_data_;
	IEnumerator				enumerator_;

	AdventureBalloonCloseCommand adv_command_ = new AdventureBalloonCloseCommand();
	bool						  lua_ret_		= true;

	////////////////////////////////////////////////////////////
	// public
	////////////////////////////////////////////////////////////
	public LuaAdvBalloonCloseCommand()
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
			// Argument 1 must be an integer; otherwise L_CheckInteger raises a Lua error before
			// any coroutine is created.
			int balloon_id	= in_lua.L_CheckInteger(1);

			// create coroutine
			enumerator_ = coroutine(
				balloon_id);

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

	IEnumerator coroutine(int in_balloon_id)
	{
		// init
		lua_ret_ = true;

		// set coroutine
		adv_data_.lua_ctrl.SetLuaCoroutine(
			adv_command_.coroutine(
				adv_data_.adventure_ctrl,
				adv_data_.screen_no),
			end,
			true);

		// main
		while(true)
		{
			// end is the only place that writes false here; until it runs, the loop yields null
			// once per step.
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
