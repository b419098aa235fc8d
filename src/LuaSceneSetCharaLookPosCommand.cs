/*
 * Lets a Lua script point a character's look at an explicit position. It takes (id, x, y, z) and
 * calls the scene controller's SetCharaLook with the target id fixed at -1, the same call the look
 * command makes for a negative target. command reads the arguments once per pending coroutine,
 * registers it with lua_ctrl together with reset, and pushes lua_ret_.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LuaSceneSetCharaLookPosCommand
{
    private SceneLuaCommandData scene_data_ = null;
    private System.Collections.IEnumerator enumerator_ = null;
    private bool lua_ret_ = false;

    public LuaSceneSetCharaLookPosCommand ()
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
            // Fixed at -1 because this command takes no target argument, so the position arguments
            // start at index 2.
            int target_id = -1;
            Vector3 chara_pos = Vector3.zero;
            chara_id = in_lua.L_CheckInteger (1);
            chara_pos = new Vector3 (
                System.Convert.ToSingle (in_lua.L_CheckNumber (2)), 
                System.Convert.ToSingle (in_lua.L_CheckNumber (3)), 
                System.Convert.ToSingle (in_lua.L_CheckNumber (4))
            );

            enumerator_ = coroutine (chara_id, target_id, chara_pos);
            scene_data_.lua_ctrl.SetLuaCoroutine (enumerator_, reset);
        }

        in_lua.PushBoolean (lua_ret_);

        // A false flag also clears enumerator_, so the next call reads fresh arguments.
        if (!lua_ret_)
        {
            reset ();
        }

        return 1;
    }

    System.Collections.IEnumerator coroutine(int in_chara_id, int in_target_id, Vector3 in_chara_pos)
    {
        lua_ret_ = true;
        scene_data_.scene_ctrl.SetCharaLook (scene_data_.screen_no, in_chara_id, in_target_id, in_chara_pos);
        end ();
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
