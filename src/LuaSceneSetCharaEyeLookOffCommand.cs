/*
 * Lua command that turns off a character's gaze through scene_ctrl.SetCharaEyeLookOff on the
 * current screen. Argument 1 is the character id. The coroutine makes the call, clears lua_ret_
 * via end and stops without yielding.
 */
using System.Collections;
using UniLua;
using UnityEngine;

/// <summary>
/// キャラ目線OFF
/// </summary>
public class LuaSceneSetCharaEyeLookOffCommand
{
	private SceneLuaCommandData		scene_data_;
	private IEnumerator				enumerator_ = null;	// lua用
	private bool					lua_ret_    = false;// luaの処理が終わっているかどうか

	/// <summary>
	/// キャラ目線OFF
	/// </summary>
	public LuaSceneSetCharaEyeLookOffCommand()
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
			// 引数チェック
			int chara_id = 0;
			chara_id = in_lua.L_CheckInteger(1);

			// The coroutine body does not run here; it runs when lua_ctrl advances it. Meanwhile
			// lua_ret_, false from the start, is pushed and enumerator_ is reset on this same
			// call.
			enumerator_ = coroutine(chara_id);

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

	private IEnumerator coroutine(int in_chara_id)
	{
		lua_ret_ = true;
		
		// 目線OFF
		scene_data_.scene_ctrl.SetCharaEyeLookOff(scene_data_.screen_no, in_chara_id);
		
		// 終わりにする
		end();

		yield break;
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
