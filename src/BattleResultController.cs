/*
 * Accumulates one battle's statistics, including player damage and hits, chains, actions, roulette
 * rewards and drops. At battle end it folds them into the quest-wide result held by the data
 * system. SetDamageResult and AddChainResult feed counters during the battle, and other code adds
 * to the public fields directly. BattleEndResultSet then adds the totals, keeps the larger maxima,
 * appends drops and records how each enemy died.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleResultController : MonoBehaviour
{
	[SerializeField] 
	[Header("現バトル中総ダメージ結果")]
	public int total_player_attack_damage;
	/// <summary>
	/// The max fields hold the largest single damage entry or hit count seen this battle, not a
	/// sum.
	/// </summary>
	public int max_player_attack_damage;
	public int total_overkill_damage;
	public int total_player_attack_hit;
	public int max_player_attack_hit;
	public int kizunadrive_count;
	public int total_chain_count;
	public int total_player_action_count;
	public int total_wait_time;
	public int total_dead_player_count;
	public int total_roulette_count;
	public int total_roulette_bonus_strength_stone;
	public int total_roulette_bonus_friend_point;
	public int total_roulette_bonus_speedrun_point;
	public int total_drop_strength_stone;
	public List<BattleParam.DropItem> get_item = new List<BattleParam.DropItem>();
	public List<ChainRouletteCount> get_lottery_list_count = new List<ChainRouletteCount>();		// ルーレット抽選結果
	
	// そのバトルでの PLAYER のトータルダメージを記録する
	public void SetDamageResult ( CharacterControl action_character, List<DamageController.Damage_list_param> damage_list)
	{
		// Only player actions count, and within them only entries that target an enemy. Two enemy
		// entries of 500 and 800 give a total of 1300 and a max of 800.
		if ( action_character.SimpleKind() == CharacterSimpleKind.kEnemy) return; 
		
		foreach ( DamageController.Damage_list_param damage_param in damage_list )
		{
			if ( damage_param.target_character.SimpleKind() == CharacterSimpleKind.kEnemy )
			{
				total_player_attack_damage += damage_param.total_damage;
				
				if ( max_player_attack_damage <= damage_param.total_damage)
				{
					max_player_attack_damage = damage_param.total_damage;
				}
				
				total_overkill_damage += damage_param.total_overkill_damage;	// オーバーキルダメージ
				total_player_attack_hit += damage_param.total_hit;

				if (max_player_attack_hit <= damage_param.total_hit)
				{
					max_player_attack_hit = damage_param.total_hit;
				}
			}
		}
	}
	// バトル終了直前の結果 セット
	public void BattleEndResultSet(BattleStateManager context)
	{
		// Reads values from the context's battle result controller, which need not be this
		// instance. Each call adds the battle to the quest totals again and increments
		// total_battle_count, so calling it twice counts the battle twice.
		BattleResultController battle_result = context.battle_main.battle_system_control.battle_result_controller;
		
		BattleDataSystem.BattleResult battle_data = GameSystem.instance.data_system.battle_data_system.battle_result;
		
		battle_data.total_drop_strength_stone += battle_result.total_drop_strength_stone;
		
		battle_data.total_player_attack_damage += battle_result.total_player_attack_damage;
		// Per-battle maxima are compared, so the quest totals hold the largest single hit and hit
		// count.
		battle_data.max_player_attack_damage = Mathf.Max(battle_data.max_player_attack_damage, battle_result.max_player_attack_damage);
		battle_data.total_player_attack_overkill_damage += battle_result.total_overkill_damage;
		battle_data.total_player_attack_hit_count += battle_result.total_player_attack_hit;
		battle_data.max_player_attack_hit_count = Mathf.Max(battle_data.max_player_attack_hit_count, battle_result.max_player_attack_hit);
		battle_data.total_kizuna_drive_count += battle_result.kizunadrive_count;
		battle_data.total_chain_count += battle_result.total_chain_count;
		battle_data.total_player_turn_count += battle_result.total_player_action_count;
		battle_data.total_wait_time += battle_result.total_wait_time;
		battle_data.total_roulette_start += battle_result.total_roulette_count;
		battle_data.total_chain_strength_stone += battle_result.total_roulette_bonus_strength_stone;
		battle_data.total_chain_friend_point   += battle_result.total_roulette_bonus_friend_point;
		battle_data.total_chain_speedrun_point += battle_result.total_roulette_bonus_speedrun_point;
		
		battle_data.total_battle_count++;

		battle_data.total_dead_player_count += battle_result.total_dead_player_count;
		
		// Drops are copied into a temporary list before being appended to the quest drop list.
		List<BattleParam.DropItem> dummy = new List<BattleParam.DropItem>();
		
		int count = context.battle_main.battle_system_control.battle_result_controller.get_item.Count;
		for ( int ii = 0; ii < count; ii++)
		{
			dummy.Add ( context.battle_main.battle_system_control.battle_result_controller.get_item[ii] );
		}
		
		for ( int ii = 0; ii < count; ii++)
		{
			battle_data.drop_item_list.Add( dummy[ii] );
		}
		
		
		//==========================================
		//到達バトル回数記録(kill発生時のみ)
		questResultAPI.BattleNumber battleNum = new questResultAPI.BattleNumber();
		
		// Speed runs clear the list first and keep only the latest battle's knock-down record;
		// other battle types append one record per battle.
		if (GameSystem.instance.data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.SPEED_RUN)
		{
		//SpeedRun../
			battle_data.enemy_knock_down_list.Clear();
		}
		//生存敵と死亡敵を番号順に格納
		List<CharacterControl> enemy_list = new List<CharacterControl>();

		for ( int i = 0; i < context.enemy_list.Count; i++ )
		{
			enemy_list.Add ( context.enemy_list[i] );
		}
		
		for ( int i = 0; i < context.dead_enemy_list.Count; i ++ )
		{
			enemy_list.Add ( context.dead_enemy_list[i] );
		}
		
		// Living and dead enemies are merged and sorted by player_number, so killEnemyStatus lists
		// enemies in number order.
		enemy_list.Sort( (CharacterControl a, CharacterControl b) =>
		                {
			return a.player_number - b.player_number; 
		});


		//死亡タイプ登録
		for ( int i = 0; i < enemy_list.Count; i ++ )
		{
			// The checks are ordered: a kizuna drive death wins over suicide, which wins over a
			// normal death. An enemy with none of these flags set is recorded as kNON.
			DEAD_TYPE isDeadType = DEAD_TYPE.kNON;

			if (enemy_list[i].CharaParam.kizuna_drive_dead == true)
			{
				isDeadType = DEAD_TYPE.kKIZUNA_DRIVE;
			}
			else if (enemy_list[i].CharaParam.suicide_dead == true)
			{
				isDeadType = DEAD_TYPE.kSUICIDE;
			}
			else if (enemy_list[i].CharaParam.is_dead == true)
			{
				isDeadType = DEAD_TYPE.kNORMAL;
			}

			battleNum.killEnemyStatus.Add((int)isDeadType);
		}
	
		battle_data.enemy_knock_down_list.Add(battleNum);
		//==========================================
	}

	public void AddChainResult()
	{
		total_chain_count++;
	}

	// アイテムを種類ごとに取得
	public int GetItemRarityNum(int type)
	{
		int count = 0;
		for ( int ii = 0; ii < get_item.Count; ii++)
		{
			// Only the first reality value is compared, so every drop needs at least one.
			if ( type == get_item[ii].reality[0])
				count++;
		}

		return count;
	}
}
