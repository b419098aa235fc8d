/*
 * Runs a scene's Lua script and exposes the engine's scene commands to it. AdventureLuaCtrl asks
 * the asset loader for two texts, a shared common script and the scene script, and hands each to
 * AdventureLua through the LoadLua and InitLua callbacks. AdventureLua keeps one LuaScript state.
 * It registers the "adv" command table built by AdventureLuaCommandData and stores handles to the
 * script's adv_make, adv_download, adv_load, adv_init and adv_loop functions. The controller's
 * coroutines then call those functions once per frame until each returns true. Command classes
 * such as LuaAdvBGDownloadCommand report true to Lua while their engine coroutine is pending and
 * false once it has ended.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLua;


/***********************************************************/
/// <summary>
/// 拠点とLua処理をわける.
/// </summary>
/***********************************************************/
public class AdventureLua
{
    /// <summary>
    /// Created by Init, and every Init replaces it with a fresh state, dropping anything loaded
    /// before. Init must therefore run before LoadLua and InitLua.
    /// </summary>
    private LuaScript lua_script_;

    /// <summary>
    /// Handles to the script's entry functions, filled in by InitLua. They stay -1 until then.
    /// After a later Init they still point into the old state until InitLua runs again.
    /// </summary>
    private int ref_adv_make_ = -1;
    private int ref_adv_download_ = -1;
    private int ref_adv_load_ = -1;
    private int ref_adv_init_ = -1;
    private int ref_adv_loop_ = -1;

    /// <summary>
    /// One shared object that every registered command is bound to. Through it the commands reach
    /// the Lua controller and the scene controller when they run.
    /// </summary>
    private AdventureLuaCommandData adv_command_data_ = new AdventureLuaCommandData();

    public AdventureLua()
    {
    }

    /****************************************************************/
    /// <summary>
    /// 初期化.
    /// </summary>
    /****************************************************************/
    public void Init()
    {
        // Fresh state for each load, so a scene reload never sees globals from the previous
        // script.
        lua_script_ = new LuaScript();
        lua_script_.Init();
    }

    /****************************************************************/
    /// <summary>
    /// Lua読み込み.
    /// </summary>
    /// <param name="in_lua_ctrl">LUAコントローラー. </param>
    /// <param name="in_text">テキスト. </param>
    /****************************************************************/
    public void LoadLua(LuaScriptCtrl in_lua_ctrl, AdventureCtrl in_adventure_ctrl, string in_text)
    {
        // Load lua.
        lua_script_.LoadLua(in_text);
        // Executes the chunk so its top-level definitions exist. Unlike InitLua, it opens no
        // library and stores no handles.
        lua_script_.CallLua();
    }

    /****************************************************************/
    /// <summary>
    /// Lua初期化.
    /// </summary>
    /// <param name="in_lua_ctrl">LUAコントローラー. </param>
    /// <param name="in_text">テキスト. </param>
    /****************************************************************/
    public void InitLua(LuaScriptCtrl in_lua_ctrl, AdventureCtrl in_adventure_ctrl, string in_text)
    {
        // Load lua.
        lua_script_.LoadLua(in_text);
        lua_script_.CallLua();
        // The commands keep a reference to adv_command_data_, not to the controllers. Setting
        // lua_ctrl and adventure_ctrl below, after the library is opened, still reaches every
        // command, because each command reads them at call time.
        lua_script_.OpenLibs("adv", adv_command_data_.OpenLib);
        // The functions are looked up after CallLua, so any of them defined by this text already
        // exist. Anything not yet defined in the state is not guaranteed a valid handle.
        ref_adv_make_ = lua_script_.StoreMethod("adv_make");
        ref_adv_download_ = lua_script_.StoreMethod("adv_download");
        ref_adv_load_ = lua_script_.StoreMethod("adv_load");
        ref_adv_init_ = lua_script_.StoreMethod("adv_init");
        ref_adv_loop_ = lua_script_.StoreMethod("adv_loop");
        // 通し番号.
        adv_command_data_.screen_no = 0;
        // Luaコントローラー.
        adv_command_data_.lua_ctrl = in_lua_ctrl;
        // 拠点コントローラー.
        adv_command_data_.adventure_ctrl = in_adventure_ctrl;
        lua_script_.InitLua();
    }

