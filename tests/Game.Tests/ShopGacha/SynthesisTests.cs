using UnityEngine;
using WebClient.Struct;
using Xunit;
using static Game.Tests.ShopGacha.ShopGachaScene;

namespace Game.Tests.ShopGacha
{
	// Synthesis (SynthesisMain): the recipes of the master data (SynthesisGetRecipeData) as plates
	// (SynthesisManager); a recipe run takes its materials at once, and the recipes run are sent to the server
	// when the screen ends.
	public class SynthesisTests
	{
		const int kStone = 70200001, kBigStone = 70200002, kKey = 70200003;

		[Fact]
		public void RecipeRunTakesItsMaterialsAndIsSentWhenTheScreenEnds()
		{
			using (var scene = new ShopGachaScene())
			{
				var master = new AllDictionary();
				master.exchange.Add(new DicExchangeRecipe { recipe_id = 1, material_id = kStone, material_num = 5, result_id = kBigStone, result_num = 1 });
				master.exchange.Add(new DicExchangeRecipe { recipe_id = 2, material_id = kKey, material_num = 3, result_id = kBigStone, result_num = 1 });
				Session.Master(master);
				scene.MasterItems(kStone, kBigStone, kKey);
				Session.Texts("item", "item_name_" + kStone, "item_name_" + kBigStone, "item_name_" + kKey);
				scene.Hold(0, (kStone, 12), (kBigStone, 0), (kKey, 2));

				var main = Session.SceneObject<SynthesisMain>("SynthesisMain");
				EngineLoop.RunFrame();
				var recipes = Session.SceneObject<SynthesisGetRecipeData>("SynthesisGetRecipeData");
				var recipe_states = States(recipes);
				EngineLoop.RunFrame();
				Assert.Equal(new[] { "End" }, recipe_states);

				// the plate list prefab with its plate, the effect and the scroll view
				var manager_object = new GameObject("SynthesisManager");
				manager_object.SetActive(false);
				var manager = EngineLoop.MakeComponent<SynthesisManager>(manager_object);
				Session.SetField(manager, "spawn_prefab_", Session.Prefab<SynthesisPlate>("Plate", plate => Session.SetField(plate, "spawn_common_icon_", Session.Prefab<MenuCommonIcon>("Icon"))));
				var effects = Session.Field<SynthesisEffectManager>(manager, "effect_manager_");
				Session.SetField(effects, "manager_", manager);
				Session.SetField(effects, "spawn_effect", Session.Prefab<SynthesisStartEffect>("Effect"));
				EngineLoop.MakeComponent<UIPanel>(manager_object);
				EngineLoop.MakeComponent<UIScrollView>(manager_object);
				var states = States(manager);
				manager_object.SetActive(true);
				EngineLoop.RunFrames(3);

				// the recipe whose materials are short can't be run
				var plates = manager.GetComponentsInChildren<SynthesisPlate>();
				Assert.Equal(2, plates.Length);
				SynthesisPlate stones = System.Array.Find(plates, plate => Session.Field<BoxCollider>(plate, "button_collider_").enabled);
				Assert.Single(plates, plate => !Session.Field<BoxCollider>(plate, "button_collider_").enabled);
				stones.PushButton();
				Assert.Equal(7, scene.user_param.get_item_count(kStone));
				Assert.Equal(1, scene.user_param.get_item_count(kBigStone));
				Session.Wait(() => states.Count == 2);
				Assert.Equal(new[] { "PushButton", "PushScreen" }, states);
				Assert.Equal("7", Session.Field<UILabel>(stones, "material_item_count_").text);

				// the scene's end, as the state machine runs it before the next scene
				bool ended = false;
				scene.game_system_.coroutine_manager.Run(main.state_manager_.main_state_controller.end_scene_coroutine_(), () => ended = true, null);
				Session.Wait(() => ended);
				Assert.False(main.error_end_);
			}
		}
	}
}
