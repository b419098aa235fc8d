/*
 * Menu element holding the home button. It passes button-group states on to that button, and
 * PushHome clears quest and menu flags before going to the Home scene. With a state controller it
 * uses NextScene; without one it runs EndFadeWait, which fades out, waits for the fade, starts a
 * black loading screen, waits until it plays, ends the current scene main and only then switches
 * the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common.UI;

public class MenuHomeButton : MenuPrefabBase {

	/// <summary>ホームボタン</summary>
	[SerializeField]
	private ButtonObj home_button_;
	
	/// <summary>ボタン状態の変更</summary>
	public override void SetButtonGroup (ButtonState group)
	{
		base.SetButtonGroup (group);
		home_button_.state = group;
	}
	
	/// <summary>ホーム画面への戻り</summary>
	public void PushHome()	
	{
		// Resets any selected mission to 0 before leaving.
		if(GameSystem.instance.data_system.quest_data_system.mission_id != 0)
		{
			GameSystem.instance.data_system.quest_data_system.mission_id = 0;
		}
		
		GameSystem.instance.data_system.menu_system.is_buck_comprehensive_menu_ = false;
		if(state_control_ != null)
			state_control_.NextScene("Home", 1, 201);
		else
        {
            // コラボ中は UI が描画されないので画面遷移までのローディング時は黒背景にして黒い煙を出さないようにする
            StartCoroutine (EndFadeWait());
		}
	}
	
	/// <summary>
	/// Each wait polls once per frame, so the scene is switched only after the fade has finished
	/// and the loading screen is visible.
	/// </summary>
	IEnumerator EndFadeWait()
	{
		GameSystem system = GameSystem.instance;
		Fade fade = system.fade;
		fade.fade_out(0);
		while(fade.is_end == false)	yield return null;
		
		LoadingTipsCtrl loading_tips_ctrl = system.loading_tips_ctrl;
		loading_tips_ctrl.play(Color.black, 201, true);
		while(loading_tips_ctrl.is_play == false) yield return null;
		
		MenuMainBase.current_scene_main.SceneEnd();
		system.scene_ctrl.setScene("Home");
	}
}