    /****************************************************************/
    /// <summary>
    /// make Lua呼び出し.
    /// </summary>
    /// <return> true: まで. </return>
    /****************************************************************/
    public bool make()
    {
        // loadCoroutine calls this every frame until it returns true, then moves on to load and
        // then init.
        return lua_script_.CallMethod(ref_adv_make_, null);
    }

    /****************************************************************/
    /// <summary>
    /// Donwload Lua呼び出し.
    /// </summary>
    /// <return> true: まで. </return>
    /****************************************************************/
    public bool download()
    {
        return lua_script_.CallMethod(ref_adv_download_, null);
    }

    /****************************************************************/
    /// <summary>
    /// Load Lua呼び出し.
    /// </summary>
    /// <return> true: まで. </return>
    /****************************************************************/
    public bool load()
    {
        return lua_script_.CallMethod(ref_adv_load_, null);
    }

    /****************************************************************/
    /// <summary>
    /// init Lua呼び出し.
    /// </summary>
    /// <return> true: まで. </return>
    /****************************************************************/
    public bool init()
    {
        return lua_script_.CallMethod(ref_adv_init_, null);
    }

    /****************************************************************/
    /// <summary>
    /// loop Lua呼び出し.
    /// </summary>
    /// <return> true: まで. </return>
    /****************************************************************/
    public bool loop()
    {
        // playCoroutine calls this every frame. True ends playback.
        return lua_script_.CallMethod(ref_adv_loop_, null);
    }
}


