/*
 * Builds the battle skill table of MotionAttackData from the sub_skill rows of an AllDictionary.
 * Each row's scalar fields are either cast to the battle enums or copied as they are. Its
 * add_param_list becomes SkillPowerParameterBase entries in skillparam, and its state_list becomes
 * ConditionParam entries in conditionParam, both in row order. SetParam replaces the table with a
 * copy of a prepared list.
 */
using System.Collections.Generic;
using WebClient.Struct;
using BattleParam;

/// スキルアタック辞書(サブスキルのマスターから作る)
public class DictionaryDataSkillAttack : DictionaryDataBase<DictionaryParamSkillAttack, MotionAttackData>
{
	// Start
	public void Start()
	{
		Init();
	}

	public override void SetDictionaryData(AllDictionary dic_struct)
	{
		List<DicSubSkill> in_list = dic_struct.sub_skill;

		// An empty list keeps the table already loaded.
		if( in_list.Count == 0 ) return;

		param_.list_.Clear();
		// Filled as the passive action table is, from the matching fields of the skill row.
		foreach( DicSubSkill in_data in in_list )
		{
			MotionAttackData param = new MotionAttackData();
			param.skill_id					= in_data.skill_id;
			param.skillKind					= (SkillKind)in_data.type;
			param.attackTarget				= (MotionTarget)in_data.target;
			param.attributeType				= (AttributeType)in_data.element;
			param.skill_wait_time			= in_data.wait_time;
			param.charge_time				= in_data.charge_time;
			// through_rate becomes the enemy defence correction and guard_deduct the guard value,
			// both unscaled.
			param.enemy_defence_correction_	= in_data.through_rate;
			param.guard_					= in_data.guard_deduct;
			param.secondary_effect_ratio_	= in_data.secondary_effect;
			param.hp_effect_type_			= (HP_EFFECT_TYPE)in_data.hp_effect_type;
			param.hitpoint_change_num_		= in_data.hp_effect_value;
			// The random hit range is split: min_random_hit becomes the base hit_count and
			// max_random_hit goes into max_randam_hit_add as given, with no arithmetic between
			// them.
			param.hit_count					= in_data.min_random_hit;
			param.max_randam_hit_add		= in_data.max_random_hit;
			param.skill_ai_Probability		= in_data.ai_skill_rate;
			param.skill_ai_use_cast_turn	= in_data.ai_cont_use_limit;
			param.growth_parameter_id		= in_data.skill_growth_id;
			param.icon_type					= in_data.icon_type;

			foreach( DicAddParameter param_data in in_data.add_param_list )
			{
				SkillPowerParameterBase param_temp		= new SkillPowerParameterBase();
				// Each numeric id is cast straight to its enum, so an id the enum does not name is
				// kept as an unnamed value rather than rejected.
				param_temp.player_attack_kind_			= (COMMAND_SKILL_PARAMETER)param_data.param_id;
				param_temp.target_						= (COMMAND_SKILL_PARAMETER_TARGET)param_data.param_target;
				param_temp.player_attack_correction_	= param_data.param_rate;
				param.skillparam.Add( param_temp );
			}

			foreach( SkillBadStatus param_data in in_data.state_list )
			{
				ConditionParam cond_param		= new ConditionParam();
				cond_param.condition_id			= (ConditionKind)param_data.type;
				cond_param.condition_power		= param_data.effect_size;
				cond_param.condition_rate		= param_data.rate;
				cond_param.condition_turn		= param_data.turn;
				cond_param.use_purpose			= (UsePurposeType)param_data.action;
				param.conditionParam.Add( cond_param );
			}
			param_.list_.Add( param );
		}
	}

	public override void SetParam(DictionaryParamSkillAttack in_param)
	{
		param_.list_ = new List<MotionAttackData>( in_param.list_ );
	}
}
