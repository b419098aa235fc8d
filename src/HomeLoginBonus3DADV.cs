/*
 * Drives the home screen's 3D login bonus scene. Awake skips straight to the next bonus when the
 * monthly data is missing or empty. Otherwise, after 0.2 s it starts the character's login
 * performance, moves the login anchor and subscribes EndADV to the controller's end callback.
 * SetItemData shows today's item in the single-tile window, then unlocks taps. EndADV triggers the
 * window's interaction, whose fade-out calls NextBonus. NextBonus fades to black, plays the
 * character animation, waits for its alpha, then restores the camera, fades in and advances the
 * controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public sealed class HomeLoginBonus3DADV : MenuPrefabBase {
	HomeLoginBonus3DADVWindow window;
	[SerializeField]
	MonthlyLoginBonusWindowController ctrl;
	GameObject login_part_anchor;
	[SerializeField]
	BoxCollider tap_restrict_collider;

	HomeCharacterManager homecharactermanager_;
	public HomeCharacterManager home_character_manager {
		get {
			if (homecharactermanager_ == null) {
				// Cached on first access. If the current scene main is not a HomeMain, the cast
				// yields null and so does this property.
				homecharactermanager_ = (MenuMainBase.current_scene_main as HomeMain).home_character_manager;
			}
			return homecharactermanager_;
		}
	}

	public void NextBonus ()
	{
		StartCoroutine (Next ());
	}

	IEnumerator Next ()
	{
		GameSystem.instance.fade.fade_out (Color.black, 0);
		// The character is animated only after the black fade-out has finished, so the change is
		// hidden.
		while (!GameSystem.instance.fade.is_end) {
			yield return null;
		}
		home_character_manager.AnimPlay ();
		StartCoroutine (home_character_manager.WaitAlpha (CharacterFadeEndCallBack, null));
	}

	void CharacterFadeEndCallBack(string name) {
        ctrl.home_main_.home_room_camera.SettingLoginBonusCameraLayer(false);
        GameSystem.instance.fade.fade_in(0);
        ctrl.NextState("NextBonus");
    }

	void Awake ()
	{
		this.window = GetComponent<HomeLoginBonus3DADVWindow> ();
		login_part_anchor = GameObject.Find ("LogIn_Part_Anchor");

		var data = MonthlyLoginBonusDataFacade.Source;
		// With nothing to show, the sequence jumps straight to the transition to the next bonus.
		if (data == null || data.items.Count == 0) {
			NextBonus ();
		} else {
			Deploy ();
		}
	}

	void Deploy ()
	{
		this.StartCoroutine (this.StartCharaMove ());
	}

	public IEnumerator StartCharaMove ()
	{
		yield return new WaitForSeconds (0.2f);
		// EndADV removes itself when called, so it handles only one login end.
		ctrl.login_end_callback_ += EndADV;
		home_character_manager.StartCharacterLogin ();
		//ステージ中心に移動
		var moveanim = login_part_anchor.AddComponent<MenuMoveAnimation> ();
		moveanim.SetParam (-1.3f, -0.4f, 0);

		moveanim.SetSpeed (0.7f);
		moveanim.play ();

	}

	//アイテム表示
	public void SetItemData ()
	{
		// Places the window at the controller's negated local position divided by its x scale. For
		// example, a controller at (100,0,0) with scale 2 gives (-50,0,0).
		this.transform.localPosition = -ctrl.transform.localPosition / ctrl.transform.localScale.x;
		var data = MonthlyLoginBonusDataFacade.Source;
		// get_day is capped at the item count and made zero-based: day 3 picks items[2], and day 9
		// with 7 items picks items[6]. Passing false makes Import use int.MinValue as the current
		// day, so the tile gets ClearState.None.
		var item = data.items [Mathf.Min (data.get_day, data.items.Count) - 1];
		var source = LoginBonusData.Import (item, false);
		window.Source = Enumerable.Repeat (source, 1)
			.ToArray ();
		window.InvalidateProperties ();

		StartCoroutine (this.WaitItemDisplay ());
	}

	public IEnumerator WaitItemDisplay ()
	{
		yield return new WaitForSeconds (0.2f);
		//アイコンが出るSE
		GameSystem.instance.sound_ctrl.PlaySE("se_mm_0006", false);

		yield return new WaitForSeconds (1.2f);
		// Taps are blocked by this collider until about 1.4 s after the item appears.
		tap_restrict_collider.enabled = false;
	}

	public void EndADV ()
	{
		ctrl.fade_start = true;

		// Unsubscribes before interacting so a repeated login end callback cannot trigger a second
		// interaction.
		ctrl.login_end_callback_ -= EndADV;
		window.Interaction();	}

	public void SkipADV ()
	{
		ctrl.login_end_callback_ -= SkipADV;
	}

	public void Skip ()
	{
		// Skip detaches the window's interaction handler, so the window no longer fades out and
		// calls NextBonus on interaction. SkipADV only unsubscribes itself on the next end
		// callback.
		ctrl.login_end_callback_ += SkipADV;
		window.Skip ();

		home_character_manager.home_main.adventure_main.message_ctrl.close(0);
	}

	public void SkipEnd ()
	{
		home_character_manager.home_main.adventure_main.home_event_ctrl.reset ();
	}
}
