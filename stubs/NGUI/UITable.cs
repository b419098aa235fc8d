// Stand-in for the NGUI toolkit: UITable, which lays its children out in rows and columns sized by their widgets when repositioned.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public int columns = 0;	//!< children a row, 0 for one row
	public Vector2 padding = Vector2.zero;	//!< space around each cell
	public bool hideInactive = true;	//!< inactive children take no cell

	void Start() { Reposition(); }

	/// Places the children left to right and downwards; each column is as wide and each row as high as its largest child.
	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform t in transform)
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		int cols = columns > 0 ? columns : Mathf.Max(list.Count, 1);
		int rows = (list.Count + cols - 1) / cols;
		Bounds[] bounds = new Bounds[list.Count];
		float[] col_width = new float[cols];
		float[] row_height = new float[rows];
		for (int i = 0; i < list.Count; ++i)
		{
			bounds[i] = NGUIMath.CalculateRelativeWidgetBounds(list[i]);
			col_width[i % cols] = Mathf.Max(col_width[i % cols], bounds[i].size.x);
			row_height[i / cols] = Mathf.Max(row_height[i / cols], bounds[i].size.y);
		}
		float y = 0f;
		for (int r = 0; r < rows; ++r)
		{
			float x = 0f;
			for (int c = 0; c < cols && r * cols + c < list.Count; ++c)
			{
				int i = r * cols + c;
				Vector3 pos = list[i].localPosition;
				pos.x = x + padding.x - bounds[i].min.x;
				pos.y = y - padding.y - bounds[i].max.y;
				list[i].localPosition = pos;
				x += col_width[c] + padding.x * 2f;
			}
			y -= row_height[r] + padding.y * 2f;
		}
	}
}
