/*
 * Invokes the assigned callback when the skip button is pushed, and does nothing if none is set.
 */
using UnityEngine;
using Common.UI;
using System;

public class LoginBonusSkipButton : MonoBehaviour {
	public ButtonObj button_obj_;
	public Action call_back_;

	public void OnPushLoginBonusSkip() {
		if (call_back_ != null) {
			call_back_.Invoke();
		}
	}
}
