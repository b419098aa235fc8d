/*
 * Plays background music from Lua through AdventurePlayBGMCommand and lets the script poll for
 * completion. command accepts either a single name, looked up under "bgm/", or a path and a name.
 * It registers coroutine, which in turn registers the inner command's coroutine with end. command
 * pushes lua_ret_ until end clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLua;

public class LuaAdvPlayBGMCommand
{
	AdventureLuaCommandData adv_data_;
	IEnumerator				enumerator_	= null;
	AdventurePlayBGMCommand	adv_command_= new AdventurePlayBGMCommand();
	bool					lua_ret_	= true;

	public LuaAdvPlayBGMCommand(){}
	
	public CSharpFunctionDelegate get_command( AdventureLuaCommandData in_adv_data )
	{
		adv_data_ = in_adv_data;
		return command;
	}

	int command( ILuaState in_lua)
	{
		if( null == enumerator_ )
		{
			string	path = string.Empty;
			string	name = string.Empty;

			// Example: a call with the single argument "title" gives path "bgm/" and name "title";
			// with two or more arguments, the first two are read as path and name.
			int	arg_count = in_lua.GetTop();
			if( 1 < arg_count )
			{
				path = in_lua.L_CheckString( 1 );
				name = in_lua.L_CheckString( 2 );
			}
			else
			{
				path = "bgm/";
				name = in_lua.L_CheckString( 1 );				
			}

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
