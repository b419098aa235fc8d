/*
 * Runs the monthly login bonus screen in the home scene. Start fills the window from the monthly
 * data, or goes straight to NextBonus when there is none. The window's fade end calls ADV, which
 * opens the character scene unless a skip is pending. A skip is accepted only once the window is
 * ready, and Update starts it just once. The skip fades to black, then either fast-forwards the
 * scene, reaching NextBonus through SkipADV when the login end callback fires, or fades back in
 * and leaves the window.
 */
using DeviceKit;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WebClient;


/// <summary>
/// 月次ログインボーナス（日数の表示）で遷移を制御
/// </summary>
public sealed class MonthlyLoginBonusWindowController : MenuPrefabBase
{
	public HomeMain home_main_;

	[SerializeField]
	private MonthlyLoginBonusWindow window;

	[SerializeField]
	private HomeLoginBonus3DADV adventure;

	public System.Action login_end_callback_;

	private bool is_skip = false;

	public void LoginEndCallback()
	{
		// Unsubscribes itself so the character manager calls it once, then forwards to
		// login_end_callback_, which Skip extends with SkipADV.
		home_main_.home_character_manager.login_end_callback_ -= LoginEndCallback;
		if (login_end_callback_ != null)
			login_end_callback_();
	}

	
	private bool fade_start_ = false;
	public bool fade_start { get { return fade_start_; } set { fade_start_ = value; } }

	/// <summary>
	/// Handle of the loop that forces message skipping; it is stopped in OnDespawned.
	/// </summary>
	private ManagedCoroutine adv_message_skip_on_coroutine_ = null;

	private void AdvSkip()
	{
		if (window.skip_ready_)
		{
			is_skip = true;
		}
	}

	private void OnDisable()
	{
		if (home_main_ != null)
		{
			home_main_.home_character_manager.SkipButtonActive(false);
		}
	}

	public void NextBonus()
	{
		this.NextState("NextBonus");
	}

	public void ADV()
	{
		// Once a skip is flagged, the character scene is not opened; Skip handles leaving the
		// screen.
		if (!is_skip)
		{
			adventure.gameObject.SetActive(true);
			StartCoroutine(WaitCharaWalkEnd());
		}
	}	

	private IEnumerator WaitCharaWalkEnd()
	{
		yield return new WaitForSeconds(0.6f);

		home_main_.home_character_manager.skip_button.button_obj_.state = ButtonState.Popup;
	}

	private void Start()
	{
		this.home_main_ = MenuMainBase.current_scene_main as HomeMain;
		home_main_.home_room_camera.SettingLoginBonusCameraLayer(true);

		var source = MonthlyLoginBonusDataFacade.Source;
		if (source == null)
		{
			NextBonus();
			return;
		}
		this.Deploy(source);
		home_main_.home_character_manager.SkipButtonActive(true);
		home_main_.home_character_manager.skip_button.call_back_ = this.AdvSkip;

		home_main_.home_character_manager.login_end_callback_ += this.LoginEndCallback;
	}
	
	private void Deploy(WebClient.Struct.LoginbonusData source)
	{
		int currentDay = source.get_day;
		this.window.Title = source.loginbonus_name;
		// Days left in the seven-day cycle: day 3 gives 4.
		this.window.Expires = MonthlyLoginBonusWindow.TILE_MAX_QUANTITY - currentDay;
		this.window.Source = source.items.Select(d => LoginBonusData.Import(currentDay, d)).ToArray();
		this.window.InvalidateProperties();

		this.gameObject.SetActive(true);
	}

	public void SetAdvTile()
	{
		adventure.SetItemData();
	}

	private void Update()
	{
		if (is_skip && !fade_start_)
		{
			// fade_start_ keeps Skip from starting more than once.
			StartCoroutine(Skip());
			fade_start_ = true;
		}
	}

	private IEnumerator Skip()
	{
		login_end_callback_ += SkipADV;
		// When the scene is open, SkipADV replaces the scene's own EndADV as the end handler.
		if(adventure.gameObject.activeSelf)
				login_end_callback_ -= adventure.EndADV;

		GameSystem.instance.fade.fade_out(Color.black, 0);
		// Waits for the fade to black before touching the camera or the scene.
		while (GameSystem.instance.fade.is_end == false)
		{
			yield return null;
		}

		home_main_.home_room_camera.SettingLoginBonusCameraLayer(false);

		if(adventure.gameObject.activeSelf)
		{
			adventure.home_character_manager.AnimPlay();
			StartCoroutine(adventure.home_character_manager.WaitAlpha(WaitCharaFadeCallBack, null));	
		}
		else
		{
			SkipWindow();
		}
	}

	private void WaitCharaFadeCallBack(string dummy = null)
	{
		adventure.Skip();
		adventure.SkipEnd();
		adv_message_skip_on_coroutine_ = GameSystem.instance.coroutine_manager.Run(AdvMessageSkipOn());
	}

	private void SkipADV()
	{
		login_end_callback_ -= SkipADV;
		GameSystem.instance.fade.fade_in(0);
		this.NextState("NextBonus");
	}

	private void SkipWindow()
	{
		GameSystem.instance.fade.fade_in(0);
		this.NextState("NextBonus");
	}

	private IEnumerator AdvMessageSkipOn()
	{
		while(true)
		{
			// Set every frame until this coroutine is stopped.
			home_main_.adventure_main.message_ctrl.is_skip = true;
			yield return null;
		}
	}

	private void OnDespawned()
	{
		if(adv_message_skip_on_coroutine_ != null)
		{
			GameSystem.instance.coroutine_manager.Stop(adv_message_skip_on_coroutine_);
		}
	}
}
