using UnityEngine;
using Xunit;

namespace Game.Tests.ShopGacha
{
	// A draw's cost check: the pressed button's price against what the player holds (MenuGachaLotteryCheck
	// through MenuGachaMain); a draw that can't be paid for is sent to the gem shop.
	public class GachaTests
	{
		static MenuGachaData GemGacha(int lottery_id, int cost)
		{
			var data = new MenuGachaData();
			data.lottery_id_ = lottery_id;
			data.category_ = GachaCategory.Rare_;
			data.button_param_.Add(new MenuGachaButtonParam { index_ = 0, price_id_ = 0, price_type_ = (int)PriceType.Gem, price_cost_ = cost, get_item_num_ = 1 });
			return data;
		}

		static MenuGachaMain OpenGachaScreen(ShopGachaScene scene, MenuGachaData gacha)
		{
			var main = new GameObject("MenuGachaMain").AddComponent<MenuGachaMain>();
			EngineLoop.RunFrame();
			GachaSystem gacha_system = scene.game_system_.data_system.gacha_system;
			gacha_system.select_data = gacha;
			gacha_system.select_button_id = 0;
			return main;
		}

		[Fact]
		public void DrawIsRefusedForWantOfGemsAndSentToTheGemShop()
		{
			using (var scene = new ShopGachaScene())
			{
				scene.Hold(299);
				OpenGachaScreen(scene, GemGacha(1001, 300));
				MenuSystem menu_system = scene.game_system_.data_system.menu_system;
				menu_system.select_shop_manage_id_ = ManageShopIDs.GemToItem;

				new GameObject("LotteryCheck").AddComponent<MenuGachaLotteryCheck>().Init();
				EngineLoop.RunFrames(3);

				Assert.Same(ManageShopIDs.Payment_Gem, menu_system.select_shop_manage_id_);
				Assert.Equal("Menu_Gacha", menu_system.back_scene_);
				Assert.Equal(299, scene.user_param.get_item_count(ShopGachaScene.kGem));
			}
		}

		[Fact]
		public void CostCheckIsOfTheButtonsOwnCurrencyAndLetsTheWholeStockBeSpent()
		{
			using (var scene = new ShopGachaScene())
			{
				scene.Hold(300, (ShopGachaScene.kFriendPoint, 199));
				var gacha = GemGacha(1001, 300);
				gacha.button_param_.Add(new MenuGachaButtonParam { index_ = 1, price_id_ = 1, price_type_ = (int)PriceType.Friend, price_cost_ = 200, get_item_num_ = 1 });
				var main = OpenGachaScreen(scene, gacha);
				GachaSystem gacha_system = scene.game_system_.data_system.gacha_system;

				// the gems held pay for exactly one draw of 300
				Assert.Equal(MenuGachaMain.IsPlayGachaResult.Ok_, main.IsPlayGacha());
				// the friend-point button is checked against friend points, not gems
				gacha_system.select_button_id = 1;
				Assert.Equal(MenuGachaMain.IsPlayGachaResult.FriendShortage_, main.IsPlayGacha());
			}
		}
	}
}
