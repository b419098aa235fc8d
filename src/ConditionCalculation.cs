using UnityEngine;
using BattleParam;

/// <summary>
/// 状態異常のダメージやシールドを算出する戦闘計算系統のスクリプト
/// Powers are the summed powers of a character's conditions (ConditionManager.SumClampConditionPower).
/// </summary>
public class ConditionCalculation
{
	/// <summary>
	/// Chance, in percent, that a blinded character's hit misses.
	/// </summary>
	const int kBLIND_MISS_RATE = 50;

	public ConditionCalculation()
	{

	}

	ConditionManager GetConditionManager(CharacterControl target_character)
	{
		return target_character.GetManager.battle_main.battle_system_control.condition_manager_;
	}

	/// <summary>
	/// 毒ダメージ: the poison power in percent of max HP; 5 on 1000 max HP gives 50.
	/// </summary>
	public int GetPoisonDamage(CharacterControl target_character)
	{
		float power = GetConditionManager(target_character).SumClampConditionPower(target_character.ConditionList, ConditionKind.kPOISON);
		return (int)(target_character.CharaParam.max_hp_ * (power / 100));
	}

	/// <summary>
	/// 炎症ダメージ: the burn power in percent of the HP left; 10 on 300 HP gives 30.
	/// </summary>
	public int GetBurnDamage(CharacterControl target_character)
	{
		float power = GetConditionManager(target_character).SumClampConditionPower(target_character.ConditionList, ConditionKind.kBURN);
		return (int)(target_character.CharaParam.hp_ * (power / 100));
	}

	/// <summary>
	/// 爆弾ダメージ: the bomb power as damage, raised in percent by a strengthened bomb; 200 with
	/// a strengthening of 50 gives 300.
	/// </summary>
	public int GetBombDamage(CharacterControl target_character)
	{
		ConditionManager condition_manager = GetConditionManager(target_character);
		float power = condition_manager.SumClampConditionPower(target_character.ConditionList, ConditionKind.kBOMB);
		float boot = condition_manager.SumClampConditionPower(target_character.ConditionList, ConditionKind.kBOMB_BOOT);
		return (int)(power * ((100 + boot) / 100));
	}

	/// <summary>
	/// シールド: the damage the target's shields still absorb.
	/// </summary>
	public float GetShield(CharacterControl target_character)
	{
		return GetConditionManager(target_character).SumClampConditionPower(target_character.ConditionList, ConditionKind.kSHIELD);
	}

	/// <summary>
	/// シールドの減少量: of the damage before the shield, as much as the shield holds.
	/// </summary>
	public int GetShieldDecrease(int damage, CharacterControl target_character)
	{
		int shield = (int)GetShield(target_character);
		return Mathf.Clamp(damage, 0, shield);
	}

	/// <summary>
	/// 盲目で攻撃が外れるか
	/// </summary>
	public bool BlindCheck()
	{
		return BattleRandom.Range(0, 100) < kBLIND_MISS_RATE;
	}
}
