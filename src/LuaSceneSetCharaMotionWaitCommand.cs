/*
 * Lets a Lua script start a named character motion with fade, speed, a wait value and an optional
 * random value, passed to the scene controller's SetMoitonWait from a coroutine registered with
 * lua_ctrl. There is no enumerator_ check, so every call to command reads all arguments and
 * registers a new coroutine, then pushes lua_ret_.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LuaSceneSetCharaMotionWaitCommand
{
    private SceneLuaCommandData scene_data_ = null;
    private System.Collections.IEnumerator enumerator_ = null;
    private bool lua_ret_ = false;

    public LuaSceneSetCharaMotionWaitCommand()
    {
    }

    public UniLua.CSharpFunctionDelegate get_command(SceneLuaCommandData in_scene_data)
    {
        scene_data_ = in_scene_data;
        return command;
    }

    int command(UniLua.ILuaState in_lua)
    {
        int chara_id = 0;
		string motion_name = string.Empty;
		int fade = 0;
		float speed = 0.0f;
		float wait = 0.0f;
		int rand = 0;

		chara_id = in_lua.L_CheckInteger (1);
		motion_name = in_lua.L_CheckString (2);
		fade = in_lua.L_CheckInteger (3);
		speed = System.Convert.ToSingle (in_lua.L_CheckNumber (4));
		wait = System.Convert.ToSingle (in_lua.L_CheckNumber (5));
		// Argument 6 is optional and defaults to 0.
		rand = in_lua.L_OptInt (6, 0);

		enumerator_ = coroutine (chara_id, motion_name, fade, speed, wait, rand);
        scene_data_.lua_ctrl.SetLuaCoroutine (enumerator_, reset);

        in_lua.PushBoolean (lua_ret_);

        if (!lua_ret_)
        {
            reset ();
        }

        return 1;
    }

	System.Collections.IEnumerator coroutine(int in_chara_id, string in_motion_name, int in_fade, float in_speed, float in_wait, int in_rand)
    {
        lua_ret_ = true;
        scene_data_.scene_ctrl.SetMoitonWait(scene_data_.screen_no, in_motion_name, in_chara_id, in_fade, in_speed, in_wait, in_rand );
        end();
        // yield return null makes the first MoveNext return true after the call, so the iterator
        // ends on its second step.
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
