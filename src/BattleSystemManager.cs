/*
 * Battle-side facade that owns the current target list and forwards targeting and damage to its
 * controllers. The targeting methods clear and refill battle_target_list, and the damage methods
 * act on that list, so targets must be set before damage. It also reads drop and roulette totals
 * from the battle result controller.
 */
using System.Collections.Generic;
using UnityEngine;


public class BattleSystemManager : MonoBehaviour
{
	public DamageController damage_controller_ = null;
	public ConditionManager condition_manager_ = null;
	public DialogController dialog_controller_ = null;
	public SkillCameraChanger skill_camera_controller = null;

	[SerializeField] public BattleResultController battle_result_controller;				// バトルの結果
	
	private TargetController target_controller_ = new TargetController();					// Target
	public TimeLineController time_line_controller = new TimeLineController();				// TimeLine

	/// <summary>
	/// Stays 999 until Init replaces it with the turn limit from the data parameters.
	/// </summary>
	public int limited_turn = 999;
	
	public DataSystem data_system;
	
	/// <summary>
	/// Gives the time line controller the battle state manager it works with.
	/// </summary>
	public void Init( BattleStateManager battle_state_manager )
	{
		data_system = GameSystem.instance.data_system;
		
		time_line_controller.battle_state_manager = battle_state_manager;

		limited_turn = data_system.data_param.battle_limited_turn;
	}
	
	[Header("ターゲットリスト")]
	public List<CharacterControl> battle_target_list = new List<CharacterControl>();

	//====================================================================
	//攻撃対象リスト作成
	//機能的にはターゲッティング
	public void SetTargetPassiveAction( CharacterControl taget )
	{
		// A passive action targets exactly the one given character.
		battle_target_list.Clear();
		battle_target_list.Add( taget );
	}

	public void SetTargetlist( CharacterControl action_character )
	{
		battle_target_list.Clear();
		target_controller_.SetTargetlist( action_character, battle_target_list );
	}

	public void SetUnisonLastTarget( CharacterControl action_character )
	{
		battle_target_list.Clear();
		target_controller_.SetUnisonLastAttackTargetlist( action_character, battle_target_list );
	}
	//====================================================================

	//====================================================================
	//ダメージ処理
	public void SetDamage( CharacterControl action_character, int counter_rate = 0, bool check_reject = true, bool set_result = true )
	{
		// Damages whatever the last targeting call left in battle_target_list.
		damage_controller_.SetDamage( action_character, battle_target_list, counter_rate, check_reject, set_result );
	}

	//Unison Last attack
	public void SetUnisonLastDamage( List<CharacterControl> action_character, int hit_count )
	{
		damage_controller_.SetUnisonLastDamage( action_character, battle_target_list, hit_count );
	}
	//====================================================================


	public int GetDropItemNumber(int drop_item_kind)
	{
		return battle_result_controller.GetItemRarityNum( drop_item_kind );
	}
	
	public int GetDropPowerStone()
	{
		// Power stones combine battle drops with roulette strength-stone rewards, while speed-run
		// points come only from the roulette.
		int all_strength_stone = battle_result_controller.total_drop_strength_stone + battle_result_controller.total_roulette_bonus_strength_stone;
		return all_strength_stone;
	}

	public int GetSpeedRunPoint()
	{
		return battle_result_controller.total_roulette_bonus_speedrun_point;
	}
}
