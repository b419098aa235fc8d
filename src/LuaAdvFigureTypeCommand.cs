/// <summary>
/// Gives Lua scripts a function that runs AdventureFigureTypeCommand with a figure id and a type,
/// and reports whether it is still running. The first call hands the outer coroutine to lua_ctrl
/// with reset and false. That coroutine sets lua_ret_, passes the inner command's coroutine to
/// lua_ctrl with end, and yields until end clears the flag.
/// </summary>
public class LuaAdvFigureTypeCommand
{
	private AdventureLuaCommandData adv_data_;
	private System.Collections.IEnumerator enumerator_ = null;
	private AdventureFigureTypeCommand adv_command_ = new AdventureFigureTypeCommand();
	/// <summary>
	/// This flag starts true, so a call made before the outer coroutine first runs pushes true and
	/// keeps enumerator_.
	/// </summary>
	private bool	lua_ret_ = true;
	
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
			int	figure_id	= in_lua.L_CheckInteger( 1 );
			int type 		= in_lua.L_CheckInteger( 2 );

			enumerator_ = coroutine( figure_id , type );
			adv_data_.lua_ctrl.SetLuaCoroutine( enumerator_, reset, false );
		}
		
		in_lua.PushBoolean(lua_ret_);
		if(!lua_ret_) {
			reset();
		}
		return 1;
	}
	
	/// <summary>
	/// キャラクター立ち絵のアニメーションを再生、停止するコマンド.
	/// </summary>
	private System.Collections.IEnumerator coroutine( int in_figure_id, int in_type )
	{
		lua_ret_ = true;
		adv_data_.lua_ctrl.SetLuaCoroutine( adv_command_.coroutine(adv_data_.adventure_ctrl, in_figure_id, in_type), end, true );
		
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
