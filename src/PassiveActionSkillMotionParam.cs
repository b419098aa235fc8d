/*
 * Holds the editor-set data for one passive action skill and returns figures adjusted by skill
 * level. Each derived getter starts from the base value in attack_data and adds the matching
 * SkillLvupParameter value; the enemy defence getter subtracts it and clamps the result instead.
 * PassiveSkillStateName pads the motion id to two digits, so id 3 gives "Passive_Skill_03". Clone
 * copies the asset together with its attack data.
 */
using System.Collections.Generic;
using UnityEngine;
using BattleParam;


[CreateAssetMenu(fileName = "PassiveActionSkillMotionParam", menuName = "ScriptableObject/PassiveActionSkillMotionParam")]
public class PassiveActionSkillMotionParam : ScriptableObject
{
	public int								skill_id;
	public int								skill_motion_id;				// モーションid

	public PassiveActionMotionAttackData	attack_data;

	[Header("[バフデバフ,エフェクト設定]")]
	public List<BuffData>					BuffDatas;
	public List<SoundEffectData>			SoundEffectData;
	public List<VoicesData>					voice_data;

	[Header("対象との距離")]
	public float							Distance = 5.5f;

	[Header("ターゲット")]
	public MotionTarget						attackTarget;

	[Header("[スキルレベルによる上昇パラメーター]")]
	public SkillLvupParameter				skill_lvup_param = new SkillLvupParameter();

	//========================================================================================

	public string PassiveSkillStateName { get { return "Passive_Skill_"+ skill_motion_id.ToString("D2"); } }
	public string PassiveSkillTextKey   { get { return "passive_name_"+skill_id.ToString(); } }

	//========================================================================================
	public PassiveActionSkillMotionParam Clone()
	{
		// MemberwiseClone is shallow, so the lists and skill_lvup_param stay shared with the
		// original.
		var cln = MemberwiseClone() as PassiveActionSkillMotionParam;
		// Gives the copy its own attack data object, so changing its value fields leaves the
		// original's untouched.
		cln.attack_data = cln.attack_data.Clone();
		return cln;
	}
	/// <summary> 使用する全てのConditionParamを返す </summary>
	public List<BattleParam.ConditionParam> UseCnditionParam
	{
		get{
			List<BattleParam.ConditionParam> u_list = new List<BattleParam.ConditionParam>(); 

			// Builds a fresh ConditionParam for each base entry, leaving attack_data unchanged.
			// Index i is also used on the skill_lvup_param lists, so they must be at least as long
			// as conditionParam. Example: base power 10 plus level bonus 5 gives 15.
			for( int i=0 ; i < attack_data.conditionParam.Count ; ++i ){
				ConditionParam cond = new ConditionParam();
				cond.condition_id    = attack_data.conditionParam[i].condition_id;
				cond.use_purpose     = attack_data.conditionParam[i].use_purpose;
				cond.condition_power = attack_data.conditionParam[i].condition_power + skill_lvup_param.condition_power[i];
				cond.condition_rate  = attack_data.conditionParam[i].condition_rate  + skill_lvup_param.condition_rate[i];
				cond.condition_turn  = attack_data.conditionParam[i].condition_turn  + skill_lvup_param.condition_turn[i];
				u_list.Add(cond);
			}

			return u_list;
		}
	}
	public PassiveActionType ActionType { get { return attack_data.action_type_; } }
	public TARGET_SIDE StartRange { get { return attack_data.passive_start_range; } }
	public int RangePower {                 // 補正後add_power
		get{
			int pow = attack_data.range_power+ skill_lvup_param.passive_range_power;
			return pow;
		}
	}
	public int Incidence {                  // 補正後命中率
		get{
			int rate = attack_data.incidence + skill_lvup_param.passive_rate;
			return rate;
		}
	}
	public int EnemyDefenceCorrection {     // 補正後の敵防御力下げ
		get{
			// The level bonus lowers this value, and the clamp keeps it between 0 and 9999; for
			// example, 20 - 30 = -10 becomes 0.
			int correct = attack_data.enemy_defence_correction_ - skill_lvup_param.enemy_defence_correction;
			int ret = Mathf.Clamp(correct,0,9999);
			return ret;		
		}
	}
	public int Guard {                      // 補正後の防御力
		get{
			int guard = attack_data.guard_+skill_lvup_param.guard_rate;
			return guard;
		}
	}

}

[System.Serializable]
public class PassiveActionMotionAttackData : MotionAttackDataBase{

	public TARGET_SIDE passive_start_range;

	public int         range_power					= 0;
	public int         incidence					= 0;

	public int         motion_id					= 0;

	public PassiveActionType   action_type_       	= PassiveActionType.Add_attack;

	//========================================================================================
	public PassiveActionMotionAttackData Clone()
	{
    	return MemberwiseClone() as PassiveActionMotionAttackData;
    }

}
