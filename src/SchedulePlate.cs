/*
 * Shows one row of the schedule list, either as a day header or as a single mission schedule. The
 * DateTime overload shows only the date object and the schedule overload shows only the schedule
 * object, so one plate instance can be reused for either kind. The schedule overload stores the
 * schedule, fills in its period, title gradient and subtitle, and starts a banner load; the shadow
 * stays hidden until that load calls back. OpenDetail builds its web view URL from the stored
 * schedule_, so it relies on a schedule having been set first.
 */
using UnityEngine;
using System.Collections.Generic;
using WebClient.Struct;

public class SchedulePlate : MonoBehaviour {

    [SerializeField]
    private GameObject date_obj_;
    [SerializeField]
    private GameObject schedule_obj_;

    [SerializeField]
    private ExternalizedUILabel date_label_;
    [SerializeField]
    private string date_format_;
    [SerializeField]
    private AssetBundleSprite tex_loader_;

    [SerializeField]
    private ExternalizedUILabel dulation_label_;
    [SerializeField]
    private string dulation_format_;
    [SerializeField]
    private string dulation_date_format_;

    [SerializeField]
    private GameObject shadow_object_;

    [SerializeField]
    private ExternalizedUILabel event_name_;
    [SerializeField]
    private ExternalizedUILabel mission_sub_title_;

    /// <summary>
    /// Assigned here only by the schedule overload of Initialize; OpenDetail reads its mission_id.
    /// </summary>
    public MissionScheduleInfo schedule_;

    public void Initialize(System.DateTime date) {
        date_obj_.SetActive(true);
        schedule_obj_.SetActive(false);
        date_label_.text = date.ToStringLocalDayOfWeek(date_format_);
    }

    public void Initialize(MissionScheduleInfo schedule) {
        date_obj_.SetActive(false);
        schedule_obj_.SetActive(true);
        schedule_ = schedule;

        // Both ends are converted from Unix time with the same format and then placed into
        // dulation_format_ as arguments {0} and {1}.
        var start = Utility.UnixToDateTime( schedule.start_time, true ).ToStringLocalDayOfWeek(dulation_date_format_);
        var end = Utility.UnixToDateTime( schedule.end_time, true ).ToStringLocalDayOfWeek( dulation_date_format_ );
        dulation_label_.text = string.Format( dulation_format_, start, end );

        event_name_.text = schedule.title;
        event_name_.gradientTop = Color.white;
        // gradation is read as comma-separated 0–255 integers, each scaled to 0–1, e.g.
        // "255,128,0" gives (1, 0.502, 0); only the first three are used, and at least three are
        // needed for the indexing below.
        string[] grad = schedule.gradation.Split( new char[] { ',' } );
        List<float> grab_float = new List<float>();
        for (int i = 0; i < grad.Length; i++) {
            grab_float.Add( Utility.intParse( grad[i] ) / 255f ); 
        }
        event_name_.gradientBottom = new Color( grab_float[0], grab_float[1], grab_float[2] );
        mission_sub_title_.text = schedule.sub_title;

        // Kept hidden until LoadTextureEnd runs, so the shadow appears only once the banner has
        // loaded.
        shadow_object_.SetActive( false );
        int event_number = Seven.ID_Kind.Mission.ReturnEventNumber( schedule.mission_id );
        // The event number is zero-padded to four digits, e.g. event 7 gives
        // "title_advent_1340007", used as both the bundle and asset name.
        string asset_name = "title_advent_134" + string.Format( "{0:D4}", event_number );
        tex_loader_.LoadTexture( "AssetBundle/Banner/MissionBanners/EpisodeTitle/advent/", asset_name, asset_name, true, LoadTextureEnd );
    }
    private void LoadTextureEnd() {
        shadow_object_.SetActive( true );
    }

    private GameSystem game_system {
        get { return GameSystem.instance; }
    }
    private WebViewSystem web_view {
        get { return game_system.web_view_system; }
    }
    private ButtonSystem button_system {
        get { return game_system.button_system; }
    }
    public void OpenDetail() {
        string url = "mission/detail/?detail_id=" + schedule_.mission_id.ToString();
        web_view.url_ = Seven.MakeWebViewURL( url );
        // The callback is attached before Open so that closing the view always puts buttons back
        // to Normal.
        web_view.close_call_back = () => {
            button_system.state = ButtonState.Normal;
        };
        // Popup state stays in effect for as long as the web view is open.
        button_system.state = ButtonState.Popup;
        web_view.Open( true );
    }
}
