/*
 * Lets a Lua scene script open a popup and wait on it by calling one function repeatedly. The
 * first call starts an outer coroutine that registers an inner one, and each call returns lua_ret_
 * until end clears it.
 */
using System.Collections;
using UniLua;

/// <summary>
/// ポップアップ表示: opens popup popup_id (argument 1), polled until the scene controller reports
/// the step ended.
/// </summary>
public class LuaScenePopupOpenCommand
{
	private SceneLuaCommandData scene_data_;
	private IEnumerator enumerator_ = null;	// lua用
	private bool lua_ret_ = true;           // luaの処理が終わっているかどうか

	public CSharpFunctionDelegate get_command(SceneLuaCommandData in_scene_data)
	{
		scene_data_ = in_scene_data;

		return new CSharpFunctionDelegate(command);
	}

	private int command(ILuaState in_lua)
	{
		// Only the first call of a run reads the popup id.
		if(enumerator_ == null)
		{
			enumerator_ = coroutine(in_lua.L_CheckInteger(1));

			scene_data_.lua_ctrl.SetLuaCoroutine(enumerator_, reset, true);
		}

		in_lua.PushBoolean(lua_ret_);

		// Dropping the enumerator lets the next call open a popup again.
		if(lua_ret_ == false)
		{
			reset();
		}

		return 1;
	}

	private IEnumerator coroutine(int in_popup_id)
	{
		lua_ret_ = true;
		scene_data_.lua_ctrl.SetLuaCoroutine(commandCoroutine(in_popup_id), end, true);

		while(lua_ret_)
		{
			yield return null;
		}
	}

	private IEnumerator commandCoroutine(int in_popup_id)
	{
		scene_data_.scene_ctrl.PopupOpen(scene_data_.screen_no, in_popup_id);

		while(!scene_data_.scene_ctrl.is_end)
		{
			yield return null;
		}
	}

	public void end()
	{
		lua_ret_ = false;
	}

	public void reset()
	{
		enumerator_ = null;
	}
}
