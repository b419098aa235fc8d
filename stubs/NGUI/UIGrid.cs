// Stand-in for the NGUI toolkit: UIGrid, which places its children in cells of a fixed size when repositioned.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public enum Sorting
	{
		None,
		Alphabetic,
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;	//!< point of the grid's area that sits at the grid's origin
	public int maxPerLine = 0;	//!< cells a line, 0 for one line
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = false;	//!< inactive children take no cell

	/// Starting repositions once; so does enabling the grid again, which then disables itself.
	void Start()
	{
		Reposition();
		enabled = false;
	}

	void Update()
	{
		Reposition();
		enabled = false;
	}

	/// The children that take cells, in the grid's order.
	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform t in transform)
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		if (sorting == Sorting.Alphabetic) list.Sort(SortByName);
		else if (sorting == Sorting.Horizontal) list.Sort(SortHorizontal);
		else if (sorting == Sorting.Vertical) list.Sort(SortVertical);
		return list;
	}

	/// Places each child at its cell: lines run along the arrangement, rightwards and downwards from the origin.
	public void Reposition()
	{
		List<Transform> list = GetChildList();
		int x = 0, y = 0, max_x = 0, max_y = 0;
		foreach (Transform t in list)
		{
			t.localPosition = new Vector3(x * cellWidth, -y * cellHeight, t.localPosition.z);
			max_x = Mathf.Max(max_x, x);
			max_y = Mathf.Max(max_y, y);
			if (arrangement == Arrangement.Horizontal)
			{
				if (++x >= maxPerLine && maxPerLine > 0)
				{
					x = 0;
					++y;
				}
			}
			else if (++y >= maxPerLine && maxPerLine > 0)
			{
				y = 0;
				++x;
			}
		}
		if (pivot == UIWidget.Pivot.TopLeft) return;

		// Shifts the cells so that the pivot's point of their area is at the origin.
		Vector2 po = NGUIMath.GetPivotOffset(pivot);
		Vector3 shift = new Vector3(Mathf.Lerp(0f, max_x * cellWidth, po.x), Mathf.Lerp(-max_y * cellHeight, 0f, po.y), 0f);
		foreach (Transform t in list) t.localPosition -= shift;
	}

	static int SortByName(Transform a, Transform b) { return string.Compare(a.name, b.name, System.StringComparison.Ordinal); }
	public static int SortHorizontal(Transform a, Transform b) { return a.localPosition.x.CompareTo(b.localPosition.x); }
	public static int SortVertical(Transform a, Transform b) { return b.localPosition.y.CompareTo(a.localPosition.y); }
}
