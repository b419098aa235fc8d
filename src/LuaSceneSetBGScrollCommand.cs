/*
 * Lua command that passes a scroll speed to scene_ctrl.BGScroll for the current screen. Its
 * coroutine makes the call, clears lua_ret_ through end and yields once. The body runs only when
 * lua_ctrl advances it, not inside command.
 */
using System.Collections;
using UniLua;
using UnityEngine;

/// <summary>
/// 背景スクロール情報
/// </summary>
public class LuaSceneSetBGScrollCommand
{
	private SceneLuaCommandData		scene_data_;
	private IEnumerator				enumerator_ = null;	// lua用
	private bool					lua_ret_    = false;// luaの処理が終わっているかどうか

	/// <summary>
	/// 背景スクロール情報
	/// </summary>
	public LuaSceneSetBGScrollCommand()
	{
	}
	
	/// <summary>
	/// Luaコマンド取得
	/// </summary>
	/// <param name="in_scene_data">シーンデータ</param>
	public CSharpFunctionDelegate get_command(SceneLuaCommandData in_scene_data)
	{
		scene_data_ = in_scene_data;

		return new CSharpFunctionDelegate(command);
	}

	private int command(ILuaState in_lua)
	{
		// Because lua_ret_ starts false, the first call registers the coroutine, pushes false and
		// resets enumerator_ at once, so the next call starts another coroutine.
		if(enumerator_ == null)
		{
			// 引数チェック
			float speed = System.Convert.ToSingle(in_lua.L_CheckNumber(1));
			enumerator_ = coroutine(speed);

			scene_data_.lua_ctrl.SetLuaCoroutine(enumerator_, reset, true);
		}

        in_lua.PushBoolean(lua_ret_);

		// 処理を終了させたら通常に戻す
		if(lua_ret_ == false)
		{
			reset();
		}

		return 1;
	}

	private IEnumerator coroutine(float in_speed)
	{
		lua_ret_ = true;
		
		// BGスクロール
		scene_data_.scene_ctrl.BGScroll(scene_data_.screen_no, in_speed);
		
		// 終わりにする
		end();

		yield return null;
	}

	/// <summary>
	/// 処理を終わらせる
	/// </summary>
	public void end()
	{
		lua_ret_ = false;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void reset()
	{
		enumerator_ = null;
	}
}
