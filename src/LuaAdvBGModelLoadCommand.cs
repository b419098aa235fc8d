/*
 * Exposes AdventureBGModelLoadCommand to Lua as a call the script repeats until it returns false.
 * A first call with no enumerator_ reads the name and registers an outer iterator. That iterator
 * registers the inner load coroutine with end, which only sets lua_ret_ false so the outer loop
 * can finish.
 */
using UnityEngine;
using System.Collections;
using UniLua;

public class LuaAdvBGModelLoadCommand
{
	AdventureLuaCommandData	adv_data_;
	IEnumerator				enumerator_;

	AdventureBGModelLoadCommand	adv_command_ = new AdventureBGModelLoadCommand();
	bool						lua_ret_	= true;

	////////////////////////////////////////////////////////////
	// public
	////////////////////////////////////////////////////////////
	public LuaAdvBGModelLoadCommand()
	{
	}
	public CSharpFunctionDelegate get_command(AdventureLuaCommandData in_adv_data)
	{
		// init
		adv_data_ = in_adv_data;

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
			string	bg_name			= in_lua.L_CheckString(1);

			// create coroutine
			enumerator_ = coroutine(
				bg_name);

			// set lua coroutine
			adv_data_.lua_ctrl.SetLuaCoroutine(enumerator_, reset, false);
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
	/// The inner coroutine is registered from inside this body, so it reaches lua_ctrl only once
	/// the outer enumerator is first stepped.
	/// </summary>
	IEnumerator coroutine(string in_bg_name)
	{
		// init
		lua_ret_ = true;

		// set coroutine
		adv_data_.lua_ctrl.SetLuaCoroutine(
			adv_command_.coroutine(
				adv_data_.adventure_ctrl,
				in_bg_name),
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
	/// Given to lua_ctrl as the outer iterator's callback and also called from command; clearing
	/// enumerator_ a second time changes nothing.
	/// </summary>
	public void reset()
	{
		enumerator_ = null;
	}
}
