/*
 * Lets a Lua script set a character's rotation from three numbers, calling the scene controller's
 * SetCharaRot with a vector built from arguments 2 to 4 inside a coroutine registered with
 * lua_ctrl. command reads (id, x, y, z) only while no coroutine is pending and pushes lua_ret_ as
 * its result.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LuaSceneSetCharaRotCommand
{
    private SceneLuaCommandData scene_data_ = null;
    private System.Collections.IEnumerator enumerator_ = null;
    private bool lua_ret_ = false;

    public LuaSceneSetCharaRotCommand ()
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

            chara_id = in_lua.L_CheckInteger (1);
            rot = new Vector3 (
                System.Convert.ToSingle (in_lua.L_CheckNumber (2)), 
                System.Convert.ToSingle (in_lua.L_CheckNumber (3)), 
                System.Convert.ToSingle (in_lua.L_CheckNumber (4))
            );

            enumerator_ = coroutine (rot, chara_id);
            scene_data_.lua_ctrl.SetLuaCoroutine (enumerator_, reset);
        }

        in_lua.PushBoolean (lua_ret_);

        // A false flag clears enumerator_, so the next Lua call builds and registers a new
        // coroutine.
        if (!lua_ret_)
        {
            reset ();
        }

        return 1;
    }

    System.Collections.IEnumerator coroutine(Vector3 in_rot, int in_chara_id)
    {
        lua_ret_ = true;
        scene_data_.scene_ctrl.SetCharaRot (scene_data_.screen_no, in_rot, in_chara_id);
        end ();
        // yield return null gives the iterator one step that returns true before it finishes.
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
