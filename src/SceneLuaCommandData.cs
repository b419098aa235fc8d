/*
 * Holds the context shared by the scene Lua commands and publishes all of them to Lua as one
 * library. Each command is a single long-lived object, and its get_command receives this instance.
 * For example, set_item_rot reads lua_ctrl, scene_ctrl and screen_no from this instance when it
 * runs, not when OpenLib builds the table. Because one command object serves every call of its Lua
 * name, any state it keeps between calls is shared by all of those calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneLuaCommandData
{
    /// <summary>
    /// Coroutine runner that commands hand their coroutines to; it must be assigned before Lua
    /// calls a command that uses it.
    /// </summary>
    private LuaScriptCtrl					lua_ctrl_;
    /// <summary>
    /// Scene controller the commands act on; set_item_rot calls SetItemRot on it and then polls its
    /// is_end.
    /// </summary>
    private QuestSceneCtrl				    scene_ctrl_;

    /// <summary>
    /// Registered as download_chara and load_chara.
    /// </summary>
    private LuaSceneDownLoadCharaCommand    scene_download_chara_ = new LuaSceneDownLoadCharaCommand();
    private LuaSceneLoadCharaCommand        scene_load_chara_ = new LuaSceneLoadCharaCommand();

    /// <summary>
    /// Registered as download_item, load_item, set_item_pos, set_item_rot and set_item_open.
    /// </summary>
    private LuaSceneDownLoadItemCommand     scene_download_item_ = new LuaSceneDownLoadItemCommand();
    private LuaSceneLoadItemCommand         scene_load_item_ = new LuaSceneLoadItemCommand();
    private LuaSceneSetItemPosCommand       scene_set_item_pos_ = new LuaSceneSetItemPosCommand();
    private LuaSceneSetItemRotCommand       scene_set_item_rot_ = new LuaSceneSetItemRotCommand();
    private LuaSceneSetItemOpenCommand      scene_set_item_open_ = new LuaSceneSetItemOpenCommand();


    /// <summary>
    /// Registered as create_chara near the end of the table; the fields after it map to
    /// set_chara_pos, set_chara_rot and so on.
    /// </summary>
    private LuaSceneCreateCharaCommand      scene_create_chara_ = new LuaSceneCreateCharaCommand();
    private LuaSceneSetCharaPosCommand      scene_set_chara_pos_ = new LuaSceneSetCharaPosCommand();
    private LuaSceneSetCharaRotCommand      scene_set_chara_rot_ = new LuaSceneSetCharaRotCommand();
    private LuaSceneSetCharaSclCommand      scene_set_chara_scl_ = new LuaSceneSetCharaSclCommand();
    private LuaSceneSetCharaMoveCommand     scene_set_chara_move_ = new LuaSceneSetCharaMoveCommand();
    private LuaSceneSetCharaMoveRotCommand  scene_set_chara_move_rot_ = new LuaSceneSetCharaMoveRotCommand();
    private LuaSceneSetCharaMotionCommand   scene_set_chara_motion_ = new LuaSceneSetCharaMotionCommand();
    private LuaSceneSetCharaFaceCommand     scene_set_chara_face_ = new LuaSceneSetCharaFaceCommand();
    private LuaSceneSetCharaFaceCheekCommand scene_set_chara_face_cheek_ = new LuaSceneSetCharaFaceCheekCommand();

    /// <summary>
    /// Registered as set_chara_move_rot_wait and set_chara_motion_wait.
    /// </summary>
    private LuaSceneSetCharaMoveRotWaitCommand     scene_set_chara_move_rot_wait_ = new LuaSceneSetCharaMoveRotWaitCommand();
    private LuaSceneSetCharaMotionWaitCommand      scene_set_chara_motion_wait_ = new LuaSceneSetCharaMotionWaitCommand();



    /// <summary>
    /// Each target, eye-look and look field maps to the Lua name formed from its own name; for
    /// example, scene_set_chara_eye_look_pos_ becomes set_chara_eye_look_pos.
    /// </summary>
    private LuaSceneSetCharaPosTargetCommand scene_set_chara_pos_target_ = new LuaSceneSetCharaPosTargetCommand();
    private LuaSceneSetCharaRotTargetCommand scene_set_chara_rot_target_ = new LuaSceneSetCharaRotTargetCommand();
    private LuaSceneSetCharaRotTargetWaitCommand scene_set_chara_rot_target_wait_ = new LuaSceneSetCharaRotTargetWaitCommand();
    private LuaSceneSetCharaEyeLookCommand scene_set_chara_eye_look_ = new LuaSceneSetCharaEyeLookCommand();
    private LuaSceneSetCharaEyeLookPosCommand scene_set_chara_eye_look_pos_ = new LuaSceneSetCharaEyeLookPosCommand();
    private LuaSceneSetCharaEyeLookRotCommand scene_set_chara_eye_look_rot_ = new LuaSceneSetCharaEyeLookRotCommand();
    private LuaSceneSetCharaEyeLookOffCommand scene_set_chara_eye_look_off_ = new LuaSceneSetCharaEyeLookOffCommand();

    private LuaSceneSetCharaLookCommand      scene_set_chara_look_ = new LuaSceneSetCharaLookCommand();
    private LuaSceneSetCharaLookPosCommand   scene_set_chara_look_pos_ = new LuaSceneSetCharaLookPosCommand();
    private LuaSceneSetCharaLookRotCommand   scene_set_chara_look_rot_ = new LuaSceneSetCharaLookRotCommand();
    private LuaSceneSetCharaLookOffCommand   scene_set_chara_look_off_ = new LuaSceneSetCharaLookOffCommand();

    /// <summary>
    /// Registered as set_chara_icon_on, set_chara_icon_off and set_chara_icon_time.
    /// </summary>
    private LuaSceneSetCharaIconOnCommand    scene_set_chara_icon_on_ = new LuaSceneSetCharaIconOnCommand();
    private LuaSceneSetCharaIconOffCommand   scene_set_chara_icon_off_ = new LuaSceneSetCharaIconOffCommand();
    private LuaSceneSetCharaIconTimeCommand  scene_set_chara_icon_time_ = new LuaSceneSetCharaIconTimeCommand();

    /// <summary>
    /// download_bg, load_bg, set_bg and set_bg_scroll sit together in the table, while create_bg is
    /// listed at its end with create_chara and create_effect.
    /// </summary>
    private LuaSceneDownLoadBGCommand        scene_download_bg_ = new LuaSceneDownLoadBGCommand();
    private LuaSceneLoadBGCommand            scene_load_bg_ = new LuaSceneLoadBGCommand();
    private LuaSceneCreateBGCommand          scene_create_bg_ = new LuaSceneCreateBGCommand();
    private LuaSceneSetBGCommand             scene_set_bg_ = new LuaSceneSetBGCommand();
    private LuaSceneSetBGScrollCommand       scene_set_bg_scroll_ = new LuaSceneSetBGScrollCommand();
    
    /// <summary>
    /// Registered as popup_open and popup_wait.
    /// </summary>
    private LuaScenePopupOpenCommand			scene_popup_open_ = new LuaScenePopupOpenCommand();
    private LuaScenePopupWaitCommand			scene_popup_wait_ = new LuaScenePopupWaitCommand();

    /// <summary>
    /// Registered as create_effect, the last entry of the table.
    /// </summary>
    private LuaSceneCreateEffectCommand      scene_create_effect_ = new LuaSceneCreateEffectCommand();


    /// <summary>
    /// Scene index that commands pass to QuestSceneCtrl, which uses it to index scene_list_. At -1
    /// that List index throws ArgumentOutOfRangeException, so it must be set to 0 or 1 before such
    /// a command runs.
    /// </summary>
    private int                              screen_no_ = -1;
    /// <summary>
    /// Wave index kept for the commands; stays -1 until assigned.
    /// </summary>
    private int                              wave_id_ = -1;

    /// <summary>
    /// Plain get and set with no checks; a null value is accepted and only fails once a command
    /// uses it.
    /// </summary>
    public LuaScriptCtrl lua_ctrl
    {
        get {
            return lua_ctrl_;
        }
        set {
            lua_ctrl_ = value;
        }
    }

    public QuestSceneCtrl scene_ctrl
    {
        get {
            return scene_ctrl_;
        }
        set {
            scene_ctrl_ = value;
        }
    }


    public int screen_no {
        get {
            return screen_no_;
        }
        set {
            screen_no_ = value;
        }
    }

    public int wave_id {
        get {
            return wave_id_;
        }
        set {
            wave_id_ = value;
        }
    }

    /// <summary>
    /// Builds the name-to-function table and has L_NewLib turn it into a new Lua table. Calling it
    /// again builds another table, but that table is backed by the same command objects, because
    /// get_command is called on the existing fields.
    /// </summary>
    public int OpenLib( UniLua.ILuaState lua )
    {
        // Each get_command call hands this instance to its command and returns a delegate bound to
        // that command; the string is the name Lua scripts call.
        var define_list = new UniLua.NameFuncPair[] {

                                new UniLua.NameFuncPair( "download_chara",scene_download_chara_.get_command( this ) ),
                                new UniLua.NameFuncPair( "load_chara",    scene_load_chara_.get_command( this ) ),

                                new UniLua.NameFuncPair( "download_item",scene_download_item_.get_command( this ) ),
                                new UniLua.NameFuncPair( "load_item",    scene_load_item_.get_command( this ) ),
                                new UniLua.NameFuncPair( "set_item_pos",    scene_set_item_pos_.get_command( this ) ),
                                new UniLua.NameFuncPair( "set_item_rot",    scene_set_item_rot_.get_command( this ) ),
                                new UniLua.NameFuncPair( "set_item_open",    scene_set_item_open_.get_command( this ) ),

                                new UniLua.NameFuncPair( "set_chara_pos",scene_set_chara_pos_.get_command( this ) ),
                                new UniLua.NameFuncPair( "set_chara_rot",scene_set_chara_rot_.get_command( this ) ),
                                new UniLua.NameFuncPair( "set_chara_scl",scene_set_chara_scl_.get_command( this ) ),
                                new UniLua.NameFuncPair( "set_chara_face",scene_set_chara_face_.get_command( this ) ),
                                new UniLua.NameFuncPair( "set_chara_face_cheek",scene_set_chara_face_cheek_.get_command( this ) ),
                                new UniLua.NameFuncPair( "set_chara_motion",scene_set_chara_motion_.get_command( this ) ),

                                new UniLua.NameFuncPair( "set_chara_motion_wait",scene_set_chara_motion_wait_.get_command( this ) ),
                                new UniLua.NameFuncPair( "set_chara_move",scene_set_chara_move_.get_command( this ) ),
                                new UniLua.NameFuncPair( "set_chara_move_rot",scene_set_chara_move_rot_.get_command( this ) ),
                                new UniLua.NameFuncPair( "set_chara_move_rot_wait",scene_set_chara_move_rot_wait_.get_command( this ) ),

                                new UniLua.NameFuncPair( "set_chara_pos_target",scene_set_chara_pos_target_.get_command( this ) ),
                                new UniLua.NameFuncPair( "set_chara_rot_target",scene_set_chara_rot_target_.get_command( this ) ),
                                new UniLua.NameFuncPair( "set_chara_rot_target_wait",scene_set_chara_rot_target_wait_.get_command( this ) ),
                                new UniLua.NameFuncPair( "set_chara_eye_look",scene_set_chara_eye_look_.get_command( this ) ),
                                new UniLua.NameFuncPair( "set_chara_eye_look_pos",scene_set_chara_eye_look_pos_.get_command( this ) ),
                                new UniLua.NameFuncPair( "set_chara_eye_look_rot",scene_set_chara_eye_look_rot_.get_command( this ) ),
                                new UniLua.NameFuncPair( "set_chara_eye_look_off",scene_set_chara_eye_look_off_.get_command( this ) ),
                                new UniLua.NameFuncPair( "set_chara_look",scene_set_chara_look_.get_command( this ) ),
                                new UniLua.NameFuncPair( "set_chara_look_pos",scene_set_chara_look_pos_.get_command( this ) ),
                                new UniLua.NameFuncPair( "set_chara_look_rot",scene_set_chara_look_rot_.get_command( this ) ),
                                new UniLua.NameFuncPair( "set_chara_look_off",scene_set_chara_look_off_.get_command( this ) ),
                                
                                new UniLua.NameFuncPair( "set_chara_icon_on",scene_set_chara_icon_on_.get_command( this ) ),
                                new UniLua.NameFuncPair( "set_chara_icon_off",scene_set_chara_icon_off_.get_command( this ) ),
                                new UniLua.NameFuncPair( "set_chara_icon_time",scene_set_chara_icon_time_.get_command( this ) ),

                                new UniLua.NameFuncPair( "download_bg",scene_download_bg_.get_command( this ) ),
                                new UniLua.NameFuncPair( "load_bg",scene_load_bg_.get_command( this ) ),
                                
                                new UniLua.NameFuncPair( "set_bg",scene_set_bg_.get_command( this ) ),
                                new UniLua.NameFuncPair( "set_bg_scroll",scene_set_bg_scroll_.get_command( this ) ),

                                new UniLua.NameFuncPair( "popup_open",scene_popup_open_.get_command( this ) ),
                                new UniLua.NameFuncPair( "popup_wait",scene_popup_wait_.get_command( this ) ),

                                new UniLua.NameFuncPair( "create_chara",scene_create_chara_.get_command( this ) ),
                                new UniLua.NameFuncPair( "create_bg",scene_create_bg_.get_command( this ) ),
                                new UniLua.NameFuncPair( "create_effect", scene_create_effect_.get_command(this))
                          };
        // L_NewLib leaves the new library table on top of the Lua stack.
        lua.L_NewLib( define_list );
        // Returns 1 so that the library table is the single value handed back to Lua.
        return 1;
    }
}
