/*
 * Base for shop sale lists built on ShopStateCtrl: it stores the shop kind and managed shop id,
 * opens a sized window for Simple and Lua shops, and runs each purchase through pooled popups.
 * BuyItem spawns a check window, or a package window for item kind 19, whose buy callback starts
 * ShopBuyStartState. The inherited BuySuccess and BuyFailure hooks then show an end window or a
 * failure popup. item_type is set in BuyItem and chooses the popup for the later calls, so BuyItem
 * must run first. Results leave through four callbacks, and button_system.state is switched as
 * windows open and close.
 */
using System;
using System.Collections;
using UnityEngine;
using WebClient;
using WebClient.Struct;

public class SaleListBase : ShopStateCtrl
{
	/// <summary>
	/// Only x and y are used, cut to int, for the Simple and Lua window: 950 by 725 by default.
	/// </summary>
	[SerializeField]
	private Vector3 window_size_ = new Vector3(950f, 725f, 0f);

	protected const float icon_scale_ = 0.7f;

	public Action<int> call_back_;

	public Action cancel_call_back_;

	public Action fade_call_back_;

	public Action<int> failure_call_back_;

	[SerializeField]
	protected UIGrid grid_;

	[SerializeField]
	protected UIScrollView scroll_view_;

	[SerializeField]
	protected Transform list_parent_;

	[SerializeField]
	private Transform menu_window_base_;

	[SerializeField]
	private Transform shop_check_window_;

	[SerializeField]
	private Transform package_window_;

	[SerializeField]
	private Transform shop_end_window_;

	[SerializeField]
	private ScaleAnimation scale_animation_;

	[SerializeField]
	private GameObject cancel_button_;

	private ShopCheckWindow shop_check_;

	private ShopPackageWindow pack_check_;

	public Transform shop_failure_window_;

	/// <summary>
	/// Dictionary kind of the first id of the item last passed to BuyItem; 19 routes later calls to
	/// pack_check_, and any other value routes them to shop_check_.
	/// </summary>
	private int item_type;

	public virtual void GetSaleData(ShopKind shop, int manage_shop_id)
	{
		shop_kind_ = shop;
		manage_shop_id_ = manage_shop_id;
		// A list just spawned has no machine until its Start, which enters ShopStartState itself.
		if (Machine != null)
		{
			SetState<ShopStartState>();
		}
	}

	public virtual void SetSaleData()
	{
		GameSystem instance = GameSystem.instance;
		MenuWindowBase menuWindowBase = null;
		Transform transform = null;
		// Hidden first and shown again only for Simple and Lua shops, so other kinds never show
		// it.
		cancel_button_.SetActive(false);
		if (shop_kind_ == ShopKind.Simple || shop_kind_ == ShopKind.Lua)
		{
			// Buttons stay off while the window scales open; OpenWindow sets them to Window when
			// the animation ends.
			instance.button_system.state = ButtonState.Off;
			transform = instance.pool_system.Spawn("Shop", menu_window_base_, Vector3.zero, Quaternion.identity, base.transform);
			transform.localPosition = new Vector3(-10f, -45f, 0f);
			transform.localScale = new Vector3(1f, 1f, 1f);
			menuWindowBase = transform.GetComponent<MenuWindowBase>();
			menuWindowBase.SetSize((int)window_size_.x, (int)window_size_.y);
			cancel_button_.SetActive(true);
			StartCoroutine(OpenWindow());
		}
	}

