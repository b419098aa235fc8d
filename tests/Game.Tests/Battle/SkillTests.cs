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
	}
}
