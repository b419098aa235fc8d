/*
 * Defines skill and attack motion data, plus a runtime view that combines it with skill level-up
 * bonuses. MotionParam is the authored asset with effects, sounds, voices and distance.
 * MotionParamClass copies that asset in its constructor, then holds a MotionAttackData and a
 * SkillLvupParameter; its properties add or subtract the two, clamping some results. Skill names
 * and descriptions are looked up as text keys through GameSystem's text manager. MotionParamClass
 * also tracks a remaining cast count that decides SkillAvailable, and builds animator state names
 * from ID, instance_id and skill kind.
 */
using System.Collections.Generic;
using UnityEngine;
using BattleParam;

/// <summary>
/// 攻撃モーションで利用するデータベースクラス
/// </summary>
[System.Serializable]
public class MotionAttackDataBase
{
	[Header("スキルID")]
	public int skill_id = 0;
	[Header("属性判定")]
	public AttributeType attributeType;
	[SerializeField] [Header("余波攻撃力倍率")]
	public int secondary_effect_ratio_ = 0;
	[Header("HP変化タイプ")]
	public HP_EFFECT_TYPE hp_effect_type_;
	[SerializeField] [Header("HP変化量")]
	public int hitpoint_change_num_ = 0;
	/// <summary>
	/// Hit_count in MotionParamClass reads and writes this field directly.
	/// </summary>
	[Header("ランダム攻撃最低HIT数")]
	public int hit_count = 0;		   //ランダム攻撃HIT数
	[Header("ランダム攻撃最大HIT増加数")]
	public int max_randam_hit_add = 0;
	[Header("[ガード確率の倍率]")]
	public int guard_ = 0;	//ガード確率の倍率
	[Header("スキルとしてセットされた際の発動率")]
	public int skill_ai_Probability = 0;
	[Header("スキルの連続使用制限ターン")]
	public int skill_ai_use_cast_turn = 0;

	[TextArea]
	[Header("スキル説明")] [SerializeField]
	public string skill_description = string.Empty; //SKILL説明文

	[Header("最大レベル")]
	public int max_level_ = 5;	//スキルの強化レベル
	
	[Header("Skill攻撃力配列")]
	public List<BattleParam.SkillPowerParameterBase> skillparam = new List<BattleParam.SkillPowerParameterBase>();
	[Header("防御無視補正値")]
	public int enemy_defence_correction_ = 100;   //対象の防御を無視する値

	[Header("状態異常")]
	public List<BattleParam.ConditionParam> conditionParam = new List<BattleParam.ConditionParam>();

	[Header("成長パラメーターID")]
	public int growth_parameter_id = 0; //スキルのレベル上限値強化用

	[Header("スキルアイコンのID")]
	public string icon_type = string.Empty;
	[Header("スキルアイコンのカラー")]
	public string icon_color = string.Empty;
	public MotionAttackDataBase() { }
	/// <summary>
	/// MemberwiseClone copies every value field and string, and keeps the runtime type, so calling
	/// this on a MotionAttackData returns a MotionAttackData. The two lists are then rebuilt from
	/// per-element clones, so the copy shares no list or element with the original.
	/// </summary>
	public MotionAttackDataBase BaseClone()
	{
		var tmp = (MotionAttackDataBase)this.MemberwiseClone();

		//Listは別途
		tmp.skillparam = new List<BattleParam.SkillPowerParameterBase>();
		foreach (var s in skillparam)
		{
			tmp.skillparam.Add(s.Clone());
		}
		tmp.conditionParam = new List<BattleParam.ConditionParam>();
		foreach (var s in conditionParam)
		{
			tmp.conditionParam.Add(s.Clone());
		}
		return tmp;
	}

}

//攻撃モーションで利用するデータベースクラス
[System.Serializable]
public class MotionAttackData : MotionAttackDataBase
{
	/// <summary>
	/// SkillName uses this to pick its text key: counter and additional attacks get fixed keys
	/// instead of the skill_id key.
	/// </summary>
	public AttackAddKind add_kind;  //降臨追撃攻撃かどうか

