using System.IO;
using UnityEngine;
using Xunit;
using static Game.Tests.ShopGacha.ShopGachaScene;

namespace Game.Tests.ShopGacha
{
	// Options: a volume bar (OptionVolume, set up by the screen's script message), the battle cut-in toggle
	// (OptionCutBattleProductionButton) and the option screen, which saves the settings when it ends; the cache
	// clear (OptionCacheClearer).
	public class OptionTests
	{
		[Fact]
		public void VolumeSetOnTheOptionScreenIsSavedAndReadBack()
		{
			using (var scene = new ShopGachaScene())
			{
				DataSystem data_system = scene.game_system_.data_system;
				var main = Session.SceneObject<OptionMain>("OptionMain");
				var bar = Session.SceneObject<OptionVolume>("SEBar");
				EngineLoop.RunFrame();

				bar.OnRecieveLuaMessage("SE");
				// A drag to 0.3 of the bar sets the SE volume to 30.
				bar.OnDragButton(0.3f);
				main.SceneEnd();
				// This change comes after SceneEnd has saved, so it is not saved; LoadParam reads
				// back 30.
				data_system.VolumeSE(80);

				data_system.LoadParam();
				Assert.Equal(30, data_system.user_param.se_volume);
			}
		}

		[Fact]
		public void BattleCutInToggleSetOnTheOptionScreenIsSavedAndReadBack()
		{
			using (var scene = new ShopGachaScene())
			{
				DataSystem data_system = scene.game_system_.data_system;
				data_system.user_param.skip_battle_motion = false;
				var main = Session.SceneObject<OptionMain>("OptionMain");
				var cut_in = Session.SceneObject<OptionCutBattleProductionButton>("CutBattleProduction");
				// the toggle as the prefab joins it: it sends Toggled to the option's object
				var toggle = Session.Field<Common.UI.ToggleButtonMessaege>(cut_in, "toggle_button_");
				// Target and function are set before the first frames, so the toggle has them from
				// its start.
				toggle.target_ = cut_in.gameObject;
				toggle.functionName_ = "Toggled";
				EngineLoop.RunFrames(2);
				// Index 1 stands for the cut-in not skipped, matching skip_battle_motion being
				// false.
				Assert.Equal(1, toggle.toggleIndex);

				UICamera.Click(toggle.gameObject);
				Assert.True(data_system.user_param.skip_battle_motion);
				main.SceneEnd();
				// The value in memory is reset so that only the saved setting can make it true
				// again.
				data_system.user_param.skip_battle_motion = false;

				data_system.LoadParam();
				Assert.True(data_system.user_param.skip_battle_motion);
			}
		}

		[Fact]
		public void CacheClearDeletesTheDownloadedResourcesAndMovesOn()
		{
			using (var scene = new ShopGachaScene())
			{
				// These are the texts the clear popup reads.
				Session.Texts("option", "clear_cache", "clear_cache_progress");
				string cached = UtilityIO.getLocalPath() + UtilityIO.getLocalPlatform() + "/AssetBundle/icon";
				Directory.CreateDirectory(Path.GetDirectoryName(cached));
				File.WriteAllText(cached, "bundle");
				var clearer_object = new GameObject("OptionCacheClearer");
				// The object stays inactive until the popup field is set, because the clearing
				// starts when it is activated.
				clearer_object.SetActive(false);
				var clearer = EngineLoop.MakeComponent<OptionCacheClearer>(clearer_object);
				Session.SetField(clearer, "clear_progress_popup", Session.Prefab<MenuCommonPopup>("ClearProgressPopup", Session.Animated).gameObject);
				var states = States(clearer);
				clearer_object.SetActive(true);

				Session.Wait(() => states.Count > 0);
				Assert.Equal(new[] { "OptionCacheClearer" }, states);
				// Moving to the next state comes after the cached bundle file has been deleted.
				Assert.False(File.Exists(cached));
			}
		}
	}
}
