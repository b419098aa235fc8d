// Stand-in for the NGUI toolkit: UIButton, which keeps the look state (normal, hover, pressed) that touches put it in; a disabled one gets no clicks from UICamera.Click.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	protected State mState = State.Normal;

	public State state { get { return enabled ? mState : State.Disabled; } }

	protected virtual void OnHover(bool isOver)
	{
		if (enabled) mState = isOver ? State.Hover : State.Normal;
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (enabled) mState = isPressed ? State.Pressed : State.Normal;
	}
}
