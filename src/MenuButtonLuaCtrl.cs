/*
 * Loads a Lua button script as a text asset and runs it in two phases spread over frames. load
 * starts a coroutine that prepares the script host and requests the text, with InitLua as the
 * completion callback. It polls until the request reports done, calls the script's make step every
 * frame until it returns true, and then starts play. play runs the script's loop step once per
 * frame until it returns true. is_load and is_end expose the progress of each phase to callers.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class MenuButtonLuaCtrl : LuaScriptCtrl
{
    //
    // メンバ変数
    //

    //!< ロード中フラグ.
    bool is_load_ = false;
    //!< 終了フラグ.
    bool is_end_  = true;
    //!< ボタンLUA.
    private MenuBuutonLua buuton_lua_ = new MenuBuutonLua();
    //
    // プロパティ
    //

    //!< ロード中フラグ.
    public bool is_load
    {
        get
        {
            return is_load_;
        }
    }

    //!< 終了フラグ.
    public bool is_end
    {
        get
        {
            return is_end_;
        }
    }

    //
    // メソッド
    //

    /// <summary>
    /// <see cref="loadCoroutine"/>のみです.
    /// </summary>
    private System.Collections.IEnumerator loadCoroutine(string in_file_path, string in_file_name)
    {
        is_load_ = false;

        // This must run before the text request starts, because the InitLua callback feeds the
        // text into the script host created here.
        buuton_lua_.Init(this);

        //
        // リソースのロードおよびロード終了待ち.
        //

        //!< リソースデータファイルロード.
        var assets_data_load = GameSystem.instance.assets_data_load;

        var data_list = new AssetsDataLoad.AssetsData[1]
        {
            //!< LUAスクリプト.
            new AssetsDataLoad.AssetsData{
                                      path = in_file_path
                                      , name = in_file_name
                                      , is_platform = true
                                      , callback = InitLua
                                }
        };
        foreach (var data in data_list)
        {
            this.StartCoroutine(assets_data_load.loadText(data));
        }

        yield return null;

        //!< 全てのデータが揃うまでループ.
        while (true)
        {
            // Loading counts as finished only when every entry reports is_end; with the single
            // entry here, that means waiting on just the script text.
            var is_load = true;

            foreach (var data in data_list)
            {
                if (false == data.is_end)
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

        //
        // 初期化処理終了待ち.
        //
        while (true)
        {
            //!< ボタンLUA.
            if (true == buuton_lua_.make())
            {
                break;
            }
            yield return null;
        }

        // play is started from here, so callers of load need not call play themselves, and is_load
        // turns true only after the loop phase has already begun.
        play();

        //!< ロード終了.
        is_load_ = true;

        yield return null;
    }

    /// <summary>
    /// <see cref="playCoroutine"/>のみです.
    /// </summary>
    private System.Collections.IEnumerator playCoroutine()
    {
        // is_end_ starts true in its field initialiser, so is_end reads true both before any play
        // and after the loop phase finishes.
        is_end_ = false;
        while (true)
        {
            //!< ボタンLUA.
            if (true == buuton_lua_.loop())
            {
                break;
            }
            yield return null;
        }
        yield return null;

        is_end_ = true;
    }

    /// <summary>
    /// LUA読み込みのみです.
    /// </summary>
    public void LoadLua(AssetsDataLoad.AssetsData in_data)
    {
        buuton_lua_.LoadLua(in_data.text);
    }

    /// <summary>
    /// LUA初期化.
    /// </summary>
    public void InitLua(AssetsDataLoad.AssetsData in_data)
    {
        buuton_lua_.InitLua(in_data.text);
    }

    /// <summary>
    /// ロードのみです.
    /// </summary>
    /// <param name="in_file_path">ファイルパス.</param>
    /// <param name="in_file_name">ファイル名(拡張子付き).</param>
    public void load(string in_file_path
                        , string in_file_name)
    {
        this.StartCoroutine(loadCoroutine(in_file_path, in_file_name));
    }

    /// <summary>
    /// load済みが前提です.
    /// </summary>
    public void play()
    {
        this.StartCoroutine(playCoroutine());
    }
}
