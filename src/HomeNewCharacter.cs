/*
 * Plays the introduction of the character chosen in menu_system through the home scene's character
 * manager. When it ends, the state goes back to "Check" while more characters wait, or to "End"
 * otherwise.
 */
using UnityEngine;
using AssemblyCSharp;

public class HomeNewCharacter : MenuPrefabBase
{
	private HomeCharacterManager		home_character_manager_;
	
	//============================================
	// Private メソッド
	//============================================
	private void OnIntroduceEnd()
	{
		Debug.Log("HomeNewCharacter OnIntroduceEnd ");

		// Unsubscribing first keeps one spawn from handling the end event more than once.
		HomeCharacterManager.introduce_end_callback_				-= OnIntroduceEnd;

		MenuSystem menu_system										= GameSystem.instance.data_system.menu_system;

		if (menu_system.introduce_character_id_list.Count > 0)
		{
			NextState("Check");
		}
		else
		{
			// With the list empty, the first launcher entry's badge is set to -2 before ending.
			menu_system.launcher_info[0].new_badge					= -2;
			NextCallback();
		}
	}

	private void NextCallback()
	{
		NextState("End");
	}
	
	private void OnSpawned()
	{
		Debug.Log("HomeNewCharacter OnSpawned ");

		MenuSystem menu_system										= GameSystem.instance.data_system.menu_system;

		HomeCharacterManager.SetCharacterIntroduce(menu_system.introduce_character_id);
		HomeCharacterManager.StartCharacterIntroduce();
		// Subscribed after the introduction starts; OnIntroduceEnd removes it again.
		HomeCharacterManager.introduce_end_callback_				+= OnIntroduceEnd;
	}
	
	//============================================
	// プロパティ
	//============================================

	private HomeCharacterManager HomeCharacterManager
	{
		get
		{
			// Fetched lazily from the current HomeMain scene and cached.
			if (home_character_manager_ == null)
			{
				home_character_manager_							= (MenuMainBase.current_scene_main as HomeMain).home_character_manager;
			}
			return home_character_manager_;
		}
	}
}
