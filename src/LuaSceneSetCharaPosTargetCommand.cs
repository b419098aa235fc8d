/*
 * Lets a Lua script pass a vector, a time and an optional swing value to the scene controller's
 * SetCharaPosTarget, run from a coroutine registered with lua_ctrl. Lua calls it as (id, x, y, z,
 * time [, swing]). The arguments are read only when no coroutine is pending, and command pushes
 * lua_ret_.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LuaSceneSetCharaPosTargetCommand
{
    private SceneLuaCommandData scene_data_ = null;
    private System.Collections.IEnumerator enumerator_ = null;
    private bool lua_ret_ = false;

    public LuaSceneSetCharaPosTargetCommand ()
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
			Vector3 rot = Vector3.zero;
			float time = 0.0f;
			float swing = 0.0f;

			chara_id = in_lua.L_CheckInteger (1);
			rot = new Vector3 (
				System.Convert.ToSingle (in_lua.L_CheckNumber (2)), 
				System.Convert.ToSingle (in_lua.L_CheckNumber (3)), 
				System.Convert.ToSingle (in_lua.L_CheckNumber (4))
			);
			time = System.Convert.ToSingle (in_lua.L_CheckNumber (5));

			// Swing stays 0 unless a sixth argument is present. For example, (3, 1, 0, 1, 0.5, 2)
			// passes swing 2, while (3, 1, 0, 1, 0.5) passes 0.
			int top_num = in_lua.GetTop ();

			if ( top_num > 5 ) {
				swing = System.Convert.ToSingle (in_lua.L_CheckNumber (6));
			}

			enumerator_ = coroutine (chara_id, rot, time, swing);
			scene_data_.lua_ctrl.SetLuaCoroutine (enumerator_, reset);
		}

		in_lua.PushBoolean (lua_ret_);

		// A false flag clears enumerator_, so the next call reads new arguments.
		if (!lua_ret_)
		{
			reset ();
		}

		return 1;
	}

	System.Collections.IEnumerator coroutine(int in_chara_id, Vector3 in_rot, float in_time, float in_swing)
	{
		lua_ret_ = true;
		scene_data_.scene_ctrl.SetCharaPosTarget (scene_data_.screen_no, in_rot, in_time, in_swing, in_chara_id);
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
