// Stand-in for the NGUI toolkit: UISlider, a progress bar that a touch drags.
using UnityEngine;

public class UISlider : UIProgressBar
{
	/// A drag along the bar moves the value by the dragged part of the bar's length.
	void OnDrag(Vector2 delta)
	{
		UIWidget bar = mBG != null ? mBG : mFG;
		if (!enabled || bar == null) return;
		float d = isHorizontal ? delta.x / bar.width : delta.y / bar.height;
		value += isInverted ? -d : d;
	}

	void OnPress(bool pressed)
	{
		if (!pressed && enabled && onDragFinished != null) onDragFinished();
	}
}
