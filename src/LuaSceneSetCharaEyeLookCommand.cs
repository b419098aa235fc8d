/*
 * Lua command that sets a character's gaze through scene_ctrl.SetCharaEyeLook, either toward a
 * target id or, when that id is negative, toward an explicit position. Arguments are read and a
 * coroutine is registered only while enumerator_ is null. The coroutine makes the call, clears
 * lua_ret_ via end and finishes without yielding. The flag starts false and is set true and back
 * to false in a single step, so between steps Lua reads false and enumerator_ is reset.
 */
using System.Collections;
using UniLua;
using UnityEngine;

/// <summary>
/// キャラ目線作成
/// </summary>
public class LuaSceneSetCharaEyeLookCommand
{
	private SceneLuaCommandData		scene_data_;
	private IEnumerator				enumerator_ = null;	// lua用
	private bool					lua_ret_    = false;// luaの処理が終わっているかどうか

	/// <summary>
	/// キャラ目線作成
	/// </summary>
	public LuaSceneSetCharaEyeLookCommand()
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
			int target_id = 0;
			Vector3 chara_pos = Vector3.zero;
			chara_id = in_lua.L_CheckInteger(1);
			target_id = in_lua.L_CheckInteger(2);
			// A negative target means a position. For example, (3, -1, 1.5, 0, 2) gives target -1
			// and position (1.5, 0, 2). With target 4, arguments 3 to 5 are not read and the
			// position stays zero.
			if(target_id < 0)
			{
				chara_pos = new Vector3(System.Convert.ToSingle(in_lua.L_CheckNumber(3)),
										System.Convert.ToSingle(in_lua.L_CheckNumber(4)),
				                        System.Convert.ToSingle(in_lua.L_CheckNumber(5)));
			}
			else
			{
				chara_pos = Vector3.zero;
			}

			enumerator_ = coroutine(chara_id, target_id, chara_pos);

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

	private IEnumerator coroutine(int in_chara_id, int in_target_id, Vector3 in_chara_pos)
	{
		lua_ret_ = true;
		
		// 目線
		scene_data_.scene_ctrl.SetCharaEyeLook(scene_data_.screen_no,
		                                       in_chara_id, in_target_id, in_chara_pos);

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
