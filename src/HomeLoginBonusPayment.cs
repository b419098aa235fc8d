/*
 * Ends the character's login performance, clears the LoginBonus flag and requests BonusEnd at
 * once. HomeMain is requested later, when the character callback fires.
 */
using UnityEngine;

public class HomeLoginBonusPayment : MenuPrefabBase {
	void Start () {
		HomeMain home = MenuMainBase.current_scene_main as HomeMain;
		HomeCharacterManager character_manager = home.home_character_manager;
		character_manager.EndCharacterLogin(EndCallback);
		//フラグを落とす
		HomeMenuControl.LoginBonus = false;
		NextState("BonusEnd");
	}

	private void EndCallback() {
		NextState("HomeMain");
	}

}
