/*
 * Resets balloons from Lua. The script passes an integer type, and AdventureResetBalloonCommand's
 * coroutine runs with the adventure controller, screen_no and that type. command registers
 * coroutine on the first call and returns lua_ret_ on each call. It clears enumerator_ once end
 * has set the flag false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLua;

public class LuaAdvResetBalloonCommand
{
	AdventureLuaCommandData			adv_data_;
	IEnumerator						enumerator_		 = null;
	bool							lua_ret_		= false;
	AdventureResetBalloonCommand	adv_command_    = new AdventureResetBalloonCommand();
	
	public LuaAdvResetBalloonCommand(){}
	
	public CSharpFunctionDelegate get_command( AdventureLuaCommandData in_adv_command_data )
	{
		adv_data_ = in_adv_command_data;
		return command;
	}

	int command( ILuaState in_lua)
	{
		if( null == enumerator_ )
		{
			// Only the first argument is read; any further arguments are ignored.
			int		type		= in_lua.L_CheckInteger( 1 );
			enumerator_ = coroutine( type );
			adv_data_.lua_ctrl.SetLuaCoroutine( enumerator_, reset );
		}

		in_lua.PushBoolean( lua_ret_ );
		if( false == lua_ret_ )
		{
			reset();
		}
		return 1;
	}

	IEnumerator coroutine( int in_type )
	{
		lua_ret_		= true;
		adv_data_.lua_ctrl.SetLuaCoroutine( adv_command_.coroutine( adv_data_.adventure_ctrl, adv_data_.screen_no, in_type ), end );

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
