/*
 * Runs the mission type selection menu, with one plate each for main, special, advent and speedrun
 * missions. Start requests the new-icon API and, after it ends, sets each plate's explanation key,
 * banner and status icon from main_.mission_type_status, shows or hides the speedrun lock, then
 * starts MissionMain's fade-in. OnSpawned keeps the plate colliders disabled until the fade, the
 * plate animation and the scale animation have each finished. Every push handler switches input
 * off, sets main_.mission_type and sends a NextState message; event and advent request their API
 * only on the first push.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;

public class SelectMissionType : MenuPrefabBase
{
	/// <summary>
	/// The PlateType number is appended, e.g. Advent (3) gives "mission_simple_explain_3".
	/// </summary>
	const string SIMPLE_EXPLAIN_TEXT_KEY = "mission_simple_explain_";
	/// <summary>
	/// Numeric values are None 0, Main 1, Special 2, Advent 3, Speedrun 4; SetPlateData subtracts
	/// one to index asset and mission_type_status, so only non-None types map to a slot.
	/// </summary>
	public enum PlateType
	{
		None,		Main,
		Special,	Advent,
		Speedrun
	}
	[Serializable]
	public class MissionTypePlate
	{
		public LocalizeUILabel simple_explain;
		public UILabel	boost_label;
		public MenuAlphaAnimationLabel alpha_animation;
		public SelectMissionType.PlateType type;
		public GameObject close_sprite;

		public List<GameObject> status = new List<GameObject>();
	}

	[SerializeField]
	private AssetBundleSprite[] asset = new AssetBundleSprite[4];
	[SerializeField]
	private List<MissionTypePlate>	plate_list_ = new List<MissionTypePlate>();
	[SerializeField]
	private List<BoxCollider>	plate_collider_= new List<BoxCollider>();

	MissionMain		main_;
	CoroutineManager coroutine_manager_;
	/// <summary>
	/// Scratch flags reset for each plate in SetPlateData; SetStatusFlag sets index 0 or 1.
	/// </summary>
	bool[]			label_kind_ = new bool[4];

	/// <summary>
	/// Cleared after the first response so that later pushes skip the request.
	/// </summary>
	bool			first_push_event_ = true;
	getEventMissionAPI event_api = new getEventMissionAPI ();

	bool			first_push_advent_ = true;
	getAdventAPI advent_api = new getAdventAPI();

	PopupParam	popup_param_ = new PopupParam();

	void Awake ()
	{
		// Found by absolute path, so a root object named MissionMain has to exist before Awake.
		main_ = GameObject.Find("/MissionMain").GetComponent<MissionMain>();
	}

	void Start()
	{
		GameSystem.instance.coroutine_manager.Run( WaitAPI() );
	}

	void OnSpawned()
	{
		if( coroutine_manager_ == null )
		{
			coroutine_manager_ = GameSystem.instance.coroutine_manager;
		}
		StartCoroutine( WaitEndAnimation() );
	}

	IEnumerator WaitEndAnimation() 
	{
		foreach(var collider in plate_collider_) 
		{
			collider.enabled = false;
		}

		//遷移完了待ち
		while(true)
		{
			if( main_.fade_end_ )
			{
				break;
			}
			yield return null;
		}

		// The fade, then the plate animation, then the scale animation must all finish before the
		// colliders are turned back on.
		yield return StartCoroutine( WaitPlateAniamtion() );

		//揚げアニメーション待ち
		MenuScaleAnimation animation = GetComponent<MenuScaleAnimation>();
		while(true)
		{
			if( animation.isEnd() ) 
			{
				break;
			}
			yield return null;
		}
		
		foreach(var collider in plate_collider_) 
		{
			collider.enabled = true;
		}

	}

	IEnumerator WaitAPI()
	{
		//外部から受け取れなくなったので、自分で受け取る
		getMissionTopNewIconAPI	API = new getMissionTopNewIconAPI();
		API.Request();
		while(true) 
		{
			if( API.is_end ) 
			{
				break;
			}
			yield return null;
		}
		for( int i = 0; i < plate_list_.Count ; i++ )
		{
			SetPlateData( plate_list_[i] );
		}

		//スピードランは1(閉じた場合2クエストクリアしていれば開く)のステータスか？
		if( plate_list_.Count >= 4) 
		{
			if( GameSystem.instance.data_system.user_param.content_open_status[1] == 0 ) 
				plate_list_[3].close_sprite.SetActive(true);
			else 
				plate_list_[3].close_sprite.SetActive(false);
		}
		// The fade-in starts only after every plate has been set up.
		GameSystem.instance.coroutine_manager.Run(main_.FadeIn());
	}

	private void SetPlateData( MissionTypePlate plate ) 
	{
		//1巡目は非表示
		foreach( var state in plate.status ) 
		{
			state.SetActive(false);
		}
		//フラグも２巡目までは切っておく
		for( int i = 0; i < label_kind_.Length ; i++ ) 
		{
			label_kind_[i] = false;
		}
		plate.simple_explain.Key = SIMPLE_EXPLAIN_TEXT_KEY + (int)plate.type;
		int type_no = (int)plate.type;
		// The banner name ends in the type as two digits, e.g. Special (2) gives
		// "banner_mission_010002".
		asset[ type_no - 1 ].LoadTexture( "AssetBundle/Banner/", "missiontop", "banner_mission_0100" + string.Format( "{0:D2}", type_no ), true, null );
		
		//到達度合いと報酬受け取り有無でラベルを付ける
		SetStatusFlag( main_.mission_type_status[ type_no - 1 ] );

		//表示するかどうか
		SetStatusObjectActive( plate );
	}
	//フラグをセット
	private void SetStatusFlag( int status )
	{
		// Status 1 sets flag 0, which shows status[0]; any other value sets flag 1, which leaves
		// every icon hidden.
		if( status == 1){
			label_kind_[ 0 ] = true;
		}
		else {
			label_kind_[ 1 ] = true;
		}
	}
	//ステータスアイコンを表示するかどうか
	private void SetStatusObjectActive( MissionTypePlate plate )
	{
		//ミッションシステムから報酬受け取りの情報を取る
		if( label_kind_[ 0 ] ) {
			plate.status[0].SetActive(true);
			return;
		}
		else if( label_kind_[ 1 ] ) {
			return;
		}

		if( label_kind_[ 2 ] ) {
			plate.status[1].SetActive(true);
		}
		else if( label_kind_[ 3 ] ) {
			plate.status[2].SetActive(true);
		}
	}


	//routin前に送信
	private IEnumerator WaitEventAPI()
	{
		// The request and the loading indicator happen only on the first push; later pushes go
		// straight to the state change.
		if( first_push_event_ ) 
		{
			event_api.Request();
			GameSystem.instance.loading.play();
			while(true) 
			{
				if( event_api.is_end ) break;
				yield return null;
			}
			// The flag is cleared only once the response has ended.
			first_push_event_ = false;
			GameSystem.instance.loading.end();
		}
		//次へ
		main_.mission_type = MissionType.SpecialMission;
		NextState("Event");
	}
	private IEnumerator WaitAdventAPI()
	{
		if( first_push_advent_ ) 
		{
			advent_api.Request();
			GameSystem.instance.loading.play();
			while(true) 
			{
				if( advent_api.is_end ) break;
				yield return null;
			}
			first_push_advent_ = false;
			GameSystem.instance.loading.end();
		}
		//次へ
		main_.mission_type = MissionType.AdventMission;
		NextState("Advent");
	}
	//スピードランのみ最大難易度を読み込む
	private void SetSpeedrunDifficultyMax() 
	{
		// Keys are "133" + four-digit number + "01", so 5 gives 133000501 and 6 gives 133000601.
		// The maximum starts at 1 and rises to 5 or 6 if a mission status has that released_id, so
		// it is 6 whenever key2 is present.
		var key = int.Parse(string.Format("{0}{1:0000}{2}", "133", 5, "01"));
		var key2 = int.Parse(string.Format("{0}{1:0000}{2}", "133", 6, "01"));
		int difficulity_max = 1;
		foreach( var status in main_.mission_system.mission_status ) 
		{
			if( status.released_id == key )
				difficulity_max = Mathf.Max( difficulity_max, 5 );
			else if( status.released_id == key2 )
				difficulity_max = Mathf.Max( difficulity_max, 6 );
		}
		// Clears the quest mission id before entering speedrun.
		GameSystem.instance.data_system.quest_data_system.mission_id = 0;
		GameSystem.instance.data_system.speedrun_system.difficulty_max = difficulity_max;
	}
	
	#region Method
	public void PushMainMission()
	{
		//ここでBoxColliderを切る
		DisableBoxCollider();
		//フラグを立てる
		main_.mission_type = MissionType.StoryMission;
		NextState("Mission");
	}

	public void PushEventMission()
	{
		//ここでBoxColliderを切る
		DisableBoxCollider();
		GameSystem.instance.coroutine_manager.Run(WaitEventAPI());
	}

	public void PushAdventMission()
	{
		//ここでBoxColliderを切る
		DisableBoxCollider();
		GameSystem.instance.coroutine_manager.Run(WaitAdventAPI());
	}

	public void PushSpeedrunMission()
	{
		// While speedrun is locked, input is switched off and a popup is shown; OK closes the
		// popup, and only after that closes is the button state restored to Normal.
		if ( GameSystem.instance.data_system.user_param.content_open_status[1] == 0 ) 
		{
			GameSystem.instance.button_system.state = ButtonState.Off;
			var system = GameSystem.instance.popup_system;
			popup_param_ = new PopupParam()
			{
				popup_mode_ = PopupMode.Normal,
				header_text_key_ = "not_open_window_title",
				popup_text_key_ = "no_open_speedrun_condition_text",
				ok_call_back_ = ()=>EndNotOpenWindow() 
			};
			system.param_ = popup_param_;
			system.OpenWindow();
		}
		else 
		{
			DisableBoxCollider();
			//フラグを立てる
			main_.mission_type = MissionType.SpeedrunMission;
			//スピードランのみ最大難易度を読み込む
			SetSpeedrunDifficultyMax();
			NextState("Speedrun");
		}
	}

	private void DisableBoxCollider()
	{
		// Colliders switched off here are turned back on only by WaitEndAnimation.
		GameSystem.instance.button_system.state = ButtonState.Off;
		foreach(var collider in plate_collider_) 
		{
			collider.enabled = false;
		}
	}
	private void EndNotOpenWindow() 
	{
		GameSystem.instance.popup_system.Close( ()=> ChangeButtonState() ); 
	}
	private void ChangeButtonState()
	{
		GameSystem.instance.button_system.state = ButtonState.Normal;
	}


	public void PushBackKey()
	{
		NextState("BackButton");
	}
	#endregion
	private IEnumerator WaitPlateAniamtion()
	{
		GameSystem.instance.button_system.state = ButtonState.Off;
		yield return null;

		while(true) 
		{
			// Buttons stay off until the animation manager reports that this object's animation,
			// looked up by GameObject name, has ended.
			if( main_.animation_manager_.IsEndAnimation( gameObject.name ) ) 
				break;
			yield return null;
		}
		//先に行っているので念のため
		yield return null;
		GameSystem.instance.button_system.state = ButtonState.Normal;
	}
	
}
