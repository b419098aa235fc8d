using System.Linq;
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
		// The shop screen (Menu_Shop) once its start has opened the shop that the menus selected, of those that the
		// server lists: its window spawns a list for each shop and scales in, and the selected shop's list gets its
		// products from the server, a plate each.
		static ShopSaleList OpenShopList(ManageShopIDs shop)
		{
			ShopSaleList list = null;
			GameSystem.instance.data_system.menu_system.select_shop_manage_id_ = shop;
			Scenes.Load<ShopMain>("Menu_Shop");
			Session.Wait(() => (list = Shown(shop)) != null && list.end_get_data);
			Session.Wait(() => list.GetComponentInParent<ShopWindowManager>().transform.localScale.y == 1f);
			return list;
		}

		// The shown list of that shop.
		static ShopSaleList Shown(ManageShopIDs shop)
		{
			return Object.FindObjectsOfType<ShopSaleList>().FirstOrDefault(list => list.manage_shop_id == shop.Value && list.gameObject.activeInHierarchy);
		}

		// A popup has opened: its open animation has ended, and the back key, which its OK is, goes to it.
		static bool Opened()
		{
			return GameSystem.instance.button_system.back_key.enabled;
		}

		// What the player's `press NAME` does: a touch on the active object of that name, then a frame.
		static void Press(string name)
		{
			GameObject target = GameObject.Find(name);
			Assert.True(target != null, "no active object named " + name);
			UICamera.Click(target);
			EngineLoop.RunFrame();
		}

		// The run of the README after its purchase: the gem shop's stone costs gems that the player lacks (the new
		// account's spent), so its shortage popup leads to the shop of gems, whose gems bought with money stay unpaid, and
		// the refusal's OK closes it.
		[Fact]
		public void GemsThatThePlayerLacksAreBoughtWithMoneyAndStayUnpaid()
		{
			using (var scene = new ShopGachaScene())
			{
				scene.Hold(0);
				scene.MasterItems(GameDefine.StrengthenStoneID, kGem);
				Session.Texts("shop", "check_normal_buy", "check_accounting_buy", "gem_shortage", "gem_shortage_text", "gem_title_text", "gem_flavor");
				Session.Texts("common", "price_count");
				var list = OpenShopList(ManageShopIDs.GemToItem);
				Assert.Equal(GameDefine.StrengthenStoneID, Assert.Single(list.sale_data_list_).item_id[0]);
				Assert.Single(list.GetComponentsInChildren<ShopSalePlate>());

				Press("sale_prefab_(Clone)/collider_");
				Press("shop_check_window_(Clone)/OkButton");
				Session.Wait(() => list.GetComponentInChildren<ShopNotEnoughPopUp>() != null);
				Assert.Equal("gem_shortage", Session.Field<UILabel>(list.GetComponentInChildren<ShopNotEnoughPopUp>(), "heading_text_").text);
				Press("shop_failure_window_(Clone)/button_list_0");
				ShopSaleList gems = null;
				Session.Wait(() => (gems = Shown(ManageShopIDs.Payment_Gem)) != null && gems.end_get_data);
				Assert.Equal(kPayGem, Assert.Single(gems.sale_data_list_).item_id[0]);

				Press("sale_prefab_(Clone)/collider_");
				Press("shop_check_window_(Clone)/OkButton");
				Session.Wait(() => gems.GetComponentInChildren<PayCancelWindow>() != null && Opened());
				Assert.True(scene.game_system_.purchase_system.is_failed);
				Assert.False(scene.game_system_.purchase_system.is_purchase);
				Press("shop_failed_popup_(Clone)/OkButton");
				Session.Wait(() => gems.GetComponentInChildren<PayCancelWindow>() == null);
				Assert.Equal(0, scene.user_param.get_item_count(kGem));
			}
		}

		// The README's purchase: the new account's gems pay for the stone on the server, whose answer has the user data
		// fetched again: the gems spent, the stone given.
		[Fact]
		public void GoodsPaidWithGemsAreBoughtOnTheServer()
		{
			using (var scene = new ShopGachaScene())
			{
				Scenes.HomeData();
				Session.Texts("shop", "check_normal_buy");
				var list = OpenShopList(ManageShopIDs.GemToItem);
				Assert.Equal(100, scene.user_param.get_item_count(kGem));

				Press("sale_prefab_(Clone)/collider_");
				Press("shop_check_window_(Clone)/OkButton");

				Session.Wait(() => list.GetComponentInChildren<ShopEndWindow>() != null && Opened());
				Assert.Equal("buy_end", list.GetComponentInChildren<ShopEndWindow>().transform.Find("localize_").GetComponent<LocalizeUILabel>().Key);
				Assert.Equal((0, 0, 21), (scene.user_param.free_gem, scene.user_param.get_item_count(kGem), scene.user_param.get_item_count(GameDefine.StrengthenStoneID)));
				Press("shop_end_window_(Clone)/OkButton");
				Session.Wait(() => list.GetComponentInChildren<ShopEndWindow>() == null);
				Assert.Equal(Common.UI.ButtonState.All, scene.game_system_.button_system.state);
			}
		}

		[Fact]
		public void GoodsPaidWithMedalsAreRefusedForWantOfMedals()
		{
			using (var scene = new ShopGachaScene())
			{
				scene.Hold(0, (kMedal, 99));
				scene.MasterItems(GameDefine.StrengthenStoneID, kGem);
				Session.Texts("shop", "check_normal_buy", "arena_shortage", "arena_shortage_text", "gem_shortage", "gem_shortage_text");
				var list = OpenShopList(ManageShopIDs.GemToItem);

				var goods = new ShopItemData { sale_item_id = 12, manage_shop_id = ManageShopIDs.Arena.Value, pay_item_id = kMedal, pay_count = 100 };
				goods.item_id.Add(GameDefine.StrengthenStoneID);
				goods.count.Add(1);
				list.BuyItem(goods);
				list.BuyConnect(goods);

				Session.Wait(() => list.GetComponentInChildren<ShopNotEnoughPopUp>() != null);
				Assert.Equal("arena_shortage", Session.Field<UILabel>(list.GetComponentInChildren<ShopNotEnoughPopUp>(), "heading_text_").text);
				Assert.Equal(99, scene.user_param.get_item_count(kMedal));
				Assert.Null(list.GetComponentInChildren<ShopEndWindow>());
			}
		}
	}
}
