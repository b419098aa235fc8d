/*
 * Lets a Lua script cancel a character's look by calling the scene controller's SetCharaLookOff
 * from a coroutine registered with lua_ctrl. get_command must store the scene data before command
 * is called, and command pushes lua_ret_ as its one result.
 */
using UnityEngine;
using System.Collections.Generic;

public class LuaSceneSetCharaLookOffCommand
{
    private SceneLuaCommandData scene_data_ = null;
    private System.Collections.IEnumerator enumerator_ = null;
    private bool lua_ret_ = false;

    public LuaSceneSetCharaLookOffCommand ()
    {
    }

    public UniLua.CSharpFunctionDelegate get_command(SceneLuaCommandData in_scene_data)
    {
        scene_data_ = in_scene_data;

        return command;
    }

    int command(UniLua.ILuaState in_lua)
    {
        // Only the first argument, the character id, is read, and only when no coroutine is
        // pending.
        if (enumerator_ == null)
        {
            int chara_id = 0;

            chara_id = in_lua.L_CheckInteger (1);

            enumerator_ = coroutine (chara_id);
            scene_data_.lua_ctrl.SetLuaCoroutine (enumerator_, reset);
        }

        in_lua.PushBoolean (lua_ret_);

        if (!lua_ret_)
        {
            reset ();
        }

        return 1;
    }

    System.Collections.IEnumerator coroutine(int in_chara_id)
    {
        lua_ret_ = true;
        scene_data_.scene_ctrl.SetCharaLookOff (scene_data_.screen_no, in_chara_id);
        end ();
        // yield break ends the iterator on its first step, so it yields nothing.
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
