/*
 * Computes the separate factors of a battle hit: a base damage from the skill's referenced
 * parameters and the target's defense, multipliers for buffs, condition and killer bonuses, weapon
 * weakness, attribute, resistance, guard and critical, and a random spread. Each method returns
 * its own value and none uses another's result, so the caller combines them. Most multipliers are
 * built as (100 + points) / 100, so zero points yield 1.0. Init replaces the field defaults with
 * values from the magic number dictionary and must run before any calculation that should use
 * those values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BattleParam;

/// <summary>
/// ダメージ量や回復量を算出する戦闘計算系統のスクリ
/// プト
/// </summary>
public class DamageCalculation
{
	//ダメージ計算系の初期化
	private float basic_magic_number_a = 750, basic_magic_number_b = 100;
	/// <summary>
	/// These defaults hold only until Init runs. The attribute ratios are percentages, so 130
	/// becomes a multiplier of 1.3 in GetAttribute.
	/// </summary>
	private int DamageAttributeAdvantageRatio = 130;
	private int DamageAttributeDisadvantageRatio = 70;
	private float ScatterUpper = 125.0f;
	private float ScatterLower = 75.0f;
	/// <summary>
	/// GetRandom divides the hit count by this, so each hit shifts both scatter bounds upward by
	/// hit_count / hit_coefficient percentage points.
	/// </summary>
	private int hit_coefficient = 2;

	public DamageCalculation()
	{

	}

	public void Init()
	{
		// Init reads through the global GameSystem.instance, so the dictionary data must already
		// be loaded when it is called.
		DictionaryDataSystem dictionary_data = GameSystem.instance.data_system.dictionary_data_system;
		//[-]攻撃係数A
		basic_magic_number_a = (float)dictionary_data.GetMagicNumberDictionary(1).magic_namber_num;
		//[-]攻撃係数B
		basic_magic_number_b = (float)dictionary_data.GetMagicNumberDictionary(2).magic_namber_num;
		//[-]属性有利
		DamageAttributeAdvantageRatio = dictionary_data.GetMagicNumberDictionary(3).magic_namber_num;
		//[-]属性不利
		DamageAttributeDisadvantageRatio = dictionary_data.GetMagicNumberDictionary(4).magic_namber_num;
		//[-]ダメージ乱数上限
		ScatterUpper = dictionary_data.GetMagicNumberDictionary(27).magic_namber_num;
		//[-]ダメージ乱数下限
		ScatterLower = dictionary_data.GetMagicNumberDictionary(28).magic_namber_num;
		//[-]連続ヒット係数
		hit_coefficient = dictionary_data.GetMagicNumberDictionary(57).magic_namber_num;
	}

	/// <summary>
	/// ダメージ量を算出する関数
	/// </summary>
	public float GetBasicDamage(CharacterControl action_character, CharacterControl target_character, List<CharacterControl> cheer_character_list = null)
	{
		// The damage is computed as an int, truncated and floored at 1, then returned as a float.
		int damage = 0;
		//[-]計算に使用するダメージ量　実際のスキル待遇とは順番に対応しているので注意
		float[] damage_magnification = new float[3] { 0.0f, 0.0f, 0.0f };
		float[] power = new float[3] { 0.0f, 0.0f, 0.0F };
		int skill_param_num = action_character.SelectSkill.attack_data.skillparam.Count;

		ReferenceParamCalculation reference_param = GameSystem.instance.battle_calculation_system.reference_parameter_aluclation;

		// The three slots play different roles in the formula below: slots 0 and 1 are added
		// together, and slot 2 scales that sum by 1 + value × power / 10000.
		List<SkillPowerParameterBase> skill_param = action_character.SelectSkill.UseSkillParam();
		//各スキル効果毎にダメージ量を算出して、スキル効果に対応したダメージ合算量を求める
		for (int param_index = 0; param_index < 3; param_index++)
		{
			// A slot beyond the skill's effect count gets magnification 0 and power 100. That adds
			// nothing to the sum and leaves the slot-2 factor at exactly 1.
			if (param_index < skill_param_num) //スキル効果あり
			{
				float parameter = reference_param.get_parameter(action_character, target_character, skill_param[param_index]);

				damage_magnification[param_index] = (float)(parameter);
				//アタッカー側プレイヤースキル補正
				power[param_index] = skill_param[param_index].player_attack_correction_;
			}
			else //スキル効果なし
			{
				damage_magnification[param_index] = 0;
				//アタッカー側プレイヤースキル補正
				power[param_index] = 100;
			}
		}

		if(cheer_character_list != null)
		{
			// Each cheering character adds its own referenced parameter to every active slot, but
			// its corrections are not read. The attacker's power values scale the combined
			// magnification.
			foreach(CharacterControl cheer_chara in cheer_character_list){
				for (int param_index = 0; param_index < 3; param_index++)
				{
					if (param_index < skill_param_num) //スキル効果あり
					{
						float parameter = reference_param.get_parameter(cheer_chara, target_character, skill_param[param_index]);
						damage_magnification[param_index] += parameter;
					}
				}
			}
		}

		//ダメージ量を求める計算式
		float numerator = (float)((damage_magnification[0] * (power[0] / 100) + damage_magnification[1] * (power[1] / 100))
			* (1 + damage_magnification[2] * (power[2] / 10000)) * basic_magic_number_a);
		// Worked example with a = 750 and b = 100: magnifications 200, 100 and 0 with power 100
		// each give a numerator of (200 + 100) × 1 × 750 = 225000. Defense 50 with
		// EnemyDefenceCorrection 100 gives a denominator of 50 × 1 × 1 + 750 = 800, so damage is
		// 281. Adding a keeps the denominator nonzero even at zero defense.
		float denominator = (float)(target_character.CharaParam.defense_ * (action_character.SelectSkill.EnemyDefenceCorrection / 100f) * (basic_magic_number_b / 100) + basic_magic_number_a);

		damage = (int)(numerator / denominator);

		// Truncation or a negative numerator can give zero or less; this step makes every hit deal
		// at least 1.
		if (damage <= 0)
		{
			damage = 1;
		}

		return damage;
	}

	/// <summary>
	/// 上下補正の値を算出する
	/// </summary>
	public float GetUpDown(CharacterControl action_character, CharacterControl target_character)
	{
		float owns_up_down_magnification = 0.0f;
		float consideration = action_character.GetManager.battle_main.battle_system_control.condition_manager_.SumClampConditionPower(action_character.ConditionList, ConditionKind.kATTACK_DAMAGE_UP); // アタッカー側の攻撃力アップ状態の総和を取得
		float oppnent_consideration = action_character.GetManager.battle_main.battle_system_control.condition_manager_.SumClampConditionPower(target_character.ConditionList, ConditionKind.kDEFENSE_DAMAGE_UP); // ターゲット側の防御ダメージアップ状態の総和を取得

		// The attacker's attack-up total minus the target's defense-damage-up total, as a
		// percentage. For example, 30 and 10 give (100 + 30 − 10) / 100 = 1.2. A larger target
		// total pushes the result below 1, and it can reach zero or below.
		owns_up_down_magnification = (float)((100 + consideration - oppnent_consideration) / 100);

		return owns_up_down_magnification;
	}

	/// <summary>
	/// コンディション特攻の値を算出する
	/// </summary>
	public float GetConditionPursuit(CharacterControl action_character, CharacterControl target_character, ref List<ConditionKind> killer_type)
	{
		float condition_pursuit = 0.0f;
		float condition_pursuit_bonus = 0.0f;
		List<ConditionParam> a_param_list = new List<ConditionParam>();
		List<ConditionParam> param_list = action_character.SelectSkill.UseCnditionParam();

		for (int i = 0; i < action_character.SelectSkill.attack_data.conditionParam.Count; i++)
		{
			// Only condition parameters whose purpose is bad_status_effective take part in the
			// pursuit bonus.
			if (param_list[i].use_purpose == UsePurposeType.bad_status_effective)
			{
				a_param_list.Add(param_list[i]);
			}
		}

		AbilityController ability_control = GameSystem.instance.data_system.battle_data_system.ability_control;

		for (int i = 0; i < a_param_list.Count; ++i)
		{
			// For each such condition the target currently has, its power is added and its id is
			// appended to killer_type. The list is only appended to, never cleared, so the
			// caller's existing entries remain.
			if (target_character.CheckCondition(a_param_list[i].condition_id) == true)
			{
				condition_pursuit_bonus += a_param_list[i].condition_power;

				killer_type.Add(a_param_list[i].condition_id);

				// Allies on the target's side hold abilities whose kind equals 110000 plus the
				// condition id. Those that pass the target-type check subtract their ability value
				// from the running bonus.
				int target_suppression_ability = 110000 + (int)a_param_list[i].condition_id;

				foreach (CharacterControl chara in target_character.GetManager.GetForceList(target_character, MotionTarget.CurrentSide))
				{
					foreach (DictionaryAbility ability_id in chara.CharaParam.ability_list)
					{
						foreach (AbilityData skill_ability in ability_id.ability_list)
						{
							if (skill_ability.kind == target_suppression_ability && ability_control.CheckAbilityTargetType(target_character.CharaParam, chara.CharaParam, ability_id, AbilityController.TriggerType.kNormal))
							{
								condition_pursuit_bonus -= chara.CharaParam.GetUsedAbilityData(skill_ability).value;
								// The clamp applies to the running total, so an ally ability can
								// also cancel bonus gained from earlier conditions. For example, a
								// bonus of 50 and an ability value of 80 give 0, which makes the
								// result 1.0.
								if (condition_pursuit_bonus < 0.0f)
								{
									condition_pursuit_bonus = 0.0f;
								}
							}
						}
					}
				}
			}
		}
		// With no matching conditions the result is 1.0; a bonus of 50 gives 1.5.
		condition_pursuit = (float)((100 + condition_pursuit_bonus) / 100);

		return condition_pursuit;
	}

	/// <summary>
	/// 武器相性補正の値を算出する
	/// </summary>
	public float GetWeapon(CharacterControl action_character, CharacterControl target_character)
	{
		float weapon_number = 1.0f;
		int calculation = 100;
		float weakness_point = 0.0f;

		for (int i = 0; i < action_character.CharaParam.attack_weakness.Count; ++i)
		{
			for (int j = 0; j < target_character.CharaParam.weakness.Count; ++j)
			{
				// Every matching pair counts, so duplicate entries in either list add the target's
				// weakness power more than once. A single match of power 50 gives 1.5.
				if (action_character.CharaParam.attack_weakness[i] == target_character.CharaParam.weakness[j].weaknes)
				{
					weakness_point += target_character.CharaParam.weakness[j].waknes_power;
				}
			}
		}

		weapon_number = (float)((calculation + weakness_point) / 100);

		return weapon_number;
	}

	/// <summary>
	/// キラー特攻補正の値を算出する
	/// </summary>
	public float GetKiller(CharacterControl action_character, CharacterControl target_character, ref List<int> killer_type)
	{
		float killer_number = 1.0f;
		int calculation = 100;
		float killer_point = 0.0f;
		for (int i = 0; i < action_character.CharaParam.attack_killer_list.Count; ++i)
		{
			// Entries of kind 0 are skipped and never match the target.
			if (action_character.CharaParam.attack_killer_list[i].Killer_kind == 0)
			{
				continue;
			}
			for (int j = 0; j < target_character.CharaParam.killer_kind_list.Count; ++j)
			{
				// Each match adds the attacker's power and appends the target's kind to
				// killer_type. Two matches of 20 each give (100 + 40) / 100 = 1.4.
				if (action_character.CharaParam.attack_killer_list[i].Killer_kind == target_character.CharaParam.killer_kind_list[j])
				{
					killer_point += action_character.CharaParam.attack_killer_list[i].Killer_power;
					killer_type.Add(target_character.CharaParam.killer_kind_list[j]);
				}
			}
		}
		killer_number = (float)((calculation + killer_point) / 100);
		return killer_number;
	}

	/// <summary>
	/// 属性関係の値を算出する
	/// </summary>
	public float GetAttribute(CharacterKind action_kind, Attribute action_attribute, CharacterControl target_character)
	{
		float attribute_number = 0.0f;
		AttributeDetermination attribute_determination = new AttributeDetermination();
		AttributeAdvantage attribute = AttributeAdvantage.Apposition;

		attribute = attribute_determination.GetAdvantage(action_kind, action_attribute, target_character.CharaParam);

		// Only the advantageous and disadvantage results change the value, giving 1.3 or 0.7 with
		// the default ratios. Every other result returns 1.0.
		switch (attribute)
		{
			case AttributeAdvantage.Advantageous:
				attribute_number = (float)(DamageAttributeAdvantageRatio / 100f);
				break;
			case AttributeAdvantage.Disadvantage:
				attribute_number = (float)(DamageAttributeDisadvantageRatio / 100f);
				break;
			default:
				attribute_number = 1.0f;
				break;
		}

		return attribute_number;
	}

	/// <summary>
	/// 属性耐久を算出する
	/// </summary>
	public float GetAttributeResistance(Attribute action_attribute, CharacterControl target_character)
	{
		float attribute_resistance_number = 0.0f;
		float calculation = 100;
		float resistance = (float)target_character.CharaParam.attribute_resist_parameter.Attribute_resist[(int)action_attribute];

		// The attribute index is added to kHEATRESIST_DOWN to pick the matching condition kind.
		// This only works if those ConditionKind values follow the same order as Attribute.
		ConditionKind attribute = (ConditionKind)((int)ConditionKind.kHEATRESIST_DOWN + (int)action_attribute);
		foreach (var cond in target_character.ConditionList)
		{
			if (cond.Condition_Mark == attribute)
			{
				resistance += cond.Condition_Power;
			}
		}
		// The clamp keeps the multiplier between 0.0 (resistance 100) and 2.0 (resistance −100).
		// For example, a base of 30 plus a condition power of −50 gives −20 and a multiplier of
		// 1.2.
		resistance = Mathf.Clamp(resistance, -100, 100);

		attribute_resistance_number = (float)((calculation - (float)resistance) / 100);

		return attribute_resistance_number;
	}

	/// <summary>
	/// ガードさせるかどうかを算出する
	/// </summary>
	public bool SetGuard(CharacterControl action_character, CharacterControl target_character)
	{
		float guard_number = 0.0f;

		//デバック機能関係
		if (GameSystem.instance.debug_input_system.GetDebugFlag("[06]Guard_Always") == false )
		{
			// When the debug flag is off, exactly one of the two guard conditions decides the
			// result. A target with both conditions, or with neither, goes on to the random roll.
			if (target_character.CheckCondition(ConditionKind.kGUARD_IMPOSSIBLE) == true  && target_character.CheckCondition(ConditionKind.kGUARD_ALWAYS) == false)
			{
				return false;
			}
			else if (target_character.CheckCondition(ConditionKind.kGUARD_ALWAYS) == true && target_character.CheckCondition(ConditionKind.kGUARD_IMPOSSIBLE) == false)
			{
				return true;
			}
		}

		int guard_value = BattleRandom.Range(0, 100);
		guard_value += 1;

		// The guard rate minus the skill's Guard value is a percentage threshold. For example, a
		// rate of 40 and a skill value of 10 give 30, so the guard succeeds when the roll plus one
		// is 30 or less.
		guard_number = (float)((float)target_character.CharaParam.guard_rate_ - (float)action_character.SelectSkill.Guard);

		//デバック機能関係
		if (GameSystem.instance.debug_input_system.GetDebugFlag("[06]Guard_Always"))
		{
			// The debug override sets the threshold to 100, so any roll up to 100 guards.
			guard_number = 100;
		}

		if (guard_value <= guard_number)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// ガード補正の値を算出する
	/// </summary>
	public float GetGuard(CharacterControl action_character, bool guard_flag)
	{
		float guard = 0.0f;

		//[-]貫通率による減少値分カット
		if (guard_flag == false)
		{
			guard = 1.0f;
		}
		else
		{
			// A guarded hit is multiplied by the attacker's penetration percentage, so 30 gives
			// 0.3.
			guard = action_character.CharaParam.penetration_ / 100f;
		}

		return guard;
	}

	/// <summary>
	/// クリティカルを起こすかどうかを算出する
	/// </summary>
	public bool SetCritical(CharacterControl action_character, CharacterControl target_character)
	{
		bool judge = false;

		ConditionManager condition_manager = action_character.GetManager.battle_main.battle_system_control.condition_manager_;
		float bonus = condition_manager.SumClampConditionPower(target_character.ConditionList, ConditionKind.kCRITICAL_RATE_UP);
		// The bonus is summed from target_character's condition list and added to the attacker's
		// critical rate. A rate of 10 with a bonus of 5 gives 15.
		float critical_result = (float)(action_character.CharaParam.critical_rate_ + bonus);

		//デバック機能関係
		if (GameSystem.instance.debug_input_system.GetDebugFlag("[05]Critical_Always"))
		{
			critical_result = 100;
		}

		int critical_rate = BattleRandom.Range(0, 100);
		critical_rate += 1;

		if (critical_rate <= critical_result)
		{
			judge = true;
		}
		else
		{
			judge = false;
		}

		return judge;
	}

	/// <summary>
	/// クリティカル補正の値を算出する
	/// </summary>
	public float GetCritical(CharacterControl action_character, bool critical_flag)
	{
		float critical = 0.0f;

		if (critical_flag == false)
		{
			critical = 1.0f;
		}
		else
		{
			// A critical hit uses the attacker's critical power as a percentage, so 150 gives 1.5.
			// A non-critical hit uses 1.0.
			critical = action_character.CharaParam.critical_power_ / 100f;
		}

		return critical;
	}

	/// <summary>
	/// ダメージの振れ幅を算出する
	/// </summary>
	public float GetRandom(int hit_count)
	{

		float random = 1.0f;
		// With the bounds 125 and 75, a coefficient of 2 and 4 hits, the roll falls between 0.77
		// and 1.27.
		float upper_num = (float)((ScatterUpper + (float)hit_count / (float)hit_coefficient) / 100);
		float lower_num = (float)((ScatterLower + (float)hit_count / (float)hit_coefficient) / 100);
		random = BattleRandom.Range(lower_num, upper_num);

		return random;
	}
}
