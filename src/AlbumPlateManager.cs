/*
 * Builds the album's scrolling plate list for the current category. SetPlateData stops and rewinds
 * the scroll, destroys earlier plates, filters AlbumMain's stills into still_data_list_, updates
 * the count labels and starts CreatePlate. CreatePlate spawns a few plates that the endless scroll
 * recycles through OnInitializeItem. A plate press goes to PushThumbnail, which records the still
 * in AlbumMain and moves to the next state. RemoveNewIcon later clears the NEW mark on that plate,
 * and also on its tab once no NEW still is left in the category.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Common.UI;

public class AlbumPlateManager : MenuPrefabBase
{
    //--------------------------------------------
    // Public member.
    //--------------------------------------------
    // サムネイルプレート作成数.
    [Space(10)]
    public int spawn_num_   = 6;
    public List<StillData> still_data_list_ = new List<StillData>(); // スチルデータリスト.

    //--------------------------------------------
    // Private member.
    //--------------------------------------------
    AlbumMain                   main_;
    [SerializeField] MenuPrefabBase prefab_base_;
    [SerializeField] AlbumTabManager tab_manager_;
    AlbumPlate push_plate_;                                                     // プッシュされたプレート.
    [SerializeField] AlbumStillCount still_count_;
    List<GameObject> spawn_list_    = new List<GameObject>();
    /// <summary>
    /// Counts OnInitializeItem calls between forced asset unloads and garbage collections.
    /// </summary>
    int  count_;                                                                // メモリ管理用カウンタ.

    [SerializeField] EndlessScroll plate_root_;                                 // スクロールビュー(カンバス)を配置するオブジェクト.
    [SerializeField] Transform spawn_obj_;                                      // サムネイルプレート生成用オブジェクト.

    //--------------------------------------------
    // Public method.
    //--------------------------------------------
    public void SetPlateData( AlbumMain main )                                 // プレートデータを設定.
    {
        this.main_ = main;                                                      // スチルメインを受け取る.

        // 現在表示中のスチルデータリストを取得.
        plate_root_.mScroll.currentMomentum = new Vector3( 0.0f, 0.0f, 0.0f );    // スクロールしていたら止める.
        plate_root_.WarpTo( 0 );                                        // スクロールを最初の位置に戻す.

        // Plates from the previous category are destroyed before the new list is built and new
        // plates are spawned.
        DespaendPlate();                                                        // プレートを初期化.
        still_data_list_.Clear();                                               // スチルリストを初期化.
        foreach( StillData data in main_.still_data_ )                          // スチルリストを検索.
        {
            // The normal category lists every still, including unfound ones; other categories list
            // only stills whose still_fig_ parses to a non-zero number.
            if( data.still_type_ == main_.category_ )                           // カテゴリが同じ場合.
            {
                if( data.still_type_ == (int)StillCategory.NORMAL )             // 通常カテゴリは表示してよい（見つかっていないスチルも表示するカテゴリ）.
                {
                    still_data_list_.Add( data );                               // リストに加える.
                }
                else                                                            // それ以外の場合は見つかった.
                {
                    if( int.Parse( data.still_fig_ ) != 0 )                     //　見つかっている場合.
                    {
                        still_data_list_.Add( data );                           // リストに加える.
                    }
                }
            }
        }

        // フレーム数の更新.
        SetStillCount();

        // プレートを作成.
        StartCoroutine( CreatePlate() );    
    }

    // プレートを作成.
    public IEnumerator CreatePlate()
    {
        // スローで1フレーム動かさないとトップに行かないので.
        yield return null;

        // 無限スクロールの阿呆が遅延で処理している.
        plate_root_.minIndex                = 0;

        // コールバック登録.
        if( still_data_list_.Count > 0 )
        {
            plate_root_.onInitializeItem = OnInitializeItem;                    // 初期化コールバックを登録.
            // Spawns at most spawn_num_ plates. With spawn_num_ 6, a list of 20 stills gets 6
            // plates that cover indexes 0 to 19 by reuse, while a list of 3 gets 3 plates and
            // maxIndex 2.
            SpawnPlate( (spawn_num_ >= still_data_list_.Count) ? still_data_list_.Count : spawn_num_ ); // プレートをスポーン.空スプライトが無ければプラス.
            plate_root_.SortFromMinIndex();                                     // 初期化されるかもしれないので、設定値を優先.
            // maxIndex is the last valid index into still_data_list_, since OnInitializeItem uses
            // the scroll's real index to pick the still.
            plate_root_.maxIndex                = (still_data_list_.Count - 1);
            plate_root_.ForceUpdateItem();                                      // 強制的にアイテムを更新.
            plate_root_.mScroll.ResetPosition();                                // ポジションをリセット.
        }
        else
        {
            // An empty list clears the item callback, so the scroll has nothing to fill plates
            // from, and maxIndex is left at 0.
            plate_root_.onInitializeItem = null;
            plate_root_.SortFromMinIndex();
            plate_root_.maxIndex                = 0;
        }

        // ScroolViewにバウンドの範囲の計算をしてらう.
        plate_root_.mScroll.InvalidateBounds();
        plate_root_.mScroll.UpdateScrollbars();
    }

    // プレートを作成.
    private void SpawnPlate( int spawn_number )
    {
        // Clamps the request to the list size, matching the clamp in CreatePlate.
        if(this.still_data_list_.Count < spawn_number){ spawn_number = this.still_data_list_.Count; }
        for( int count = 0; count < spawn_number; count++ )
        {
            Transform plate             = Instantiate( spawn_obj_, Vector3.zero, Quaternion.identity ) as Transform;
            plate.parent                = plate_root_.transform;                // 親を設定.
            plate.localPosition         = Vector3.one;                          // ローカル位置を設定.
            plate.localScale            = Vector3.one;                          // ローカルスケールを設定.
            this.spawn_list_.Add( plate.gameObject );
        }
    }

    // コールバック：プレート変更.
    private void OnInitializeItem( GameObject go, int warp_index, int real_index )
    {
        AlbumPlate plate            = go.GetComponent< AlbumPlate >();
        // real_index selects the still, so it must stay within minIndex 0 and the maxIndex set in
        // CreatePlate.
        plate.SetStillData( still_data_list_[ real_index ], new AlbumPlateCallBack( PushThumbnail ) ); // データを設定.

        // メモリ肥大化の対策として、定期的にゴミ箱開放する.
        if( count_ > 10 )
        {
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            count_ = 0;
        }
        else    count_++;
    }

    // プレートをすべて消去.
    private void DespaendPlate()
    {
        // プレートを削除.
        foreach( GameObject go in this.spawn_list_ )            // スポーン済みのプレートを消去.
        {
            Destroy( go );
        }
        spawn_list_.Clear();
    }

    // スチルフレーム数取得.
    void SetStillCount()
    {
        still_count_.SetLabelData( still_data_list_, main_.category_ );
    }

    // プレートのサムネイルを押下された.
    private void PushThumbnail( AlbumPlate plate, StillData data )
    {
        // スチル表示中の場合は、プレートのプッシュ不可.
        if( main_.is_still_open )           return;
        // The back key is disabled before the flow check, so a press while the still flow is
        // running only disables the back key and changes nothing else.
        GameSystem.instance.button_system.back_key.enabled  = false;

        // 公式演出の場合
        bool is_evf_play = false;
        // The still is shown when no StillAdvFlowCtrl instance exists or the existing one is not
        // running.
        if (StillAdvFlowCtrl.instance != null)
        {
            is_evf_play = !StillAdvFlowCtrl.instance.is_running;
        }
        else
        {
            is_evf_play = true;
        }

        if (is_evf_play)
        {
            // プレートを覚えておく.押された段階でNEWアイコンを削除するため.
            push_plate_ = plate;

            // メニューマネージャーにプレートの値を設定.
            main_.still_id_                                         = data.still_id_;
            // AlbumStillController looks the still up by still_id_, while RemoveNewIcon indexes
            // still_data_ by select_id_.
            main_.select_id_                                        = data.select_id_;

            // ステートを変更.
            GameSystem.instance.button_system.state                 = ButtonState.Off;
            // Buttons are switched off before the state change; AlbumStillController.WaitEnd sets
            // them back to Normal when the still flow ends.
            prefab_base_.NextState("PushThumbnail");
        }
    }

    /// <summary>
    /// が呼ばれます.
    /// NEWアイコンを消去.
    /// </summary>
    public void RemoveNewIcon()
    {
        // Requires push_plate_ from an earlier PushThumbnail. It rebuilds still_data_list_ with
        // the same filter as SetPlateData. It clears the tab's NEW icon only when no still left in
        // that list has is_new_ equal to 1.
        bool next_icon = false;    // タブのNEWアイコンを削除するフラグ.

        push_plate_.RemoveNewIcon();                                                    // プレートを覚えているので、選択されたプレートのNEWアイコンを消す.
        // Clears is_new_ on the entry at select_id_ in AlbumMain's full list, which the scan below
        // reads through the rebuilt list.
        main_.still_data_[ main_.select_id_ ].is_new_   = 0;                                // 状態を更新.

        // 現在開いているカンバスのスチルリストを取得.
        still_data_list_.Clear();                                                       // スチルリストを初期化.
        foreach( StillData data in main_.still_data_ )                                  // スチルリストを検索.
        {
            if( data.still_type_ == main_.category_ )                                   // カテゴリが同じ場合.
            {
                if( main_.category_ == (int)StillCategory.NORMAL )                      // 通常カテゴリは表示してよい（見つかっていないスチルも表示するカテゴリ）.
                {
                    still_data_list_.Add( data );                                       // リストに加える.
                }
                else                                                                    // それ以外の場合は見つかった.
                {
                    if( int.Parse( data.still_fig_ ) != 0 )                             //　見つかっている場合.
                    {
                        still_data_list_.Add( data );                                   // リストに加える.
                    }
                }
            }
        }

        foreach( StillData data in still_data_list_ )                                          // NEWアイコンがついているプレートが無ければ、タブのフラグを消去するため.
        {
            if( data.is_new_ == 1 ){    next_icon   = true; break;  }
        }
        if( !next_icon )        tab_manager_.RemoveNewIcon();
    }
}
