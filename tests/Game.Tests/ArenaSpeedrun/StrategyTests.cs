using System.Collections.Generic;
using Common.UI;
using UnityEngine;
using WebClient.Struct;
using Xunit;

namespace Game.Tests.ArenaSpeedrun
{
	// The strategy menu's shop (Menu_Speedrun_Strategy: StrategyMain, the shop list and its buy check) over the
	// product list that the game asks the server stand-in for.
	public class StrategyTests
	{
		const int kPotion = 71501001;

		[Fact]
		public void ShopItemIsBoughtWithRunPointsAndRefusedWhenTheyFallShort()
		{
			using (new Session())
			{
				SpeedrunSystem speedrun = GameSystem.instance.data_system.speedrun_system;
				DictionaryDataSystem master = GameSystem.instance.data_system.dictionary_data_system;
				for (int i = 1; i <= 3; ++i)
				{
					master.strategy_shop.param.list_.Add(new DictionaryStrategyShop { id = i, item_id = i, num = 1 });
					master.item.param.list_.Add(new DicItem { id = kPotion + i - 1, item_id = kPotion + i - 1, icon_id = 1 });
				}
				Session.Texts("menu_speedrun", "Item_" + kPotion, "Item_" + (kPotion + 1), "Item_" + (kPotion + 2));
				var main = Session.SceneObject<StrategyMain>("StrategyMain");
				var products = Session.SceneObject<MenuGetProductListAPI>("MenuGetProductListAPI");
				Session.Wait(() => speedrun.menuGetProductListAPI != null);
				// the goods of the strategy shop, as the product list's answer holds them
				for (int i = 0; i < 3; ++i)
				{
					var goods = new ShopItemData { pay_count = 50 + i, limit_max_pay_count = 2, buy_limit_flg = 1 };
					goods.item_id.Add(kPotion + i);
					products.Response.shop_item_list.Add(goods);
				}

				var shop_object = new GameObject("MenuStrategyShop");
				shop_object.SetActive(false);
				var shop = EngineLoop.MakeComponent<MenuStrategyShop>(shop_object);
				shop.prefab_ = Session.Prefab<MenuStrategyShopPlate>("Plate");
				shop_object.SetActive(true);
				EngineLoop.RunFrame();
				Assert.Equal(3, main.shop_plate_list.Count);
				main.shop_plate_list[0].PushPlate();
				StrategyShopData chosen = main.select_item_;
				Assert.Equal(50, chosen.shop_data.price);

				// the "Buy" state: its check refuses a buy that the run points don't pay for
				GameSystem.instance.data_system.user_param.run_point = 49;
				Session.SceneObject<MenuStrategyShopCheck>("MenuStrategyShopCheck");
				EngineLoop.RunFrames(2);
				Assert.Equal(49, GameSystem.instance.data_system.user_param.run_point);
				Assert.Equal(0, chosen.shop_data.buy_num);

				GameSystem.instance.data_system.user_param.run_point = 120;
				Session.SceneObject<MenuStrategyShopCheck>("MenuStrategyShopCheck");
				EngineLoop.RunFrames(2);
				Assert.Equal(70, GameSystem.instance.data_system.user_param.run_point);
				Assert.Equal(1, chosen.shop_data.buy_num);
				Assert.Equal(kPotion, speedrun.select_item_id);
			}
		}

