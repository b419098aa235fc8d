/*
 * Holds a UniLua state that runs a script chunk returning a table of functions, and keeps registry
 * references to chosen functions so C# can call them by name or by reference. CreateLua builds a
 * fresh state, opens the standard libraries and every library added through AddLib, then runs the
 * chunk and leaves its returned table on top of the stack. StoreMethod reads fields from that
 * table, so it has to follow CreateLua while the table is still on top.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniLua;

public class LuaScript {

    public class MethodData
    {
        public int ref_;
        public string name_ = "";
    }

    public class LibData
    {
        public string lib_name_ = "";
        public CSharpFunctionDelegate open_lib_fanc_;
    }

    ILuaState lua_state_;
    List<MethodData> method_list_ = new List<MethodData>();
    List<LibData> lib_list_ = new List<LibData>();

    public ILuaState lua_state
    {
        get { return lua_state_; }
        set { lua_state_ = value; }
    }

    public void Init()
    {
        lua_state_ = LuaAPI.NewState();
        lua_state.L_OpenLibs();
        InitLuaLib();
    }

    public void CreateLua(string in_script_text)
    {
        Init();
        LoadLua(in_script_text);
        CallLua();
    }

    public void LoadLua(string in_script_text)
    {
        var status = lua_state_.L_LoadString(in_script_text);
        if (status != ThreadStatus.LUA_OK)
        {
            throw new Exception(lua_state_.ToString(-1));
        }
    }

    public void CallLua()
    {
        // Runs the chunk with no arguments and keeps all of its results; a load or run error is
        // rethrown with the Lua message, and the last result must be the function table.
        var status = lua_state_.PCall(0, -1, 0);
        if (status != ThreadStatus.LUA_OK)
        {
            throw new Exception(lua_state_.ToString(-1));
        }
        if (!lua_state_.IsTable(-1))
        {
            throw new Exception("framework main's return value is not a table");
        }
    }

    public void InitLua()
    {
        // Requires each stored library again, then pops one value off the stack.
        InitLuaLib();
        lua_state_.Pop(1);
    }

    public void CallMethod(string in_method_name, List<string> in_argument = null)
    {
        // Uses the first stored method whose name matches; with no match, an error is logged if
        // any methods are stored and a warning if none are.
        foreach (var method in method_list_)
        {
            if (method.name_ == in_method_name)
            {
                CallMethod(method.ref_, in_argument);
                return;
            }
        }
        if (method_list_.Count > 0)
        {
            Debug.LogError("There is no specified method!!");
        }
        else
        {
            Debug.LogWarning("There is no stored lua method...");
        }
    }

    public bool CallMethod(int in_ref, List<string> in_argument = null)
    {
        bool result = false;
        lua_state_.RawGetI(LuaDef.LUA_REGISTRYINDEX, in_ref);
        // engine is the stack slot of the fetched function; with arguments, the Traceback handler
        // is inserted there below the function, and without arguments the Insert leaves the stack
        // as it was.
        var engine = lua_state_.GetTop();

        int argc = 0;
        int argt = 0;
        if (in_argument != null)
        {
            foreach (var arg in in_argument)
            {
                lua_state_.PushString(arg);
                argt = lua_state_.GetTop();
                argc++;
            }
        }
        if (argc >= 1)
        {
            lua_state_.PushCSharpFunction(Traceback);
        }
        lua_state_.Insert(engine);
        // Exactly one result is requested; the handler slot is used only when at least one
        // argument was pushed.
        var error = lua_state_.PCall(argc, 1, argc >= 1 ? engine : 0);
        if(error != ThreadStatus.LUA_OK)
        {
            Debug.LogError(lua_state_.ToString(-1));
        }
        result = lua_state_.ToBoolean(-1);
        // Cleanup returns the stack to its height before the call: with arguments the result is
        // popped and the handler at engine is removed, and without arguments the result itself
        // sits at engine and is removed.
        if (argc >= 1)
        {
            lua_state_.Pop(1);
        }
        lua_state_.Remove(engine);
        return result;
    }

    public void AddLib(string in_name, CSharpFunctionDelegate in_function)
    {
        var lib_data = new LibData();
        lib_data.lib_name_ = in_name;
        lib_data.open_lib_fanc_ = in_function;
        lib_list_.Add(lib_data);
    }

    public void ClearLib()
    {
        // Only affects states created afterward; libraries already required stay open in the
        // current state.
        lib_list_.Clear();
    }

    public void InitLuaLib()
    {
        foreach (var lib in lib_list_)
        {
            lua_state_.L_RequireF(lib.lib_name_, lib.open_lib_fanc_, false);
        }
    }

    public void OpenLibs(string in_name, CSharpFunctionDelegate in_lib)
    {
        var libs = new NameFuncPair[]
        {
            new NameFuncPair(in_name, in_lib),
        };
        for (int i = 0; i < libs.Length; i++)
        {
            // Requires the library as a global, then pops the module copy that the require leaves
            // on the stack.
            lua_state_.L_RequireF(libs[i].Name, libs[i].Func, true);
            lua_state_.Pop(1);
        }
    }

    public int StoreMethod(string in_name)
    {
        MethodData method_data = new MethodData();
        method_data.name_ = in_name;
        // Looks the name up in the table on top of the stack; L_Ref pops the function into the
        // registry, which leaves the table on top again for the next call.
        lua_state_.GetField(-1, in_name);
        if (!lua_state_.IsFunction(-1))
        {
            throw new Exception(string.Format("method {0} not found!", in_name));
        }
        method_data.ref_ = lua_state_.L_Ref(LuaDef.LUA_REGISTRYINDEX);
        method_list_.Add(method_data);
        return method_data.ref_;
        
    }

    int Traceback(ILuaState in_lua)
    {
        // Message handler for CallMethod: a string error gains a traceback starting at level 1.
        var msg = in_lua.ToString(1);
        if (msg != null)
        {
            in_lua.L_Traceback(in_lua, msg, 1);
        }
        // the non-string error object
        // try its '__tostring' metamethod
        else if (!in_lua.IsNoneOrNil(1) && !in_lua.L_CallMeta(1, "__tostring"))
        {
            in_lua.PushString("(no error message)");
        }
        // the error object is on stack top now
        return 1;
    }

}
