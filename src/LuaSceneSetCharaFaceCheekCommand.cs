/*
 * Lua command that sets a character's cheek power through scene_ctrl.SetFaceCheekPower on the
 * current screen. Unlike the commands guarded by a null check, command reads its two arguments and
 * builds and registers a new coroutine on every call, overwriting enumerator_ each time.
 */
using System.Collections;
using UniLua;
using UnityEngine;

/// <summary>
/// キャラ頬の力
/// </summary>
public class LuaSceneSetCharaFaceCheekCommand
{
	private SceneLuaCommandData			scene_data_;
	private IEnumerator					enumerator_ = null;	// lua用
	private bool						lua_ret_    = false;// luaの処理が終わっているかどうか

	/// <summary>
	/// キャラ頬の力
	/// </summary>
	public LuaSceneSetCharaFaceCheekCommand()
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
		// 引数チェック
		int chara_id = 0;
		float power = 0.0f;
		chara_id = in_lua.L_CheckInteger(1);
		// Argument 2 is the power, narrowed from the Lua number to float.
		power = System.Convert.ToSingle(in_lua.L_CheckNumber(2));
		
		enumerator_ = coroutine(chara_id, power);
		
		scene_data_.lua_ctrl.SetLuaCoroutine(enumerator_, reset, true);

        // The new coroutine has not run yet, so this pushes the value left by the previous run, or
        // the initial false, and reset follows.
        in_lua.PushBoolean(lua_ret_);

		// 処理を終了させたら通常に戻す
		if(lua_ret_ == false)
		{
			reset();
		}

		return 1;
	}

	private IEnumerator coroutine(int in_chara_id, float in_power)
	{
		lua_ret_ = true;
		
		// 頬
		scene_data_.scene_ctrl.SetFaceCheekPower(scene_data_.screen_no,
		                                         in_chara_id, in_power);
		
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
