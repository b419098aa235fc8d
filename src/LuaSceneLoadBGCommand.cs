/*
 * Lets a Lua scene script load a background map and set its camera by calling one function
 * repeatedly, and it never downloads, because the loader is passed false. The first call picks the
 * map and camera values and starts an outer coroutine. That coroutine registers an inner one,
 * which starts the load and waits for the scene controller's is_end. Each call returns lua_ret_,
 * true until end clears it.
 */
using System.Collections;
using UnityEngine;
using UniLua;

///<summary>
///背景データ読み込み
///</summary>
public class LuaSceneLoadBGCommand
{
    /// <summary>
    /// The download command's arguments (map name and camera values, or a quest map id), loading
    /// from data already downloaded; polled until loading ends.
    /// </summary>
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
            // These are defaults; both argument forms overwrite them.
            string map_name = string.Empty;
            Vector3 camera_pos = Vector3.zero;
            Vector3 camera_rot = Vector3.zero;
            float camera_field = 0.0f;
            // A number as argument 1 is a quest map id: the map name and all camera values come
            // from its resource record, and arguments 2 to 8 are not read.
            if (in_lua.L_TypeName(1) == "number")
            {
                ResourcesQuestMap map = GameSystem.instance.data_system.resources_data_system.GerQuestMap(in_lua.L_CheckInteger(1));
                map_name = map.map_name;
                camera_pos = map.camera_pos;
                camera_rot = map.camera_rot;
                camera_field = map.camera_field;
            }
            else
            {
                // Otherwise argument 1 is the map name, 2 to 4 the camera position, 5 to 7 its
                // rotation and 8 its field value.
                map_name = in_lua.L_CheckString(1);
                camera_pos = new Vector3(System.Convert.ToSingle(in_lua.L_CheckNumber(2)), System.Convert.ToSingle(in_lua.L_CheckNumber(3)), System.Convert.ToSingle(in_lua.L_CheckNumber(4)));
                camera_rot = new Vector3(System.Convert.ToSingle(in_lua.L_CheckNumber(5)), System.Convert.ToSingle(in_lua.L_CheckNumber(6)), System.Convert.ToSingle(in_lua.L_CheckNumber(7)));
                camera_field = System.Convert.ToSingle(in_lua.L_CheckNumber(8));
            }

            enumerator_ = coroutine(map_name, camera_pos, camera_rot, camera_field);
            scene_data_.lua_ctrl.SetLuaCoroutine(enumerator_, reset, true);
        }

        in_lua.PushBoolean(lua_ret_);
        // A false return also drops the enumerator, so the next call starts a new load.
        if (lua_ret_ == false)
        {
            reset();
        }

        return 1;
    }

    private IEnumerator coroutine(string in_map_name, Vector3 in_camera_pos, Vector3 in_camera_rot, float in_camera_field)
    {
        // Clears the false value a previous run left behind.
        lua_ret_ = true;
        scene_data_.lua_ctrl.SetLuaCoroutine(commandCoroutine(in_map_name, in_camera_pos, in_camera_rot, in_camera_field), end, true);

        while (lua_ret_)
        {
            yield return null;
        }
    }

    private IEnumerator commandCoroutine(string in_map_name, Vector3 in_camera_pos, Vector3 in_camera_rot, float in_camera_field)
    {
        scene_data_.scene_ctrl.loadBGModel(scene_data_.screen_no, scene_data_.wave_id, in_map_name, in_camera_pos, in_camera_rot, in_camera_field, false);
        while (!scene_data_.scene_ctrl.is_end)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Given to SetLuaCoroutine with the inner coroutine; clearing the flag ends the outer loop.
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
