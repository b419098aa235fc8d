/*
 * A button component that, on click, plays its push sound if it has one and runs callback_ a
 * single time; push returns false.
 */
using System;
using UnityEngine;

namespace Tutorial
{
	public class TutorialTapCallbacker : Common.UI.Button
	{
		public Action callback_;
		bool already_triggered_ = false;
		string sound_on_push_ = string.Empty;

		public override void Awake() 
		{
			base.Awake();

			// These settings route a click to TUTORIAL_PUSH on this same object.
			this.functionName = "TUTORIAL_PUSH";
			this.state_ = Common.UI.ButtonState.Tutorial;
			this.trigger = UIButtonMessage.Trigger.OnClick;
			this.target = this.gameObject;
			
			var btn_sound = GetComponent<IButtonSound>();
			if(btn_sound != null)
			{
				this.sound_on_push_ = btn_sound.sound_on_push;
			}
		}

		public override bool push ()
		{
			return false;
		}

		void TUTORIAL_PUSH()
		{
			// Clicks after the first are ignored, so the callback fires at most once per
			// component.
			if(already_triggered_)
			{
				return;
			}

			if(sound_on_push_ != string.Empty)
			{
				GameSystem.instance.sound_ctrl.PlaySE(sound_on_push_, false);
			}

			already_triggered_ = true;
			callback_();
			
			SendMessage("Send");
		}
	}
}
