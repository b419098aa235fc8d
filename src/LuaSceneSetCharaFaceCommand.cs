/*
 * Lua command that applies a face motion to a character through scene_ctrl.SetFaceMoiton on the
 * current screen. It reads a character id, a motion name, a fade type and a fade speed. With no
 * null check, it builds and registers a new coroutine on every call. The coroutine makes the scene
 * call, clears lua_ret_ via end and stops without yielding.
 */
using System.Collections;
using UniLua;
using UnityEngine;

/// <summary>
/// キャラ変更
/// </summary>
public class LuaSceneSetCharaFaceCommand
{
	private SceneLuaCommandData			scene_data_;
	private IEnumerator					enumerator_ = null;	// lua用
	private bool						lua_ret_    = false;// luaの処理が終わっているかどうか

	/// <summary>
	/// キャラ変更
	/// </summary>
	public LuaSceneSetCharaFaceCommand()
	{}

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
		// 引数チェック
		int chara_id = 0;
		string motion_name = string.Empty;
		int fade_type = 0;
		float fade_speed = 0.0f;
		chara_id = in_lua.L_CheckInteger(1);
		// Argument 2 is read as a string; the other three are numbers, and the speed is narrowed
		// to float.
		motion_name = in_lua.L_CheckString(2);
		fade_type = in_lua.L_CheckInteger(3);
		fade_speed = System.Convert.ToSingle(in_lua.L_CheckNumber(4));
		
		enumerator_ = coroutine(chara_id, motion_name, fade_type, fade_speed);
		
		scene_data_.lua_ctrl.SetLuaCoroutine(enumerator_, reset, true);

        in_lua.PushBoolean(lua_ret_);

		// 処理を終了させたら通常に戻す
		if(lua_ret_ == false)
		{
			reset();
		}

		return 1;
	}

	private IEnumerator coroutine(int in_chara_id, string in_motion_name,
	                              int in_fade, float in_speed)
	{
		lua_ret_ = true;
		
		// キャラ変更
		scene_data_.scene_ctrl.SetFaceMoiton(scene_data_.screen_no, in_motion_name, in_chara_id,
		                                    in_fade, in_speed);
		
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
