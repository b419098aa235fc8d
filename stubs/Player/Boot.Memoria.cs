// The engine's part in making the memoria screen: the prefabs that its code spawns by kind.
using System;
using System.Collections.Generic;
using UnityEngine;
using Common.UI;
using MenuMemoria;

namespace Player
{
	public static partial class Boot
	{
		/// <summary>
		/// The memoria screen's prefabs that its states spawn by kind (MemoriaMain.prefab_list_): the kind, the classes of
		/// the components on the prefab's root object, and whether it stays once spawned (never_despawn_: the icon list,
		/// which the powerup tab puts back in front when it goes back to it, MemoriaMain.ReOrderSelector).
		/// </summary>
		static readonly string[,] memoria_prefab_table_ =
		{
			{ "PowerupTab",				"Common.UI.TabManagerForSpawn",					"False" },
			{ "MenuIconWindow",			"MenuIconWindow",								"True" },
			{ "RaiseRackPage",			"MenuMemoria.MemoriaRaiseRackPage",				"False" },
			{ "AwakePage",				"MenuMemoria.MemoriaAwakePage",					"False" },
			{ "MaterialSelectWindow",	"MenuIconWindow",								"False" },
			{ "CostAmount",				"CostAmount",									"False" },
			{ "SaleValue",				"CostAmount",									"False" },
			{ "AwakePageTab",			"MenuMemoria.MemoriaInfoAwakeChangesTab",		"False" },
			{ "SellCount",				"SellCount",									"False" },
			{ "RaiseRackResult",		"MenuMemoria.MemoriaInfoRaiseRackResult",		"False" },
			{ "PowerupResult",			"MenuMemoria.MemoriaInfoPowerupResult",			"False" },
		};

		/// <summary>
		/// Fills a memoria screen's list of prefabs by kind (each an object outside the scene, made once) from
		/// memoria_prefab_table_; a kind of tab_table_ (held by MemoriaMain) holds its tabs' pages. Beside the prefabs that
		/// it spawns at its centre anchor, the scene holds the panel that the sell window's counts move into
		/// (SelectSellEquipState).
		/// </summary>
		static void SetMemoriaPrefabs(GameObject root)
		{
			foreach (MemoriaMain main in root.GetComponentsInChildren<MemoriaMain>(true))
			{
				var list = (List<MemoriaMain.MemoriaPrefab>)FieldOf(main, "prefab_list_").GetValue(main);
				if (list.Count != 0) continue;
				new GameObject("PANEL").transform.SetParent(main.prefab_manager_.GetAnchor(Anchor.Centor), false);
				for (int i = 0; i < memoria_prefab_table_.GetLength(0); ++i)
				{
					string kind = memoria_prefab_table_[i, 0];
					string path = "Prefabs/MenuMemoria.MemoriaMain/" + kind;
					GameObject prefab = Prefab(path, memoria_prefab_table_[i, 1], typeof(MemoriaMain));
					for (int tab = 0; tab < tab_table_.GetLength(0); ++tab)
						if (tab_table_[tab, 0] == "MenuMemoria.MemoriaMain" && tab_table_[tab, 1] == kind) SetTabs(prefab, path, tab_table_[tab, 2], tab_table_[tab, 3]);
					list.Add(new MemoriaMain.MemoriaPrefab
					{
						kind_ = (MemoriaMain.MemoriaPrefabKind)Enum.Parse(typeof(MemoriaMain.MemoriaPrefabKind), kind),
						prefab_ = prefab.transform,
						never_despawn_ = bool.Parse(memoria_prefab_table_[i, 2]),
					});
				}
			}
		}

		/// <summary>
		/// The panels that a memoria page or panel nests (MemoriaInfoBase.nested_prefab_list_), which it makes at its wake,
		/// each from its prefab under a place of its own: the page's class and its panels' classes, in order.
		/// </summary>
		static readonly string[,] memoria_panel_table_ =
		{
			{ "MenuMemoria.MemoriaRaiseRackPage",		"MenuMemoria.MemoriaInfoLevel MenuMemoria.MemoriaInfoRack MenuMemoria.MemoriaInfoRaiseRackCost" },	// the limit break's level, rack and material
			{ "MenuMemoria.MemoriaAwakePage",			"MenuMemoria.MemoriaInfoAwakeCostRoot" },	// the awakening's materials,
			{ "MenuMemoria.MemoriaInfoAwakeCostRoot",	"MenuMemoria.MemoriaInfoAwakeCost MenuMemoria.MemoriaInfoAwakeCost MenuMemoria.MemoriaInfoAwakeCost MenuMemoria.MemoriaInfoAwakeCost" },	// a slot for each of four
			{ "MenuMemoria.MemoriaEvolutionPage",		"MemoriaInfoEvolutionChanges" },	// the evolution's changes,
			{ "MemoriaInfoEvolutionChanges",			"MenuMemoria.MemoriaInfoEvolutionCost MenuMemoria.MemoriaInfoEvolutionCost MenuMemoria.MemoriaInfoEvolutionCost MenuMemoria.MemoriaInfoEvolutionCost" },	// with its four costs
		};

