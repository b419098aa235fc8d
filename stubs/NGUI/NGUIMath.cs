// Stand-in for the NGUI toolkit: NGUIMath, the bounds and pivot helpers that the game calls, computed from widget rectangles.
using UnityEngine;

public static class NGUIMath
{
	/// Pivot as a 0..1 point of the rectangle, (0, 0) being bottom-left.
	public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		Vector2 v = Vector2.zero;
		if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
		if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
		else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
		return v;
	}

	/// World-space bounds of the enabled widgets under trans (trans included).
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		return Encapsulate(trans, null);
	}

	/// Bounds of the enabled widgets under trans, in trans's own space.
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return CalculateRelativeWidgetBounds(trans, trans);
	}

	/// Bounds of the enabled widgets under content, in relative_to's space.
	public static Bounds CalculateRelativeWidgetBounds(Transform relative_to, Transform content)
	{
		return Encapsulate(content, relative_to);
	}

	static Bounds Encapsulate(Transform content, Transform space)
	{
		if (content == null) return new Bounds(Vector3.zero, Vector3.zero);
		bool any = false;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			foreach (Vector3 c in w.worldCorners)
			{
				Vector3 p = space == null ? c : space.InverseTransformPoint(c);
				if (!any) b = new Bounds(p, Vector3.zero);
				else b.Encapsulate(p);
				any = true;
			}
		}
		if (!any && space != null) b.center = space.InverseTransformPoint(content.position);
		else if (!any) b.center = content.position;
		return b;
	}
}
