/*
 * Drives the battle's auto-play and speed buttons, storing both settings in the user parameters
 * through the time_scale and play_auto properties. Awake fetches the data system and applies the
 * auto-play state, which the Start code relies on. Start then maps the stored speed to a toggle
 * index and Time.timeScale. Each TimeScaleChange steps the speed through 1, 2, 3 and back to 1,
 * and ChangeAutoPlay flips auto-play and calls on_auto_chenge_.
 */
using UnityEngine;
using Common.UI;
using Tutorial;

public class BattleSpeedControl : BattleUIBase{

	public OnAutoChenge on_auto_chenge_;

	[SerializeField] private Common.UI.ButtonObj auto_play_button_;
	[SerializeField] UISprite auto_play_sprite_;

	[SerializeField] private ToggleButtonObj time_toggle;

	[SerializeField] public UILabel speed_button_text ;

	string push_on_  = "common_button_01_normal";
	string push_off_ = "common_button_01_orange";

	private DataSystem data_system = null; 

	private int time_scale {
		get{ return data_system.user_param.play_time; }
		set{ data_system.user_param.play_time = value; }
		}

	public bool play_auto {
		get{ return data_system.user_param.play_auto; }
		set{ data_system.user_param.play_auto = value; }
	}

	public GameObject GetAutoPlayButtonObject()
	{
		return auto_play_button_.gameObject;
	}

	public GameObject GetTimeToggleButtonObject()
	{
		return time_toggle.gameObject;
	}

	void Awake()
	{
		data_system = GameSystem.instance.data_system;
		setAutoPlay();
	}

	protected override void Start ()
	{
		// Stored speeds 1, 2 and 3 map to toggle indexes 0, 1 and 2. Any other value leaves both
		// the toggle and Time.timeScale as they were.
		if (time_scale == 1) {
			time_toggle.toggleIndex = 0;
			Time.timeScale = 1;
		}else if(time_scale == 2){
			time_toggle.toggleIndex = 1;
			Time.timeScale = 2;
		}else if (time_scale == 3) {
			time_toggle.toggleIndex = 2;
			Time.timeScale = 3;
		}

		SetTimeScaleButtonLabel (time_scale);

		base.Start();

		TutorialSystem tutorial_system = GameSystem.instance.tutorial_system;

		// In the newbie tutorial, after returning from a tutorial mission, both buttons lose their
		// function and their colliders.
		if (tutorial_system.is_newbie_tutorial && tutorial_system.is_returning_from_tutorial_mission)
		{
			auto_play_button_.function_state = false;
			auto_play_button_.GetComponent<BoxCollider>().enabled = false;

			time_toggle.function_state = false;
			time_toggle.GetComponent<BoxCollider>().enabled = false;
		}
	}

	public void ChangeAutoPlay()
	{
		play_auto = !play_auto;
		setAutoPlay();
		if (on_auto_chenge_ != null)
		{
			on_auto_chenge_();
		}
	}

	public void setAutoPlay()
	{
		if (play_auto)
		{
			// Auto-play passes false to SleepEnable and shows the orange sprite; manual play
			// passes true and shows the normal sprite.
			GameSystem.instance.SleepEnable(false);
			auto_play_sprite_.spriteName = push_off_;
		}
		else
		{
			GameSystem.instance.SleepEnable(true);
			auto_play_sprite_.spriteName = push_on_;
		}
	}
		
	public void TimeScaleChange()
	{
		// Index 0, which Start uses for speed 1, moves to speed 2. Index 1 moves to speed 3, and
		// index 2 wraps back to speed 1.
		switch (time_toggle.toggleIndex) 
		{
		case 0:
			time_scale = 2;
			Time.timeScale = 2f;
			break;
		case 1:
			time_scale = 3;
			Time.timeScale = 3f;
			break;
		case 2:
			time_scale = 1;
			Time.timeScale = 1;
			break;
		}
		SetTimeScaleButtonLabel (time_scale);
	}

	public void SetTimeScaleButtonLabel(float time_scale_number){
		speed_button_text.text = "x " + time_scale_number.ToString ();
	}

	void OnDestroy()
	{
		on_auto_chenge_ = null;
	}

	/// <summary>
	/// auto切り替え記のコールバック
	/// </summary>
	public delegate void OnAutoChenge();
}
