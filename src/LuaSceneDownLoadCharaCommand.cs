/*
 * Lets a Lua scene script load a character model by calling one function repeatedly. The first
 * call reads the arguments and starts an outer coroutine, which registers an inner coroutine that
 * starts the load and waits for the scene controller's is_end. Each call returns lua_ret_, which
 * stays true while the work runs.
 */
using System.Collections;
using UnityEngine;
using UniLua;

///<summary>
///キャラデータDL
///</summary>
public class LuaSceneDownLoadCharaCommand
{
    /// <summary>
    /// Loads the model of party slot chara_id (argument 1) at position 2-4, rotation 5-7 and
    /// scale 8-10, polled until the scene controller reports the load ended.
    /// </summary>
    private SceneLuaCommandData scene_data_;
    private IEnumerator enumerator_;
    private bool lua_ret_ = true;
    private bool is_download_;

    /// <summary>
    /// Downloads by default; the protected constructor lets a subclass pass false so the model is
    /// only loaded.
    /// </summary>
    public LuaSceneDownLoadCharaCommand() : this(true)
    {
    }

    protected LuaSceneDownLoadCharaCommand(bool in_is_download)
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
        // A null enumerator means no load is running, so only the first call of a run reads
        // arguments; later calls just report the flag.
        if (enumerator_ == null)
        {
            int chara_id = in_lua.L_CheckInteger(1);
            // L_CheckNumber returns doubles, which are narrowed to float for Vector3; a missing or
            // non-number argument fails the check.
            Vector3 pos = new Vector3(System.Convert.ToSingle(in_lua.L_CheckNumber(2)), System.Convert.ToSingle(in_lua.L_CheckNumber(3)), System.Convert.ToSingle(in_lua.L_CheckNumber(4)));
            Vector3 rot = new Vector3(System.Convert.ToSingle(in_lua.L_CheckNumber(5)), System.Convert.ToSingle(in_lua.L_CheckNumber(6)), System.Convert.ToSingle(in_lua.L_CheckNumber(7)));
            Vector3 scl = new Vector3(System.Convert.ToSingle(in_lua.L_CheckNumber(8)), System.Convert.ToSingle(in_lua.L_CheckNumber(9)), System.Convert.ToSingle(in_lua.L_CheckNumber(10)));

            enumerator_ = coroutine(pos, rot, scl, chara_id);
            scene_data_.lua_ctrl.SetLuaCoroutine(enumerator_, reset, true);
        }

        in_lua.PushBoolean(lua_ret_);
        // Once the run has ended, this call returns false and drops the enumerator, so the
        // script's next call starts a new load.
        if (lua_ret_ == false)
        {
            reset();
        }

        return 1;
    }

    private IEnumerator coroutine(Vector3 in_pos, Vector3 in_rot, Vector3 in_scl, int in_chara_id)
    {
        // Clears the false value a previous run left behind.
        lua_ret_ = true;
        scene_data_.lua_ctrl.SetLuaCoroutine(commandCoroutine(in_pos, in_rot, in_scl, in_chara_id), end, true);

        while (lua_ret_)
        {
            yield return null;
        }
    }

    private IEnumerator commandCoroutine(Vector3 in_pos, Vector3 in_rot, Vector3 in_scl, int in_chara_id)
    {
        scene_data_.scene_ctrl.loadCharaModel(scene_data_.screen_no, scene_data_.wave_id, in_pos, in_rot, in_scl, in_chara_id, is_download_);
        // The controller's coroutine clears is_end in its first step, which has run by now.
        while (!scene_data_.scene_ctrl.is_end)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Handed to SetLuaCoroutine with the inner coroutine; clearing the flag ends the outer loop
    /// and makes the next call return false.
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
