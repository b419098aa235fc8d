/*
 * Runs the home scene. On entry it prepares pool tags and global system states, then waits for the
 * room to report that characters are placed before it clears the loading overlays and fades in. It
 * also owns the back-to-title flow, in which the Android back key opens a confirmation popup and a
 * fade-out leads to the Title scene only if OK was chosen. Child states reach the serialized
 * managers through the read-only properties. EndCallBack, which Release also reaches, tears down
 * the capture texture, the classroom characters and the pooled objects.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using AssemblyCSharp;

public class HomeMain : MenuMainBase
{
	/// <summary>
	/// Signature of the callback given to StartInitializeCharacter and invoked when placement ends.
	/// </summary>
	public delegate void CharacterArrangementEnd();

	public HomeStateCtrl				home_state_ctrl_;

	private GameSystem							game_system_;
	private PopupSystem							popup_system_;
	/// <summary>
	/// Guards EndInitializeCharacter so its work runs at most once.
	/// </summary>
	private bool								end_initialize_;
	/// <summary>
	/// Set only by OKPopup and read when the popup's end animation finishes.
	/// </summary>
	private bool								goto_title_								= false;


	[SerializeField]
	private MenuStateController					menu_state_controller_;

	[SerializeField]
	private MapTouchSystemManager				touch_system_;

	[SerializeField]
	private HomeRoomCamera						home_room_camera_;

	[SerializeField]
	private HomeCharacterArrangement			character_arrangement_;

	[SerializeField]
	private HomeCharacterManager				home_character_manager_;

	[SerializeField]
	private HomeAdvMain							adventure_main_;

	[SerializeField]
	private CaptureTexture						capture_texture_;

	[SerializeField]
	private LookatTargetViewMode				view_control_;

	private CharacterArrangementEnd				arrangement_end_			= null;

	public HomeCharacterManager home_character_manager { get { return home_character_manager_; } }
	public LookatTargetViewMode view_control { get { return view_control_; } }
	public MenuStateController menu_state_controller { get { return menu_state_controller_; } }
	public MapTouchSystemManager touch_system { get { return touch_system_; } }
	public HomeAdvMain adventure_main { get { return adventure_main_; } }
	public HomeCharacterArrangement character_arrangement { get { return character_arrangement_; } }
	public HomeRoomCamera home_room_camera { get { return home_room_camera_; } }
	public HomeUIManager home_ui_manager { get; private set; }

	protected override void Awake()
	{
		game_system_							= GameSystem.instance;
		popup_system_							= game_system_.popup_system;

		// The Adventure and Shop tags are created before base.Awake and despawned together with
		// Menu in EndCallBack.
		game_system_.pool_system.CreateTag("Adventure");
		game_system_.pool_system.CreateTag("Shop");

		base.Awake();
	}

	protected override void Start()
	{
		// The scene stack is cleared on entry, and speedrun mode is switched off below.
		game_system_.scene_ctrl.ClearStack();
		game_system_.button_system.state		= ButtonState.Normal;
		game_system_.data_system.menu_system.select_shop_manage_id_ = ManageShopIDs.GemToItem;
		game_system_.data_system.speedrun_system.is_speedrun = false;
		game_system_.SleepEnable(true);

		base.Start();
	}

	public void StartInitializeCharacter(CharacterArrangementEnd callback)
	{
		// The callback must be stored before the two Initialization calls, because
		// EndInitializeCharacter invokes it.
		arrangement_end_ = callback;
		character_arrangement_.Initialization(this);
		home_character_manager_.Initialization(this);
	}

	// Roomの準備が完了したタイミングで呼んで
	public void EndInitializeCharacter()
	{
		// Later calls return at once, so the stored callback fires a single time.
		if (end_initialize_) return;

		end_initialize_ = true;

		arrangement_end_();

		LoadingTipsCtrl tips_ctrl = game_system_.loading_tips_ctrl;
		if (tips_ctrl.is_play) 
		{
			tips_ctrl.stop();
		}

		LoadingMemberCtrl member_ctrl = game_system_.loading_member_ctrl;
		if(member_ctrl.is_play)
		{
			member_ctrl.is_stop = true;
		}

		// Fades in at once, but only if no fade is already running.
		if (!Fade.instance.is_fade) Fade.instance.fade_in(0);
	}

	protected override void EndCallBack()
	{
		base.EndCallBack();

		// Releases the capture texture and the classroom characters before emptying the pools.
		capture_texture_.end();
		character_arrangement_.ClassRoomDespawn();

		game_system_.pool_system.DespawnAll("Menu");
		game_system_.pool_system.DespawnAll("Adventure");
		game_system_.pool_system.DespawnAll("Shop");
	}

	/// <summary>
	/// このシーンを破棄する
	/// これから破棄する際はこのメソッドを叩いてください
	/// </summary>
	public void Release()
	{
		EndCallBack();
	}

	public void SetHomeUIManager(HomeUIManager ui_manager)
	{
		home_ui_manager = ui_manager;
	}
	
	public void SetBadgeData(System.Action call_back)
	{
		// Runs the callback at once, so a caller continues within the same frame.
		call_back();
	}

	private IEnumerator GoToTitleCoroutine()
	{
		// Pops the back-key handler and disables the key and the buttons so that no input arrives
		// during the fade.
		AndroidBackKey back_key = game_system_.button_system.back_key;
		back_key.Pop();
		back_key.enabled = false;
		game_system_.button_system.state = ButtonState.Off;

		Fade fade_ = Fade.instance;
		fade_.fade_out(Color.black, 0);
		// Waits for the black fade-out to finish before despawning and switching scenes.
		while (!fade_.is_end)
		{
			yield return null;
		}
		
		game_system_.button_system.state = ButtonState.Normal;
		// Every pool except popups is emptied, one frame passes, and then the Title scene loads.
		game_system_.pool_system.DespawnAllWithoutPopup();
		yield return null;
		game_system_.scene_ctrl.setScene("Title", false);
	}

	public void OpenPopup()
	{
		PopupParam param = new PopupParam();
		param.popup_mode_ = PopupMode.Error;
		TextManager.TextData header_data = game_system_.text_manager.GetTextData("common_title_to_home_header");
		TextManager.TextData popup_data = game_system_.text_manager.GetTextData("common_title_to_home_popup");
		// Text comes from the text manager, with built-in Japanese strings used when a key is
		// missing.
		param.header_fixed_text_ = (header_data == null) ? "タイトルに戻る" : header_data.text;
		param.popup_fixed_text_ = (popup_data == null) ? "タイトルに戻りますか？" : popup_data.text;
		// Select is the mode that takes effect, with OK and No callbacks; ClosePopup runs when the
		// closing animation ends.
		param.popup_mode_ = PopupMode.Select;
		param.ok_call_back_ = OKPopup;
		param.no_call_back_ = CancelPopup;
		param.end_animation_call_back_ = ClosePopup;
		popup_system_.param_ = param;
		popup_system_.OpenWindow();
		// Reset so that an earlier OK does not carry over.
		goto_title_ = false;
	}

	public void OKPopup()
	{
		popup_system_.Close();

		goto_title_ = true;
	}

	public void CancelPopup()
	{
		popup_system_.Close();
		goto_title_ = false;
	}

	public void ClosePopup()
	{
		// Starts the title transition only after OK; after No nothing happens.
		if (goto_title_)
		{
			game_system_.coroutine_manager.Run(GoToTitleCoroutine());
		}
	}

	public void GoToTitle()
	{
		OpenPopup();
	}

	public void BuckKeyInit()
	{
		AndroidBackKey back_key = game_system_.button_system.back_key;

		// Pushes GoToTitle onto the back-key stack; BuckKeyEnd pops it, so the two calls must be
		// paired.
		back_key.Push(GoToTitle);
		back_key.enabled = true;
	}

	public void BuckKeyEnd()
	{
		AndroidBackKey back_key = game_system_.button_system.back_key;

		back_key.Pop();
		back_key.enabled = false;
	}
}
