// Stand-in for the NGUI toolkit: UISlider, a progress bar that a touch drags.
using UnityEngine;

public class UISlider : UIProgressBar
{
	/// A drag along the bar moves the value by the dragged part of the bar's length.
	void OnDrag(Vector2 delta)
	{
		if (!enabled || mFG == null) return;
		float d = isHorizontal ? delta.x / mFG.width : delta.y / mFG.height;
		value += isInverted ? -d : d;
	}

	void OnPress(bool pressed)
	{
		if (!pressed && enabled && onDragFinished != null) onDragFinished();
	}
}
