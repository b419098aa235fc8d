/*
 * Shows a shortage popup for a shop's currency and, when its confirm button is pressed, sends the
 * player on to a shop. SetWindow must run first: it picks the heading, body text and confirm
 * button for the shop ID and stores that ID, which every later step reads. Confirming closes the
 * popup, then either shows a "not open" notice or runs WaitPushOK. WaitPushOK fetches the speedrun
 * difficulty cap when needed, fires call_back_, and either fades from Home into the menu shop
 * scene or just despawns this window.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


/**
* @File ShopNotEnoughPopUp.cs
* @brief  ショップの通貨不足ポップアップ
*/
public class ShopNotEnoughPopUp : PopupBase
{
    /// <summary>
    /// Optional listener that WaitPushOK invokes with the stored shop ID before any scene change or
    /// despawn.
    /// </summary>
    public Action<int> call_back_ = null;


    /**
    * SerializeField
    */
    [SerializeField]
    private UILabel heading_text_;
    [SerializeField]
    private UILabel window_text_;


    //ショップID
    private int manage_shop_id_ = 0;
    [SerializeField]
    private List<GameObject> button_list_ = new List<GameObject>();

    protected override void OnBackKey()
    {
        base.OnBackKey();

        // The back key closes the popup without navigating; EndClose then re-enables every button.
        base.Close(EndClose);
    }

    private void EndClose()
    {
        GameSystem.instance.button_system.state = ButtonState.All;
    }


    /*!
    * @brief ウインドウの設定
    * @param　ショップID（ManageShopIDs）
    */
    public void SetWindow(int manage_shop_id)
    {
        var text_manager = GameSystem.instance.text_manager;
        //原石で解放したかったが、ほんとは原石じゃないとOKボタンを有効にしたかったんですが
        bool is_payment_gem = true;
        // Only the speedrun shop counts as a non-gem payment; every other ID, unknown ones
        // included, is treated as gem.
        if (manage_shop_id == ManageShopIDs.SpeedrunReminiscence.Value)
        {
            is_payment_gem = false;
        }
        // Entry 0 is the gem button and entry 1 the other one, so the list needs at least two
        // entries and exactly one is shown.
        this.button_list_[0].SetActive(is_payment_gem);
        this.button_list_[1].SetActive(!is_payment_gem);
        //文字
        if (manage_shop_id == ManageShopIDs.Arena.Value)
        {
            this.heading_text_.text = text_manager.GetTextData("shop", "arena_shortage").text;
            this.window_text_.text = text_manager.GetTextData("shop", "arena_shortage_text").text;
        }
        else if (manage_shop_id == ManageShopIDs.Payment_Gem.Value)
        {
            this.heading_text_.text = text_manager.GetTextData("shop", "gem_shortage").text;
            this.window_text_.text = text_manager.GetTextData("shop", "gem_shortage_text").text;
        }
        else if (manage_shop_id == ManageShopIDs.SpeedrunReminiscence.Value)
        {
            this.heading_text_.text = text_manager.GetTextData("shop", "speedrun_shortage").text;
            this.window_text_.text = text_manager.GetTextData("shop", "speedrun_shortage_text").text;
        }
        else
        {
            // IDs that match no case fall back to the gem shortage text.
            this.heading_text_.text = text_manager.GetTextData("shop", "gem_shortage").text;
            this.window_text_.text = text_manager.GetTextData("shop", "gem_shortage_text").text;
        }

        // Stored for PushOK and WaitPushOK, which run after the popup has closed.
        this.manage_shop_id_ = manage_shop_id;


        //表示
        this.Open();
    }

    private void PushYesButton()
    {
        // Navigation starts only after the close finishes, since PushOK is passed as the close
        // callback.
        base.Close(PushOK);
    }

