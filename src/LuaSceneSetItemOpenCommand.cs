/*
 * Lets a Lua script call the scene controller's SetItemOpen and wait for it through two
 * coroutines. The outer one, registered with reset, sets lua_ret_ and registers an inner one with
 * end. The inner one calls SetItemOpen and yields until is_end is true. The outer one yields until
 * end() clears lua_ret_, and command pushes that flag on each call.
 */
using UnityEngine;
using System.Collections.Generic;

public class LuaSceneSetItemOpenCommand
{
    private SceneLuaCommandData scene_data_ = null;
    private System.Collections.IEnumerator enumerator_ = null;
    /// <summary>
    /// Starts true, so the first call reports true before any coroutine body has run, and nothing
    /// in command sets it back to true.
    /// </summary>
    private bool lua_ret_ = true;

    public LuaSceneSetItemOpenCommand ()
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
            item_id = in_lua.L_CheckInteger (1);
            enumerator_ = coroutine (item_id);
            scene_data_.lua_ctrl.SetLuaCoroutine (enumerator_, reset);
        }

        in_lua.PushBoolean (lua_ret_);

        if (!lua_ret_)
        {
            reset ();
        }

        return 1;
    }

    System.Collections.IEnumerator coroutine(int in_item_id)
    {
        lua_ret_ = true;
        scene_data_.lua_ctrl.SetLuaCoroutine(commandCoroutine (in_item_id), end);
        // Only end() clears the flag in this file, so this loop keeps yielding until end() has
        // run.
        while (true)
        {
            if (!lua_ret_)
            {
                break;
            }
            yield return null;
        }

    }

    System.Collections.IEnumerator commandCoroutine(int in_item_id)
    {
        scene_data_.scene_ctrl.SetItemOpen (scene_data_.screen_no, in_item_id);

        while (true)
        {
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
