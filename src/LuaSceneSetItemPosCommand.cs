/*
 * Lets a Lua script move an item to (x, y, z) by calling the scene controller's SetItemPos and
 * waiting through two coroutines. The outer one, registered with reset, sets lua_ret_ and
 * registers an inner one with end. The inner one calls SetItemPos and yields until
 * scene_ctrl.is_end is true. The outer one yields each step until end() clears lua_ret_, and
 * command pushes that flag on every call.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LuaSceneSetItemPosCommand
{
    private SceneLuaCommandData scene_data_ = null;
    private System.Collections.IEnumerator enumerator_ = null;
    /// <summary>
    /// Starts true and is set to true again only inside the outer coroutine. So command reports
    /// true until end() runs, then false, which also clears enumerator_.
    /// </summary>
    private bool lua_ret_ = true;

    public LuaSceneSetItemPosCommand ()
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
            int item_id = -1;
            Vector3 pos = Vector3.zero;
            item_id = in_lua.L_CheckInteger (1);
            pos = new Vector3 (
                System.Convert.ToSingle (in_lua.L_CheckNumber (2)), 
                System.Convert.ToSingle (in_lua.L_CheckNumber (3)), 
                System.Convert.ToSingle (in_lua.L_CheckNumber (4))
            );

            enumerator_ = coroutine (item_id, pos);
            scene_data_.lua_ctrl.SetLuaCoroutine (enumerator_, reset);
        }

        in_lua.PushBoolean (lua_ret_);

        if (!lua_ret_)
        {
            reset ();
        }

        return 1;
    }

    System.Collections.IEnumerator coroutine(int in_item_id, Vector3 in_pos)
    {
        lua_ret_ = true;
        scene_data_.lua_ctrl.SetLuaCoroutine(commandCoroutine (in_item_id, in_pos), end);
        while (true)
        {
            if (!lua_ret_)
            {
                break;
            }
            yield return null;
        }

    }

    System.Collections.IEnumerator commandCoroutine(int in_item_id, Vector3 in_pos)
    {
        scene_data_.scene_ctrl.SetItemPos (scene_data_.screen_no, in_item_id, in_pos);

        while (true)
        {
            // If is_end is already true right after SetItemPos, the loop breaks without yielding,
            // so the inner coroutine ends on its first step.
            if (scene_data_.scene_ctrl.is_end)
            {
                break;
            }
            yield return null;
        }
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
