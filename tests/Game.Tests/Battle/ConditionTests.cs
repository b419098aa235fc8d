/*
 * Tests ConditionManager and CharacterControl's condition list inside a fresh BattleScene each. A
 * test registers condition-table entries through Condition or Debuff, puts a character on a side,
 * then asks the manager whether a condition lands, sums condition powers, or adds conditions and
 * runs frames so the battle acts on them. The last two tests build the resource-data wave and wait
 * for the player's command state, so they work on the enemy that the loading made rather than on a
 * test character.
 */
using BattleParam;
using UnityEngine;
using Xunit;

namespace Game.Tests.Battle
{
	// Conditions on a character (ConditionManager, CharacterControl's condition list).
	public class ConditionTests
	{
		[Fact]
		public void BuffLandsAndRunsOutAfterItsTurns()
		{
			var scene = new BattleScene();
			scene.Condition(ConditionKind.kATTACK_UP, BuffDeBuffType.BUFF);
			CharacterControl chara = scene.Player("chara", Attribute.Fire);
			// Two turns here set up the two-step countdown checked below.
			var condition = new ConditionParam { condition_id = ConditionKind.kATTACK_UP, condition_rate = 100, condition_power = 20, condition_turn = 2 };

			Assert.Equal(BuffDebuffDetection.HIT, scene.system.condition_manager_.CheckConditionInfection(ConditionKind.kATTACK_UP, condition, chara));
			chara.AddBuff(new BuffParameter { Condition_Mark = ConditionKind.kATTACK_UP, BuffTurn = condition.condition_turn, Condition_Power = condition.condition_power }, false);
			EngineLoop.RunFrames(2);
			Assert.True(chara.CheckCondition(ConditionKind.kATTACK_UP));

			// Worked count: BuffTurn 2 becomes 1 after the first After decrement, so the buff
			// still holds; the second leaves 0 and it is gone.
			chara.UpdateBuffTurn(DecrementType.After);
			Assert.True(chara.CheckCondition(ConditionKind.kATTACK_UP));
			chara.UpdateBuffTurn(DecrementType.After);
			Assert.False(chara.CheckCondition(ConditionKind.kATTACK_UP));
		}

		[Fact]
		public void UpsAndDownsNetOutWithinTheirCaps()
		{
			var scene = new BattleScene();
			CharacterControl chara = scene.Player("chara", Attribute.Fire);
			ConditionManager manager = scene.system.condition_manager_;
			// Conditions put straight on the list skip the infection check, so no table entry is
			// registered for them.
			chara.ConditionList.Add(new BuffParameter { Condition_Mark = ConditionKind.kATTACK_UP, BuffTurn = 2, Condition_Power = 30 });
			chara.ConditionList.Add(new BuffParameter { Condition_Mark = ConditionKind.kATTACK_DOWN, BuffTurn = 2, Condition_Power = 10 });

			// Up 30 against down 10 nets to 20.
			Assert.Equal(20, manager.SumClampConditionPower(chara.ConditionList, ConditionKind.kATTACK_UP));

			// Ups now total 75 against the down of 10; the net of 65 comes back capped at 50, even
			// when asked for under the down kind.
			chara.ConditionList.Add(new BuffParameter { Condition_Mark = ConditionKind.kATTACK_UP, BuffTurn = 2, Condition_Power = 45 });
			Assert.Equal(50, manager.SumClampConditionPower(chara.ConditionList, ConditionKind.kATTACK_DOWN));
		}

		[Fact]
		public void DebuffInvalidKeepsDebuffsOff()
		{
			var scene = new BattleScene();
			// Debuff also registers kALL_DEBUFF and kALL_BUFF_DEBUFF, which the infection check
			// meets for every debuff.
			scene.Debuff(ConditionKind.kPOISON);
			CharacterControl chara = scene.Enemy("chara", Attribute.Fire);
			var poison = new ConditionParam { condition_id = ConditionKind.kPOISON, condition_rate = 100, condition_power = 5, condition_turn = 3 };
			ConditionManager manager = scene.system.condition_manager_;

			Assert.Equal(BuffDebuffDetection.HIT, manager.CheckConditionInfection(ConditionKind.kPOISON, poison, chara));

			// The same poison at rate 100 now misses only because kDEBUFF_INVALID sits on the
			// target.
			chara.ConditionList.Add(new BuffParameter { Condition_Mark = ConditionKind.kDEBUFF_INVALID, BuffTurn = 2, Condition_Power = 1 });
			Assert.Equal(BuffDebuffDetection.MISS, manager.CheckConditionInfection(ConditionKind.kPOISON, poison, chara));
		}