	public virtual void BuyItem(ShopItemData data)
	{
		Transform transform = null;
		// Only item_id[0] decides the kind, so item_id needs at least one entry.
		item_type = Seven.GetDictionaryKind(data.item_id[0]);
		// After a failed initial load, the payment gem and payment package shops go to
		// ShopInitFailedState instead of showing a popup.
		if (failed_init_ && (manage_shop_id_ == ManageShopIDs.Payment_Gem.Value || manage_shop_id_ == ManageShopIDs.Payment_Package.Value))
		{
			SetState<ShopInitFailedState>();
		}
		else if (item_type != 19)
		{
			transform = GameSystem.instance.pool_system.Spawn("Shop", shop_check_window_, Vector3.zero, Quaternion.identity, base.transform);
			// Gem shops place this popup and the end window at (-125, 5); the failure popup uses
			// (-125, 80).
			if (shop_kind == ShopKind.Gem)
			{
				transform.localPosition = new Vector3(-125f, 5f, 0f);
			}
			else
			{
				transform.localPosition = Vector3.zero;
			}
			// Spawned with y scale 0, so the popup stays invisible until something scales it up.
			transform.localScale = new Vector3(1f, 0f, 1f);
			shop_check_ = transform.GetComponent<ShopCheckWindow>();
			// Confirming calls BuyConnect; cancelling calls BackSale, which only restores the
			// button state.
			shop_check_.call_back_ = BuyConnect;
			shop_check_.cancel_call_back_ = BackSale;
			shop_check_.SetProductData(data);
			shop_check_.SetShopKind(manage_shop_id_);
		}
		else
		{
			transform = GameSystem.instance.pool_system.Spawn("Shop", package_window_, Vector3.zero, Quaternion.identity, base.transform);
			if (shop_kind == ShopKind.Gem)
			{
				transform.localPosition = new Vector3(-125f, 5f, 0f);
			}
			else
			{
				transform.localPosition = Vector3.zero;
			}
			transform.localScale = new Vector3(1f, 0f, 1f);
			pack_check_ = transform.GetComponent<ShopPackageWindow>();
			pack_check_.buy_call_back_ = BuyConnect;
			pack_check_.cancel_call_back_ = BackSale;
			pack_check_.SetPackageData(data);
		}
	}

	public void BuyConnect(ShopItemData data)
	{
		// Stored for the inherited purchase states before they are entered.
		select_item_ = data;
		SetState<ShopBuyStartState>();
	}

	protected override void BuySuccess()
	{
		base.BuySuccess();
		if (item_type != 19)
		{
			// Rewires the same popup so its callback now leads to BuyResultWindow instead of
			// BuyConnect.
			shop_check_.call_back_ = BuyResultWindow;
			shop_check_.BuySuccess();
		}
		else
		{
			pack_check_.buy_call_back_ = BuyResultWindow;
			pack_check_.BuySuccess();
		}
	}

	protected override void BuyFailure(int manage_shop_id)
	{
		base.BuyFailure(manage_shop_id);
		StartCoroutine(FailueAnimation(manage_shop_id));
	}

	private IEnumerator FailueAnimation(int kind)
	{
		// The failure popup appears only after the purchase popup's own failure coroutine has
		// finished.
		yield return StartCoroutine(BuyFailureWindow());
		Transform trans_ = null;
		ShopNotEnoughPopUp Failure_ = null;
		trans_ = GameSystem.instance.pool_system.Spawn("Shop", shop_failure_window_, Vector3.zero, Quaternion.identity, base.transform);
		if (shop_kind == ShopKind.Gem)
		{
			trans_.localPosition = new Vector3(-125f, 80f, 0f);
		}
		else
		{
			trans_.localPosition = Vector3.zero;
		}
		trans_.localScale = new Vector3(1f, 0f, 1f);
		Failure_ = trans_.GetComponent<ShopNotEnoughPopUp>();
		Failure_.SetWindow(kind);
		// FailureEnd hands the id the popup reports on to failure_call_back_.
		Failure_.call_back_ = FailureEnd;
	}

	public void FailureEnd(int manage_shop_id)
	{
		if (failure_call_back_ != null)
		{
			failure_call_back_(manage_shop_id);
		}
	}

