// Stand-in for the NGUI toolkit: TweenAlpha, which fades the widget or panel on its object from one alpha to another.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIRect mRect;	//!< the faded widget or panel, found on first use

	public float value
	{
		get { return Target() != null ? mRect.alpha : 1f; }
		set { if (Target() != null) mRect.alpha = value; }
	}

	UIRect Target()
	{
		if (mRect == null) mRect = GetComponent<UIRect>();
		return mRect;
	}

	protected override void OnUpdate(float factor, bool is_finished) { value = Mathf.Lerp(from, to, factor); }
}
