/*
 * Checks how a battle's end is recorded. BattleEndResultSet folds the battle's counters into
 * BattleDataSystem.battle_result, adding totals, keeping maxima and counting the battle. Other
 * tests switch the state machine to BattleAutoRecoveryState, or retire, and run frames until a
 * result is set. This covers a win, a loss and a retired arena battle. One test loads the next
 * wave's party by the updated battle count.
 */
using BattleParam;
using UnityEngine;
using Xunit;

namespace Game.Tests.Battle
{
	// A battle's end: its totals go into the quest's result, and the next wave's enemies follow.
	public class ResultTests
	{
		[Fact]
		public void WonBattleAddsToQuestResultAndRecordsHowEnemiesFell()
		{
			var scene = new BattleScene();
			CharacterControl standing = scene.Enemy("standing", Attribute.Fire);
			CharacterControl fallen = scene.Enemy("fallen", Attribute.Fire);
			fallen.CharaParam.hp_ = 0;
			// DeadCharacter on the hp-0 enemy marks it as fallen. In killEnemyStatus it shows as
			// kNORMAL, while the standing enemy stays kNON, in list order.
			scene.state.DeadCharacter(fallen);
			BattleResultController result = scene.system.battle_result_controller;
			result.total_player_attack_damage = 1200;
			result.get_item.Add(new DropItem());

			result.BattleEndResultSet(scene.state);

			BattleDataSystem.BattleResult quest = scene.data.battle_result;
			Assert.Equal(1, quest.total_battle_count);
			Assert.Equal(1200, quest.total_player_attack_damage);
			Assert.Single(quest.drop_item_list);
			var knock_down = Assert.Single(quest.enemy_knock_down_list);
			// One status per enemy, in the order the enemies were added.
			Assert.Equal(new[] { (int)DEAD_TYPE.kNON, (int)DEAD_TYPE.kNORMAL }, knock_down.killEnemyStatus);
		}

		[Fact]
		public void QuestKeepsTheLargestHitOfItsBattles()
		{
			var scene = new BattleScene();
			BattleResultController result = scene.system.battle_result_controller;
			// The first battle records 500 and 3.
			result.max_player_attack_damage = 500;
			result.max_player_attack_hit = 3;
			result.BattleEndResultSet(scene.state);
			// The second battle's smaller 300 and 2 must not replace the first's, so the quest
			// keeps maxima rather than the last battle's values.
			result.max_player_attack_damage = 300;
			result.max_player_attack_hit = 2;

			result.BattleEndResultSet(scene.state);

			Assert.Equal(500, scene.data.battle_result.max_player_attack_damage);
			Assert.Equal(3, scene.data.battle_result.max_player_attack_hit_count);
		}

		[Fact]
		public void NextWaveLoadsTheNextEnemyParty()
		{
			var scene = new BattleScene();
			// the quest's next wave, after the scene's
			scene.game.data_system.dictionary_data_system.enemy_param.param.list_.Add(new CharacterParam { instance_id = 92000002, max_hp_ = 200 });
			scene.data.enemy_param_org.Add(new EnemyParty { enemy_id_list = { 92000002 }, enemy_level_list = { 1 } });

			scene.system.battle_result_controller.BattleEndResultSet(scene.state);
			// The count is 1 after BattleEndResultSet, and it picks the party just added.
			EnemyParty wave = scene.game.data_system.EnemyPartyLoad(scene.data.battle_result.total_battle_count);

			Assert.Equal(200, Assert.Single(wave.EnemysParamList).max_hp_);
		}

		[Fact]
		public void BattleIsWonWhenNoEnemyStands()
		{
			var scene = new BattleScene();
			scene.Player("player", Attribute.Fire);
			CharacterControl enemy = scene.Enemy("enemy", Attribute.Water);
			enemy.CharaParam.hp_ = 0;
			scene.state.DeadCharacter(enemy);
			EngineLoop.RunFrame();

			// Auto recovery moves the battle on through its states. RunUntil allows up to 90
			// frames for a result to be set.
			scene.state.SetState<BattleStateManager.BattleAutoRecoveryState>();

			Assert.True(EngineLoop.RunUntil(() => scene.data.battle_result.result != BattleDataSystem.BATTLE_RESULT.kNONE, 90));
			Assert.Equal(BattleDataSystem.BATTLE_RESULT.kCLEAR, scene.data.battle_result.result);
		}

		[Fact]
		public void BattleIsLostWhenNoPlayerStands()
		{
			var scene = new BattleScene();
			CharacterControl player = scene.Player("player", Attribute.Fire);
			scene.Enemy("enemy", Attribute.Water);
			player.CharaParam.hp_ = 0;
			scene.state.DeadCharacter(player);
			EngineLoop.RunFrame();

			scene.state.SetState<BattleStateManager.BattleAutoRecoveryState>();

			Assert.True(EngineLoop.RunUntil(() => scene.data.battle_result.result != BattleDataSystem.BATTLE_RESULT.kNONE, 90));
			Assert.Equal(BattleDataSystem.BATTLE_RESULT.kDEADPARTY, scene.data.battle_result.result);
			// A lost battle is still counted once in the quest's totals.
			Assert.Equal(1, scene.data.battle_result.total_battle_count);
		}

		[Fact]
		public void RetiredArenaBattleIsCountedAndGoesToTheArenaResult()
		{
			var scene = new BattleScene();
			scene.Player("player", Attribute.Fire);
			scene.Enemy("enemy", Attribute.Water);
			// With the arena type and a PvP enemy, the end goes to the ArenaResult scene. RunUntil
			// waits up to 200 frames for it.
			scene.data.battle_type = BattleDataSystem.BATTLE_TYPE.ARENA;
			scene.game.data_system.arena_system.Enemy_Type = ArenaSystem.ENEMY_TYPE.kPVP;

			// the menu's retire, once the lose animation has played
			scene.state.OnRetire();

			Assert.True(EngineLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "ArenaResult", 200));
			Assert.Equal(BattleDataSystem.BATTLE_RESULT.kRETIRE, scene.data.battle_result.result);
			// A retired battle is counted once, as won and lost battles are.
			Assert.Equal(1, scene.data.battle_result.total_battle_count);
		}
	}
}
