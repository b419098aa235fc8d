using UnityEngine;
using WebClient.Struct;
using Xunit;
using static Game.Tests.ShopGacha.ShopGachaScene;

namespace Game.Tests.ShopGacha
{
	// Pieces (PieceMain): a tapped recipe (PieceElementEvent through PieceElementManager) opens its
	// confirmation (PieceConfirmationWindow), whose yes exchanges the pieces for the memoria on the server and
	// takes them from the element's count.
	public class PieceTests
	{
		const int kPiece = 71200001, kCostume = 20000101;

		static PieceElementEvent Element(PieceElementManager elements, PieceRecipeData recipe)
		{
			var element = Session.SceneObject<PieceElementEvent>("Element");
			// The icon prefab is given a collider so the element can be tapped.
			Session.SetField(element, "spawn_common_icon_", Session.Prefab<MenuCommonIcon>("Icon", icon => icon.gameObject.AddComponent<BoxCollider>()));
			element.SetData(recipe, elements.PushElement);
			return element;
		}

		static PieceConfirmationWindow OpenConfirmation()
		{
			var window_object = new GameObject("PieceConfirmationWindow");
			window_object.SetActive(false);
			var window = EngineLoop.MakeComponent<PieceConfirmationWindow>(window_object);
			Session.SetField(window, "spawn_prefab_", Session.Prefab<MenuCommonIcon>("Icon"));
			// The window is inactive while its fields are set up; OnSpawned and ten frames then
			// let it open before the yes button is used.
			Session.Animated(window);
			window_object.SetActive(true);
			window_object.SendMessage("OnSpawned");
			EngineLoop.RunFrames(10);
			return window;
		}

		[Fact]
		public void TappedRecipeIsExchangedOnTheServerForItsPieces()
		{
			using (var scene = new ShopGachaScene())
			{
				var master = new AllDictionary();
				master.costume.Add(new DicCostume { costume_id = kCostume, character_id = 1000001 });
				Session.Master(master);
				scene.MasterItems(kPiece);
				Session.Texts("piece", "character_cos_name_" + kCostume, "piece_have", "piece_not_have");
				// The user holds 20 pieces before the exchange.
				scene.Hold(0, (kPiece, 20));
				var main = Session.SceneObject<PieceMain>("PieceMain");
				var elements = Session.SceneObject<PieceElementManager>("PieceElementManager");
				EngineLoop.MakeComponent<UIPanel>(elements.gameObject);
				EngineLoop.MakeComponent<UIScrollView>(elements.gameObject);
				EngineLoop.RunFrame();
				var element_states = States(Session.Field<MenuPrefabBase>(elements, "menu_prefab_base_"));

				var element = Element(elements, new PieceRecipeData { recipe_id_ = 9, piece_id_ = kPiece, need_count = 8, exchange_item_id_ = kCostume });
				element.SendMessage("TapElement");
				// The tap reaches the manager, which runs its normal tap state.
				Assert.Equal(new[] { "ButtonNormalTap" }, element_states);
				Assert.Same(element, main.target_);
				var window = OpenConfirmation();
				var states = States(Session.Field<MenuPrefabBase>(window, "meun_base_"));
				Assert.True(Session.Field<BoxCollider>(window, "button_collider_").enabled);
				window.PushYesButton();

				Session.Wait(() => states.Count > 0);
				Assert.Equal(new[] { "ConnectionSuccess" }, states);
				// 20 held minus the 8 needed leaves 12, and the element shows "12/8" as held over
				// needed.
				Assert.Equal(12, scene.user_param.get_item_count(kPiece));
				Assert.Equal("12/8", Session.Field<UILabel>(element, "item_count_label_").text);
			}
		}
	}
}
