using System.Collections.Generic;
using System.Linq;
using Common.UI;
using MenuMemoria;
using UnityEngine;
using WebClient.Struct;
using Xunit;

namespace Game.Tests.PartyMemoria
{
	public class MemoriaTests
	{
		// Rarity rows in type order (character, costume, weapon): level caps by rarity.
		static void MasterRarities()
		{
			var master = new AllDictionary();
			for (int i = 0; i < 3; ++i) master.rarity.Add(new DicRarity { max_level = new List<int> { 10, 20, 30 } });
			PartyMemoriaSession.Master(master);
		}

		static void HoldStones(int count)
		{
			PartyMemoriaSession.user.item_list.Add(new UserItemParam { id = (int)CommonCostUI.CostKind.StrengthenStone, item_count = count });
		}

		// The cost button as its prefab joins it: its button sends OnPush to it.
		static ButtonObj CostButtonFor(System.Action<bool> on_push, int cost)
		{
			var cost_button = new GameObject("CostButton").AddComponent<CostButton>();
			var button = (ButtonObj)PartyMemoriaSession.Field(cost_button, "button_");
			button.functionName_ = "OnPush";
			button.target_ = cost_button.gameObject;
			cost_button.Initialize(on_push, CommonCostUI.CostKind.StrengthenStone, cost);
			EngineLoop.RunFrame();
			GameSystem.instance.button_system.state = ButtonState.Normal;
			return button;
		}

		[Fact]
		public void PowerupAsksTheServerThenPlaysTheTrainingEffect()
		{
			using (var session = new PartyMemoriaSession())
			{
				var weapon = new UserEquipParam { id = 30100001, instance_id = 5, level = 1 };
				PartyMemoriaSession.user.weapon_list.Add(weapon);
				var ctrl = new GameObject("MemoriaStateCtrl").AddComponent<MemoriaStateCtrl>();
				// the screen's fade, as the memoria main spawns it
				typeof(MemoriaMain).GetProperty("menu_fade").SetValue(ctrl.memoria_main, new GameObject("MenuFade").AddComponent<MenuFade>());
				EngineLoop.RunFrame();

				var state = new MemoriaTrainingConnectState(weapon) { owner = ctrl };
				state.OnEnter(ctrl);

				Assert.True(EngineLoop.RunUntil(() => ctrl.StateIs<MemoriaTrainingEffectState>(), 300));
			}
		}

		// The cost button lets the powerup run only while the stones held cover its cost; pushed without them, the
		// power-up tab tells the player that stones are missing.
		[Fact]
		public void PowerupIsRefusedWhenFewerStonesAreHeldThanItCosts()
		{
			using (var session = new PartyMemoriaSession())
			{
				MasterRarities();
				HoldStones(4);
				var weapon = new UserEquipParam { id = 30100001, instance_id = 5, level = 1, rare = 1 };

				UICamera.Click(CostButtonFor(new PowerupTabState(weapon).on_powerup_by_level, 5).gameObject);

				PopupParam shown = GameSystem.instance.popup_system.param_;
				Assert.Equal("memoria_cant_powerup", shown.header_text_key_);
				Assert.Equal("memoria_not_enough_powerup_stone", shown.popup_text_key_);

				bool? may_run = null;
				EngineLoop.RunFrame();
				UICamera.Click(CostButtonFor(exec => may_run = exec, 4).gameObject);
				Assert.True(may_run);
			}
		}

		// The memoria list by rarity: rarity, then level, each highest first, and copies of one memoria kept apart by
		// instance; by level: level before rarity.
		[Fact]
		public void SortingByRarityOrLevelPutsThatKeyFirst()
		{
			var list = new List<UserEquipParam>
			{
				new UserEquipParam { id = 30100003, instance_id = 1, rare = 1, level = 30 },
				new UserEquipParam { id = 30100002, instance_id = 2, rare = 3, level = 1 },
				new UserEquipParam { id = 30100001, instance_id = 4, rare = 3, level = 10 },
				new UserEquipParam { id = 30100001, instance_id = 3, rare = 3, level = 10 },
			};
			var sort = new MenuMemoriaSort();

			Assert.Equal(new long[] { 3, 4, 2, 1 }, sort.RunSort(list, SortType.Rare).Select(eq => eq.instance_id));
			Assert.Equal(new long[] { 1, 3, 4, 2 }, sort.RunSort(list, SortType.Lv).Select(eq => eq.instance_id));
		}

		// The weapon filter keeps the weapons of the pushed element; cleared, it lists every element's weapons, element
		// by element.
		[Fact]
		public void TheElementFilterKeepsThePushedElementsWeapons()
		{
			using (var session = new PartyMemoriaSession())
			{
				var master = new AllDictionary();
				master.weapon.Add(new DicWeapon { weapon_id = 30100001, element = (int)Attribute.Fire });
				master.weapon.Add(new DicWeapon { weapon_id = 30100002, element = (int)Attribute.Water });
				PartyMemoriaSession.Master(master);
				var weapons = new List<UserEquipParam>
				{
					new UserEquipParam { id = 30100002, instance_id = 1 },
					new UserEquipParam { id = 30100001, instance_id = 2 },
					new UserEquipParam { id = 30100002, instance_id = 3 },
				};
				var filter = new GameObject("WeaponFilter").AddComponent<MenuWeaponFilterPopup>();
				List<long> shown = null;
				filter.push_call_back_ = () => shown = filter.RunFilter(weapons).Select(eq => eq.instance_id).ToList();
				filter.Init();

				filter.PushWater();
				Assert.Equal(new long[] { 1, 3 }, shown);

				filter.ClearFilter();
				Assert.Equal(new long[] { 2, 1, 3 }, shown);
			}
		}
	}
}
