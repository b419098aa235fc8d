// Stand-in for the NGUI toolkit: UIDragScrollView, which hands the touches on its object to a scroll view.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	UIScrollView mScroll;	//!< the scroll view above, unless one is set

	public UIScrollView scrollView
	{
		get
		{
			if (mScroll == null) mScroll = NGUITools.FindInParents<UIScrollView>(gameObject);
			return mScroll;
		}
		set { mScroll = value; }
	}

	void OnPress(bool pressed)
	{
		if (enabled && scrollView != null) mScroll.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (enabled && scrollView != null) mScroll.Drag();
	}
}