		/// <summary>
		/// Fills the nested panels of memoria_panel_table_ (a prefab of each class, made once) with their places.
		/// </summary>
		static void SetMemoriaPanels(GameObject root)
		{
			foreach (MemoriaInfoBase page in root.GetComponentsInChildren<MemoriaInfoBase>(true))
				for (int i = 0; i < memoria_panel_table_.GetLength(0); ++i)
				{
					var list = (List<MemoriaInfoBase.NestedUI>)FieldOf(page, "nested_prefab_list_").GetValue(page);
					if (page.GetType() != GameType(memoria_panel_table_[i, 0]) || list.Count != 0) continue;
					string[] classes = memoria_panel_table_[i, 1].Split(' ');
					for (int panel = 0; panel < classes.Length; ++panel)
					{
						var place = new GameObject("nested_prefab_list_" + panel);
						place.transform.SetParent(page.transform, false);
						GameObject prefab = Prefab("Prefabs/" + memoria_panel_table_[i, 0] + "/" + classes[panel], classes[panel]);
						list.Add(new MemoriaInfoBase.NestedUI { instance_parent = place.transform, prefab_ = prefab.GetComponent<MemoriaInfoBase>() });
					}
				}
		}

		/// <summary>
		/// An icon list as its prefab holds it (an EndlessScrollView, the matrix of icons beside it): the view's own
		/// content, whose element controller spawns the rows into the endless scroll on its object (own_object_table_),
		/// which the view and the matrix move and update, and which the matrix fills with its rows; a view that the engine
		/// stand-in pointed at another list's controller (the one of its class in the prefab) gets one of its own.
		/// </summary>
		static void SetIconLists(GameObject root)
		{
			foreach (EndlessScrollView view in root.GetComponentsInChildren<EndlessScrollView>(true))
			{
				var controller = (EndlessScrollElementController)FieldOf(view, "controller_").GetValue(view);
				if (controller == null || controller.transform.parent != view.transform)
				{
					var content = new GameObject("controller_");
					content.transform.SetParent(view.transform, false);
					controller = EngineLoop.MakeComponent<EndlessScrollElementController>(content);
					FieldOf(view, "controller_").SetValue(view, controller);
				}
				var scroll = controller.GetComponent<EndlessScroll>();
				JoinField(view, "endless_scroll_", scroll);
				foreach (MonoBehaviour matrix in view.GetComponents<MonoBehaviour>())
					for (Type t = matrix.GetType(); t != null; t = t.BaseType)
						if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(MatrixScroll<,>))
						{
							JoinField(matrix, "endless_scroll_", scroll);
							FieldOf(matrix, "line_controller_").SetValue(matrix, controller);
							// its rows are made by the matrix's start (MatrixScroll.Initialize)
							if (controller.object_to_spawn_ != null && controller.object_to_spawn_.name == "object_to_spawn_") UnityEngine.Object.DestroyImmediate(controller.object_to_spawn_);
							controller.object_to_spawn_ = null;
						}
			}
		}

		/// <summary>
		/// A menu icon (MenuIconBase) as its prefab holds it: its select unit on its own object (an icon list takes the icon
		/// beside the unit that a touch picked, MenuIconWindow.PushIconCallBack), which the icon's button picks (PushIcon),
		/// and the drag of the list that it sits in, which takes the icon's button state (SetButtonState).
		/// </summary>
		static void SetIcons(GameObject root)
		{
			foreach (MenuIconBase icon in root.GetComponentsInChildren<MenuIconBase>(true))
			{
				if (icon == null || icon.GetComponent<ButtonObj>() != null) continue;
				EngineLoop.MakeComponent<MenuDragScrollView>(icon.gameObject);
				var unit = icon.GetComponent<MenuSelectUnit>() ?? EngineLoop.MakeComponent<MenuSelectUnit>(icon.gameObject);
				JoinField(icon, "select_unit_", unit);
				JoinField(unit, "icon_base_", icon);
				var button = EngineLoop.MakeComponent<ButtonObj>(icon.gameObject);
				UnityEngine.Object.DestroyImmediate(button.target_);
				button.target_ = icon.gameObject;
				button.functionName_ = "PushIcon";
			}
		}
	}
}
