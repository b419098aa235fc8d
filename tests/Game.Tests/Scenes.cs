using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game.Tests
{
	// A screen's scene as the game loads it (its scene control's setScene; the Player's scene table makes it), and what
	// the menus' common parts read at their start: the status bars' items and rank, the name board's texts.
	static class Scenes
	{
		/// Loads the scene; its objects are made and joined, not yet started. The scene's one T is handed back.
		public static T Load<T>(string scene) where T : Object
		{
			GameSystem.instance.scene_ctrl.setScene(scene);
			Session.Wait(() => SceneManager.GetActiveScene().name == scene);
			return Object.FindObjectOfType<T>();
		}

		/// The player's gems, friend points and medals (the master data lists them; the server's user data holds the new
		/// account's free gems and none of the others) and rank (the server's 1, of the master's rank table), as the game
		/// takes them with its user data call; the texts of the name board's keys.
		public static void MenuData(params string[] name_board_keys)
		{
			var master = new WebClient.Struct.AllDictionary();
			foreach (int item in new[] { 70100001, 70100002, 70600001, 70800001 })
				master.item.Add(new WebClient.Struct.DicItem { item_id = item });
			master.user_rank.Add(new WebClient.Struct.DicUserRank { user_rank = 1, friend = 10 });
			Session.Master(master);
			var user_data = new getUserDataAPI();
			user_data.Request();
			Session.Wait(() => user_data.is_end);
			Session.Texts("menu", name_board_keys);
		}

		/// What the game holds in the Home after the tutorial: the resource server's master and resource data (the title's
		/// loading), the player's data and inventory with the new account's characters (the Home's calls).
		public static void HomeData()
		{
			DataSystem data = GameSystem.instance.data_system;
			foreach (string file in Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, "resources", "data", "master")))
				data.dictionary_data_system.SetDictionaryType(File.ReadAllText(file));
			data.resources_data_system.load();
			var user_data = new getUserDataAPI();
			user_data.Request();
			var inventory = new getAllInventoryAPI();
			inventory.Request();
			Session.Wait(() => data.resources_data_system.is_load && user_data.is_end && inventory.is_end);
		}
	}
}
