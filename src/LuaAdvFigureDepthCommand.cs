using UnityEngine;
using System.Collections;
using UniLua;

/// <summary>
/// Sets a figure's depth from Lua through AdventureFigureDepthCommand and reports progress as a
/// boolean. The first call reads two integers and registers an outer iterator, which registers the
/// inner coroutine with end and yields until end stores false. That false is pushed to the script
/// and clears enumerator_.
/// </summary>
public class LuaAdvFigureDepthCommand
{
	AdventureLuaCommandData	adv_data_;
	IEnumerator				enumerator_;
	
	bool													lua_ret_  = false;
	AdventureFigureDepthCommand 		 						adv_command_ = new AdventureFigureDepthCommand();

	////////////////////////////////////////////////////////////
	// public
	////////////////////////////////////////////////////////////
	public LuaAdvFigureDepthCommand()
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
			// Both arguments must be integers or a Lua error is raised; depth is passed through
			// unchanged.
			int depth = in_lua.L_CheckInteger( 2 );

			// create coroutine
			enumerator_ = coroutine(
				figure_id,
				depth );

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

	IEnumerator coroutine(int in_figure_id, int in_depth)
	{
		// init
		lua_ret_ = true;

		// set coroutine
		adv_data_.lua_ctrl.SetLuaCoroutine(
			adv_command_.coroutine(
				adv_data_.adventure_ctrl,
				in_figure_id,
				in_depth ),
			end,
			true);

		// main
		while(true)
		{
			// end is the only place that writes false, so this loop keeps yielding until it runs.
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
