using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.HomeTitle.HomeTitleSession;

namespace Game.Tests.HomeTitle
{
	public class ClearCacheTests
	{
		[Fact]
		public void ClearingTheCacheFromTheTitleDeletesTheDownloadsAndStartsAgainFromTheOpening()
		{
			using (new HomeTitleSession())
			{
				// what the downloads left: a master data file and an asset bundle
				string data = UtilityIO.getLocalPath() + "data/master/dictionary_001";
				string bundle = UtilityIO.getLocalPath() + UtilityIO.getServerPlatform() + "AssetBundle/Sound/bgm/bgm_title_0001";
				foreach (string file in new[] { data, bundle })
				{
					Directory.CreateDirectory(Path.GetDirectoryName(file));
					File.WriteAllText(file, "downloaded");
				}
				// the confirmation's texts, from the language bundle
				var texts = ScriptableObject.CreateInstance<TextManager.TextDataObj>();
				texts.name = "common";
				texts.list_.Add(new TextManager.TextData { key = "common_clear_cache_title", text = "Clear cache" });
				texts.list_.Add(new TextManager.TextData { key = "common_clear_cache_warning", text = "Everything is downloaded again." });
				var bundle_data = new AssetsDataLoad.AssetsData();
				bundle_data.assets_list.Add(texts);
				game.text_manager.SetTextData(bundle_data, new[] { "textdata_ja" });
				SceneManager.sceneRoots["ClearCache"] = typeof(ClearCacheStateCtrl);

				// the title's clear cache button, its click sent to its push as the scene sets it
				var button = Session.SceneObject<Title.ClearCacheButton>("clear_cache_button_");
				button.functionName = "push";
				EngineLoop.RunFrame();
				UICamera.Click(button.gameObject);
				PressPopupOk();
				Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "Opening"));

				Assert.False(File.Exists(data));
				Assert.False(File.Exists(bundle));
				// the next start fetches the game's contents again
				Assert.True(user.is_game_version);
			}
		}
	}
}
