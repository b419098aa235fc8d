// The engine's part in making the battle: what the battle's prefabs hold beyond their blank placeholders.
using System;
using System.Collections;
using UnityEngine;

namespace Player
{
	public static partial class Boot
	{
		/// <summary>
		/// The battle UI's overlays (BattleUIControl loads each from Resources by the path that the prefab sets in its
		/// field and takes the component that its callback casts to): the field and the overlay's class.
		/// </summary>
		static readonly (string field, string overlay)[] battle_overlays_ =
		{
			("menu_control_path",				"QuestMenu"),
			("order_icon_maanager_path",		"Battle.UI.BattleOrderIconManager"),
			("tresure_info_path",				"BattlUITresureBoxInfo"),
			("speed_control_path",				"BattleSpeedControl"),
			("damage_sprite_manager_path",		"DamageSpriteManager"),
			("wave_info_path",					"BattlUIWaveInfo"),
			("buff_name_sprite_manager_path",	"BuffNameSpriteManager"),
			("anime_contrrol_path",				"BattleAnimeControl"),
			("skill_name_manager_path",			"SkillNameManager"),
			("unison_attack_line_path",			"UnisonAttackLineController"),
			("passive_start_effect_path",		"PassiveStartEffectController"),
			("battle_log_manager_path",			"BattleLogManager"),
			("friends_status_info_path",		"BattleUIFriendsStatusInfo"),
			("command_battle_menu_path",		"CommandBattleMenuManager"),
			("nav_bar_path",					"BattleNavBarController"),
			("skill_information_path",			"BattleSkillInformation"),
			("chain_bonus_control_path",		"BattleChainBonusController"),
			("hit_count_control_path",			"BattlUIHitCountManager"),
			("kizuna_gauge_path",				"KizunaGaugeController"),
			("kizuna_gauge_enemy_path",			"KizunaGaugeControllerEnemy"),
			("commandbattle_playerselect_path",	"CommandBattlePlayerSelect"),
		};

		/// <summary>
		/// The prefabs that a battle prefab's object holds in a field, where the battle takes a component from the prefab:
		/// the object's class, its field, and the class of the component on the prefab's root object.
		/// </summary>
		static readonly (string holder, string field, string component)[] battle_prefabs_ =
		{
			("BattleResourcesLoader",	"characterControlPrefab",	"CharacterControl"),
			("BattleStateManager",		"PrefHPGauge",				"HPGaugeControl"),
			("BattleStateManager",		"PrefHPGaugeBoss",			"HPGaugeControl"),
			("BattleSkillInformation",	"window_prefab_",			"SkillInformationWindow"),
			("HPGaugeControl",			"CriticallabelPref",		"Battle.UI.BattlUIActionLabel"),
			("Battle.UI.BattleOrderIconManager",	"icon_prefab",		"Battle.UI.BattleOrderIcon"),
			("Common.UI.EndlessScrollElementController",	"object_to_spawn_",	"CommandBattleButtonControl"),	// the command menu's buttons
			("DamageSpriteManager",		"damagePrefab_",			"Battle.UI.BattlUIDamageLabel"),
			("DamageSpriteManager",		"missPrefab_",				"Battle.UI.BattlUIDamageLabel"),
			("TargetMarkerManager",		"MarkerCircleActive",		"UnityEngine.Transform, UnityEngine"),	// the target's circles, kept by name in the
			("TargetMarkerManager",		"MarkerCircleDeactive",		"UnityEngine.Transform, UnityEngine"),	// battles' effect pool
		};

		/// <summary>
		/// The prefabs under Resources that the battle loads by path: the path, and the class of the component on the
		/// prefab's root object.
		/// </summary>
		static readonly (string path, string component)[] battle_resource_prefabs_ =
		{
			("Prefabs/Battle/BlobShadow",	"ShadowContorol"),
		};

		/// <summary>
		/// The lists that a battle prefab's object holds, where the battle reads them by index: the object's class, its
		/// field, and how many (each an object under the holder, carrying the list's component type).
		/// </summary>
		static readonly (string holder, string field, int count)[] battle_lists_ =
		{
			("BattlUITresureBoxInfo",	"treasure_item_body",	4),	// one for each BATTLE_UI_TREASURE
			("BattlUITresureBoxInfo",	"treasure_item_label",	4),
			("BattlUITresureBoxInfo",	"get_effect_prefab",	4),
			("HPGaugeControl",			"extra_label_parent",	1),
		};

		/// <summary>
		/// The plain values that a battle prefab sets in a field: the object's class, its field, and the value.
		/// </summary>
		static readonly (string holder, string field, string value)[] battle_values_ =
		{
			("Common.UI.EndlessScrollElementController",	"num_spawn_max_",	"6"),	// the command menu's buttons: those of an attack and a skill, and more
		};

