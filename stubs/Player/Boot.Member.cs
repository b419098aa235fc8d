// The engine's part in making the member screens: the buttons that the profile scene holds.
using UnityEngine;

namespace Player
{
	public static partial class Boot
	{
		/// <summary>
		/// A scene's buttons that carry a component of the game's which takes their click (a message to their own object):
		/// the class of the scene object that they sit under, the button's name (which the component may read), the
		/// component's class, and the message.
		/// </summary>
		static readonly string[,] scene_button_table_ =
		{
			{ "ProfileMain",	"AvaterButton",		"ProfileButton",	"OnPushButton" },
			{ "ProfileMain",	"EpisodeButton",	"ProfileButton",	"OnPushButton" },
			{ "ProfileMain",	"PresentButton",	"ProfileButton",	"OnPushButton" },
		};

		/// <summary>
		/// Makes the buttons of scene_button_table_ under the scene objects of their classes.
		/// </summary>
		static void SetSceneButtons(GameObject root)
		{
			foreach (MonoBehaviour holder in root.GetComponentsInChildren<MonoBehaviour>(true))
				for (int i = 0; i < scene_button_table_.GetLength(0); ++i)
				{
					if (holder == null || !GameType(scene_button_table_[i, 0]).IsInstanceOfType(holder)) continue;
					var button = new GameObject(scene_button_table_[i, 1]);
					button.transform.SetParent(holder.transform, false);
					EngineLoop.MakeComponent(button, GameType(scene_button_table_[i, 2]));
					EngineLoop.MakeComponent<UIButtonMessage>(button).functionName = scene_button_table_[i, 3];
				}
		}
	}
}
