using UnityEngine;
using Xunit;

namespace Game.Tests.ShopGacha
{
	// Options: a volume bar (OptionVolume, set up by the screen's script message) and the option screen, which
	// saves the settings when it ends.
	public class OptionTests
	{
		[Fact]
		public void VolumeSetOnTheOptionScreenIsSavedAndReadBack()
		{
			using (var scene = new ShopGachaScene())
			{
				DataSystem data_system = scene.game_system_.data_system;
				var main = new GameObject("OptionMain").AddComponent<OptionMain>();
				var bar = new GameObject("SEBar").AddComponent<OptionVolume>();
				EngineLoop.RunFrame();

				bar.OnRecieveLuaMessage("SE");
				bar.OnDragButton(0.3f);
				main.SceneEnd();
				data_system.VolumeSE(80);

				data_system.LoadParam();
				Assert.Equal(30, data_system.user_param.se_volume);
			}
		}
	}
}
