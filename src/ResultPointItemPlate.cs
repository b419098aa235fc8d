using UnityEngine;

/// <summary>
/// One item of the points result list: the item's icon and the count got.
/// </summary>
public class ResultPointItemPlate : MonoBehaviour
{
	[SerializeField]
	private MenuCommonIcon		icon_;			//!< アイテムアイコン
	[SerializeField]
	private UILabel				count_label_;	//!< 個数

	public void SetItem( int in_item_id, int in_count )
	{
		icon_.SetIcon( in_item_id );
		count_label_.text = in_count.ToString();
	}
}
