/*
 * Hosts one Lua script for the button controller and exposes a Button library to it with
 * PushButton and Wait. Init must run first to create the script host. InitLua then loads and runs
 * the text, registers the library and stores references to the script's button_make and
 * button_loop functions. make and loop call those functions later, and the controller polls their
 * boolean results each frame. Wait ties a timed wait to the controller's Lua coroutine support
 * through the lua_ret_ flag and the enumerator_ slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using UniLua;

public class MenuBuutonLua
{
    //!< コントローラ.
    private MenuButtonLuaCtrl ctrl_;
    //!< コルーチン.
    private IEnumerator enumerator_;
    //!< 戻り値.
    private bool lua_ret_;
    //!< スクリプト.
    private LuaScript lua_script_;
    
    //!< LUA側の初期化関数です.
    private int ref_button_make_ = -1;
    //!< LUA側のループ関数です.
    private int ref_button_loop_ = -1;

    public void Init(MenuButtonLuaCtrl ctrl)
    {
        ctrl_ = ctrl;
        lua_script_ = new LuaScript();
        lua_script_.Init();
    }

    /// <summary>
    /// ファイルを読み込ます。
    /// </summary>
    /// <param name="in_text"></param>
    public void LoadLua(String in_text)
    {
        lua_script_.LoadLua(in_text);

        //1度呼んでおく
        lua_script_.CallLua();
    }

    /// <summary>
    /// LUAの初期化関数です.
    /// </summary>
    public void InitLua(string in_text)
    {
        lua_script_.LoadLua(in_text);

        //1度呼んでおく
        lua_script_.CallLua();

        //ライブラリを指定
        lua_script_.OpenLibs("Button"
                               , OpenLib);

        //メソッド名登録
        ref_button_make_ = lua_script_.StoreMethod("button_make");
        // Both references stay -1 until InitLua runs, so make and loop depend on InitLua having
        // completed.
        ref_button_loop_ = lua_script_.StoreMethod("button_loop");

        lua_script_.InitLua();
    }

    /// <summary>
    /// ライブラリ作成.
    /// </summary>
    public int OpenLib(ILuaState lua)
    {
        var lib = new NameFuncPair[] {
              //!< ボタン押下.
              new NameFuncPair("PushButton", PushButton)
              // 待つ.
              , new NameFuncPair("Wait", Wait)
        };
        lua.L_NewLib(lib);

        // Returns one value to Lua: the library table that L_NewLib leaves on the stack.
        return 1;
    }

    /// <summary>
    /// ボタン初期化関数です.
    /// </summary>
    public bool make()
    {
        return lua_script_.CallMethod(ref_button_make_, null);
    }

    /// <summary>
    /// ボタンループ関数です.
    /// </summary>
    public bool loop()
    {
        return lua_script_.CallMethod(ref_button_loop_, null);
    }

    /// <summary>
    /// 待機のみです.
    /// </summary>
    /// <param name="in_lua">LUA.</param>
    private int Wait(ILuaState in_lua)
    {
        //!< 実行判定
        if (null == enumerator_)
        {
            // Only the first call of a wait reads argument 1 as the duration in seconds; while
            // enumerator_ is set, later calls skip straight to reporting lua_ret_.
            var top = Convert.ToSingle(in_lua.L_CheckNumber(1));

            enumerator_ = coroutine(top);

            ctrl_.SetLuaCoroutine(enumerator_
                                      , reset
                                      , false
                                      );
        }

        // The script receives lua_ret_ as the result, so true means the wait is still running and
        // the script can keep calling Wait until it sees false.
        in_lua.PushBoolean(lua_ret_);

        //!< false判定
        if (false == lua_ret_)
        {
            // Clearing enumerator_ here means the next Wait call after a finished wait starts a
            // fresh one with a new duration.
            reset();
        }

        return 1;
    }

    /// <summary>
    /// Wait処理のメインのCoroutine.
    /// </summary>
    /// <param name="in_time">時間.</param>
    private IEnumerator coroutine(float in_time)
    {
        //!< 実行中の予約
        lua_ret_ = true;

        //!< 明示的に終了させるための Coroutine を起動しておく
        ctrl_.SetLuaCoroutine(wait_coroutine(in_time),
                                 end
                                 , true
                                 );

        while (true)
        {
            // lua_ret_ turns false only through end, which was handed over together with
            // wait_coroutine as its callback.
            if (false == lua_ret_)
            {
                break;
            }

            yield return null;
        }

        yield return null;
    }

    /// <summary>
    /// 終了処理.
    /// </summary>
    public void end()
    {
        lua_ret_ = false;
    }


    /// <summary>
    /// 待機コルーチンの参照をリセットする.
    /// </summary>
    public void reset()
    {
        enumerator_ = null;
    }

    /// <summary>
    /// 待つだけCoroutine.
    /// </summary>
    public IEnumerator wait_coroutine(float time)
    {
        yield return new WaitForSeconds(time);
    }

    //!< ボタン押下用ライブラリ.
    /// <param name="lua">LUA.</param>
    public int PushButton(ILuaState lua)
    {
        string name = lua.L_CheckString(1);

        GameSystem.instance.button_manager.PushButton(name);

        return 1;
    }
}
