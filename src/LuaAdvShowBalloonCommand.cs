/*
 * Shows a speech balloon from Lua through AdventureShowBalloonCommand for the current screen_no.
 * The script passes a balloon number, a message number, an integer auto value and a numeric wait.
 * The first call registers coroutine with reset, and coroutine registers the inner command with
 * end. command returns lua_ret_ until end sets it false, then resets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLua;

public class LuaAdvShowBalloonCommand
{
	AdventureLuaCommandData adv_data_;
	IEnumerator				enumerator_	 = null;
	bool					lua_ret_	= false;
	AdventureShowBalloonCommand	adv_command_    = new AdventureShowBalloonCommand();
	
	public LuaAdvShowBalloonCommand(){}
	
	public CSharpFunctionDelegate get_command( AdventureLuaCommandData in_adv_command_data )
	{
		adv_data_ = in_adv_command_data;
		return command;
	}

	int command( ILuaState in_lua)
	{
		if( null == enumerator_ )
		{
			int		balloon_id		= in_lua.L_CheckInteger( 1 );		// バルーン番号
			int		message_id		= in_lua.L_CheckInteger( 2 );		// メッセージ番号
			int		auto			= in_lua.L_CheckInteger( 3 );		// 自動で消すかどうか
			// wait is read as a Lua number and narrowed to float. auto is passed on as a raw
			// integer, not converted to a bool.
			float	wait 			= System.Convert.ToSingle( in_lua.L_CheckNumber( 4 ) );
			
			enumerator_ = coroutine( balloon_id, message_id, auto, wait );
			adv_data_.lua_ctrl.SetLuaCoroutine( enumerator_, reset );
		}

		in_lua.PushBoolean( lua_ret_ );
		if( false == lua_ret_ )
		{
			reset();
		}
		return 1;
	}

	IEnumerator coroutine( int in_balloon_id, int in_message_id ,int in_auto, float wait )
	{
		lua_ret_		    = true;
		adv_data_.lua_ctrl.SetLuaCoroutine( adv_command_.coroutine( adv_data_.adventure_ctrl, adv_data_.screen_no, in_balloon_id, in_message_id, in_auto, wait ), end );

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
