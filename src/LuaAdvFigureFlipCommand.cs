/// <summary>
/// Gives Lua scripts a function that flips one figure and reports whether the flip is still
/// running; it takes an id and a flip value as integers. The first call reads both and hands the
/// outer coroutine to lua_ctrl with reset. That coroutine sets lua_ret_, passes
/// AdventureFigureFlipCommand's coroutine to lua_ctrl with end, and yields each frame until end
/// clears the flag.
/// </summary>
public class LuaAdvFigureFlipCommand
{
	private AdventureFigureFlipCommand adv_command_ = new AdventureFigureFlipCommand();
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
			int	id	  = in_lua.L_CheckInteger(1);
			int flip  = in_lua.L_CheckInteger(2);

			enumerator_ = coroutine(id, flip);
			adv_data_.lua_ctrl.SetLuaCoroutine(enumerator_, reset, true );
		}

		// One boolean is pushed per call; when it is false, reset clears enumerator_ so the next
		// call reads new arguments.
		in_lua.PushBoolean(lua_ret_);
		if(!lua_ret_)
		{
			reset();

		}
		
		return 1;
	}
	
	
	/// <summary>
	/// キャラクター立ち絵を反転するコマンド.
	/// </summary>
	private System.Collections.IEnumerator coroutine( int in_figure_id, int in_flip )
	{
		lua_ret_ = true;
		adv_data_.lua_ctrl.SetLuaCoroutine( adv_command_.coroutine(adv_data_.adventure_ctrl, in_figure_id, in_flip), end, true );
		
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
