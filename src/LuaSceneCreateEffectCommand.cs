/*
 * Supplies a Lua function with the same pending/done protocol as the other create commands. The
 * first call registers a coroutine that only sets lua_ret_ false via end(), and each call pushes
 * lua_ret_ as its single result.
 */
using System.Collections;
using UniLua;

///<summary>
///<param name="effect_type">エフェクトタイプ</param>
///</summary>
public class LuaSceneCreateEffectCommand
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
        if (lua_ret_ == false)
        {
            reset();
        }

        // Exactly one value is returned to Lua: the boolean pushed above.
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
