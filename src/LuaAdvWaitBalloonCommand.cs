/*
 * Gives Lua a function that waits on the adventure controller's balloon wait command. The first
 * call registers a wrapper coroutine with lua_ctrl. That wrapper registers the command's coroutine
 * with end as its callback and loops until end clears lua_ret_. Every call pushes lua_ret_, and
 * after a false result reset lets the next call start a new wait.
 */
using System;
using System.Collections;
using UniLua;

public class LuaAdvWaitBalloonCommand
{
	private AdventureLuaCommandData adv_data_;
	private IEnumerator enumerator_;

	private AdventureWaitBalloonCommand adv_command_ = new AdventureWaitBalloonCommand();

	/// <summary>
	/// Starts true, so the first call reports true even before the wrapper has run.
	/// </summary>
	private bool lua_ret_ = true;

	public CSharpFunctionDelegate get_command(AdventureLuaCommandData in_adv_command_data)
	{
		this.adv_data_ = in_adv_command_data;
		return new CSharpFunctionDelegate(this.command);
	}

	private int command(ILuaState in_lua)
	{
		if (this.enumerator_ == null)
		{
			int in_balloon_id = in_lua.L_CheckInteger(1);
			this.enumerator_ = this.coroutine(in_balloon_id);
			this.adv_data_.lua_ctrl.SetLuaCoroutine(this.enumerator_, new Action(this.reset), false);
		}
		in_lua.PushBoolean(this.lua_ret_);
		if (!this.lua_ret_)
		{
			this.reset();
		}
		// One value, the boolean, is returned to Lua.
		return 1;
	}

	private IEnumerator coroutine(int in_balloon_id)
	{
		this.lua_ret_ = true;
		this.adv_data_.lua_ctrl.SetLuaCoroutine(this.adv_command_.coroutine(this.adv_data_.adventure_ctrl), new Action(this.end), true);
		while (this.lua_ret_)
		{
			yield return null;
		}
		// One more frame passes after end before the wrapper finishes.
		yield return null;
		yield break;
	}

	public void end()
	{
		this.lua_ret_ = false;
	}

	public void reset()
	{
		this.enumerator_ = null;
	}
}