		/// <summary>
		/// The components that a battle prefab's object holds on the object of one of its fields, beyond the field's own
		/// type: the object's class, its field, and the component's class.
		/// </summary>
		static readonly (string holder, string field, string component)[] battle_parts_ =
		{
			("ShadowContorol",		"shadow_trs_",					"UnityEngine.MeshRenderer, UnityEngine"),
			("BattleAnimeControl",	"battle_start_anime_prefab_",	"UnityEngine.Animator, UnityEngine"),
			("BattleAnimeControl",	"battle_result_win_prefab_",	"UnityEngine.Animator, UnityEngine"),
			("BattleAnimeControl",	"battle_result_lose_prefab_",	"UnityEngine.Animator, UnityEngine"),
		};

		/// <summary>
		/// The parameter assets (ScriptableObject) that a battle prefab's object holds in a field, blank: the object's
		/// class and the field.
		/// </summary>
		static readonly (string holder, string field)[] battle_assets_ =
		{
			("UnisonAttackStateManager",	"unison_motion_param_"),
			("BattleDebugSystem",			"condition_param_"),
			("BattleUIControl",				"color_pallet"),
			("Battle.UI.BattlUIDamageLabel",	"color_pallet"),
		};

		/// <summary>
		/// What the battle's prefabs hold: the battle prefab that the quest's SceneState makes, its UI (under Resources)
		/// with the overlays, and the prefabs that they load; and the battle voices of the game-system prefab's resource
		/// data (ResourcesDataBattleVoicesParam.list_: one set, with a list of voices, none, for each kind of
		/// BattleVoiceManager.SOUNDTYPE but the first, none).
		/// </summary>
		static void SetBattlePrefabs(Component system)
		{
			var ui = Resources.Load<BattleUIControl>("Prefabs/Battle/BattleUIControl");
			SetAnchors(ui.gameObject);
			SetBattleContents(ui.gameObject);
			foreach (var (field, overlay) in battle_overlays_)
			{
				string path = "Prefabs/Battle/UI/" + GameType(overlay).Name;
				FieldOf(ui, field).SetValue(ui, path);
				BattlePrefab(Resources.Load<Transform>(path).gameObject, overlay);
			}
			foreach (var (path, component) in battle_resource_prefabs_) BattlePrefab(Resources.Load<GameObject>(path), component);
			SetCommandMenu(Resources.Load<Transform>("Prefabs/Battle/UI/CommandBattleMenuManager").GetComponent<CommandBattleMenuManager>());

			SetEffects(Resources.Load<EffectsParam>("ScriptableObjects/Battle/Effect/EffectsParam"), "Prefabs/Battle/Effect/");
			SetEffects(Resources.Load<AttributeAttackEffects>("ScriptableObjects/Battle/Effect/AttributeAttackEffects"), "Prefabs/Battle/Effect/");

			GameObject battle = Prefab("Prefabs/SceneState/prefab_battle_main_", "BattleMain");
			foreach (BattleModelRoot root in battle.GetComponentsInChildren<BattleModelRoot>(true)) SetModelRoot(root);
			SetBattleContents(battle);

			var voices = new BattleVoicesParam();
			for (int i = 1; i < (int)BattleVoiceManager.SOUNDTYPE.BATTLE_VOICE_NUM_MAX; ++i) voices.sound_type_list.Add(new SoundIdList());
			ResourcesDataSystem resources = ((GameSystem)system).data_system.resources_data_system;
			((ResourcesDataBattleVoicesParam)FieldOf(resources, "battle_voice_param_").GetValue(resources)).list_.Add(voices);
		}

		/// <summary>
		/// A battle prefab carrying that component (made once): outside the scene, it refers to no object of the battle
		/// scene (the battle hands those to it at run time); it holds its contents, and is joined as a scene is.
		/// </summary>
		static GameObject BattlePrefab(GameObject prefab, string component)
		{
			if (prefab.GetComponent(GameType(component)) != null) return prefab;
			EngineLoop.MakeComponent(prefab, GameType(component));
			foreach (MonoBehaviour held in prefab.GetComponentsInChildren<MonoBehaviour>(true))
				if (held != null && (held is BattleMain || held is BattleStateManager || held is BattleUIControl))
					UnityEngine.Object.DestroyImmediate(held.gameObject);
			SetBattleContents(prefab);
			Join(prefab);
			return prefab;
		}

