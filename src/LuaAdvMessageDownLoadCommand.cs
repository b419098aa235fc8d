/*
 * Lets a Lua script start a message download and then poll it. Each call to command returns one
 * boolean, which stays true while the download runs. coroutine hands commandCoroutine to lua_ctrl
 * with end as its callback. end clears lua_ret_, which stops coroutine's loop; the next command
 * call then sees false and calls reset, so a later call can start a fresh download.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLua;

public class LuaAdvMessageDownLoadCommand
{
	AdventureLuaCommandData adv_data_;
	IEnumerator				enumerator_	= null;
	bool					lua_ret_	= false;

	public LuaAdvMessageDownLoadCommand(){}

	public CSharpFunctionDelegate get_command( AdventureLuaCommandData in_adv_command_data )
	{
		adv_data_ = in_adv_command_data;
		return command;
	}

	int command( ILuaState in_lua)
	{
		// Arguments are read only when no download is pending; calls made while one runs just
		// report progress.
		if( null == enumerator_ )
		{
			string	path = in_lua.L_CheckString( 1 );
			string	name = in_lua.L_CheckString( 2 );
			enumerator_ = coroutine( path, name );
			adv_data_.lua_ctrl.SetLuaCoroutine( enumerator_, reset );
		}

		in_lua.PushBoolean( lua_ret_ );
		if( false == lua_ret_ )
		{
			reset();
		}
		return 1;
	}

	IEnumerator coroutine( string in_path, string in_name )
	{
		lua_ret_		= true;
		adv_data_.lua_ctrl.SetLuaCoroutine( commandCoroutine( adv_data_.screen_no, in_path, in_name ), end );

		while( true )
		{
			if( false == lua_ret_ )
			{
				break;
			}
			yield return null;
		}

	}

	IEnumerator commandCoroutine( int in_scene_no, string in_path, string in_name )
	{
		MessageCtrl		message_ctrl	= adv_data_.adventure_ctrl.message_ctrl;

		// The loop below yields null at every step until message_ctrl reports is_load true.
		message_ctrl.download( in_scene_no, in_path, in_name );

		while( true )
		{
			if(		true == message_ctrl.is_load )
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
