/*
 * Lets a Lua script start a character motion by name with fade, speed and an optional random
 * value, forwarding them to the scene controller's SetMoiton from a coroutine registered with
 * lua_ctrl. command has no enumerator_ check, so every call reads the arguments, builds a new
 * coroutine and registers it before pushing lua_ret_.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LuaSceneSetCharaMotionCommand
{
    private SceneLuaCommandData scene_data_ = null;
    private System.Collections.IEnumerator enumerator_ = null;
    private bool lua_ret_ = false;

    public LuaSceneSetCharaMotionCommand()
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
		int rand = 0;

		chara_id = in_lua.L_CheckInteger (1);
		motion_name = in_lua.L_CheckString (2);
		fade = in_lua.L_CheckInteger (3);
		speed = System.Convert.ToSingle (in_lua.L_CheckNumber (4));
		// The fifth argument is optional, and when it is absent or nil, rand is 0.
		rand = in_lua.L_OptInt (5, 0);

        enumerator_ = coroutine (chara_id, motion_name, fade, speed, rand);
        scene_data_.lua_ctrl.SetLuaCoroutine (enumerator_, reset);

        in_lua.PushBoolean (lua_ret_);

        if (!lua_ret_)
        {
            reset ();
        }

        return 1;
    }

	System.Collections.IEnumerator coroutine(int in_chara_id, string in_motion_name, int in_fade, float in_speed, int in_rand)
    {
        lua_ret_ = true;
        // In this call the character id follows the motion name.
        scene_data_.scene_ctrl.SetMoiton(scene_data_.screen_no, in_motion_name, in_chara_id, in_fade, in_speed, in_rand );
        end();
        yield break;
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
