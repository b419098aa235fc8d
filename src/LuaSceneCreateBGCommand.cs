/*
 * Returns a Lua-callable function. On its first call it registers a one-step coroutine with
 * scene_data_.lua_ctrl. Each call pushes one boolean to Lua: true while the command is pending,
 * false once the coroutine has run end(). It performs no loading itself.
 */
using System.Collections;
using UnityEngine;
using UniLua;

///<summary>
///<param name="bgModelPath">BG読み込み（受け側で表示設定をする）</param>
///</summary>
public class LuaSceneCreateBGCommand
{
    private SceneLuaCommandData scene_data_;
    private IEnumerator enumerator_;
    private bool lua_ret_ = true;
    public CSharpFunctionDelegate get_command(SceneLuaCommandData in_scene_data)
    {
        scene_data_ = in_scene_data;
        return command;
    }

    private int command(ILuaState in_lua)
    {
        if (enumerator_ == null)
        {
            enumerator_ = coroutine();
            scene_data_.lua_ctrl.SetLuaCoroutine(enumerator_, reset, true);
        }

        in_lua.PushBoolean(lua_ret_);
        // A false result clears enumerator_, so the next Lua call registers a fresh coroutine.
        if (lua_ret_ == false)
        {
            reset();
        }

        return 1;
    }

    private IEnumerator coroutine()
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