		// The shop's healing item (item 1) used on a team from the team choice that follows its buy: each member's HP rises
		// by 500 up to its maximum, the team's gauges rise to it, and the menu's teams take it on.
		[Fact]
		public void HealingItemRaisesTheTeamsGaugesToItsHealedHP()
		{
			using (new Session())
			{
				Scenes.HomeData();
				DataSystem data = GameSystem.instance.data_system;
				SpeedrunSystem speedrun = data.speedrun_system;
				// the first team: two of the new account's memoria, one hurt by 100, one left with 1 HP
				var memoria = new PartyMemoriaIdList();
				for (int i = 0; i < 2; ++i) memoria.memoria_id_list_.Add(new PartyMemoriaId { costume_ = data.user_param.costume_list[i].instance_id, weapon_ = data.user_param.weapon_list[i].instance_id });
				data.battle_data_system.party_data_list_.Add(memoria);
				List<BattleParam.CharacterParam> members = data.battle_data_system.GetPartyData(0).param_list;
				members[0].hp_ = members[0].max_hp_ - 100;
				members[1].hp_ = 1;
				var healed = members.ConvertAll(member => System.Math.Min(member.hp_ + 500, member.max_hp_));
				for (int i = 1; i <= 4; ++i) data.dictionary_data_system.strategy_shop.param.list_.Add(new DictionaryStrategyShop { id = i, item_id = i, num = 1 });
				data.dictionary_data_system.item.param.list_.Add(new DicItem { id = kPotion, item_id = kPotion, icon_id = 1 });
				Session.Texts("menu_speedrun", "Item_" + kPotion, "stage", "strategy_return_button");
				var area = new DungeonData { name = "area" };
				area.floor_list.Add(new FloorInfo { mission_id = 160100101 });
				speedrun.area_data_list = new List<DungeonData> { new DungeonData { status = -1 }, area };
				speedrun.select_area_data = 1;

				// the strategy menu's teams, as its first state and its floor make them
				var main = Session.SceneObject<StrategyMain>("StrategyMain");
				var anchors = new Transform[9];
				for (int i = 0; i < anchors.Length; ++i) anchors[i] = new GameObject(((Anchor)i).ToString()).transform;
				Session.SetField(main.prefab_manager_, "anchors_", anchors);
				Session.SceneObject<StrategyDataController>("StrategyDataController");
				EngineLoop.RunFrame();
				Transform team_window = Session.Prefab<MenuStrategyTeamWindow>("TeamWindow", window =>
				{
					Session.SetField(window, "icon_prefab_", Session.Prefab<MenuStrategyCharacterIcon>("CharacterIcon", icon =>
					{
						Session.SetField(icon, "icon_trans_", Session.Prefab<MenuCharacterIcon>("Icon", c => EngineLoop.MakeComponent<ButtonObj>(c.gameObject)));
						Session.SetField(icon, "hp_gauge_width_", 100f);
						Session.Animated(icon);
					}));
					for (int i = 0; i < 4; ++i) window.parent_list_.Add(new GameObject("Parent" + i).transform);
				});
				var menu_object = new GameObject("MenuStrategy");
				menu_object.SetActive(false);
				var menu = EngineLoop.MakeComponent<MenuStrategy>(menu_object);
				Session.SetField(Session.Field<MenuStrategyTeamManager>(menu, "team_manager_"), "window_prefab_", team_window);
				Session.SetField(menu, "area_button_trans_", Session.Prefab<MenuStrategyAreaButton>("AreaButton"));
				menu_object.SetActive(true);
				EngineLoop.RunFrame();

				// the shop, whose healing item is bought
				var products = Session.SceneObject<MenuGetProductListAPI>("MenuGetProductListAPI");
				Session.Wait(() => speedrun.menuGetProductListAPI != null);
				for (int i = 0; i < 3; ++i)
				{
					var goods = new ShopItemData { pay_count = 50, limit_max_pay_count = 2, buy_limit_flg = 1 };
					goods.item_id.Add(kPotion);
					products.Response.shop_item_list.Add(goods);
				}
				var shop_object = new GameObject("MenuStrategyShop");
				shop_object.SetActive(false);
				EngineLoop.MakeComponent<MenuStrategyShop>(shop_object).prefab_ = Session.Prefab<MenuStrategyShopPlate>("Plate");
				shop_object.SetActive(true);
				EngineLoop.RunFrame();
				main.shop_plate_list[0].PushPlate();
				Assert.Equal(1, main.select_item_.shop_data.item_id);

				// the team choice, on the first team
				var select_object = new GameObject("MenuStrategyShopSelectWindow");
				select_object.SetActive(false);
				var select = EngineLoop.MakeComponent<MenuStrategyShopSelectWindow>(select_object);
				Session.SetField(Session.Field<MenuStrategyTeamManager>(select, "team_manager_"), "window_prefab_", team_window);
				select_object.SetActive(true);
				EngineLoop.RunFrame();

				select.PushOKButton();
				Assert.Equal(healed, members.ConvertAll(member => member.hp_));
				Session.Wait(() => GameSystem.instance.button_system.state == ButtonState.Window);
				Assert.Equal(healed, main.party_data_[0].character_data_.ConvertAll(member => member.now_hp_));
			}
		}