		[Fact]
		public void FullResistanceTurnsADebuffAway()
		{
			var scene = new BattleScene();
			scene.Debuff(ConditionKind.kSTUN);
			CharacterControl chara = scene.Enemy("chara", Attribute.Fire);
			// Condition sets each entry's m_resist to the kind's own number, so this slot is the
			// one the stun's entry points at.
			chara.CharaParam.condition_resist_parameter.condition_resist[(int)ConditionKind.kSTUN] = 100;
			var stun = new ConditionParam { condition_id = ConditionKind.kSTUN, condition_rate = 100, condition_turn = 1 };

			Assert.Equal(BuffDebuffDetection.GUARD, scene.system.condition_manager_.CheckConditionInfection(ConditionKind.kSTUN, stun, chara));
		}

		// A battle-start ability (trigger 208) takes the growth bonus of its own place in the owner's ability list.
		[Fact]
		public void BattleStartAbilityTakesItsOwnGrowthBonus()
		{
			var scene = new BattleScene(true);
			Session.Wait(() => scene.state.Machine.CurrentState is BattleStateManager.PlayerAttackCommandState);
			scene.Condition(ConditionKind.kGUTS, BuffDeBuffType.BUFF);
			CharacterControl enemy = Assert.Single(scene.state.enemy_list);
			var guts = new AbilityData { kind = (int)ABILITY_PARAM_TYPE.kENCHANT_TURN_GUTS, value = 1, turn = 1, rate = 100 };
			enemy.CharaParam.ability_list.Add(new DictionaryAbility { id = 1, place = 1, target_list = { 401 } });
			// Both abilities share place 1; only this second one has the battle-start trigger 208
			// and the guts effect.
			enemy.CharaParam.ability_list.Add(new DictionaryAbility { id = 2, place = 1, trigger = { new TriggerData { type = 208 } }, ability_list = { guts }, target_list = { 401 } });
			enemy.CharaParam.ability_lvup_param_list.Add(new SkillLvupParameter());
			// The guts turn of 1 plus this entry's bonus of 2 gives the 3 asserted below.
			enemy.CharaParam.ability_lvup_param_list.Add(new SkillLvupParameter { auto_skill_condition_turn = new[] { 2, 0, 0, 0 } });

			scene.data.ability_control.CalcAbilityBattle(enemy.CharaParam, scene.state.player_list, scene.state.enemy_list, enemy);
			EngineLoop.RunFrames(2);

			Assert.Equal(3, Assert.Single(enemy.ConditionList, buff => buff.Condition_Mark == ConditionKind.kGUTS).BuffTurn);
		}

		// The death countdown takes the whole HP only when its own turns run out, not when another condition's do.
		[Fact]
		public void DeathCountdownTakesTheHpOnlyOnItsOwnLastTurn()
		{
			var scene = new BattleScene(true);
			Session.Wait(() => scene.state.Machine.CurrentState is BattleStateManager.PlayerAttackCommandState);
			scene.Debuff(ConditionKind.kDEAD_COUNTDOWN);
			scene.data.conditionParam_dictionary[ConditionKind.kDEAD_COUNTDOWN].m_isHitEffectType = true;
			CharacterControl enemy = Assert.Single(scene.state.enemy_list);
			int hp = enemy.CharaParam.hp_;
			enemy.ConditionList.Add(new BuffParameter { Condition_Mark = ConditionKind.kDEAD_COUNTDOWN, BuffTurn = 3 });
			// A condition on its last turn beside the countdown, so a run-out of another condition
			// must not take the HP.
			enemy.ConditionList.Add(new BuffParameter { Condition_Mark = ConditionKind.kATTACK_UP, BuffTurn = 1, Condition_Power = 20 });
			ConditionManager manager = scene.system.condition_manager_;

			manager.PlayProduction(enemy, ConditionKind.kDEAD_COUNTDOWN);
			EngineLoop.RunFrames(5);
			Assert.Equal(hp, enemy.CharaParam.hp_);

			// Same list slot, now with the countdown on its own last turn, which takes the HP to
			// 0.
			enemy.ConditionList[0] = new BuffParameter { Condition_Mark = ConditionKind.kDEAD_COUNTDOWN, BuffTurn = 1 };
			manager.PlayProduction(enemy, ConditionKind.kDEAD_COUNTDOWN);
			EngineLoop.RunFrames(5);
			Assert.Equal(0, enemy.CharaParam.hp_);
		}
	}
}
