/*
 * Prepares thumbnail loading when spawned. It forces a garbage collection, switches buttons off,
 * points asset_load_ at the thumbnail asset bundle, and one frame later moves to MainState.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuThumbnailLoad : MenuPrefabBase
{
    //===============================================
    // 変数.
    //===============================================
    protected GameSystem game_system_;
    [SerializeField] private AssetBundleLoad asset_load_;

    //===============================================
    // 通常関数.
    //===============================================
    /// <summary>
    /// 呼ばれました.
    /// 生成されました.
    /// </summary>
    private void OnSpawned()
    {
        // メモリ肥大化の対策として、定期的にゴミ箱開放する.
        System.GC.Collect();

        // データを準備.
        this.game_system_                       = GameSystem.instance;              // ゲームシステムを取得.

        // ボタン無効.
        game_system_.button_system.state        = ButtonState.Off;

        // .abパス名を設定.
        asset_load_.asset_data_path             = "AssetBundle/Thumbnail/";
        // This path and name match the request that AssetBundleThumbnail.SetIcon builds.
        asset_load_.asset_data_name             = "thumbnail";

        // サムネイルのロード.
        LoadEndCallBack();
    }

    /// <summary>
    /// サムネイルのロードが終わったら、フォルダ選択ステートへ.
    /// </summary>
    private void LoadEndCallBack()
    {
        StartCoroutine( EndOpenCallBack() );
    }

    /// <summary>
    /// アセットバンドルの読み込み終了コールバック.
    /// </summary>
    /// <returns></returns>
    private IEnumerator EndOpenCallBack()
    {
        // Waits one frame so the state change happens after OnSpawned has returned.
        yield return null;
        NextState( "MainState" );
    }
}
