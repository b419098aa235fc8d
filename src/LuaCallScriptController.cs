/*
 * Drives one LuaScript from a MonoBehaviour: LoadScript picks a script by name from loader_'s
 * list, runs it and stores the method names collected beforehand, while calls and library
 * registrations are passed through to the LuaScript.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniLua;

public class LuaCallScriptController : MonoBehaviour {

    public MenuLuaScriptLoader loader_;
    List<string> method_name_list_ = new List<string>();
    LuaScript lua_script_ = new LuaScript();

    public void LoadScript( string script_path )
    {
        // Each entry whose name matches is run in a fresh Lua state, and the last match wins;
        // method names and libraries must be added before this call, because both are applied
        // while the script loads.
        foreach (var lua in loader_.lua_list_)
        {
            if (lua.name == script_path)
            {
                lua_script_.CreateLua(lua.text);
                InitLuaMethod();
            }
        }
    }

    public void AddMethod(List<string> method_name)
    {
        // Replaces the stored names rather than extending them.
        method_name_list_.Clear();
        foreach (var name in method_name)
        {
            method_name_list_.Add(name);
        }
    }

    public void AddMethod(string method_name)
    {
        method_name_list_.Add(method_name);
    }

    public void ClearMethod()
    {
        method_name_list_.Clear();
    }

    public void CallMethod(string method_name, List<string> argument = null)
    {
        lua_script_.CallMethod(method_name, argument);
    }

    public void CallMethod(int funcRef, List<string> argument = null)
    {
        lua_script_.CallMethod(funcRef, argument);
    }

    public void AddLib(string lib_name, CSharpFunctionDelegate open_lib_function)
    {
        lua_script_.AddLib(lib_name, open_lib_function);
    }

    public void ClearLib()
    {
        lua_script_.ClearLib();
    }

    void InitLuaMethod()
    {
        foreach (var name in method_name_list_)
        {
            lua_script_.StoreMethod(name);
        }
    }
}
