/*
 * Lua command whose coroutine calls no scene method: it marks itself finished through end and
 * yields once. The first call pushes true, because lua_ret_ starts true and the coroutine body has
 * not run yet. A later call, made after the body has set the flag false, pushes false and clears
 * enumerator_, so the call after that starts fresh.
 */
using System.Collections;
using UniLua;
using UnityEngine;

/// <summary>
/// 背景表示
/// </summary>
public class LuaSceneSetBGCommand
{
	private SceneLuaCommandData scene_data_;
	private IEnumerator enumerator_ = null;	// lua用
	private bool lua_ret_ = true;           // luaの処理が終わっているかどうか

	/// <summary>
	/// 背景表示
	/// </summary>
	public LuaSceneSetBGCommand()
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
		if(enumerator_ == null)
		{
			enumerator_ = coroutine();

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

	private IEnumerator coroutine()
	{
		lua_ret_ = true;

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
