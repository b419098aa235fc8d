/*
 * Drives one album category tab. SetTabData stores its category number and press callback, sets
 * the title text for the known categories and decides whether its NEW icon shows. PushTabButton
 * reports a press along with that category. SetTabActive switches the sprite, text colour and
 * collider between the selected and unselected looks.
 */
using UnityEngine;
using Common.UI;

public class AlbumTabEvent : ButtonObj
{
    //---------------------------------------
    // Public member.
    //---------------------------------------
    public GameObject new_icon_;
    public BoxCollider box_collider_;

    //---------------------------------------
    // Private member.
    //---------------------------------------
    [SerializeField] private UISprite       button_sprite_;                     // 表示しているボタンのスプライト.
    [SerializeField] private UILabel        button_title_label_;                // 表示しているボタンのタイトルラベル.
    [SerializeField] private string         on_sprite_name_;                    // ボタンオンのスプライト名.
    [SerializeField] private string         off_sprite_name_;                   // ボタンオフのスプライト名.
    AlbumTabCallBack call_back_;                                                // プッシュされた時のコールバック.
    int category_number_;                                                       // このタブのカテゴリー.

    //---------------------------------------
    // Public method.
    //---------------------------------------
    // データを入手.
    public void SetTabData( int category_number, AlbumMain main, AlbumTabCallBack call_back )
    {
        call_back_                  = call_back;                                // コールバック関数.
        category_number_            = category_number;                          // カテゴリー番号.

        TextManager text_manager    = GameSystem.instance.text_manager;
        TextManager.TextData text   = null;
        switch ( (StillCategory) category_number )                                       // テキストの設定.
        {
        case StillCategory.NORMAL:                  text = text_manager.GetTextData( "story" ); break;
        case StillCategory.ARCHIVE:                 text = text_manager.GetTextData( "shop_name_speedrun" ); break;
        case StillCategory.CHARACARD:               text = text_manager.GetTextData( "ex_characard" ); break;
        }
        // A category without a case leaves text null, so the label keeps whatever text it had.
        if( text != null )  button_title_label_.text = text.text;

        // The icon ends active only when some still of this category has is_new_ 1. Each
        // non-matching entry sets it inactive before the loop moves on, and an empty still list
        // leaves it unchanged.
        foreach( StillData data in main.still_data_ )               // New見出しを表示するか.
        {
            if( category_number_ == data.still_type_ && data.is_new_ == 1 ){    new_icon_.SetActive(true);  break; }
            new_icon_.SetActive( false );
        }
    }

    //　コールバックを発行するメソッド.
    public void PushTabButton()
    {
        if( call_back_ != null )    call_back_( this, category_number_ );
    }

    // ボタンを選択状態にする.
    public void SetTabActive( bool active )
    {
        if( active )
        {
            button_sprite_.spriteName   = on_sprite_name_;
            button_title_label_.color   = Color.white;
            // The selected tab's collider is off so it cannot be pressed again; AlbumTabManager
            // also ignores a press for the category already open.
            box_collider_.enabled       = false;
        }
        else
        {
            button_sprite_.spriteName   = off_sprite_name_;
            button_title_label_.color   = Color.black;
            box_collider_.enabled   = true;
        }
    }

    // 親スクロールビューから呼ばれます.
    public void RemoveNewIcon()
    {
        // Reached through AlbumTabManager.RemoveNewIcon when the category has no NEW still left.
        new_icon_.SetActive( false );
    }

    // このボタンの当たり判定を可能不可.
    public void EnableCollider( bool value ) { this.box_collider_.enabled = value; }
}
