/*
 * Lua binding for message_ctrl.loadCsv that a script polls until loading finishes. The first call
 * takes a path and a name and registers coroutine with reset. coroutine registers commandCoroutine
 * with end, which clears lua_ret_. command pushes that flag each time and drops enumerator_ once
 * it is false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLua;

public class LuaAdvMessageLoadCsvCommand
{
	AdventureLuaCommandData adv_data_;
	IEnumerator				enumerator_	= null;
	bool					lua_ret_	= false;

	public LuaAdvMessageLoadCsvCommand(){}

	public CSharpFunctionDelegate get_command( AdventureLuaCommandData in_adv_command_data )
	{
		adv_data_ = in_adv_command_data;
		return command;
	}

	int command( ILuaState in_lua)
	{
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
		// Because lua_ret_ is set here and not in command, command sees true only after this
		// enumerator has been advanced.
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

		message_ctrl.loadCsv( in_scene_no, in_path, in_name );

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
