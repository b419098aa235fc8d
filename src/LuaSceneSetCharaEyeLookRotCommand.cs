/*
 * Lua command that sets a character's gaze angle through scene_ctrl.SetCharaEyeLookRot on the
 * current screen. It reads a character id and an angle and registers a coroutine that makes the
 * call and clears lua_ret_ via end. It then pushes that flag back to Lua.
 */
using System.Collections;
using UniLua;
using UnityEngine;

/// <summary>
/// キャラ目線角度
/// </summary>
public class LuaSceneSetCharaEyeLookRotCommand
{
	private SceneLuaCommandData		scene_data_;
	private IEnumerator				enumerator_ = null;	// lua用
	private bool					lua_ret_    = false;// luaの処理が終わっているかどうか

	/// <summary>
	/// キャラ目線角度
	/// </summary>
	public LuaSceneSetCharaEyeLookRotCommand()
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
			float angle = 0.0f;
			chara_id = in_lua.L_CheckInteger(1);
			angle = System.Convert.ToSingle(in_lua.L_CheckNumber(2));

			enumerator_ = coroutine(chara_id, angle);

			scene_data_.lua_ctrl.SetLuaCoroutine(enumerator_, reset, true);
		}

        // This is pushed before the coroutine body runs, so the first call reports the initial
        // false and resets at once.
        in_lua.PushBoolean(lua_ret_);

		// 処理を終了させたら通常に戻す
		if(lua_ret_ == false)
		{
			reset();
		}

		return 1;
	}

	/// <summary>
	/// Ends with yield break, so lua_ctrl sees it finish on its first step.
	/// </summary>
	private IEnumerator coroutine(int in_chara_id, float in_angle)
	{
		lua_ret_ = true;
		
		// 目線
		scene_data_.scene_ctrl.SetCharaEyeLookRot(scene_data_.screen_no,
		                                          in_chara_id, in_angle);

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
