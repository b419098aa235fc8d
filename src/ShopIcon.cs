/*
 * Hosts a pooled common item icon inside a shop list entry, with price and discount labels.
 */
using UnityEngine;

public class ShopIcon : MonoBehaviour {
	#region Fields
	[SerializeField] Transform common_icon_ = null;
	[SerializeField] GameObject price_obj_ = null;
	[SerializeField] UILabel price_label_ = null;
	[SerializeField] GameObject discount_obj_ = null;
	[SerializeField] UILabel discount_origin_label_;
	[SerializeField] UILabel discount_sale_label_;

	Transform create_icon_;
	MenuCommonIcon script_;
	#endregion

	#region Methods
	/// <summary>
	/// Spawns from the "Menu" pool only on the first call and sets the id then. Later calls do
	/// nothing, so the first id stays shown.
	/// </summary>
	public void SetIcon(int id) {
		var pool_system = GameSystem.instance.pool_system;
		if(create_icon_ == null) {
			create_icon_ = pool_system.Spawn ("Menu", common_icon_,
			                                  Vector3.zero, Quaternion.identity, null);
			create_icon_.SetParent(this.transform);
			create_icon_.localPosition = Vector3.zero;
			create_icon_.localScale = Vector3.one;
			script_ = create_icon_.GetComponent<MenuCommonIcon>();
			script_.SetIcon(id, false);
		}
	}

	/// <summary>
	/// Shows both the price and discount objects with all three labels emptied.
	/// </summary>
	void Dummy() {
		price_obj_.SetActive (true);
		discount_obj_.SetActive (true);
		price_label_.text = string.Empty;
		discount_origin_label_.text = string.Empty;
		discount_sale_label_.text = string.Empty;
	}
	#endregion
}
