/*
 * Holds the album screen's shared state: the full StillData list, the selected category, the still
 * and select ids, and whether a still is open. Other album components read and write these fields.
 * The plate manager filters still_data_ by category_, plate presses set still_id_ and select_id_,
 * and the still controller looks up the still and toggles is_still_open and block_collider_. Start
 * picks the category from the speedrun flag, starts the menu BGM and installs the back-key handler
 * that OnBackKey later removes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One still entry, shared by reference between the main list and the filtered plate lists.
/// still_fig_ holds an integer string where "0" marks a still not yet found, and is_new_ is 1 while
/// the NEW mark should show.
/// </summary>
public class StillData
{
    public int still_id_;
    public string still_fig_ = string.Empty;
    public string flaver_text_ = string.Empty;
    public int still_type_;
    public int is_new_;
    public int next_open_;
    /// <summary>
    /// AlbumPlateManager.RemoveNewIcon uses this value as an index into AlbumMain.still_data_.
    /// </summary>
    public int select_id_;
}

public class AlbumMain : MonoBehaviour
{
    //---------------------------------------
    // Public member.
    //---------------------------------------
    public int category_;
    public List<StillData> still_data_ = new List<StillData>();
    public int still_id_;
    public int select_id_;
    public Transform still_parent_;
    public MenuStateCtrlManager state_manager_;
    public BoxCollider block_collider_;

    //---------------------------------------
    // Private member.
    //---------------------------------------
    bool is_still_open_;

    //---------------------------------------
    // Public method.
    //---------------------------------------
    // Use this for initialization
    void Start()
    {
        GameSystem.instance.sound_ctrl.FadeBGMIn("bgm", "bgm/", "bgm_menu_0001", true, 15);

        // Categoryの初期化.
        // スピードランの場合はアーカイブ、そうでない場合は通常.
        if( GameSystem.instance.data_system.speedrun_system.is_speedrun )
        {
            category_ = (int)StillCategory.ARCHIVE;
        }
        else
        {
            category_ = (int)StillCategory.NORMAL;
        }

        // ボタンシステムの設定.
        ButtonSystem button_system = GameSystem.instance.button_system;
        button_system.back_key.enabled  = true;                                 // バックキーを有効.
        button_system.back_key.Push( OnBackKey );                               // バックキーに対応したコールバック関数を設定.
        button_system.state             = ButtonState.Normal;                   // ボタン有効.

        // スチルポップアップ.
        block_collider_.enabled = false;                                        // 無効.
    }

    void OnBackKey()
    {
        GameSystem.instance.sound_ctrl.PlaySE( "se_co_0003", false );           // 閉じる.
        ButtonSystem button_system = GameSystem.instance.button_system;
        // The callback is popped and the back key disabled after the state change, so the handler
        // pushed in Start is removed on its first run.
        state_manager_.main_state_controller.NextCallback( "BackButton" );      // メニューのバックボタンに
        button_system.back_key.Pop();                                           // 今のコールバックを削除.
        button_system.back_key.enabled = false;                                 // バックキーを無効.
    }

    //---------------------------------------
    // Accessor.
    //---------------------------------------
    // ポップアップ状態.
    public bool is_still_open
    {
        set{ is_still_open_ = value; }
        get{ return is_still_open_; }
    }
}
