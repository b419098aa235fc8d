/*
 * Lets a Lua script end the message on the current screen and poll until it is done. No arguments
 * are read. The outer iterator passes adventure_ctrl and screen_no to AdventureEndMessageCommand
 * with end as callback and yields until end clears lua_ret_.
 */
using UnityEngine;
using System.Collections;
using UniLua;

public class LuaAdvEndMessageCommand
{
	AdventureLuaCommandData	adv_data_;
	IEnumerator				enumerator_;
	
	bool									lua_ret_ = false;
	AdventureEndMessageCommand 			adv_command_ = new AdventureEndMessageCommand();

	////////////////////////////////////////////////////////////
	// public
	////////////////////////////////////////////////////////////
	public LuaAdvEndMessageCommand()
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
		// A call while enumerator_ is set creates nothing and only returns the current lua_ret_.
		if (enumerator_ == null)
		{

			// create coroutine
			enumerator_ = coroutine();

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

	IEnumerator coroutine()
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
			if (lua_ret_ == false)
			{
				break;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Passed to lua_ctrl with the inner coroutine; the false it stores is reported by the next
	/// command call, which then clears enumerator_.
	/// </summary>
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
