/*
 * Lets a Lua script place a character at a position given as (id, x, y, z), calling the scene
 * controller's SetCharaPos from a coroutine registered with lua_ctrl. The arguments are read only
 * while no coroutine is pending, and command pushes lua_ret_ as its one result.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LuaSceneSetCharaPosCommand
{
    private SceneLuaCommandData scene_data_ = null;
    private System.Collections.IEnumerator enumerator_ = null;
    private bool lua_ret_ = false;

    public LuaSceneSetCharaPosCommand ()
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
            Vector3 pos = Vector3.zero;

            chara_id = in_lua.L_CheckInteger (1);
            pos = new Vector3 (
                System.Convert.ToSingle (in_lua.L_CheckNumber (2)), 
                System.Convert.ToSingle (in_lua.L_CheckNumber (3)), 
                System.Convert.ToSingle (in_lua.L_CheckNumber (4))
            );

            // The coroutine takes the position first and the id second, the order SetCharaPos is
            // called with.
            enumerator_ = coroutine (pos, chara_id);
            scene_data_.lua_ctrl.SetLuaCoroutine (enumerator_, reset);
        }

        in_lua.PushBoolean (lua_ret_);

        if (!lua_ret_)
        {
            reset ();
        }

        return 1;
    }

    System.Collections.IEnumerator coroutine(Vector3 in_pos, int in_chara_id)
    {
        // end() clears the flag before the yield, so it is true only while SetCharaPos runs.
        lua_ret_ = true;
        scene_data_.scene_ctrl.SetCharaPos (scene_data_.screen_no, in_pos, in_chara_id);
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
