// Stand-in for the NGUI toolkit: UICenterOnChild, which springs its scroll view so that one of its children sits in the middle of the view.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public SpringPanel.OnFinished onFinished;	//!< handed to the spring of each centring
	public OnCenterCallback onCenter;	//!< called with each newly centred child

	UIScrollView mScrollView;
	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	UIScrollView FindScrollView()
	{
		if (mScrollView == null) mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		return mScrollView;
	}

	void OnEnable()
	{
		if (FindScrollView() != null) mScrollView.centerOnChild = this;
	}

	void OnDisable()
	{
		if (mScrollView != null && mScrollView.centerOnChild == this) mScrollView.centerOnChild = null;
	}

	static Vector3 ViewCenter(UIPanel panel)
	{
		Vector3[] c = panel.worldCorners;
		return (c[0] + c[2]) * 0.5f;
	}

	/// Centres the active child nearest to the middle of the view.
	public void Recenter()
	{
		if (FindScrollView() == null || mScrollView.panel == null) return;
		Vector3 center = ViewCenter(mScrollView.panel);
		Transform closest = null;
		float best = float.MaxValue;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeInHierarchy) continue;
			float d = (t.position - center).sqrMagnitude;
			if (d < best)
			{
				best = d;
				closest = t;
			}
		}
		if (closest != null) CenterOn(closest);
	}

	/// Springs the scroll view so that target comes to the middle of the view.
	public void CenterOn(Transform target)
	{
		if (target == null || FindScrollView() == null || mScrollView.panel == null) return;
		UIPanel panel = mScrollView.panel;
		Transform pt = panel.cachedTransform;
		Vector3 offset = pt.InverseTransformPoint(target.position) - pt.InverseTransformPoint(ViewCenter(panel));
		if (!mScrollView.canMoveHorizontally) offset.x = 0f;
		if (!mScrollView.canMoveVertically) offset.y = 0f;
		offset.z = 0f;
		mScrollView.currentMomentum = Vector3.zero;
		SpringPanel.Begin(panel.gameObject, pt.localPosition - offset, 8f).onFinished = onFinished;
		mCenteredObject = target.gameObject;
		if (onCenter != null) onCenter(mCenteredObject);
	}
}
