/*
 * Lua-callable command that loads a background map model for the scene and tells Lua whether it is
 * still pending. On the first call, command reads either a map name with eight numeric camera
 * arguments or a quest map id resolved through the resources data, then registers an outer
 * coroutine with lua_ctrl. That coroutine registers commandCoroutine, passing end as its callback;
 * commandCoroutine calls loadBGModel and waits for scene_ctrl.is_end. The outer loop spins until
 * lua_ret_ is false, which only end sets, so Lua receives true until then.
 */
using System.Collections;
using UnityEngine;
using UniLua;

///<summary>
///背景データDL
///</summary>
public class LuaSceneDownLoadBGCommand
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
            //チェック
            string type_name = in_lua.L_TypeName(1);
            int quest_map_id = 0;
            string map_name = string.Empty;
            Vector3 camera_pos = Vector3.zero;
            Vector3 camera_rot = Vector3.zero;
            float camera_filed = 0.0f;
            // A string first argument means explicit values: map name, camera position (arguments
            // 2 to 4), rotation (5 to 7) and field value (8), each Lua number converted to float.
            if (type_name == "string")
            {
                map_name = in_lua.L_CheckString(1);
                camera_pos = new Vector3(System.Convert.ToSingle(in_lua.L_CheckNumber(2)), System.Convert.ToSingle(in_lua.L_CheckNumber(3)), System.Convert.ToSingle(in_lua.L_CheckNumber(4)));
                camera_rot = new Vector3(System.Convert.ToSingle(in_lua.L_CheckNumber(5)), System.Convert.ToSingle(in_lua.L_CheckNumber(6)), System.Convert.ToSingle(in_lua.L_CheckNumber(7)));
                camera_filed = System.Convert.ToSingle(in_lua.L_CheckNumber(8));
            }
            else if (type_name == "number")
            {
                // A number first argument is a quest map id, and the map name and camera settings
                // are taken from its ResourcesQuestMap record.
                quest_map_id = in_lua.L_CheckInteger(1);
                ResourcesDataSystem resource = GameSystem.instance.data_system.resources_data_system;
                ResourcesQuestMap map = resource.GerQuestMap(quest_map_id);
                map_name = map.map_name;
                camera_pos = map.camera_pos;
                camera_rot = map.camera_rot;
                camera_filed = map.camera_field;
            }
            else
            {
                // Any other type is only logged; the coroutine still starts, with an empty map
                // name and zero camera values.
                Debug.LogError("LuaSceneDownLoadBGCommand arg type Error!!");
            }

            enumerator_ = coroutine(map_name, camera_pos, camera_rot, camera_filed);
            scene_data_.lua_ctrl.SetLuaCoroutine(enumerator_, reset, true);
        }

        in_lua.PushBoolean(lua_ret_);
        if (lua_ret_ == false)
        {
            reset();
        }

        return 1;
    }

    private IEnumerator coroutine(string in_map_name, Vector3 in_camera_pos, Vector3 in_camera_rot, float in_camera_field)
    {
        lua_ret_ = true;
        scene_data_.lua_ctrl.SetLuaCoroutine(commandCoroutine(in_map_name, in_camera_pos, in_camera_rot, in_camera_field), end, true);

        // Holds the command pending until end() runs for commandCoroutine and clears lua_ret_.
        while (true)
        {
            if (lua_ret_ == false)
            {
                break;
            }
            yield return null;
        }
    }

    private IEnumerator commandCoroutine(string in_map_name, Vector3 in_camera_pos, Vector3 in_camera_rot, float in_camera_field)
    {
        scene_data_.scene_ctrl.loadBGModel(scene_data_.screen_no
            , scene_data_.wave_id
            , in_map_name
            , in_camera_pos
            , in_camera_rot
            , in_camera_field
            , true
        );

        // Yields once per frame after the load request until scene_ctrl reports is_end.
        while (true)
        {
            if (scene_data_.scene_ctrl.is_end == true)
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