/***********************************************************/
/// <summary>
/// 拠点Luaから呼ばれるコマンドをまとめる.
/// </summary>
/***********************************************************/
public class AdventureLuaCommandData
{
    // Luaコントローラー.
    private LuaScriptCtrl lua_ctrl_;
    // 拠点コントローラー.
    private AdventureCtrl adventure_ctrl_;
    /// <summary>
    /// One instance per command for the lifetime of this data. Each command's pending coroutine and
    /// result flag therefore persist between successive Lua calls of the same name.
    /// </summary>
    private LuaAdvMessageDownLoadCommand adv_message_download_ = new LuaAdvMessageDownLoadCommand();
    private LuaAdvMessageLoadCommand adv_message_load_ = new LuaAdvMessageLoadCommand();
    private LuaAdvMessageDownLoadCsvCommand adv_message_download_csv_ = new LuaAdvMessageDownLoadCsvCommand();
    private LuaAdvMessageLoadCsvCommand adv_message_load_csv_ = new LuaAdvMessageLoadCsvCommand();
    private LuaAdvFigureDownLoadCommand adv_figure_download_ = new LuaAdvFigureDownLoadCommand();
    private LuaAdvFigureLoadCommand adv_figure_load_ = new LuaAdvFigureLoadCommand();
    private LuaAdvWaitCommand adv_wait_ = new LuaAdvWaitCommand();
    private LuaAdvWindowOpenCommand adv_window_open_ = new LuaAdvWindowOpenCommand();
    private LuaAdvWindowCloseCommand adv_window_close_ = new LuaAdvWindowCloseCommand();
    private LuaAdvResetMessageCommand adv_reset_message_ = new LuaAdvResetMessageCommand();
    private LuaAdvInitSelectCommand adv_init_select_ = new LuaAdvInitSelectCommand();
    private LuaAdvSetSelectCommand adv_set_select_ = new LuaAdvSetSelectCommand();
    private LuaAdvShowSelectCommand adv_show_select_ = new LuaAdvShowSelectCommand();
    private LuaAdvWaitSelectCommand adv_wait_select_ = new LuaAdvWaitSelectCommand();
    private LuaAdvGetSelectCommand adv_get_select_ = new LuaAdvGetSelectCommand();
    private LuaAdvShowMessageCommand adv_show_message_ = new LuaAdvShowMessageCommand();
    private LuaAdvWaitMessageCommand adv_wait_message_ = new LuaAdvWaitMessageCommand();
    private LuaAdvEndMessageCommand adv_end_message_ = new LuaAdvEndMessageCommand();
    private LuaAdvBalloonOpenCommand adv_balloon_open_ = new LuaAdvBalloonOpenCommand();
    private LuaAdvBalloonCloseCommand adv_balloon_close_ = new LuaAdvBalloonCloseCommand();
    private LuaAdvResetBalloonCommand adv_reset_balloon_ = new LuaAdvResetBalloonCommand();
    private LuaAdvShowBalloonCommand adv_show_balloon_ = new LuaAdvShowBalloonCommand();
    private LuaAdvWaitBalloonCommand adv_wait_balloon_ = new LuaAdvWaitBalloonCommand();
    private LuaAdvEndBalloonCommand adv_end_balloon_ = new LuaAdvEndBalloonCommand();
    private LuaAdvBalloonPosCommand adv_balloon_pos_ = new LuaAdvBalloonPosCommand();
    private LuaAdvBalloonRotCommand adv_balloon_rot_ = new LuaAdvBalloonRotCommand();
    private LuaAdvFigureTypeCommand adv_figure_type_ = new LuaAdvFigureTypeCommand();
    private LuaAdvFigurePlayCommand adv_figure_play_ = new LuaAdvFigurePlayCommand();
    private LuaAdvFigureInCommand adv_figure_in_ = new LuaAdvFigureInCommand();
    private LuaAdvFigureOutCommand adv_figure_out_ = new LuaAdvFigureOutCommand();
    private LuaAdvFigureColCommand adv_figure_col_ = new LuaAdvFigureColCommand();
    private LuaAdvFigureColChangeCommand adv_figure_col_change_ = new LuaAdvFigureColChangeCommand();
    private LuaAdvFigureFlipCommand adv_figure_flip_ = new LuaAdvFigureFlipCommand();
    private LuaAdvFigurePosCommand adv_figure_pos_ = new LuaAdvFigurePosCommand();
    private LuaAdvFigureMoveCommand adv_figure_move_ = new LuaAdvFigureMoveCommand();
    private LuaAdvFigureDepthCommand adv_figure_depth_ = new LuaAdvFigureDepthCommand();
    private LuaAdvFigureMouthPlay adv_figure_mouth_play_ = new LuaAdvFigureMouthPlay();
    private LuaAdvFigureMouthStop adv_figure_mouth_stop_ = new LuaAdvFigureMouthStop();
    private LuaAdvFigureMouthStopWait adv_figure_mouth_stop_wait_ = new LuaAdvFigureMouthStopWait();
    private LuaAdvFigureMouthVoicePlay adv_figure_mouth_voice_play_ = new LuaAdvFigureMouthVoicePlay();
    private LuaAdvFigureMouthVoiceStop adv_figure_mouth_voice_stop_ = new LuaAdvFigureMouthVoiceStop();
    private LuaAdvFigureMouthVoiceStopWait adv_figure_mouth_voice_stop_wait_ = new LuaAdvFigureMouthVoiceStopWait();
    private LuaAdvFadeInCommand adv_fade_in_ = new LuaAdvFadeInCommand();
    private LuaAdvFadeOutCommand adv_fade_out_ = new LuaAdvFadeOutCommand();
    private LuaAdvFadeWaitCommand adv_fade_wait_ = new LuaAdvFadeWaitCommand();
    private LuaAdvCameraShakeCommand adv_camera_shake_ = new LuaAdvCameraShakeCommand();
    private LuaAdvBGDownloadCommand adv_bg_download_ = new LuaAdvBGDownloadCommand();
    private LuaAdvBGLoadCommand adv_bg_load_ = new LuaAdvBGLoadCommand();
    private LuaAdvBGModelDownloadCommand adv_bg_model_download_ = new LuaAdvBGModelDownloadCommand();
    private LuaAdvBGModelLoadCommand adv_bg_model_load_ = new LuaAdvBGModelLoadCommand();
    private LuaAdvSetBGCommand adv_set_bg_ = new LuaAdvSetBGCommand();
    private LuaAdvSetBGSubCommand adv_set_bg_sub_ = new LuaAdvSetBGSubCommand();
    private LuaAdvShakeBGCommand adv_shake_bg_ = new LuaAdvShakeBGCommand();
    private LuaAdvShakeBGSubCommand adv_shake_bg_sub_ = new LuaAdvShakeBGSubCommand();
    private LuaAdvSetBGModelCommand adv_set_bg_model_ = new LuaAdvSetBGModelCommand();
    private LuaAdvSetBGModelSubCommand adv_set_bg_model_sub_ = new LuaAdvSetBGModelSubCommand();
    private LuaAdvCameraCrossCommand adv_camera_cross_ = new LuaAdvCameraCrossCommand();
    private LuaAdvBGMDownloadCommand adv_bgm_download_ = new LuaAdvBGMDownloadCommand();
    private LuaAdvBGMLoadCommand adv_bgm_load_ = new LuaAdvBGMLoadCommand();
    private LuaAdvPlaySECommand adv_play_se_ = new LuaAdvPlaySECommand();
    private LuaAdvVoiceLoadCommand adv_voice_load_ = new LuaAdvVoiceLoadCommand();
    private LuaAdvPlayBGMCommand adv_play_bgm_ = new LuaAdvPlayBGMCommand();
    private LuaAdvStopBGMCommand adv_stop_bgm_ = new LuaAdvStopBGMCommand();
    private LuaAdvFadeBGMInCommand adv_fade_bgm_in_ = new LuaAdvFadeBGMInCommand();
    private LuaAdvFadeBGMOutCommand adv_fade_bgm_out_ = new LuaAdvFadeBGMOutCommand();
    private LuaAdvFlashCommand adv_flash_ = new LuaAdvFlashCommand();

