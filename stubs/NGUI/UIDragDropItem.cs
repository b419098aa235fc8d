// Stand-in for the NGUI toolkit: UIDragDropItem, an object that a touch drags (or drags a copy of) and drops onto a container.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
	public bool cloneOnDrag = false;	//!< a copy is dragged and the original stays

	protected Transform mTrans;
	protected Transform mParent;	//!< parent before the drag
	protected bool mDragging = false;
	protected bool mPressed = false;
	bool mIsClone = false;	//!< this is the dragged copy of another item

	protected virtual void Start() { mTrans = transform; }

	protected virtual void OnPress(bool pressed) { mPressed = pressed; }

	/// A drag has begun on the item: the item, or its copy, starts moving.
	protected virtual void OnDragStart()
	{
		if (!enabled) return;
		if (!cloneOnDrag)
		{
			StartDragging();
			return;
		}
		GameObject clone = (GameObject)Object.Instantiate(gameObject, transform.parent);
		UIDragDropItem item = clone.GetComponent<UIDragDropItem>();
		item.cloneOnDrag = false;
		item.mIsClone = true;
		item.mTrans = clone.transform;
		item.OnClone(gameObject);
		item.StartDragging();
	}

	void StartDragging()
	{
		if (mTrans == null) mTrans = transform;
		mDragging = true;
		OnDragDropStart();
	}

	protected virtual void OnDrag(Vector2 delta)
	{
		if (mDragging && enabled) OnDragDropMove(delta);
	}

	protected virtual void OnDragEnd()
	{
		if (!mDragging) return;
		mDragging = false;
		OnDragDropRelease(UICamera.hoveredObject);
	}

	/// A copy has been made of original to be dragged.
	protected virtual void OnClone(GameObject original) { }

	protected virtual void OnDragDropStart()
	{
		mParent = mTrans.parent;
		UIDragScrollView drag = GetComponent<UIDragScrollView>();
		if (drag != null) drag.enabled = false;
	}

	protected virtual void OnDragDropMove(Vector2 delta)
	{
		mTrans.localPosition += new Vector3(delta.x, delta.y, 0f);
	}

	/// The item has been let go over surface (null over nothing): it goes into the container there, else back to its
	/// parent; a dragged copy let go outside a container is destroyed.
	protected virtual void OnDragDropRelease(GameObject surface)
	{
		UIDragDropContainer container = surface != null ? NGUITools.FindInParents<UIDragDropContainer>(surface) : null;
		if (mIsClone && container == null)
		{
			Destroy(gameObject);
			return;
		}
		Transform to = container == null ? mParent : container.transform;
		mTrans.SetParent(to, true);
		UIDragScrollView drag = GetComponent<UIDragScrollView>();
		if (drag != null) drag.enabled = true;
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>()) w.ParentHasChanged();
	}
}
