/*
 * Registers a Lua command that reads no arguments and makes no scene-controller call: its
 * coroutine only raises lua_ret_ and lowers it through end(). command registers that coroutine
 * with lua_ctrl together with reset and pushes the flag, clearing enumerator_ whenever it reads
 * false.
 */
using UnityEngine;
using System.Collections.Generic;

public class LuaSceneSetCharaMoveTargetCommand
{
    private SceneLuaCommandData scene_data_ = null;
    private System.Collections.IEnumerator enumerator_ = null;
    private bool lua_ret_ = false;

	public LuaSceneSetCharaMoveTargetCommand ()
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
            enumerator_ = coroutine ();
            scene_data_.lua_ctrl.SetLuaCoroutine (enumerator_, reset);
        }

        in_lua.PushBoolean (lua_ret_);

        if (!lua_ret_)
        {
            reset ();
        }

        return 1;
    }

    System.Collections.IEnumerator coroutine()
    {
        lua_ret_ = true;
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
