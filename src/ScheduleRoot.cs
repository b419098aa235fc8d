/*
 * Opens the mission schedule window, which fetches schedules, turns them into one flat list with a
 * day-header entry in front of each day's schedules, and passes that list to ScheduleScroll. On
 * spawn, Initializing requests data only when sche_insp_ is empty, then opens the window and sets
 * the name board text. The back key closes the window, and once closing has finished a state
 * message is sent whose value depends on menu_system.show_schedule. OnDestroy clears that flag.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using WebClient.Struct;

public class ScheduleRoot : WindowLikeUIBase {
    [SerializeField, Header(" reference in prefab ")]
    private MenuPrefabBase lua_msg_sender;
    [SerializeField]
    private ScheduleScroll scroll_;
    [SerializeField]
    private string text_key_;

    public List<MissionScheduleInfo> sche_insp_;
    protected override void OnSpawned() {
        base.OnSpawned();
        coroutine_manager.Run( Initializing() );
    }
    protected override ButtonState state_on_completely_opened {
        get {
            return ButtonState.Normal;
        }
    }

    private IEnumerator Initializing() {
        // The scroll is filled only inside GetScheduleData, after the response has arrived.
        if ( sche_insp_.IsNullOrEmpty() ) { 
             yield return coroutine_manager.Run( GetScheduleData() );
        }
        Open( SetNameBoard );
    }

    private void SetNameBoard() {
        MenuMainBase.current_scene_main.prefab_manager_.GetPrefab( "NameBoard" ).GetComponent<MenuNameBoard>()
            .SetName( text_key_ );
    }

    private IEnumerator GetScheduleData() {
        MissionAPI.GetScheduleAPI api = new MissionAPI.GetScheduleAPI();
        api.Request();
        yield return api.WaitForEnd();
        sche_insp_ = ScheduleToUIData( api.response.schedule );
        scroll_.Initialize(sche_insp_);
    }

    /// <summary>
    /// Groups schedules by local calendar day using the key Year*1000+DayOfYear; since DayOfYear is
    /// at most 366, day 32 of year Y gives Y*1000+32, which sorts before day 33 and before any day
    /// of Y+1. Within a day, the input order is kept.
    /// </summary>
    public List<MissionScheduleInfo> ScheduleToUIData( List<MissionScheduleInfo> schedules ) {
        List<List<MissionScheduleInfo>> plate_info = schedules
           .GroupBy( schedule => {
               var date = Utility.UnixToDateTime( schedule.start_time, true );
               return date.Year * 1000 + date.DayOfYear;
           } )
           .OrderBy( day => day.Key )
           .Select( day => day.ToList() ).ToList();
        foreach ( var day in plate_info ) {
            // The header entry copies only start_time from the day's first schedule and leaves
            // mission_id at its default, which ScheduleScroll's mission_id == 0 check shows as a
            // date row.
            day.Insert(0, new MissionScheduleInfo() { start_time = day[0].start_time } );
        }
        return plate_info.SelectMany(day=> day).ToList();
    }

    protected override void OnBackKey() {
        Close( OnClosed );
    }

    private void OnClosed() {
        lua_msg_sender.NextState( BackMessage );
        // When the window was not opened through the home path, the name board is reset to the
        // mission label.
        if( ! menu_system.show_schedule ) {
            MenuMainBase.current_scene_main.prefab_manager_.GetPrefab( "NameBoard" ).GetComponent<MenuNameBoard>()
            .SetNameText( "mission" );
        }
    }

    void OnDestroy() {
        menu_system.show_schedule = false;
    }
    /// <summary>
    /// Chooses "BackHome" while show_schedule is set and "BackTop" otherwise.
    /// </summary>
    string BackMessage {
        get {
            return menu_system.show_schedule ? "BackHome" : "BackTop"; 
        }
    }
    public MenuSystem menu_system {
        get { return game_system.data_system.menu_system;}
    }
    public CoroutineManager coroutine_manager {
        get { return game_system.coroutine_manager;}
    }

    public AndroidBackKey back_key {
        get { return game_system.button_system.back_key;}
    }
}
