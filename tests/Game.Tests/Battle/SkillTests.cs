using UnityEngine;
using Xunit;

namespace Game.Tests.Battle
{
	// A skill used in battle: its targets (TargetController) and the damage it deals to each
	// (DamageController), as BattleSystemManager joins them.
	public class SkillTests
	{
		[Fact]
		public void SkillOnTheOtherSideHitsEveryStandingEnemy()
		{
			var scene = new BattleScene();
			CharacterControl attacker = scene.Player("attacker", Attribute.Non);
			CharacterControl first = scene.Enemy("first", Attribute.Non);
			CharacterControl second = scene.Enemy("second", Attribute.Non);
			CharacterControl fallen = scene.Enemy("fallen", Attribute.Non);
			fallen.CharaParam.hp_ = 0;
			scene.state.DeadCharacter(fallen);
			attacker.SelectSkill = BattleScene.Skill(SkillKind.Damage, MotionTarget.DifferentSide, 100);
			attacker.SelectSkill.attackEffect.DamageDatas.Add(new DamageData());

			scene.system.SetTargetlist(attacker);
			scene.system.SetDamage(attacker);

			Assert.Equal(new[] { first, second }, scene.system.battle_target_list);
			var damage = scene.system.damage_controller_.GetDamageList();
			Assert.Equal(2, damage.Count);
			Assert.All(damage, hit => Assert.InRange(hit.total_damage, 1, 1000 * 2));
		}

		// A secondary effect played on the enemy side frames a large enemy with the large-enemy camera.
		[Fact]
		public void SecondaryEffectOnALargeEnemyTakesTheLargeEnemyCamera()
		{
			var scene = new BattleScene();
			scene.state.action_chara_ = scene.Player("attacker", Attribute.Non);
			scene.Enemy("large", Attribute.Non);
			scene.state.last_target_ = MotionTarget.SecondaryEffect;
			scene.state.model_root.enemy_size = EnemySize.LARGE;

			scene.system.skill_camera_controller.SecondaryEffectSetCamera();

			Assert.True(scene.state.maya_camera.MayaAnimator.GetCurrentAnimatorStateInfo(0).IsName("SecondaryEffectEnemy_l"));
		}

		// A skill's power scaled by the user's place in the turn order, counted from the front or from the back
		// (ReferenceParamCalculation): the first of three in line is 0 from the front and 2 from the back.
		[Fact]
		public void TurnOrderFromTheBackCountsFromTheLastInLine()
		{
			var scene = new BattleScene();
			CharacterControl fast = scene.Player("fast", Attribute.Non, speed: 200);
			CharacterControl middle = scene.Enemy("middle", Attribute.Non, speed: 100);
			CharacterControl slow = scene.Enemy("slow", Attribute.Non, speed: 50);
			TimeLineController time_line = scene.system.time_line_controller;
			time_line.InitOrder(slow);
			time_line.InitOrder(middle);
			time_line.InitOrder(fast);
			time_line.InitStartOrder();
			Assert.Same(fast, time_line.order_control_list[0].character_control);

			ReferenceParamCalculation reference = scene.game.battle_calculation_system.reference_parameter_aluclation;
			var before = new BattleParam.SkillPowerParameterBase { player_attack_kind_ = COMMAND_SKILL_PARAMETER.kBEFORE_ORDER, target_ = COMMAND_SKILL_PARAMETER_TARGET.Myself };
			var after = new BattleParam.SkillPowerParameterBase { player_attack_kind_ = COMMAND_SKILL_PARAMETER.kAFTER_ORDER, target_ = COMMAND_SKILL_PARAMETER_TARGET.Myself };
			Assert.Equal(0f, reference.get_parameter(fast, fast, before));
			Assert.Equal(2f, reference.get_parameter(fast, fast, after));
			Assert.Equal(0f, reference.get_parameter(slow, slow, after));
		}
	}
}
