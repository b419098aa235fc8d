/*
 * Checks the damage formula factor by factor, through the DamageCalculation held by
 * GameSystem.instance. The factors are basic damage (attack, skill power and defense), the buff
 * factor and the attribute factor. AttributeDetermination decides advantage from the attacker's
 * kind, the attack's attribute and the defender's parameters. Each test builds its own
 * BattleScene, so only that scene's characters are seen.
 */
using BattleParam;
using Xunit;

namespace Game.Tests.Battle
{
	// Damage of an action (DamageCalculation, as DamageController joins its factors).
	public class DamageTests
	{
		[Fact]
		public void AdvantageousAttackUnderDamageBuffHitsHarder()
		{
			var scene = new BattleScene();
			CharacterControl attacker = scene.Player("attacker", Attribute.Fire);
			CharacterControl target = scene.Enemy("target", Attribute.Wind);
			attacker.SelectSkill = BattleScene.Skill(SkillKind.Damage, MotionTarget.Target, 100);
			// Condition_Power 30 is the source of the 1.3 buff factor in the expected value.
			attacker.ConditionList.Add(new BuffParameter { Condition_Mark = ConditionKind.kATTACK_DAMAGE_UP, BuffTurn = 2, Condition_Power = 30 });

			DamageCalculation calc = GameSystem.instance.battle_calculation_system.damage_caluclation;
			// The test multiplies the three factors itself, so no other factor enters the checked
			// value.
			float damage = calc.GetBasicDamage(attacker, target) * calc.GetUpDown(attacker, target) * calc.GetAttribute(attacker.KIND, Attribute.Fire, target);

			// attack 1000 at 100%, against no defense, × 1.3 for the buff × 1.3 for fire on wind
			Assert.Equal(1690f, damage, 2);
		}

		[Fact]
		public void AttributeCycleDecidesAdvantage()
		{
			var scene = new BattleScene();
			CharacterControl wind = scene.Enemy("wind", Attribute.Wind);
			CharacterControl water = scene.Enemy("water", Attribute.Water);
			CharacterControl dark = scene.Enemy("dark", Attribute.Dark);
			// Advantage reads only the defender's parameters, so these enemies serve only to hold
			// an attribute.
			var determination = new AttributeDetermination();

			// Fire beats wind, loses to water and is even with dark, while shine beats dark.
			Assert.Equal(AttributeAdvantage.Advantageous, determination.GetAdvantage(CharacterKind.kPlayer, Attribute.Fire, wind.CharaParam));
			Assert.Equal(AttributeAdvantage.Disadvantage, determination.GetAdvantage(CharacterKind.kPlayer, Attribute.Fire, water.CharaParam));
			Assert.Equal(AttributeAdvantage.Apposition, determination.GetAdvantage(CharacterKind.kPlayer, Attribute.Fire, dark.CharaParam));
			Assert.Equal(AttributeAdvantage.Advantageous, determination.GetAdvantage(CharacterKind.kPlayer, Attribute.Shine, dark.CharaParam));
		}

		[Fact]
		public void DefenseAndDefenseIgnoringShapeBasicDamage()
		{
			var scene = new BattleScene();
			CharacterControl attacker = scene.Player("attacker", Attribute.Non);
			CharacterControl target = scene.Enemy("target", Attribute.Non, defense: 750);
			// Skill power 100 means 100% of attack 1000 before defense.
			attacker.SelectSkill = BattleScene.Skill(SkillKind.Damage, MotionTarget.Target, 100);
			DamageCalculation calc = GameSystem.instance.battle_calculation_system.damage_caluclation;

			// defense 750 doubles the divisor (750 + 750)
			Assert.Equal(500f, calc.GetBasicDamage(attacker, target));

			// With the defense correction at 0, defense no longer adds to the divisor. The divisor
			// falls back to 750, and the full 1000 comes through.
			attacker.SelectSkill.attack_data.enemy_defence_correction_ = 0;
			Assert.Equal(1000f, calc.GetBasicDamage(attacker, target));
		}
	}
}
