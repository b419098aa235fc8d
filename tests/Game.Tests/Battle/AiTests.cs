/*
 * Checks how the enemy AI picks a skill and a target. Each test builds a BattleScene and puts
 * characters on both sides. It then starts CharacterAiManager on the scene's state manager and
 * asks it to choose for one enemy.
 */
using BattleParam;
using UnityEngine;
using Xunit;

namespace Game.Tests.Battle
{
	// An enemy's choice of skill and target (CharacterAiManager).
	public class AiTests
	{
		[Fact]
		public void EnemyAimsAtTheWeakestPlayer()
		{
			var scene = new BattleScene();
			scene.Player("strong", Attribute.Fire, hp: 900);
			CharacterControl weak = scene.Player("weak", Attribute.Fire, hp: 300);
			CharacterControl enemy = scene.Enemy("enemy", Attribute.Water);
			// With one HP priority, rate 100 and HighState false, the weaker player is expected to
			// be picked: HP 300 over HP 900.
			enemy.CharaParam.priority.Add(new TargetPriority { pri_state = TargetPriorityState.HP, rate = 100, HighState = false });
			CharacterAiManager ai = scene.data.ai_manager;
			ai.BattleStart(scene.state);

			ai.SetTargetSkill(enemy);

			// The chosen skill is the character's own AttackParam object.
			Assert.Same(enemy.AttackParam, enemy.SelectSkill);
			Assert.Same(weak, enemy.targetCtrl);
		}

		[Fact]
		public void CharmedEnemyLeftAloneOnItsSideStillTakesATarget()
		{
			var scene = new BattleScene();
			scene.Player("player", Attribute.Fire);
			CharacterControl enemy = scene.Enemy("enemy", Attribute.Water);
			// A one-turn charm. The enemy is alone on its side, and the test expects it to target
			// itself.
			enemy.ConditionList.Add(new BuffParameter { Condition_Mark = ConditionKind.kCHARM, BuffTurn = 1 });
			CharacterAiManager ai = scene.data.ai_manager;
			ai.BattleStart(scene.state);

			ai.SetBadConditionTargetSkill(enemy);

			Assert.Same(enemy, enemy.targetCtrl);
		}
	}
}
