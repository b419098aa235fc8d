/// <summary>
/// Gives Lua scripts a function that returns the select_id held by AdventureGetSelectCommand. The
/// first call hands the outer coroutine to lua_ctrl with reset. That coroutine sets lua_ret_,
/// passes the inner command's coroutine, with screen_no, to lua_ctrl with end, and yields until end
/// clears the flag.
/// </summary>
public class LuaAdvGetSelectCommand
{
	private AdventureLuaCommandData adv_data_;
	private	System.Collections.IEnumerator enumerator_ = null;
	private AdventureGetSelectCommand adv_command_ = new AdventureGetSelectCommand();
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
			enumerator_ = coroutine(  );
			adv_data_.lua_ctrl.SetLuaCoroutine(enumerator_, reset, true );
		}
		
		// Pushes the integer select_id as it stands at this call, not a boolean; lua_ret_ only
		// decides whether enumerator_ is cleared.
		in_lua.PushInteger(adv_command_.select_id);
		if(!lua_ret_)
		{
			reset();
		}
		
		return 1;
	}


	/// <summary>
	/// 選択されている番号を返すコマンド.
	/// </summary>
	private System.Collections.IEnumerator coroutine( )
	{
		
		lua_ret_ = true;
		adv_data_.lua_ctrl.SetLuaCoroutine( adv_command_.coroutine(adv_data_.adventure_ctrl, adv_data_.screen_no), end, true );
		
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