    // 通し番号（擬似的な処理に使用）.
    private int screen_no_ = -1;

    public AdventureLuaCommandData()
    {
    }

    /****************************************************************/
    /// <summary>
    /// LUAコントローラー.
    /// </summary>
    /// <value>コントローラー.</value>
    /****************************************************************/
    public LuaScriptCtrl lua_ctrl
    {
        set { lua_ctrl_ = value; }
        get { return lua_ctrl_; }
    }

    /****************************************************************/
    /// <summary>
    /// 拠点コントローラー.
    /// </summary>
    /// <value>コントローラー.</value>
    /****************************************************************/
    public AdventureCtrl adventure_ctrl
    {
        set { adventure_ctrl_ = value; }
        get { return adventure_ctrl_; }
    }

    /****************************************************************/
    /// <summary>
    /// 通し番号（擬似的な処理に使用）.
    /// </summary>
    /// <value>通し番号.</value>
    /****************************************************************/
    public int screen_no
    {
        // Starts at -1, and InitLua sets it to 0 before the script's init runs.
        set { screen_no_ = value; }
        get { return screen_no_; }
    }

    /****************************************************************/
    /// <summary>
    /// Luaへのコマンド登録.
    /// </summary>
    /****************************************************************/
    public int OpenLib(ILuaState lua)
    {
        // Each get_command(this) binds the command to this data object and returns its delegate.
        // The string in each pair is the name a script uses to call it.
        var lib = new[]
        {
            // フェード.
            new NameFuncPair("fade_in", adv_fade_in_.get_command(this)),
            new NameFuncPair("fade_out", adv_fade_out_.get_command(this)),
            new NameFuncPair("fade_wait", adv_fade_wait_.get_command(this)),

            // コントロールコマンド
            new NameFuncPair("wait", adv_wait_.get_command(this)),

            // キャラ関連.
            new NameFuncPair("figure_download", adv_figure_download_.get_command(this)),
            new NameFuncPair("figure_load", adv_figure_load_.get_command(this)),

            // 背景関連.
            new NameFuncPair("bg_download", adv_bg_download_.get_command(this)),
            new NameFuncPair("bg_load", adv_bg_load_.get_command(this)),

            // 背景モデル.
            new NameFuncPair("bg_model_download", adv_bg_model_download_.get_command(this)),
            new NameFuncPair("bg_model_load", adv_bg_model_load_.get_command(this)),

            // キャラ表示.
            new NameFuncPair("figure_type", adv_figure_type_.get_command(this)),
            new NameFuncPair("figure_play", adv_figure_play_.get_command(this)),
            new NameFuncPair("figure_in", adv_figure_in_.get_command(this)),
            new NameFuncPair("figure_out", adv_figure_out_.get_command(this)),
            new NameFuncPair("figure_col", adv_figure_col_.get_command(this)),
            new NameFuncPair("figure_col_change", adv_figure_col_change_.get_command(this)),
            new NameFuncPair("figure_flip", adv_figure_flip_.get_command(this)),
            new NameFuncPair("figure_pos", adv_figure_pos_.get_command(this)),
            new NameFuncPair("figure_move", adv_figure_move_.get_command(this)),
            new NameFuncPair("figure_depth", adv_figure_depth_.get_command(this)),
            new NameFuncPair("figure_mouth_play", adv_figure_mouth_play_.get_command(this)),
            new NameFuncPair("figure_mouth_stop", adv_figure_mouth_stop_.get_command(this)),
            new NameFuncPair("figure_mouth_stop_wait", adv_figure_mouth_stop_wait_.get_command(this)),
            new NameFuncPair("figure_mouth_voice_play", adv_figure_mouth_voice_play_.get_command(this)),
            new NameFuncPair("figure_mouth_voice_stop", adv_figure_mouth_voice_stop_.get_command(this)),
            new NameFuncPair("figure_mouth_voice_stop_wait", adv_figure_mouth_voice_stop_wait_.get_command(this)),

            // メッセージ.
            new NameFuncPair("message_download", adv_message_download_.get_command(this)),
            new NameFuncPair("message_load", adv_message_load_.get_command(this)),
            new NameFuncPair("message_download_csv", adv_message_download_csv_.get_command(this)),
            new NameFuncPair("message_load_csv", adv_message_load_csv_.get_command(this)),
            new NameFuncPair("reset_message", adv_reset_message_.get_command(this)),
            new NameFuncPair("init_select", adv_init_select_.get_command(this)),
            new NameFuncPair("set_select", adv_set_select_.get_command(this)),
            new NameFuncPair("show_select", adv_show_select_.get_command(this)),
            new NameFuncPair("wait_select", adv_wait_select_.get_command(this)),
            new NameFuncPair("get_select", adv_get_select_.get_command(this)),
            new NameFuncPair("window_open", adv_window_open_.get_command(this)),
            new NameFuncPair("window_close", adv_window_close_.get_command(this)),
            new NameFuncPair("show_message", adv_show_message_.get_command(this)),
            new NameFuncPair("wait_message", adv_wait_message_.get_command(this)),
            new NameFuncPair("end_message", adv_end_message_.get_command(this)),

            // 吹き出し.
            new NameFuncPair("reset_balloon", adv_reset_balloon_.get_command(this)),
            new NameFuncPair("balloon_open", adv_balloon_open_.get_command(this)),
            new NameFuncPair("balloon_close", adv_balloon_close_.get_command(this)),
            new NameFuncPair("show_balloon", adv_show_balloon_.get_command(this)),
            new NameFuncPair("wait_balloon", adv_wait_balloon_.get_command(this)),
            new NameFuncPair("balloon_pos", adv_balloon_pos_.get_command(this)),
            new NameFuncPair("balloon_rot", adv_balloon_rot_.get_command(this)),
            new NameFuncPair("end_balloon", adv_end_balloon_.get_command(this)),

            // 演出.
            new NameFuncPair("camera_shake", adv_camera_shake_.get_command(this)),
            new NameFuncPair("camera_cross", adv_camera_cross_.get_command(this)),
            new NameFuncPair("set_bg", adv_set_bg_.get_command(this)),
            new NameFuncPair("set_bg_sub", adv_set_bg_sub_.get_command(this)),
            new NameFuncPair("shake_bg", adv_shake_bg_.get_command(this)),
            new NameFuncPair("shake_bg_sub", adv_shake_bg_sub_.get_command(this)),
            new NameFuncPair("set_bg_model", adv_set_bg_model_.get_command(this)),
            new NameFuncPair("set_bg_model_sub", adv_set_bg_model_sub_.get_command(this)),

            // BGM.
            new NameFuncPair("bgm_download", adv_bgm_download_.get_command(this)),
            new NameFuncPair("bgm_load", adv_bgm_load_.get_command(this)),
            new NameFuncPair("play_se", adv_play_se_.get_command(this)),

            // 効果音.
            new NameFuncPair("voice_load", adv_voice_load_.get_command(this)),
            new NameFuncPair("play_bgm", adv_play_bgm_.get_command(this)),
            new NameFuncPair("stop_bgm", adv_stop_bgm_.get_command(this)),
            new NameFuncPair("fade_bgm_in", adv_fade_bgm_in_.get_command(this)),
            new NameFuncPair("fade_bgm_out", adv_fade_bgm_out_.get_command(this)),

            // フラッシュ.
            new NameFuncPair("flash", adv_flash_.get_command(this)),
        };

        // Builds a new table from the name/function pairs and pushes it on the Lua stack.
        lua.L_NewLib(lib);

        // Tells Lua that one value is returned: the library table just pushed.
        return 1;
    }
}