	public void BuyResultWindow(ShopItemData data)
	{
		GameSystem instance = GameSystem.instance;
		Transform transform = null;
		transform = instance.pool_system.Spawn("Shop", shop_end_window_, Vector3.zero, Quaternion.identity, base.transform);
		if (shop_kind == ShopKind.Gem)
		{
			transform.localPosition = new Vector3(-125f, 5f, 0f);
		}
		else
		{
			transform.localPosition = Vector3.zero;
		}
		transform.localScale = new Vector3(1f, 0f, 1f);
		ShopEndWindow component = transform.GetComponent<ShopEndWindow>();
		// buy_success_ 0 shows a package or buy_end message, and 1 shows a last-purchase message;
		// any other value sets neither the callback nor the text.
		if (buy_success_ == 0)
		{
			component.call_back_ = EndBuyWindow;
			// Package wording is chosen by the managed shop id or by item kind 19; kind 43 also
			// passes the first id to SetSummonRaiseRack.
			if (manage_shop_id == ManageShopIDs.Payment_Package.Value || item_type == 19)
			{
				component.SetKey("buy_package_text");
			}
			else
			{
				component.SetKey("buy_end");
				if (Seven.GetDictionaryKind(data.item_id[0]) == 43)
				{
					component.SetSummonRaiseRack(data.item_id[0]);
				}
			}
		}
		else if (buy_success_ == 1)
		{
			component.call_back_ = EndBuyWindow;
			component.SetText("last_purchase_process_text");
		}
		// Two specific first item ids add a capacity note using max_weapon or max_costume; every
		// other item passes false, 0 and an empty string.
		if (data.item_id[0] == 71603001)
		{
			component.SetExtention(true, instance.data_system.user_param.max_weapon, "weapon_warehouse ");
		}
		else if (data.item_id[0] == 71604001)
		{
			component.SetExtention(true, instance.data_system.user_param.max_costume, "costume_warehouse ");
		}
		else
		{
			component.SetExtention(false, 0, string.Empty);
		}
	}

	public virtual IEnumerator BuyFailureWindow()
	{
		if (item_type != 19)
		{
			yield return StartCoroutine(shop_check_.BuyFailure());
		}
		else
		{
			yield return StartCoroutine(pack_check_.BuyFailure());
		}
	}

	public virtual void EndBuyWindow()
	{
		// Simple and Lua shops close their own window before reporting; other kinds turn all
		// buttons on and report buy_success_ at once.
		if (shop_kind_ == ShopKind.Simple || shop_kind_ == ShopKind.Lua)
		{
			StartCoroutine(CloseWindowBuyEnd());
		}
		else if (call_back_ != null)
		{
			GameSystem.instance.button_system.state = ButtonState.All;
			call_back_(buy_success_);
		}
	}

	public virtual IEnumerator OpenWindow()
	{
		scale_animation_.play();
		// Buttons switch to Window only after the opening animation has finished.
		while (!scale_animation_.isEnd())
		{
			yield return null;
		}
		GameSystem.instance.button_system.state = ButtonState.Window;
	}

	public virtual IEnumerator CloseWindow()
	{
		scale_animation_.reverse();
		while (!scale_animation_.isEnd())
		{
			yield return null;
		}
	}

	public virtual IEnumerator CloseWindowBuyEnd()
	{
		scale_animation_.reverse();
		while (!scale_animation_.isEnd())
		{
			yield return null;
		}
		// Gem and Restriction shops return buttons to Window; call_back_ gets buy_success_ before
		// this list despawns itself from the Shop pool.
		if (shop_kind_ == ShopKind.Gem || shop_kind_ == ShopKind.Restriction)
		{
			GameSystem.instance.button_system.state = ButtonState.Window;
		}
		if (call_back_ != null)
		{
			call_back_(buy_success_);
		}
		GameSystem.instance.pool_system.Despawn("Shop", base.transform);
	}

	protected override void EndGetData()
	{
		base.EndGetData();
		// fade_call_back_ fires after the inherited end-of-data handling.
		if (fade_call_back_ != null)
		{
			fade_call_back_();
		}
	}

	public void BackSale()
	{
		// Restores the button state by shop kind: Home gets Normal, Gem and Restriction get All,
		// and any other kind gets Window.
		if (shop_kind_ == ShopKind.Home)
		{
			GameSystem.instance.button_system.state = ButtonState.Normal;
		}
		else if (shop_kind_ == ShopKind.Gem || shop_kind_ == ShopKind.Restriction)
		{
			GameSystem.instance.button_system.state = ButtonState.All;
		}
		else
		{
			GameSystem.instance.button_system.state = ButtonState.Window;
		}
	}

	protected virtual void BuyCancel()
	{
		// Without a cancel_call_back_ nothing happens, not even the close animation.
		if (cancel_call_back_ != null)
		{
			StartCoroutine(BuyCancelAnimation());
		}
	}

	private IEnumerator BuyCancelAnimation()
	{
		yield return StartCoroutine(CloseWindow());
		// Runs only after the reverse scale animation has finished.
		cancel_call_back_();
	}
}
