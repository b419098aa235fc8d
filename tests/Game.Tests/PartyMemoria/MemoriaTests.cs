using System.Collections.Generic;
using System.IO;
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
		static void HoldStones(int count)
		{
			Session.user.item_list.Add(new UserItemParam { id = (int)CommonCostUI.CostKind.StrengthenStone, item_count = count });
		}

		// A new account's memoria, the server's starting inventory, with the resource server's master data, as the game
		// has them once it has fetched them; the contents that the Home's information opens (none).
		static void StartingInventory()
		{
			foreach (string file in Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, "resources", "data", "master")))
				GameSystem.instance.data_system.dictionary_data_system.SetDictionaryType(File.ReadAllText(file));
			var inventory = new getAllInventoryAPI();
			inventory.Request();
			Session.Wait(() => inventory.is_end);
			var info = new homeGetInfoAPI();
			info.Request();
			Session.Wait(() => info.is_end);
		}

		static void Press(string name)
		{
			UICamera.Click(GameObject.Find(name));
			EngineLoop.RunFrames(10);
		}

		// The memoria screen's powerup tab over the new account's first costume, picked in the icon list that the tab
		// opens: the page's cost button of one level.
		static ButtonObj PowerupCostButton(MemoriaStateCtrl ctrl)
		{
			Press("tab_button_0");
			Session.Wait(() => GameSystem.instance.button_system.state == ButtonState.Popup);
			Press("CostumeIcon_0");
			Session.Wait(() => ctrl.StateIs<PowerupTabState>());
			EngineLoop.RunFrames(10);
			var page = Object.FindObjectOfType<MemoriaPowerupPage>();
			return Session.Field<ButtonObj>(Session.Field<List<CostButton>>(page, "button_instances_")[0], "button_");
		}

		// The memoria screen (Menu_Memoria) once it has started: with the launcher's badges that the Home fetched, it
		// shows the figure of the resource server's sheet and comes to its top.
		internal static MemoriaStateCtrl MemoriaScreen()
		{
			var launcher = new getLauncherAPI();
			launcher.Request();
			Session.Wait(() => launcher.is_end);
			MemoriaStateCtrl ctrl = Scenes.Load<MemoriaMain>("Menu_Memoria").state_ctrl;
			Session.Wait(() => ctrl.StateIs<MemoriaTopState>());
			Assert.Single(ctrl.memoria_main.figure_ctrl.figure_model_list);
			return ctrl;
		}

		static UserEquipParam HeldWeapon(long instance_id)
		{
			var weapon = new UserEquipParam { id = 30100001, instance_id = instance_id, level = 10 };
			Session.user.weapon_list.Add(weapon);
			return weapon;
		}

		[Fact]
		public void PowerupAsksTheServerThenPlaysTheTrainingEffect()
		{
			using (var session = new Session())
			{
				UserEquipParam weapon = HeldWeapon(5);
				MemoriaStateCtrl ctrl = MemoriaScreen();

				new MemoriaTrainingConnectState(weapon) { owner = ctrl }.OnEnter(ctrl);

				Assert.True(EngineLoop.RunUntil(() => ctrl.StateIs<MemoriaTrainingEffectState>(), 300));
			}
		}

		[Fact]
		public void EvolutionAsksTheServerThenPlaysTheEvolutionEffect()
		{
			using (var session = new Session())
			{
				UserEquipParam weapon = HeldWeapon(5);
				MemoriaStateCtrl ctrl = MemoriaScreen();

				new MemoriaEvolutionConnectState(weapon) { owner = ctrl }.OnEnter(ctrl);

				Assert.True(EngineLoop.RunUntil(() => ctrl.StateIs<MemoriaEvolutionEffectState>(), 300));
			}
		}

		// Limit break (awakening): once the server has taken the picks, the target is replaced by the server's copy and
		// the material copy is gone from the player's memoria.
		[Fact]
		public void LimitBreakConsumesTheMaterialThenPlaysItsEffect()
		{
			using (var session = new Session())
			{
				UserEquipParam weapon = HeldWeapon(5);
				UserEquipParam material = HeldWeapon(6);
				MemoriaStateCtrl ctrl = MemoriaScreen();

				new MemoriaArosalConnectState(weapon, new List<UserEquipParam> { material }) { owner = ctrl }.OnEnter(ctrl);

				Assert.True(EngineLoop.RunUntil(() => ctrl.StateIs<MemoriaArosalEffectState>(), 300));
				Assert.DoesNotContain(material, Session.user.weapon_list);
				Assert.DoesNotContain(weapon, Session.user.weapon_list);
				Assert.Single(Session.user.weapon_list);
			}
		}

		// Dismantle: the memoria picked in the sell window are sold and gone; the others stay; the screen goes back to
		// picking.
		[Fact]
		public void DismantleRemovesTheSoldMemoriaOnly()
		{
			using (var session = new Session())
			{
				UserEquipParam sold = HeldWeapon(5);
				HeldWeapon(6);
				MemoriaStateCtrl ctrl = MemoriaScreen();
				// as the sell window keeps the picks
				ctrl.memoria_main.costume_id_ = new List<long>();
				ctrl.memoria_main.weapon_id_ = new List<long> { 5 };

				new MemoriaDismantleConnectState(new List<UserEquipParam> { sold }) { owner = ctrl }.OnEnter(ctrl);

				Assert.True(EngineLoop.RunUntil(() => ctrl.StateIs<SelectSellEquipState>(), 300));
				Assert.Equal(new long[] { 6 }, Session.user.weapon_list.Select(eq => eq.instance_id));
			}
		}

		// Emblem powerup: the server powers up the first emblem; the stones it cost are taken from those held.
		[Fact]
		public void EmblemPowerupTakesItsCostThenPlaysItsEffect()
		{
			using (var session = new Session())
			{
				UserEquipParam weapon = HeldWeapon(5);
				weapon.symbol.Add(new SymbolParam { instance_id = 9, master_id = 50100001, level = 1 });
				HoldStones(10);
				MemoriaStateCtrl ctrl = MemoriaScreen();

				var cost = new KeyValuePair<CommonCostUI.CostKind, int>(CommonCostUI.CostKind.StrengthenStone, 3);
				new MemoriaEmblemConnectState(weapon, cost) { owner = ctrl }.OnEnter(ctrl);

				Assert.True(EngineLoop.RunUntil(() => ctrl.StateIs<MemoriaEmblemEffectState>(), 300));
				Assert.Equal(7, Session.user.item_list.Single().item_count);
			}
		}

		// Each tab that the top handles opens its window over the new account's memoria: the icon list (powerup, skill),
		// the material select (awakening) and the sell window with its count; the back key leads back to the top.
		[Fact]
		public void EachTabOpensItsWindow()
		{
			using (var session = new Session())
			{
				StartingInventory();
				MemoriaStateCtrl ctrl = MemoriaScreen();

				foreach (int tab in new[] { 0, 2, 3 })
				{
					Press("tab_button_" + tab);
					Session.Wait(() => GameSystem.instance.button_system.state == ButtonState.Popup);
					MenuIconWindow window = Object.FindObjectsOfType<MenuIconWindow>().Single(w => w.is_open);
					Assert.Equal(tab == 3 ? "MaterialSelectWindow" : "MenuIconWindow", window.name.Replace("(Clone)", ""));
					if (tab == 0) Assert.NotNull(GameObject.Find("CostumeIcon_3"));
					GameSystem.instance.button_system.back_key.OnBackKeyEvent();
					Session.Wait(() => ctrl.StateIs<MemoriaTopState>());
				}

				Press("tab_button_4");
				Session.Wait(() => ctrl.StateIs<SelectSellEquipState>());
				Assert.Equal("PANEL", Object.FindObjectOfType<SellCount>().transform.parent.name);
			}
		}

		// Favourite: the lock button of the detail window that a picked memoria's info button opens marks the player's
		// own copy as locked on the server, and the button shows it locked.
		[Fact]
		public void TheDetailWindowsLockButtonLocksTheMemoria()
		{
			using (var session = new Session())
			{
				StartingInventory();
				MemoriaStateCtrl ctrl = MemoriaScreen();
				PowerupCostButton(ctrl);

				Press("InfoButton");
				Session.Wait(() => GameSystem.instance.button_system.state == ButtonState.Window);
				var window = Object.FindObjectOfType<EquipDetailWindow>();
				var lock_sprite = Session.Field<UISprite>(window, "favorite_button_");
				UICamera.Click(lock_sprite.gameObject);

				Session.Wait(() => GameSystem.instance.popup_system.is_popup_open);
				UserEquipParam costume = Session.user.costume_list.Single(eq => eq.instance_id == window.equip_param_.instance_id);
				Assert.True(costume.is_lock);
				Assert.Equal("memoria_button_lock_icon_on", lock_sprite.spriteName);
				var held = session.Stored("memoria/get_all_inventory").GetProperty("costumes").EnumerateArray().Single(c => c.GetProperty("instance_id").GetInt64() == costume.instance_id);
				Assert.Equal(costume.status, held.GetProperty("status").GetInt32());
			}
		}

		// The powerup tab's cost button lets the powerup run only while the stones held cover its cost: pushed with one
		// stone too few, the tab tells the player that stones are missing; shown again with the cost held, it runs.
		// (The master data's costumes rise to level 2, for 10 stones.)
		[Fact]
		public void PowerupIsRefusedWhenFewerStonesAreHeldThanItCosts()
		{
			using (var session = new Session())
			{
				StartingInventory();
				HoldStones(9);
				MemoriaStateCtrl ctrl = MemoriaScreen();
				ButtonObj cost = PowerupCostButton(ctrl);

				UICamera.Click(cost.gameObject);
				PopupParam shown = GameSystem.instance.popup_system.param_;
				Assert.Equal("memoria_cant_powerup", shown.header_text_key_);
				Assert.Equal("memoria_not_enough_powerup_stone", shown.popup_text_key_);

				Press("OkButton");
				Session.user.item_list.Single(item => item.id == (int)CommonCostUI.CostKind.StrengthenStone).item_count = 10;
				var tabs = Object.FindObjectOfType<TabManagerForSpawn>();
				UICamera.Click(Session.Field<List<TabButtonObj>>(tabs, "spawned_tab_buttons_")[0].gameObject);
				UICamera.Click(cost.gameObject);
				Session.Wait(() => ctrl.StateIs<MemoriaTrainingEffectState>());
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
			using (var session = new Session())
			{
				var master = new AllDictionary();
				master.weapon.Add(new DicWeapon { weapon_id = 30100001, element = (int)GameDefine.MASTER_ELEMENT.ELEMENT_FIRE });
				master.weapon.Add(new DicWeapon { weapon_id = 30100002, element = (int)GameDefine.MASTER_ELEMENT.ELEMENT_WATER });
				Session.Master(master);
				var weapons = new List<UserEquipParam>
				{
					new UserEquipParam { id = 30100002, instance_id = 1 },
					new UserEquipParam { id = 30100001, instance_id = 2 },
					new UserEquipParam { id = 30100002, instance_id = 3 },
				};
				var filter = Session.SceneObject<MenuWeaponFilterPopup>("WeaponFilter");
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
