// Stand-in for the NGUI toolkit: UIWidget, a rectangle with colour, depth, size and pivot kept as plain state (nothing is drawn).
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	public enum AspectRatioSource
	{
		Free,
		BasedOnWidth,
		BasedOnHeight,
	}

	protected Color mColor = Color.white;	//!< colour, alpha included
	protected Pivot mPivot = Pivot.Center;
	protected int mWidth = 100;
	protected int mHeight = 100;
	protected int mDepth = 0;
	protected UIPanel mPanel;	//!< panel that holds the widget, found on first use

	public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;

	public virtual Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

	public int width { get { return mWidth; } set { mWidth = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	public void SetDimensions(int w, int h)
	{
		mWidth = w;
		mHeight = h;
	}

	public virtual Texture mainTexture { get { return null; } set { } }

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
			return mPanel;
		}
	}

	/// The widget has moved to another parent: its panel is looked up again.
	public void ParentHasChanged() { mPanel = null; }

	/// Corners in the widget's own space, bottom-left first, clockwise.
	Vector3[] localCorners
	{
		get
		{
			Vector2 po = NGUIMath.GetPivotOffset(mPivot);
			float x0 = -po.x * mWidth, y0 = -po.y * mHeight;
			float x1 = x0 + mWidth, y1 = y0 + mHeight;
			return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	public Vector3[] worldCorners
	{
		get
		{
			Vector3[] c = localCorners;
			Transform t = cachedTransform;
			for (int i = 0; i < 4; ++i) c[i] = t.TransformPoint(c[i]);
			return c;
		}
	}

	/// Rounds the position to whole pixels (a subclass also fits its size to its content).
	public virtual void MakePixelPerfect()
	{
		Vector3 p = cachedTransform.localPosition;
		cachedTransform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
	}
}
