// Stand-in for the NGUI toolkit: UIButtonMessage, which sends a named message to a target object when its trigger (click, press, ...) happens.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick,
	}

	GameObject mTarget;	//!< receiver of the message, this object when none is set

	public string functionName;	//!< message sent, with this object as its argument
	public Trigger trigger = Trigger.OnClick;

	public GameObject target { get { return mTarget; } set { mTarget = value; } }

	protected void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick) Send();
	}

	protected void OnDoubleClick()
	{
		if (enabled && trigger == Trigger.OnDoubleClick) Send();
	}

	protected void OnPress(bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
	}

	protected void OnHover(bool isOver)
	{
		if (enabled && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))) Send();
	}

	protected virtual void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		if (mTarget == null) mTarget = gameObject;
		mTarget.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
