/*
 * Starts the menu music fade-in and the home scene's character setup, then moves to the next menu
 * state once setup calls EndSetCharacter.
 */
using UnityEngine;

public class HomeSetCharacterArrangement : MenuPrefabBase {

	void Start () {
    GameSystem.instance.sound_ctrl.FadeBGMIn("bgm", "bgm/", "bgm_menu_0001", true, 15.0f);
    (MenuMainBase.current_scene_main as HomeMain).StartInitializeCharacter(new HomeMain.CharacterArrangementEnd(EndSetCharacter));
	}

  public void EndSetCharacter() {

    NextState();
  }
}
