/*
 * An execute button that forwards taps to callback_tap with its tab_index_, and greys its sprite
 * when disabled. The tint alone does not stop OnPush from calling back.
 */
using System;
using UnityEngine;

namespace MenuMemoria
{
	public class MemoriaExeButton : MonoBehaviour
	{
		public Action<int> callback_tap;

		[HideInInspector]
		public int tab_index_;

		[SerializeField]
		private UISprite exe_button_sprite_;


		/******************************************
		 * public method
		******************************************/
		public void OnPush()
		{
			// With no callback assigned, a tap does nothing.
			if(callback_tap != null)
			{
				callback_tap(tab_index_);
			}
		}

		public void SetButtonEnable(bool flag)
		{
			if(flag)
			{
				exe_button_sprite_.color = Color.white;
			}
			else
			{
				exe_button_sprite_.color = Color.gray;
			}
		}
	}
}
