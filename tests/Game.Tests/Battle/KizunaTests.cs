using BattleParam;
using UnityEngine;
using Xunit;

namespace Game.Tests.Battle
{
	// The kizuna gauge and the kizuna drive (KizunaGaugeController, BattleStateManager.StartKizunaDrive).
	public class KizunaTests
	{
		[Fact]
		public void FullGaugeStartsAKizunaDriveOfEveryUnstunnedAlly()
		{
			var scene = new BattleScene();
			CharacterControl leader = scene.Player("leader", Attribute.Fire);
			CharacterControl stunned = scene.Player("stunned", Attribute.Fire);
			CharacterControl partner = scene.Player("partner", Attribute.Fire);
			CharacterControl enemy = scene.Enemy("enemy", Attribute.Water);
			stunned.ConditionList.Add(new BuffParameter { Condition_Mark = ConditionKind.kSTUN, BuffTurn = 1 });
			scene.data.Kizuna_Gauge_Coefficient = 2;
			KizunaGaugeController gauge = scene.main.ui_control.kizuna_gauge_controller;

			// each action adds a point to the acting side's gauge
			scene.state.action_chara_ = enemy;
			gauge.SetChainPoint();
			scene.state.action_chara_ = leader;
			gauge.SetChainPoint();
			Assert.False(gauge.KizunaDriveEnable());
			gauge.SetChainPoint();
			Assert.True(gauge.KizunaDriveEnable());

			scene.state.StartKizunaDrive();
			EngineLoop.RunFrames(20);

			Assert.Equal(1, scene.system.battle_result_controller.kizunadrive_count);
			Assert.True(gauge.GetFeverFlag(KizunaGaugeTarget.kPLAYER));
			Assert.False(gauge.GetFeverFlag(KizunaGaugeTarget.kENEMY));
			// the leader acts first, then every ally that is not stunned
			Assert.Same(leader, scene.state.action_chara_);
			Assert.Equal(new[] { partner }, scene.state.actionKizunaOrder);
		}
	}
}
