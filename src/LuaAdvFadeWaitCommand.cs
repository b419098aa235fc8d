using UnityEngine;
using System.Collections;
using UniLua;

/// <summary>
/// Lets a Lua script wait on AdventureFadeWaitCommand by calling repeatedly until it returns false.
/// No arguments are read, and the inner coroutine gets only adventure_ctrl. end sets lua_ret_
/// false, which stops the outer iterator and makes the next call clear enumerator_.
/// </summary>
public class LuaAdvFadeWaitCommand
{
	AdventureLuaCommandData	adv_data_;
	IEnumerator				enumerator_;
	
	bool									lua_ret_ = false;
	AdventureFadeWaitCommand 			adv_command_ = new AdventureFadeWaitCommand();

	////////////////////////////////////////////////////////////
	// public
	////////////////////////////////////////////////////////////
	public LuaAdvFadeWaitCommand()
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
		// With no arguments to check, a first call only builds and registers the outer iterator.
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
				adv_data_.adventure_ctrl),
			end,
			true);

		// main
		while(true)
		{
			// The loop yields null once per step and exits once end has stored false.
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
