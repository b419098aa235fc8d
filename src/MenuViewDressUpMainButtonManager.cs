/*
 * Drives the main button bar of the character view screen. Each Push method checks that at least
 * one character is placed (change_character_.total_count_ not zero); if so it plays a sound and
 * moves the owning prefab to a named state through NextState, and if not it plays a different
 * sound and does nothing else. Start finds CharacterViewMain and stores this instance in its
 * button_manager_. Start must run before any Push or Update call, because they all read main_.
 * Update greys the buttons while no character is placed, and PushTabCallBack keeps one highlighted
 * tab in step with the Select, DressUp and Arrange states.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuViewDressUpMainButtonManager : MenuPrefabBase
{
    /// <summary>
    /// Buttons tinted by Update. Index 4 is the eye button whose sprite ChangeEye and ChangeAllEye
    /// swap, so the list needs at least five entries.
    /// </summary>
    [SerializeField]
    private List<UISprite> sprite_;
    [SerializeField]
    private UILabel eye_button_text_;

    /// <summary>
    /// Tab labels indexed by tab id: 0 from PushSelect, 1 from PushDressUp and 2 from PushArrange.
    /// PushTabCallBack overwrites the first param object of each.
    /// </summary>
    [SerializeField]
    private List<ExternalizedUILabel> tab_button_list_;
    /// <summary>
    /// Index 0 is the parameter for the highlighted tab and index 1 is the parameter for a plain
    /// tab.
    /// </summary>
    [SerializeField]
    protected List<UIParameter.LabelParamObjectType> effect_param_list_;
    /// <summary>
    /// Id of the tab that is currently highlighted. It starts at 0, so tab 0 counts as selected
    /// before any push.
    /// </summary>
    private int push_tab_button_id_;

    [SerializeField]
    protected List<UISprite> tab_sprite_list_;
    /// <summary>
    /// Same convention as effect_param_list_: index 0 is the highlighted sprite name and index 1 is
    /// the plain one.
    /// </summary>
    [SerializeField]
    protected List<string> tab_sprite_name_;

    private CharacterViewMain main_;
    /// <summary>
    /// 開始処理
    /// </summary>
    public void Start() 
    {

        // Registers itself on CharacterViewMain so other screens can reach this bar, in
        // avatar-edit mode too.
        main_ = GameObject.Find( "CharacterViewMain" ).GetComponent<CharacterViewMain>();

        // In avatar-edit mode the name board shows the edit title and this bar is hidden.
        if ( GameSystem.instance.data_system.menu_system.is_edit_avatar )
        {

            main_.prefab_manager_.GetPrefab( "NameBoard" ).GetComponent<MenuNameBoard>().SetName( "アバター編集" );
            gameObject.SetActive( false );
        }

        main_.button_manager_ = this;

    }
    /// <summary>
    /// 選択ボタン処理
    /// </summary>
    public void PushSelect()
    {
        // Unlike the other state buttons, Select has no placed-character check. It highlights tab
        // 0 before changing state.
        GameSystem.instance.sound_ctrl.PlaySE( "se_co_0001" );
        PushTabCallBack( 0 );
        NextState( "Select" );
    }

    /// <summary>
    /// クリア処理
    /// </summary>
    public void PushClear()
    {
        // Same guard as the other buttons: with no character placed, only the second sound plays
        // and the state does not change.
        if(main_.change_character_.total_count_ != 0)
        {
            GameSystem.instance.sound_ctrl.PlaySE("se_co_0001");
            NextState("Clear");
        }
        else
            GameSystem.instance.sound_ctrl.PlaySE("se_co_0005");
    }

    /// <summary>
    /// 撮影クリア処理
    /// </summary>
    public void PushPicture()
    {
        if(main_.change_character_.total_count_ != 0)
        {
            // The picture setup on the character manager runs before the state moves to Picture.
            main_.mode_character_manager.SetPicture();
            GameSystem.instance.sound_ctrl.PlaySE("se_co_0001");
            NextState("Picture");
        }
        else
            GameSystem.instance.sound_ctrl.PlaySE("se_co_0005");
    }

    public void PushDressUp()
    {
        if(main_.change_character_.total_count_ != 0)
        {
            GameSystem.instance.sound_ctrl.PlaySE("se_co_0001");
            PushTabCallBack( 1 );
            NextState("DressUp");
        }
        else
            GameSystem.instance.sound_ctrl.PlaySE("se_co_0005");
    }

    public void PushHelp()
    {
        // Unlike the other buttons, this one plays no sound when no character is placed. The
        // popup's OK callback only closes the popup again.
        if(main_.change_character_.total_count_ != 0)
        {
            GameSystem.instance.sound_ctrl.PlaySE("se_co_0001");
            PopupSystem popup_system = GameSystem.instance.popup_system;
            PopupParam popup_param = new PopupParam();
            popup_param.header_text_key_ = "camera_message_header";
            popup_param.popup_text_key_ = "camera_message";
            popup_param.popup_mode_ = PopupMode.Normal;
            popup_param.ok_call_back_ = (() => { popup_system.Close(); });
            popup_system.param_ = popup_param;
            popup_system.OpenWindow();
        }
    }

    public void PushEye()
    {

        if ( main_.change_character_.total_count_ != 0 )
        {
            GameSystem.instance.sound_ctrl.PlaySE( "se_co_0001" );
            // Passes the inverse of the current fixed-eyes flag, so each press flips it and the
            // label and sprite follow.
            ChangeEye( !main_.change_character_.is_fixed_eyes );
        }
        else
            GameSystem.instance.sound_ctrl.PlaySE( "se_co_0005" );
    }

    /// <summary>
    /// Sets the single fixed-eyes flag on change_character_ and shows the matching text, font and
    /// eye sprite in sprite_[4]. The true and false branches differ only in the flag value, the
    /// text key and the sprite name.
    /// </summary>
    public void ChangeEye( bool in_eye )
    {
        if ( in_eye )
        {

            main_.change_character_.is_fixed_eyes = true;
            TextManager.TextData text_data = GameSystem.instance.text_manager.GetTextData( "eyeline_on" );
            eye_button_text_.text = text_data.text;
            eye_button_text_.bitmapFont = text_data.font_;
            sprite_[4].spriteName = "characterview_button_eye_on";
        }
        else
        {
            main_.change_character_.is_fixed_eyes = false;
            TextManager.TextData text_data = GameSystem.instance.text_manager.GetTextData( "eyelline_off" );
            eye_button_text_.text = text_data.text;
            eye_button_text_.bitmapFont = text_data.font_;
            sprite_[4].spriteName = "characterview_button_eye_off";
        }
    }


    /// <summary>
    /// Same display update as ChangeEye, but the flag is applied through SetFixedEyesAll instead of
    /// the single is_fixed_eyes field.
    /// </summary>
    public void ChangeAllEye( bool in_eye )
    {
        if ( in_eye )
        {
            main_.change_character_.SetFixedEyesAll( true );
            TextManager.TextData text_data = GameSystem.instance.text_manager.GetTextData( "eyeline_on" );
            eye_button_text_.text = text_data.text;
            eye_button_text_.bitmapFont = text_data.font_;
            sprite_[4].spriteName = "characterview_button_eye_on";
        }
        else
        {
            main_.change_character_.SetFixedEyesAll( false );
            TextManager.TextData text_data = GameSystem.instance.text_manager.GetTextData( "eyelline_off" );
            eye_button_text_.text = text_data.text;
            eye_button_text_.bitmapFont = text_data.font_;
            sprite_[4].spriteName = "characterview_button_eye_off";
        }
    }
    /// <summary>
    /// タップポジション変更処理
    /// </summary>
    public void PushArrange()
    {
        if(main_.change_character_.total_count_ != 0)
        {
            GameSystem.instance.sound_ctrl.PlaySE("se_co_0001");
            PushTabCallBack( 2 );
            NextState("Arrange");
        }
        else
            GameSystem.instance.sound_ctrl.PlaySE("se_co_0005");
    }

    /// <summary>
    /// セーブ処理
    /// </summary>
    public void PushSave()
    {
        if(main_.change_character_.total_count_ != 0)
        {
            GameSystem.instance.sound_ctrl.PlaySE("se_co_0001");
            // back_main_ is set before the state moves to Save. MenuViewSaveWindow.OnBackKey reads
            // it to choose between closing back and jumping to End.
            CharacterViewMain main = MenuMainBase.current_scene_main as CharacterViewMain;
            main.back_main_ = true;
            NextState("Save");
        }
        else
            GameSystem.instance.sound_ctrl.PlaySE("se_co_0005");
    }

    /// <summary>
    /// ロード処理
    /// </summary>
    public void PushLoad()
    {
        if(main_.change_character_.total_count_ != 0)
        {
            GameSystem.instance.sound_ctrl.PlaySE("se_co_0001");
            NextState("Load");
        }
        else
            GameSystem.instance.sound_ctrl.PlaySE("se_co_0005");
    }

    /// <summary>
    /// Runs every frame. Sprites are full white while at least one character is placed and 0.5 grey
    /// otherwise, which matches the guards in the Push methods.
    /// </summary>
    public void Update()
    {
        if(main_.change_character_.total_count_ != 0)
        {
            foreach(var sprite in sprite_)
                sprite.color = new Color(1.0f,1.0f,1.0f);

        }
        else
        {
            foreach(var sprite in sprite_)
                sprite.color = new Color(0.5f,0.5f,0.5f);
        }
    }

    /// <summary>
    /// Does nothing when the pushed id is already highlighted. Otherwise the old tab gets the plain
    /// sprite and parameter (index 1) and the new tab gets the highlighted ones (index 0), and
    /// ReflectParam applies each change. Example: with tab 0 highlighted, PushTabCallBack(2) dims
    /// tab 0, lights tab 2 and stores 2.
    /// </summary>
    public void PushTabCallBack( int button_id )
    {
        if ( button_id != push_tab_button_id_ )
        {
            tab_sprite_list_[push_tab_button_id_].spriteName = tab_sprite_name_[1];
            tab_button_list_[push_tab_button_id_].param_objects_[0] = effect_param_list_[1];
            tab_button_list_[push_tab_button_id_].ReflectParam();

            tab_sprite_list_[button_id].spriteName = tab_sprite_name_[0];
            tab_button_list_[button_id].param_objects_[0] = effect_param_list_[0];
            tab_button_list_[button_id].ReflectParam();

            push_tab_button_id_ = button_id;
        }
    }
}
