using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// スクロールリスト (the items of a menu's scroll view, lined up under this object).
/// SetList adds an item, AlignmentList places them, DestroyAll gives them back to their pool.
/// </summary>
public class ScrollList : MonoBehaviour
{
	public List<Transform> scroll_list_ = new List<Transform>();	//!< 並んでいる項目
	[SerializeField]
	private UIScrollView scroll_view_;		//!< スクロールビュー
	[SerializeField]
	private UIGrid grid_;					//!< 並べるグリッド

	//	項目を追加
	public void SetList(Transform in_item)
	{
		in_item.SetParent(grid_.transform, false);
		in_item.localScale = Vector3.one;
		scroll_list_.Add(in_item);
	}

	//	並べる
	public void AlignmentList()
	{
		grid_.Reposition();
		scroll_view_.InvalidateBounds();
	}

	//	先頭から表示
	public void Reset()
	{
		scroll_view_.ResetPosition();
	}

	//	スクロールバーを先頭に
	public void ScrollReset()
	{
		scroll_view_.UpdateScrollbars(true);
	}

	//	全項目をプールに返す
	public void DestroyAll(string in_tag_name)
	{
		foreach (Transform item in scroll_list_)
		{
			GameSystem.instance.pool_system.Despawn(in_tag_name, item);
		}
		scroll_list_.Clear();
	}
}
