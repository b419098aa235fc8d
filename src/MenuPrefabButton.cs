/*
 * Menu button that plays its optional sound and then either calls call_back_ with its GameObject
 * name or, when no callback is set, moves to the next menu state.
 */
using UnityEngine;
using System;

public class MenuPrefabButton : MenuPrefabBase
{
	public string push_se_name_ = string.Empty;

	/// <summary>押したときのコールバック</summary>
	public Action<string> call_back_ = null;
	
	/// <summary>押したときのコール</summary>
	public virtual void Push()
	{
		if(push_se_name_ != string.Empty)
		{
			GameSystem.instance.sound_ctrl.PlaySE (push_se_name_);
		}
		
		if(call_back_ == null)
		{
			NextState();
			return;
		}
		// Passing the object name lets one handler serve several buttons and tell them apart.
		call_back_(gameObject.name);
	}
}
