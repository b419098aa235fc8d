// The engine's part in making the adventure: what the adventure's prefabs hold beyond their blank placeholders.
using System.Reflection;
using UnityEngine;

namespace Player
{
	public static partial class Boot
	{
		/// <summary>
		/// The prefabs that the message control of the adventure's prefab holds, which its start (MessageCtrl.init)
		/// spawns and takes a component from, where the adventure goes on with it (the menu, and the skip button that
		/// its opening shows, MessageCtrl.UIopen): the field and the class of the component on the prefab's root object.
		/// </summary>
		static readonly (string field, string component)[] message_prefabs_ =
		{
			("prefab_menu_button_",			"QuestMenu"),
			("prefab_message_button_skip_",	"MessageButton"),
		};

		/// <summary>
		/// The adventure prefab that the SceneState makes (AdventureMain driven by AdventureStateCtrl), its message
		/// control holding the prefabs of message_prefabs_ (each an object outside the scene, in place of the field's
		/// blank placeholder); the menu's prefab holds its body's sprite, which the menu greys while the newbie tutorial
		/// runs (QuestMenu.DisableMenuButton).
		/// </summary>
		static void SetAdventurePrefabs(Component system)
		{
			GameObject adventure = Prefab("Prefabs/SceneState/prefab_adventure_main_", "AdventureMain AdventureStateCtrl", typeof(SceneState));
			foreach (MessageCtrl message in adventure.GetComponentsInChildren<MessageCtrl>(true))
				foreach (var (field_name, component) in message_prefabs_)
				{
					FieldInfo field = FieldOf(message, field_name);
					var placeholder = (GameObject)field.GetValue(message);
					if (placeholder != null && placeholder.name == field_name) Object.DestroyImmediate(placeholder);
					field.SetValue(message, Prefab("Prefabs/MessageCtrl/" + field_name, component));
				}
			Transform menu = Resources.Load<GameObject>("Prefabs/MessageCtrl/prefab_menu_button_").transform;
			if (menu.Find("body") == null)
			{
				var body = new GameObject("body");
				body.transform.SetParent(menu, false);
				new GameObject("sprite").transform.SetParent(body.transform, false);
			}
		}
	}
}
