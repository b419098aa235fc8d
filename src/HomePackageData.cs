/*
 * Caches the shop item data fetched for each home package, so that a package's data is requested
 * only once. It keeps two parallel lists in which entry i of package_id_ pairs with entry i of
 * data_. SetData fills the cache, ReturnNeedData and ReturnPackageId look entries up in either
 * direction, and DownPayCount records a purchase.
 */
using System.Collections.Generic;
using WebClient.API.ShopItemAPI.ShopItemAPI;
using WebClient.Struct;

public class HomePackageData
{
	private List<int> package_id_ = new List<int>();
	private List<ShopItemData> data_ = new List<ShopItemData>();

	public HomePackageData() { }

	/// <summary>
	/// Sets the data.
	/// </summary>
	/// <param name="package_id">Package identifier.</param>
	/// <param name="item_data">Item data.</param>
	public void SetData(int package_id,ShopItemData item_data)
	{
		// Example: SetData(5, A with sale_item_id 10 and limit 3) followed by SetData(7, B with
		// sale_item_id 10 and limit 2) finds A, sets A's limit to 2, and stores A again under 7,
		// so both packages share one object.
		int return_id = 0;
		return_id = package_id_.IndexOf(package_id);
		// IndexOf returns -1 when nothing matches.
		ShopItemData item = null;
		
		if (data_.Count != 0)
		{
			item = data_.Find(itemdata => itemdata.sale_item_id == item_data.sale_item_id);
		}

		if (item == null)
		{
			item = item_data;
		}
		else
		{
			foreach (var data in data_)
			{
				if (item_data.sale_item_id == data.sale_item_id)
				{
					data.limit_max_pay_count = item_data.limit_max_pay_count;
				}
			}
		}
		// When package_id is new, both lists are appended together so that their indices stay
		// paired.
		if (return_id < 0)
		{
			package_id_.Add(package_id);
			data_.Add(item);
		}
		else
		{
			data_[return_id] = item;
		}
	}
	public bool CheckNeedStartAPI(int package_id)
	{
		foreach (var value in package_id_)
		{
			if (package_id == value)
			{
				return false;
			}
		}
		return true;
	}

	public int ReturnPackageId(ShopItemData data)
	{
		for (int i = 0; i < data_.Count; i++)
		{
			if (data_[i].sale_item_id == data.sale_item_id)
			{
				return package_id_[i];
			}
		}
		// Zero is returned when no cached item has the given sale_item_id.
		return 0;
	}

	public ShopItemData ReturnNeedData(int package_id)
	{
		for (int i = 0; i < package_id_.Count; i++)
		{
			if (package_id == package_id_[i])
			{
				return data_[i];
			}
		}
		return null;
	}

	/// <summary>
	/// The loop runs over package_id_.Count but reads data_, so it depends on the two lists having
	/// the same length. The new count is copied back into the caller's object, and callers read the
	/// updated count from there.
	/// </summary>
	public void DownPayCount(ShopItemData data)
	{
		for (int i = 0; i < package_id_.Count; i++)
		{
			if (data.sale_item_id == data_[i].sale_item_id)
			{
				data_[i].limit_max_pay_count--;
				data.limit_max_pay_count = data_[i].limit_max_pay_count;
			}
		}
	}
}
