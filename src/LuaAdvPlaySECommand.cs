/*
 * Plays a sound effect for a Lua script through AdventurePlaySECommand, taking a name and an
 * integer loop value that are passed on unchanged. The first call builds coroutine and registers
 * it. coroutine registers the inner effect coroutine with end, and command returns lua_ret_ as its
 * one result, resetting once it is false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLua;

public class LuaAdvPlaySECommand
{
	AdventureLuaCommandData adv_data_;
	IEnumerator				enumerator_	= null;
	AdventurePlaySECommand	adv_command_= new AdventurePlaySECommand();
	/// <summary>
	/// Starts true, so the very first call pushes true and keeps its new enumerator_.
	/// </summary>
	bool					lua_ret_	= true;
	
	public LuaAdvPlaySECommand(){}
	
	public CSharpFunctionDelegate get_command( AdventureLuaCommandData in_adv_data )
	{
		adv_data_ = in_adv_data;
		return command;
	}

	int command( ILuaState in_lua)
	{
		if( null == enumerator_ )
		{
			string	se_name		= in_lua.L_CheckString( 1 );
			int		loop		= in_lua.L_CheckInteger( 2 );
			enumerator_ = coroutine( se_name, loop );
			adv_data_.lua_ctrl.SetLuaCoroutine( enumerator_, reset );
		}

		in_lua.PushBoolean( lua_ret_ );
		if( false == lua_ret_ )
		{
			reset();
		}
		return 1;
	}

	IEnumerator coroutine( string in_se_name, int in_loop )
	{
		lua_ret_		= true;
		adv_data_.lua_ctrl.SetLuaCoroutine( adv_command_.coroutine( adv_data_.adventure_ctrl, in_se_name, in_loop ), end );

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
