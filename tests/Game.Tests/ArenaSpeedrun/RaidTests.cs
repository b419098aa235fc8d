using Common.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests.ArenaSpeedrun
{
	// The raid scene (Menu_Raid, driven by its state controller) through the game's own API wrappers against the
	// server stand-in.
	public class RaidTests
	{
		[Fact]
		public void RaidTopComesAfterItsDataAndTheBossListTurnsTheButtonsOn()
		{
			using (new Session())
			{
				Scenes.MenuData("speedrun_top");
				var raid = Scenes.Load<RaidStateCtrl>("Menu_Raid");
				EngineLoop.RunFrame();
				Assert.True(raid.StateIs<RaidStateCtrl.RaidInitState>());
				Assert.Equal(ButtonState.Off, GameSystem.instance.button_system.state);

				Session.Wait(() => raid.StateIs<RaidStateCtrl.RaidTopState>());
				Session.Wait(() => GameSystem.instance.button_system.state == ButtonState.All);
				Assert.True(GameSystem.instance.button_system.back_key.enabled);
			}
		}
	}
}
