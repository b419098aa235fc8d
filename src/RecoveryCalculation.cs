/*
 * Computes healing for direct heals, skill-based heals, per-turn auto healing, revival and drain.
 * Each method returns 0 when the target has kHEALING_INVALID. Each adds the target's recovery_
 * bonus as percentage points and truncates the result to int.
 */
using UnityEngine;
using BattleParam;

/// <summary>
/// 回復量を算出する戦闘計算系統のスクリ
/// プト
/// </summary>
public class RecoveryCalculation
{
	public RecoveryCalculation()
	{

	}

	public int GetRecoveryHP(CharacterControl target, int recovery_point) //生かすこと前提
	{
		if (target.CheckCondition(ConditionKind.kHEALING_INVALID))
		{
			return 0;
		}
		float bonus = target.CharaParam.ability_basic_param.recovery_;
		// A recovery_point of 200 with a bonus of 20 gives 200 × 120 / 100 = 240.
		return (int)(recovery_point * (100 + bonus) / 100);
	}

	/// <summary>
	/// 回復量を算出して返す（回復路線ではない）
	/// </summary>
	public int GetRecoveryHP(CharacterControl action_character, CharacterControl target_character, SkillPowerParameterBase param_target, int recovery_num)
	{
		if (target_character.CheckCondition(ConditionKind.kHEALING_INVALID))
		{
			return 0;
		}

		ReferenceParamCalculation reference_param = GameSystem.instance.battle_calculation_system.reference_parameter_aluclation;
		float reference_param_value = (float)reference_param.get_parameter(action_character, target_character, param_target);
		float recovery_bonus = target_character.CharaParam.ability_basic_param.recovery_;
		// The bonus is added to recovery_num as percentage points, not applied afterwards. A
		// reference value of 1000, a recovery_num of 50 and a bonus of 10 give 1000 × 0.6 = 600.
		int result = (int)((float)reference_param_value * (((float)recovery_num + recovery_bonus) / 100));

		return result;
	}

	/// <summary>
	/// ターン毎のHP回復量を返す
	/// </summary>
	public int GetAutoRecoveryHP(CharacterControl target_character) //生かすこと前提
	{
		if (target_character.CheckCondition(ConditionKind.kHEALING_INVALID))
		{
			return 0;
		}

		ConditionManager condition_manager = target_character.GetManager.battle_main.battle_system_control.condition_manager_;
		float healing_point = condition_manager.SumClampConditionPower(target_character.ConditionList, ConditionKind.kAUTO_HEALING);
		float recovery_bonus = target_character.CharaParam.ability_basic_param.recovery_;
		// A max HP of 5000, an auto-healing total of 10 and a bonus of 5 give 750. The recovery
		// bonus alone yields a nonzero amount even with no auto-healing condition.
		return (int)(target_character.CharaParam.max_hp_ * ((healing_point + recovery_bonus) / 100));
	}

	/// <summary>
	/// 蘇生時のHP回復量を返す
	/// </summary>
	public int GetAutoRevivalHP(CharacterControl target_character) //生かすこと前提
	{
		if (target_character.CheckCondition(ConditionKind.kHEALING_INVALID))
		{
			return 0;
		}

		ConditionManager condition_manager = target_character.GetManager.battle_main.battle_system_control.condition_manager_;
		float healing_point = condition_manager.SumClampConditionPower(target_character.ConditionList, ConditionKind.kREVIVAL_RESERVE);
		float recovery_bonus = target_character.CharaParam.ability_basic_param.recovery_;
		// Uses the same formula as per-turn healing, but with the revival-reserve condition total
		// as the percentage.
		return (int)(target_character.CharaParam.max_hp_ * ((healing_point + recovery_bonus) / 100));
	}

	public int GeDrainHP(CharacterControl target_character, int Damage, int recovery_point)
	{
		if (target_character.CheckCondition(ConditionKind.kHEALING_INVALID))
		{
			return 0;
		}
		float bonus = target_character.CharaParam.ability_basic_param.recovery_;
		// A Damage of 400, a recovery_point of 25 and a bonus of 0 give 400 × 0.25 = 100.
		return (int)(Damage * ((recovery_point + bonus) / 100));
	}
}
