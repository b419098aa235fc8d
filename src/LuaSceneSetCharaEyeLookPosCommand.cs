/*
 * Lua command that gives a character's gaze an explicit position through
 * scene_ctrl.SetCharaEyeLook, the same scene call the target-or-position command uses. It reads a
 * character id and x, y, z. It always passes target id -1, the value the sibling command pairs
 * with a position read from Lua. The coroutine calls the scene, clears lua_ret_ via end and
 * finishes without yielding.
 */
using System.Collections;
using UniLua;
using UnityEngine;

/// <summary>
/// キャラ目線座標
/// </summary>
public class LuaSceneSetCharaEyeLookPosCommand
{
	private SceneLuaCommandData		scene_data_;
	private IEnumerator				enumerator_ = null;	// lua用
	private bool					lua_ret_    = false;// luaの処理が終わっているかどうか

	/// <summary>
	/// キャラ目線座標
	/// </summary>
	public LuaSceneSetCharaEyeLookPosCommand()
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
			int target_id = -1;
			Vector3 chara_pos = Vector3.zero;
			chara_id = in_lua.L_CheckInteger(1);
			// Arguments 2 to 4 become the position. For example, (3, 1.0, 2.5, -4) gives character
			// 3 with position (1, 2.5, -4), each part narrowed to float.
			chara_pos = new Vector3(System.Convert.ToSingle(in_lua.L_CheckNumber(2)),
									System.Convert.ToSingle(in_lua.L_CheckNumber(3)),
			                        System.Convert.ToSingle(in_lua.L_CheckNumber(4)));

			enumerator_ = coroutine(chara_id, target_id, chara_pos);

			scene_data_.lua_ctrl.SetLuaCoroutine(enumerator_, reset, true);
		}

        // lua_ret_ starts false, and the coroutine sets it back to false in the same step that
        // sets it true, so this push reads false and enumerator_ is cleared.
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
