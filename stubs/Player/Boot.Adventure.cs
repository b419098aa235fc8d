// The engine's part in making the adventure: what the adventure's prefabs hold beyond their blank placeholders.
using UnityEngine;

namespace Player
{
	public static partial class Boot
	{
		/// <summary>
		/// The adventure prefab that the SceneState makes (AdventureMain driven by AdventureStateCtrl), its message
		/// control holding the message window's prefabs (prefab_table_); the menu's prefab, and the battle's, hold their
		/// body's sprite, which the menu greys while the newbie tutorial runs (QuestMenu.DisableMenuButton).
		/// </summary>
		static void SetAdventurePrefabs(Component system)
		{
			Prefab("Prefabs/SceneState/prefab_adventure_main_", "AdventureMain AdventureStateCtrl", typeof(SceneState));
			foreach (Transform menu in new[] { Resources.Load<GameObject>("Prefabs/MessageCtrl/prefab_menu_button_").transform, Resources.Load<Transform>("Prefabs/Battle/UI/QuestMenu") })
			{
				if (menu.Find("body") != null) continue;
				var body = new GameObject("body");
				body.transform.SetParent(menu, false);
				new GameObject("sprite").transform.SetParent(body.transform, false);
			}
		}
	}
}