/***********************************************************/
/// <summary>
/// 拠点.
/// </summary>
/***********************************************************/
public class AdventureLuaCtrl : LuaScriptCtrl, IAdventureControll
{
    /// <summary>
    /// is_load_ stays false until loadCoroutine's init phase returns true. is_end_ starts true and
    /// is false only while playCoroutine runs, so callers can poll both.
    /// </summary>
    private bool is_load_ = false;                  /// ロードが完了したか.
    private bool is_end_ = true;                   /// 終了したかどうか.

    // 拠点コントローラー.
    [SerializeField]
    private AdventureCtrl adventure_ctrl_;

    // メッセージコントローラー.
    [SerializeField]
    private MessageCtrl message_ctrl_;

    // 拠点Lua.
    private AdventureLua adventure_lua_ = new AdventureLua();

    public bool is_load
    {
        get
        {
            return is_load_;
        }
    }

    public bool is_end
    {
        get
        {
            return is_end_;
        }
    }

    public AdventureCtrl adventure_ctrl
    {
        set { adventure_ctrl_ = value; }
        get { return adventure_ctrl_; }
    }

    public MessageCtrl message_ctrl
    {
        set { message_ctrl_ = value; }
        get { return message_ctrl_; }
    }

    /// <summary>
    /// Both accessors forward to adventure_ctrl_, so it must be assigned, in the inspector or
    /// through the setter, before they are used.
    /// </summary>
    public BgCtrl bg_ctrl
    {
        get { return adventure_ctrl_.bg_ctrl; }
    }

