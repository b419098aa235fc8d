/*
 * Owns the Lua-scripted state machines of a menu scene. At Start it registers its own Lua library
 * on the main Lua controller and, once LoadLuaAssetBundle calls back, starts the main machine.
 * Scripts can create more machines at run time, each with its own Lua controller on the same
 * GameObject, link them as parent and child, and end them by lib name. Every machine is kept in a
 * list of StateControllerData entries, and lookups search that list by lib name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniLua;

public class MenuStateCtrlManager : MonoBehaviour
{
    [SerializeField]
    private MenuStateController main_state_controller_;

    [SerializeField]
    private MenuMainBase main_;

    /// <summary>
    /// Name under which CreateStateController, EndStateController and SetParentController are
    /// published to Lua, both on the main Lua controller and on each created one.
    /// </summary>
    private string LIB_NAME = "MenuStateManager.cs";

    private List<StateControllerData> state_controller_list_ = new List<StateControllerData>();

    public MenuStateController main_state_controller { get { return main_state_controller_; } }

    //-------------------------------------------------------
    #region LUA用関数

    public int OpenLib(ILuaState lua)
    {
        NameFuncPair[] funcs = {
            new NameFuncPair("CreateStateController" , CreateStateController     ),
            new NameFuncPair("EndStateController"    , EndStateController        ),
            new NameFuncPair("SetParentController"   , SetParentController       ),
        };

        lua.L_NewLib(funcs);

        return 1;
    }

    private void Start()
    {
        main_.lua_controller_.AddLib(LIB_NAME, OpenLib);

        main_.lua_loader_.LoadLuaAssetBundle(LoadLuaCallBack);

        StateControllerData data = new StateControllerData();

        data.state_controller_ = main_state_controller_;
        data.lua_controller_ = main_.lua_controller_;

        // Listing the main machine lets sub machines name it as their parent through
        // SetParentController.
        state_controller_list_.Add(data);
    }

    private void LoadLuaCallBack()
    {
        // A start state left by NextSceneState in the previous scene is used once and then
        // cleared, so later starts fall back to the serialized start state.
        if (GameSystem.instance.data_system.data_param.start_state_name_ != string.Empty)
        {
            main_state_controller_.StartStateMachine(GameSystem.instance.data_system.data_param.start_state_name_);
            GameSystem.instance.data_system.data_param.start_state_name_ = string.Empty;
        }
        else
        {
            main_state_controller_.StartStateMachine();
        }
    }

    public int CreateStateController(ILuaState lua)
    {
        string lib_name    = lua.L_CheckString(1);
        string start_state = lua.L_CheckString(2);

        MenuStateController     state_controller = gameObject.AddComponent<MenuStateController>();
        LuaCallScriptController lua_controller   = gameObject.AddComponent<LuaCallScriptController>();

        // The new controller shares the main loader and gets this manager's and MenuUIManager's
        // libraries, so the new machine's scripts can call them too.
        lua_controller.loader_ = main_.lua_loader_;

        lua_controller.AddLib(LIB_NAME, OpenLib);

        GetComponent<MenuUIManager>().SetLib(lua_controller);

        // Set before StartStateMachine, since that call registers the machine's library under this
        // name, and lookups match on it.
        state_controller.lib_name_ = lib_name;

        state_controller.SetLuaController(lua_controller);

        state_controller.StartStateMachine(start_state);

        StateControllerData data = new StateControllerData();

        data.state_controller_ = state_controller;
        data.lua_controller_   = lua_controller;

        state_controller_list_.Add(data);

        return 1;
    }

    public int EndStateController(ILuaState lua)
    {
        string lib_name = lua.L_CheckString(1);

        StateControllerData data = GetStateController(lib_name);
        data.state_controller_.EndStateMachine();

        // EndStateMachine destroys only the state controller, so its Lua controller is destroyed
        // here.
        Destroy(data.lua_controller_);

        state_controller_list_.Remove(data);

        return 1;
    }

    public int SetParentController(ILuaState lua)
    {
        string lib_name = lua.L_CheckString(1);
        string parent_name = lua.L_CheckString(2);

        MenuStateController state_controller = GetStateController(lib_name).state_controller_;
        MenuStateController parent_controller = GetStateController(parent_name).state_controller_;

        state_controller.SetParent(parent_controller);

        return 1;
    }

    #endregion

    //-------------------------------------------------------

    public StateControllerData GetStateController(string lib_name)
    {
        // A linear search where the earliest entry wins if lib names repeat; a miss logs a warning
        // and returns null.
        foreach(StateControllerData data in state_controller_list_)
        {
            if (data.state_controller_.lib_name_ == lib_name)
            {
                return data;
            }
        }

        Debug.LogWarning("StateMachine( [" + lib_name + "] was not found!");
        return null;
    }

    public void SetEndSceneCoroutine(Func<System.Collections.IEnumerator> coroutine)
    {
        // Only the main machine gets these hooks, and its EndFadeWait runs them before switching
        // scenes.
        main_state_controller_.end_scene_coroutine_ = coroutine;
    }

    public void SetEndSceneCallBack(Action call_back)
    {
        main_state_controller_.end_scene_call_back_ = call_back;
    }
}

/// <summary>
/// Pairs a machine with the Lua controller that runs its scripts, so the two can be found and
/// destroyed together.
/// </summary>
[Serializable]
public class StateControllerData
{
    public MenuStateController state_controller_;
    public LuaCallScriptController lua_controller_;
}
