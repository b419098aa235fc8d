/*
 * Sets up the album tabs when spawned. It spawns one pooled tab per StillCategory value, numbered
 * from 1, and marks the tab for AlbumMain's category as selected. It then lays the tabs out, fills
 * the plate list and enables buttons once the loading tips stop. A press on a tab for a different
 * category updates AlbumMain, the tab highlight and the plate list.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AlbumTabManager : MonoBehaviour
{
    //=================================================
    // 変数.
    //=================================================
    [SerializeField] private Transform spawn_prefab_;                           // 生成するプレファブ.
    [SerializeField] private UIGrid grid_;                                      // 整列表示するために必要.
    [SerializeField] private AlbumPlateManager plate_manager_;                  // プレート管理部. 

    private AlbumMain main_;
    private GameSystem game_system_;
    List<AlbumTabEvent> tab_list_ = new List<AlbumTabEvent>();                  // タブ.

    //=================================================
    // 通常関数.
    //=================================================
    /// <summary>
    /// が呼ばれました.
    /// 生成されました.
    /// </summary>
    private void OnSpawned()
    {
        GameObject album_main = GameObject.Find( "AlbumMain" );
        main_ = album_main.GetComponent< AlbumMain >();
        game_system_ = GameSystem.instance;

        // スチルのカテゴリ分繰り返し.
        int loop_max = System.Enum.GetValues( typeof( StillCategory ) ).Length;
        // Tab n carries category number n and sits at index n-1 in tab_list_; SetTabActive and
        // RemoveNewIcon both rely on this mapping.
        for( int count = 1; count <= loop_max; count++ )
        {
            // タブを生成.
            Transform trans = game_system_.pool_system.Spawn( "Menu", spawn_prefab_, Vector3.zero, Quaternion.identity, grid_.transform );
            trans.localPosition                             = Vector3.zero;             // ローカル位置を初期化.
            trans.localScale                                = Vector3.one;              // ローカルスケールを初期化.

            // データを設定.
            AlbumTabEvent tab                               = trans.GetComponent< AlbumTabEvent >();
            tab.SetTabData( count, main_, new AlbumTabCallBack( PushTabButton ) );

            // リストに加える.
            tab_list_.Add( tab );
        }

        // カテゴリーに対応したタブを選択状態にする.
        SetTabActive( main_.category_ );

        // リポジション.
        grid_.Reposition();

        // プレート管理部を初期化.
        plate_manager_.SetPlateData( main_ );

        // フェイドイン処理.
        StartCoroutine( FadeIn() );
    }

    // タブを押下.
    public void PushTabButton( AlbumTabEvent tab_event, int category_number )
    {
        // 開いているタブおよびボタンが違う場合はプレートを変更.
        if( main_.category_ != category_number )
        {
            main_.category_ = category_number;
            SetTabActive( main_.category_ );
            plate_manager_.SetPlateData( main_ );
        }
    }

    /// <summary>
    /// タブのアクティブを切り替え.
    /// </summary>
    public void SetTabActive( int index )
    {
        // Counting from 1 makes count match the category number. When index matches no tab, every
        // tab is shown unselected and category_ is left as it was.
        int count = 1;
        foreach(AlbumTabEvent tab in tab_list_ )
        {
            if( count == index )
            {
                tab.SetTabActive( true );
                main_.category_ = count;
            }
            else
            {
                tab.SetTabActive( false );
            }

            count++;

        }
    }

    // 選択したプレートが最後のプレートで、消えるプレートだった場合は、タブのNEWを消去するため.
    public void RemoveNewIcon()
    {
        // Indexes by category_ - 1 under the same numbering, so category_ must lie between 1 and
        // the tab count.
        tab_list_[ main_.category_ - 1 ].RemoveNewIcon(); 
    }

    /// <summary>
    /// アルバムの初期化が終わったら読み込み画面をフェイドアウトして、タブを押せるようにする.
    /// </summary>
    IEnumerator FadeIn()
    {
        LoadingTipsCtrl loading_ctrl = GameSystem.instance.loading_tips_ctrl;
        loading_ctrl.stop();

        while( true )
        {
            // Waits frame by frame until the loading tips report they are no longer playing, then
            // enables buttons.
            if( !loading_ctrl.is_play ) break;
            yield return null;
        }

        game_system_.button_system.state  = ButtonState.Normal;   // ボタン有効.
    }
}
