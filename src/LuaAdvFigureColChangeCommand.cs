using System;
using UnityEngine;
using System.Collections;
using UniLua;

/// <summary>
/// Changes a figure's colour over a number of frames on request from Lua. The first call reads a
/// figure id, a frame count and an RGBA target, then registers an outer iterator with no callback.
/// That iterator registers AdventureFigureColChangeCommand with end and yields until lua_ret_ is
/// false.
/// </summary>
public class LuaAdvFigureColChangeCommand
{
	AdventureLuaCommandData	adv_data_;
	IEnumerator				enumerator_;
	
	bool															lua_ret_  = false;
	AdventureFigureColChangeCommand 		 						adv_command_ = new AdventureFigureColChangeCommand();

	////////////////////////////////////////////////////////////
	// public
	////////////////////////////////////////////////////////////
	public LuaAdvFigureColChangeCommand()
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
			int 	figure_id 	= in_lua.L_CheckInteger(1);
			int 	frame 		= in_lua.L_CheckInteger(2);
			// Arguments are figure id, frame count, then r, g, b, a. For example, (4, 30, 1, 0, 0,
			// 1) passes figure 4, 30 frames and opaque red.
			Color	end_col		= new Color( Convert.ToSingle(in_lua.L_CheckNumber(3)), Convert.ToSingle(in_lua.L_CheckNumber(4)), Convert.ToSingle(in_lua.L_CheckNumber(5)), Convert.ToSingle(in_lua.L_CheckNumber(6)) );

			// create coroutine
			enumerator_ = coroutine(
				figure_id,
				frame,
				end_col );

			// set lua coroutine
			adv_data_.lua_ctrl.SetLuaCoroutine(enumerator_, null, false);
		}

		// set return value
		in_lua.PushBoolean(lua_ret_);

		// リセット
		if(!lua_ret_)
		{
			// No callback is given to lua_ctrl for the outer iterator, so this call is the only
			// place in this class that clears enumerator_.
			reset();
		}

		return 1;
	}

	IEnumerator coroutine(int in_figure_id, int in_frame, Color in_end_col)
	{
		// init
		lua_ret_ = true;

		// set coroutine
		adv_data_.lua_ctrl.SetLuaCoroutine(
			adv_command_.coroutine(
				adv_data_.adventure_ctrl,
				in_figure_id,
				in_frame,
				in_end_col),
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
