/*
 * Resets the message display from Lua, taking no arguments, through AdventureResetMessageCommand
 * for the current screen_no. The first call creates coroutine and registers it with reset.
 * coroutine registers the inner coroutine with end, and command keeps pushing lua_ret_, clearing
 * enumerator_ when it reads false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLua;

public class LuaAdvResetMessageCommand
{
	AdventureLuaCommandData 		adv_data_;
	IEnumerator						enumerator_		 = null;
	bool							lua_ret_		= false;
	AdventureResetMessageCommand 	adv_command_    = new AdventureResetMessageCommand();
	
	public LuaAdvResetMessageCommand(){}
	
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
		// screen_no is taken when this body first runs, not when command is called.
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
