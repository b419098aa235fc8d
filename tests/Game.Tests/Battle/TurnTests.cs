using UnityEngine;
using Xunit;

namespace Game.Tests.Battle
{
	// The order of turns (TimeLineController, as BattleStateManager takes turns from it).
	public class TurnTests
	{
		[Fact]
		public void FasterCharacterActsFirstAndActorWaitsAgain()
		{
			var scene = new BattleScene();
			CharacterControl slow = scene.Player("slow", Attribute.Fire, speed: 50);
			CharacterControl fast = scene.Enemy("fast", Attribute.Water, speed: 200);
			TimeLineController time_line = scene.system.time_line_controller;
			time_line.InitOrder(slow);
			time_line.InitOrder(fast);
			time_line.InitStartOrder();

			time_line.WaitTimeProgress();
			scene.state.PushActionOrder();
			Assert.Same(fast, scene.state.action_chara_);

			fast.SelectSkill = BattleScene.Skill(SkillKind.Normal, MotionTarget.Target, 100, wait_time: 300);
			time_line.SetSkillWaitTime();
			time_line.AddCharacter(fast.order_control);
			time_line.WaitTimeProgress();
			scene.state.PushActionOrder();

			// slow waited 200 at the start; fast's 50 passed, then its new wait is 300 / 2 = 150
			Assert.Same(slow, scene.state.action_chara_);
			Assert.Equal(200, scene.system.battle_result_controller.total_wait_time);
		}

		// The wave of the resource server's data: the battle loads its enemy and the party, and goes into its turns,
		// where the player's command (the attack, the command menu's centred button) hits the enemy and the enemy
		// answers in its own turn.
		[Fact]
		public void CommandedAttackHitsAndTheEnemyAnswersInItsTurn()
		{
			var scene = new BattleScene(true);
			Session.Wait(() => scene.state.Machine.CurrentState is BattleStateManager.PlayerAttackCommandState);
			CharacterControl player = Assert.Single(scene.state.player_list);
			CharacterControl enemy = Assert.Single(scene.state.enemy_list);
			EngineLoop.RunFrames(30);	// the menu opens

			UICamera.Click(Session.Field<GetHoveredObject>(scene.main.ui_control.command_battle_menu_manager, "hovered_obj_").current_hovered_object_);

			Session.Wait(() => enemy.CharaParam.hp_ < enemy.CharaParam.max_hp_);
			Session.Wait(() => player.CharaParam.hp_ < player.CharaParam.max_hp_);
		}
	}
}
