/*
 * Shows and runs the home screen's top-level menu, which a pool spawns and despawns. Start
 * collapses the menu and fades out. The fade's end action loads the menu background, and its
 * callback builds the root menu and name board, opens the view and pushes PushBackButton onto the
 * back-key stack. Later enables repeat the fade and reopen once is_start_ is set. The inheritance,
 * option and official-info popups share one gray curtain, and last_gray_curtain_caller_ records
 * which popup's close_callback to detach. The "other" submenu hides the root menu and swaps
 * back_button_callback_ until it closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("UI/Menu/ComprehensiveMenu")]
public class ComprehensiveMenu : MenuPrefabBase
{
    #region 変数宣言
    /// <summary>
    /// Filled in lazily by the main property below; SetName reads this field directly.
    /// </summary>
    private HomeMain main_ = null;

    //ボタンに登録するデリゲートで参照するコールバック
    public Action back_button_callback_;

    [SerializeField]
    private Transform root_menu_prefab_; // Assign in Editor.
    /// <summary>
    /// Set in LoadBGCallBack; the popup buttons reparent the gray curtain under it, so they need
    /// the menu to be built first.
    /// </summary>
    private GameObject root_menu_;

    [SerializeField]
    private Transform other_menu_prefab_; // Assign in Editor.
    private ComprehensiveMenuOther other_menu_;

    //BG用画像ロード
    [SerializeField]
    private AssetBundleSprite back_ground_sprite_; // Assign in Editor.

    private GameSystem game_system_;

    //初回起動判定(OnEnableでのアニメーション分岐に使用)
    private bool is_start_ = false;
    #endregion

    /// <summary>
    /// Receives NextState("Back") from BackButtonCallBack and the state names forwarded by
    /// ComprehensiveMenuOther.
    /// </summary>
    public MenuPrefabBase menu_base_;

    [SerializeField]
    private Transform name_board_prefab_; // Assign in Editor.
    private HomeNameBoard name_board_;

    [SerializeField]
    private Transform inheritance_popup_prefab_;
    private InheritancePopup inheritance_popup_;

    [SerializeField]
    private Transform option_popup_prefab_;
    private ConfigPopup option_popup_;

    [SerializeField]
    private Transform official_info_prefab_;
    private OfficialInformationPopup official_info_popup_;

    public GameObject gray_curtain_;
    /// <summary>
    /// The popup whose close_callback PopupCloseCallBack or OptionPopupCloseCallBack detaches; it
    /// must carry a WindowLikeUIBase.
    /// </summary>
    public GameObject last_gray_curtain_caller_;

    [SerializeField]
    private Transform profile_window_parent_;

    [SerializeField]
    private Transform profile_window_prefab_;
    private PlayerDetailWindow profile_window_;

    #region ゲーム処理
    /// <summary>
    /// Looks up the scene object named "HomeMain" on first use and caches its HomeMain component.
    /// </summary>
    private HomeMain main
    {
        get
        {
            if (main_ == null)
                main_ = GameObject.Find("HomeMain").GetComponent<HomeMain>();

            return main_;
        }
    }

    /// <summary>
    /// 開始時処理
    /// </summary>
    public void Start()
    {
        // Zero Y scale hides the menu until LoadBGCallBack sets the scale back to one.
        this.transform.localScale = new Vector3(1, 0, 1);
        game_system_ = GameSystem.instance;

        //起動時にアニメーションで発生する灰色カーテンを無効化
        gray_curtain_.SetActive(false);

        //endAction指定回数を自動破棄させない
        Fade.instance.end_action = delegate
        {
            //bgをメニュー用に切り替え
            back_ground_sprite_.LoadTexture(
                "AssetBundle/BackGround/Menu/", "bg_2d_010001",
                "bg_2d_010001", true, LoadBGCallBack);
        };
        // end_action is assigned before fade_out and WaitAndExecution, so the background load is
        // in place when the fade ends.
        Fade.instance.fade_out(0);
        Fade.instance.WaitAndExecution();
        // Input stays off during the fade; LoadBGCallBack switches the button state to Popup.
        game_system_.button_system.state = ButtonState.Off;
    }

    void OnSpawned()
    {
        // The flag is consumed: it is reset here, so only this spawn returns through
        // NextState("Back") and a later spawn without it despawns instead.
        if (GameSystem.instance.data_system.menu_system.is_buck_comprehensive_menu_)
        {
            //一度使ったら破棄
            GameSystem.instance.data_system.menu_system.is_buck_comprehensive_menu_ = false;
            backscene_comprehensive_ = true;
        }
        else
            backscene_comprehensive_ = false;
    }

    // メニュー背景画像
    private void LoadBGCallBack()
    {
        // Restores the scale flattened in Start; this callback is the first point at which the
        // menu becomes visible.
        this.transform.localScale = new Vector3(1, 1, 1);

        //倍率等の調整をしたいのでモデルからプレハブ化したものを使用
        is_start_ = true;

        // Root Menu.
        Transform menu_trans = GameSystem.instance.pool_system.Spawn("Menu", root_menu_prefab_, Vector3.zero, Quaternion.identity, this.transform);
        menu_trans.localPosition = Vector3.zero;
        menu_trans.localScale = Vector3.one;
        root_menu_ = menu_trans.gameObject;

        // 名前ボード
        Transform name_board_trans = GameSystem.instance.pool_system.Spawn("Menu", name_board_prefab_, Vector3.zero, Quaternion.identity, this.transform);
        // Placed at the top-left anchor with zero local offset, then moved under this menu.
        // Setting Transform.parent keeps world position, so the board keeps the anchor's placement
        // but is owned by the menu.
        name_board_trans.parent = this.main.prefab_manager_.GetAnchor(Anchor.TopLeft);
        name_board_trans.localPosition = Vector3.zero;
        name_board_trans.localScale = Vector3.one;
        name_board_trans.parent = this.transform;
        // The first BoxCollider under the name board serves as the back button;
        // SetBackButtonActive toggles it and stays null until this line has run.
        back_button_collider_ = name_board_trans.GetComponentInChildren<BoxCollider>();

        name_board_ = name_board_trans.GetComponent<HomeNameBoard>();
        name_board_.SetNameText("total_menu");
        name_board_.SetButtonGroup(ButtonState.Popup);

        game_system_.button_system.state = ButtonState.Popup;
        //戻るボタンのコールバックをセット
        back_button_callback_ = new Action(this.PushBackButton);

        Fade.instance.fade_in(0);

        //バックキー設定
        prev_backkey_state_ = GameSystem.instance.button_system.back_key.enabled;
        GameSystem.instance.button_system.back_key.enabled = true;
        // Each push here and in OnEnable is matched by the Pop in PushBackButton.
        GameSystem.instance.button_system.back_key.Push(this.PushBackButton);
    }

    /// <summary>
    /// 有効時処理
    /// </summary>
    //2回目以降起動時
    private void OnEnable()
    {
        // On the first activation Start has not run yet and is_start_ is false, so the first open
        // is left to Start and LoadBGCallBack.
        if (is_start_)
        {
            //endAction指定回数を自動破棄させない
            Fade.instance.end_action = delegate
            {
                this.transform.localScale = new Vector3(1, 1, 1);
                // The name board was hidden by PushBackButton and is shown again here along with
                // the scale.
                name_board_.gameObject.SetActive(true);

                Fade.instance.fade_in(0);
                game_system_.button_system.state = ButtonState.Popup;

                //バックキー設定
                prev_backkey_state_ = GameSystem.instance.button_system.back_key.enabled;
                GameSystem.instance.button_system.back_key.enabled = true;
                // Pushes the handler again because PushBackButton popped it on the last close.
                GameSystem.instance.button_system.back_key.Push(this.PushBackButton);
            };
            Fade.instance.fade_out(0);
            Fade.instance.WaitAndExecution();
            game_system_.button_system.state = ButtonState.Off;
        }
    }
    #endregion
    #region ボタンコールバック
    /// <summary>
    /// キャラクターを元に戻す
    /// 戻るボタン
    /// </summary>
    public void PushBackButton()
    {
        // Goes through the main property, so HomeMain is found on first use.
        main.home_character_manager.CharacterReload();

        //endAction指定回数を自動破棄させない
        Fade.instance.end_action = delegate
        {
            // Collapses the menu once the fade ends; the fade is reversed only when the menu was
            // not opened through the back-return flag.
            this.transform.localScale = new Vector3(1, 0, 1);
            name_board_.gameObject.SetActive(false);

            //遷移前の状態ならフェードを戻す
            if (backscene_comprehensive_ == false)
                Fade.instance.fade_in(0);

            //バックキー設定
            GameSystem.instance.button_system.back_key.enabled = prev_backkey_state_;

            // Runs last, after the scale, fade and back-key state are restored, and either changes
            // state or despawns this object.
            this.BackButtonCallBack();
        };

        Fade.instance.fade_out(0);
        Fade.instance.WaitAndExecution();
        // Buttons return to Normal at once, not when the fade ends.
        game_system_.button_system.state = ButtonState.Normal;

        //バックキー設定
        GameSystem.instance.button_system.back_key.enabled = false;
        // The back key is disabled and the handler popped right away, so it cannot fire again
        // during the fade.
        GameSystem.instance.button_system.back_key.Pop();

        game_system_.sound_ctrl.PlaySE("se_co_0003");
    }

    /// <summary>
    /// Spawns a new profile window from the pool at each call under profile_window_parent_ with
    /// panel depth 300, and opens it for the user's friend_id. The back key stays off until
    /// ProfileCloseCallBack despawns the window.
    /// </summary>
    public void PushProfileButton(System.Action call_back_)
    {
        Transform temp_profile_window_trans_ = game_system_.pool_system.Spawn("Menu", profile_window_prefab_, Vector3.zero, Quaternion.identity, profile_window_parent_);
        temp_profile_window_trans_.localPosition = Vector3.zero;
        temp_profile_window_trans_.localScale = Vector3.one;
        temp_profile_window_trans_.GetComponent<UIPanel>().depth = 300;

        profile_window_ = temp_profile_window_trans_.GetComponent<PlayerDetailWindow>();
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0006", false);
        profile_window_.Open(call_back_, GameSystem.instance.data_system.user_param.friend_id);
        profile_window_.end_call_back_ += ProfileCloseCallBack;

        // A name changed in the profile window is passed to the home status bar through SetName.
        profile_window_.new_name_call_back_ = SetName;
        GameSystem.instance.button_system.back_key.enabled = false;
    }

    public void SetName(string name)
    {
        main_.home_ui_manager.home_status_bar_.SetName(name);
    }

    private void ProfileCloseCallBack()
    {
        GameSystem.instance.pool_system.Despawn("Menu", profile_window_.transform);
        // Sets the back key to true on close, not to a saved state.
        GameSystem.instance.button_system.back_key.enabled = true;
    }
    #endregion

    #region インターフェース
    /// <summary>
    /// Set on each spawn by OnSpawned and read by PushBackButton and BackButtonCallBack.
    /// </summary>
    private bool backscene_comprehensive_ = false;       //CSで使うデータ
    private bool prev_backkey_state_ = false;

    private BoxCollider back_button_collider_;

    private void BackButtonCallBack()
    {
        // When the flag is set, the menu state machine moves to "Back". Otherwise this menu goes
        // back into the "Menu" pool.
        if (backscene_comprehensive_)
            menu_base_.NextState("Back");
        else //破棄
            GameSystem.instance.pool_system.Despawn("Menu", this.transform);
    }
    #endregion

    /// <summary>
    /// The popup is spawned once with zero Y scale and reused after that. The curtain is shown
    /// before OpenEntry, and PopupCloseCallBack hides it again.
    /// </summary>
    public void PushInheritanceButton()
    {
        gray_curtain_.transform.parent = root_menu_.transform;
        gray_curtain_.SetActive(true);

        if (inheritance_popup_ == null)
        {
            Transform temp_popup_trans_ = GameSystem.instance.pool_system.Spawn("Menu", inheritance_popup_prefab_,
                                                                        Vector3.zero, Quaternion.identity, this.transform);
            temp_popup_trans_.transform.localScale = new Vector3(1, 0, 1);
            temp_popup_trans_.localPosition = Vector3.zero;
            inheritance_popup_ = temp_popup_trans_.GetComponent<InheritancePopup>();
        }

        last_gray_curtain_caller_ = inheritance_popup_.gameObject;
        // The handler is added on each open and removed by PopupCloseCallBack, so handlers do not
        // pile up across repeated opens.
        inheritance_popup_.close_callback += PopupCloseCallBack;
        inheritance_popup_.OpenEntry();
    }

    public void PopupCloseCallBack()
    {
        // Reads the component from last_gray_curtain_caller_ to detach itself, so it relies on
        // that field still naming the popup that closed.
        last_gray_curtain_caller_.GetComponent<WindowLikeUIBase>().close_callback -= PopupCloseCallBack;
        gray_curtain_.SetActive(false);
    }

    public void PushOptionButton()
    {
        gray_curtain_.transform.parent = root_menu_.transform;
        gray_curtain_.SetActive(true);

        if (option_popup_ == null)
        {
            // Unlike the other popups, this one is parented to this menu's parent, not to the menu
            // itself.
            Transform temp_popup_trans_ = GameSystem.instance.pool_system.Spawn("Menu", option_popup_prefab_,
                                                                        Vector3.zero, Quaternion.identity, this.transform.parent);
            temp_popup_trans_.transform.localScale = new Vector3(1, 0, 1);
            temp_popup_trans_.localPosition = Vector3.zero;
            option_popup_ = temp_popup_trans_.GetComponent<ConfigPopup>();
        }

        last_gray_curtain_caller_ = option_popup_.gameObject;
        // Uses its own close handler, so it removes only the handler that was added here.
        option_popup_.close_callback += OptionPopupCloseCallBack;
        option_popup_.Open();
    }

    public void OptionPopupCloseCallBack()
    {
        last_gray_curtain_caller_.GetComponent<WindowLikeUIBase>().close_callback -= OptionPopupCloseCallBack;
        gray_curtain_.SetActive(false);
    }

    public void PushOfficialInfoButton()
    {
        gray_curtain_.transform.parent = root_menu_.transform;
        gray_curtain_.SetActive(true);

        if (official_info_popup_ == null)
        {
            Transform official_info_trans_ = GameSystem.instance.pool_system.Spawn("Menu", official_info_prefab_,
                                                                        Vector3.zero, Quaternion.identity, this.transform);
            official_info_trans_.localPosition = Vector3.zero;
            official_info_trans_.localScale = new Vector3(1, 0, 1);
            official_info_popup_ = official_info_trans_.GetComponent<OfficialInformationPopup>();
        }

        last_gray_curtain_caller_ = official_info_popup_.gameObject;
        // Activated explicitly before Open; this popup's close also goes through
        // PopupCloseCallBack.
        official_info_popup_.gameObject.SetActive(true);
        official_info_popup_.Open();
        official_info_popup_.close_callback += PopupCloseCallBack;
    }

    public void PushOtherButton()
    {
        if (other_menu_ == null)
        {
            Transform other_menu_trans_ = GameSystem.instance.pool_system.Spawn("Menu", other_menu_prefab_,
                                                                        Vector3.zero, Quaternion.identity, this.transform);
            other_menu_trans_.localPosition = Vector3.zero;
            other_menu_trans_.localScale = new Vector3(1, 0, 1);
            other_menu_ = other_menu_trans_.GetComponent<ComprehensiveMenuOther>();
        }

        // The root menu is hidden while the submenu is shown; PushOtherBackButton shows it again.
        root_menu_.SetActive(false);
        name_board_.SetNameText("other");
        other_menu_.GetComponent<ComprehensiveMenuOther>().Open();

        // The back button and the submenu's OnBackKey both call this field, so back now leaves the
        // submenu instead of the whole menu.
        back_button_callback_ = new Action(this.PushOtherBackButton);
    }

    private void PushOtherBackButton()
    {
        // The root menu and back handler come back only in Close's completion callback, while the
        // title text and sound change at once.
        if (other_menu_ != null)
            other_menu_.Close(() =>
            {
                root_menu_.SetActive(true);
                back_button_callback_ = new Action(this.PushBackButton);
            });
        name_board_.SetNameText("total_menu");
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0003");
    }

    public void SetBackButtonActive(bool active)
    {
        // Throws if it is called before LoadBGCallBack has found the collider.
        back_button_collider_.enabled = active;
    }

    /// <summary>
    /// Fades out and waits for the fade, then starts the loading tips and waits until they are
    /// playing. Only after that does it end the current scene and load the named one.
    /// ComprehensiveMenuOther calls it with "Opening".
    /// </summary>
    public IEnumerator ButtonCallBackCoroutine(string state)
    {
        GameSystem.instance.fade.fade_out(0);
        while (GameSystem.instance.fade.is_end == false) yield return null;

        GameSystem.instance.loading_tips_ctrl.play(Color.black, 201, true);
        while (GameSystem.instance.loading_tips_ctrl.is_play == false) yield return null;

        // The scene is ended through the static current_scene_main before setScene switches to the
        // requested one.
        MenuMainBase.current_scene_main.SceneEnd();
        GameSystem.instance.scene_ctrl.setScene(state);
    }
}
