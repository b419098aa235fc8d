using System;
using UnityEngine;
using System.Collections;
using UniLua;

/// <summary>
/// Rotates a balloon using angles passed from Lua. The first call reads a balloon id and three
/// rotation components, then registers an outer iterator. That iterator passes them with screen_no
/// to AdventureBalloonRotCommand and yields until end sets lua_ret_ false, after which command
/// reports false and clears enumerator_.
/// </summary>
public class LuaAdvBalloonRotCommand
{
	AdventureLuaCommandData	adv_data_;
	IEnumerator				enumerator_;
	
	bool									lua_ret_ = false;
	AdventureBalloonRotCommand				adv_command_ = new AdventureBalloonRotCommand();

	////////////////////////////////////////////////////////////
	// public
	////////////////////////////////////////////////////////////
	public LuaAdvBalloonRotCommand()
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
			// Each component arrives as a double and is narrowed to float. For example, (1, 0, 90,
			// 0) gives balloon 1 with rotation (0, 90, 0).
			Vector3	rot			= new Vector3(Convert.ToSingle(in_lua.L_CheckNumber(2)), Convert.ToSingle(in_lua.L_CheckNumber(3)), Convert.ToSingle(in_lua.L_CheckNumber(4)));

			// create coroutine
			enumerator_ = coroutine(
				balloon_id,
				rot);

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

	IEnumerator coroutine(int in_balloon_id, Vector3 in_rot)
	{
		// init
		lua_ret_ = true;

		// set coroutine
		adv_data_.lua_ctrl.SetLuaCoroutine(
			adv_command_.coroutine(
				adv_data_.adventure_ctrl,
				adv_data_.screen_no,
				in_balloon_id,
				in_rot),
			end,
			true);

		// main
		while(true)
		{
			// Checked before each yield, so the iterator finishes on the first step after end has
			// run.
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