	[Header("スキル種別")]
	public SkillKind skillKind;	//スキル種類

	[Header("スキル待機ターン")]
	public int skill_wait_time;

	[Header("チャージタイム")]
	public int charge_time = 0;
	[Header("ターゲット")]
	public MotionTarget attackTarget;		//ターゲットタイプ


	public MotionAttackData() { }

	/// <summary>
	/// スキル名
	/// </summary>
	public string SkillName
	{
		get
		{
			// The key is chosen in this order: kCounter, then kAddAttack, then the id key. For
			// example, a plain skill with skill_id 12 looks up "skill_name_12". If the text
			// manager has no entry for the key, the result is an empty string.
			string key = string.Empty;
			if (add_kind == AttackAddKind.kCounter)
			{
				key = "condition_07006";
			}
			else if (add_kind == AttackAddKind.kAddAttack)
			{
				key = "add_attack";
			}
			else
			{
				key = "skill_name_" + skill_id;
			}

			TextManager.TextData data = null;
			data = GameSystem.instance.text_manager.GetTextData(key);
			if (data != null)
			{
				return data.text;
			}
			return string.Empty;

		}
	}

	/// <summary>
	/// 説明文キー
	/// </summary>
	public string SkillDescriptionKey
	{
		get
		{
			// For skill_id 12 this is "skill_flavor_text_12"; MotionParamClass.SkillDescription
			// may add a level suffix to it.
			return "skill_flavor_text_" + skill_id;
		}
	}

	public MotionAttackData Clone()
	{
		// The cast succeeds because BaseClone keeps this object's runtime type; the list fields
		// are already deep-copied by BaseClone.
		var tmp = (MotionAttackData)this.BaseClone();
		tmp.add_kind = this.add_kind;
		tmp.skillKind = this.skillKind;
		tmp.skill_wait_time = this.skill_wait_time;
		tmp.charge_time = this.charge_time;
		tmp.attackTarget = this.attackTarget;
		return tmp;
	}

}

/// <summary>
/// モーションで利用するデータベースクラス
/// </summary>
public class MotionParam : ScriptableObject
{
	[Header("instanceID")]
	public int instance_id = 0;
	[Header("モーションID")]
	public int ID = 0;

	public int cut_in_id = 0;	//カットインID

	[Header("超絶降臨の演出かどうか")]	//降臨スキルでSpecialになっているものはこれを入れて置いてください
	public bool special_sub_skill = false;

	[Header("スキル攻撃エフェクト")]
	public AttackEffect attackEffect;

	[Header("[サウンドエフェクト設定]")]
	public List<SoundEffectData> SoundEffectDatas;

	[Header("[ボイスエフェクト設定]")]
	public List<VoicesData> VoiceDatas;

	[Header("目視用確認用のフィールド")]
	public string Skill_Description = string.Empty;

	/// <summary>
	/// Defaults to 5.5 and is copied as-is into MotionParamClass.Distance.
	/// </summary>
	[Header("対象との距離")]
	public float Distance = 5.5f;
}

[System.Serializable]
public class MotionParamClass
{
	public int instance_id = 0;
	public int ID = 0;
	public bool special_sub_skill = false;
	public int cut_in_id = 0;
	/// <summary>
	/// Remaining wait before the skill can be used again. SkillAvailable is true only at 0, and
	/// current_skill_cast keeps it within 0..99.
	/// </summary>
	private int current_cast = 0;

	public string Skill_Description = string.Empty;
	public float Distance = 5.5f;
	public AttackEffect attackEffect = new AttackEffect();
	public List<SoundEffectData> SoundEffectDatas = new List<SoundEffectData>();
	public List<VoicesData> VoiceDatas = new List<VoicesData>();

