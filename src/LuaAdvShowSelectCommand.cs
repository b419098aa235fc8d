/*
 * Shows the selection choices from Lua through AdventureShowSelectCommand for the current
 * screen_no, taking no arguments. The first call registers coroutine with reset, and coroutine
 * registers the inner command with end. command returns lua_ret_ on each call and clears
 * enumerator_ once end has set it false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLua;

public class LuaAdvShowSelectCommand
{
	AdventureLuaCommandData 		adv_data_;
	IEnumerator						enumerator_		= null;
	bool							lua_ret_		= false;
	AdventureShowSelectCommand	adv_command_    = new AdventureShowSelectCommand();
	
	public LuaAdvShowSelectCommand(){}
	
	public CSharpFunctionDelegate get_command( AdventureLuaCommandData in_adv_command_data )
	{
		adv_data_ = in_adv_command_data;
		return command;
	}

	int command( ILuaState in_lua)
	{
		if( null == enumerator_ )
		{
			enumerator_ = coroutine();
			adv_data_.lua_ctrl.SetLuaCoroutine( enumerator_, reset );
		}

		in_lua.PushBoolean( lua_ret_ );
		if( false == lua_ret_ )
		{
			reset();
		}
		return 1;
	}

	IEnumerator coroutine()
	{
		lua_ret_		    = true;
		adv_data_.lua_ctrl.SetLuaCoroutine( adv_command_.coroutine( adv_data_.adventure_ctrl, adv_data_.screen_no ), end );

		while( true )
		{
			if( false == lua_ret_ )
			{
				break;
			}
			yield return null;
		}
	}

	public void end()
	{
		lua_ret_        = false;
	}

	public void reset()
	{
		enumerator_ = null;
	}
}
