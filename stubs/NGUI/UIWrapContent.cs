// Stand-in for the NGUI toolkit: UIWrapContent, which reuses a few children as the items of a long scrolled list and reports each placement.
using System.Collections.Generic;
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

	public int itemSize = 100;	//!< distance between two items
	public bool cullContent = true;	//!< children out of view are deactivated
	public int minIndex = 0;	//!< range of real indices; equal bounds leave it unlimited
	public int maxIndex = 0;
	public OnInitializeItem onInitializeItem;	//!< called for a child each time it is placed

	protected Transform mTrans;
	protected UIPanel mPanel;
	protected UIScrollView bvc;	//!< the scroll view that moves the items
	protected bool mHorizontal = false;
	protected bool mFirstTime = true;
	protected List<Transform> mChildren = new List<Transform>();

	protected virtual void Start()
	{
		SortBasedOnScrollMovement();
		WrapContent();
		if (bvc != null) mPanel.onClipMove = OnMove;
		mFirstTime = false;
	}

	protected virtual void OnMove(UIPanel panel) { WrapContent(); }

	/// Finds the scroll view and panel above; false when there is none.
	protected bool CacheScrollView()
	{
		mTrans = transform;
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		bvc = mPanel == null ? null : mPanel.GetComponent<UIScrollView>();
		if (bvc == null) return false;
		mHorizontal = bvc.movement == UIScrollView.Movement.Horizontal;
		return true;
	}

	/// Takes the children in the order of the scroll direction and lines them up from index 0.
	protected void SortBasedOnScrollMovement()
	{
		if (!CacheScrollView()) return;
		mChildren.Clear();
		foreach (Transform t in mTrans) mChildren.Add(t);
		mChildren.Sort(mHorizontal ? (System.Comparison<Transform>)UIGrid.SortHorizontal : UIGrid.SortVertical);
		for (int i = 0; i < mChildren.Count; ++i)
		{
			mChildren[i].localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
			UpdateItem(mChildren[i], i);
		}
	}

	/// Moves each child that has scrolled more than half the children's span away from the view's centre to the other end.
	public virtual void WrapContent()
	{
		if (mPanel == null || mChildren.Count == 0) return;
		float extents = itemSize * mChildren.Count * 0.5f;
		Vector3[] corners = mPanel.worldCorners;
		Vector3 center = Vector3.Lerp(mTrans.InverseTransformPoint(corners[0]), mTrans.InverseTransformPoint(corners[2]), 0.5f);
		bool limited = minIndex != maxIndex;
		for (int i = 0; i < mChildren.Count; ++i)
		{
			Transform t = mChildren[i];
			Vector3 pos = t.localPosition;
			float distance = mHorizontal ? pos.x - center.x : pos.y - center.y;
			if (Mathf.Abs(distance) <= extents)
			{
				if (mFirstTime) UpdateItem(t, i);
				continue;
			}
			float shift = distance < 0f ? extents * 2f : -extents * 2f;
			if (mHorizontal) pos.x += shift;
			else pos.y += shift;
			int real = Mathf.RoundToInt((mHorizontal ? pos.x : pos.y) / itemSize);
			if (limited && (real < minIndex || real > maxIndex)) continue;
			t.localPosition = pos;
			UpdateItem(t, i);
		}
	}

	/// Reports a child's placement: its place among the children and its real index along the list.
	protected virtual void UpdateItem(Transform item, int index)
	{
		if (onInitializeItem == null) return;
		Vector3 pos = item.localPosition;
		int real = bvc != null && bvc.movement == UIScrollView.Movement.Vertical ? Mathf.RoundToInt(pos.y / itemSize) : Mathf.RoundToInt(pos.x / itemSize);
		onInitializeItem(item.gameObject, index, real);
	}
}
