/*
 * Drives a CSV message download for Lua with the same polling shape as the plain download command;
 * only the inner step differs, calling downloadCsv. Lua passes a path and a name. command pushes
 * lua_ret_, which is true while the CSV download is pending, and clears enumerator_ once it reads
 * false so the next call begins a new download.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLua;

public class LuaAdvMessageDownLoadCsvCommand
{
	AdventureLuaCommandData adv_data_;
	IEnumerator				enumerator_	= null;
	/// <summary>
	/// Starts false. coroutine's body sets it true only when the enumerator is first advanced,
	/// because C# runs iterator bodies lazily.
	/// </summary>
	bool					lua_ret_	= false;

	public LuaAdvMessageDownLoadCsvCommand(){}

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
		lua_ret_	= true;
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

		// commandCoroutine finishes once is_load reads true and yields null at every step until
		// then.
		message_ctrl.downloadCsv( in_scene_no, in_path, in_name );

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
		lua_ret_	= false;
	}

	public void reset()
	{
		enumerator_ = null;
	}
}
