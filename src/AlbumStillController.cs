/*
 * Shows a selected still when spawned. It marks AlbumMain as having a still open, blocks the
 * plates with block_collider_, and runs the still flow for the still whose id matches
 * AlbumMain.still_id_. It waits for that flow to finish before moving to the next state.
 * OnDespawned clears both flags so plates can be pressed again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AlbumStillController : MenuPrefabBase
{
    //----------------------------
    // Private member.
    //----------------------------
    AlbumMain main_;

    //----------------------------
    // Public method.
    //----------------------------
    /// <summary>
    /// が呼ばれました.
    /// 生成されました.
    /// </summary>
    void OnSpawned()
    {
        // メインオブジェクトを取得.
        main_                                               = GameObject.Find( "AlbumMain" ).GetComponent<AlbumMain>();
        main_.is_still_open                                 = true;                                 // スチル表示中.
        main_.block_collider_.enabled                       = true;                                 // スチルポップアップ中はポップアップ操作を行えないように.

        // スチル座標を設定.
        transform.parent                                    = main_.still_parent_;

        // スチルデータを取得.
        StillData data                                      = main_.still_data_.Find( _s => _s.still_id_ == main_.still_id_ );

        StillAdvFlowCtrl flow   = StillAdvFlowCtrl.instance;

        flow.RunFlow(data.still_id_, false, Color.black);       // 公式スチル演出フロー開始.

        // スチル終了を待つ.
        GameSystem.instance.coroutine_manager.Run( WaitEnd() );
    }

    // スチルを表示して送るまでにかかった時間 / 待機時間.
    private IEnumerator WaitEnd()
    {
        StillAdvFlowCtrl ctrl = StillAdvFlowCtrl.instance;
        // Polls once per frame until the flow stops running, then switches state and restores
        // buttons to Normal.
        while( ctrl.is_running )
        {
            yield return null;
        }

        NextState( "PushStillArea" );
        GameSystem.instance.button_system.state  = ButtonState.Normal;
    }

    /// <summary>
    /// が呼ばれました.
    /// 還元されました.
    /// </summary>
    void OnDespawned()
    {
        main_.is_still_open = false;                                            // スチル表示中ではない.
        main_.block_collider_.enabled       = false;                            // スチルポップアップを閉じたのでポップアップ操作可能に.
    }
}
