/*
 * Starts a camera shake from Lua and lets the script poll for its end. The first call reads a
 * type, a three-component vector and a frame count, then registers an outer iterator. That
 * iterator registers AdventureCameraShakeCommand with end and yields until lua_ret_ turns false. A
 * false result also clears enumerator_.
 */
using System;
using UnityEngine;
using System.Collections;
using UniLua;

public class LuaAdvCameraShakeCommand
{
	AdventureLuaCommandData	adv_data_;
	IEnumerator				enumerator_;
	
	bool									lua_ret_ = false;
	AdventureCameraShakeCommand				adv_command_ = new AdventureCameraShakeCommand();

	////////////////////////////////////////////////////////////
	// public
	////////////////////////////////////////////////////////////
	public LuaAdvCameraShakeCommand()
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
			int		type			= in_lua.L_CheckInteger(1);
			Vector3	vec				= new Vector3(Convert.ToSingle(in_lua.L_CheckNumber(2)), Convert.ToSingle(in_lua.L_CheckNumber(3)), Convert.ToSingle(in_lua.L_CheckNumber(4)));
			// Lua passes type, x, y, z, frame, but coroutine receives type, frame, vec. For
			// example, (1, 0.1, 0.2, 0, 30) gives type 1, 30 frames and vector (0.1, 0.2, 0).
			int 	frame 			= in_lua.L_CheckInteger(5);

			// create coroutine
			enumerator_ = coroutine(
				type,
				frame,
				vec );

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

	IEnumerator coroutine(int in_type, int in_frame, Vector3 in_vec)
	{
		// init
		lua_ret_ = true;

		// set coroutine
		adv_data_.lua_ctrl.SetLuaCoroutine(
			adv_command_.coroutine(
				adv_data_.adventure_ctrl,
				in_type,
				in_frame,
				in_vec),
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
	/// <summary>
	/// Also handed to lua_ctrl as the outer callback; the command stays idle until the next call
	/// rebuilds the enumerator.
	/// </summary>
	public void reset()
	{
		enumerator_ = null;
	}
}