    private void PushOK()
    {
        var user_param = GameSystem.instance.data_system.user_param;
        PopupSystem popup_system = GameSystem.instance.popup_system;
        PopupParam param = new PopupParam();
        //調整中だったら出るやつ
        if (manage_shop_id_ == ManageShopIDs.Arena.Value)
        {
            // Slot 0 of content_open_status gates the arena and slot 1 the speedrun; a value of 0
            // shows a notice popup instead of navigating.
            if (user_param.content_open_status[0] == 0)
            {
                param = new PopupParam();
                param.popup_mode_ = PopupMode.Normal;
                param.header_text_key_ = "not_open_window_title";
                param.popup_fixed_text_ = "アリーナは現在開放されていません。";
                // Closing that notice restores the buttons and despawns this window, with no
                // navigation.
                param.ok_call_back_ = () => { CloseNotOpenShopWindow(); };
                popup_system.param_ = param;
                popup_system.OpenWindow();
            }
            else
            {
                StartCoroutine(WaitPushOK());
            }
        }
        else if (manage_shop_id_ == ManageShopIDs.SpeedrunReminiscence.Value)
        {
            if (user_param.content_open_status[1] == 0)
            {
                param = new PopupParam();
                param.popup_mode_ = PopupMode.Normal;
                param.header_text_key_ = "not_open_window_title";
                param.popup_fixed_text_ = "追憶の回廊は現在開放されていません。";
                param.ok_call_back_ = () => { CloseNotOpenShopWindow(); };
                popup_system.param_ = param;
                popup_system.OpenWindow();
            }
            else
            {
                StartCoroutine(WaitPushOK());
            }
        }
        //解放済みだったら
        else
        {
            // Shops with no open-status check always go straight to navigation.
            StartCoroutine(WaitPushOK());
        }
    }

    private void CloseNotOpenShopWindow()
    {
        GameSystem.instance.popup_system.Close(EndCloseNotOpenShopWindow);
    }

    private void EndCloseNotOpenShopWindow()
    {
        GameSystem.instance.button_system.state = ButtonState.All;
        DespawnWindow();
    }

    /// <summary>
    /// ショップへ遷移
    /// </summary>
    IEnumerator WaitPushOK()
    {
        if (manage_shop_id_ == ManageShopIDs.SpeedrunReminiscence.Value)
        {
            //開催中の一覧を
            getOpenedQuestAPI api = new getOpenedQuestAPI();
            api.Request();

            // Polls once per frame until the request reports it has ended.
            while (true)
            {
                if (api.is_end) { break; }
                yield return null;
            }
            // The ID is the text "133", the number padded to four digits, then "01": 5 gives
            // 133000501 and 6 gives 133000601.
            var HARD_MISSON_ID = int.Parse(string.Format("{0}{1:0000}{2}", "133", 5, "01"));
            var HELL_MISSON_ID = int.Parse(string.Format("{0}{1:0000}{2}", "133", 6, "01"));
            // Starts at 1 and only rises; Max keeps 6 if both IDs are released, in whatever order
            // they arrive.
            int difficulty_max = 1;
            foreach (WebClient.Struct.ReleaseStatus status in api.mission_status)
            {

                if (status.released_id == HARD_MISSON_ID)
                {
                    difficulty_max = Mathf.Max(difficulty_max, 5);
                }
                else if (status.released_id == HELL_MISSON_ID)
                {
                    difficulty_max = Mathf.Max(difficulty_max, 6);
                }
            }

            GameSystem.instance.data_system.quest_data_system.mission_id = 0; //迂回QP対策
            GameSystem.instance.data_system.speedrun_system.difficulty_max = difficulty_max;
        }


        //コールバック
        if (call_back_ != null)
        {
            // Runs before the Home check, so listeners hear about it in both branches.
            call_back_(manage_shop_id_);
        }

        // From Home the whole scene is swapped; from anywhere else only this window is removed.
        if (GameSystem.instance.scene_ctrl.current_scene.name_ == "Home")
        {
            Fade.instance.fade_out(0);
            StartCoroutine(HomeFade());
        }
        else
        {
            DespawnWindow();
        }
    }

    /// <summary>
    /// ウィンドウ消滅
    /// </summary>
    private void DespawnWindow()
    {
        GameSystem.instance.pool_system.Despawn("Shop", transform, 0.0f);
    }

    /// <summary>
    /// ホームからメニューのショップへ遷移
    /// </summary>
    IEnumerator HomeFade()
    {
        //暗転終了待ち
        while (true)
        {
            // Waits until the fade-out started in WaitPushOK has finished, so pools are cleared
            // while the screen is dark.
            if (Fade.instance.is_end) { break; }

            yield return null;
        }

        //ホームの削除
        var pool_system = GameSystem.instance.pool_system;
        // Clears these pools before loading the menu shop scene, including the Shop pool that
        // holds this window.
        pool_system.DespawnAll("Character");
        pool_system.DespawnAll("Menu");
        pool_system.DespawnAll("Home");
        pool_system.DespawnAll("Shop");
        pool_system.DespawnAll("Adventure");
        GameSystem.instance.data_system.menu_system.select_shop_manage_id_ = ManageShopIDs.Payment_Gem;
        GameSystem.instance.scene_ctrl.setScene("Menu_Shop", true);
    }


}
