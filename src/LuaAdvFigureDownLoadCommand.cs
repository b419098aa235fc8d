/// <summary>
/// Gives Lua scripts a function that requests a figure download by path and name and reports
/// whether it is still running. The first call reads both strings and hands the outer coroutine to
/// lua_ctrl with reset. That coroutine sets lua_ret_, hands commandCoroutine to lua_ctrl with end,
/// and yields until end clears the flag. Each call pushes lua_ret_, and a false value makes reset
/// clear enumerator_ for a new run.
/// </summary>
public class LuaAdvFigureDownLoadCommand
{
	private AdventureLuaCommandData adv_data_;							// コマンドのデータ
	private System.Collections.IEnumerator		enumerator_ = null;		// コルーチン
	private bool			lua_ret_ = false;		// コマンドのエンド確認用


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
			string path = in_lua.L_CheckString( 1 );
			string name = in_lua.L_CheckString( 2 );

			enumerator_ = coroutine( path, name );
			adv_data_.lua_ctrl.SetLuaCoroutine(enumerator_, reset, true );
		}

		in_lua.PushBoolean(lua_ret_);
		if(!lua_ret_)
		{
			reset();

		}

		return 1;
	}


	/// <summary>
	/// 指定のパスから指定の名前の画像をロードする(ダウンロードする)コマンド.
	/// </summary>
	private System.Collections.IEnumerator coroutine( string in_path, string in_name )
	{
		lua_ret_ = true;
		adv_data_.lua_ctrl.SetLuaCoroutine( commandCoroutine(in_path, in_name), end, true );

		while (true) {
			if( !lua_ret_ ){
				break;
			}
			yield return null;
		}
	}


	/// <summary>
	/// 差分ダウンロードのコマンド.
	/// </summary>
	private System.Collections.IEnumerator commandCoroutine ( string in_path, string in_name )
	{
		var figure_ctrl = adv_data_.adventure_ctrl.figure_ctrl;

		figure_ctrl.download( in_path, in_name );

		while( true ) {
			// is_load is tested before yielding, so if it is already true after the request the
			// loop ends at once.
			if(figure_ctrl.is_load) break;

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
