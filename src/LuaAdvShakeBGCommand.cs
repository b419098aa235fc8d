/*
 * Shakes the background from Lua. Three numbers form a Vector3 and a fourth integer is a frame
 * count, and both go to AdventureShakeBGCommand. The first call registers coroutine with reset,
 * and coroutine registers the inner shake with end. command returns lua_ret_ until end clears it,
 * then resets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLua;

public class LuaAdvShakeBGCommand
{
	AdventureLuaCommandData adv_data_;
	IEnumerator				enumerator_	= null;
	AdventureShakeBGCommand	adv_command_= new AdventureShakeBGCommand();
	bool					lua_ret_	= false;
	
	public LuaAdvShakeBGCommand(){}
	
	public CSharpFunctionDelegate get_command( AdventureLuaCommandData in_adv_command_data )
	{
		adv_data_ = in_adv_command_data;
		return command;
	}

	int command( ILuaState in_lua)
	{
		if( null == enumerator_ )
		{
			// L_CheckNumber yields doubles, so Convert.ToSingle narrows each one to float; for
			// example, 0.5 stays exactly 0.5.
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
		// Arguments are passed as frame, then vector, the reverse of their order on the Lua stack.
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