		/// <summary>
		/// The contents of the tables above, under root.
		/// </summary>
		static void SetBattleContents(GameObject root)
		{
			foreach (Component owner in root.GetComponentsInChildren<Component>(true))
			{
				foreach (var (holder, field_name, component) in battle_prefabs_)
				{
					if (!GameType(holder).IsInstanceOfType(owner)) continue;
					var field = FieldOf(owner, field_name);
					var held = field.GetValue(owner) as UnityEngine.Object;
					GameObject prefab = BattlePrefab(Resources.Load<GameObject>("Prefabs/" + holder + "/" + field_name), component);
					field.SetValue(owner, field.FieldType == typeof(GameObject) ? prefab : (object)prefab.GetComponent(field.FieldType));
					GameObject placeholder = held is Component c ? c.gameObject : held as GameObject;
					if (placeholder != null && placeholder.name == field_name) UnityEngine.Object.DestroyImmediate(placeholder);
				}
				foreach (var (holder, field_name, count) in battle_lists_)
				{
					if (!GameType(holder).IsInstanceOfType(owner)) continue;
					var list = (IList)FieldOf(owner, field_name).GetValue(owner);
					Type element = list.GetType().GetGenericArguments()[0];
					for (int i = list.Count; i < count; ++i)
					{
						var made = new GameObject(field_name + i);
						made.transform.SetParent(owner.transform, false);
						list.Add(element == typeof(GameObject) ? (object)made : made.GetComponent(element) ?? EngineLoop.MakeComponent(made, element));
					}
				}
				foreach (var (holder, field_name, component) in battle_parts_)
				{
					if (!GameType(holder).IsInstanceOfType(owner)) continue;
					object held = FieldOf(owner, field_name).GetValue(owner);
					GameObject part = held is Component c ? c.gameObject : (GameObject)held;
					if (part.GetComponent(GameType(component)) == null) EngineLoop.MakeComponent(part, GameType(component));
				}
				foreach (var (holder, field_name, value) in battle_values_)
					if (GameType(holder).IsInstanceOfType(owner))
						FieldOf(owner, field_name).SetValue(owner, Convert.ChangeType(value, FieldOf(owner, field_name).FieldType));
				foreach (var (holder, field_name) in battle_assets_)
					if (GameType(holder).IsInstanceOfType(owner) && FieldOf(owner, field_name).GetValue(owner) == null)
						FieldOf(owner, field_name).SetValue(owner, ScriptableObject.CreateInstance(FieldOf(owner, field_name).FieldType));
			}
		}

		/// <summary>
		/// The effect prefabs of an effect table that the battle loads from Resources (BattleEffectControl), each blank,
		/// carrying the component that the table holds it by; a group of them (AttributeEffect) likewise.
		/// </summary>
		static void SetEffects(object table, string path)
		{
			foreach (var field in table.GetType().GetFields())
			{
				Type type = field.FieldType;
				if (field.GetValue(table) as UnityEngine.Object != null) continue;
				if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
				{
					GameObject prefab = Resources.Load<GameObject>(path + field.Name);
					field.SetValue(table, type == typeof(GameObject) ? prefab : (object)(prefab.GetComponent(type) ?? EngineLoop.MakeComponent(prefab, type)));
				}
				else if (type == typeof(AttributeEffect))
				{
					var group = field.GetValue(table) ?? new AttributeEffect();
					SetEffects(group, path + field.Name + "/");
					field.SetValue(table, group);
				}
			}
		}

		/// <summary>
		/// The command menu's list of buttons: one object in its scroll view (its endless scroll, which the list's
		/// controller fills, and its centring), which the menu's hover watch follows.
		/// </summary>
		static void SetCommandMenu(CommandBattleMenuManager menu)
		{
			var view = (EndlessScrollView)FieldOf(menu, "scrol_view_").GetValue(menu);
			var list = (Common.UI.EndlessScrollElementController)FieldOf(menu, "scroll_element_ctrl_").GetValue(menu);
			if (list.GetComponent<UICenterOnChild>() != null) return;
			list.transform.SetParent(view.transform, false);
			if (view.GetComponent<UIPanel>() == null) EngineLoop.MakeComponent<UIPanel>(view.gameObject);
			var scroll = list.GetComponent<Common.UI.EndlessScroll>();
			var centring = EngineLoop.MakeComponent<UICenterOnChild>(list.gameObject);
			JoinField(menu, "endless_scroll_", scroll);
			JoinField(menu, "centor_on_child_", centring);
			var hover = (GetHoveredObject)FieldOf(menu, "hovered_obj_").GetValue(menu);
			JoinField(hover, "scroll_view", view);
			JoinField(hover, "centor_on_child_", centring);
			// a button takes its touch on its own collider and sends it to its OnTap
			GameObject button = list.object_to_spawn_;
			var control = button.GetComponent<CommandBattleButtonControl>();
			JoinField(control, "collider_", EngineLoop.MakeComponent<BoxCollider>(button));
			var sender = EngineLoop.MakeComponent<UIButtonMessage>(button);
			sender.target = button;
			sender.functionName = "OnTap";
		}

		/// <summary>
		/// The battle's model root: an anchor and a root for each side (the players', then the enemies'), and a place for
		/// each member of a side of one to four (BattlRootParams, indexed by the side's count less one), all at the
		/// anchor.
		/// </summary>
		static void SetModelRoot(BattleModelRoot root)
		{
			foreach (string field_name in new[] { "model_anchors_", "model_roots_" })
			{
				var sides = (Transform[])FieldOf(root, field_name).GetValue(root);
				for (int i = 0; i < sides.Length; ++i)
				{
					sides[i] = new GameObject(field_name + i).transform;
					sides[i].SetParent(root.transform, false);
				}
			}
			foreach (var places in new[] { root.root_param_.player_positions, root.root_param_.enemy_positions, root.root_param_.enemy_positions_LL })
				for (int count = 1; count <= 4; ++count)
					places.Add(new BattlRootParams.positions { position = new Vector3[count] });
		}
	}
}
