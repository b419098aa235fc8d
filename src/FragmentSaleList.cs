/*
 * Shows a sale list that waits for the inherited data-loaded flag and then fills its grid from one
 * pooled prefab. GetSaleData passes the shop kind and id to SaleListBase and starts a coroutine
 * that checks end_get_data_ once per frame. When the flag turns true, SetSaleData runs the base
 * window setup and then spawns the entries under list_parent_. Buying plays a sound effect before
 * the base purchase flow runs. The other overrides only forward to the base class.
 */
using System.Collections;
using UnityEngine;
using WebClient;
using WebClient.API.item;
using WebClient.Struct;

public class FragmentSaleList : SaleListBase
{
	[SerializeField]
	private Transform sale_prefab_;

	[SerializeField]
	private SaleKind sale_kind_state_ = SaleKind.Shop;

	public override void GetSaleData(ShopKind shop_, int manage_shop_id)
	{
		// Runs only while data is not yet loaded; once end_get_data_ is set, calls do nothing.
		if (!end_get_data_)
		{
			base.GetSaleData(shop_, manage_shop_id);
			StartCoroutine(WaitGetData());
		}
	}

	private IEnumerator WaitGetData()
	{
		while (!end_get_data_)
		{
			// Polls one frame at a time, so SetSaleData runs on the first frame the flag is seen
			// as true.
			yield return null;
		}
		SetSaleData();
	}

	public override void SetSaleData()
	{
		base.SetSaleData();
		test();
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
		base.EndGetData();
	}

	public override IEnumerator BuyFailureWindow()
	{
		yield return StartCoroutine(base.BuyFailureWindow());
	}

	private void test()
	{
		PoolSystem pool_system = GameSystem.instance.pool_system;
		Transform transform = null;
		// Gem sales spawn ten entries from the same prefab; every other kind spawns one.
		if (sale_kind_state_ == SaleKind.Gem)
		{
			for (int i = 0; i < 10; i++)
			{
				transform = pool_system.Spawn("Menu", sale_prefab_, Vector3.zero, Quaternion.identity, list_parent_);
				transform.localPosition = Vector3.zero;
				transform.localScale = Vector3.one;
				// Each entry's scroll button sends its messages to this list's game object.
				transform.GetComponent<Common.UI.MenuScrollButtonMessage>().target_ = base.gameObject;
			}
		}
		else
		{
			transform = pool_system.Spawn("Menu", sale_prefab_, Vector3.zero, Quaternion.identity, list_parent_);
			transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one;
			transform.GetComponent<Common.UI.MenuScrollButtonMessage>().target_ = base.gameObject;
		}
		// Every entry was placed at local zero, so Reposition is what lays them out in the grid.
		grid_.Reposition();
	}

	protected override void BuyCancel()
	{
		base.BuyCancel();
	}
}
