/*
 * Bridges a Lua call to message_ctrl.load and lets the script wait on it. The first call reads
 * path and name and registers coroutine with reset as its callback. coroutine then registers
 * commandCoroutine with end, and end flips lua_ret_ to false. command returns lua_ret_ on each
 * call and clears enumerator_ whenever it is false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLua;

public class LuaAdvMessageLoadCommand
{
	AdventureLuaCommandData adv_data_;
	IEnumerator				enumerator_	= null;
	bool					lua_ret_	= false;

	public LuaAdvMessageLoadCommand(){}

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
		lua_ret_		= true;
		// screen_no is read here, when coroutine first runs, not when command is called.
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

		message_ctrl.load( in_scene_no, in_path, in_name );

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
