/*
 * Window-like UI that plays a configurable sound on open and reports the Popup button state once
 * fully opened.
 */
using UnityEngine;

public class PopupBase : WindowLikeUIBase {

	[SerializeField]
	protected string se_on_open_ = "se_co_0006";

	protected override string se_on_open {
		get {
			return se_on_open_;
		}
	}

	protected override ButtonState state_on_completely_opened {
		get {
			return ButtonState.Popup;
		}
	}
}
