using UnityEngine;
using WebClient.Struct;

/// <summary>
/// The rest of ShopSaleList: laying out one sale plate a product.
/// </summary>
public partial class ShopSaleList
{
	/// <summary>
	/// One plate a product of the loaded list, in its order (the order that ResetLimitPayCount
	/// pairs plates and products by); tapping a plate starts buying it. With no product the
	/// "no sale" label shows.
	/// </summary>
	void SetSalePlate()
	{
		DespawnPlate();
		sale_list_.Clear();

		PoolSystem pool = GameSystem.instance.pool_system;
		foreach(ShopItemData data in data_list_)
		{
			Transform plate = pool.Spawn("Shop", sale_prefab_, Vector3.zero, Quaternion.identity, grid_.transform);
			plate.localPosition = Vector3.zero;
			plate.localScale = Vector3.one;

			ShopSalePlate sale = plate.GetComponent<ShopSalePlate>();
			sale.SetData(data, recieved_time_);
			sale.push_call_back = BuyItem;

			sale_plate_list_.Add(plate);
			sale_list_.Add(sale);
		}
		no_buy_label_object_.SetActive(data_list_.Count == 0);

		grid_.Reposition();
		scroll_view_.ResetPosition();
	}
}
