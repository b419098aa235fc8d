/*
 * Gives Lua scripts a function that runs AdventureFigurePosCommand to place a figure on a layer at
 * a given position, and reports whether the command is still running. The first call reads the
 * arguments and hands the outer coroutine to lua_ctrl with a null callback and false. That
 * coroutine sets lua_ret_, passes the inner command's coroutine to lua_ctrl with end, and yields
 * until end clears the flag. A false push makes reset clear enumerator_.
 */
using System;
using UnityEngine;

public class LuaAdvFigurePosCommand
{
	private AdventureLuaCommandData adv_data_;							// コマンドのデータ
	private System.Collections.IEnumerator		enumerator_ = null;		// コルーチン
	private AdventureFigurePosCommand adv_command_	  = new AdventureFigurePosCommand();
	private bool			lua_ret_ = false;							// コマンドのエンド確認用


	/// <summary>
	/// コマンドを返すデリゲートを返す.
	/// </summary>
	public UniLua.CSharpFunctionDelegate get_command( AdventureLuaCommandData in_adv_command_data )
	{
		adv_data_ = in_adv_command_data;

		return new UniLua.CSharpFunctionDelegate(command);
	}


	/// <summary>
	/// コマンド.
	/// </summary>
	private int command( UniLua.ILuaState in_lua )
	{
		if (enumerator_ == null) {
			int		id    = in_lua.L_CheckInteger(1);
			int		layer = in_lua.L_CheckInteger(2);
			var		pos_x = Convert.ToSingle( in_lua.L_CheckNumber( 3 ) );
			var		pos_y = Convert.ToSingle( in_lua.L_CheckNumber( 4 ) );
			var		pos_z = Convert.ToSingle( in_lua.L_CheckNumber( 5 ) );
			// Arguments 3 to 5 are Lua doubles, each narrowed to float, that build the position;
			// there is no frame count here, unlike the move command.
			var		pos   = new Vector3( pos_x, pos_y, pos_z );

			enumerator_ = coroutine( id, layer, pos );
			adv_data_.lua_ctrl.SetLuaCoroutine(enumerator_, null, false);
		}

		in_lua.PushBoolean(lua_ret_);
		if(!lua_ret_)
		{
			reset();

		}

		return 1;
	}


	/// <summary>
	/// キャラクター立ち絵を指定位置に表示するコマンド.
	/// </summary>
	private System.Collections.IEnumerator coroutine( int in_figure_id, int in_layer, Vector3 in_pos )
	{
		lua_ret_ = true;
		adv_data_.lua_ctrl.SetLuaCoroutine( adv_command_.coroutine(adv_data_.adventure_ctrl, in_figure_id, in_layer, in_pos), end, true );
		
		while (true) {
			if( !lua_ret_ ){
				break;
			}
			yield return null;
		}
	}


	/// <summary>
	/// コマンド終了.
	/// </summary>
	public void end()
	{
		lua_ret_ = false;
	}
	
	/// <summary>
	/// 再度使用できるように初期化.
	/// </summary>
	public void reset()
	{
		enumerator_ = null;
	}
}
