// Stand-in for the NGUI toolkit: UIScrollView, which moves a clipped panel's content; its state, bounds, scroll bars and callbacks are kept for real.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
	}

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public bool restrictWithinPanel = true;
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;
	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;
	public OnDragNotification onStoppedMoving;	//!< called when a movement (drag, momentum or spring) has come to rest
	public Vector3 currentMomentum = Vector3.zero;	//!< units a second

	protected Transform mTrans;
	protected UIPanel mPanel;
	protected bool mCalculatedBounds = false;
	protected Bounds mBounds;
	protected bool mPressed = false;
	protected bool mDragStarted = false;

	bool mIgnoreCallbacks = false;	//!< set while the scroll bars are being updated from the content
	bool mMoving = false;	//!< the content moved since it last came to rest
	internal UICenterOnChild centerOnChild;	//!< centers a child when a drag ends, instead of restricting

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	public bool isDragging { get { return mPressed && mDragStarted; } }

	/// Bounds of the content's widgets in the scroll view's (the panel's) space.
	public virtual Bounds bounds
	{
		get
		{
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				mTrans = transform;
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(mTrans);
			}
			return mBounds;
		}
	}

	internal bool canMoveHorizontally { get { return movement != Movement.Vertical; } }
	internal bool canMoveVertically { get { return movement != Movement.Horizontal; } }

	/// The content is wider than the panel's view.
	public virtual bool shouldMoveHorizontally
	{
		get
		{
			float size = bounds.size.x;
			if (panel.clipping == UIDrawCall.Clipping.SoftClip) size += panel.clipSoftness.x * 2f;
			return Mathf.RoundToInt(size - panel.width) > 0;
		}
	}

	public virtual bool shouldMoveVertically
	{
		get
		{
			float size = bounds.size.y;
			if (panel.clipping == UIDrawCall.Clipping.SoftClip) size += panel.clipSoftness.y * 2f;
			return Mathf.RoundToInt(size - panel.height) > 0;
		}
	}

	void Awake()
	{
		mTrans = transform;
		mPanel = GetComponent<UIPanel>();
	}

	void Start()
	{
		if (horizontalScrollBar != null) horizontalScrollBar.notify_ = OnScrollBar;
		if (verticalScrollBar != null) verticalScrollBar.notify_ = OnScrollBar;
		UpdateScrollbars(true);
	}

	public void InvalidateBounds() { mCalculatedBounds = false; }

	/// Moves the content by relative while the clip region stays in place on screen.
	public void MoveRelative(Vector3 relative)
	{
		if (mTrans == null) mTrans = transform;
		mTrans.localPosition += relative;
		Vector2 co = panel.clipOffset;
		co.x -= relative.x;
		co.y -= relative.y;
		panel.clipOffset = co;
		if (relative != Vector3.zero) mMoving = true;
		UpdateScrollbars(false);
	}

	/// The visible area in the panel's space, soft edges taken off.
	void View(out Vector2 min, out Vector2 max)
	{
		Vector4 r = panel.finalClipRegion;
		Vector2 half = new Vector2(r.z * 0.5f, r.w * 0.5f);
		if (panel.clipping == UIDrawCall.Clipping.SoftClip) half -= panel.clipSoftness;
		min = new Vector2(r.x - half.x, r.y - half.y);
		max = new Vector2(r.x + half.x, r.y + half.y);
	}

	/// Moves the content back to its start: its contentPivot side against the same side of the view.
	public void ResetPosition()
	{
		mCalculatedBounds = false;
		Bounds b = bounds;
		Vector2 vmin, vmax;
		View(out vmin, out vmax);
		Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
		Vector3 offset = Vector3.zero;
		if (canMoveHorizontally) offset.x = Mathf.Lerp(vmin.x, vmax.x - b.size.x, pv.x) - b.min.x;
		if (canMoveVertically) offset.y = Mathf.Lerp(vmin.y, vmax.y - b.size.y, pv.y) - b.min.y;
		currentMomentum = Vector3.zero;
		MoveRelative(offset);
		mCalculatedBounds = false;
	}

	/// Brings content that has left the view back inside it (a smaller content goes to its pivot side),
	/// springing there.
	void RestrictWithinBounds()
	{
		Bounds b = bounds;
		Vector2 vmin, vmax;
		View(out vmin, out vmax);
		Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
		Vector3 offset = Vector3.zero;
		if (canMoveHorizontally) offset.x = Constrain(b.min.x, b.max.x, vmin.x, vmax.x, pv.x);
		if (canMoveVertically) offset.y = Constrain(b.min.y, b.max.y, vmin.y, vmax.y, pv.y);
		if (offset.sqrMagnitude < 0.01f) return;
		currentMomentum = Vector3.zero;
		SpringPanel.Begin(gameObject, mTrans.localPosition + offset, 13f);
	}

	static float Constrain(float min, float max, float view_min, float view_max, float pivot)
	{
		if (max - min < view_max - view_min) return Mathf.Lerp(view_min, view_max - (max - min), pivot) - min;
		if (min > view_min) return view_min - min;
		if (max < view_max) return view_max - max;
		return 0f;
	}

	/// Places the content by 0..1 amounts: x 0 shows its left end, y 0 its top.
	void SetDragAmount(float x, float y)
	{
		Bounds b = bounds;
		Vector2 vmin, vmax;
		View(out vmin, out vmax);
		Vector3 offset = Vector3.zero;
		if (canMoveHorizontally && b.size.x > vmax.x - vmin.x) offset.x = vmin.x - x * (b.size.x - (vmax.x - vmin.x)) - b.min.x;
		if (canMoveVertically && b.size.y > vmax.y - vmin.y) offset.y = vmax.y + y * (b.size.y - (vmax.y - vmin.y)) - b.max.y;
		MoveRelative(offset);
	}

	/// Sets the scroll bars from where the content is.
	public void UpdateScrollbars(bool recalculate_bounds = true)
	{
		if (recalculate_bounds) mCalculatedBounds = false;
		if (horizontalScrollBar == null && verticalScrollBar == null) return;
		Bounds b = bounds;
		Vector2 vmin, vmax;
		View(out vmin, out vmax);
		bool was = mIgnoreCallbacks;
		mIgnoreCallbacks = true;
		float sx = b.size.x - (vmax.x - vmin.x), sy = b.size.y - (vmax.y - vmin.y);
		if (horizontalScrollBar != null) horizontalScrollBar.value = sx > 0f ? (vmin.x - b.min.x) / sx : 0f;
		if (verticalScrollBar != null) verticalScrollBar.value = sy > 0f ? (b.max.y - vmax.y) / sy : 0f;
		mIgnoreCallbacks = was;
	}

	/// Moves the content to where the scroll bars say.
	public void UpdatePosition()
	{
		if (mIgnoreCallbacks || (horizontalScrollBar == null && verticalScrollBar == null)) return;
		mIgnoreCallbacks = true;
		mCalculatedBounds = false;
		SetDragAmount(horizontalScrollBar != null ? horizontalScrollBar.value : 0f, verticalScrollBar != null ? verticalScrollBar.value : 0f);
		mIgnoreCallbacks = false;
	}

	/// A scroll bar's value has changed.
	public void OnScrollBar() { UpdatePosition(); }

	/// A touch on the content has gone down or up; on release the drag ends and the content is centred or kept inside.
	public void Press(bool pressed)
	{
		if (pressed)
		{
			mPressed = true;
			mDragStarted = false;
			currentMomentum = Vector3.zero;
			SpringPanel sp = GetComponent<SpringPanel>();
			if (sp != null) sp.enabled = false;
			return;
		}
		bool was_dragging = isDragging;
		mPressed = false;
		mDragStarted = false;
		if (was_dragging && onDragFinished != null) onDragFinished();
		if (centerOnChild != null) centerOnChild.Recenter();
		else if (restrictWithinPanel && panel.clipping != UIDrawCall.Clipping.None) RestrictWithinBounds();
	}

	/// The pressed touch has moved by UICamera.currentTouch.delta.
	public void Drag()
	{
		if (!mPressed || UICamera.currentTouch == null) return;
		if (!mDragStarted)
		{
			mDragStarted = true;
			if (onDragStarted != null) onDragStarted();
		}
		Vector2 d = UICamera.currentTouch.delta;
		Vector3 offset = new Vector3(canMoveHorizontally ? d.x : 0f, canMoveVertically ? d.y : 0f, 0f);
		MoveRelative(offset);
		currentMomentum = Vector3.Lerp(currentMomentum, offset / Mathf.Max(Time.unscaledDeltaTime, 0.001f), 0.5f);
	}

	void LateUpdate()
	{
		if (mPressed) return;
		if (currentMomentum.sqrMagnitude > 1f)
		{
			float delta = Time.unscaledDeltaTime;
			MoveRelative(currentMomentum * delta);
			currentMomentum *= (float)System.Math.Exp(-9f * delta);
			if (currentMomentum.sqrMagnitude <= 1f && restrictWithinPanel && panel.clipping != UIDrawCall.Clipping.None)
				RestrictWithinBounds();
			return;
		}
		currentMomentum = Vector3.zero;
		SpringPanel sp = GetComponent<SpringPanel>();
		if (!mMoving || (sp != null && sp.enabled)) return;
		mMoving = false;
		if (onStoppedMoving != null) onStoppedMoving();
	}
}
