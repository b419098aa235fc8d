/// <summary>
/// Gives Lua scripts a function that runs AdventureInitSelectCommand with one integer and reports
/// whether the command is still running. The first call reads the integer and hands the outer
/// coroutine to lua_ctrl with reset. That coroutine sets lua_ret_, passes the inner command's
/// coroutine, with screen_no, to lua_ctrl with end, and yields until end clears the flag.
/// </summary>
public class LuaAdvInitSelectCommand
{
	private AdventureLuaCommandData adv_data_;
	private	System.Collections.IEnumerator enumerator_ = null;
	private AdventureInitSelectCommand adv_command_ = new AdventureInitSelectCommand();
	private bool	lua_ret_ = false;
	
	/// <summary>
	/// コマンド定義.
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
			int	select_num	= in_lua.L_CheckInteger( 1 );
			
			enumerator_ = coroutine( select_num );
			adv_data_.lua_ctrl.SetLuaCoroutine(enumerator_, reset, true );
		}
		
		in_lua.PushBoolean(lua_ret_);
		// When the value is false, enumerator_ is cleared so a later call reads a new number.
		if(!lua_ret_)
		{
			reset();
		}
		
		return 1;
	}
	
	/// <summary>
	/// セレクトボタンにボタンを追加するコマンド.
	/// </summary>
	private System.Collections.IEnumerator coroutine( int in_select_num )
	{
		
		lua_ret_ = true;
		adv_data_.lua_ctrl.SetLuaCoroutine( adv_command_.coroutine(adv_data_.adventure_ctrl, adv_data_.screen_no, in_select_num), end, true );
		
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
