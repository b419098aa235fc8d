/*
 * Builds passive action skill data for battle from the dictionary's passive_action table. Each
 * DicPassiveAction becomes one PassiveActionMotionAttackData: scalar fields are copied or cast to
 * battle enums, add_param_list entries become SkillPowerParameterBase values in skillparam, and
 * state_list entries become ConditionParam values in conditionParam. SetDictionaryText feeds
 * SetDictionaryData from response text, and SetParam refills the list with clones. An empty
 * passive table keeps the current list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;
using WebClient.API;
using WebClient.API.master;
using BattleParam;

[System.Serializable]
public class DictionaryParamPassiveActionSkillAttack
{
	[SerializeField]
	public List<PassiveActionMotionAttackData>		list_				= new List<PassiveActionMotionAttackData>();
}

// PassiveActionMotionAttackData
public class DictionaryDataPassiveActionSkillAttack : DictionaryDataBase<DictionaryParamPassiveActionSkillAttack,		// ParamType
															PassiveActionMotionAttackData					// param_list 要素の型
															>
{
	// Start
	public void Start()
	{
		Init();
	}
	
	// 辞書データのテキストからデータを作成する
	public void SetDictionaryText(string	in_text)
	{		
		ApiResponseStruct	res = JsonUtility.FromJson<ApiResponseStruct>( in_text );
		getDictionaryResponse get = JsonUtility.FromJson<getDictionaryResponse>( res.response );
		
		SetDictionaryData( get.dictionary );
	}
	
	public override void SetDictionaryData(AllDictionary		dic_struct)
	{
		List<DicPassiveAction>			passive_param_list = dic_struct.passive_action;
		
		if ( passive_param_list.Count == 0 ) return;
		
		param_.list_.Clear();
		
		foreach( DicPassiveAction temp_dic_passive in passive_param_list )
		{
			PassiveActionMotionAttackData			param = new PassiveActionMotionAttackData();
			param.skill_id						= temp_dic_passive.passive_id;
			param.icon_type						= temp_dic_passive.icon_type;
			// Numeric ids from the dictionary are cast straight to enums with no range check, so
			// they must match the enum values.
			param.hp_effect_type_				= (HP_EFFECT_TYPE)temp_dic_passive.hp_effect_type;
			param.action_type_					= (PassiveActionType)temp_dic_passive.skill_type;
			param.attributeType					= (AttributeType)temp_dic_passive.element_id;
			param.guard_						= temp_dic_passive.guard_deduct;
			param.passive_start_range			= (TARGET_SIDE)temp_dic_passive.invocation_range;
			param.range_power					= temp_dic_passive.invocation_range_num;
			param.incidence						= temp_dic_passive.skill_incidence;
			param.motion_id						= temp_dic_passive.production;
			
			// Parameter corrections keep the order of add_param_list.
			foreach( DicAddParameter param_data in temp_dic_passive.add_param_list )
			{
				SkillPowerParameterBase param_temp					= new SkillPowerParameterBase();
				
				param_temp.player_attack_kind_		= (COMMAND_SKILL_PARAMETER)param_data.param_id;
				param_temp.target_					= (COMMAND_SKILL_PARAMETER_TARGET)param_data.param_target;
				param_temp.player_attack_correction_= param_data.param_rate;
				
				param.skillparam.Add( param_temp );
			}
			
			// Each state entry carries its type, effect size, rate, turn count and purpose into
			// one ConditionParam.
			foreach( SkillBadStatus param_data in temp_dic_passive.state_list )
			{
				ConditionParam			cond_param						= new ConditionParam();
				
				cond_param.condition_id					= (ConditionKind)param_data.type;
				cond_param.condition_power				= param_data.effect_size;
				cond_param.condition_rate				= param_data.rate;
				cond_param.condition_turn				= param_data.turn;
				cond_param.use_purpose					= (UsePurposeType)param_data.action;
				param.conditionParam.Add( cond_param );
			}
			param.enemy_defence_correction_		= temp_dic_passive.through_rate;
			param.secondary_effect_ratio_		= temp_dic_passive.secondary_effect;
			param.hp_effect_type_				= (HP_EFFECT_TYPE)temp_dic_passive.hp_effect_type;
			param.hitpoint_change_num_			= temp_dic_passive.hp_effect_value;
			// min_random_hit sets the base hit count, and max_random_hit goes into
			// max_randam_hit_add.
			param.hit_count						= temp_dic_passive.min_random_hit;
			param.max_randam_hit_add			= temp_dic_passive.max_random_hit;
			param.growth_parameter_id			= temp_dic_passive.skill_growth_id;
			
			param_.list_.Add( param );	
		}
	}
	// パラメータをセットする
	public override void SetParam(DictionaryParamPassiveActionSkillAttack	in_param)
	{
		param_.list_.Clear();
		
		foreach( PassiveActionMotionAttackData temp_dictionary in in_param.list_ )
		{
			PassiveActionMotionAttackData		temp		= temp_dictionary.Clone();
			
			param_.list_.Add( temp );			
		}
	}
}
