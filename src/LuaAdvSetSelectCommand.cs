/*
 * Sets up a selection from Lua using a select number and a voice message number, run through
 * AdventureSetSelectCommand for the current screen_no. As in StopBGM and VoiceLoad, the outer
 * coroutine is registered with an extra false argument. command pushes lua_ret_ on each call and
 * clears enumerator_ once end has set it false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLua;

public class LuaAdvSetSelectCommand
{
	AdventureLuaCommandData 		adv_data_;
	IEnumerator						enumerator_		= null;
	bool							lua_ret_		= false;
	AdventureSetSelectCommand	adv_command_    = new AdventureSetSelectCommand();
	
	public LuaAdvSetSelectCommand(){}
	
	public CSharpFunctionDelegate get_command( AdventureLuaCommandData in_adv_command_data )
	{
		adv_data_ = in_adv_command_data;
		return command;
	}

	int command( ILuaState in_lua)
	{
		if( null == enumerator_ )
		{
			int		select_id		= in_lua.L_CheckInteger( 1 );		// セレクト番号
			int		message_id		= in_lua.L_CheckInteger( 2 );		// ボイスメッセージ番号
			enumerator_ = coroutine( select_id, message_id );
			adv_data_.lua_ctrl.SetLuaCoroutine( enumerator_, reset, false );
		}

		in_lua.PushBoolean( lua_ret_ );
		if( false == lua_ret_ )
		{
			reset();
		}
		return 1;
	}

	IEnumerator coroutine( int in_select_id, int in_message_id )
	{
		lua_ret_		    = true;
		// The inner coroutine is registered with the two-argument form and end as its callback.
		adv_data_.lua_ctrl.SetLuaCoroutine( adv_command_.coroutine( adv_data_.adventure_ctrl, adv_data_.screen_no, in_select_id, in_message_id ), end );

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
