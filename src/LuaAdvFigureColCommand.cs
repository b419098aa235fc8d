using System;
using UnityEngine;
using System.Collections;
using UniLua;

/// <summary>
/// Sets a figure's colour from Lua and lets the script poll until the change is done. The first
/// call reads a figure id and four colour components, then registers an outer iterator. That
/// iterator passes them to AdventureFigureColCommand with end as callback and yields until lua_ret_
/// becomes false.
/// </summary>
public class LuaAdvFigureColCommand
{
	AdventureLuaCommandData	adv_data_;
	IEnumerator				enumerator_;
	
	bool													lua_ret_  = false;
	AdventureFigureColCommand 		 						adv_command_ = new AdventureFigureColCommand();

	////////////////////////////////////////////////////////////
	// public
	////////////////////////////////////////////////////////////
	public LuaAdvFigureColCommand()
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
			// Arguments 2–5 become the colour, including alpha. For example, (2, 1, 1, 1, 0.5)
			// passes figure 2 with half-alpha white.
			Color	col			= new Color( Convert.ToSingle(in_lua.L_CheckNumber(2)), Convert.ToSingle(in_lua.L_CheckNumber(3)), Convert.ToSingle(in_lua.L_CheckNumber(4)), Convert.ToSingle(in_lua.L_CheckNumber(5)));

			// create coroutine
			enumerator_ = coroutine(
				figure_id,
				col );

			// set lua coroutine
			adv_data_.lua_ctrl.SetLuaCoroutine(enumerator_, reset, true);
		}

		// set return value
		in_lua.PushBoolean(lua_ret_);

		// リセット
		if(!lua_ret_)
		{
			// After a false result, the cleared enumerator_ lets the next call read new arguments.
			reset();
		}

		return 1;
	}

	IEnumerator coroutine(int in_figure_id, Color in_col)
	{
		// init
		lua_ret_ = true;

		// set coroutine
		adv_data_.lua_ctrl.SetLuaCoroutine(
			adv_command_.coroutine(
				adv_data_.adventure_ctrl,
				in_figure_id,
				in_col),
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
