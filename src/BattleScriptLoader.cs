/*
 * Loads a list of asset bundles by name in parallel, then runs the inherited completion callback
 * once every one has finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleScriptLoader : MenuLuaScriptLoader
{
    public List<string> asset_data_name_list = new List<string>();

    /// <summary>
    /// アセットバンドル読み込み
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadAssetBundle()
    {
        var data_list = new AssetsDataLoad.AssetsData[asset_data_name_list.Count];
        for (int i = 0; i < asset_data_name_list.Count; ++i)
        {
            data_list[i] = new AssetsDataLoad.AssetsData
            {
                path = asset_data_path_,
                name = asset_data_name_list[i],
                is_platform = true,
                callback = LoadAssetCallBack,
                is_end = false,
            };
        }
        // With an empty name list nothing starts, and the callback runs after a single frame.
        foreach (var data in data_list)
        {
            StartCoroutine(assets_data_load_.loadAsset(data));
        }
        yield return null;

        //読み込み終わっていたらコールバック
        while (true)
        {
            // Every request must report is_end before the loop exits, so one slow bundle holds
            // back the fade reset and the callback.
            bool is_end = true;
            foreach (var data in data_list)
            {
                if (!data.is_end)
                {
                    is_end = false;
                }
            }
            if (is_end)
            {
                break;
            }
            yield return null;
        }
        Fade.instance.reset_speed();
        if( callback_ != null )
        {
            callback_();
        }
    }
}