    public FigureCtrl figure_ctrl
    {
        get { return adventure_ctrl_.figure_ctrl; }
    }

    /****************************************************************/
    /// <summary>
    /// ロードのためのコルーチン.
    /// </summary>
    /// <param name="in_scene_no"> シーンの番号.</param>
    /// <param name="in_file_path"> ファイルパス.</param>
    /// <param name="in_file_name"> ファイル名.</param>
    /****************************************************************/
    private IEnumerator loadCoroutine(int in_scene_no, string in_file_path, string in_file_name)
    {
        // Cleared first so anyone polling is_load sees "not ready" for the whole reload.
        is_load_ = false;

        message_ctrl_.init(0, "UIMain", 2, true);
        // The menu's retire button is routed to the scene controller for the duration of this
        // scene.
        message_ctrl_.menu_button.callBack_retire = adventure_ctrl_.OnRetire;

        // 拠点Lua初期化.
        adventure_lua_.Init();

        // ロード処理.
        var assets_data_load = GameSystem.instance.assets_data_load;
        // Two texts are loaded. The common script goes to LoadLua, which only runs it. The scene
        // text goes to InitLua, which also opens the adv library and stores the entry-function
        // handles.
        AssetsDataLoad.AssetsData[] data_list =
        {
            // 共通Lua.
            new AssetsDataLoad.AssetsData
            {
                path = "data/story/",
                name = "adv_common.txt",
                is_platform = false,
                callback = LoadLua
            },
            // シーンのメッセージ.
            new AssetsDataLoad.AssetsData
            {
                path = in_file_path,
                name = in_file_name,
                is_platform = false,
                callback = InitLua
            }
        };

        // ロード開始.
        foreach (var data in data_list)
        {
            // Each load runs as its own coroutine, so both texts download concurrently and their
            // callbacks fire as each completes.
            StartCoroutine(assets_data_load.loadText(data));
        }

        // ロード待機.
        yield return null;
        // Waits one frame, then checks every entry each frame. It leaves only when all entries
        // report is_end; one unfinished entry keeps the loop going.
        while (true)
        {
            bool is_load = true;
            foreach (var data in data_list)
            {
                if (!data.is_end)
                {
                    is_load = false;
                }
            }
            if (is_load)
            {
                break;
            }

            yield return null;
        }

        // make Luaを何かしら終了するまで呼ぶ.
        while (true)
        {
            // The three phases run strictly in order. Each is called once per frame until it
            // returns true; for example, a make that returns false, false, true spends three
            // frames here before load is first called.
            if (adventure_lua_.make())
            {
                break;
            }

            yield return null;
        }

        // ロード Luaを何かしら終了するまで呼ぶ.
        while (true)
        {
            if (adventure_lua_.load())
            {
                break;
            }

            yield return null;
        }

        // init Luaを初期化が終了するまで呼ぶ.
        while (true)
        {
            if (adventure_lua_.init())
            {
                break;
            }

            yield return null;
        }

        // Set only after init has returned true, so play should be started only once is_load is
        // true.
        is_load_ = true;
        yield return null;

    }

