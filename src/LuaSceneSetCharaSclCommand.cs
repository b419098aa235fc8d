/*
 * Lets a Lua script set a character's scale from three numbers, calling the scene controller's
 * SetCharaScl inside a coroutine registered with lua_ctrl. command reads (id, x, y, z) only while
 * no coroutine is pending and pushes lua_ret_ back to Lua.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LuaSceneSetCharaSclCommand
{
    private SceneLuaCommandData scene_data_ = null;
    private System.Collections.IEnumerator enumerator_ = null;
    private bool lua_ret_ = false;

    public LuaSceneSetCharaSclCommand ()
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
			// The initial Vector3.one is always replaced by arguments 2 to 4. For example, (4, 2,
			// 2, 2) passes (2, 2, 2).
			Vector3 scl = Vector3.one;

            chara_id = in_lua.L_CheckInteger (1);
			scl = new Vector3(
					System.Convert.ToSingle(in_lua.L_CheckNumber(2)), 
					System.Convert.ToSingle(in_lua.L_CheckNumber(3)), 
					System.Convert.ToSingle(in_lua.L_CheckNumber(4))
			);

			enumerator_ = coroutine(scl, chara_id);
            scene_data_.lua_ctrl.SetLuaCoroutine (enumerator_, reset);
        }

        in_lua.PushBoolean (lua_ret_);

        if (!lua_ret_)
        {
            reset ();
        }

        return 1;
    }

	System.Collections.IEnumerator coroutine(Vector3 in_scl, int in_chara_id)
    {
		// end() clears the flag before the yield, so it is true only while SetCharaScl runs.
		lua_ret_ = true;
		scene_data_.scene_ctrl.SetCharaScl (scene_data_.screen_no, in_scl, in_chara_id);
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
