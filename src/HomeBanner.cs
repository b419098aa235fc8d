/*
 * Fills the home screen's looping banner scroller with the banner info requested under "hometop"
 * and turns banner taps into screen changes. Initialize sends the request. Once the base class has
 * loaded the textures, OnLoaded creates one page indicator per banner. The overrides
 * OnInitializeItem and SetViewPage bind wrapped scroll items to textures and light the indicator
 * of the banner in view. OnBannerTapped opens the Jam popup, moves the home UI to a state, or asks
 * the scene controller for a new scene, and first records the selected shop when the target names
 * a shop.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class HomeBanner : MenuBannerBase
{
	private HomeUIManager home_manager_;

	List<HomeBannerPlate> plate_instances_ = new List<HomeBannerPlate>();

	[SerializeField]
	private UIGrid banner_page_grid_;

	[SerializeField]
	private Transform banner_page_parent_;
	[SerializeField]
	private Transform banner_page_prefab_;
	private List<HomeBannerPagePlate> banner_page_list_ = new List<HomeBannerPagePlate>();

	[SerializeField]
	private JamCaller jam_caller_;

	// バナーの初期化.
	public void Initialize(HomeUIManager manager)
	{
		home_manager_ = manager;
		Request(GameSystem.instance.data_system.menu_system.banner_info, "hometop");
	}

	// 読み込み完了時に実行される.
	protected override void OnLoaded(List<Texture2D> textures)
	{
		base.OnLoaded(textures);

		// バナー画面の生成.
		CreatePages();
	}

	// バナー
	private void CreatePages()
	{
		// プレートの生成(通常).
		SpawnPlate();
	}

	// バナーのスプリント生成
	protected override void OnSpawnedItem(GameObject go)
	{
		plate_instances_.Add(go.GetComponent<HomeBannerPlate>());
	}

	protected override void OnInitializeItem(GameObject go, int wrap_index, int real_index)
	{
		// 初期化まだな場合はループで逆引きしてセット
		if (plate_instances_.IsNullOrEmpty())
			plate_instances_ = endless_scroll_.children_objects.Select(child => child.GetComponent<HomeBannerPlate>()).ToList();

		// リストに格納されている要素の数で%
		int mod_index = ((real_index % banner_info_list_.Count) + banner_info_list_.Count) % banner_info_list_.Count;

		// wrap_index picks the reused plate and mod_index picks its texture and banner index.
		plate_instances_[wrap_index].Init(this, scroll_view_, banner_textures_[mod_index], mod_index);
	}

	// プレートの作成
	private void SpawnPlate()
	{
		// One indicator is spawned from the "Menu" pool for each banner, the grid is laid out
		// again, and the first page is lit.
		banner_page_list_.Clear();
		for (int i = 0; i < banner_info_list_.Count; ++i)
		{
			Transform page_tr_ = GameSystem.instance.pool_system.Spawn("Menu", banner_page_prefab_, new Vector3(), new Quaternion(), banner_page_parent_);
			page_tr_.localPosition = Vector3.zero;
			page_tr_.localScale = Vector3.one;
			HomeBannerPagePlate page_plate_ = page_tr_.GetComponent<HomeBannerPagePlate>();
			page_plate_.SetPageOn(false);
			banner_page_list_.Add(page_plate_);
		}

		banner_page_grid_.Reposition();

		SetViewPage(0);
	}

	// バナークリック(バナー押した時の処理を記述)
	public void OnBannerTapped(int index)
	{
		string jump_name = banner_info_list_[index].jump_scene;

		if(jump_name == "Jam")
		{
			// A "Jam" target opens the agreement popup with no callbacks and goes no further.
			jam_caller_.OpenAgreementPopup(null, null);
			return;
		}

		string shop_string = "Menu_Shop";

		// Targets listed in banner_info_name_ are handled as home UI states; any other target
		// becomes a scene change.
		if (banner_info_name_.Contains(jump_name))
		{
			// ガシャ虹開封や、MenuAdv_SupportMemoryの対応
			// ジャンプ先をもとに、SceneManagerのほうで制御(Shopの商品ピック等は分かれている)

			if (jump_name.Contains(shop_string))
			{
				var selected = ManageShopIDs.GemToItem; // デフォルト値

				// The text after "Menu_Shop" is the shop's number, e.g. "Menu_Shop12" gives 12; an empty
				// or non-numeric suffix leaves the default.
				string shop_order_str = jump_name.Substring(shop_string.Length, jump_name.Length - shop_string.Length);

				int banner_order;
				// When the parse fails, banner_order is 0, and that 0 is still compared against
				// the shop ids.
				Int32.TryParse(shop_order_str, out banner_order);

				// jump_name のShopを検索
				foreach (ManageShopIDs shop_manage_id in ManageShopIDs.GemToItem)
				{
					if (banner_order == ManageShopIDs.To_iOSBasedID(shop_manage_id))
					{
						selected = shop_manage_id;
						break;
					}
				}

				// 見つかった場合
				GameSystem.instance.data_system.menu_system.select_shop_manage_id_ = selected;

				home_manager_.NextState(shop_string);
				return;
			}

			home_manager_.NextState(jump_name);
		}
		else
		{
			if(jump_name.Contains(shop_string))
			{
				var selected = ManageShopIDs.GemToItem; // デフォルト値

				string shop_order_str = jump_name.Substring(shop_string.Length, jump_name.Length - shop_string.Length);

				int banner_order;
				Int32.TryParse(shop_order_str, out banner_order);

				// jump_name のShopを検索
				foreach (ManageShopIDs shop_manage_id in ManageShopIDs.GemToItem)
				{
					if (banner_order == ManageShopIDs.To_iOSBasedID(shop_manage_id))
					{
						selected = shop_manage_id;
						break;
					}
				}

				GameSystem.instance.data_system.menu_system.select_shop_manage_id_ = selected;

				// Reduces the target to plain "Menu_Shop", so both the tips lookup and the scene
				// change use that name.
				jump_name = shop_string;
			}

			int kind = 0;
			banner_tips_type_dictionary_.TryGetValue(jump_name, out kind);
			// 見つからなかったら0 HachingーSelectが0

			MenuMainBase.current_scene_main.state_manager_.main_state_controller.NextScene(jump_name, 1, kind);
		}
	}

	// ページの変更(測度変更時)
	protected override void SetViewPage(int real_index)
	{
		// With 3 banners, real_index -4 gives mod_index -1 and then page 2; -3 gives mod_index 0
		// and stays on page 0; 5 gives page 2.
		int banner_count = banner_info_list_.Count;

		// リストに格納されている要素の数で%して、数にばらつきが出た場合は+banner_count
		int mod_index = real_index % banner_count;

		int sum_index = 0;
		sum_index = banner_count + mod_index;

		// index反映
		int page_index = ((real_index < 0) && (mod_index != 0)) ? sum_index : mod_index;

		// Lights only the indicator whose index equals page_index and darkens all the others.
		for (int j = 0; j < banner_page_list_.Count; ++j)
		{
			banner_page_list_[j].SetPageOn(j == page_index);
		}
	}
	
	/// <summary>
	/// Turns every plate's tap collider on or off together.
	/// </summary>
	public void SetCollider(bool value)
	{
		for (int i = 0; i < plate_instances_.Count ;++i)
			plate_instances_[i].collider_enabled = value;
	}

	protected override void Release()
	{
		base.Release();
	}
}
