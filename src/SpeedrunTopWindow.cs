/*
 * Builds the speedrun top screen and sends its buttons on to other scenes. Start moves the header,
 * banner and buttons onto screen-corner anchors, hooks the scroll events, then runs CreateScene.
 * CreateScene may first play a tutorial adventure that ends by leaving for the episode scene.
 * Otherwise it fetches area data, fills the endless scroll with one difficulty button per area,
 * warps to the last dungeon, lays out tower sprites from the CSV data and fills the still
 * counters. FadeIn runs last and is what turns scrolling, the buttons and the back key back on;
 * GoEpisode, GoAlbum, GoPreset and GoParty act only while ButtonState.All is set, except for
 * GoParty's -1 popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WebClient.Struct;

/// <summary>
/// スピードランTOP画面
/// </summary>
public class SpeedrunTopWindow : MenuPrefabBase
{
    /// <summary>今の高さの準備中オブジェクト</summary>
    [SerializeField]
    Transform tower_parts_prefab_;
    /// <summary>配信バナー</summary>
	[SerializeField]
	SpeedrunBanner banner_;
    /// <summary>ドロップ詳細</summary>
    [SerializeField]
    Transform drop_item_detail_window_prefab_;
    /// <summary>エンドレススクロール</summary>
    [SerializeField]
    EndlessScrollView endless_scroll_view;
    /// <summary>
    /// Used by WarpToIndex to jump the scroll to an element.
    /// </summary>
    [SerializeField]
    Common.UI.EndlessScroll endless_scroll_;
    /// <summary>
    /// Drives per-element setup through SpawnItem and OnInitializeItem once SetOpenDifficulty has
    /// run.
    /// </summary>
    [SerializeField]
    Common.UI.EndlessScrollElementController element_controller_;
    /// <summary>ヘッダー部分</summary>
    [SerializeField]
    Transform header_;
    /// <summary>攻略ポイントボタン</summary>
    [SerializeField]
    Transform episode_button_transform_;
    /// <summary>ヘルプボタンプレハブ</summary>
    [SerializeField]
    Transform help_button_refab_;
    /// <summary>ヘルプボタン配置場所</summary>
    [SerializeField]
    Transform help_button_parent_;
    /// <summary>コンバートボタン</summary>
    [SerializeField]
    Transform preset_button_transform_;
    /// <summary>図鑑ボタン</summary>
    [SerializeField]
    Transform album_button_transform_;
    /// <summary>残り→未取得スチル</summary>
    [SerializeField]
    Transform still_remaining_transform_;
    /// <summary>number=90:関連ダンジョン クアドeasyが▽スチル（3／3） ※４体目・５体目取得済み </summary>
    [SerializeField]
    ExternalizedUILabel still_floor_remaining_right_;
    /// <summary>number=89:残り解放可能残数：（8／45） </summary>
    [SerializeField]
    ExternalizedUILabel still_floor_remaining_left_;
    /// <summary>number=88:攻略ポイント残り解放可能残数：（8／45）</summary>
    [SerializeField]
    ExternalizedUILabel still_episode_remaining_;
    /// <summary>バナーの位置</summary>
    [SerializeField]
    Transform banner_transform_;
    /// <summary>スクロールバーwidget</summary>
    [SerializeField]
    UIWidget scroll_bar_widget_;
    /// <summary>スクロールバーTransform</summary>
    [SerializeField]
    Transform scroll_bar_transform_;
    /// <summary>バッジのオブジェクト</summary>
    [SerializeField]
    GameObject badge_object_;

    /// <summary>
    /// Set in CreateScene from the pooled drop window; PushEnemyButton shows it and
    /// CloseDropItemWindow hides it.
    /// </summary>
    MissionDropWindow drop_detail_window_;
    /// <summary>
    /// Both are set in Start before CreateScene runs.
    /// </summary>
    GameSystem system_;
    SpeedrunMain main_;

    /// <summary>
    /// Local offsets applied in Start after each element is re-parented to its anchor.
    /// </summary>
    [SerializeField] Vector3 header_position_ = Vector3.zero;
    [SerializeField] Vector3 episode_button_position_ = Vector3.zero;
    [SerializeField] Vector3 help_button_position_ = Vector3.zero;
    [SerializeField] Vector3 preset_button_position_ = Vector3.zero;
    [SerializeField] Vector3 album_button_position_ = Vector3.zero;
    [SerializeField] Vector3 still_remaining_position_ = Vector3.zero;
    [SerializeField] Vector3 banner_position_ = Vector3.zero;
    /// <summary>
    /// While false, SetOpenDifficulty initializes the element controller.
    /// </summary>
    bool first_open_select_difficulty_ = false;

    /// <summary>
    /// One entry per spawned scroll element, added in spawn order and looked up by the wrap index
    /// passed to OnInitializeItem.
    /// </summary>
    List<SpeedrunDifficultyButton> button_list_ = new List<SpeedrunDifficultyButton>();

    /// <summary>
    /// 初期化
    /// </summary>
    void Start()
    {
        system_ = GameSystem.instance;
        // The current scene main must be a SpeedrunMain, or the cast throws.
        main_ = (SpeedrunMain)MenuMainBase.current_scene_main;

        // The scroll panel is stretched from 0 at the bottom up to the root's active height and
        // anchored to the base panel; ResetAnchors applies the new values.
        endless_scroll_view.panel.topAnchor.absolute = main_.root.activeHeight;
        endless_scroll_view.panel.bottomAnchor.absolute = 0;
        endless_scroll_view.panel.SetAnchor(main_.base_panel.transform);
        endless_scroll_view.panel.ResetAnchors();

        // Each element leaves this window for an anchor from the prefab manager, so it is laid out
        // relative to that screen edge or corner, then moved to its serialized offset.
        transform.SetParent(main_.prefab_manager_.GetAnchor(Anchor.Top));
        header_.transform.SetParent(main_.prefab_manager_.GetAnchor(Anchor.Top));
        header_.localPosition = header_position_;

        banner_transform_.SetParent(main_.prefab_manager_.GetAnchor(Anchor.BottomLeft));
        banner_transform_.localPosition = banner_position_;
        // SetParent keeps the world scale, which can change the local scale, so it is forced back
        // to one.
        banner_transform_.localScale = Vector3.one;
        

        episode_button_transform_.SetParent(main_.prefab_manager_.GetAnchor(Anchor.BottomRight));
        episode_button_transform_.localPosition = episode_button_position_;

        help_button_parent_.SetParent(main_.prefab_manager_.GetAnchor(Anchor.TopRight));
        help_button_parent_.localPosition = help_button_position_;

        preset_button_transform_.SetParent(main_.prefab_manager_.GetAnchor(Anchor.BottomRight));
        preset_button_transform_.localPosition = preset_button_position_;

        album_button_transform_.SetParent(main_.prefab_manager_.GetAnchor(Anchor.BottomRight));
        album_button_transform_.localPosition = album_button_position_;

        still_remaining_transform_.transform.SetParent(main_.prefab_manager_.GetAnchor(Anchor.BottomRight));
        still_remaining_transform_.transform.localPosition = still_remaining_position_;

        transform.localPosition = Vector3.zero;

        endless_scroll_view.onDragStarted += StartDrag;
        // When scrolling settles, main_.is_end_drag_ is set; StartDrag tells main_ when a drag
        // begins.
        endless_scroll_view.onStoppedMoving += () => { main_.is_end_drag_ = true; };
        // The bar's height is the active height plus its local y offset, truncated to int; for
        // example, 1280 with y = -200.5 gives 1080.
        scroll_bar_widget_.height = main_.root.activeHeight + (int)scroll_bar_transform_.localPosition.y;

        StartCoroutine(CreateScene());
    }

    /// <summary>
    /// エンドレススクロールが始まった時の処理
    /// </summary>
    void StartDrag()
    {
        main_.StartDrag(endless_scroll_view);
    }

    /// <summary>
    /// 「シーン生成」のコルーチン
    /// </summary>
    /// <returns>IEnumerator</returns>
    IEnumerator CreateScene()
    {
        // Reused for each pooled spawn below.
        Transform trans = null;

        //ダンジョン高さ可視化オブジェクトプール生成
        system_.pool_system.CreateTag("Adventure");

        //エンドレススクロールを止める
        endless_scroll_view.enabled = false;

        //ヘルプボタン生成
        trans = system_.pool_system.Spawn("SpeedrunTop", help_button_refab_, help_button_parent_);
        // Points the help button's launcher at guidance 7.
        trans.GetComponent<GuidanceLauncher>().target_guidance_id = 7;

        //ダンジョンから戻ってきた時用のフラグ
        if (system_.data_system.speedrun_system.end_adventure)
        {
            // Coming back from a dungeon: the server is told first, then the local flags are
            // written and saved, and each step is awaited before the next.
            updateOpenSpeedRunFlag api = new updateOpenSpeedRunFlag();
            api.Request();
            while (!api.is_end) { yield return null; }

            //スピードラン初回プレイ演出音声のデータを削除する
            system_.sound_ctrl.SoundDataClear("vo_speedrun_0100");

            // Status 2 keeps the first-play adventure below from playing, and flag 1 keeps the
            // tutorial adventure from playing.
            system_.data_system.user_param.content_open_status[1] = 2;
            system_.data_system.user_param.new_dungeon_adv_flg = 1;
            system_.data_system.SaveParam();

            // Waits for SaveParam to finish before the flag is cleared.
            while (!system_.data_system.is_end) { yield return null; }

            // Cleared so this branch runs once per return.
            system_.data_system.speedrun_system.end_adventure = false;
        }

                //スピードラン初回演出用チュートリアルアドベンチャー再生
        if (system_.data_system.user_param.content_open_status[1] == 1)
        {
            // Status 1 plays the first-play adventure; WaitLoadEndEent waits for it and then calls
            // GoEpisodeScene.
            main_.adv_file_name_ = "story_speedrun_01_00.event";
            main_.adv_voice_name_ = "vo_speedrun_0100";

            main_.GoAdventure();

            yield return StartCoroutine(WaitLoadEndEent(true));
        }

        //スピードラン初回チュートリアルアドベンチャー再生
        if (system_.data_system.user_param.new_dungeon_adv_flg == 0)
        {
            // Flag 0 plays the tutorial adventure, handled the same way, but end_adventure is set
            // unconditionally afterwards.
            main_.adv_file_name_ = "story_speedrun_00_01.event";
            main_.adv_voice_name_ = "vo_speedrun_0001";

            main_.GoAdventure();

            yield return StartCoroutine(WaitLoadEndEent(false));
        }

        //CSVファイルからスピードランの絵柄のデータを読み込む
        main_.LoadCSVFile();

        //ダンジョン情報取得
        getAreaAPI area_api = new getAreaAPI();
        // Awaited so that SetOpenDifficulty and WarpToIndex, which read area_data_list, run after
        // the request ends.
        area_api.Request();
        while (!area_api.is_end)
            yield return null;

        //バナーAPIリクエスト
        banner_.Request("speedruntop");

        SetOpenDifficulty();

        //今いる場所まで飛ぶ
        if (system_.data_system.user_param.last_dungeon_id != 0)
        {
            // The id's decimal text gives the scroll index through characters 4 to 6; e.g. 1001005
            // gives "005" = 5, and the id needs at least seven digits. With no last dungeon (0),
            // the second area's id is used.
            WarpToIndex(int.Parse(system_.data_system.user_param.last_dungeon_id.ToString().Substring(4, 3)));
        }
        else
        {
            WarpToIndex(int.Parse(system_.data_system.speedrun_system.area_data_list[1].area_id.ToString().Substring(4, 3)));
        }

        //絵柄を生成
        foreach (SpeedrunMain.SpeedrunPositionData data in main_.csv_file_data)
        {
            // Only rows of type 0 become tower sprites.
            if(data.type == 0)
            {
                trans = system_.pool_system.Spawn("SpeedrunTop", tower_parts_prefab_, endless_scroll_view.transform);
                UISprite sprite = trans.GetComponent<UISprite>();
                trans.gameObject.SetActive(true);
                sprite.spriteName = data.sprite_name;
                // The size comes from the sprite's native size, then the CSV position, scale and
                // Euler rotation are applied on top.
                sprite.MakePixelPerfect();
                sprite.transform.localPosition = data.position;
                sprite.transform.localScale = data.scale;
                sprite.transform.localRotation = Quaternion.Euler(data.rotation);
            }
        }

        //ドロップアイテム詳細生成
        trans = system_.pool_system.Spawn("Menu", drop_item_detail_window_prefab_, Vector3.zero, Quaternion.identity, main_.prefab_manager_.GetAnchor(Anchor.Centor));
        trans.localPosition = Vector3.zero;
        trans.localScale = Vector3.zero;
        drop_detail_window_ = trans.GetComponent<MissionDropWindow>();
        drop_detail_window_.callBack_button = CloseDropItemWindow;

        //スチル解放で未視聴だったらバッチを付ける
        if (system_.data_system.speedrun_system.episode_badge != 0)
        {
            // A non-zero episode_badge turns the badge on; it is never turned off here.
            badge_object_.SetActive(true);
        }

        // Both labels are cleared, then one line per floor range is appended to each: the floor
        // span on the left and owned/max on the right, so the rows line up.
        still_floor_remaining_left_.text = string.Empty;
        still_floor_remaining_right_.text = string.Empty;

        foreach (SpeedrunTopStillData data in system_.data_system.speedrun_system.floor_still_data)
        {
            still_floor_remaining_left_.text += string.Format(system_.text_manager.GetTextData("top_still_floor").text, data.start_floor, data.end_floor);
            still_floor_remaining_left_.text += "\n";
            still_floor_remaining_right_.text += string.Format(system_.text_manager.GetTextData("top_still_remaining").text, data.num_possession, data.max_num);
            still_floor_remaining_right_.text += "\n";
        }

        // Uses the same remaining-count text as the floor rows, filled with have/necessary still
        // counts.
        still_episode_remaining_.text = string.Format(system_.text_manager.GetTextData("top_still_remaining").text, system_.data_system.speedrun_system.have_still_cnt, system_.data_system.speedrun_system.necessary_still_cnt);

        // FadeIn runs only after everything above is built.
        yield return FadeIn();
    }
    
    /// <summary>
    /// アドベンチャーが終わるのを待つ
    /// </summary>
    /// <param name="first">最初にダンジョンに入ったか</param>
    /// <returns>IEnumerator</returns>
    IEnumerator WaitLoadEndEent(bool first)
    {
        // Polls each frame until the adventure's load-end flag is set.
        while (!main_.load_end_event) { yield return null; }

        //不思議のダンジョンクリアフラグの処理
        if (first)
        {
            // The first-play adventure marks status 2 and sets end_adventure only if the tutorial
            // flag is already non-zero; the tutorial adventure always sets it. Either way the
            // return branch in CreateScene runs on the next entry.
            system_.data_system.user_param.content_open_status[1] = 2;
            if (system_.data_system.user_param.new_dungeon_adv_flg != 0)
            {
                system_.data_system.speedrun_system.end_adventure = true;
            }
        }
        else system_.data_system.speedrun_system.end_adventure = true;

        main_.GoEpisodeScene();
    }

    /// <summary>
    /// アドベンチャー再生
    /// </summary>
    public void GoEpisode()
    {
        if (system_.button_system.isButtonState(ButtonState.All))
        {
            system_.sound_ctrl.PlaySE("se_co_0002", false);
            //選択キャラクタ設定
            var menu = system_.data_system.menu_system;
            // The episode scene reads a selected member, so one is created if missing and given a
            // fixed master id.
            if (menu.SelectedMemberData == null)
                menu.SelectedMemberData = new CharacterListData();

            menu.SelectedMemberData.master_id = 10001004;

            // Tells the episode scene which scene to return to.
            system_.data_system.menu_system.EpisodeBackSceneName = "Menu_Speedrun_Top";

            main_.SetNextScene("Menu_Episode");
        }
    }

    /// <summary>
    /// スチルギャラリー遷移
    /// </summary>
    public void GoAlbum()
    {
        if (system_.button_system.isButtonState(ButtonState.All))
        {
            system_.sound_ctrl.PlaySE("se_co_0002", false);
            main_.SetNextScene("Menu_Album");
        }
    }

    /// <summary>
    /// プリセットボタン
    /// </summary>
    public void GoPreset()
    {
        if (system_.button_system.isButtonState(ButtonState.All))
        {
            // Buttons are switched Off before the scene change, so none of the All-gated handlers
            // here will act again.
            system_.data_system.battle_data_system.battle_type = BattleDataSystem.BATTLE_TYPE.SPEED_RUN;
	        system_.data_system.menu_system.set_preset_ = true;
			system_.button_system.state = ButtonState.Off;
            main_.SetNextScene("Menu_Party");
        }
	}

    /// <summary>
    /// エネミーボタンで詳細ウィンドウ生成
    /// </summary>
    /// <param name="info_list"></param>
    public void PushEnemyButton(List<DungeonEnemyInfo> info_list, int still, int index)
    {
        // Has no button-state check. It forwards the enemy list, still and index to the drop
        // window and shows it.
        system_.sound_ctrl.PlaySE("se_co_0006", false);
        drop_detail_window_.gameObject.SetActive(true);
        drop_detail_window_.SetAllEnemyPlate(info_list, true, "drop_details", index, still);
    }

    /// <summary>
    /// ドロップ詳細ウィンドウ閉じる
    /// </summary>
    /// <param name="obj">GameObject</param>
    public void CloseDropItemWindow(GameObject obj)
    {
        // Installed as the drop window's callBack_button in CreateScene; it restores Normal, not
        // All.
        system_.button_system.state = ButtonState.Normal;
        drop_detail_window_.gameObject.SetActive(false);
    }

    /// <summary>
    /// 選択したら編成画面に行く
    /// </summary>
    /// <param name="index">選択したダンジョン難易度</param>
    public void GoParty(int index)
    {
        // An index of -1 means the difficulty is not open, so a popup is shown instead of leaving
        // the scene.
        if(index == -1)
        {
            //エラー文章設定
            PopupParam popup_param = new PopupParam();
            popup_param = new PopupParam();
            popup_param.popup_mode_ = PopupMode.Normal;
            popup_param.header_text_key_ = "not_open_window_title";
            popup_param.popup_text_key_ = "not_open_dungeon";
            // OK closes the popup and only restores ButtonState.All once the close callback runs.
            popup_param.ok_call_back_ = () =>
            {
                system_.popup_system.Close(() =>
                {
                    system_.button_system.state = ButtonState.All;
                });
            };

            //現在のステートがPopupだとOKボタンが使えない
            system_.button_system.state = ButtonState.Popup;
            system_.popup_system.param_ = popup_param;
            system_.popup_system.OpenWindow();
        }
        else if (system_.button_system.isButtonState(ButtonState.All))
        {
            system_.data_system.battle_data_system.battle_type = BattleDataSystem.BATTLE_TYPE.SPEED_RUN;
            system_.data_system.speedrun_system.is_update = true;
            system_.sound_ctrl.PlaySE("se_co_0002", false);

            //戻ったらSpeedrunMainから呼ばれるメソッドが動作するための情報セット
            system_.data_system.quest_data_system.mission_id = main_.system.area_data_list[index].floor_list[0].mission_id;

            main_.system.select_area_data = index;
            //遷移
            main_.SetNextScene("Menu_Party");
        }
    }

    /// <summary>
    /// 選択出来る難易度表示
    /// </summary>
    void SetOpenDifficulty()
    {
        if (!first_open_select_difficulty_)
        {
            // Registers the init and spawn callbacks against the "SpeedrunTop" pool, then sets the
            // range to one element per area, from 0 to the area count.
            element_controller_.Initialize(OnInitializeItem, SpawnItem, "SpeedrunTop");
            element_controller_.SetRange(0, system_.data_system.speedrun_system.area_data_list.Count);
        }
    }

    void SpawnItem(GameObject go)
    {
        // Caches each spawned element's button so OnInitializeItem avoids GetComponent.
        button_list_.Add(go.GetComponent<SpeedrunDifficultyButton>());
    }

    void OnInitializeItem(GameObject go, int wrap_index, int real_index)
    {
        DataSystem data = system_.data_system;

        // The wrap index picks the recycled button and the real index picks the area; callbacks
        // are reassigned on every reuse.
        button_list_[wrap_index].callback_tap = GoParty;
        button_list_[wrap_index].enemy_button_callback = PushEnemyButton;

        button_list_[wrap_index].SetStatus(data.speedrun_system.area_data_list[real_index], real_index);
    }

    void WarpToIndex(int real_index)
    {
        // Warps to element real_index - 1, e.g. 5 goes to 4, then calls StartDrag so main_ is
        // notified as if a drag began.
        endless_scroll_.WarpTo(real_index - 1);
        this.StartDrag();
    }

    /// <summary>
    /// フェードイン
    /// </summary>
    /// <returns>IEnumerator</returns>
    IEnumerator FadeIn()
    {
        //エンドレススクロールを動かせるようにする
        Tutorial.TutorialSystem tuto_sys = system_.tutorial_system;
        // The tutorial system is told before the BGM and fade waits, and told again with "GOING"
        // once input is back.
        tuto_sys.Call_OnCommunicationEnded("SPEED_RUN_MENU_WILL_START");

        system_.sound_ctrl.FadeBGMIn("bgm", "bgm/", "bgm_speedrun_0001", true, 15f);

        // Waits until the BGM has loaded.
        while (!system_.sound_ctrl.is_load_BGM) { yield return null; }

        //黒いフェードの終了待ち
        Fade fade = system_.fade;
        LoadingTipsCtrl loading_tips_ctrl = system_.loading_tips_ctrl;
        // If no fade is running, a fade-in is started and awaited.
        if (!fade.is_fade)
        {
            fade.fade_in(0);
            while (!fade.is_end) yield return null;
        }

        //tips終了待ち
        if (loading_tips_ctrl.is_play)
        {
            // Any loading tips still playing are stopped and awaited.
            loading_tips_ctrl.stop();
            while (loading_tips_ctrl.is_play) yield return null;
        }

        // Re-enables what CreateScene disabled and registers BackScene on the back key.
        endless_scroll_view.enabled = true;
        system_.button_system.state = ButtonState.All;
        system_.button_system.back_key.enabled = true;
        system_.button_system.back_key.Push(main_.BackScene);
        tuto_sys.Call_OnCommunicationEnded("SPEED_RUN_MENU_GOING");
    }

    /// <summary>
    /// バナー押す
    /// </summary>
    public void PushBanner()
    {
		// Has no button-state check. It sets the shop's return scene and shop id before going to
		// the shop.
		system_.data_system.menu_system.back_scene_ = "Menu_Speedrun_Top";
        system_.data_system.menu_system.select_shop_manage_id_ = ManageShopIDs.SpeedrunReminiscence;
        main_.SetNextScene("Menu_Shop");
    }
}