    /****************************************************************/
    /// <summary>
    /// シーン進行のためのコルーチン.
    /// </summary>
    /// <param name="in_scene_no">シーンの番号.</param>
    /****************************************************************/
    private IEnumerator playCoroutine(int in_scene_no)
    {
        // Marks playback as running. The flag is set back to true one frame after the loop ends.
        is_end_ = false;
        // Lua再生.
        while (true)
        {
            // loop is checked before skip. If the script finishes on the same frame the user
            // skips, playback ends through the normal path.
            if (adventure_lua_.loop())
            {
                break;
            }
            // A skip from the message controller ends playback even though the script's loop has
            // not returned true.
            if (message_ctrl_.is_skip)
            {
                break;
            }

            yield return null;
        }
        // One extra frame passes before is_end_ is raised, so anything else reacting to the final
        // frame runs before callers see the end.
        yield return null;
        is_end_ = true;
    }

    /****************************************************************/
    /// <summary>
    /// Luaのロード.
    /// </summary>
    /// <param name="in_data">テキスト. </param>
    /****************************************************************/
    public void LoadLua(AssetsDataLoad.AssetsData in_data)
    {
        // Load lua.
        adventure_lua_.LoadLua(this, adventure_ctrl_, in_data.text);
    }

    /****************************************************************/
    /// <summary>
    /// Luaの初期化.
    /// </summary>
    /// <param name="in_data">テキスト. </param>
    /****************************************************************/
    public void InitLua(AssetsDataLoad.AssetsData in_data)
    {
        // init lua.
        adventure_lua_.InitLua(this, adventure_ctrl_, in_data.text);
    }

    /****************************************************************/
    /// <summary>
    /// 拠点のロード.
    /// </summary>
    /// <param name="in_scene_no">シーンの番号.</param>
    /// <param name="in_file_path">ファイルパス.</param>
    /// <param name="in_file_name">ファイル名.</param>
    /****************************************************************/
    public void load(int in_scene_no, string in_file_path, string in_file_name)
    {
        // Starts the coroutine and returns at once. Completion is signalled only through is_load.
        StartCoroutine(loadCoroutine(in_scene_no, in_file_path, in_file_name));
    }

    /****************************************************************/
    /// <summary>
    /// 拠点の再生.
    /// </summary>
    /// <param name="in_scene_no">シーンの番号.</param>
    /****************************************************************/
    public void play(int in_scene_no)
    {
        StartCoroutine(playCoroutine(in_scene_no));
    }
}

/****************************************************************/
/// <summary>
/// 背景ダウンロードコマンド.
/// </summary>
/****************************************************************/
public class LuaAdvBGDownloadCommand
{
    /// <summary>
    /// Bound once by get_command and used on every later call to reach the controllers.
    /// </summary>
    private AdventureLuaCommandData adv_data_;
    /// <summary>
    /// Non-null while a request is in progress. While it is set, further calls from Lua do not
    /// start new work and only report progress.
    /// </summary>
    private System.Collections.IEnumerator enumerator_ = null;
    AdventureBGDownloadCommand adv_command_ = new AdventureBGDownloadCommand();

    /// <summary>
    /// Value pushed back to Lua: true while the engine command is pending, false once end has
    /// fired.
    /// </summary>
    private bool lua_ret_ = true;

    public LuaAdvBGDownloadCommand()
    {
    }

