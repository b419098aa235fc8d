// Stand-in for the NGUI toolkit: NGUIMath, the bounds and pivot helpers that the game calls, computed from widget rectangles.
using UnityEngine;

public static class NGUIMath
{
	/// Pivot as a 0..1 point of the rectangle, (0, 0) being bottom-left.
	internal static Vector2 GetPivotOffset(UIWidget.Pivot pv)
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

	/// Bounds of the enabled widgets under trans (trans included), in trans's own space.
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return Encapsulate(trans, trans);
	}

	static Bounds Encapsulate(Transform content, Transform space)
	{
		if (content == null) return new Bounds(Vector3.zero, Vector3.zero);
		bool any = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			foreach (Vector3 c in w.worldCorners)
			{
				Vector3 p = space == null ? c : space.InverseTransformPoint(c);
				min = any ? new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z)) : p;
				max = any ? new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z)) : p;
				any = true;
			}
		}
		if (!any) return new Bounds(space == null ? content.position : space.InverseTransformPoint(content.position), Vector3.zero);
		return new Bounds((min + max) * 0.5f, max - min);
	}
}
