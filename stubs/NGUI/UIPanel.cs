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
	internal OnClippingMoved onClipMove;	//!< called when the clip offset changes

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
	internal Vector4 finalClipRegion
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

	/// Takes in the widgets now under the panel: each looks up its panel again.
	public void Refresh()
	{
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true)) w.ParentHasChanged();
	}
}
