/*
 * Lua command that turns on a character's icon of a given type through scene_ctrl.SetCharaIconOn
 * on the current screen. It mirrors the icon-off command and reads the same two integer arguments.
 */
using System.Collections;
using UniLua;
using UnityEngine;

/// <summary>
/// キャラのアイコンON
/// </summary>
public class LuaSceneSetCharaIconOnCommand
{
	private SceneLuaCommandData		scene_data_;
	private IEnumerator				enumerator_ = null;	// lua用
	private bool					lua_ret_    = false;// luaの処理が終わっているかどうか
	
	/// <summary>
	/// キャラのアイコンON
	/// </summary>
	public LuaSceneSetCharaIconOnCommand()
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
			chara_id = in_lua.L_CheckInteger(1);
			type = in_lua.L_CheckInteger(2);
			
			// The coroutine is built but not yet run. Its body sets lua_ret_ true and then false
			// through end within one step, so between steps the flag reads false.
			enumerator_ = coroutine(chara_id, type);
			
			scene_data_.lua_ctrl.SetLuaCoroutine(enumerator_, reset, true);
		}

        in_lua.PushBoolean(lua_ret_);

		// 処理を終了させたら通常に戻す
		if(lua_ret_ == false)
		{
			reset();
		}

		// One return value: the boolean pushed above.
		return 1;
	}

	private IEnumerator coroutine(int in_chara_id, int in_icon_type)
	{
		lua_ret_ = true;
		
		// キャラのアイコン
		scene_data_.scene_ctrl.SetCharaIconOn(scene_data_.screen_no,
		                                      in_chara_id, in_icon_type);
		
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
