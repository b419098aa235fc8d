/*
 * Stops background music from Lua through AdventureStopBGMCommand, taking no arguments. The outer
 * coroutine is registered with an extra false argument. coroutine registers the inner stop with
 * end. command pushes lua_ret_ and resets once it reads false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLua;

public class LuaAdvStopBGMCommand
{
	AdventureLuaCommandData adv_data_;
	IEnumerator				enumerator_	= null;
	AdventureStopBGMCommand	adv_command_= new AdventureStopBGMCommand();
	/// <summary>
	/// Starts true, so the first call pushes true and keeps its new enumerator_.
	/// </summary>
	bool					lua_ret_	= true;

	public LuaAdvStopBGMCommand(){}
	
	public CSharpFunctionDelegate get_command( AdventureLuaCommandData in_adv_data )
	{
		adv_data_ = in_adv_data;
		return command;
	}

	int command( ILuaState in_lua)
	{
		if( null == enumerator_ )
		{
			enumerator_ = coroutine();
			adv_data_.lua_ctrl.SetLuaCoroutine( enumerator_, reset, false );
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
		lua_ret_		= true;
		adv_data_.lua_ctrl.SetLuaCoroutine( adv_command_.coroutine( adv_data_.adventure_ctrl ), end );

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
