/*
 * Lets a Lua script set a character's look by a single angle, calling the scene controller's
 * SetCharaLookRot from a coroutine that lua_ctrl runs. command reads (id, angle) only while no
 * coroutine is pending and pushes lua_ret_ as its result.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LuaSceneSetCharaLookRotCommand
{
    private SceneLuaCommandData scene_data_ = null;
    private System.Collections.IEnumerator enumerator_ = null;
    private bool lua_ret_ = false;

    public LuaSceneSetCharaLookRotCommand ()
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
            float angle = 0.0f;
            chara_id = in_lua.L_CheckInteger (1);
            // The number from L_CheckNumber is narrowed to float here.
            angle = System.Convert.ToSingle (in_lua.L_CheckNumber (2));
            enumerator_ = coroutine (chara_id, angle);
            scene_data_.lua_ctrl.SetLuaCoroutine (enumerator_, reset);
        }

        in_lua.PushBoolean (lua_ret_);

        if (!lua_ret_)
        {
            reset ();
        }

        return 1;
    }

    System.Collections.IEnumerator coroutine(int in_chara_id, float in_angle)
    {
        lua_ret_ = true;
        scene_data_.scene_ctrl.SetCharaLookRot (scene_data_.screen_no, in_chara_id, in_angle);
        end ();
        // Ending with yield break means the iterator's first MoveNext does all the work and
        // returns false.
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
