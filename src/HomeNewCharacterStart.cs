/*
 * Rebuilds the queue of characters to introduce from home_resources_manager without duplicates. It
 * then shows a notice popup before moving to "NewCharacter", or moves there directly if the queue
 * is empty. HomeNewCharacterCheck consumes this same list later.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using AssemblyCSharp;

public class HomeNewCharacterStart : MenuPrefabBase
{
	private PopupSystem					popup_system;										// ポップアップ

	//============================================
	// Unity メソッド
	//============================================
	private void Start()
	{
		DataSystem data_system					= GameSystem.instance.data_system;
		popup_system							= GameSystem.instance.popup_system;

		// Cleared first so that the queue holds only ids from the new list.
		data_system.menu_system.introduce_character_id_list.Clear();

		List<int> new_character_list			= GameSystem.instance.home_resources_manager.GetNewCharacterList();

		foreach(int new_id in new_character_list)
		{
			// Contains keeps each id once, so 3, 5, 3 becomes 3, 5.
			if (!data_system.menu_system.introduce_character_id_list.Contains(new_id))
			{
				data_system.menu_system.introduce_character_id_list.Add(new_id);
			}
		}

		if (data_system.menu_system.introduce_character_id_list.Count != 0)
		{
			PopupParam param					= new PopupParam();
			param.popup_mode_					= PopupMode.Normal;
			param.header_text_key_				= "new_character";
			param.popup_text_key_				= "new_character_text";
			param.ok_call_back_					= () =>{CloseWindow();};
			popup_system.param_					= param;
			popup_system.OpenWindow();
		}
		else
		{
			NextState("NewCharacter");
		}
	}

	private void CloseWindow()
	{
		popup_system.Close();
		// A coroutine holds back the state change until the popup has finished closing.
		StartCoroutine(EndCloseWindow());
	}

	private IEnumerator EndCloseWindow()
	{
		while (true)
		{
			if (popup_system.is_popup_open == false)
			{
				break;
			}
			yield return null;
		}

		// One more frame passes after the popup reports that it is closed.
		yield return null;
		NextState("NewCharacter");
		yield break;
	}
}