		// The strategy menu's first state: the teams of the three parties as the battles left them, a party without
		// members counted out, and the shop's goods, whose buy counts start again on the first floor.
		[Fact]
		public void TeamsAreMadeFromThePartiesAsTheBattlesLeftThem()
		{
			using (new Session())
			{
				DataSystem data = GameSystem.instance.data_system;
				for (int i = 1; i <= 4; ++i) data.dictionary_data_system.strategy_shop.param.list_.Add(new DictionaryStrategyShop { id = i, item_id = i, buy_num = 2 });
				BattleParam.CharacterParty party = data.battle_data_system.GetPartyData(0);
				for (int i = 0; i < 2; ++i)
				{
					var member = new BattleParam.CharacterParam();
					member.memoria_basic_param.max_hp_ = 100;
					member.max_hp_ = 100;
					member.hp_ = 40 + i;
					party.param_list.Add(member);
				}
				data.quest_data_system.quest_floor = 2;
				data.speedrun_system.is_first_floor = true;
				var main = Session.SceneObject<StrategyMain>("StrategyMain");

				Session.SceneObject<StrategyDataController>("StrategyDataController");
				EngineLoop.RunFrame();

				Assert.Equal(2, main.floor_);
				Assert.Equal(3, main.party_data_.Count);
				Assert.Equal(2, main.party_data_[0].character_data_.Count);
				Assert.True(main.party_data_[0].character_data_[0].leader_);
				Assert.False(main.party_data_[0].character_data_[1].leader_);
				Assert.Equal(41, main.party_data_[0].character_data_[1].now_hp_);
				Assert.Equal(100, main.party_data_[0].character_data_[1].max_hp_);
				Assert.Equal(new[] { false, true, true }, data.speedrun_system.is_dead_party_);
				Assert.Equal(4, main.shop_data_.Count);
				Assert.All(main.shop_data_, shop => Assert.Equal(0, shop.shop_data.buy_num));
			}
		}

		// The strategy menu's floor (MenuStrategy over StrategyMain): the sortie of the chosen team is sent to the server,
		// then the floor's event drops join the run's and the floor's battle is set up for that team.
		[Fact]
		public void SortieOfTheChosenTeamSetsUpTheFloorsBattle()
		{
			using (new Session())
			{
				DataSystem data = GameSystem.instance.data_system;
				SpeedrunSystem speedrun = data.speedrun_system;
				// the chosen area and its floors, and the floor that the dungeon's start gave
				var area = new DungeonData { name = "area" };
				area.floor_list.Add(new FloorInfo { mission_id = 160100101 });
				area.floor_list.Add(new FloorInfo { mission_id = 160100102, mission_type = 1 });
				speedrun.area_data_list = new List<DungeonData> { new DungeonData { status = -1 }, area };
				speedrun.select_area_data = 1;
				speedrun.is_first_floor = true;
				var drops = new DropEventData();
				drops.drop_item_list.Add(new GetItemData { drop_id = 70200001, drop_cnt = 2 });
				speedrun.floor_data = new FloorData { info_id = 160100101 };
				speedrun.floor_data.event_item_list.Add(drops);
				speedrun.result_type_ = SpeedrunResultType.Retire;
				data.quest_data_system.mission_id = 160100101;
				Session.Texts("menu_speedrun", "stage", "strategy_return_button", "strategy_retire_button");

				var main = Session.SceneObject<StrategyMain>("StrategyMain");
				var anchors = new Transform[9];
				for (int i = 0; i < anchors.Length; ++i) anchors[i] = new GameObject(((Anchor)i).ToString()).transform;
				Session.SetField(main.prefab_manager_, "anchors_", anchors);
				for (int i = 0; i < 3; ++i) main.party_data_.Add(new StrategyPartyData { number = i });
				data.user_param.select_party_id = 1;
				var menu_object = new GameObject("MenuStrategy");
				menu_object.SetActive(false);
				var menu = EngineLoop.MakeComponent<MenuStrategy>(menu_object);
				Session.SetField(Session.Field<MenuStrategyTeamManager>(menu, "team_manager_"), "window_prefab_", Session.Prefab<MenuStrategyTeamWindow>("TeamWindow"));
				Session.SetField(menu, "area_button_trans_", Session.Prefab<MenuStrategyAreaButton>("AreaButton"));
				menu_object.SetActive(true);
				EngineLoop.RunFrame();
				Assert.Equal("area", Session.Field<UILabel>(menu, "floor_text_").text);
				GameSystem.instance.button_system.state = ButtonState.All;

				menu.PushSortieButton();
				Session.Wait(() => !speedrun.is_first_floor);

				Assert.Equal(SpeedrunResultType.None, speedrun.result_type_);
				Assert.Equal(1, data.user_param.select_party_id);
				Assert.Equal(160100101, speedrun.floor_id);
				Assert.Equal(2, Assert.Single(speedrun.get_item_data).drop_cnt);
			}
		}
	}
}
