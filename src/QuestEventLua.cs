/*
 * Plain holder for one quest event Lua script's state, with no behaviour of its own: load and init
 * flags, scene and id numbers, a name, the LuaScript, five integer function references and two
 * command data objects, each exposed through a get/set property.
 */
using UnityEngine;
using LuaInterface;

public class QuestEventLua {

    //-------------------------
    private bool is_load_ = false;
    private bool is_init_ = false;
    //------------------------

    //------------------------------
    private LuaScript lua_script_ = null;

    /// <summary>
    /// scene_no, id and the five ref_ values start at -1 and keep it until a caller sets them.
    /// </summary>
    private int scene_no_ = -1;
    private int lua_id_ = -1;
    private string lua_name_ = string.Empty;

    private int ref_quest_event_make_ = -1;
    private int ref_quest_event_download_ = -1;
    private int ref_quest_event_load_ = -1;
    private int ref_quest_event_init_ = -1;
    private int ref_quest_event_loop_ = -1;

    /// <summary>
    /// Both command data objects are created with the holder, so their getters return an object
    /// unless a caller assigns null.
    /// </summary>
    private SceneLuaCommandData scene_command_data_ = new SceneLuaCommandData();

    private AdventureLuaCommandData adv_command_data_ = new AdventureLuaCommandData();
    //--------------------------------




    public bool is_load
    {
        get { return is_load_; }
        set { is_load_ = value; }
    }

    public bool is_init
    {
        get { return is_init_; }
        set { is_init_ = value; }
    }

    public int scene_no
    {
        get { return scene_no_; }
        set { scene_no_ = value; }
    }

    public int id
    {
        get { return lua_id_; }
        set { lua_id_ = value; }
    }


    public string name
    {
        get { return lua_name_; }
        set { lua_name_ = value; }
    }

    //LuaScript
    public LuaScript lua_script
    {
        get { return lua_script_; }
        set { lua_script_ = value; }
    }

    //LuaFunction
    public int ref_quest_event_make
    {
        get { return ref_quest_event_make_; }
        set { ref_quest_event_make_ = value; }
    }

    public int ref_quest_event_download
    {
        get { return ref_quest_event_download_; }
        set { ref_quest_event_download_ = value; }
    }

    public int ref_quest_event_load
    {
        get { return ref_quest_event_load_; }
        set { ref_quest_event_load_ = value; }
    }

    public int ref_quest_event_init
    {
        get { return ref_quest_event_init_; }
        set { ref_quest_event_init_ = value; }
    }

    public int ref_quest_event_loop
    {
        get { return ref_quest_event_loop_; }
        set { ref_quest_event_loop_ = value; }
    }

    //LuaCommand
    public SceneLuaCommandData scene_command_data
    {
        get { return scene_command_data_; }
        set { scene_command_data_ = value; }
    }

    public AdventureLuaCommandData adv_command_data
    {
        get { return adv_command_data_; }
        set { adv_command_data_ = value; }
    }
}