	/// <summary>
	/// The MotionParam constructor leaves this and skill_lvup_param as fresh defaults, so the
	/// caller must fill them before the derived properties give real values.
	/// </summary>
	public MotionAttackData attack_data = new MotionAttackData();
	public SkillLvupParameter skill_lvup_param = new SkillLvupParameter();

	/// <summary>
	/// Takes only presentation data from the asset. attackEffect is cloned, while the sound and
	/// voice lists are new lists holding the same element instances. The asset's attackEffect,
	/// SoundEffectDatas and VoiceDatas must not be null, because Clone and the List constructor are
	/// called on them.
	/// </summary>
	public MotionParamClass(MotionParam param)
	{
		this.Skill_Description = param.Skill_Description;

		this.cut_in_id = param.cut_in_id;
		this.instance_id = param.instance_id;
		this.ID = param.ID;
		this.Distance = param.Distance;
		this.special_sub_skill = param.special_sub_skill;
		this.attackEffect = param.attackEffect.Clone();
		this.SoundEffectDatas = new List<SoundEffectData>(param.SoundEffectDatas);
		this.VoiceDatas = new List<VoicesData>(param.VoiceDatas);
	}

	public MotionParamClass()
	{
	}

	/// <summary>
	/// current_cast is not copied, so the clone starts at 0 and reports SkillAvailable. attack_data
	/// and skill_lvup_param are cloned, but SkillLvupParameter.Clone shares its arrays with the
	/// original.
	/// </summary>
	public MotionParamClass Clone()
	{
		var tmp = new MotionParamClass();
		tmp.Skill_Description = this.Skill_Description;

		tmp.cut_in_id = this.cut_in_id;
		tmp.instance_id = this.instance_id;
		tmp.ID = this.ID;
		tmp.special_sub_skill = this.special_sub_skill;
		tmp.Distance = this.Distance;
		tmp.attackEffect = this.attackEffect.Clone();
		tmp.SoundEffectDatas = new List<SoundEffectData>(this.SoundEffectDatas);
		tmp.VoiceDatas = new List<VoicesData>(this.VoiceDatas);
		tmp.attack_data = attack_data.Clone();
		tmp.skill_lvup_param = this.skill_lvup_param.Clone();
		return tmp;
	}

	/// <summary>
	/// スキル名
	/// </summary>
	public string SkillName
	{
		get { return attack_data.SkillName; }
	}

	/// <summary>
	/// スキル種別
	/// </summary>
	public SkillKind skillKind
	{
		get { return attack_data.skillKind; }
	}

	/// <summary>
	/// スキルの説明文
	/// </summary>
	public string SkillDescription
	{
		get
		{
			// The level is appended only when skill_lvup_param exists and its level is above 0.
			// For example, skill_id 12 at level 3 looks up "skill_flavor_text_12_3"; at level 0 it
			// looks up "skill_flavor_text_12". If no text is found, the result is empty.
			TextManager.TextData data = null;
			string key = attack_data.SkillDescriptionKey;
			if (skill_lvup_param != null &&
				skill_lvup_param.level > 0)
			{
				key += "_" + skill_lvup_param.level;
			}
			data = GameSystem.instance.text_manager.GetTextData(key);
			if (data != null)
			{
				return data.text;
			}
			return string.Empty;
		}
	}

	public AttributeType attributeType
	{
		get { return attack_data.attributeType; }
	}

	/// <summary>
	/// 状態異常DataObjectリストを取得する
	/// </summary>
	/// <returns></returns>
	public List<BattleParam.ConditionParam> UseCnditionParam()
	{
		// Each condition gets a new ConditionParam whose power, rate and turn are the base value
		// plus the level-up value at the same index; for example, power 10 with a bonus of 5 gives
		// 15, with no clamp. The level-up arrays must be at least as long as conditionParam, or
		// indexing throws. Their default length is 4.
		var list = new List<BattleParam.ConditionParam>();
		for (var i = 0; i < attack_data.conditionParam.Count; i++)
		{
			var data = new BattleParam.ConditionParam();
			data.condition_id = attack_data.conditionParam[i].condition_id;
			data.use_purpose = attack_data.conditionParam[i].use_purpose;
			data.condition_power = attack_data.conditionParam[i].condition_power +
				skill_lvup_param.condition_power[i];
			data.condition_rate = attack_data.conditionParam[i].condition_rate +
				skill_lvup_param.condition_rate[i];
			data.condition_turn = attack_data.conditionParam[i].condition_turn +
				skill_lvup_param.condition_turn[i];
			list.Add(data);
		}
		return list;
	}

