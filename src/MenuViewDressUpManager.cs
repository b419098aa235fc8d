/*
 * Runs the dress-up icon window of the character view. It builds the tabs, switches the window
 * between item modes and, when an icon is tapped, applies the chosen costume, costume set,
 * accessory, pose, emotion or background to the selected character. Costume changes go through
 * change_character_.ChangeCos with StartChangeCosEffect as the callback, and the wait_ flag blocks
 * further costume and set taps until that callback runs. In avatar-edit mode, Start requests the
 * costumes through getViewCostume, and SetChara builds the window and places the edited character
 * only when the reply arrives; in other modes the window is built at once. The tab order in
 * CreateTub matches the indices the Push*Button methods pass to SetTabActive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuViewDressUpManager : MenuSelectIconUnitManager
{

    private CharacterViewMain main_;
    /// <summary>
    /// True from a costume or costume-set tap until StartChangeCosEffect runs. While it is true,
    /// SetCostume and SetCostumeset return early.
    /// </summary>
    private bool wait_ = false;
    [SerializeField]
    private Transform openeffect_prefab_;
    [SerializeField]
    private List<UISprite> tab_button_icon_;

    /// <summary>
    /// Used only in avatar-edit mode, to request the edited character's costumes before the window
    /// is built.
    /// </summary>
    private getViewCostume api_ = new getViewCostume();

    protected override void Start()
    {
        main_ = GameObject.Find( "CharacterViewMain" ).GetComponent<CharacterViewMain>();
        // Spawns the open effect under the selected character's costume manager. The same Start
        // call despawns it at its end.
        Transform openeffect_tf_ = GameSystem.instance.pool_system.Spawn("Menu", openeffect_prefab_, Vector3.zero, Quaternion.identity, main_.change_character_.GetViewModeCostumeManager(main_.change_character_.select_character_id).transform);
        SetTabSprite();

        if ( GameSystem.instance.data_system.menu_system.is_edit_avatar )
        {
            api_.Init();
            // call_back_ is assigned before Request, so SetChara is registered before any reply
            // can arrive.
            api_.call_back_ = SetChara;
            api_.Request( GameSystem.instance.data_system.menu_system.edit_chara );
        }
        else
        {
            CareteWindow();
        }

        // Runs in both modes, even before the edit-mode reply has arrived.
        main_.view_Controller_.enabled = true;

        GameSystem.instance.pool_system.Despawn( "Menu", openeffect_tf_ );
    }
    /// <summary>
    /// Caches pool_system_ and data_system_, which the Set* methods read, so it must run before any
    /// icon is tapped. The window opens in Costume mode with tab 0 active.
    /// </summary>
    private void CareteWindow()
    {
        pool_system_ = GameSystem.instance.pool_system;
        data_system_ = GameSystem.instance.data_system;
        window_.CreateWindow();
        window_mode_ = SelectWindowMode.Costume;
        window_.SetWindowItem( window_mode_ );
        ResetWindow();
        CreateTub();
        window_.SetTabActive( 0 );
    }

    private void SetChara()
    {
        // Builds the window first, then loads the voice and places the edited character at x 3, y
        // 0.
        CareteWindow();
        int chara_id = GameSystem.instance.data_system.menu_system.edit_chara;
        main_.LoadVoise( chara_id );
        SetViewChara( chara_id, 3, 0 );
    }

    public void SetViewChara( int chara_id, int x, int y )
    {
        // Places a character only while fewer than four are on screen, so a fifth call is ignored.
        // The position array goes to arrangement_service_.SetPosition first, and MakeChara then
        // reads its elements, so any values SetPosition writes into it are what MakeChara uses.
        if ( main_.change_character_.total_count_ < 4 )
        {
            int[] position = new int[] { x, y };
            main_.arrangement_service_.SetPosition( position, chara_id );
            main_.change_character_.MakeChara( chara_id, position[0], position[1] );
        }
    }
    /// <summary>
    /// アイコンを押したときのイベント
    /// </summary>
    /// <param name="tap_unit">選択した背景衣装アイコンのユニット</param>
    public override void PrimaryPushUnit( MenuSelectUnit tap_unit )
    {
        // HeadParts and Accessorie both go to SetAccessorie, and Pose and Effect both go to
        // SetPose.
        GameSystem.instance.sound_ctrl.PlaySE( "se_mm_0027" );

        if ( window_mode_ == SelectWindowMode.Back )
        {
            SetBack(tap_unit);
        }

        if ( window_mode_ == SelectWindowMode.Costume )
        {
            SetCostume( tap_unit );
        }

        if ( window_mode_ == SelectWindowMode.HeadParts )
        {
            SetAccessorie(tap_unit);
        }

        if ( window_mode_ == SelectWindowMode.Accessorie )
        {
            SetAccessorie(tap_unit);
        }

        if ( window_mode_ == SelectWindowMode.CostumeSet )
        {
            SetCostumeset( tap_unit );
        }

        if ( window_mode_ == SelectWindowMode.Pose||window_mode_ == SelectWindowMode.Effect )
        {
            SetPose( tap_unit );
        }

        if ( window_mode_ == SelectWindowMode.Emotion )
        {
            SetEmotion( tap_unit );
        }
    }


    /// <summary>
    /// Indices 0 to 3 get icons in both modes. Outside edit mode, 4 to 6 also get icons and 7 and 8
    /// are cleared; in edit mode, 4 to 8 are cleared. The list therefore needs nine entries.
    /// </summary>
    private void SetTabSprite()
    {
        tab_button_icon_[0].spriteName = "characterview_tab_icon_01";
        tab_button_icon_[1].spriteName = "characterview_tab_icon_02";
        tab_button_icon_[2].spriteName = "characterview_tab_icon_03";
        tab_button_icon_[3].spriteName = "characterview_tab_icon_05";
        if ( !GameSystem.instance.data_system.menu_system.is_edit_avatar )
        {
            tab_button_icon_[4].spriteName = "characterview_tab_icon_06";
            tab_button_icon_[5].spriteName = "characterview_tab_icon_07";
            tab_button_icon_[6].spriteName = "characterview_tab_icon_08";
            tab_button_icon_[7].spriteName = string.Empty;
            tab_button_icon_[8].spriteName = string.Empty;
        }
        else
        {
            tab_button_icon_[4].spriteName = string.Empty;
            tab_button_icon_[5].spriteName = string.Empty;
            tab_button_icon_[6].spriteName = string.Empty;
            tab_button_icon_[7].spriteName = string.Empty;
            tab_button_icon_[8].spriteName = string.Empty;
        }
    }

    /// <summary>
    /// Empty override, so unit selection does nothing in this window.
    /// </summary>
    protected override void SelectUnit( GameObject primary, GameObject secondary )
    {

    }

    /// <summary>
    /// Creates three tabs in both modes, then four more outside edit mode (seven in all) or one
    /// more in edit mode (four in all). The last tab uses the right-edge sprite. The order of
    /// creation fixes the index each Push*Button handler passes to SetTabActive.
    /// </summary>
    protected override void CreateTub()
    {
        MenuSelectTabButton tab_button = null;

        tab_button = window_.CreateTab( PushCostumeButton, "common_costumeset", "common_tab_02_normal_left" );
        tab_button.SetTextActive( false );

        tab_button = window_.CreateTab( PushCostumesetButton, "common_headparts", "common_tab_02_normal_center" );
        tab_button.SetTextActive( false );

        tab_button = window_.CreateTab( PushAccessorieButton, "common_accessorie", "common_tab_02_normal_center" );
        tab_button.SetTextActive( false );

        if ( !GameSystem.instance.data_system.menu_system.is_edit_avatar )
        {
            tab_button = window_.CreateTab( PushHeadpartsButton, "common_emotion", "common_tab_02_normal_center" );
            tab_button.SetTextActive( false );

            tab_button = window_.CreateTab( PushBackButton, "common_pose", "common_tab_02_normal_center" );
            tab_button.SetTextActive( false );

            tab_button = window_.CreateTab( PushEmotionButton, "common_back", "common_tab_02_normal_center" );
            tab_button.SetTextActive( false );

            tab_button = window_.CreateTab( PushPoseButton, "common_back", "common_tab_02_normal_right" );
            tab_button.SetTextActive( false );
        }
        else
        {
            tab_button = window_.CreateTab( PushHeadpartsButton, "common_accessorie", "common_tab_02_normal_right" );
            tab_button.SetTextActive( false );
        }
    }

    private void SetBack( MenuSelectUnit tap_unit )
    {
        // Applies the tapped icon's background data, then refreshes the icons with ResetIcon.
        MenuBackIcon back_icon = tap_unit.GetComponent<MenuBackIcon>();
        main_.SetBackGround( back_icon.back_data_ );

        window_.ResetIcon();
    }

    /// <summary>
    /// ポーズをセットする
    /// </summary>
    /// <param name="tap_unit">セットするアイコン</param>
    private void SetPose( MenuSelectUnit tap_unit )
    {
        MenuPoseIcon pose_icon = tap_unit.GetComponent<MenuPoseIcon>();

        main_.change_character_.PlayMotion( main_.change_character_.select_character_id, pose_icon.motion_data_ );
        window_.ResetIcon();
    }

    /// <summary>
    /// 衣装をセットする
    /// </summary>
    /// <param name="tap_unit">セットするアイコン</param>
    private void SetCostume( MenuSelectUnit tap_unit )
    {
        // Ignores the tap while an earlier costume change has not called back yet.
        if ( wait_ )
        {
            Debug.Log( "No" );
            return;
        }

        MenuViewCostumeIcon costume_icon = tap_unit.GetComponent<MenuViewCostumeIcon>();
        AvatarParam avatar_param = data_system_.user_param.get_view_mode_avatar_data( main_.change_character_.select_character_id );

        // Writes the tapped costume id into the selected character's view-mode avatar data before
        // ChangeCos is called.
        if ( avatar_param.body_id != costume_icon.avatar_data_.id )
        {
            avatar_param.body_id = costume_icon.avatar_data_.id;
        }

        // The reaction voice starts before the costume change is requested.
        PlayChangeCosVoice( costume_icon.cos_id_ );

        // 着せ替え
        wait_ = true;
        // wait_ is set before ChangeCos, so a callback that runs at once still clears it
        // afterwards.
        main_.change_character_.ChangeCos( main_.change_character_.select_character_id, StartChangeCosEffect );
        window_.ResetIcon();
    }

    /// <summary>
    /// 表情をセットする
    /// </summary>
    /// <param name="tap_unit">セットするアイコン</param>
    private void SetEmotion( MenuSelectUnit tap_unit )
    {
        MenuEmotionIcon emotion_icon = tap_unit.GetComponent<MenuEmotionIcon>();

        main_.change_character_.PlayFacialMotion( main_.change_character_.select_character_id, emotion_icon.facial_data_ );
        window_.ResetIcon();
    }

    /// <summary>
    /// 着せ替えアイテムをセットする
    /// </summary>
    /// <param name="tap_unit">セットするアイコン</param>
    private void SetCostumeset( MenuSelectUnit tap_unit )
    {
        if ( wait_ )
        {
            Debug.Log( "No" );
            return;
        }

        MenuViewCostumeIcon avatar_icon = tap_unit.GetComponent<MenuViewCostumeIcon>();
        AvatarParam avatar_param = data_system_.user_param.get_view_mode_avatar_data( main_.change_character_.select_character_id );
        // 衣装をセットする
        if ( avatar_param.body_id != avatar_icon.avatar_data_.id )
        {
            avatar_param.body_id = avatar_icon.avatar_data_.id;
        }

        // アクセサリ一式セットする
        DictionaryCostumeset costumeset_data = data_system_.dictionary_data_system.GetCostumesetDictionary( avatar_icon.avatar_data_.id );
        // The set replaces the whole accessory list. The list is cleared, then each of the four
        // accessory ids is added unless it equals 210000000. Example: a set with ids a, 210000000,
        // b, 210000000 leaves the list as [a, b].
        avatar_param.accessories_id_list.Clear();
        if ( costumeset_data.accesary1_id != 210000000 )
        {
            avatar_param.accessories_id_list.Add( costumeset_data.accesary1_id );
        }
        if ( costumeset_data.accesary2_id != 210000000 )
        {
            avatar_param.accessories_id_list.Add( costumeset_data.accesary2_id );
        }
        if ( costumeset_data.accesary3_id != 210000000 )
        {
            avatar_param.accessories_id_list.Add( costumeset_data.accesary3_id );
        }
        if ( costumeset_data.accesary4_id != 210000000 )
        {
            avatar_param.accessories_id_list.Add( costumeset_data.accesary4_id );
        }
        // As in SetCostume, the voice plays and wait_ blocks further taps until
        // StartChangeCosEffect runs.
        PlayChangeCosVoice( avatar_icon.cos_id_ );

        // 着せ替え
        wait_ = true;
        main_.change_character_.ChangeCos( main_.change_character_.select_character_id, StartChangeCosEffect );
        window_.ResetIcon();
    }

    /// <summary>
    /// アクセサリーをセットする
    /// </summary>
    /// <param name="tap_unit">セットするアイコン</param>
    private void SetAccessorie( MenuSelectUnit tap_unit )
    {
        MenuAccessorieIcon avatar_icon = tap_unit.GetComponent<MenuAccessorieIcon>();
        AvatarParam avatar_param = data_system_.user_param.get_view_mode_avatar_data( main_.change_character_.select_character_id );

        // 01.リセット値なら削除
        if ( avatar_icon.avatar_id_ <= 0 )
        {
            // Any id of 0 or less clears every accessory, not just one. The window controller puts
            // -1 first in both accessory lists for this entry.
            avatar_param.accessories_id_list.Clear();
            // ChangeCos gets a null callback here, so accessory edits play no change effect and
            // never touch wait_.
            main_.change_character_.ChangeCos( main_.change_character_.select_character_id, null );
            window_.ResetIcon();
            return;
        }

        DictionaryAccessory ai = data_system_.dictionary_data_system.GetAccessoryDictionary( avatar_icon.avatar_id_ );

        // 02.着用していない場合は判定後、着用
        if ( !avatar_param.accessories_id_list.Contains( avatar_icon.avatar_id_ ) )
        {

            // Walks the list backwards so that removing an entry does not skip the next one. Every
            // worn accessory for which CheckConflict with the new one is true is removed before
            // the new id is added. Example: with [h1, r1] where only h1 conflicts, the list
            // becomes [r1, new].
            for ( int ID = avatar_param.accessories_id_list.Count - 1; 0 <= ID; ID-- )
            {
                var temp_id = avatar_param.accessories_id_list[ ID ];
                var temp = data_system_.dictionary_data_system.GetAccessoryDictionary( temp_id );
                if ( ai.CheckConflict( temp ) )
                {
                    avatar_param.accessories_id_list.Remove( temp_id );
                }
            }
            avatar_param.accessories_id_list.Add( avatar_icon.avatar_id_ );
            main_.change_character_.ChangeCos( main_.change_character_.select_character_id, null );
        }
        else
        {
            // Tapping an accessory that is already worn takes it off.
            avatar_param.accessories_id_list.Remove( avatar_icon.avatar_id_ );
            main_.change_character_.ChangeCos( main_.change_character_.select_character_id, null );
        }

        window_.ResetIcon();
    }
    /// <summary>
    /// Picks a voice variant from the character's reaction to the costume's category: Like gives 1
    /// to 3, Normal 4 to 6, Hate 7 to 9 and Shy 10 to 12, because the int form of Random.Range
    /// excludes its upper bound. Any other reaction leaves the variant at 0.
    /// </summary>
    private void PlayChangeCosVoice( int costume_id )
    {
        CostumeCategory category = data_system_.dictionary_data_system.GetCostumeDictionary( costume_id ).category_;
        ResourcesAvatar chara_avatar = data_system_.resources_data_system.GetCharacterAvatarDictionary( main_.change_character_.select_character_id );
        // 好きか
        int voice = 0;
        switch ( chara_avatar.GetCharacterReaction( category ) )
        {
            case CharacterReaction.Like:
                voice = UnityEngine.Random.Range( 1, 4 );
                break;
            // 普通
            case CharacterReaction.Normal:
                voice = UnityEngine.Random.Range( 4, 7 );
                break;
            // 嫌
            case CharacterReaction.Hate:
                voice = UnityEngine.Random.Range( 7, 10 );
                break;
            // シャイ
            case CharacterReaction.Shy:
                voice = UnityEngine.Random.Range( 10, 13 );
                break;
        }

        // The key uses the last two digits of the character id padded to four places and the
        // variant padded to five. Example: character 1012 with variant 5 gives
        // vo_gacha_0012_00005.
        int character_num = ( main_.change_character_.select_character_id % 100 );
        string voice_key = string.Format( "vo_gacha_{0:D4}_{1:D5}", character_num, voice );
        Debug.Log( "PlayVoice = " + voice_key );

        // Stops any playing voice first so two reactions do not overlap.
        GameSystem.instance.sound_ctrl.StopVoice();
        GameSystem.instance.sound_ctrl.PlayVoice( voice_key );
    }
    /// <summary>
    /// 衣装替えのエフェクト処理
    /// </summary>
    private void StartChangeCosEffect()
    {
        // Callback from ChangeCos. It clears wait_ first so costume taps are accepted again, then
        // plays the C_Change motion and starts the effect coroutine.
        wait_ = false;

        DictionaryViewModeMotion motion_data = new DictionaryViewModeMotion();
        motion_data.motion_name = "C_Change";

        main_.change_character_.PlayMotion( main_.change_character_.select_character_id, motion_data );
        StartCoroutine( WaitAnime() );
    }

    private IEnumerator WaitAnime()
    {
        // Spawns the open effect under the character's costume manager at local offset (0, 0.75,
        // 0.1), keeps it for 0.4 seconds, then returns it to the Menu pool.
        Transform openeffect_tf_ = GameSystem.instance.pool_system.Spawn("Menu", openeffect_prefab_, Vector3.zero, Quaternion.identity, main_.change_character_.GetViewModeCostumeManager(main_.change_character_.select_character_id).transform);
        openeffect_tf_.localPosition = new Vector3( 0.0f, 0.75f, 0.1f );
        openeffect_tf_.localScale = Vector3.one;

        yield return new WaitForSeconds( 0.4f );
        GameSystem.instance.pool_system.Despawn("Menu",openeffect_tf_);
    }
    /// <summary>
    /// Each tab handler sets the window items and window_mode_ together, so PrimaryPushUnit
    /// dispatches taps by the list now on screen. The SetTabActive index is the tab's position from
    /// CreateTub.
    /// </summary>
    public override void PushCostumeButton()
    {
        window_.SetWindowItem( SelectWindowMode.Costume );
        window_mode_ = SelectWindowMode.Costume;
        ResetWindow();
        window_.SetTabActive( 0 );
    }
    public void PushCostumesetButton()
    {
        window_.SetWindowItem( SelectWindowMode.CostumeSet );
        window_mode_ = SelectWindowMode.CostumeSet;
        window_.SetTabActive( 1 );
        ResetWindow();
    }
    public void PushAccessorieButton()
    {
        window_.SetWindowItem( SelectWindowMode.Accessorie );
        window_mode_ = SelectWindowMode.Accessorie;
        ResetWindow();
        window_.SetTabActive( 2 );
    }
    public void PushHeadpartsButton()
    {
        window_.SetWindowItem( SelectWindowMode.HeadParts );
        window_mode_ = SelectWindowMode.HeadParts;
        window_.SetTabActive( 3 );
        ResetWindow();
    }
    public void PushBackButton()
    {
        window_.SetWindowItem( SelectWindowMode.Back );
        window_mode_ = SelectWindowMode.Back;
        window_.SetTabActive( 4 );
        ResetWindow();
    }
    public void PushEmotionButton()
    {
        window_.SetWindowItem( SelectWindowMode.Emotion );
        window_mode_ = SelectWindowMode.Emotion;
        window_.SetTabActive( 5 );
        ResetWindow();
    }
    public void PushPoseButton()
    {
        window_.SetWindowItem( SelectWindowMode.Pose );
        window_mode_ = SelectWindowMode.Pose;
        window_.SetTabActive( 6 );
        ResetWindow();
    }
}
