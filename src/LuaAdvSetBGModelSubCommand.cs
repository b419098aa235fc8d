/*
 * Sets a background model by name from Lua through AdventureSetBGModelSubCommand, using the same
 * single-argument flow as the non-Sub model command. The first call registers coroutine with
 * reset, and coroutine registers the inner coroutine with end. command pushes lua_ret_ until end
 * clears it, then resets so a later call starts again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLua;

public class LuaAdvSetBGModelSubCommand
{
	AdventureLuaCommandData adv_data_;
	IEnumerator				enumerator_	= null;
	AdventureSetBGModelSubCommand	adv_command_= new AdventureSetBGModelSubCommand();
	bool					lua_ret_	= false;
	
	public LuaAdvSetBGModelSubCommand(){}
	
	public CSharpFunctionDelegate get_command( AdventureLuaCommandData in_adv_command_data )
	{
		adv_data_ = in_adv_command_data;
		return command;
	}

	int command( ILuaState in_lua)
	{
		if( null == enumerator_ )
		{
			// The name is the only argument read; any extra arguments are ignored.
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
