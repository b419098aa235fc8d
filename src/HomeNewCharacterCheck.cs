/*
 * Decides, once per spawn, what follows in the new-character sequence. If an id is queued it takes
 * the next one and goes to "NewCharacter"; if the queue is empty it ends any running introduction
 * and returns to "HomeMain".
 */
using UnityEngine;
using System.Collections.Generic;
using AssemblyCSharp;

public class HomeNewCharacterCheck : MenuPrefabBase
{
	private bool						new_flag_;
	private bool						move_state_								= false;
	private HomeCharacterManager		home_character_manager_;			// プロパティ経由でアクセスして

	private void NewFlagCheck()
	{
		new_flag_							= false;
		MenuSystem menu_system				= GameSystem.instance.data_system.menu_system;

		// Takes only the first id, stores it as introduce_character_id and removes it from the
		// list, so each check consumes one entry; an empty list leaves new_flag_ false.
		foreach (int id in menu_system.introduce_character_id_list)
		{
			new_flag_						= true;
			menu_system.introduce_character_id = id;
			break;
		}
		
		if(new_flag_)
		{
			menu_system.introduce_character_id_list.Remove(menu_system.introduce_character_id);
		}
	}

	void OnSpawned()
	{
		// Reset on each spawn so that Update acts again.
		move_state_							= false;
		NewFlagCheck();
	}

	void Update()
	{
		// move_state_ makes Update act on its first frame only.
		if(!move_state_)
		{
			if(new_flag_)
			{
				NextState("NewCharacter");
			}
			else
			{
				// While an introduction is still playing, HomeMain is entered only from
				// NextCallback.
				if (HomeCharacterManager.is_adv_play)
				{
					HomeCharacterManager.EndCharacterIntroduce(NextCallback);
				}
				else
				{
					NextState("HomeMain");
				}

				// Tells the tutorial system, by class name, that this state has finished.
				GameSystem.instance.tutorial_system.Call_OnCommunicationEnded(typeof(HomeNewCharacterCheck).Name);
			}
			move_state_					= true;
		}
	}

	private void NextCallback()
	{
		// Removes itself from all_login_end_callback_ before changing state.
		HomeCharacterManager.all_login_end_callback_ -= NextCallback;
		NextState("HomeMain");
	}

	//============================================
	// プロパティ
	//============================================

	private HomeCharacterManager HomeCharacterManager
	{
		get
		{
			if (home_character_manager_ == null)
			{
				home_character_manager_							= (MenuMainBase.current_scene_main as HomeMain).home_character_manager;
			}
			return home_character_manager_;
		}
	}
}