	/// <summary>
	/// SKILL待機ターンを取得する
	/// </summary>
	public int SkillWaitTime
	{
		get
		{
			// The level-up value shortens the wait. For example, 5 - 2 gives 3, while 5 - 7 gives
			// -2, which the clamp turns into 0.
			var wt = attack_data.skill_wait_time - skill_lvup_param.wait_time;
			var limit_wt = Mathf.Clamp(wt, 0, 9999);
			return limit_wt;
		}
	}

	/// <summary>
	/// チャージタイムを取得する
	/// </summary>
	public int SkillChargeTime
	{
		get
		{
			// Works like SkillWaitTime: 4 - 1 gives 3, and any negative result becomes 0.
			var time = attack_data.charge_time - skill_lvup_param.charge_time;
			var limit_time = Mathf.Clamp(time, 0, 9999);
			return limit_time;
		}
	}

	/// <summary>
	/// 防御無視補正値を取得する
	/// </summary>
	public int EnemyDefenceCorrection
	{
		get
		{
			// Subtracts, then clamps to 0..9999, so a level-up value larger than the base gives 0.
			var defe = attack_data.enemy_defence_correction_ - skill_lvup_param.enemy_defence_correction;
			var limit_defe = Mathf.Clamp(defe, 0, 9999);
			return limit_defe;
		}

	}

	/// <summary>
	/// スキルの余波攻撃力倍率
	/// </summary>
	public int SecondaryCorrection
	{
		get
		{
			// Adds base and level-up values with no clamp, so negative inputs can give a negative
			// ratio.
			var sec_cor = attack_data.secondary_effect_ratio_ + skill_lvup_param.secondary_correction;
			return sec_cor;
		}
	}


	/// <summary>
	/// ターゲットタイプ
	/// </summary>
	public MotionTarget attackTarget
	{
		get { return attack_data.attackTarget; }
	}

	/// <summary>
	/// ガード確率の倍率
	/// </summary>
	public int Guard
	{
		get
		{
			// Base plus level-up value, unclamped.
			var guard = attack_data.guard_ + skill_lvup_param.guard_rate;
			return guard;
		}
	}

	public List<BattleParam.SkillPowerParameterBase> UseSkillParam()
	{
		// Copies kind and target from each base entry and adds player_attack_correction at the
		// same index. That array has a default length of 3, so a fourth skillparam entry would
		// index out of range unless the array is longer.
		var list = new List<BattleParam.SkillPowerParameterBase>();
		for (var i = 0; i < attack_data.skillparam.Count; i++)
		{
			var data = new BattleParam.SkillPowerParameterBase();
			data.player_attack_kind_ = attack_data.skillparam[i].player_attack_kind_;
			data.target_ = attack_data.skillparam[i].target_;
			data.player_attack_correction_ = attack_data.skillparam[i].player_attack_correction_ +
				skill_lvup_param.player_attack_correction[i];
			list.Add(data);
		}
		return list;

	}

	public int SkillProbability
	{
		get { return attack_data.skill_ai_Probability; }
	}

	public bool SkillAvailable
	{
		get
		{
			return (current_cast == 0);
		}
	}

