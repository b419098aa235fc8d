/*
 * Opens the shop after fetching the shop list once. The first OpenShop call starts getShopListAPI,
 * waits for it and calls OpenShop again. Full kind spawns a ShopWindowManager, while Simple and
 * Lua spawn a ShopSaleList; both report purchases to BuyEnd. For Simple shops, BuyEnd and
 * BuyCancel record back_type and despawn the "Shop" pool, and OnDespawned later runs the matching
 * external callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopInitializer : MenuPrefabBase {
	public System.Action call_back_;
	public System.Action cancel_call_back_;
	public System.Action fade_call_back_;

	[SerializeField] Transform full_shop_window_ = null;
	[SerializeField] Transform shop_window_ = null;

	List<WebClient.Struct.ShopInfo> shop_info_ = new List<WebClient.Struct.ShopInfo>();

	/// <summary>
	/// -1 means no result yet, 0 a purchase and 1 a cancel; only OnDespawned reads it.
	/// </summary>
	int back_type = -1;
	ShopSaleList simple_plate_;
	ShopWindowManager manager_;
	ShopKind select_kind_;
	bool get_all_shop_ = false;

	public void OpenShop(ShopKind shop_, int manage_shop_id) {

		// Stored before the fetch, so the re-entry from GetAllShopType reuses this kind.
		select_kind_ = shop_;
		if(get_all_shop_) {
			var pool_system = GameSystem.instance.pool_system;
			Transform tr = null;
			pool_system.CreateTag("Shop");
			if(select_kind_ == ShopKind.Full) {
				// FindIndex returns -1 when the selected id is missing; Max clamps that to 0, the
				// first shop.
				int select_shop_index = 
					shop_info_.FindIndex(info => info.manage_shop_id
					                    == GameSystem.instance.data_system.menu_system.select_shop_manage_id_.Value);
				select_shop_index = Mathf.Max(0, select_shop_index);
				tr = pool_system.Spawn("Shop", full_shop_window_,
				                       Vector3.zero, Quaternion.identity, this.transform);

				tr.localPosition = Vector3.zero;
				tr.localScale = new Vector3(1.0f, 0.0f);
				manager_ = tr.GetComponent<ShopWindowManager>();
				manager_.SetShopData(select_kind_, select_shop_index, shop_window_, shop_info_);
				manager_.fade_call_back_ = EndGetData;
				manager_.call_back_ = BuyEnd;
			} else if(select_kind_ == ShopKind.Simple || select_kind_ == ShopKind.Lua) {
				tr = pool_system.Spawn("Shop", shop_window_,
				                       Vector3.zero, Quaternion.identity, this.transform);
				tr.localPosition = Vector3.zero;
				tr.localScale = new Vector3(1.0f, 0.0f);
				simple_plate_ = tr.GetComponent<ShopSaleList>();
				simple_plate_.GetSaleData(select_kind_, manage_shop_id);
				simple_plate_.call_back_ = BuyEnd;
				simple_plate_.cancel_call_back_ = BuyCancel;
			}
		} else {
			StartCoroutine(GetAllShopType(manage_shop_id));
		}
	}

	/// <summary>
	/// Polls each frame until the request ends, with no timeout, then caches the list and reopens
	/// the shop.
	/// </summary>
	IEnumerator GetAllShopType(int manage_shop_id) {
		var api = new getShopListAPI();
		api.Request();
		while(!api.is_end) {
			yield return null;
		}
		shop_info_ = api.shop_info;
		get_all_shop_ = true;
		OpenShop(select_kind_, manage_shop_id);
	}

	public void EndGetData() {
		if(fade_call_back_ != null) {
			fade_call_back_();
		}
	}

	/// <summary>
	/// Lua shops first advance the state machine with "Success". Simple shops reset, record a
	/// purchase and despawn everything in "Shop". Lua and Full shops reset their list in place and
	/// re-enable all buttons.
	/// </summary>
	public void BuyEnd(int result) {
		if(select_kind_ == ShopKind.Lua) {
			NextState("Success");
		}
		if(select_kind_ == ShopKind.Simple){
			simple_plate_.ResetShopData();
			back_type = 0;
			GameSystem.instance.pool_system.DespawnAll("Shop");
		} else {
			if(select_kind_ == ShopKind.Lua) {
				simple_plate_.ResetShopData();
			} else {
				manager_.ResetShopData();
			}
			GameSystem.instance.button_system.state = ButtonState.All;
		}
	}

	/// <summary>
	/// Full shops are not handled here; Lua advances with "Cancel", and Simple records a cancel and
	/// despawns the "Shop" pool.
	/// </summary>
	public void BuyCancel() {
		if(select_kind_ == ShopKind.Lua) {
			NextState("Cancel");
		}
		if(select_kind_ == ShopKind.Simple) {
			back_type = 1;
			GameSystem.instance.pool_system.DespawnAll("Shop");
		}
	}

	/// <summary>
	/// Runs call_back_ or cancel_call_back_ according to back_type; with -1 neither runs.
	/// </summary>
	void OnDespawned() {
		if(back_type == 0){
			if(call_back_ != null) {
				call_back_();
			}
		} else if(back_type == 1) {
			if(cancel_call_back_ != null) {
				cancel_call_back_();
			}
		}
	}
}
