/*
 * Sets a background image from Lua through AdventureSetBGSubCommand. One argument is a name under
 * "adventure/bg/"; two arguments give an explicit path and name. The first call registers
 * coroutine with reset, and coroutine registers the inner coroutine with end. command returns
 * lua_ret_ and drops enumerator_ once it is false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLua;

public class LuaAdvSetBGSubCommand
{
	AdventureLuaCommandData adv_data_;
	IEnumerator				enumerator_	= null;
	AdventureSetBGSubCommand	adv_command_= new AdventureSetBGSubCommand();
	bool					lua_ret_	= false;
	
	public LuaAdvSetBGSubCommand(){}
	
	public CSharpFunctionDelegate get_command( AdventureLuaCommandData in_adv_command_data )
	{
		adv_data_ = in_adv_command_data;
		return command;
	}

	int command( ILuaState in_lua)
	{
		if( null == enumerator_ )
		{
			string	path = string.Empty;
			string	name = string.Empty;

			// Example: ("sky") becomes path "adventure/bg/" with name "sky"; with two or more
			// arguments only the first two are used.
			int	arg_count = in_lua.GetTop();
			if( 1 < arg_count )
			{
				path = in_lua.L_CheckString( 1 );
				name = in_lua.L_CheckString( 2 );
			}
			else
			{
				path = "adventure/bg/";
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
