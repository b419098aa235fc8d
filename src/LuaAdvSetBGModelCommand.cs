/*
 * Sets a background model by name from Lua through AdventureSetBGModelCommand. The first call
 * reads the name and registers coroutine with reset. coroutine registers the inner command's
 * coroutine with end. command returns lua_ret_ each time and clears enumerator_ after end has set
 * the flag false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLua;

public class LuaAdvSetBGModelCommand
{
	AdventureLuaCommandData adv_data_;
	IEnumerator				enumerator_	= null;
	AdventureSetBGModelCommand	adv_command_= new AdventureSetBGModelCommand();
	bool					lua_ret_	= false;
	
	public LuaAdvSetBGModelCommand(){}
	
	public CSharpFunctionDelegate get_command( AdventureLuaCommandData in_adv_command_data )
	{
		adv_data_ = in_adv_command_data;
		return command;
	}

	int command( ILuaState in_lua)
	{
		if( null == enumerator_ )
		{
			// Only one argument is read, with no path prefix; it is passed straight through as the
			// model name.
			string	bg_name = in_lua.L_CheckString( 1 );
			enumerator_ = coroutine( bg_name );
			adv_data_.lua_ctrl.SetLuaCoroutine( enumerator_, reset );
		}

		in_lua.PushBoolean( lua_ret_ );
		if( false == lua_ret_ )
		{
			reset();
		}
		return 1;
	}

	IEnumerator coroutine( string in_bg_name )
	{
		lua_ret_		= true;
		adv_data_.lua_ctrl.SetLuaCoroutine( adv_command_.coroutine( adv_data_.adventure_ctrl, in_bg_name ), end );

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
