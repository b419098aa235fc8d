/*
 * Plays the first home event demo whose id is higher than the last one recorded as viewed. An id
 * recorded by an earlier run is first written to the PlayerPrefs key "View_Home_Event". Demos are
 * checked in list order against the stored value, or against home_event_play_id_ when no value is
 * stored. The first match sets up the adventure data and a scene list that returns to Home
 * afterwards. If no demo is newer, or during the newbie tutorial, EndEvent moves to the next
 * state.
 */
using UnityEngine;
using WebClient.Struct;

public class HomeEvent : MenuPrefabBase {

    /// <summary>
    /// ホーム上のイベントシーンの処理
    /// </summary>
	void Start () 
    {
        GameSystem game_System = GameSystem.instance;
        if(!game_System.tutorial_system.is_newbie_tutorial){
            // The id chosen on a previous run is written to PlayerPrefs only now, on the next
            // Start, and then cleared.
            if(game_System.data_system.menu_system.home_event_play_id_ != 0){
                PlayerPrefs.SetInt("View_Home_Event", game_System.data_system.menu_system.home_event_play_id_);
                PlayerPrefs.Save();
                game_System.data_system.menu_system.home_event_play_id_ = 0;
            }

            var player_num = 0;
            foreach(var demo in GameSystem.instance.data_system.menu_system.demo_list){
                if(PlayerPrefs.HasKey("View_Home_Event")){
                    player_num = PlayerPrefs.GetInt("View_Home_Event");
                }else{
                    player_num = game_System.data_system.menu_system.home_event_play_id_;
                }
                // Takes the first demo in list order that is newer than the viewed id. For
                // example, with stored value 3 and demo ids 2, 4, 5, the demo with id 4 is played.
                if(player_num < demo.demo_id){
                    game_System.data_system.menu_system.home_event_play_id_ = demo.demo_id;
                    game_System.data_system.adventure_data_system.adventure_path = "data/story/event/";
                    game_System.data_system.adventure_data_system.adventure_file = demo.adv_name;
                    game_System.data_system.adventure_data_system.voice_id = -1;
                    game_System.data_system.quest_data_system.scene_count = 0;
                    game_System.data_system.quest_data_system.scene_list.Clear();
                    // The scene list runs Adventure and then Home, so the game comes back here
                    // after the event and the new id is recorded.
                    game_System.data_system.quest_data_system.scene_list.Add("Adventure");
                    game_System.data_system.quest_data_system.scene_list.Add("Home");
                    NextState("Adventure");
                    return;
                }
            }
        }
        EndEvent();
	}

    /// <summary>
    /// ホームを表示する
    /// </summary>
    private void EndEvent()
    {
        NextState();
    }
}
