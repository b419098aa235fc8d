using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;
using Xunit;
using static Game.Tests.ShopGacha.ShopGachaScene;

namespace Game.Tests.ShopGacha
{
	// A draw's cost check: the pressed button's price against what the player holds (MenuGachaLotteryCheck
	// through MenuGachaMain); a draw that can't be paid for is sent to the gem shop. A draw paid for is sent to
	// the server (MenuGachaLotteryConnect), and its results (the server's pull answer) are shown capsule by
	// capsule (MenuGachaResult).
	public class GachaTests
	{
		/// The server's answer to a pull of the given memoria (rarity 3), as gatshaPullAPI hands it on.
		static bool Pulled(GachaSystem gacha_system, int status, params int[] master_ids)
		{
			var res = new WebClient.API.gatsha.pullResponse { result = 1, pull_list = new List<LotteryPull>() };
			foreach (int id in master_ids) res.pull_list.Add(new LotteryPull { equip_data = new EquipData { master_id = id, rarity = 3, level = 1, status = status } });
			return gacha_system.ConvGachaLotteryData(res);
		}

		static void MasterCostume(ShopGachaScene scene, int costume_id, int rarity = 0)
		{
			var master = new AllDictionary();
			master.costume.Add(new DicCostume { costume_id = costume_id, character_id = 1000001, rarity = rarity });
			Session.Master(master);
		}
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
			var main = Session.SceneObject<MenuGachaMain>("MenuGachaMain");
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

				Session.SceneObject<MenuGachaLotteryCheck>("LotteryCheck").Init();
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

		[Fact]
		public void DrawPaidForIsSentToTheServerAndTakesPaidGemsFirst()
		{
			using (var scene = new ShopGachaScene())
			{
				scene.Hold(500, (ShopGachaScene.kPayGem, 100), (ShopGachaScene.kGem, 600));
				scene.user_param.pay_gem = 100;
				var main = OpenGachaScreen(scene, GemGacha(1001, 300));
				Assert.Equal(MenuGachaMain.IsPlayGachaResult.Ok_, main.IsPlayGacha());

				Session.SceneObject<MenuGachaLotteryConnect>("LotteryConnect").Init();
				Session.Wait(() => scene.user_param.get_item_count(ShopGachaScene.kGem) != 600);

				Assert.False(scene.game_system_.data_system.gacha_system.lottery_fail);
				Assert.Equal(0, scene.user_param.pay_gem);
				Assert.Equal(300, scene.user_param.free_gem);
				Assert.Equal(300, scene.user_param.get_item_count(ShopGachaScene.kGem));
			}
		}

		[Fact]
		public void OnlyTheFirstCopyOfAMemoriaInOneDrawIsNewAndEveryCopyJoinsTheCollection()
		{
			using (var scene = new ShopGachaScene())
			{
				GachaSystem gacha_system = scene.game_system_.data_system.gacha_system;
				int costumes = scene.user_param.costume_list.Count;

				Assert.True(Pulled(gacha_system, (int)GameDefine.EquipStatus.NEW, 20000101, 20000101));
				Assert.Equal(new[] { true, false }, gacha_system.get_item_list.ConvertAll(item => item.new_get));
				Assert.Equal(costumes + 2, scene.user_param.costume_list.Count);
				// an answer with nothing drawn leaves the last results as they were
				Assert.False(Pulled(gacha_system, (int)GameDefine.EquipStatus.NEW));
				Assert.Equal(2, gacha_system.get_item_list.Count);
			}
		}

		[Fact]
		public void ResultScreenOpensEachDrawnCapsuleAndThenOffersTheEnd()
		{
			using (var scene = new ShopGachaScene())
			{
				MasterCostume(scene, 20000101);
				OpenGachaScreen(scene, GemGacha(1001, 300));
				// copies the player already held, which open without the new-memoria effect
				Pulled(scene.game_system_.data_system.gacha_system, 0, 20000101, 20000101);

				// the result prefab as the scene holds it, with the capsule that it spawns
				var result_object = new GameObject("MenuGachaResult");
				result_object.SetActive(false);
				var result = EngineLoop.MakeComponent<MenuGachaResult>(result_object);
				Session.SetField(result, "capsule_prefab_", Session.Prefab<MenuGachaCapsule>("Capsule", capsule =>
				{
					EngineLoop.MakeComponent<Common.UI.MenuGachaCapsuleButton>(capsule.gameObject);
					Session.SetField(capsule, "prefab_list_", new List<Transform> { Session.Prefab<MenuEquipIcon>("WeaponIcon"), Session.Prefab<MenuEquipIcon>("CostumeIcon") });
				}));
				result_object.SetActive(true);
				// the panel that NGUI's scroll view requires beside it
				EngineLoop.MakeComponent<UIPanel>(Session.Field<UIScrollView>(Session.Field<object>(result, "scroll_list_"), "scroll_view_").gameObject);

				result.Init();
				var ok_button = Session.Field<GameObject>(result, "ok_button_");
				Assert.False(ok_button.activeSelf);
				Session.Wait(() => ok_button.activeSelf);
				Assert.Equal(2, result.GetComponentsInChildren<MenuGachaCapsule>().Length);
			}
		}

		[Fact]
		public void LineupAnswerFillsOnlyTheSelectedGachaWithEachMemoriasKindAndRarity()
		{
			using (var scene = new ShopGachaScene())
			{
				MasterCostume(scene, 20000101, 4);
				GachaSystem gacha_system = scene.game_system_.data_system.gacha_system;
				MenuGachaData selected = GemGacha(1001, 300), other = GemGacha(1002, 300);
				other.lineup_.Add(new MenuGachaLineupData { id_ = 20000101 });
				gacha_system.gacha_data_list = new List<MenuGachaData> { other, selected };
				gacha_system.select_lineup_id = 1001;

				// the answer to gatsha/get_line_up, as gatshaGetLineupAPI hands it on
				Assert.True(gacha_system.ConvGachaLineupData(new WebClient.API.gatsha.getLineUpResponse { lineup = new List<int> { 20000101, 30000101 } }));
				Assert.Empty(other.lineup_);
				Assert.Equal(new[] { 2, 3 }, selected.lineup_.ConvertAll(memoria => memoria.type_));
				// a memoria that the master data lacks counts as rarity 1
				Assert.Equal(new[] { 4, 1 }, selected.lineup_.ConvertAll(memoria => memoria.rare_));
			}
		}

		[Fact]
		public void OldFormatListLoadsAndSkipsAPickupThatTheMasterDataLacks()
		{
			using (var scene = new ShopGachaScene())
			{
				GachaSystem gacha_system = scene.game_system_.data_system.gacha_system;
				var gacha = new GatshaListData { gatsha_schedule_id = 1, gatsha_lottery_id = 1001, type = 3, active_flg = 1, cost1 = 300 };
				// a costume and a weapon pickup, neither of them in the master data
				gacha.gatsha_pickup.Add(new GatshaData { sale_item_id = 20000199 });
				gacha.gatsha_pickup.Add(new GatshaData { sale_item_id = 30000199 });

				// the answer to tutorial/gatsha_list, as tutorialGatshaListAPI hands it on
				Assert.True(gacha_system.ConvOldGachaData(new WebClient.API.tutorial.gatshaListResponse { gatsha_list = new List<GatshaListData> { gacha } }, 0f));
				Assert.Single(gacha_system.gacha_data_list);
				Assert.Empty(gacha_system.gacha_data_list[0].pickup_param_);
			}
		}
	}
}
