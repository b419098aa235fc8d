using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.ShopGacha.ShopGachaScene;

namespace Game.Tests.ShopGacha
{
	// The challenge screen (ChallengeMain, the ChallengeManager prefab with its tabs and plates): a plate's
	// get-item button claims its reward on the server (ChallengeGetRewardAPI), and leaving a tab clears its new
	// marks (ChallengeResetFlagAPI).
	public class ChallengeTests
	{
		static ChallengeDisplayData Challenge(int id, int category, int status, int is_new = 0)
		{
			return new ChallengeDisplayData { id_ = id, category_type_ = category, status_ = status, is_new_ = is_new, item_id_ = kFriendPoint, item_count_ = 10, need_point_ = 5, current_point_ = 5 };
		}

		// The screen with the challenges that the list answer gave (ChallengeAPI.ChallengeGetListAPI fills them in).
		static ChallengeManager OpenChallenges(ShopGachaScene scene, params ChallengeDisplayData[] challenges)
		{
			scene.MasterItems(kFriendPoint);
			Session.Texts("challenge", "daily", "event", "main", "challenge_progress", "challenge_receipt");
			var main = Session.SceneObject<ChallengeMain>("MenuChallengeMain");
			EngineLoop.RunFrame();
			main.display_data_.AddRange(challenges);

			var manager_object = new GameObject("ChallengeManager");
			manager_object.SetActive(false);
			var manager = EngineLoop.MakeComponent<ChallengeManager>(manager_object);
			var tabs = Session.Field<ChallengeTabManager>(manager, "tab_manager_");
			var plates = Session.Field<ChallengePlateManager>(manager, "plate_manager_");
			Session.SetField(tabs, "spawn_prefab_", Session.Prefab<ChallengeTabEvent>("Tab", tab =>
			{
				Session.SetField(tab, "on_text_color_", ScriptableObject.CreateInstance<UIParameter.LabelParamObj_Color>());
				Session.SetField(tab, "off_text_color_", ScriptableObject.CreateInstance<UIParameter.LabelParamObj_Color>());
				Session.Field<ExternalizedUILabel>(tab, "top_text_").param_objects_.Add(ScriptableObject.CreateInstance<UIParameter.LabelParamObj_Color>());
			}));
			Session.SetField(plates, "tab_manager_", tabs);
			Session.SetField(plates, "spawn_prefab_", Session.Prefab<ChallengePlate>("Plate", plate =>
			{
				EngineLoop.MakeComponent<UISprite>(plate.gameObject);
				plate.spawn_ = null;	// the icon that the plate spawns; the prefab holds none
				Session.SetField(plate, "spawn_common_icon_", Session.Prefab<MenuCommonIcon>("Icon"));
			}));
			// the scroll view that the plates' endless scroll sits in
			EngineLoop.MakeComponent<UIPanel>(plates.gameObject);
			EngineLoop.MakeComponent<UIScrollView>(plates.gameObject);
			manager_object.SetActive(true);
			manager_object.SendMessage("OnSpawned");
			EngineLoop.RunFrames(3);
			return manager;
		}

		[Fact]
		public void RewardOfAClaimablePlateIsClaimedOnTheServer()
		{
			using (var scene = new ShopGachaScene())
			{
				var manager = OpenChallenges(scene, Challenge(501, 1, 0), Challenge(502, 1, 3), Challenge(503, 2, 3));
				var main = GameObject.Find("MenuChallengeMain").GetComponent<ChallengeMain>();
				var manager_states = States(manager);
				// the daily tab's two challenges, of which the cleared one offers its reward
				var plates = manager.GetComponentsInChildren<ChallengePlate>();
				Assert.Equal(2, plates.Length);
				ChallengePlate cleared = System.Array.Find(plates, plate => Session.Field<GameObject>(plate, "take_item_button_").activeSelf);

				cleared.SendMessage("PushGetItem");
				Assert.Equal(new[] { "GetItemButton" }, manager_states);
				Assert.Equal(502, main.achievement_id_);
				var claim = Session.SceneObject<ChallengeGetRewardAPI>("ChallengeGetRewardAPI");
				var states = States(claim);
				claim.SendMessage("OnSpawned");

				Session.Wait(() => states.Count > 0);
				Assert.Equal(new[] { "Success" }, states);
			}
		}

		// Pressing another tab, then the reset that the state machine runs next.
		static List<string> PressTab(ChallengeManager manager, int category)
		{
			var manager_states = States(manager);
			System.Array.Find(manager.GetComponentsInChildren<ChallengeTabEvent>(), tab => Session.Field<int>(tab, "category_type_") == category).PushTabButton();
			Assert.Equal(new[] { "PushTabButton" }, manager_states);
			var reset = Session.SceneObject<ChallengeResetFlagAPI>("ChallengeResetFlagAPI");
			var states = States(reset);
			reset.SendMessage("OnSpawned");
			Session.Wait(() => states.Count > 0);
			return states;
		}

		[Fact]
		public void LeavingATabClearsItsNewMarksAndTheEventTabTakesCategoryFourAlong()
		{
			using (var scene = new ShopGachaScene())
			{
				var manager = OpenChallenges(scene, Challenge(1, 1, 0, 1), Challenge(2, 2, 0, 1), Challenge(4, 4, 0, 1));
				var main = GameObject.Find("MenuChallengeMain").GetComponent<ChallengeMain>();

				Assert.Equal(new[] { "Success" }, PressTab(manager, 2));
				Assert.Equal(2, main.category_type_);
				Assert.Equal(new[] { 0, 1, 1 }, main.display_data_.ConvertAll(challenge => challenge.is_new_));
				Assert.Equal(new[] { "Success" }, PressTab(manager, 3));
				Assert.Equal(new[] { 0, 0, 0 }, main.display_data_.ConvertAll(challenge => challenge.is_new_));
			}
		}
	}
}
