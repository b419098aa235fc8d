/*
 * Holds the current button-input state, notifies the tutorial system each time the state is set,
 * and fetches the Android back-key component from the button manager on first use.
 */
using System;
using UnityEngine;
[Serializable]
public class ButtonSystem
{
    private AndroidBackKey back_key_;
    private ButtonState state_ = ButtonState.All;

    public ButtonState state
    {
        get
        {
            return state_;
        }
        set
        {
            state_ = value;
            GameSystem.instance.tutorial_system.Call_OnCommunicationEnded("ButtonState_" + state_.ToString());
        }
    }

	/// <summary>
	/// Non rejects every query, even All; otherwise All on either side matches. For example, state
	/// All with any query gives true, and state Non with query All gives false.
	/// </summary>
	public bool isButtonState(ButtonState in_state)
	{
		bool b = false;
		if(state_ == in_state)b = true;

		if(in_state == ButtonState.All)b = true;
		if(state_ == ButtonState.All)b = true;
		if(state_ == ButtonState.Non)b = false;

		return b;
	}

    public AndroidBackKey back_key {
        get { return back_key_ ?? GetBackKeyComponent(); }
    }

    private AndroidBackKey GetBackKeyComponent()
    {
        back_key_ = GameSystem.instance.button_manager.GetComponent<AndroidBackKey>();
        return back_key_;
    }
}