	/// <summary>
	/// ステートからの名前の取得
	/// </summary>
	/// <value>The name of the state.</value>
	public string StateName
	{
		get
		{
			// A special sub skill takes priority over skillKind. The ID is padded to two digits,
			// so ID 3 gives "Special_Skill_03".
			if (special_sub_skill)
			{
				return "Special_Skill_" + this.ID.ToString("D2");          //スキル 
			}
			switch (skillKind)
			{
				case SkillKind.Normal:
					// Abs is applied only here. ID -4 gives "Attack_04", whereas
					// (-4).ToString("D2") would give "-04".
					return "Attack_" + Mathf.Abs(this.ID).ToString("D2");	//通常攻撃
				case SkillKind.Damage:
					return "Skill_" + this.ID.ToString("D2");          //ダメージスキル
				case SkillKind.KizunaAttack:
					// Only the last digit of instance_id is used, so 1234567 gives
					// "Kizuna_Attack_07".
					return "Kizuna_Attack_" + (instance_id % 10).ToString("D2");      //友情スキル
				case SkillKind.Efficacy:
					// An Efficacy skill whose instance_id millions digit is 3 uses the ID-based
					// state name; any other Efficacy skill shares "Skill_Sub".
					if (SkillKindNumber == 3) //特別な場合
					{
						return "Skill_" + this.ID.ToString("D2");      //スキル 特殊の場合ができた
					}
					return "Skill_Sub";        //サブスキル
				default:
					return string.Empty;
			}




		}
	}

	/// <summary>
	/// インスタンスIDからスキルの種類だけを取得する
	/// </summary>
	public int SkillKindNumber
	{
		get
		{
			// Takes the millions digit, so 3012345 / 1000000 = 3, and 3 % 10 = 3. A negative
			// instance_id gives a negative digit.
			return (instance_id / 1000000) % 10;
		}
	}

	/// <summary>
	/// 回復量取得
	/// </summary>
	public int Healing_Hp
	{
		get
		{
			// Includes the level-up bonus, so CheckHealingSkill can change as the skill levels up.
			var hp = attack_data.hitpoint_change_num_ + skill_lvup_param.hitpoint_change_num;
			return hp;
		}
	}

	/// <summary>
	/// 攻撃ヒット回数
	/// </summary>
	public int Hit_count
	{
		// Both getter and setter go straight through to attack_data, so a write changes this
		// instance's own attack data.
		get
		{
			return attack_data.hit_count;
		}
		set
		{
			attack_data.hit_count = value;
		}
	}

	/// <summary>
	/// ヒット回数の幅
	/// </summary>
	public int Max_randam_hit_add
	{
		get
		{
			return attack_data.max_randam_hit_add;
		}
		set
		{
			attack_data.max_randam_hit_add = value;
		}
	}

	/// <summary>
	/// SKILLコストの残りContinue
	/// </summary>
	public int current_skill_cast
	{
		get
		{
			return current_cast;
		}
		set
		{
			// Values out of range are clamped instead of rejected: 120 becomes 99 and -1 becomes
			// 0.
			current_cast = Mathf.Clamp(value, 0, 99);
		}
	}

	/// <summary>
	/// 蘇生用スキルかどうか
	/// </summary>
	public bool CheckResurrectionSkill
	{
		get
		{
			// True as soon as any base condition entry removes kDEAD; level-up arrays play no part
			// here.
			foreach (var cond in attack_data.conditionParam)
			{
				if (cond.condition_id == ConditionKind.kDEAD &&
					cond.use_purpose == UsePurposeType.Remove)
				{
					return true;
				}
			}
			return false;
		}
	}

	public bool CheckHealingSkill
	{
		get
		{
			// Needs a total HP change of at least 1 and a fixed-hitpoint or fixed-status effect
			// type. Any other type returns false, even when the amount is positive.
			if (Healing_Hp >= 1)
			{
				if (attack_data.hp_effect_type_ == HP_EFFECT_TYPE.kFIXED_HITPOINT ||
					attack_data.hp_effect_type_ == HP_EFFECT_TYPE.kFIXED_STATUS)
				{
					return true;
				}
			}
			return false;
		}
	}

}
