using UnityEngine;

/// <summary>
/// アイテムの情報. A popup with an item's name and text.
/// </summary>
public class ItemInformationPopup : PopupBase
{
	[SerializeField]
	UILabel		name_label_;		//!< 名前
	[SerializeField]
	UILabel		flavor_label_;		//!< 説明

	/// <summary>
	/// Empties the texts (callers run it before Open, as the popup may come from a pool).
	/// </summary>
	public void Start()
	{
		name_label_.text	= string.Empty;
		flavor_label_.text	= string.Empty;
	}

	public void Open( int in_master_id )
	{
		name_label_.text	= in_master_id.GetName();
		flavor_label_.text	= Seven.GetFlavor( in_master_id );
		Open();
	}
}
