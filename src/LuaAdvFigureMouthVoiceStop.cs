/// <summary>
/// Gives Lua scripts a function that runs AdventureFigureMouthVoiceStopCommand for one figure id
/// and reports whether the command is still running. The first call reads the id and hands the
/// outer coroutine to lua_ctrl with reset. That coroutine sets lua_ret_, passes the inner command's
/// coroutine to lua_ctrl with end, and yields each frame until end clears the flag.
/// </summary>
public class LuaAdvFigureMouthVoiceStop
{
	private AdventureFigureMouthVoiceStopCommand adv_command_ = new AdventureFigureMouthVoiceStopCommand();
	private AdventureLuaCommandData	adv_data_;							// コマンドのデータ
	private System.Collections.IEnumerator		enumerator_	= null;		// コルーチン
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
			int figure_id  = in_lua.L_CheckInteger(1);

			enumerator_ = coroutine( figure_id );
			adv_data_.lua_ctrl.SetLuaCoroutine(enumerator_, reset, true );
		}

		in_lua.PushBoolean(lua_ret_);
		// When the value is false, enumerator_ is cleared so the next call starts a new run.
		if(!lua_ret_)
		{
			reset();

		}
		
		return 1;
	}

	/// <summary>
	/// ボイス再生に合わせて口をパクパクさせるコマンドを終了させるコマンド.
	/// </summary>
	private System.Collections.IEnumerator coroutine( int in_figure_id )
	{
		lua_ret_ = true;
		adv_data_.lua_ctrl.SetLuaCoroutine( adv_command_.coroutine(adv_data_.adventure_ctrl, in_figure_id), end, true );
		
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
