/*
 * Gives Lua a timed-wait function. The first call reads the duration and registers a wrapper
 * coroutine. The wrapper registers the adventure wait command with end as its callback and loops
 * until end clears lua_ret_. Every call pushes lua_ret_, and after a false result reset lets a
 * later call start a new wait.
 */
using System;
using System.Collections;
using UniLua;

public class LuaAdvWaitCommand
{
	private AdventureLuaCommandData adv_data_;
	private IEnumerator enumerator_;

	private bool lua_ret_;

	private AdventureWaitCommand adv_command_ = new AdventureWaitCommand();

	public CSharpFunctionDelegate get_command(AdventureLuaCommandData in_adv_command_data)
	{
		this.adv_data_ = in_adv_command_data;
		return new CSharpFunctionDelegate(this.command);
	}

	private int command(ILuaState in_lua)
	{
		if (this.enumerator_ == null)
		{
			// The duration comes from the first Lua argument, read as a number and narrowed to
			// float.
			float in_time = Convert.ToSingle(in_lua.L_CheckNumber(1));
			this.enumerator_ = this.coroutine(in_time);
			this.adv_data_.lua_ctrl.SetLuaCoroutine(this.enumerator_, new Action(this.reset), false);
		}
		// SetLuaCoroutine runs the wait to its first yield, which sets lua_ret_, so the first call
		// returns true until the wait ends.
		in_lua.PushBoolean(this.lua_ret_);
		if (!this.lua_ret_)
		{
			this.reset();
		}
		return 1;
	}

	private IEnumerator coroutine(float in_time)
	{
		this.lua_ret_ = true;
		this.adv_data_.lua_ctrl.SetLuaCoroutine(this.adv_command_.coroutine(this.adv_data_.adventure_ctrl, in_time), new Action(this.end), true);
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
