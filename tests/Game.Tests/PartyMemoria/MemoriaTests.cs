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
		static void HoldStones(int count)
		{
			Session.user.item_list.Add(new UserItemParam { id = (int)CommonCostUI.CostKind.StrengthenStone, item_count = count });
		}

		static UserItemParam Stones()
		{
			return Session.user.item_list.Single(item => item.id == (int)CommonCostUI.CostKind.StrengthenStone);
		}

		// A new account's memoria and items, the server's starting inventory, with the resource server's data, as the
		// game has them once it has fetched them in the Home; the contents that the Home's information opens (none).
		static void StartingInventory()
		{
			Scenes.HomeData();
			var info = new homeGetInfoAPI();
			info.Request();
			Session.Wait(() => info.is_end);
		}

		static void Press(string name)
		{
			UICamera.Click(GameObject.Find(name));
			EngineLoop.RunFrames(10);
		}

		// An icon of the window (MenuIconWindow, MaterialSelectWindow) that is open.
		static void PressIcon(string window, string icon)
		{
			UICamera.Click(Object.FindObjectsOfType<MenuIconBase>().Single(one => one.name == icon && one.GetComponentInParent<MenuIconWindow>().name == window + "(Clone)").gameObject);
			EngineLoop.RunFrames(10);
		}

		// The touch that ends a memoria effect.
		static void Tap()
		{
			Press("fade_prefab_(Clone)/collider_");
		}

		// The icon list that the memoria top's powerup tab opens.
		static void OpenIconList()
		{
			Press("tab_button_0");
			Session.Wait(() => GameSystem.instance.button_system.state == ButtonState.Popup);
		}

		// The memoria screen's powerup tab over the new account's first costume, picked in the icon list that the tab
		// opens: the page's cost button of one level.
		static ButtonObj PowerupCostButton(MemoriaStateCtrl ctrl)
		{
			OpenIconList();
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

		// A powerup of one level paid with the new account's stones: its result ends on a tap, and the next fetch, as the
		// Home makes it, holds the costume a level higher and the stones fewer.
		[Fact]
		public void APowerupIsPaidWithTheStartingStonesAndEndsOnATap()
		{
			using (var session = new Session())
			{
				StartingInventory();
				MemoriaStateCtrl ctrl = MemoriaScreen();
				ButtonObj cost = PowerupCostButton(ctrl);

				UICamera.Click(cost.gameObject);
				Session.Wait(() => ctrl.StateIs<MemoriaTrainingEffectState>());
				Tap();
				Session.Wait(() => ctrl.StateIs<PowerupTabState>());

				Scenes.HomeData();
				Assert.Equal(2, Session.user.costume_list.Single(eq => eq.instance_id == 1).level);
				Assert.Equal(10, Stones().item_count);
			}
		}

		// The evolution page of a costume at its highest level shows its cost, and its button evolves it on the server:
		// a rarity higher, at level 1; the effect's tap leads back to the page, which shows the next evolution and its
		// cost over the stones left (none: in red).
		[Fact]
		public void TheEvolutionPagesButtonEvolvesTheCostume()
		{
			using (var session = new Session())
			{
				StartingInventory();
				MemoriaStateCtrl ctrl = MemoriaScreen();
				UICamera.Click(PowerupCostButton(ctrl).gameObject);
				Session.Wait(() => ctrl.StateIs<MemoriaTrainingEffectState>());
				Tap();
				Session.Wait(() => ctrl.StateIs<PowerupTabState>());

				Press("evolution_tab(Clone)");
				Assert.Equal("10/10", GameObject.Find("nested_prefab_list_0/MenuMemoria.MemoriaInfoEvolutionCost(Clone)/amount_label_").GetComponent<UILabel>().text);
				Press("page1(Clone)/button_parent_/button_prefab_(Clone)/button_obj_");
				Session.Wait(() => ctrl.StateIs<MemoriaEvolutionEffectState>());
				Tap();
				Session.Wait(() => ctrl.StateIs<PowerupTabState>());

				UserEquipParam costume = Session.user.costume_list.Single(eq => eq.instance_id == 1);
				Assert.Equal(new[] { 2, 1 }, new[] { costume.rare, costume.level });
				Assert.Equal(new[] { "3", "2" }, new[] { "rarity_after_", "max_level_after_" }.Select(label => GameObject.Find(label).GetComponent<UILabel>().text));
				Assert.Equal("[FF1F1FFF]0[-]/10", GameObject.Find("nested_prefab_list_0/MenuMemoria.MemoriaInfoEvolutionCost(Clone)/amount_label_").GetComponent<UILabel>().text);
			}
		}

		// The limit break's page shows the weapon's rack and its material's slot, whose icon opens the material select;
		// with a copy of the weapon picked, its button raises the rack on the server, which takes the copy.
		[Fact]
		public void TheLimitBreakPagesButtonTakesThePickedMaterial()
		{
			using (var session = new Session())
			{
				StartingInventory();
				MemoriaStateCtrl ctrl = MemoriaScreen();
				Press("tab_button_2");
				Session.Wait(() => GameSystem.instance.button_system.state == ButtonState.Popup);
				Press("weapon_button_");
				PressIcon("MenuIconWindow", "WeaponIcon_0");
				Session.Wait(() => ctrl.StateIs<RaiseRackState>());
				Assert.Equal("2/10", GameObject.Find("rack_after_label_").GetComponent<UILabel>().text);

				Press("icon_parents_0/common_icon_prefab_(Clone)/button_obj_");
				Session.Wait(() => ctrl.StateIs<SelectRaiseRackMaterialState>() && GameSystem.instance.button_system.state == ButtonState.Popup);
				PressIcon("MaterialSelectWindow", "WeaponIcon_1");
				Session.Wait(() => ctrl.StateIs<RaiseRackState>());
				Press("execute_button_prefab_(Clone)/button_obj_");
				Session.Wait(() => ctrl.StateIs<MemoriaSkillEffectState>());
				Tap();
				Session.Wait(() => ctrl.StateIs<RaiseRackState>());

				Assert.Equal(2, Session.user.weapon_list.Single(eq => eq.instance_id == 5).rack);
				Assert.Equal(3, Session.user.weapon_list.Count);
			}
		}

		// The awakening's select lists no costume (none can be awakened or is awakened); its page refuses to run with its
		// material slot empty (the popup that the code names); with a copy of the weapon picked in the slot, its button
		// awakens the weapon on the server, which takes the copy.
		[Fact]
		public void TheAwakeningPagesButtonNeedsItsMaterial()
		{
			using (var session = new Session())
			{
				StartingInventory();
				MemoriaStateCtrl ctrl = MemoriaScreen();
				Press("tab_button_3");
				Session.Wait(() => GameSystem.instance.button_system.state == ButtonState.Popup);
				Assert.Null(GameObject.Find("CostumeIcon_0"));
				Press("weapon_button_");
				PressIcon("MaterialSelectWindow", "WeaponIcon_0");
				Session.Wait(() => ctrl.StateIs<MemoriaAwakeState>());

				Press("button_parent_/button_prefab_(Clone)/button_obj_");
				Assert.Equal("memoria_not_enough_material", GameSystem.instance.popup_system.param_.popup_text_key_);
				Press("OkButton");
				Press("nested_prefab_list_0/MenuMemoria.MemoriaInfoAwakeCost(Clone)/detail_window_generator_/button_obj_");
				Session.Wait(() => ctrl.StateIs<SelectAwakeMaterialState>() && GameSystem.instance.button_system.state == ButtonState.Popup);
				PressIcon("MaterialSelectWindow", "WeaponIcon_1");
				Session.Wait(() => ctrl.StateIs<MemoriaAwakeState>());
				Press("button_parent_/button_prefab_(Clone)/button_obj_");
				Session.Wait(() => ctrl.StateIs<MemoriaArosalEffectState>());
				Tap();
				Session.Wait(() => ctrl.StateIs<SelectAwakeEquipState>());

				Assert.Equal(30000021, Session.user.weapon_list.Single(eq => eq.instance_id == 5).id);
				Assert.Equal(3, Session.user.weapon_list.Count);
			}
		}

		// A sale: the sell window shows the picked costume's value, its OK opens the confirmation, whose OK sells it on the
		// server; the costume is gone from the player's memoria and from the list.
		[Fact]
		public void TheSalesConfirmationSellsThePickedCostume()
		{
			using (var session = new Session())
			{
				StartingInventory();
				MemoriaStateCtrl ctrl = MemoriaScreen();
				Press("tab_button_4");
				Session.Wait(() => ctrl.StateIs<SelectSellEquipState>() && GameSystem.instance.button_system.state == ButtonState.Popup);
				PressIcon("MenuIconWindow", "CostumeIcon_3");
				Assert.Equal("1", GameObject.Find("SaleValue(Clone)/label_").GetComponent<UILabel>().text);

				Press("MenuIconWindow(Clone)/ok_button_");
				Session.Wait(() => ctrl.StateIs<MemoriaDismantleState>());
				Press("button_list_1/exe_button_sprite_");
				Session.Wait(() => ctrl.StateIs<SelectSellEquipState>() && Session.user.costume_list.Count == 3);

				Assert.DoesNotContain(Session.user.costume_list, eq => eq.instance_id == 4);
				Assert.Null(GameObject.Find("CostumeIcon_3"));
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
				Stones().item_count = 9;
				MemoriaStateCtrl ctrl = MemoriaScreen();
				ButtonObj cost = PowerupCostButton(ctrl);

				UICamera.Click(cost.gameObject);
				PopupParam shown = GameSystem.instance.popup_system.param_;
				Assert.Equal("memoria_cant_powerup", shown.header_text_key_);
				Assert.Equal("memoria_not_enough_powerup_stone", shown.popup_text_key_);

				Press("OkButton");
				Stones().item_count = 10;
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

		// The icon list that the powerup tab opens: its weapon tab lists the new account's four weapons in place of the
		// costumes.
		[Fact]
		public void TheListsWeaponTabListsTheWeapons()
		{
			using (var session = new Session())
			{
				StartingInventory();
				MemoriaScreen();
				OpenIconList();

				Press("weapon_button_");

				Assert.NotNull(GameObject.Find("WeaponIcon_3"));
				Assert.Null(GameObject.Find("CostumeIcon_0"));
			}
		}

		// The sort popup's key reorders the list when it closes: by rarity an evolved costume comes first, by level the
		// one powered up.
		[Fact]
		public void ASortKeyReordersTheListOnTheSortPopupsOk()
		{
			using (var session = new Session())
			{
				StartingInventory();
				List<UserEquipParam> costumes = Session.user.costume_list;
				costumes[3].rare = 2;
				costumes[0].level = 2;
				MemoriaScreen();
				OpenIconList();
				System.Func<UserEquipParam> first = () => GameObject.Find("CostumeIcon_0").GetComponent<MenuIconBase>().GetEquipData();
				Assert.Same(costumes[3], first());

				Press("sort_button");
				Press("lv_button");
				Press("sort_popup_prefab_(Clone)/OkButton");

				Session.Wait(() => first() == costumes[0]);
			}
		}

		// The weapon filter keeps the weapons of the pushed element (the new account's are fire) until its clear; the
		// costume filter keeps the costumes of the pushed character until its clear icon.
		[Fact]
		public void AFilterKeepsItsElementOrCharacterUntilCleared()
		{
			using (var session = new Session())
			{
				StartingInventory();
				MemoriaScreen();
				OpenIconList();

				Press("icon_prefab_(Clone)");
				Assert.NotNull(GameObject.Find("CostumeIcon_0"));
				Assert.Null(GameObject.Find("CostumeIcon_1"));
				Press("filter_clear_icon_prefab_(Clone)");
				Assert.NotNull(GameObject.Find("CostumeIcon_3"));

				Press("weapon_button_");
				Press("fire_button");
				Assert.NotNull(GameObject.Find("WeaponIcon_3"));
				Press("water_button");
				Assert.Null(GameObject.Find("WeaponIcon_0"));
				Press("filter_popup_/filter_clear_icon_");
				Assert.NotNull(GameObject.Find("WeaponIcon_3"));
			}
		}
	}
}
