/*
 * Lets a Lua script turn a character toward a target id or a given point by running the scene
 * controller's SetCharaLook inside a one-step coroutine. get_command must run first to store the
 * scene data. command then reads the arguments, registers the coroutine with lua_ctrl together
 * with reset, and pushes lua_ret_ back to Lua.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LuaSceneSetCharaLookCommand
{
    private SceneLuaCommandData scene_data_ = null;
    private System.Collections.IEnumerator enumerator_ = null;
    private bool lua_ret_ = false;

    public LuaSceneSetCharaLookCommand ()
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
            int target_id = 0;
            Vector3 chara_pos = Vector3.zero;

            chara_id = in_lua.L_CheckInteger (1);
            target_id = in_lua.L_CheckInteger (2);

            // A negative target id takes the point from arguments 3 to 5. For example, (2, -1, 1,
            // 0, 3) gives (1, 0, 3), while (2, 5) passes a zero vector.
            if (target_id < 0)
            {
                chara_pos = new Vector3 (
                    System.Convert.ToSingle (in_lua.L_CheckNumber (3)), 
                    System.Convert.ToSingle (in_lua.L_CheckNumber (4)), 
                    System.Convert.ToSingle (in_lua.L_CheckNumber (5))
                );
            }
            else
            {
                chara_pos = Vector3.zero;
            }

            enumerator_ = coroutine (chara_id, target_id, chara_pos);
            scene_data_.lua_ctrl.SetLuaCoroutine (enumerator_, reset);
        }

        in_lua.PushBoolean (lua_ret_);

        if (!lua_ret_)
        {
            reset ();
        }

        return 1;
    }

    System.Collections.IEnumerator coroutine(int in_chara_id, int in_target_id, Vector3 in_chara_pos)
    {
        // end() clears this flag again before the body finishes, so it reads true only while
        // SetCharaLook runs.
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
