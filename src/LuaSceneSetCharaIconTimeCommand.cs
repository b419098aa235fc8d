/*
 * Lua command that passes a time value for a character's icon of a given type to
 * scene_ctrl.SetCharaIconTime on the current screen. While enumerator_ is null, it reads the id,
 * type and time. It registers a coroutine that makes the call and clears lua_ret_ via end, then
 * pushes the flag to Lua.
 */
using System.Collections;
using UniLua;
using UnityEngine;

/// <summary>
/// キャラのアイコン時間
/// </summary>
public class LuaSceneSetCharaIconTimeCommand
{
	private SceneLuaCommandData		scene_data_;
	private IEnumerator				enumerator_ = null;	// lua用
	private bool					lua_ret_    = false;// luaの処理が終わっているかどうか
	
	/// <summary>
	/// キャラのアイコン時間
	/// </summary>
	public LuaSceneSetCharaIconTimeCommand()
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
			int type = 0;
			float time = 0;
			chara_id = in_lua.L_CheckInteger(1);
			type = in_lua.L_CheckInteger(2);
			// Argument 3 is narrowed to float; arguments 1 and 2 are read as integers.
			time = System.Convert.ToSingle(in_lua.L_CheckNumber(3));
			
			enumerator_ = coroutine(chara_id, type, time);
			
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

	private IEnumerator coroutine(int in_chara_id, int in_icon_type, float in_time)
	{
		lua_ret_ = true;
		
		// キャラのアイコン
		scene_data_.scene_ctrl.SetCharaIconTime(scene_data_.screen_no,
		                                        in_chara_id, in_icon_type, in_time);
		
		// 終わりにする
		end();

		// Finishes on its first step with no yield, after end has already cleared the flag.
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
