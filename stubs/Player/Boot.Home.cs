// The engine's part in making the menus: the game-system prefab's Lua state scripts (from the repository's lua/
// folder) and what each menu scene joins.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Player
{
	public static partial class Boot
	{
		/// <summary>
		/// The game-system prefab's Lua files (LuaFileSystem.lua_data_list_): a group for each folder of lua/ (which
		/// Player.csproj copies beside the program), holding its files as text assets named without their extension, as
		/// the engine names them.
		/// </summary>
		static void SetLuaFiles(Component system)
		{
			LuaFileSystem files = ((GameSystem)system).lua_file_system;
			var list = (List<LuaFileSystem.LuaFileData>)FieldOf(files, "lua_data_list_").GetValue(files);
			string folder = Path.Combine(AppContext.BaseDirectory, "lua");
			if (Directory.Exists(folder))
				foreach (string group in Directory.GetDirectories(folder))
				{
					var data = new LuaFileSystem.LuaFileData { name = Path.GetFileName(group) };
					foreach (string file in Directory.GetFiles(group))
						data.lua_list.Add(new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) });
					list.Add(data);
				}
		}

		/// <summary>
		/// A menu scene's joins: the scene holds one state controller, on which its Lua runs (in the Home it is HomeMain's
		/// home_state_ctrl_, which HomeNextState drives, and menu_state_controller_); a MenuUIManager beside the state
		/// manager (the menus' prefab library); and its Lua settings: the Home's own state script, the menus' shared one. A home event prefab (of a HomeAdvMain,
		/// in the Home and the scenes that play its adventures) carries its Lua and scene controls beside its
		/// HomeEventCtrl, as HomeAdvMain.Start takes them, and the event's fields point at them. Made for each root object
		/// of a scene with the scene's other joins (Boot.MakeScenes), before any of its objects wakes.
		/// </summary>
		static void JoinMenuScene(GameObject root)
		{
			foreach (MenuMainBase main in root.GetComponentsInChildren<MenuMainBase>(true))
			{
				MenuStateCtrlManager manager = main.state_manager_;
				var home = main as HomeMain;
				if (home != null)
				{
					JoinField(manager, "main_state_controller_", home.home_state_ctrl_);
					JoinField(home, "menu_state_controller_", home.home_state_ctrl_);
				}
				if (manager.GetComponent<MenuUIManager>() == null)
					JoinField(EngineLoop.MakeComponent<MenuUIManager>(manager.gameObject), "main_", main);
				// the scene's serialized settings for its Lua: the group of scripts that its loader reads beside "menubase"
				// (asset_data_name_), and the script that its state controller starts from (start_state_, "group/name"): the
				// quest's result has a start of its own, with no name board or status bars
				string scripts = home != null ? "home" : "menu";
				FieldOf(main.lua_loader_, "asset_data_name_").SetValue(main.lua_loader_, scripts);
				FieldOf(manager.main_state_controller, "start_state_").SetValue(manager.main_state_controller, scripts + (main is QuestResultMain ? "/result" : "/top"));
			}
			foreach (HomeAdvMain adventure in root.GetComponentsInChildren<HomeAdvMain>(true))
			{
				var events = (HomeEventCtrl)FieldOf(adventure, "home_event_ctrl_prefab").GetValue(adventure);
				if (events == null || events.GetComponent<HomeEventLuaControl>() != null) continue;
				var lua = EngineLoop.MakeComponent<HomeEventLuaControl>(events.gameObject);
				EngineLoop.MakeComponent<HomeSceneCtrl>(events.gameObject);
				JoinField(events, "event_lua_", lua);
				JoinField(events, "event_lua_ctrl_", lua);
				JoinField((Component)FieldOf(events, "event_lua_load_ctrl_").GetValue(events), "event_lua_", lua);
			}
		}

		/// <summary>
		/// Points owner's field at value, as the scene points it there; the blank placeholder that the engine made for the
		/// field (an object named after it) is dropped.
		/// </summary>
		static void JoinField(Component owner, string field_name, Component value)
		{
			FieldInfo field = FieldOf(owner, field_name);
			var held = field.GetValue(owner) as Component;
			field.SetValue(owner, value);
			if (held != null && held != value && held.gameObject.name == field_name) UnityEngine.Object.DestroyImmediate(held.gameObject);
		}

		/// <summary>
		/// The field of that name of the owner's class or a base class.
		/// </summary>
		static FieldInfo FieldOf(object owner, string name)
		{
			const BindingFlags fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = owner.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo field = t.GetField(name, fields);
				if (field != null) return field;
			}
			throw new MissingFieldException(owner.GetType().Name, name);
		}
	}
}
