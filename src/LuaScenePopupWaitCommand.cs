/*
 * Lets a Lua script start popup 0 on the current screen and poll until it finishes. The first call
 * builds an outer coroutine and registers it with lua_ctrl. That coroutine registers a second one,
 * which issues PopupWait and then waits for scene_ctrl.is_end, and it loops until end clears
 * lua_ret_. Every call pushes lua_ret_, so Lua sees true while the wait lasts and false once it is
 * over.
 */
using System.Collections;
using UniLua;
using UnityEngine;

/// <summary>
/// ポップアップ終了待ち
/// </summary>
public class LuaScenePopupWaitCommand
{
	private SceneLuaCommandData scene_data_;
	private IEnumerator enumerator_ = null;	// lua用
	private bool lua_ret_ = true;           // luaの処理が終わっているかどうか

	/// <summary>
	/// ポップアップ終了待ち
	/// </summary>
	public LuaScenePopupWaitCommand() {}
	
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
			// The popup id is always 0; no Lua argument is read.
			int popup_id = 0;
			enumerator_ = coroutine(popup_id);

			scene_data_.lua_ctrl.SetLuaCoroutine(enumerator_, reset, true);
		}

        in_lua.PushBoolean(lua_ret_);

		// 処理を終了させたら通常に戻す
		if(lua_ret_ == false)
		{
			reset();
		}

		// One value, the boolean, is left on the Lua stack.
		return 1;
	}

	private IEnumerator coroutine(int in_popup_id)
	{
		lua_ret_ = true;
		scene_data_.lua_ctrl.SetLuaCoroutine(commandCoroutine(in_popup_id), end, true);

		while(true)
		{
			if(lua_ret_ == false)
			{
				break;
			}
			
			yield return null;
		}
	}

	private IEnumerator commandCoroutine(int in_popup_id)
	{
		// 命令
		scene_data_.scene_ctrl.PopupWait(scene_data_.screen_no, in_popup_id);
		
		while(true)
		{
			if(scene_data_.scene_ctrl.is_end)
			{
				break;
			}
			yield return null;
		}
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
