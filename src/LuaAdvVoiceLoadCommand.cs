/*
 * Loads a voice from Lua through AdventureVoiceLoadCommand. Both path and name are required, with
 * no default folder as in PlayBGM. The outer coroutine is registered with an extra false argument,
 * and the inner load is registered with end. command pushes lua_ret_ until end clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLua;

public class LuaAdvVoiceLoadCommand
{
	AdventureLuaCommandData adv_data_;
	IEnumerator				enumerator_		= null;
	AdventureVoiceLoadCommand 	adv_command_	= new AdventureVoiceLoadCommand();
	bool					lua_ret_		= true;

	public LuaAdvVoiceLoadCommand(){}
	
	public CSharpFunctionDelegate get_command( AdventureLuaCommandData in_adv_data )
	{
		adv_data_ = in_adv_data;
		return command;
	}

	int command( ILuaState in_lua)
	{
		if( null == enumerator_ )
		{
			// These empty values are overwritten straight away by the two required arguments
			// below.
			string	path = string.Empty;
			string	name = string.Empty;
			
			path = in_lua.L_CheckString( 1 );
			name = in_lua.L_CheckString( 2 );

			enumerator_ = coroutine( path, name );
			adv_data_.lua_ctrl.SetLuaCoroutine( enumerator_, reset, false );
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
		adv_data_.lua_ctrl.SetLuaCoroutine( adv_command_.coroutine( adv_data_.adventure_ctrl, in_path, in_name ), end );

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
		lua_ret_		= false;
	}

	public void reset()
	{
		enumerator_ = null;
	}
}
