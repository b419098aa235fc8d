/*
 * Lets a Lua scene script load an item model by calling one function repeatedly. The first call
 * reads the arguments and starts an outer coroutine, which registers an inner one that starts the
 * load and waits for the scene controller's is_end. Each call returns lua_ret_, true until end
 * clears it.
 */
using System.Collections;
using UnityEngine;
using UniLua;

///<summary>
///アイテムデータDL
///</summary>
public class LuaSceneDownLoadItemCommand
{
    /// <summary>
    /// Loads item item_id (argument 1) at position 2-4, rotation 5-7 and scale 8-10, polled until
    /// the scene controller reports the load ended.
    /// </summary>
    private SceneLuaCommandData scene_data_;
    private IEnumerator enumerator_;
    private bool lua_ret_ = true;
    private bool is_download_;

    /// <summary>
    /// Downloads by default; the protected constructor lets a subclass pass false so the item is
    /// only loaded.
    /// </summary>
    public LuaSceneDownLoadItemCommand() : this(true)
    {
    }

    protected LuaSceneDownLoadItemCommand(bool in_is_download)
    {
        is_download_ = in_is_download;
    }

    public CSharpFunctionDelegate get_command(SceneLuaCommandData in_scene_data)
    {
        scene_data_ = in_scene_data;
        return command;
    }

    private int command(ILuaState in_lua)
    {
        // Only the first call of a run reads the ten arguments and starts the coroutines.
        if (enumerator_ == null)
        {
            int item_id = in_lua.L_CheckInteger(1);
            Vector3 pos = new Vector3(System.Convert.ToSingle(in_lua.L_CheckNumber(2)), System.Convert.ToSingle(in_lua.L_CheckNumber(3)), System.Convert.ToSingle(in_lua.L_CheckNumber(4)));
            Vector3 rot = new Vector3(System.Convert.ToSingle(in_lua.L_CheckNumber(5)), System.Convert.ToSingle(in_lua.L_CheckNumber(6)), System.Convert.ToSingle(in_lua.L_CheckNumber(7)));
            Vector3 scl = new Vector3(System.Convert.ToSingle(in_lua.L_CheckNumber(8)), System.Convert.ToSingle(in_lua.L_CheckNumber(9)), System.Convert.ToSingle(in_lua.L_CheckNumber(10)));

            enumerator_ = coroutine(item_id, pos, rot, scl);
            scene_data_.lua_ctrl.SetLuaCoroutine(enumerator_, reset, true);
        }

        in_lua.PushBoolean(lua_ret_);
        // After the run ends, this call returns false and drops the enumerator, so the next call
        // starts over.
        if (lua_ret_ == false)
        {
            reset();
        }

        return 1;
    }

    private IEnumerator coroutine(int in_item_id, Vector3 in_pos, Vector3 in_rot, Vector3 in_scl)
    {
        // Clears the false value a previous run left behind.
        lua_ret_ = true;
        scene_data_.lua_ctrl.SetLuaCoroutine(commandCoroutine(in_item_id, in_pos, in_rot, in_scl), end, true);

        while (lua_ret_)
        {
            yield return null;
        }
    }

    private IEnumerator commandCoroutine(int in_item_id, Vector3 in_pos, Vector3 in_rot, Vector3 in_scl)
    {
        // Unlike the character load, no wave id is passed.
        scene_data_.scene_ctrl.loadItemModel(scene_data_.screen_no, in_item_id, in_pos, in_rot, in_scl, is_download_);
        while (!scene_data_.scene_ctrl.is_end)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Passed to SetLuaCoroutine with the inner coroutine; clearing the flag lets the outer loop
    /// finish.
    /// </summary>
    public void end()
    {
        lua_ret_ = false;
    }

    public void reset()
    {
        enumerator_ = null;
    }
}
