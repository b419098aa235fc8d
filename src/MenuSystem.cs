/*
 * Holds menu-wide state: server-provided lists, selection and navigation flags, login bonus data,
 * and the player's stamina and arena points. The recoverable values live in a serializable
 * StatusCaluc, and the public properties forward to it. Update ticks it each frame, while
 * OnApplicationPause stores the pause moment and later credits the elapsed real time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class MenuSystem : MonoBehaviour
{
	[SerializeField]
	private List<WebClient.Struct.LauncherInfo> launcher_info_ = new List<WebClient.Struct.LauncherInfo>();
	private List<WebClient.Struct.PackageInfo> package_info_ = new List<WebClient.Struct.PackageInfo>();
	private List<WebClient.Struct.BannerInfo> banner_info_ = new List<WebClient.Struct.BannerInfo>();
	private List<WebClient.Struct.DemoData> demo_list_ = new List<WebClient.Struct.DemoData>();


	public ManageShopIDs select_shop_manage_id_ = ManageShopIDs.GemToItem;
	public WebClient.Struct.CharacterListData SelectedMemberData;
	public int MemberGroupIndex = 0;
	public string EpisodeBackSceneName = "Menu_Profile";
	// Episode settings
	public string back_scene_ = string.Empty;
	
	public bool isProfileBack = false;
	
	public WebClient.Struct.CharacterData SelectedProfileData;
	public string follow_id_ = string.Empty;
	/// <summary>
	/// 60*60*24*30 is the number of seconds in 30 days, 2,592,000.
	/// </summary>
	public int display_time_ = (60 * 60 * 24 * 30);
	
	// パーティハウス用情報
	public bool set_preset_ = false;	// プリセットを出すか

	public List<int> introduce_character_id_list = null;	// プレゼントする可能性のあるキャラクター
	public int introduce_character_id = 0;

	public List<PieceRecipeData> piece_list_ = new List<PieceRecipeData>();

	public int login_bonus_id_ = 0;
	public int login_bonus_view_flag_ = 0;
	public int comeback_login_bonus_id_ = 0;
	public LoginBonusStateCtrl.LoginBonusState login_state_ = LoginBonusStateCtrl.LoginBonusState.NONE;

	public List<FollowAPI.FollowCommonData> follow_list;
	
	//登録したフォロー数
	public int follow_num_ = 0;
	
	//ステータス関連
	public StatusCaluc status_caluc_ = new StatusCaluc();
	/// <summary>
	/// Like the other stamina and arena properties below, this reads and writes status_caluc_
	/// directly, so each value and its recovery timer stay in one object.
	/// </summary>
	public int stamina {
		set{
			status_caluc_.stamina = value;
		}
		get{
			return status_caluc_.stamina;
		}
	}
	public int max_stamina {
		set{
			status_caluc_.max_stamina = value;
		}
		get{
			return status_caluc_.max_stamina;
		}
	}
	public float stamina_time {
		set{
			status_caluc_.stamina_time = value;
		}
		get{
			return status_caluc_.stamina_time;
		}
	}
	public int stamina_last_recover {
		set{
			status_caluc_.stamina_last_recover = value;
		}
		get{
			return status_caluc_.stamina_last_recover;
		}
	}
	public int stamina_recover_time {
		set{
			status_caluc_.stamina_recover_time = value;
		}

		get{
			return status_caluc_.stamina_recover_time;
		}
	}

	public int stamina_recovery_limit_ = 0;

	public int arena_point {
		set{
			status_caluc_.arena_point = value;
		}
		get{
			return status_caluc_.arena_point;
		}
	}
	public int max_arena_point {
		set{
			status_caluc_.max_arena_point = value;
		}
		get{
			return status_caluc_.max_arena_point;
		}
	}
	public float arena_point_time {
		set{
			status_caluc_.arena_point_time = value;
		}
		get{
			return status_caluc_.arena_point_time;
		}
	}
	public int arena_last_recover {
		set{
			status_caluc_.arena_last_recover = value;
		}
		get{
			return status_caluc_.arena_last_recover;
		}
	}
	public int arena_point_recover_time {
		set{
			status_caluc_.arena_point_recover_time = value;
		}
		get{
			return status_caluc_.arena_point_recover_time;
		}
	}

	private List<WebClient.Struct.SummonData> summon_info_ = new List<WebClient.Struct.SummonData>();
	public List<WebClient.Struct.SummonData> summon_info {
		get { return summon_info_; } 
		// The fresh list is replaced at once, so the field ends up holding the caller's list
		// itself.
		set { 
			summon_info_ = new List<WebClient.Struct.SummonData>();
			summon_info_ = value; 
		}
	}
	
	public List<WebClient.Struct.PackageInfo> package_info {
		set {
			package_info_ = value;
		}
		get {
			return package_info_;
		}
	}

	public List<WebClient.Struct.BannerInfo> banner_info {
		set {
			banner_info_ = value;
		}
		get {
			return banner_info_;
		}
	}
	public List<WebClient.Struct.DemoData> demo_list {
		set {
			demo_list_ = value;
		}
		get {
			return demo_list_;
		}
	}

	public List<WebClient.Struct.LauncherInfo> launcher_info {
		set {
			// Unlike the other list setters, this copies the items into the existing serialized
			// list, so later changes to the caller's list do not show here.
			launcher_info_.Clear();
			foreach (WebClient.Struct.LauncherInfo info in value) {
				launcher_info_.Add(info);
			}
		}
		get {
			return launcher_info_;
		}
	}

	public bool show_schedule = false;
	public bool is_buck_comprehensive_menu_ = false;

	public float user_data_recieved_time_ = 0f;

	public bool is_edit_avatar = false;
	public int edit_chara = 0;

	public bool is_menu_episode_ = false;
	public bool is_event_episode_ = false;

	public bool member_back_scene_is_home_ = false;
	public int home_event_play_id_ = 0;	// マイルームイベント演出を見たかフラグ

	// ポーズ関連
	public DateTime pause_time 
	{
		get 
		{
			return status_caluc_.pause_time;
		}
		set 
		{
			status_caluc_.pause_time = value;
		}
	}
	
	public string banner_name_on_lost { get; set; }
	
	private void Update() {

		status_caluc_.Update();
	}
	
	private void OnApplicationPause(bool pauseStatus)
	{
		// Pausing records the wall-clock time; resuming credits the real time passed since that
		// record.
		if (pauseStatus) 
		{
			status_caluc_.SuspendTime();
		}
		else 
		{
			status_caluc_.ResumeTime();
		}
	}

	//ステータスの計算周りをクラス化
	[Serializable]
	public class StatusCaluc {
		public bool is_caluc_ = false;
		public int stamina;
		public int max_stamina;
		public float stamina_time;
		public int stamina_last_recover;
		public int stamina_recover_time;
		public int arena_point;
		public int max_arena_point;
		public float arena_point_time;
		public int arena_last_recover;
		public int arena_point_recover_time;
		/// <summary>
		/// Recovery interval per point in seconds, read from stamina_recover_time as a float.
		/// </summary>
		private float MAX_STAMINA_TIME{
			get{
				return stamina_recover_time;
			}
		}
		private float MAX_ARENA_TIME{
			get{
				return arena_point_recover_time;
			}
		}
		private delegate float CountCallBack(float sub_time);
		/// <summary>
		/// Starts at construction time, so a resume without an earlier suspend measures from when
		/// this object was created.
		/// </summary>
		public System.DateTime pause_time = System.DateTime.Now;

		public void Update(){
			// Below max, the timer counts down by frame time, and each expiry adds one point and
			// restarts the full interval. At max the timer is held full, so recovery begins with a
			// whole interval once a point is spent.
			if(stamina < max_stamina)
			{
				stamina_time -= Time.deltaTime;
				if(stamina_time <= 0.0f){

					stamina++;
					stamina = Mathf.Min(stamina, max_stamina);
					stamina_time = MAX_STAMINA_TIME;
				}
			}
			else
			{			
				stamina_time = MAX_STAMINA_TIME;
			}
			
			if(arena_point < max_arena_point)
			{	
				arena_point_time -= Time.deltaTime;
				if(arena_point_time <= 0.0f)
				{				
					arena_point++;
					arena_point = Mathf.Min(arena_point , max_arena_point);		
					arena_point_time = MAX_ARENA_TIME;
				}
			}
			else
			{
				arena_point_time = MAX_ARENA_TIME;
			}
		}

		public void SuspendTime() 
		{
			pause_time = System.DateTime.Now;
		}

		public void ResumeTime() 
		{
			stamina_time = UpdatePauseTime(stamina, max_stamina, stamina_time, UpDateStamina);
			arena_point_time = UpdatePauseTime(arena_point, max_arena_point, arena_point_time, UpDateArenaPoint);
		}

		/// <summary>
		/// Returns the new remaining time and changes nothing when the value is already at its max.
		/// </summary>
		private float UpdatePauseTime(int point, int max ,float time ,CountCallBack call_back)
		{
			if (point < max) 
			{
				float sub_second = 0f;
				try 
				{
					TimeSpan sub_time = System.DateTime.Now.Subtract(pause_time);
					sub_second = (float)sub_time.TotalSeconds;
					// A clock set back before pause_time gives a negative span, which is clamped
					// to zero; any exception from the time arithmetic is logged and also counts as
					// zero.
					sub_second = Mathf.Max(0f, sub_second);
				} 
				catch( Exception e)
				{
					Debug.Log(e.Message);
					sub_second = 0f;
				}
				
				// Once the elapsed time covers what was left on the timer, the first point is
				// earned and the remainder goes to the callback; otherwise the timer just shrinks.
				if (sub_second >= time)
				{	
					sub_second -= time;
					time = call_back(sub_second);
				}
				else 
				{
					time -= sub_second;
				}
			}
			return time;
		}

		/// <summary>
		/// Example with a 300 second interval, 120 seconds left and 1000 seconds away: the caller
		/// passes 880. One point for the expired timer plus floor(880/300)=2 gives three, and
		/// 880-600 leaves 280, so 20 seconds remain, matching 120+3*300-1000.
		/// </summary>
		private float UpDateStamina(float sub_time) 
		{
			stamina++;
			int floor_value = Mathf.FloorToInt(sub_time / MAX_STAMINA_TIME);
			stamina += floor_value;
			stamina = Mathf.Min(stamina, max_stamina);

			sub_time -= floor_value * MAX_STAMINA_TIME;
			return (MAX_STAMINA_TIME - sub_time);
		}

		/// <summary>
		/// Same arithmetic as UpDateStamina for arena points; the value is clamped to
		/// max_arena_point, and the returned time is what remains until the next point.
		/// </summary>
		private float UpDateArenaPoint(float sub_time) 
		{
			arena_point++;
			int floor_value = Mathf.FloorToInt(sub_time / MAX_ARENA_TIME);
			arena_point += floor_value;
			arena_point = Mathf.Min(arena_point, max_arena_point);
			
			sub_time -= floor_value * MAX_ARENA_TIME;
			return (MAX_ARENA_TIME - sub_time);
		}
	}
}
