/*
 * Fills the dress-up icon window with the ids for the current mode, for one character. That
 * character is the avatar-edit character in edit mode and the view's selected character otherwise.
 * When change_character_ raises OnChangeSelectCharacterCallback, CallSelectCharacterBack rebuilds
 * the list for the new selection. SetWindowItem hides the window base, passes the character id to
 * the MenuViewSelectWindow, collects ids from user data or dictionaries, and hands them with the
 * mode's prefab to window_.Init. OnSpawned adds the selection subscription and OnDespawned removes
 * it.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 着せ替えのウインドウ設定です
/// </summary>
public class MenuViewDressUpWindowSelectController : MenuSelectWindowController
{
    private int chara_id_;
    private CharacterViewMain main_;
    [SerializeField]
    private List<Transform> icon_prefab_list_ = new List<Transform>();

    public void OnSpawned()
    {
        main_ = GameObject.Find( "CharacterViewMain" ).GetComponent<CharacterViewMain>();
        // Subscribes on every spawn; any earlier subscription is removed first so the handler
        // is only added once.
        main_.change_character_.OnChangeSelectCharacterCallback -= CallSelectCharacterBack;
        main_.change_character_.OnChangeSelectCharacterCallback += CallSelectCharacterBack;
        SetWindowItem( window_mode_ );

    }

    private void OnDespawned()
    {
        // Removes the subscription so the selection event stops reaching this controller. The step
        // is skipped if OnSpawned never set main_.
        if ( main_ != null )
        {
            main_.change_character_.OnChangeSelectCharacterCallback -= CallSelectCharacterBack;
        }
    }

    private void CallSelectCharacterBack()
    {
        chara_id_ = main_.change_character_.select_character_id;
        SetWindowItem( window_mode_ );
    }
    /// <summary>
    /// 表示するアイコンのセット
    /// </summary>
    /// <param name="mode">ウインドウの表示モード</param>
    public override void SetWindowItem( SelectWindowMode mode )
    {
        // The window base is hidden before its items are rebuilt.
        if ( window_ != null )
        {
            window_.menu_window_base.SetActive( false );
        }

        List<int> icon_id_list = new List<int>();
        DictionaryDataSystem d_dict = GameSystem.instance.data_system.dictionary_data_system;
        window_mode_ = mode;
        // In edit mode, chara_id_ comes from edit_chara. Otherwise SetCharaID stores the selected
        // id and forwards it to the window, so the filters below use the current character.
        if ( GameSystem.instance.data_system.menu_system.is_edit_avatar )
        {
            chara_id_ = GameSystem.instance.data_system.menu_system.edit_chara;
            SetCharaID( chara_id_ );
        }
        else
        {
            SetCharaID( main_.change_character_.select_character_id );
        }
        switch ( window_mode_ )
        {
            case SelectWindowMode.Costume:
                {
                    // Costume and CostumeSet collect the same ids, namely every costume id owned
                    // for this character, and differ only in the prefab.
                    foreach ( var costume in data_system_.user_param.view_costume_list )
                    {
                        if ( costume.character_id == chara_id_ )
                        {
                            foreach ( var costume_id in costume.costume_id )
                            {
                                icon_id_list.Add( costume_id );
                            }
                        }
                    }
                    window_.Init( icon_prefab_list_[0], icon_id_list );
                    break;
                }

            case SelectWindowMode.Back:
                {
                    // Backgrounds are not filtered by character: every dictionary entry's
                    // weapon_id is listed.
                    for ( int count = 0; count < d_dict.GetBackDataNum(); count++ )
                    {
                        icon_id_list.Add( d_dict.GetBackData( count ).weapon_id );
                    }

                    window_.Init( icon_prefab_list_[1], icon_id_list );

                    break;
                }
            // Effect builds no list and does not call Init, so the window stays hidden.
            case SelectWindowMode.Effect:
                break;
            case SelectWindowMode.Emotion:
                {
                    // Emotion and Pose list every id in the user's lists, without filtering by
                    // character.
                    foreach ( var emotion in GameSystem.instance.data_system.user_param.emotion_list )
                    {
                        icon_id_list.Add( emotion );
                    }
                    window_.Init( icon_prefab_list_[2], icon_id_list );

                    break;
                }
            case SelectWindowMode.Pose:
                {
                    foreach ( var pose in GameSystem.instance.data_system.user_param.pose_list )
                    {
                        icon_id_list.Add( pose );
                    }
                    window_.Init( icon_prefab_list_[3], icon_id_list );

                    break;
                }
            case SelectWindowMode.HeadParts:
                {
                    // -1 goes first as the entry that clears all accessories. Accessory entries
                    // for this character, or with character id 0, are scanned, and HeadParts keeps
                    // only hair or hat items.
                    icon_id_list.Add( -1 );
                    foreach ( var accessorie in GameSystem.instance.data_system.user_param.view_accessorie_list )
                    {
                        if ( accessorie.character_id == chara_id_ || accessorie.character_id == 0 )
                        {
                            foreach ( var accessorie_id in accessorie.costume_id )
                            {
                                var dict = GameSystem.instance.data_system.dictionary_data_system.GetAccessoryDictionary( accessorie_id );
                                if ( dict.hair || dict.hat )
                                {
                                    icon_id_list.Add( accessorie_id );
                                }
                            }
                        }
                    }
                    window_.Init( icon_prefab_list_[4], icon_id_list );

                    break;
                }

            case SelectWindowMode.CostumeSet:
                {
                    foreach ( var costume in data_system_.user_param.view_costume_list )
                    {
                        if ( costume.character_id == chara_id_ )
                        {
                            foreach ( var costume_id in costume.costume_id )
                            {
                                icon_id_list.Add( costume_id );
                            }
                        }
                    }
                    window_.Init( icon_prefab_list_[5], icon_id_list );
                    break;
                }
            case SelectWindowMode.Accessorie:
                {
                    // Same as HeadParts, but keeps only items that are neither hair nor hat, so
                    // the two tabs split the accessories without overlap.
                    icon_id_list.Add( -1 );
                    foreach ( var accessorie in GameSystem.instance.data_system.user_param.view_accessorie_list )
                    {
                        if ( accessorie.character_id == chara_id_ || accessorie.character_id == 0 )
                        {

                            foreach ( var accessorie_id in accessorie.costume_id )
                            {
                                var dict = GameSystem.instance.data_system.dictionary_data_system.GetAccessoryDictionary( accessorie_id );
                                if ( !dict.hair && !dict.hat )
                                {
                                    icon_id_list.Add( accessorie_id );
                                }
                            }
                        }
                    }
                    window_.Init( icon_prefab_list_[6], icon_id_list );
                    break;
                }
        }
    }
    public void SetCharaID( int id )
    {
        chara_id_ = id;
        // window_ is cast to MenuViewSelectWindow, so it must be of that type. Its chara_id_ is
        // passed to each icon's InitIcon.
        if ( window_ != null )
        {
            MenuViewSelectWindow m_window = (MenuViewSelectWindow)window_;
            m_window.chara_id_ = id;
        }
    }
}
