/*
 * Feeds a flat schedule list into an endless scroll view that reuses SchedulePlate objects. Each
 * spawned item is registered under its instance id. When an item is bound to a data index, entries
 * with mission_id 0 are drawn as date headers and all others as schedules. Initialize registers
 * the callbacks once, then swaps the list, sets the range and scrolls back to the start.
 */
using System.Collections.Generic;
using UnityEngine;

using WebClient.Struct;

public class ScheduleScroll : MonoBehaviour {
    [SerializeField]
    private Common.UI.EndlessScrollElementController endless_ctrl_;
    [SerializeField]
    private EndlessScrollView scroll_body_;

    [SerializeField]
    private List<MissionScheduleInfo> schedules_;

    private Dictionary<int, SchedulePlate> plate_instances_ = new Dictionary<int, SchedulePlate>();

    private bool ctrl_already_init;
    private void OnSpawnedItem( GameObject go ) {
        plate_instances_.Add( go.GetInstanceID(), go.GetComponent<SchedulePlate>() );
    }
    private void OnInitialize( GameObject go, int wrap_index, int real_index ) {
        if ( schedules_.IsNullOrEmpty() ) {
            return;
        }
        // The lookup requires that OnSpawnedItem has already registered this GameObject.
        var target = plate_instances_[ go.GetInstanceID() ];
        var info = schedules_[ real_index ];
        if ( info.mission_id == 0 ) {
            var date = Utility.UnixToDateTime( info.start_time, true );
            target.Initialize( date );
        } else {
            target.Initialize( info );
        }
    }

    public void Initialize( List<MissionScheduleInfo> schedules_to_show ) {
        // The controller is set up only once, so calling Initialize again for new data does not
        // register the callbacks a second time.
        if ( !ctrl_already_init ) {
            endless_ctrl_.Initialize( OnInitialize, OnSpawnedItem, "Schedule" );
            ctrl_already_init = true;
        }
        schedules_ = schedules_to_show;
        endless_ctrl_.SetRange(0,schedules_to_show.Count);
        scroll_body_.ResetPosition();
    }
}
