/*
 * Moves a balloon to a position given from Lua. The first call reads a balloon id and three
 * coordinates, then registers an outer iterator. That iterator hands them with screen_no to
 * AdventureBalloonPosCommand and yields until end sets lua_ret_ false; that false is pushed back
 * to the script and clears enumerator_.
 */
using System;
using UnityEngine;
using System.Collections;
using UniLua;

public class LuaAdvBalloonPosCommand
{
	AdventureLuaCommandData	adv_data_;
	IEnumerator				enumerator_;
	
	bool									lua_ret_ = false;
	AdventureBalloonPosCommand 				adv_command_ = new AdventureBalloonPosCommand();

	////////////////////////////////////////////////////////////
	// public
	////////////////////////////////////////////////////////////
	public LuaAdvBalloonPosCommand()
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
			int		balloon_id	= in_lua.L_CheckInteger(1);
			// L_CheckNumber yields a double, so each component is narrowed to float. For example,
			// (3, 1.5, -2, 0) gives balloon 3 at (1.5, -2, 0).
			Vector3	pos			= new Vector3(Convert.ToSingle(in_lua.L_CheckNumber(2)), Convert.ToSingle(in_lua.L_CheckNumber(3)), Convert.ToSingle(in_lua.L_CheckNumber(4)));

			// create coroutine
			enumerator_ = coroutine(
				balloon_id,
				pos);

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

	/// <summary>
	/// screen_no is taken from the shared command data rather than from the script.
	/// </summary>
	IEnumerator coroutine(int in_balloon_id, Vector3 in_pos)
	{
		// init
		lua_ret_ = true;

		// set coroutine
		adv_data_.lua_ctrl.SetLuaCoroutine(
			adv_command_.coroutine(
				adv_data_.adventure_ctrl,
				adv_data_.screen_no,
				in_balloon_id,
				in_pos),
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
