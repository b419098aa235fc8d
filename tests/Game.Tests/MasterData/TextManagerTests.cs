/*
 * Builds a one-asset text bundle in memory and feeds it to a text manager. It checks lookup by key
 * and by category, removal by tag, and loading from a local server's bundle. It also checks what
 * Seven.GetName, MotionAttackData.SkillName and LocalizeUILabel give for a missing key.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests.MasterData
{
	// Keyed texts from the language bundles, looked up as labels and popups do.
	public class TextManagerTests
	{
		// A loaded bundle whose one asset is the category in_category.
		static AssetsDataLoad.AssetsData Bundle(string in_category, string in_key, string in_text)
		{
			var asset = ScriptableObject.CreateInstance<TextManager.TextDataObj>();
			// The asset's name acts as the category, so a two-argument lookup matches only this
			// name.
			asset.name = in_category;
			asset.list_.Add(new TextManager.TextData { key = in_key, text = in_text });
			var data = new AssetsDataLoad.AssetsData();
			data.assets_list.Add(asset);
			return data;
		}

		static GameSystem NewGameSystem()
		{
			EngineLoop.Reset();
			return Session.SceneObject<GameSystem>("GameSystem");
		}

		[Fact]
		public void ATextIsFoundByKeyAndByCategoryUntilItsTagIsDeleted()
		{
			var text_manager = new TextManager();
			// DeleteTagText later removes the texts by this tag.
			text_manager.SetTextData(Bundle("shop", "buy_limit", "up to {0}"), new[] { "textdata_ja" });

			Assert.Equal("up to {0}", text_manager.GetTextData("buy_limit").text);
			Assert.Equal("up to {0}", text_manager.GetTextData("shop", "buy_limit").text);
			Assert.Null(text_manager.GetTextData("battle", "buy_limit"));

			text_manager.DeleteTagText("textdata_ja");
			Assert.Null(text_manager.GetTextData("buy_limit"));
		}

		[Fact]
		public void TheTextLoadTakesTheTextsOfTheServedLanguageBundle()
		{
			using (var server = Server.Program.Start())
			{
				GameSystem game_system = NewGameSystem();
				EngineLoop.RunFrame();
				// The text bundle is fetched from resource_url, which is pointed here at the local
				// server's base URL.
				game_system.data_system.resource_url = server.base_url;

				game_system.text_manager.load();
				Assert.True(EngineLoop.RunUntil(() => game_system.text_manager.is_load, 600));
				Assert.Equal("stage", game_system.text_manager.GetTextData("common", "stage").text);
			}
		}

		[Fact]
		public void AMissingKeyGivesNullAndTheCallersOwnFallback()
		{
			GameSystem game_system = NewGameSystem();
			game_system.text_manager.SetTextData(Bundle("common", "item_name_70200001", "stone"), new[] { "textdata_ja" });

			Assert.Null(game_system.text_manager.GetTextData("item_name_70200002"));
			// Seven.GetName returns "stone", the text set on this game system's manager. A missing
			// key gives an empty string, not null.
			Assert.Equal("stone", Seven.GetName(70200001));
			Assert.Equal(string.Empty, Seven.GetName(70200002));
			Assert.Equal(string.Empty, new MotionAttackData { skill_id = 80000101 }.SkillName);
		}

		[Fact]
		public void ALocalizedLabelShowsItsKeyedTextWithInsertsAndNothingForAMissingKey()
		{
			GameSystem game_system = NewGameSystem();
			game_system.text_manager.SetTextData(Bundle("common", "rack", "rack {0}/{1}"), new[] { "textdata_ja" });
			var label = Session.SceneObject<LocalizeUILabel>("label");

			// The {0} and {1} in the stored text are filled in order from InsertText.
			label.InsertText = new[] { "3", "10" };
			label.Key = "rack";
			Assert.Equal("rack 3/10", label.text);

			label.Key = "no_such_key";
			Assert.Equal(string.Empty, label.text);
		}
	}
}