    // コマンド.
    public CSharpFunctionDelegate get_command(AdventureLuaCommandData in_adv_data)
    {
        // Returns the private method as the delegate Lua will call.
        adv_data_ = in_adv_data;
        return command; 
    }

    /// <summary>
    /// Lua calls this repeatedly with the background name. Trace: the first call finds no
    /// enumerator, reads argument 1 (a non-string raises a Lua error), creates the wrapper and
    /// hands it to the Lua controller with reset as its callback. It pushes true. Later calls push
    /// true until end sets lua_ret_ false. The next call then pushes false and clears the
    /// enumerator, so a following call begins a new request.
    /// </summary>
    private int command(ILuaState in_lua)
    {
        if (enumerator_ == null)
        {
            //　引数1のチェック.
            string bg_name = in_lua.L_CheckString(1);
            // コルーチン作成
            enumerator_ = coroutine(bg_name);
            // コルーチンセット.
            adv_data_.lua_ctrl.SetLuaCoroutine(enumerator_, reset, false);
        }

        // 返却値.
        in_lua.PushBoolean(lua_ret_);
        // 強制的に最後にする場合処理.
        if (lua_ret_ == false)
        {
            // 通常枠.
            reset();
        }

        //　返却値の数を返す.
        return 1;
    }

    /// <summary>
    /// Wrapper that restarts the result flag, launches the engine's download coroutine with end as
    /// its callback, and stays alive until that callback has fired.
    /// </summary>
    private System.Collections.IEnumerator coroutine(string in_bg_name)
    {
        lua_ret_ = true;
        // The engine command receives the scene controller and the name. Its completion is
        // reported only through end.
        adv_data_.lua_ctrl.SetLuaCoroutine(adv_command_.coroutine(adv_data_.adventure_ctrl, in_bg_name), end, true);
        while (true)
        {
            if (lua_ret_ == false)
            {
                break;
            }
            yield return null;
        }

    }

    // 処理の終了.
    public void end()
    {
        // Finish signal. It is seen by the wrapper's loop and by the next command call, which
        // returns false to Lua.
        lua_ret_ = false;
    }

    // リセットコールバック.
    public void reset()
    {
        // Clearing the enumerator lets the next call read fresh arguments and start a new request.
        enumerator_ = null;
    }
}


/****************************************************************/
/// <summary>
/// 背景ロードコマンド.
/// </summary>
/****************************************************************/
public class LuaAdvBGLoadCommand
{
    private AdventureLuaCommandData adv_data_;
    private System.Collections.IEnumerator enumerator_ = null;

    AdventureBGLoadCommand adv_command_ = new AdventureBGLoadCommand();

    private bool lua_ret_ = true;

    public LuaAdvBGLoadCommand()
    {
    }

    // コマンド.
    public CSharpFunctionDelegate get_command(AdventureLuaCommandData in_adv_data)
    {
        adv_data_ = in_adv_data;
        return command;
    }

    /// <summary>
    /// Same call protocol as LuaAdvBGDownloadCommand, but it drives AdventureBGLoadCommand instead
    /// of the download command.
    /// </summary>
    private int command(ILuaState in_lua)
    {
        if (enumerator_ == null)
        {
            //　Luaからの引数取得.
            string bg_name = in_lua.L_CheckString(1);
            // コルーチン作成
            enumerator_ = coroutine(bg_name);
            // コルーチンセット.
            adv_data_.lua_ctrl.SetLuaCoroutine(enumerator_, reset, false);
        }

        // 返却値.
        in_lua.PushBoolean(lua_ret_);
        // 強制的に最後にする場合処理.
        if (lua_ret_ == false)
        {
            // 通常枠.
            reset();
        }

        //　返却値の数を返す.
        return 1;
    }

    private System.Collections.IEnumerator coroutine(string in_bg_name)
    {
        lua_ret_ = true;
        adv_data_.lua_ctrl.SetLuaCoroutine(adv_command_.coroutine(adv_data_.adventure_ctrl, in_bg_name), end, true);
        while (true)
        {
            if (lua_ret_ == false)
            {
                break;
            }
            yield return null;
        }

    }

    // 処理の終了.
    public void end()
    {
        lua_ret_ = false;
    }

    // リセットコールバック.
    public void reset()
    {
        enumerator_ = null;
    }
}
