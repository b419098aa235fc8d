/*
 * Shakes a background from Lua through AdventureShakeBGSubCommand, with the same arguments as the
 * non-Sub shake: three numbers building a Vector3 and an integer frame count. The first call
 * registers coroutine with reset, coroutine registers the inner shake with end, and command pushes
 * lua_ret_, clearing enumerator_ once it reads false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLua;

public class LuaAdvShakeBGSubCommand
{
	AdventureLuaCommandData adv_data_;
	IEnumerator				enumerator_	= null;
	AdventureShakeBGSubCommand	adv_command_= new AdventureShakeBGSubCommand();
	bool					lua_ret_	= false;
	
	public LuaAdvShakeBGSubCommand(){}
	
	public CSharpFunctionDelegate get_command( AdventureLuaCommandData in_adv_command_data )
	{
		adv_data_ = in_adv_command_data;
		return command;
	}

	int command( ILuaState in_lua)
	{
		if( null == enumerator_ )
		{
			// Each Lua number is a double narrowed to float by Convert.ToSingle before it is put
			// into the vector.
			Vector3	vec	= new Vector3( System.Convert.ToSingle( in_lua.L_CheckNumber( 1 ) )
									 , System.Convert.ToSingle( in_lua.L_CheckNumber( 2 ) )
									 , System.Convert.ToSingle( in_lua.L_CheckNumber( 3 ) ) );
			int		frame		= in_lua.L_CheckInteger( 4 );
			enumerator_ = coroutine( frame, vec );
			adv_data_.lua_ctrl.SetLuaCoroutine( enumerator_, reset );
		}

		in_lua.PushBoolean( lua_ret_ );
		if( false == lua_ret_ )
		{
			reset();
		}
		return 1;
	}

	IEnumerator coroutine( int in_frame, Vector3 in_vec )
	{
		lua_ret_		= true;
		adv_data_.lua_ctrl.SetLuaCoroutine( adv_command_.coroutine( adv_data_.adventure_ctrl, in_frame, in_vec ), end );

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
