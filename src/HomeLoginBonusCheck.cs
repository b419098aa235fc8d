/*
 * On start, goes straight to HomeMain during the newbie tutorial or when the view flag is 0.
 * Otherwise it clears the flag, releases the home scene and loads the LoginBonus scene.
 */
using UnityEngine;

public class HomeLoginBonusCheck : MenuPrefabBase {
	void Start () {
		if (GameSystem.instance.tutorial_system.is_newbie_tutorial || GameSystem.instance.data_system.menu_system.login_bonus_view_flag_ == 0) {
			NextState("HomeMain");
		}else {
			// Cleared before switching scenes so the bonus is shown only once per raised flag.
			GameSystem.instance.data_system.menu_system.login_bonus_view_flag_ = 0;
			HomeMain home = MenuMainBase.current_scene_main as HomeMain;
			home.Release();
			GameSystem.instance.scene_ctrl.setScene("LoginBonus", false);
		}
	}
}
