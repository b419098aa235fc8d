using UnityEngine;
using System.Collections;
using UniLua;

/// <summary>
/// Starts a screen fade-in from Lua and lets the script poll for its end. No arguments are read,
/// and the inner AdventureFadeInCommand receives only adventure_ctrl. end clears lua_ret_, which
/// stops the outer iterator and makes the next call report false and reset enumerator_.
/// </summary>
public class LuaAdvFadeInCommand
{
	AdventureLuaCommandData	adv_data_;
	IEnumerator				enumerator_;
	
	bool									lua_ret_ = false;
	AdventureFadeInCommand 			adv_command_ = new AdventureFadeInCommand();

	////////////////////////////////////////////////////////////
	// public
	////////////////////////////////////////////////////////////
	public LuaAdvFadeInCommand()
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
		// A first call registers the iterator; any call while enumerator_ is set is only a status
		// poll.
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
			// Checked before each yield, so the iterator ends on the step after end runs.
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
