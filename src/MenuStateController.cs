/*
 * Drives a menu screen as a Lua-scripted state machine. Each state is a script loaded into a
 * LuaCallScriptController. This class calls the script's Init, OnEnter, OnExit, NextCallback and
 * CancelCallback functions, and the script calls back through C# functions published under
 * lib_name_. A state change runs OnExit, then a coroutine that records the previous state, waits a
 * frame, loads the next script and runs Init and OnEnter. A scene change instead turns input off,
 * fades out, optionally shows loading tips, clears object pools, runs the end-of-scene hooks and
 * switches scenes. StartStateMachine needs lua_controller_ to be assigned first.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLua;

public class MenuStateController : MonoBehaviour
{
    // シーン終了時に行いたい処理
    public Func<IEnumerator> end_scene_coroutine_ = null;
    /// <summary>
    /// Plain callback run by EndFadeWait after end_scene_coroutine_ has finished and just before
    /// the scene is switched.
    /// </summary>
    public Action            end_scene_call_back_ = null;

    public MenuStateController parent_state_machine{ get { return parent_state_machine_; } }

    /// <summary>
    /// Set through SetParent; when present, EndStateMachine reports this controller's lib_name_ to
    /// it through NextCallback.
    /// </summary>
    private MenuStateController parent_state_machine_ = null;

    [SerializeField]
    private LuaCallScriptController lua_controller_;
    /// <summary>
    /// Name under which OpenLib's functions are registered with the Lua controller, and the key
    /// MenuStateCtrlManager searches on.
    /// </summary>
    public string lib_name_ = "MenuStateMachine.cs";

    private string now_state_ = string.Empty;
    /// <summary>
    /// Holds only one step of history: LoadState overwrites it with the state being left, so two
    /// BackState calls in a row return to the state where they started.
    /// </summary>
    private string last_state_ = string.Empty;

    [SerializeField]
    private string start_state_ = string.Empty;

    List<string> method_list_ = new List<string>();


    public void StartStateMachine()
    {
        // SetMethod also copies start_state_ into now_state_, so the first LoadState receives the
        // start state as its argument.
        SetMethod();

        lua_controller_.AddMethod(method_list_);
        // Lets the state scripts call NextState, NextScene and the other OpenLib functions under
        // lib_name_.
        lua_controller_.AddLib(lib_name_, OpenLib);

        StartCoroutine(LoadState(now_state_));
    }

    public void StartStateMachine(string start_state)
    {
        start_state_ = start_state;
        StartStateMachine();
    }

    public void EndStateMachine()
    {
        if (parent_state_machine_ != null)
        {
            // The parent's Lua NextCallback receives this controller's lib_name_ as its argument.
            parent_state_machine_.NextCallback(lib_name_);
        }

        // Removes only this component, not its GameObject or its Lua controller.
        Destroy(this);
    }

    public void SetLuaController(LuaCallScriptController lua_controller)
    {
        lua_controller_ = lua_controller;
    }

    public void SetParent(MenuStateController parent)
    {
        parent_state_machine_ = parent;
    }

    //-------------------------------------------------------
    #region LUA用関数

    public int NextState(ILuaState lua)
    {
        string next_state_name = lua.L_CheckString(1);

        // The leaving state's OnExit runs now, but the next script loads one frame later inside
        // LoadState.
        OnExit();

        StartCoroutine(LoadState(next_state_name));

        return 1;
    }

    public int BackState(ILuaState lua)
    {
        OnExit();

        StartCoroutine(LoadState(last_state_));

        return 1;
    }

    protected int GetLastStateName(ILuaState lua)
    {
        // Pushes one string, and the returned 1 hands it back to Lua.
        lua.PushString(last_state_);

        return 1;
    }

    public int PlaySE(ILuaState lua)
    {
        string se_name  = lua.L_CheckString(1);
        // Only the value 1 makes the sound loop; any other integer plays it once.
        int    is_loop  = lua.L_CheckInteger(2);

        GameSystem.instance.sound_ctrl.PlaySE(se_name, is_loop == 1);

        return 1;
    }

    public int StopSE(ILuaState lua)
    {
        string se_name = lua.L_CheckString(1);

        GameSystem.instance.sound_ctrl.StopSE(se_name);

        return 1;
    }

    public int HomeNextState(ILuaState lua)
    {
        string homeState = lua.L_CheckString(1);

        MenuMainBase.current_scene_main.GetComponent<HomeMain>().home_state_ctrl_.SetState(homeState);

        return 1;
    }

    public int NextSceneState(ILuaState lua)
    {
        string      scene_name  = lua.L_CheckString(1);
        string      state_name  = lua.L_CheckString(2);

        // Kept for the next scene: MenuStateCtrlManager.LoadLuaCallBack starts that scene's main
        // machine at this state and then clears it.
        GameSystem.instance.data_system.data_param.start_state_name_
            = state_name;

        OnExit();
        // Input stays off until EndFadeWait sets the buttons back to All.
        CleanupOnExit();

        StartCoroutine(EndFadeWait(scene_name));

        return 1;
    }

    public int NextScene(ILuaState lua)
    {
        string      scene_name  = lua.L_CheckString(1);

        // Without extra Lua arguments, mode and type both stay 0. The loading tips are then
        // skipped, and type 0 is passed instead of the overload's default of 200.
        int         mode        = 0;
        int         type  = 0;

        int top = lua.GetTop();

        // More than one argument means both mode and type are read, so a script that passes a mode
        // must also pass a type.
        if (top > 1)
        {
            mode        = lua.L_CheckInteger(2);
            type = lua.L_CheckInteger(3);   
        }

        return NextScene(scene_name, mode, type);
    }

    public int NextScene(string scene_name, int mode = 0, int type = 200)
    {
        OnExit();
        CleanupOnExit();

        StartCoroutine(EndFadeWait(scene_name, mode, type));

        return 0;
    }

    public int BackScene(ILuaState lua)
    {
        string scene_name   = GameSystem.instance.scene_ctrl.stack_scene.name_;
        // The defaults differ from NextScene: mode 1 shows the loading tips, and type 201 is
        // passed to them.
        int    mode         = 1;
		int    type  = 201;

        int top = lua.GetTop();

        if (top > 1)
        {
            // Mode and type are arguments 1 and 2 here, because BackScene takes no scene name.
            mode = lua.L_CheckInteger(1);
            type = lua.L_CheckInteger(2);
        }

        OnExit();
        CleanupOnExit();

        StartCoroutine(EndFadeWait(scene_name, mode, type));

        return 0;
    }

    #endregion

    //-------------------------------------------------------

    public void NextCallback(string argument = null)
    {
        // The Lua function of the same name receives exactly one argument, which may be null.
        List<string> argument_list = new List<string>();

        argument_list.Add(argument);

        lua_controller_.CallMethod("NextCallback", argument_list);
    }

    public void CancelCallback(string argument = null)
    {
        List<string> argument_list = new List<string>();

        argument_list.Add(argument);

        lua_controller_.CallMethod("CancelCallback", argument_list);
    }

    //-------------------------------------------------------
    #region protected関数

    // シーンチェンジ前に行いたい処理
    protected void CleanupOnExit()
    {
        ButtonSystem button_system = GameSystem.instance.button_system;

        button_system.state = ButtonState.Off;

        button_system.back_key.enabled = false;
    }
  
    protected IEnumerator LoadState(string state_name)
    {
        string load_state_name = string.Empty;

        // A name containing '/' is taken as a full path. Otherwise the new name replaces the file
        // name of now_state_ and keeps its folder and extension. For example, now_state_
        // 'Menu/Home/Top.lua' and the name 'Detail' give 'Menu/Home/' + 'Detail' + '.lua' =
        // 'Menu/Home/Detail.lua'.
        if (state_name.Contains("/"))
        {
            load_state_name = state_name;
        }
        else
        {
            string current_file_name
                = Path.GetFileNameWithoutExtension(now_state_);

            string current_dir_part
                = now_state_.Substring(0, now_state_.Length - Path.GetFileName(now_state_).Length);
            load_state_name = current_dir_part + state_name
                + now_state_.Substring(current_dir_part.Length + current_file_name.Length);
        }

        // Recorded before the load, so BackState and GetLastStateName see the state being left.
        last_state_ = now_state_;
        now_state_  = load_state_name;

        // Waits one frame after the caller's OnExit before the new script replaces the old one.
        yield return null;

        lua_controller_.LoadScript(load_state_name);

        Init();
        OnEnter();

        string current_scene_name = GameSystem.instance.scene_ctrl.current_scene.name_;

        // The tutorial system gets the scene name joined to the name as passed in, not the
        // resolved path; for example, scene 'Home' and 'Detail' give 'Home_Detail'.
        GameSystem.instance.tutorial_system.Call_OnCommunicationEnded(current_scene_name + "_" + state_name);
    }

    protected void SetMethod()
    {
        method_list_.Add("Init");
        method_list_.Add("OnEnter");
        method_list_.Add("Wait");
        method_list_.Add("OnExit");
        method_list_.Add("NextCallback");
        method_list_.Add("CancelCallback");

        now_state_ = start_state_;
    }

    protected int OpenLib(ILuaState lua)
    {
        NameFuncPair[] funcs = {
            new NameFuncPair("NextState"        , NextState         ),
            new NameFuncPair("BackState"        , BackState         ),
            new NameFuncPair("NextScene"        , NextScene         ),
			new NameFuncPair("BackScene"        , BackScene         ),
            new NameFuncPair("NextSceneState"   , NextSceneState    ),
            new NameFuncPair("GetLastStateName" , GetLastStateName  ),
            new NameFuncPair("PlaySE"           , PlaySE            ),
            new NameFuncPair("StopSE"           , StopSE            ),
            new NameFuncPair("HomeNextState"    , HomeNextState     ),
        };

        // Pushes a table of these nine functions; returning 1 hands that table to Lua as the
        // library.
        lua.L_NewLib(funcs);

        return 1;
    }

    #endregion

    //-------------------------------------------------------

    private void Init()
    {
        lua_controller_.CallMethod("Init", null);
    }

    private void OnEnter()
    {
        lua_controller_.CallMethod("OnEnter", null);
    }

    private void Wait()
    {
        lua_controller_.CallMethod("Wait", null);
    }

    private void OnExit()
    {
        lua_controller_.CallMethod("OnExit", null);
    }

    //-------------------------------------------------------

    IEnumerator EndFadeWait(string scene_name, int mode = 0, int type = 200)
    {
        // Polls once per frame until the fade reports that it has ended.
        Fade.instance.fade_out(0);
        while (true)
        {
            if (Fade.instance.is_end)
            {
                break;
            }
            yield return null;
        }

        // Mode 0 skips the loading tips. Any other mode plays them with the given type and waits
        // until they report that they are playing.
        if (mode != 0)
        {
            LoadingTipsCtrl loading_tips_ctrl = GameSystem.instance.loading_tips_ctrl;

            loading_tips_ctrl.play(Color.black, type, true);

            while (true)
            {
                if (loading_tips_ctrl.is_play)
                {
                    break;
                }

                yield return null;
            }
        }

        // Turns input back on after CleanupOnExit switched it off.
        GameSystem.instance.button_system.state = ButtonState.All;

        // Leaving for one of these four scenes also clears the Character and Adventure pools; the
        // Menu pool is cleared on every scene change.
        if (scene_name == "Menu_Mission"
         || scene_name == "Home"
         || scene_name == "Menu_Member"
        || scene_name == "Menu_Profile")
        {
            GameSystem.instance.pool_system.DespawnAll("Character");
            GameSystem.instance.pool_system.DespawnAll("Adventure");
        }

        GameSystem.instance.pool_system.DespawnAll("Menu");

        if (end_scene_coroutine_ != null)
        {
            // The coroutine is awaited before the callback runs, and both finish before setScene.
            yield return StartCoroutine(end_scene_coroutine_());
        }

        if (end_scene_call_back_ != null)
        {
            end_scene_call_back_();
        }

        GameSystem.instance.time_start_ = Time.realtimeSinceStartup;

        GameSystem.instance.scene_ctrl.setScene(scene_name, true);
    }
}
