/*
 * A back button for the party screen. In Start it picks a destination scene from the preset flag
 * and the battle type. On a press it either asks whether to save changed presets or fades out and
 * loads that scene. While SetWindow has marked a window as open, a press runs call_back_ instead
 * of navigating. Answering yes closes the popup and then runs save_out_call_back_. Answering no
 * runs GoToNext, which clears the preset flag, plays a sound and starts the fade-out coroutine.
 */
using UnityEngine;
using System;
using System.Collections;

public class MenuPartyBackButton : MonoBehaviour
{
    /// <summary>
    /// Coroutine passes the member name through ToString as the scene name, so each name must match
    /// a scene name exactly.
    /// </summary>
    public enum PartyBackScene
    {
        Menu_Memoria,
        Menu_Mission,
        Menu_Arena,
        Menu_Speedrun_Top,
    }

    [SerializeField]
    private Common.UI.ButtonObj button_;
    private bool is_open_window_ = false;
    private GameSystem game_system_;
    private PartyBackScene back_scene_name_;

    public PartyBackScene back_scene_name
    {
        get
        {
            return back_scene_name_;
        }
    }

    public Action on_push_call_back_;

    public Action call_back_;

    public Action save_out_call_back_;

    void Start()
    {
        game_system_ = GameSystem.instance;

        // When the preset flag is set, only speed run versus any other type matters, giving
        // Menu_Speedrun_Top or Menu_Memoria.
        if (game_system_.data_system.menu_system.set_preset_)
        {
            if (game_system_.data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.SPEED_RUN)
            {
                back_scene_name_ = PartyBackScene.Menu_Speedrun_Top;
            }
            else
            {
                back_scene_name_ = PartyBackScene.Menu_Memoria;
            }
        }
        else
        {
            // A battle type with no case here leaves back_scene_name_ at its default,
            // Menu_Memoria, the first enum member.
            switch (game_system_.data_system.battle_data_system.battle_type)
            {
                case BattleDataSystem.BATTLE_TYPE.SPEED_RUN:
                    back_scene_name_ = PartyBackScene.Menu_Speedrun_Top;
                    break;
                case BattleDataSystem.BATTLE_TYPE.NORMAL:
                    back_scene_name_ = PartyBackScene.Menu_Mission;
                    break;
                case BattleDataSystem.BATTLE_TYPE.ARENA:
                    back_scene_name_ = PartyBackScene.Menu_Arena;
                    break;
            }
        }
    }

    public void PushBackButton()
    {
        if (on_push_call_back_ != null)
        {
            on_push_call_back_();
        }

        // Requires the current scene main to be a PartyMain, because IsUpdatePreset is called on
        // the result of this cast.
        PartyMain scene_main = MenuMainBase.current_scene_main as PartyMain;

        if (!is_open_window_)
        {
            if (scene_main.IsUpdatePreset())
            {
                PopupParam param = new PopupParam()
                {
                    header_text_key_ = "confirm_title",
                    popup_text_key_ = "party_back_save_preset",
                    popup_mode_ = PopupMode.Select,
                    ok_call_back_ = () => { game_system_.popup_system.Close(SaveToNext); },
                    no_call_back_ = GoToNext
                };
                // The delegate now holds GoToNext followed by the popup's Close, and both run in
                // that order when the user answers no.
                param.no_call_back_ += game_system_.popup_system.Close;

                game_system_.button_system.state = ButtonState.Off;
                game_system_.popup_system.OpenWindow(param);
            }
            else
            {
                GoToNext();
            }
        }
        else
        {
            if (call_back_ != null)
            {
                call_back_();
            }
        }
    }

    private void SaveToNext()
    {
        save_out_call_back_();
    }

    private void GoToNext()
    {
        game_system_.data_system.menu_system.set_preset_ = false;
        game_system_.sound_ctrl.PlaySE("se_co_0003", false);
        // Buttons stay off for the whole fade, so no further input arrives before the scene
        // changes.
        game_system_.button_system.state = ButtonState.Off;
        StartCoroutine(Coroutine());
    }

    /// <summary>
    /// When open, the button takes the given state, which is Popup by default; when closed, it
    /// returns to Normal.
    /// </summary>
    public void SetWindow(bool is_open, ButtonState state = ButtonState.Popup)
    {
        is_open_window_ = is_open;
        if (is_open_window_)
        {
            button_.state = state;
        }
        else
        {
            button_.state = ButtonState.Normal;
        }
    }

    private IEnumerator Coroutine()
    {
        // Polls every frame until the fade reports it has ended, then switches scene, then
        // despawns the pooled Menu and Character objects.
        Fade.instance.fade_out(Color.black, 0);
        while(true)
        {
            if(Fade.instance.is_end)
            {
                break;
            }
            yield return null;
        }
        game_system_.scene_ctrl.setScene(back_scene_name.ToString(), false);
        game_system_.pool_system.DespawnAll("Menu");
        game_system_.pool_system.DespawnAll("Character");
    }
}
