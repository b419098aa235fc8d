/*
 * Gives Lua scripts a function that runs AdventureFlashCommand and reports whether it is still
 * running. The first call picks a colour and the in, wait and out times from the number of
 * arguments, then hands the outer coroutine to lua_ctrl with reset. That coroutine sets lua_ret_,
 * passes the inner command's coroutine, with screen_no, to lua_ctrl with end, and yields until end
 * clears the flag. A false push makes reset clear enumerator_.
 */
using System;

/// <summary>
/// 背景エフェクト(フラッシュ)開始.
/// </summary>
public class LuaAdvFlashCommand
{
	private AdventureLuaCommandData adv_data_;
	private System.Collections.IEnumerator enumerator_ = null;
	private AdventureFlashCommand adv_command_ = new AdventureFlashCommand();
	/// <summary>
	/// This flag starts true, so a call made before the outer coroutine first runs pushes true.
	/// </summary>
	private bool lua_ret_ = true;
	
	/// <summary>
	/// コマンド定義.
	/// </summary>
	public UniLua.CSharpFunctionDelegate get_command( AdventureLuaCommandData in_adv_data )
	{
		adv_data_ = in_adv_data;
		return new UniLua.CSharpFunctionDelegate( command );
	}
	
	/// <summary>
	/// コマンド.
	/// </summary>
	private int command( UniLua.ILuaState in_lua )
	{
		if (enumerator_ == null) {
			// These defaults are kept when the argument count is not between 1 and 6: white, with
			// -1 for all three times.
			float	color_r = 1.0f;
			float	color_g = 1.0f;
			float	color_b = 1.0f;
			int		time_in = -1;
			int		time_wait = -1;
			int 	time_out = -1;

			int	argc = in_lua.GetTop( );

			// One argument is a total time split evenly into fade in and fade out with no wait.
			// Integer division drops the remainder, so 31 gives 15, 0 and 15.
			if( argc == 1) {
				color_r = 1.0f;
				color_g = 1.0f;
				color_b = 1.0f;
				int t	  = in_lua.L_CheckInteger( 1 );
				time_in   = t / 2;
				time_wait = 0;
				time_out  = t / 2;
			} else if( argc == 2) {
				color_r   = 1.0f;
				color_g   = 1.0f;
				color_b   = 1.0f;
				time_in   = in_lua.L_CheckInteger( 1 );
				time_wait = 0;
				time_out  = in_lua.L_CheckInteger( 2 );
			} else if( argc == 3) {
				color_r   = 1.0f;
				color_g   = 1.0f;
				color_b   = 1.0f;
				time_in   = in_lua.L_CheckInteger( 1 );
				time_wait = in_lua.L_CheckInteger( 2 );
				time_out  = in_lua.L_CheckInteger( 3 );
			} else if( argc == 4) {
				color_r   = Convert.ToSingle( in_lua.L_CheckNumber( 1 ) );
				color_g   = Convert.ToSingle( in_lua.L_CheckNumber( 2 ) );
				color_b   = Convert.ToSingle( in_lua.L_CheckNumber( 3 ) );
				int t	  = in_lua.L_CheckInteger( 4 );
				time_in   = t / 2;
				time_wait = 0;
				time_out  = t / 2;
			} else if( argc == 5) {
				color_r   = Convert.ToSingle( in_lua.L_CheckNumber( 1 ) );
				color_g   = Convert.ToSingle( in_lua.L_CheckNumber( 2 ) );
				color_b   = Convert.ToSingle( in_lua.L_CheckNumber( 3 ) );
				time_in   = in_lua.L_CheckInteger( 4 );
				time_wait = 0;
				time_out  = in_lua.L_CheckInteger( 5 );
			} else if( argc == 6) {
				color_r   = Convert.ToSingle( in_lua.L_CheckNumber( 1 ) );
				color_g   = Convert.ToSingle( in_lua.L_CheckNumber( 2 ) );
				color_b   = Convert.ToSingle( in_lua.L_CheckNumber( 3 ) );
				time_in   = in_lua.L_CheckInteger( 4 );
				time_wait = in_lua.L_CheckInteger( 5 );
				time_out  = in_lua.L_CheckInteger( 6 );
			} 

			enumerator_ = coroutine(color_r, color_g, color_b, time_in, time_wait, time_out);
			adv_data_.lua_ctrl.SetLuaCoroutine( enumerator_, reset, true );
		}
		
		in_lua.PushBoolean(lua_ret_);
		if(!lua_ret_)
		{
			reset();
		}
		
		return 1;
	}
	
	/// <summary>
	/// 背景エフェクト(フラッシュ)を開始するコマンド.
	/// </summary>
	private System.Collections.IEnumerator coroutine( float color_r, float color_g, float color_b, int time_in, int time_wait, int time_out )
	{
		lua_ret_ = true;
		adv_data_.lua_ctrl.SetLuaCoroutine( adv_command_.coroutine(adv_data_.adventure_ctrl, adv_data_.screen_no,
		                                                           color_r, color_g, color_b,
		                                                           time_in, time_wait, time_out), end, true );
		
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
