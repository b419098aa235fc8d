/*
 * Lets a Lua script move a character with a speed vector, a time and an optional swing value by
 * calling the scene controller's SetCharaMove from a one-shot coroutine run through lua_ctrl.
 * command reads arguments only when no coroutine is pending, registers the coroutine with reset,
 * and pushes lua_ret_.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LuaSceneSetCharaMoveCommand
{
    private SceneLuaCommandData scene_data_ = null;
    private System.Collections.IEnumerator enumerator_ = null;
    private bool lua_ret_ = false;

    public LuaSceneSetCharaMoveCommand ()
    {
    }

    public UniLua.CSharpFunctionDelegate get_command(SceneLuaCommandData in_scene_data)
    {
        scene_data_ = in_scene_data;
        return command;
    }

	int command(UniLua.ILuaState in_lua)
	{
		if (enumerator_ == null)
		{
			int chara_id = 0;
			Vector3 speed = Vector3.zero;
			float time = 0.0f;
			float swing = 0.0f;

			chara_id = in_lua.L_CheckInteger (1);
			speed = new Vector3 (
				System.Convert.ToSingle (in_lua.L_CheckNumber (2)), 
				System.Convert.ToSingle (in_lua.L_CheckNumber (3)), 
				System.Convert.ToSingle (in_lua.L_CheckNumber (4))
			);
			time = System.Convert.ToSingle (in_lua.L_CheckNumber (5));

			// GetTop counts the arguments Lua passed, and swing is read only if a sixth exists.
			// For example, (1, 0, 0, 2, 1.5) moves with swing 0.
			int top_num = in_lua.GetTop ();

			if ( top_num > 5 ) {
				swing = System.Convert.ToSingle (in_lua.L_CheckNumber (6));
			}

			enumerator_ = coroutine (chara_id, speed, time, swing);
			scene_data_.lua_ctrl.SetLuaCoroutine (enumerator_, reset);
		}

		in_lua.PushBoolean (lua_ret_);

		// A false flag clears enumerator_, so the next call starts fresh.
		if (!lua_ret_)
		{
			reset ();
		}

		return 1;
	}

	System.Collections.IEnumerator coroutine(int in_chara_id, Vector3 in_speed, float in_time, float in_swing)
	{
		lua_ret_ = true;
		scene_data_.scene_ctrl.SetCharaMove (scene_data_.screen_no, in_speed, in_time, in_swing, in_chara_id);
		end ();
		yield return null;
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
