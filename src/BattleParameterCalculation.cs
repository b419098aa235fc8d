using UnityEngine;
using BattleParam;

/// <summary>
/// 戦闘時のパラメータを算出する戦闘計算系統のスクリプト
/// A character's battle values are its basic ones (memoria_basic_param), raised by its auto
/// skills (ability_basic_param, in percent) and then by its attack, defense and speed conditions
/// (in percent).
/// </summary>
public class BattleParameterCalculation
{
	public BattleParameterCalculation()
	{

	}

	/// <summary>
	/// in_init takes the character's present values as its basic ones (an enemy, as loaded) and
	/// fills its HP.
	/// </summary>
	public void SetBattleParameter(CharacterControl chara, bool in_init)
	{
		CharacterParam param = chara.CharaParam;
		if (in_init)
		{
			param.memoria_basic_param = new CharacterParameterBase(param);
		}
		CharacterParameterBase basic = param.memoria_basic_param;
		AbilityParameterBase ability = param.ability_basic_param;
		ConditionManager condition_manager = chara.GetManager.battle_main.battle_system_control.condition_manager_;

		int max_hp = Raise(basic.max_hp_, ability.max_hp_);
		if (param.max_hp_ != max_hp)
		{
			param.max_hp_ = max_hp;
		}
		if (in_init)
		{
			param.init_hp_ = param.max_hp_;
		}
		else if (param.hp_ > param.max_hp_)
		{
			param.hp_ = param.max_hp_;
		}

		param.attack_			= Raise(Raise(basic.attack_, ability.attack_), condition_manager.SumClampConditionPower(chara.ConditionList, ConditionKind.kATTACK_UP));
		param.defense_			= Raise(Raise(basic.defense_, ability.defense_), condition_manager.SumClampConditionPower(chara.ConditionList, ConditionKind.kDEFENSE_UP));
		param.speed_			= Raise(Raise(basic.speed_, ability.speed_), condition_manager.SumClampConditionPower(chara.ConditionList, ConditionKind.kSPEED_UP));
		param.critical_rate_	= basic.critical_rate_ + ability.critical_rate_;
		param.critical_power_	= basic.critical_power_ + ability.critical_power_;
		chara.SPEED				= param.speed_;
	}

	/// <summary> value raised by percent, truncated: 1000 by 30 gives 1300 </summary>
	static int Raise(int value, int percent)
	{
		return (int)(value * ((100f + percent) / 100f));
	}
}
