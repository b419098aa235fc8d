/*
 * Shows a message from Lua through AdventureShowMessageCommand for the current screen_no, with an
 * optional second argument choosing is_mouth. The first call registers coroutine with reset, and
 * coroutine registers the inner command with end. command pushes lua_ret_ and clears enumerator_
 * once it is false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLua;

public class LuaAdvShowMessageCommand
{
	AdventureLuaCommandData 		adv_data_;
	IEnumerator						enumerator_		= null;
	bool							lua_ret_		= false;
	AdventureShowMessageCommand 	adv_command_    = new AdventureShowMessageCommand();
	
	public LuaAdvShowMessageCommand(){}
	
	public CSharpFunctionDelegate get_command( AdventureLuaCommandData in_adv_command_data )
	{
		adv_data_ = in_adv_command_data;
		return command;
	}

	int command( ILuaState in_lua)
	{
		if( null == enumerator_ )
		{
			int		message_id		= in_lua.L_CheckInteger( 1 );		// メッセージ番号
			bool	is_mouth		= true;
			
			int	arg_count = in_lua.GetTop();
			// Example: (5) or (5, 1) gives is_mouth true, while (5, 0) or (5, 2) gives false,
			// because only exactly 1 counts.
			if( 1 < arg_count )
			{
				is_mouth	= ( 1 == in_lua.L_CheckInteger( 2 ) ) ? true : false;
			}
			
			enumerator_ = coroutine( message_id, is_mouth );
			adv_data_.lua_ctrl.SetLuaCoroutine( enumerator_, reset );
		}

		in_lua.PushBoolean( lua_ret_ );
		if( false == lua_ret_ )
		{
			reset();
		}
		return 1;
	}

	IEnumerator coroutine( int in_message_id, bool is_mouth )
	{
		lua_ret_		    = true;
		adv_data_.lua_ctrl.SetLuaCoroutine( adv_command_.coroutine( adv_data_.adventure_ctrl, adv_data_.screen_no, in_message_id, is_mouth ), end );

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
