using System;
using UnityEngine;
using System.Collections;
using UniLua;

/// <summary>
/// Starts a fade-out to a colour given from Lua and reports progress as a boolean. The first call
/// reads three colour components, then registers an outer iterator. That iterator passes the colour
/// to AdventureFadeOutCommand with end as callback and yields until end sets lua_ret_ false.
/// </summary>
public class LuaAdvFadeOutCommand
{
	AdventureLuaCommandData	adv_data_;
	IEnumerator				enumerator_;
	
	bool									lua_ret_ = false;
	AdventureFadeOutCommand 				adv_command_ = new AdventureFadeOutCommand();

	////////////////////////////////////////////////////////////
	// public
	////////////////////////////////////////////////////////////
	public LuaAdvFadeOutCommand()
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
			// Arguments 1–3 are red, green and blue, and alpha is fixed at 1. For example, (0, 0,
			// 0) gives opaque black, Color(0, 0, 0, 1).
			Color	col	= new Color( Convert.ToSingle(in_lua.L_CheckNumber(1)), Convert.ToSingle(in_lua.L_CheckNumber(2)), Convert.ToSingle(in_lua.L_CheckNumber(3)), 1.0f );

			// create coroutine
			enumerator_ = coroutine(
				col );

			// set lua coroutine
			adv_data_.lua_ctrl.SetLuaCoroutine(enumerator_, reset, true);
		}

		// set return value
		in_lua.PushBoolean(lua_ret_);

		// リセット
		if(!lua_ret_)
		{
			// Clearing enumerator_ after reporting false lets the next call start a new fade-out.
			reset();
		}

		return 1;
	}

	IEnumerator coroutine(Color in_col)
	{
		// init
		lua_ret_ = true;

		// set coroutine
		adv_data_.lua_ctrl.SetLuaCoroutine(
			adv_command_.coroutine(
				adv_data_.adventure_ctrl,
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
