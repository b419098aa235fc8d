/*
 * Lets a Lua script pass a speed vector, a time and a wait value to the scene controller's
 * SetCharaMoveRotWait, run from a coroutine registered with lua_ctrl. Lua calls it as (id, x, y,
 * z, time, wait), with all six required. The arguments are read only while no coroutine is
 * pending, and command pushes lua_ret_ to report back.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LuaSceneSetCharaMoveRotWaitCommand
{
    private SceneLuaCommandData scene_data_ = null;
    private System.Collections.IEnumerator enumerator_ = null;
    private bool lua_ret_ = false;

    public LuaSceneSetCharaMoveRotWaitCommand()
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
            float wait = 0.0f;

            chara_id = in_lua.L_CheckInteger (1);
            speed = new Vector3(
                System.Convert.ToSingle(in_lua.L_CheckNumber(2)), 
                System.Convert.ToSingle(in_lua.L_CheckNumber(3)), 
                System.Convert.ToSingle(in_lua.L_CheckNumber(4))
            );
            time = System.Convert.ToSingle(in_lua.L_CheckNumber(5));
            // Unlike the swing of the plain move command, this sixth argument is required, and
            // L_CheckNumber raises a Lua error if it is missing.
            wait = System.Convert.ToSingle(in_lua.L_CheckNumber(6));

            enumerator_ = coroutine(speed, time, wait, chara_id);
            scene_data_.lua_ctrl.SetLuaCoroutine(enumerator_, reset);
        }

        in_lua.PushBoolean(lua_ret_);

        // When the flag reads false, enumerator_ is cleared so the next call reads new arguments.
        if (!lua_ret_)
        {
            reset();
        }

        return 1;
    }

    System.Collections.IEnumerator coroutine(Vector3 in_speed, float in_time, float in_wait, int in_chara_id)
    {
        lua_ret_ = true;
        scene_data_.scene_ctrl.SetCharaMoveRotWait (scene_data_.screen_no, in_speed, in_time, in_wait, in_chara_id);
        end();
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
