/// <summary>
/// Gives Lua scripts a function that runs AdventureFigureMouthVoiceStopWaitCommand with a figure id
/// and a time, and reports whether the wait is still running. The first call reads both values and
/// hands the outer coroutine to lua_ctrl with reset. That coroutine sets lua_ret_, passes the inner
/// command's coroutine to lua_ctrl with end, and yields until end clears the flag. A false push
/// makes reset clear enumerator_.
/// </summary>
public class LuaAdvFigureMouthVoiceStopWait
{
	private AdventureFigureMouthVoiceStopWaitCommand adv_command_ = new AdventureFigureMouthVoiceStopWaitCommand();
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
			int		figure_id	= in_lua.L_CheckInteger( 1 );
			// Lua numbers are doubles; Convert.ToSingle narrows this one to float.
			float	in_time		= System.Convert.ToSingle( in_lua.L_CheckNumber( 2 ) );

			enumerator_ = coroutine( figure_id, in_time );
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
	/// ボイス再生に合わせて口をパクパクさせるコマンドが終了するまで待機するコマンド.
	/// </summary>
	private System.Collections.IEnumerator coroutine( int in_figure_id, float in_time )
	{
		lua_ret_ = true;
		adv_data_.lua_ctrl.SetLuaCoroutine( adv_command_.coroutine(adv_data_.adventure_ctrl, in_figure_id, in_time), end, true );
		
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
