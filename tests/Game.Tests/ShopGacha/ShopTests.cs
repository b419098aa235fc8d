using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;
using Xunit;
using static Game.Tests.ShopGacha.ShopGachaScene;

namespace Game.Tests.ShopGacha
{
	// Buying in a shop list (ShopSaleList over ShopStateCtrl): a tapped item opens its confirmation, whose OK
	// starts the buy (BuyConnect). Goods paid with gems are bought on the server (recover_item) and end in the
	// "bought" window; goods paid with an item that the player lacks end in the window of its shortage; gems paid
	// with money go through the payment log on the server and the store
	// (PurchaseSystem over the billing stand-in).
	public class ShopTests
	{
		// The shop screen (Menu_Shop) once its start has opened the gem shop that the server lists: its window spawns the
		// shop's list, which gets the shop's product list from the server, and scales in. With the menu's gem bar, and
		// the window's scale-in, the list's label of an empty list and the windows that the list spawns on a purchase as
		// their prefabs set them.
		static ShopSaleList OpenShopList(ShopGachaScene scene)
		{
			ShopSaleList list = null;
			Scenes.Load<ShopMain>("Menu_Shop");
			var initializer = Object.FindObjectOfType<ShopInitializer>();
			var window_prefab = Session.Field<Transform>(initializer, "full_shop_window_").GetComponent<ShopWindowManager>();
			var scale_in = EngineLoop.MakeComponent<ScaleAnimation>(window_prefab.gameObject);
			Session.SetField(scale_in, "auto_play_", false);
			Session.SetField(scale_in, "param_start_", 0f);
			Session.SetField(window_prefab, "scale_animation_", scale_in);
			Session.Animated(window_prefab);
			Session.Wait(() => (list = Object.FindObjectOfType<ShopWindowManager>()?.GetComponentInChildren<ShopSaleList>()) != null && list.end_get_data);
			Assert.Equal("no_sale_" + ManageShopIDs.GemToItem.Value, Session.Field<GameObject>(list, "no_buy_label_object_").GetComponent<LocalizeUILabel>().Key);
			Session.Wait(() => list.GetComponentInParent<ShopWindowManager>().transform.localScale.y == 1f);
			Session.SceneObject<MenuStatusBar>("Jem");
			Session.SetField(list, "shop_failed_popup_", Session.Prefab<PayCancelWindow>("PayCancelWindow"));
			Session.SetField(list, "shop_end_window_", Session.Prefab<ShopEndWindow>("ShopEndWindow"));
			Session.SetField(list, "shop_check_window_", Session.Prefab<ShopCheckWindow>("ShopCheckWindow", check =>
			{
				Session.SetField(check, "menu_window_base_prefab_", Session.Prefab<MenuWindowBase>("MenuWindowBase"));
				Session.SetField(check, "icon_prefab_", Session.Prefab<MenuCommonIcon>("Icon"));
				Session.SetField(check, "ver_prefab_list_", new List<GameObject> { new GameObject("Ver") });
			}));
			return list;
		}

		[Fact]
		public void GoodsPaidWithGemsAreBoughtOnTheServer()
		{
			using (var scene = new ShopGachaScene())
			{
				const int kStrengthenStone = 70200001;
				scene.Hold(500);
				// master data and texts that the confirmation shows (a test loads none from the resource server)
				scene.MasterItems(kStrengthenStone);
				var texts = ScriptableObject.CreateInstance<TextManager.TextDataObj>();
				texts.name = "shop";
				texts.list_.Add(new TextManager.TextData { key = "check_normal_buy", text = "{0} x{1}" });
				var asset = new AssetsDataLoad.AssetsData();
				asset.assets_list.Add(texts);
				scene.game_system_.text_manager.SetTextData(asset, new[] { "shop" });
				var list = OpenShopList(scene);

				var goods = new ShopItemData { sale_item_id = 11, manage_shop_id = ManageShopIDs.GemToItem.Value, pay_item_id = ShopGachaScene.kGem, pay_count = 100 };
				goods.item_id.Add(kStrengthenStone);
				goods.count.Add(1);
				list.BuyItem(goods);
				list.BuyConnect(goods);

				Session.Wait(() => list.GetComponentInChildren<ShopEndWindow>() != null);
				Assert.Equal("buy_end", list.GetComponentInChildren<ShopEndWindow>().transform.Find("localize_").GetComponent<LocalizeUILabel>().Key);
			}
		}

		[Fact]
		public void GoodsPaidWithMedalsAreRefusedForWantOfMedals()
		{
			using (var scene = new ShopGachaScene())
			{
				const int kStrengthenStone = 70200001;
				scene.Hold(500, (kMedal, 99));
				scene.MasterItems(kStrengthenStone);
				Session.Texts("shop", "check_normal_buy", "arena_shortage", "arena_shortage_text", "gem_shortage", "gem_shortage_text");
				var list = OpenShopList(scene);
				Session.SetField(list, "shop_failure_window_", Session.Prefab<ShopNotEnoughPopUp>("ShopNotEnoughPopUp", popup =>
				{
					Session.Animated(popup);
					Session.SetField(popup, "button_list_", new List<GameObject> { new GameObject("ToGemShop"), new GameObject("ToSpeedrunShop") });
				}));

				var goods = new ShopItemData { sale_item_id = 12, manage_shop_id = ManageShopIDs.Arena.Value, pay_item_id = kMedal, pay_count = 100 };
				goods.item_id.Add(kStrengthenStone);
				goods.count.Add(1);
				list.BuyItem(goods);
				list.BuyConnect(goods);

				Session.Wait(() => list.GetComponentInChildren<ShopNotEnoughPopUp>() != null);
				Assert.Equal("arena_shortage", Session.Field<UILabel>(list.GetComponentInChildren<ShopNotEnoughPopUp>(), "heading_text_").text);
				Assert.Equal(99, scene.user_param.get_item_count(kMedal));
				Assert.Null(list.GetComponentInChildren<ShopEndWindow>());
			}
		}

		[Fact]
		public void GemsBoughtWithMoneyStayUnpaidAndTheRefusalIsShown()
		{
			using (var scene = new ShopGachaScene())
			{
				scene.Hold(0);
				PurchaseSystem purchase = scene.game_system_.purchase_system;
				purchase.Init(new List<PurchaseSystem.ProductData> { new PurchaseSystem.ProductData { name_ = "gem_120", id_ = "gem_120", store_ = "GooglePlay" } });
				var list = OpenShopList(scene);

				var gems = new ShopItemData { sale_item_id = 21, manage_shop_id = ManageShopIDs.Payment_Gem.Value, pay_item_id = 0, pay_count = 120, product_id = "gem_120" };
				gems.item_id.Add(ShopGachaScene.kPayGem);
				gems.count.Add(120);
				list.BuyConnect(gems);

				Session.Wait(() => list.GetComponentInChildren<PayCancelWindow>() != null);
				Assert.True(purchase.is_failed);
				Assert.False(purchase.is_purchase);
				Assert.Equal(0, scene.user_param.get_item_count(ShopGachaScene.kGem));
			}
		}
	}
}
