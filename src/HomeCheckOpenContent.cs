/*
 * Announces newly opened content (arena, speedrun, emblem) with one popup each in a fixed order.
 * Each check opens its popup only when content_open_status at its index is 1 and its shown flag at
 * the same index is false; otherwise it passes to the next check. Closing the arena and emblem
 * popups first sends a server update with the loading indicator shown; the speedrun popup does
 * not. Each close marks the content as shown and chains to the next check. EndCheckOpenContent
 * saves the user data if anything changed, resets the back key and moves on.
 */
using UnityEngine;
using System.Collections;

public class HomeCheckOpenContent : MenuPrefabBase
{

    private UserParam user_;
    private PopupSystem popup_system_;
    private PopupParam popup_param_ = new PopupParam();

    /// <summary>
    /// Set when a popup was shown or the flag list was created, and tells EndCheckOpenContent to
    /// save the user data.
    /// </summary>
    private bool open_popup_;
    private GameSystem game_system_;

    void Awake()
    {
        user_ = GameSystem.instance.data_system.user_param;
        popup_system_ = GameSystem.instance.popup_system;

        game_system_ = GameSystem.instance;
    }

    void OnSpawned()
    {
        if(!game_system_.tutorial_system.is_newbie_tutorial){
            CheckArena();
        }else{
            EndCheckOpenContent();
        }
    }

    private void CheckArena()
    {
        // On first use the shown-flag list is filled with three false entries, one per content
        // index 0 to 2, and the new list is marked for saving.
        if(user_.content_end_popup_flag.Count == 0)
        {
            for(int i =0; i < 3; i++){
                user_.content_end_popup_flag.Add(false);
            }
            open_popup_ = true;
        }

        if(user_.content_open_status[0] == 1 && !user_.content_end_popup_flag[0]) {
            popup_param_ = new PopupParam();
            popup_param_.popup_mode_ = PopupMode.Normal;
            popup_param_.header_text_key_ = "open_arena_header";
            popup_param_.popup_text_key_ = "open_arena_text";
            popup_param_.ok_call_back_ = () => ArenaPopupClose();

            popup_system_.param_ = popup_param_;
            popup_system_.OpenWindow();
        }else {
            CheckSpeedrun();
        }
    }

    private void ArenaPopupClose()
    {
        StartCoroutine(ArenaAPI());
    }

    private IEnumerator ArenaAPI()
    {
        game_system_.button_system.state = ButtonState.Off;
        yield return null;
        updateOpenArenaFlagAPI api = new updateOpenArenaFlagAPI();
        api.Request();
        // The loading animation is started only if it is not already playing, and ended further
        // down only if it is still running.
        if(game_system_.loading.play_end)
        {
            game_system_.loading.play();
        }
        while(true){
            if(api.is_end){
                break;
            }
            yield return null;
        }

        yield return null;

        if(!game_system_.loading.play_end){
            game_system_.loading.end();
        }
        open_popup_ = true;
        // Marks the arena as shown, then chains to the speedrun check once the popup has closed.
        user_.content_end_popup_flag[0] = true;
        popup_system_.Close(CheckSpeedrun);

    }
    private void CheckSpeedrun()
    {
        if(user_.content_open_status[1] == 1 && !user_.content_end_popup_flag[1])
        {
            popup_param_ = new PopupParam();
            popup_param_.popup_mode_ = PopupMode.Normal;
            popup_param_.header_text_key_ = "open_speedrun_header";
            popup_param_.popup_text_key_ = "open_speedrun_text";
            popup_param_.ok_call_back_ = () => SpeedrunPopupClose();

            popup_system_.param_ = popup_param_;
            popup_system_.OpenWindow();
        }else {
            CheckSymbol();
        }

    }
    private void SpeedrunPopupClose()
    {
        open_popup_ = true;
        user_.content_end_popup_flag[1] = true;
        popup_system_.Close(CheckSymbol);
    }

    private void CheckSymbol()
    {
        if(user_.content_open_status[2] == 1 && !user_.content_end_popup_flag[2])
        {
            popup_param_ = new PopupParam();
            popup_param_.popup_mode_ = PopupMode.Normal;
            popup_param_.header_text_key_ = "open_emblem_header";
            popup_param_.popup_text_key_ = "open_emblem_text";
            popup_param_.ok_call_back_ = () => SymbolPopupClose();

            popup_system_.param_ = popup_param_;
            popup_system_.OpenWindow();
        }else{
            EndCheckOpenContent();
        }
    }

    private void SymbolPopupClose()
    {
        StartCoroutine(SymbolAPI());
    }

    private IEnumerator SymbolAPI()
    {
        game_system_.button_system.state = ButtonState.Off;
        yield return null;
        updateOpenSymbolFlagAPI api = new updateOpenSymbolFlagAPI();
        api.Request();
        if(game_system_.loading.play_end)
        {
            game_system_.loading.play();
        }
        while(true){
            if(api.is_end){
                break;
            }
            yield return null;
        }

        yield return null;
        if(!game_system_.loading.play_end){
            game_system_.loading.end();
        }
        open_popup_ = true;
        // Marks the emblem as shown, then finishes once the popup has closed.
        user_.content_end_popup_flag[2] = true;
        popup_system_.Close(EndCheckOpenContent);
    }

    private void EndCheckOpenContent()
    {
        // Saves only when open_popup_ was set, then waits for the data system to report is_end
        // before input returns to Normal and the state advances.
        if(open_popup_){
            GameSystem.instance.data_system.SaveParam();
            StartCoroutine(WaitSave());
        }else{
            StartCoroutine(WaitEnd());
        }
        (HomeMain.current_scene_main as HomeMain).BuckKeyInit();
    }

    private IEnumerator WaitSave()
    {
        yield return null;
        var data_system = GameSystem.instance.data_system;
        while(true){
            if(data_system.is_end){
                break;
            }
            yield return null;
        }

        yield return null;
        if(!game_system_.loading.play_end){
            game_system_.loading.end();
        }
        game_system_.button_system.state = ButtonState.Normal;
        NextState();
    }

    private IEnumerator WaitEnd()
    {
        yield return null;
        // Input is returned to Normal here only outside the newbie tutorial.
        if(!game_system_.tutorial_system.is_newbie_tutorial){
            game_system_.button_system.state = ButtonState.Normal;
        }
        NextState();
    }

}
