/*
 * Gives Lua a function that runs the adventure window-open command for the current screen_no. The
 * first call registers a wrapper coroutine. The wrapper starts the command with end as its
 * callback and loops until lua_ret_ is cleared. Each call pushes lua_ret_, and after a false
 * result reset lets the next call start over.
 */
using System;
using System.Collections;
using UniLua;

public class LuaAdvWindowOpenCommand
{
	private AdventureLuaCommandData adv_data_;
	private IEnumerator enumerator_;

	private bool lua_ret_;

	private AdventureWindowOpenCommand adv_command_ = new AdventureWindowOpenCommand();

	public CSharpFunctionDelegate get_command(AdventureLuaCommandData in_adv_command_data)
	{
		this.adv_data_ = in_adv_command_data;
		return new CSharpFunctionDelegate(this.command);
	}

	private int command(ILuaState in_lua)
	{
		if (this.enumerator_ == null)
		{
			this.enumerator_ = this.coroutine();
			this.adv_data_.lua_ctrl.SetLuaCoroutine(this.enumerator_, new Action(this.reset), true);
		}
		in_lua.PushBoolean(this.lua_ret_);
		if (!this.lua_ret_)
		{
			this.reset();
		}
		return 1;
	}

	private IEnumerator coroutine()
	{
		this.lua_ret_ = true;
		// screen_no is read when the wrapper first runs, not when the function is created.
		this.adv_data_.lua_ctrl.SetLuaCoroutine(this.adv_command_.coroutine(this.adv_data_.adventure_ctrl, this.adv_data_.screen_no), new Action(this.end), true);
		while (this.lua_ret_)
		{
			yield return null;
		}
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
