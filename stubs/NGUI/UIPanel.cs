// Stand-in for the NGUI toolkit: UIPanel, which holds widgets and clips them; alpha, depth and the clip region are plain state.
using UnityEngine;

public class UIPanel : UIRect
{
	public delegate void OnClippingMoved(UIPanel panel);

	float mAlpha = 1f;
	int mDepth = 0;
	Vector2 mClipOffset = Vector2.zero;

	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector2 clipSoftness = new Vector2(4f, 4f);
	public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 400f);	//!< centre x, y and size x, y in the panel's space
	public OnClippingMoved onClipMove;	//!< called when the clip offset changes

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }

	/// Offset of the clip region; a scroll view moves it against its own movement.
	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set
		{
			if (mClipOffset == value) return;
			mClipOffset = value;
			if (onClipMove != null) onClipMove(this);
		}
	}

	/// The clip region after the offset; with no clipping, the screen around the panel's origin.
	public Vector4 finalClipRegion
	{
		get
		{
			if (clipping == UIDrawCall.Clipping.None)
			{
				Vector2 s = GetViewSize();
				return new Vector4(mClipOffset.x, mClipOffset.y, s.x, s.y);
			}
			return new Vector4(baseClipRegion.x + mClipOffset.x, baseClipRegion.y + mClipOffset.y, baseClipRegion.z, baseClipRegion.w);
		}
	}

	public Vector4 clipRange { get { return finalClipRegion; } }
	public float width { get { return GetViewSize().x; } }
	public float height { get { return GetViewSize().y; } }

	/// Size of the visible area: the clip region's, or the screen's in UI units when nothing is clipped.
	public Vector2 GetViewSize()
	{
		if (clipping != UIDrawCall.Clipping.None) return new Vector2(baseClipRegion.z, baseClipRegion.w);
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		float h = root != null ? root.activeHeight : Screen.height;
		return new Vector2(h * Screen.width / Mathf.Max(Screen.height, 1), h);
	}

	/// Corners of the visible area in world space, bottom-left first, clockwise.
	public Vector3[] worldCorners
	{
		get
		{
			Vector4 r = finalClipRegion;
			float x0 = r.x - r.z * 0.5f, y0 = r.y - r.w * 0.5f;
			float x1 = x0 + r.z, y1 = y0 + r.w;
			Transform t = cachedTransform;
			return new Vector3[] { t.TransformPoint(x0, y0, 0f), t.TransformPoint(x0, y1, 0f), t.TransformPoint(x1, y1, 0f), t.TransformPoint(x1, y0, 0f) };
		}
	}

	/// How far content with these local bounds must move to lie inside the visible area (soft edges taken off);
	/// content smaller than the area is placed at the side that pivot names.
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max, Vector2 pivot)
	{
		Vector4 r = finalClipRegion;
		float hx = r.z * 0.5f, hy = r.w * 0.5f;
		if (clipping == UIDrawCall.Clipping.SoftClip)
		{
			hx -= clipSoftness.x;
			hy -= clipSoftness.y;
		}
		return new Vector3(ConstrainAxis(min.x, max.x, r.x - hx, r.x + hx, pivot.x), ConstrainAxis(min.y, max.y, r.y - hy, r.y + hy, pivot.y), 0f);
	}

	static float ConstrainAxis(float min, float max, float view_min, float view_max, float pivot)
	{
		if (max - min < view_max - view_min) return Mathf.Lerp(view_min, view_max - (max - min), pivot) - min;
		if (min > view_min) return view_min - min;
		if (max < view_max) return view_max - max;
		return 0f;
	}
}
