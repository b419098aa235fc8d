/*
 * Picks the next state one frame after spawning: "ComprehensiveMenu" when returning there from any
 * scene but Title, otherwise "NextState".
 */
using UnityEngine;
using System.Collections.Generic;
using AssemblyCSharp;
using System.Collections;

public class HomeOpenComprehensiveCheck : MenuPrefabBase 
{
	//============================================
	// 内部メソッド
	//============================================
	void OnSpawned()
	{
		Check();
	}

	private void Check()
	{
		if (GameSystem.instance.data_system.menu_system.is_buck_comprehensive_menu_)
		{
			if (GameSystem.instance.scene_ctrl.previous_scene.name_ != "Title")
			{
				GameSystem.instance.loading_tips_ctrl.stop();
				StartCoroutine(Next("ComprehensiveMenu"));
			}
			else
			{
				// Coming from Title clears the return flag instead.
				GameSystem.instance.data_system.menu_system.is_buck_comprehensive_menu_ = false;
				StartCoroutine(Next("NextState"));
			}
		}
		else
		{
			StartCoroutine(Next("NextState"));
		}
	}

	private IEnumerator Next(string message)
	{
		// NextState is delayed by one frame.
		yield return null;
		NextState(message);
	}
}
