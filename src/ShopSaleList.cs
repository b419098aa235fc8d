/*
 * Loads a shop's sale items through the base list and builds a plate for each one once loading has
 * finished. GetSaleData starts a request, and WaitGetData polls end_get_data_ until it is set
 * before calling SetSaleData. After a purchase, ResetShopData either reloads everything, when a
 * first-purchase bonus was attached, or lowers the local limit and pushes it to the matching
 * plate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WebClient.Struct;

public partial class ShopSaleList : SaleListBase
{
	[SerializeField]
	private Transform sale_prefab_ = null;
	[SerializeField]
	private GameObject no_buy_label_object_ = null;

	private List<Transform> sale_plate_list_ = new List<Transform>();
	List<ShopSalePlate> sale_list_ = new List<ShopSalePlate>();
	List<ShopItemData> data_list_  = new List<ShopItemData>();

	public List<ShopItemData> sale_data_list_
	{
		get { return data_list_; }
	}

	void RefreshSaleData()
	{
		// 一回Despawnさせて取得しなおすこと
		DespawnPlate();
		// データ取得しなおし
		end_get_data_ = false;
		GetSaleData(shop_kind, manage_shop_id);
	}

	public override void GetSaleData(ShopKind shop_, int manage_shop_id)
	{
		// If the data is already loaded, nothing is fetched again; only Simple and Lua shops
		// reopen their window.
		if(!end_get_data_)
		{
			shop_kind_ = shop_;
			base.GetSaleData(shop_, manage_shop_id);

			StartCoroutine(WaitGetData());
		}
		else
		{
			if(shop_kind == ShopKind.Simple || shop_kind == ShopKind.Lua)
			{
				StartCoroutine(OpenWindow());
			}
		}
		// The empty-list message is keyed per shop, for example a manage_shop_id of 3 gives
		// "no_sale_3".
		no_buy_label_object_.GetComponent<LocalizeUILabel>().Key = "no_sale_" + manage_shop_id.ToString();
	}
	
	IEnumerator WaitGetData ()
	{
		while(true)
		{
			if(end_get_data_)
				break;
			yield return null;
		}

		SetSaleData();
	}



	public override void SetSaleData()
	{
		base.SetSaleData();
		SetSalePlate();
	}


	public override void BuyItem(ShopItemData data)
	{
		GameSystem.instance.sound_ctrl.PlaySE("se_co_0001");

		base.BuyItem(data);
	}

	public override void EndBuyWindow()
	{
		base.EndBuyWindow();
	}

	public override IEnumerator CloseWindowBuyEnd()
	{
		yield return StartCoroutine(base.CloseWindowBuyEnd());
	}

	protected override void EndGetData()
	{
		data_list_.Clear();
		// After this assignment, data_list_ and the base item_data_ are the same list object.
		data_list_ = item_data_;
		base.EndGetData();
	}

	public override IEnumerator BuyFailureWindow()
	{
		yield return StartCoroutine(base.BuyFailureWindow());
	}

	void ResetLimitPayCount()
	{
		int i = 0;
		// Matching by position relies on sale_list_ and data_list_ being in the same order, with
		// data_list_ at least as long as sale_list_.
		foreach(var sale in sale_list_)
		{
			if(select_item_.sale_item_id == data_list_[i].sale_item_id)
			{
				sale.ReSetMaxPayCount(data_list_[i]);
			}
			i++;
		}
	}

	public void ResetShopData()
	{
		if(select_item_.bonus_item_data.first_bonus_item.num != 0)
		{
		// 初回購入特典がついている場合は、ボーナスなくなるため、SaleList再取得
		RefreshSaleData();
		return;
		}
		else
		{
			// Only the first entry with the selected sale_item_id is changed; for example, a limit
			// of 3 becomes 2.
			foreach(var info in data_list_)
			{
				if(info.sale_item_id == select_item_.sale_item_id)
				{
					info.limit_max_pay_count--;
					break;
				}
			}
		}
		ResetLimitPayCount();
	}

	private void DespawnPlate()
	{
		PoolSystem pool = GameSystem.instance.pool_system;
		foreach(var plate in sale_plate_list_)
		{
			// Each plate is moved back under the scroll view before it is returned to the pool.
			plate.parent    = scroll_view_.transform;
			pool.Despawn("Shop", plate);
		}
		sale_plate_list_.Clear();
	}

	protected override void BuyCancel ()
	{
		base.BuyCancel ();
	}
}
