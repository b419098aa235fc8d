// Stand-in for the NGUI toolkit: UIProgressBar, the base of sliders and scroll bars: a 0..1 value that fills its foreground and places its thumb.
using System;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public delegate void OnDragFinished();

	public enum FillDirection
	{
		LeftToRight,
		RightToLeft,
		BottomToTop,
		TopToBottom,
	}

	protected Transform mThumb;
	protected UIWidget mFG;
	protected float mValue = 1f;

	public FillDirection fillDirection = FillDirection.LeftToRight;
	public OnDragFinished onDragFinished;	//!< called when a drag on the bar ends
	internal Action notify_;	//!< the scroll view that follows this bar

	public Transform thumb { get { return mThumb; } set { mThumb = value; } }
	public UIWidget foregroundWidget { get { return mFG; } set { mFG = value; } }
	public bool isHorizontal { get { return fillDirection == FillDirection.LeftToRight || fillDirection == FillDirection.RightToLeft; } }
	protected bool isInverted { get { return fillDirection == FillDirection.RightToLeft || fillDirection == FillDirection.TopToBottom; } }

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			ForceUpdate();
			if (notify_ != null) notify_();
		}
	}

	/// Shows the value: a filled foreground takes it as its fill amount, and the thumb goes to the value's point along it.
	protected void ForceUpdate()
	{
		float v = isInverted ? 1f - mValue : mValue;
		UIBasicSprite fg = mFG as UIBasicSprite;
		if (fg != null && fg.type == UIBasicSprite.Type.Filled) fg.fillAmount = mValue;
		if (mThumb == null || mFG == null) return;
		Vector3[] c = mFG.worldCorners;
		SetThumbPosition(isHorizontal
			? Vector3.Lerp(Vector3.Lerp(c[0], c[1], 0.5f), Vector3.Lerp(c[3], c[2], 0.5f), v)
			: Vector3.Lerp(Vector3.Lerp(c[0], c[3], 0.5f), Vector3.Lerp(c[1], c[2], 0.5f), v));
	}

	protected virtual void SetThumbPosition(Vector3 worldPos) { mThumb.position = worldPos; }
}
