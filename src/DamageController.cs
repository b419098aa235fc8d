/*
 * Works out per-target damage for one battle action and keeps the results so later code can use
 * them hit by hit. Start loads the formula constants and must run before any damage call.
 * SetDamage resets the previous results, applies condition effects and builds a delay-sorted,
 * indexed hit list, adding copies for random and counter hits. It then sends that list to the
 * unison, normal, random or secondary path. Each path works out a total, splits it across hits in
 * GetEffectDamageDataList and stores one Damage_list_param per target in both damage_list and
 * damage_dic, and most paths then call SetKill. The getters, GetDamage and DecrementHitCount read
 * and count down those records until the next Reset.
 */
using UnityEngine;
using System.Collections.Generic;
using BattleParam;

/// <summary>
/// ダメージ計算を行うスクリプト
/// 攻撃力や防御力から最終的なダメージを決定する
/// </summary>
public class DamageController : MonoBehaviour
{
	[SerializeField]
	private BattleMain battle_main_;
	/// <summary>
	/// These defaults stay in use only until Start replaces them. In both unison formulas the
	/// attack term is multiplied by basic_magic_number_a and divided by (scaled defense ×
	/// basic_magic_number_b/100 + basic_magic_number_a).
	/// </summary>
	private float basic_magic_number_a = 750.0f;
	private float basic_magic_number_b = 100.0f;
	/// <summary>
	/// Each is read as a percentage. unison_num_a scales one attacker's attack in SetUnisonDamage,
	/// unison_num_b scales the summed attack in SetUnisonLastDamage, and unison_num_c scales target
	/// defense in both.
	/// </summary>
	private float unison_num_a = 50.0f;
	private float unison_num_b = 50.0f;
	private float unison_num_c = 100.0f;
	[SerializeField]
	MotionParamClass unison_last_attack_param = new MotionParamClass();
    /// <summary>
    /// Adds up the reflected share from every target of the current action, and only Reset sets it
    /// back to zero.
    /// </summary>
    private int reflect_damage;
	/// <summary>
	/// suicide_flag and drain_hp are only given their values when SetDamage runs with set_result
	/// true.
	/// </summary>
	private bool suicide_flag;
    private int drain_hp;
    /// <summary>
    /// 攻撃時ダメージ結果
    /// </summary>
    [SerializeField, Header("攻撃時ダメージ結果")]
	private List<Damage_list_param> damage_list = new List<Damage_list_param>();
	/// <summary>
	/// Holds the same record objects as damage_list, keyed by target. Dictionary.Add throws on a
	/// duplicate key, so each path may create only one record per target per action; the random
	/// path groups repeated targets first for this reason.
	/// </summary>
	public Dictionary<CharacterControl,Damage_list_param> damage_dic = new Dictionary<CharacterControl,Damage_list_param>(); 
	/// <summary>
	/// Snapshot of the hit list after random and counter expansion, before it is split per target.
	/// </summary>
	public List<DamageData> current_damage_data_list = new List<DamageData>();

	/// <summary>
	/// ダメージ結果情報を戻す
	/// </summary>
	/// <returns>The damage list.</returns>
	public List<Damage_list_param> GetDamageList()
	{
		// Returns the live list. Reset assigns a new list rather than clearing this one, so a
		// caller holding the returned reference keeps the previous action's records.
		return damage_list;
	}

	/// <summary>
	///  攻撃力・防御力・状態異常倍率を取得する
	/// </summary>
	public void Start()
	{
		DictionaryDataSystem dictionary_data_ci = GameSystem.instance.data_system.dictionary_data_system ;

		this.basic_magic_number_a = dictionary_data_ci.GetMagicNumberDictionary(1).magic_namber_num;
		this.basic_magic_number_b = dictionary_data_ci.GetMagicNumberDictionary(2).magic_namber_num;
		this.unison_num_a = dictionary_data_ci.GetMagicNumberDictionary(16).magic_namber_num;
		this.unison_num_b = dictionary_data_ci.GetMagicNumberDictionary(17).magic_namber_num;
		this.unison_num_c = dictionary_data_ci.GetMagicNumberDictionary(18).magic_namber_num;

        // Initialises the shared damage calculation once, after the constants above are loaded.
        GameSystem.instance.battle_calculation_system.damage_caluclation.Init();
	}

	/// <summary>
	/// カウンターなし
	/// </summary>
	public void NotCounter()
	{
		// GetDamage skips CounterBuffCountAdd for any record marked here. Both unison paths call
		// this after building their records.
		foreach(Damage_list_param param in damage_list)
		{
			param.not_counter = true;
		}
	}

    /// <summary>
    /// ダメージ結果を設定する
    /// </summary>
    /// <param name="action_character">キャラクター情報</param>
    /// <param name="target_character_list">攻撃対象のキャラクター情報.</param>
    /// <param name="counter_rate">ランダムアタック回数</param>
    public void SetDamage( CharacterControl action_character, List<CharacterControl> target_character_list,int counter_rate,bool check_reject , bool set_result )
	{
		// Clears the previous action's records, reflect total, drain and suicide values before
		// anything else is built.
		Reset();

		// Condition influence is set for every pair of skill condition and character in
		// battle_target_list, not target_character_list. This runs before the early returns below,
		// so support skills still apply their conditions.
		battle_main_.battle_system_control.condition_manager_.ResetInfluencedCondition();
		List<ConditionParam> condition_param_list = action_character.SelectSkill.UseCnditionParam();
		foreach(ConditionParam condition_param in condition_param_list)
		{
			foreach(CharacterControl target_character in battle_main_.battle_system_control.battle_target_list)
			{
				battle_main_.battle_system_control.condition_manager_.SetInfluencedCondition(target_character,condition_param,action_character.CharaParam.ability_basic_param.condition_,check_reject);
			}
		}

		// Efficacy and TargetChange skills, and skills with no DamageDatas, stop here with
		// damage_list empty. The per-target getters then return their not-found defaults.
		if(action_character.SelectSkill.skillKind == SkillKind.Efficacy
			|| action_character.SelectSkill.skillKind == SkillKind.TargetChange)
		{
			return;
		}
		if( action_character.SelectSkill.attackEffect.DamageDatas.Count <= 0 )
		{
			return;
		}

        // The steps below rewrite DelayTime and index_num, so entries are taken through Clone()
        // instead of being added from the skill directly.
        List<DamageData> effect_damage_data = new List<DamageData>() ;
		foreach(DamageData data in action_character.SelectSkill.attackEffect.DamageDatas)
		{
			effect_damage_data.Add(data.Clone());
		}

        effect_damage_data.Sort(( a, b ) =>
        {
            // Delay differences are scaled by 100 and truncated, so delays under 0.01 apart
            // compare as equal; for example, 0.305 against 0.300 gives 0. List.Sort is unstable,
            // so such entries may end up in either order.
            return (int)(( a.DelayTime - b.DelayTime ) * 100.0f) ;
        });

		for(int i = 0;effect_damage_data.Count > i;i++)
		{
			// Indexes follow delay order. GetDamage looks up hits by this number, and
			// GetEffectDamageDataList sorts back to it after shuffling.
			effect_damage_data[i].index_num = i;
		}

		if(GameSystem.instance.data_system.user_param.skip_battle_motion)
		{
			// With motions skipped, every delay is shifted so the earliest hit lands at 0.5 s; for
			// example, 1.2 and 1.5 become 0.5 and 0.8. The 99 start value is only replaced by
			// delays smaller than 99.
			float delay_time = 99.0f;
			foreach(DamageData data in effect_damage_data)
			{
				delay_time = data.DelayTime < delay_time ? data.DelayTime : delay_time ;
			}

			foreach(DamageData data in effect_damage_data)
			{
				data.DelayTime -= delay_time ;
				data.DelayTime += 0.5f ;
			}
		}

        //トータルの攻撃回数
        int randam_count = 0;

        //ランダムアタック回数
        if (action_character.SelectSkill.Hit_count > 0 && action_character.SelectSkill.Max_randam_hit_add > 0)
        {
            // Only runs when both the base hit count and the random extra are positive; see
            // SetRandomAttack for how the count is made.
            randam_count = SetRandomAttack(action_character.SelectSkill.Hit_count,action_character.SelectSkill.Max_randam_hit_add);
        }

		if (counter_rate > 0)
		{
            //カウンター分を加える
            randam_count += counter_rate;
		}

        // Only the earliest-delay entry is kept, then cloned randam_count − 1 times, giving
        // exactly randam_count entries. The check earlier in this method guarantees that entry
        // exists.
        if (randam_count > 0)
        {
		//ヒット数が１以上の場合、ダメージ情報などをコピペする
			DamageData first_hit = effect_damage_data[0];
            effect_damage_data.Clear();
            effect_damage_data.Add(first_hit);

            for (int i = 0; i < randam_count - 1;i++)
			{
                DamageData data = first_hit.Clone();

                if (data.RandamDelayTime <= 0)
				{
                    // A zero or negative random delay falls back to 0.5 s before it is spread over
                    // the hits.
                    data.RandamDelayTime = 0.5f;
                }
			//クランプしないと表示がえらいことに
                float result_delay = Mathf.Clamp(data.RandamDelayTime / randam_count, 0.14f, 5.0f);

        		// Example: randam_count 4 and RandamDelayTime 1.0 give a step of 0.25, inside the
        		// 0.14–5.0 clamp, so the copies sit at +0.25, +0.5 and +0.75 with indexes 1 to 3.
        		// A RandamDelayTime of 0.2 would give 0.05, which is raised to 0.14.
        		data.DelayTime = data.DelayTime + ((i + 1) * result_delay);

				data.index_num = (i + 1);
				effect_damage_data.Add(data);

			}
		}

		current_damage_data_list = new List<DamageData>(effect_damage_data);

        // During player fever, every attack goes through the unison formula whatever its
        // attackTarget. This return also skips reflect, suicide, drain and the result hand-off
        // below.
        if (battle_main_.ui_control.kizuna_gauge_controller.GetFeverFlag(KizunaGaugeTarget.kPLAYER))
        {
            SetUnisonDamage( action_character,target_character_list,effect_damage_data );
            return;
        }

		// attackTarget values not listed here create no records, so the getters return their
		// defaults.
		switch( action_character.SelectSkill.attackTarget )
		{
		case MotionTarget.Myself:
		case MotionTarget.CurrentTarget:
		case MotionTarget.CurrentSide:
		case MotionTarget.Target:
		case MotionTarget.DifferentSide:
				// randam_count goes in as random_hit_count, and SetCaluclationDamage multiplies
				// one hit's damage by the hit count when it is positive.
				SetNomalAttackDamage( action_character,target_character_list,effect_damage_data,randam_count );
			break;
		case MotionTarget.DifferentRandom:
				// For this target type the target list holds one entry per hit, so the same
				// character can appear several times.
				SetRandomAttackDamage( action_character,target_character_list,effect_damage_data );
			break;
		case MotionTarget.SecondaryEffect:
				// The first target takes primary damage and the rest take secondary-corrected
				// damage.
				SetSecondaryAttackDamage( action_character,target_character_list,effect_damage_data );
			break;
		}

		//リザルトに入れるパラメーターを設定する
		if (set_result)
		{
			//状態異常[自爆]
			if (action_character.SelectSkill.attack_data.hp_effect_type_ != HP_EFFECT_TYPE.kSUICIDE)
				suicide_flag = false;
			else
				suicide_flag = true;

			//状態異常[魔力吸収]
			if (action_character.SelectSkill.attack_data.hp_effect_type_ != HP_EFFECT_TYPE.kDRAIN_HITPOINT)
				drain_hp = 0;
			else
            {
                // Drain is based on the sum of each record's total_damage, taken after blind and
                // damage-invalid reductions.
                int total_damage_once = 0;

                for (int i = 0; i < damage_list.Count; i++)
                {//とりあえず、一回とったダメージ量を計算して吸収量を決める。
                    total_damage_once += damage_list[i].total_damage;
                }
                drain_hp = GameSystem.instance.battle_calculation_system.recovery_caluclation.GeDrainHP(action_character, total_damage_once, action_character.SelectSkill.Healing_Hp);
            }

			// Hands over the same list instance that the getters read.
			battle_main_.battle_system_control.battle_result_controller.SetDamageResult(action_character,damage_list);
		}
	}

	/// <summary>ダメージ結果を設定する
	/// 単キャラ決め撃ち専用
	/// </summary>
	/// <param name="action_character">絆発動者</param>
	/// <param name="target_character">攻撃対象</param>
	public void SetUnisonDamage( CharacterControl action_character,List<CharacterControl> target_character,List<DamageData> DmageList )
	{
		// Only target_character[0] is used, so the list must be non-empty; extra entries are
		// ignored.
		Reset();

		//ダメージリストのコピー
		List<DamageData> effect_damage_data = new List<DamageData>() ;
		foreach(DamageData data in DmageList)
		{
			effect_damage_data.Add(data.Clone());
		}

		// Unlike SetDamage, the snapshot is taken before sorting and renumbering.
		current_damage_data_list = new List<DamageData>(effect_damage_data);

		effect_damage_data.Sort(( a, b ) =>
		    {
				return (int)(( a.DelayTime - b.DelayTime ) * 100.0f) ;
			});

		for(int i = 0;effect_damage_data.Count > i;i++)
		{
			effect_damage_data[i].index_num = i;
		}

		//まずはダメージを個別に取る

		int attack = action_character.CharaParam.attack_;
		// One random factor covers the whole unison total, and GetEffectDamageDataList rolls its
		// own factors for splitting.
		float rand_num = GameSystem.instance.battle_calculation_system.damage_caluclation.GetRandom(battle_main_.ui_control.hit_count_manager.GetHitCount());

		int hit_num = effect_damage_data.Count;

		// Example with the field defaults: attack 1000 × 50/100 = 500; defense 400 × 100/100 ×
		// 100/100 = 400; 500 × 750 / (400 + 750) ≈ 326.1; with rand_num 1.0 this truncates to 326.
		int total_damage = (int)((attack * (unison_num_a / 100)) * basic_magic_number_a / ((target_character[0].CharaParam.defense_ * (unison_num_c / 100)) * (basic_magic_number_b / 100) + basic_magic_number_a) * rand_num);

		// Raising the total to at least the hit count lets every hit receive at least 1 when it is
		// split.
		if (total_damage <= hit_num)
			total_damage = hit_num;

		int effect_num = 0;
		
		// The summed power of the damage-invalid condition is the number of non-zero hits that
		// GetEffectDamageDataList will cancel.
		effect_num = battle_main_.battle_system_control.condition_manager_.SumClampConditionPower(target_character[0].ConditionList, ConditionKind.kDEFENSE_DAMAGE_INVALID);
		
		// The list split here is the caller's DmageList, which is shuffled, sorted and has its
		// entries replaced in place; the total comes back reduced by blind and invalid hits.
		List<DamageData> dmage_list = GetEffectDamageDataList(action_character, target_character[0], DmageList, ref total_damage, effect_num,false);
		Damage_list_param param = new Damage_list_param (){ total_hit = hit_num,total_damage = total_damage,remaining_damage = total_damage ,remaining_hit_num = hit_num, critical = false, invalid_damage = effect_num, target_character = target_character[0], effect_damage_data_list = dmage_list };
		damage_list.Add (param);

		damage_dic.Add (target_character [0], param);

		// Unison hits are marked so they never trigger the target's counter buff.
		NotCounter ();
	}
	/// <summary>
	/// 最後の敵をねらってダメージ結果を設定する
	/// </summary>
	/// <param name="action_character">絆発動者</param>
	/// <param name="target_character">攻撃対象</param>
	public void SetUnisonLastDamage( List<CharacterControl> action_character,List<CharacterControl> target_character ,int hit_count)
	{
		// Every target in target_character gets its own record from the same summed attack and the
		// same random factor.
		Reset();

		int total_attack = 0;
		for (int i = 0; i < action_character.Count; i++)
		{
			total_attack += action_character[i].CharaParam.attack_;
		}
		float rand_num = GameSystem.instance.battle_calculation_system.damage_caluclation.GetRandom(battle_main_.ui_control.hit_count_manager.GetHitCount());

		// This assignment outlasts the call, so the first action character keeps this motion as
		// its selected skill.
		action_character[0].SelectSkill = unison_last_attack_param;

		//ダメージリストのコピー
		List<DamageData> effect_damage_data = new List<DamageData>(unison_last_attack_param.attackEffect.DamageDatas) ;

		current_damage_data_list = new List<DamageData>(effect_damage_data);

		for (int i = 0; i < target_character.Count;i++)
		{
			// Same curve as SetUnisonDamage, but with unison_num_b on the summed attack and each
			// target's own defense; there is no minimum-per-hit floor here.
			int total_damage = (int)((total_attack * (unison_num_b / 100)) * basic_magic_number_a / ((target_character[i].CharaParam.defense_ * (unison_num_c / 100)) * (basic_magic_number_b / 100) + basic_magic_number_a)*rand_num);

			int effect_num= 0;
			// ダメージ無効の値を取得
			effect_num = battle_main_.battle_system_control.condition_manager_.SumClampConditionPower(target_character[i].ConditionList, ConditionKind.kDEFENSE_DAMAGE_INVALID);

			// A new list is built for each target because the split shuffles and replaces entries
			// in the list it receives.
			List<DamageData> dmage_list = GetEffectDamageDataList(action_character[0], target_character[i], new List<DamageData>(effect_damage_data), ref total_damage, effect_num,false);
			// total_hit and remaining_hit_num come from the hit_count argument, not from the
			// number of entries.
			Damage_list_param param = new Damage_list_param (){ total_hit = hit_count,total_damage = total_damage ,remaining_damage = total_damage ,remaining_hit_num = hit_count, critical = false, invalid_damage = effect_num, target_character = target_character[i], effect_damage_data_list = dmage_list};

			damage_list.Add (param);

			damage_dic.Add (target_character [i], param);

			// After Reset, each loop pass adds exactly one record, so index i points to this
			// target's record.
			SetKill (target_character[i],i);
		}

		NotCounter ();
	}


    /// <summary>
    /// ダメージ情報を戻す
    /// </summary>
    public DamageData GetDamage(CharacterControl target_character, int index)
	{
		// Unlike the other getters, the indexer throws when the target has no record. index must
		// also match an index_num in that record's list, otherwise Find returns null.
		Damage_list_param param = damage_dic[target_character];
		DamageData data = param.effect_damage_data_list.Find(( damage_data ) => { return damage_data.index_num == index; });
        // The target's damage counter goes up for every hit fetched, blind hits included.
        target_character.CharaParam.ability_basic_param.damage_count_++;

		// Blind hits change no buffs: no counter count, no damage-invalid decrement and no buff
		// refresh.
		if (!data.blind)
		{
			if (!param.not_counter)
			{
				battle_main_.battle_system_control.condition_manager_.CounterBuffCountAdd(target_character.ConditionList);
			}

			// Each non-blind hit lowers the damage-invalid power, matching the per-hit cancelling
			// done when the record was built.
			battle_main_.battle_system_control.condition_manager_.DecrementBuffPower(target_character.ConditionList, ConditionKind.kDEFENSE_DAMAGE_INVALID);
			target_character.RemoveBuff();
			target_character.HPGauge.SetBuffIcon();
		}

		// remaining_damage goes down by each fetched hit's share, and GetRemainingDamage reads it.
		param.remaining_damage -= data.damage;

		return data;
	}

	/// <summary>
	/// 現在のダメージの属性を戻す
	/// </summary>
	/// <returns>The damage attribute.</returns>
	/// <param name="target_character">Target_character.</param>
	public Attribute GetDamageAttribute(CharacterControl target_character)
	{
		// Unison records never set attack_attribute, so they return the enum's default value.
		if (!damage_dic.ContainsKey(target_character))
		{
			return Attribute.Non;
		}
		else
		{
			Damage_list_param param = damage_dic[target_character];
			return param.attack_attribute;
		}
	}

	/// <summary>
	/// ヒットカウントを減らす
	/// </summary>
	/// <param name="target_character">Target_character.</param>
	public void DecrementHitCount(CharacterControl target_character)
	{
		// This is separate from GetDamage. GetAttackEnd only becomes true once callers have called
		// this total_hit times.
		if (!damage_dic.ContainsKey(target_character))
		{
			return;
		}

		damage_dic[target_character].remaining_hit_num -= 1;
	}

	/// <summary>
	/// 残りダメージを戻す
	/// </summary>
	/// <returns>The remaining damage.</returns>
	/// <param name="target_character">Target_character.</param>
	public int GetRemainingDamage(CharacterControl target_character)
	{
		if(!damage_dic.ContainsKey(target_character))
		{
			return 0;
		}

		return damage_dic[target_character].remaining_damage;
	}

	/// <summary>
	/// 攻撃が終了したかの判定を戻す
	/// </summary>
	/// <returns><c>true</c>, if attack end was gotten, <c>false</c> otherwise.</returns>
	/// <param name="target_character">Target_character.</param>
	public bool GetAttackEnd(CharacterControl target_character)
	{
		// A target with no record counts as finished.
		if (!damage_dic.ContainsKey(target_character))
		{
			return true;
		}

		return damage_dic[target_character].remaining_hit_num <= 0;
	}

	/// <summary>
	/// 状態異常の成功判定結果リストを戻す
	/// </summary>
	/// <returns>The condition killer.</returns>
	/// <param name="target_character">Target_character.</param>
	public List<ConditionKind> GetConditionKiller(CharacterControl target_character)
	{
		// Returns the record's live list, or a new empty list when the target has no record;
		// unison records keep their initial empty list.
		if (!damage_dic.ContainsKey(target_character))
		{
			return new List<ConditionKind>();
		}

		return damage_dic[target_character].condition_Killer_list;
	}

	/// <summary>
	/// キラー判定結果リストを戻す
	/// </summary>
	/// <returns>The killer.</returns>
	/// <param name="target_character">Target_character.</param>
	public  List<int> GetKiller(CharacterControl target_character)
	{
		// Same pattern as GetConditionKiller but for the killer type list.
		if (!damage_dic.ContainsKey(target_character))
		{
			return new List<int>();
		}

		return damage_dic[target_character].Killer_type;
	}

	/// <summary>
	/// 会心判定を戻す
	/// </summary>
	/// <returns><c>true</c>, if critical was gotten, <c>false</c> otherwise.</returns>
	/// <param name="target_character">Target_character.</param>
	public bool GetCritical(CharacterControl target_character)
	{
		// Unison records always hold false.
		if (!damage_dic.ContainsKey(target_character))
		{
			return false;
		}

		return damage_dic[target_character].critical;
	}

	/// <summary>
	/// 死亡判定を戻す
	/// </summary>
	/// <returns><c>true</c>, if dead flag was gotten, <c>false</c> otherwise.</returns>
	/// <param name="target_character">Target_character.</param>
	public bool GetDeadFlag(CharacterControl target_character)
	{
		// Only SetKill sets dead, and SetUnisonDamage never calls it, so targets on that path
		// report false.
		if (!damage_dic.ContainsKey(target_character))
		{
			return false;
		}

		return damage_dic[target_character].dead;
	}

	/// <summary>
	/// どのキャラクターの死亡判定を戻す
	/// </summary>
	/// <returns><c>true</c>, if any dead flag was gotten, <c>false</c> otherwise.</returns>
	public bool GetAnyDeadFlag()
	{
		// True as soon as any record of the current action is marked dead.
		for(int i = 0;damage_list.Count > i;i++)
		{
			if(damage_list[i].dead)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// ヒット数を戻す
	/// </summary>
	/// <returns>The target hit nuber.</returns>
	/// <param name="target_character">Target_character.</param>
	public int GetTargetHitNum(CharacterControl target_character)
	{
		// Comes from the record's hit count, which the random-target path sets to how many slots
		// aimed at this target.
		if (!damage_dic.ContainsKey(target_character))
		{
			return 0;
		}

		return damage_dic[target_character].total_hit;
	}

	/// <summary>
	/// ダメージを戻す
	/// </summary>
	/// <returns>The total damage.</returns>
	/// <param name="target_character">Target_character.</param>
	public int GetTotalDamage(CharacterControl target_character)
	{
		// Scans damage_list rather than damage_dic and returns 0 when nothing matches; with one
		// record per target both give the same sum.
		int total_damage = 0;
		foreach(Damage_list_param param in damage_list)
		{
			if( target_character == param.target_character )
			{
				total_damage += param.total_damage;
			}
		}
		return total_damage;
	}

	/// <summary>
	/// ミスたーん化かを判定して戻す
	/// </summary>
	/// <returns><c>true</c>, if miss check was gotten, <c>false</c> otherwise.</returns>
	/// <param name="target_character">Target_character.</param>
	public bool GetMissCheck(CharacterControl target_character)
	{
		if (!damage_dic.ContainsKey(target_character))
		{
			return false;
		}

		// A recorded target whose hits were all blinded or cancelled drops to 0 and counts as a
		// miss.
		return damage_dic[target_character].total_damage <= 0;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	void Reset()
	{
		// Unity also calls a method with this name in the editor when the component is reset. New
		// collections are assigned instead of clearing, so references handed out earlier still
		// hold the old data.
		reflect_damage = 0;
		suicide_flag = false;
		drain_hp = 0;
		current_damage_data_list = new List<DamageData>();
		damage_list = new List<Damage_list_param>();
		damage_dic = new Dictionary<CharacterControl,Damage_list_param>();
	}

	/// <summary>
	/// 死亡判定セット
	/// </summary>
	void SetKill(CharacterControl target_character,int target_count)
	{
		// target_count must be the index of this target's record in damage_list, and every caller
		// passes the index at which that record was added.
		int total_damage = 0;
		int target_hp = target_character.CharaParam.hp_;

        total_damage += damage_list[target_count].total_damage;

        // Guts in its played state keeps the target alive and skips the overkill accounting
        // entirely.
        bool guts_flag = target_character.CheckCondition(ConditionKind.kGUTS);
        if (guts_flag && (target_character.GutsFlags == GutsFlagsKind.kPlayed))
        {
            damage_list[target_count].dead = false;
            return;
        }

        // Compares HP before this action with the total, so damage equal to HP counts as a kill;
        // for example, HP 500 and damage 500 marks dead.
        if (target_hp <= total_damage)
        {
            damage_list[target_count].dead = true;
        }
        else
        {
            damage_list[target_count].dead = false;
        }

        // The record's whole total is passed on, not the excess over HP; for example, HP 300 and
        // damage 500 passes 500.
        int over_kill_damage = damage_list[target_count].total_damage;
        AddOverKillDamage(target_character, over_kill_damage, target_count);
	}

	void AddOverKillDamage( CharacterControl target_character,int damage_count,int target_count)
	{
		// Zero or negative amounts and surviving targets add nothing.
		if (damage_count <= 0) {
			return;
		}
		if(damage_list[target_count].dead)
		{
			// Each action creates new records and SetKill runs once per record, so the record's
			// running total equals damage_count when it is added to the battle total.
			damage_list[target_count].total_overkill_damage += damage_count;

			// Relies on the CharacterKind order: only kinds at or after kEnemy add to the
			// battle-wide overkill total.
			if (target_character.KIND >= CharacterKind.kEnemy) {
				var result = battle_main_.battle_system_control.battle_result_controller;
				result.total_overkill_damage += damage_list[target_count].total_overkill_damage;
			}
		}
	}

	/// <summary>
	/// ドロップ品判定セット
	/// </summary>
	public void DropItem(CharacterControl target_character)
	{
		// Every drop entry whose first item_id element is non-zero goes into the result's item
		// list; nothing in this method checks dead.
		int drop_count = target_character.CharaParam.drop_item.Count;
		BattleResultController battle_result_controller_ = battle_main_.battle_system_control.battle_result_controller;

		if(drop_count >= 1)
		{
			for(int i = 0;i < drop_count;i++)
			{
				if(target_character.CharaParam.drop_item[i].item_id[0] != 0)
				{
					battle_result_controller_.get_item.Add(target_character.CharaParam.drop_item[i]);
				}
			}
		}
	}

	/// <summary>
	/// ダメージ計算　通常版
	/// </summary>
	/// <param name="action_character">Action_character.</param>
	/// <param name="target_character">Target_character.</param>
	void SetNomalAttackDamage(CharacterControl action_character,List<CharacterControl> target_character,List<DamageData> DmageListCopy, int randam_num)
	{
		// Each target gets its own cloned list because GetEffectDamageDataList shuffles it and
		// writes damage into it.
		for (int i = 0; i < target_character.Count; i++)
		{
			int total_damage = 0;
			// ダメージリストはコピーを渡す
			List<DamageData> new_list = new List<DamageData>();

			for(int j = 0;j < DmageListCopy.Count;j++)
			{
				new_list.Add(DmageListCopy[j].Clone());
			}

			// During passive actions, chain_action_list_ goes to GetBasicDamage as the cheer list.
			if (battle_main_.battle_state.passive_now)
			{
				List<CharacterControl> list = battle_main_.battle_state.chain_action_list_;
				total_damage = SetCaluclationDamage(action_character, target_character[i],  new_list, false, randam_num,0, list);
			}
			else
			{
				total_damage = SetCaluclationDamage(action_character, target_character[i],  new_list, false, randam_num);
			}

            // Reflect uses the returned total after blind and invalid reductions. For example, 800
            // damage with 25 power adds 200, and fractions are truncated.
            if (target_character [i].CheckCondition (ConditionKind.kREFLECT_DAMAGE)) {
				float reflect_percentage = battle_main_.battle_system_control.condition_manager_.SumClampConditionPower (target_character [i].ConditionList, ConditionKind.kREFLECT_DAMAGE);
				//反射ダメージを計算/加算
				reflect_damage += (int)(total_damage * (reflect_percentage / 100));
			}

			// Each pass adds one record, so record i belongs to target i.
			SetKill(target_character[i],i);
		}
	}

	/// <summary>
	/// ダメージ計算　ランダム攻撃
	/// </summary>
	/// <param name="action_character">Action_character.</param>
	/// <param name="target_character">Target_character.</param>
	/// <param name="DmageListCopy">Dmage list copy.</param>
	void SetRandomAttackDamage(CharacterControl action_character,List<CharacterControl> target_character,List<DamageData> DmageListCopy)
	{
		List<CharacterControl> enemy_list = null;

		// The opposing side is chosen by CheckPlayer, and targets not in that side's list get no
		// record.
		if(action_character.CheckPlayer())
		{
			enemy_list = new List<CharacterControl>(battle_main_.battle_state.enemy_list);
		}else{
			enemy_list = new List<CharacterControl>(battle_main_.battle_state.player_list);
		}

		Dictionary<CharacterControl,int> target_list = new Dictionary<CharacterControl, int>();

		// 敵ごとに狙われた回数を数える
		for (int enemy_count = 0; enemy_count < enemy_list.Count; enemy_count++)
		{
			CharacterControl enemy = enemy_list[enemy_count];
			// Counts the hit slots aimed at this enemy; enemies with no slots are left out of
			// target_list.
			int hit_count = target_character.FindAll((target) => { return target == enemy; }).Count;
			if (hit_count != 0)
			{
				target_list.Add(enemy, hit_count);
			}
		}

		int enemy_total;
        int damage_count;
		foreach(KeyValuePair<CharacterControl,int> k in target_list)
		{
			// Captures the index that this enemy's record is about to take, for SetKill.
			enemy_total = damage_list.Count;
			damage_count = 0;
			int target_count = k.Value;
			List<DamageData> new_list = new List<DamageData>();
			// Hit entries and target slots are parallel lists. For example, targets [E1, E2, E1]
			// give E1 entries 0 and 2 (two hits) and E2 entry 1, so DmageListCopy needs at least
			// as many entries as there are slots.
			for(int i = 0;i < target_character.Count;i++)
			{
				if (target_character[i] == k.Key)
				{
					// ダメージリストはコピーを渡す
					new_list.Add(DmageListCopy[i].Clone());
				}
			}

			// With random_hit_count 0 and target_count set, one hit's damage is multiplied by the
			// number of slots on this enemy.
			damage_count = SetCaluclationDamage(action_character,k.Key,new_list,false,0,target_count);

			if (k.Key.CheckCondition(ConditionKind.kREFLECT_DAMAGE))
			{
				float reflect_percentage = battle_main_.battle_system_control.condition_manager_.SumClampConditionPower(k.Key.ConditionList, ConditionKind.kREFLECT_DAMAGE);
				//反射ダメージを計算/加算
				reflect_damage += (int)(damage_count * (reflect_percentage / 100));
			}

			SetKill(k.Key, enemy_total);
		}
	}

	/// <summary>
	/// ダメージ計算　副次効果
	/// </summary>
	/// <param name="action_character">Action_character.</param>
	/// <param name="target_character">Target_character.</param>
	void SetSecondaryAttackDamage(CharacterControl action_character,List<CharacterControl> target_character,List<DamageData> DmageListCopy)
	{
		// Works like the normal path except for the secondary flag, which is chosen by position.
		for (int i = 0; i < target_character.Count; i++)
		{
			int total_damage = 0;
			// ダメージリストはコピーを渡す
			List<DamageData> new_list = new List<DamageData>();

			for(int j = 0;j < DmageListCopy.Count;j++)
			{
				new_list.Add(DmageListCopy[j].Clone());
			}

			// Only the first target takes primary damage; all later targets are computed with the
			// secondary correction.
			if (i == 0)
			{
				total_damage = SetCaluclationDamage(action_character, target_character[i],  new_list, false,0);
			}
			else
			{
				total_damage = SetCaluclationDamage(action_character, target_character[i],  new_list, true,0);
			}

			if (target_character [i].CheckCondition (ConditionKind.kREFLECT_DAMAGE)) {
				float reflect_percentage = battle_main_.battle_system_control.condition_manager_.SumClampConditionPower (target_character [i].ConditionList, ConditionKind.kREFLECT_DAMAGE);
				//反射ダメージを計算/加算
				reflect_damage += (int)(total_damage * (reflect_percentage / 100));
			}

			SetKill(target_character[i],i);
		}
	}

	/// <summary>
	/// ダメージ計算　実行
	/// </summary>
	/// <param name="action_character">Action_character.</param>
	/// <param name="target_character">Target_character.</param>
	/// <param name="random_hit_count">ランダムアタックヒット数</param>
	/// <param name="random_target_hit_count">ランダムターゲットヒット数</param>
	/// <returns>ダメージの返却</returns>
	int SetCaluclationDamage(CharacterControl action_character,CharacterControl target_character, List<DamageData> DmageListCopy, bool secondary_effect, int random_hit_count = 0, int random_target_hit_count = 0,List<CharacterControl> cheer_list = null)
	{
		// The flag stays true; secondary runs count only entries whose secondary_attack_ is true.
		bool secondary_effect_result = true;
		int total_damage = 0;
		int effect_num = 0;
		int hit_num = 0;
		float secondary_correction = 1.0f;

		if (secondary_effect)
		{
			// SecondaryCorrection is a percentage, so 50 scales damage by 0.5.
			secondary_correction = action_character.SelectSkill.SecondaryCorrection / 100.0f;
		}

		foreach(DamageData data in DmageListCopy )
		{
			// Example with flags [false, true, true]: a primary run counts 1 hit and a secondary
			// run counts 2.
			if(!secondary_effect && !data.secondary_attack_
				|| secondary_effect && data.secondary_attack_ == secondary_effect_result )
			{
				hit_num ++;
			}
		}

        BattleCalculationSystem calculation_system = GameSystem.instance.battle_calculation_system;
		DamageCalculation damage_caluclation = calculation_system.damage_caluclation;

		//クリティカル以外のダメージ倍率が含まれる
		float basic_damage = damage_caluclation.GetBasicDamage( action_character , target_character,cheer_list );

		float up_down = damage_caluclation.GetUpDown( action_character , target_character );

		List<ConditionKind> condition_kind_list = new List<ConditionKind>();
		float persuit = damage_caluclation.GetConditionPursuit( action_character , target_character, ref condition_kind_list);

		float weapon = damage_caluclation.GetWeapon( action_character , target_character );

		List<int> killer_list = new List<int>();
		float killer = damage_caluclation.GetKiller( action_character , target_character, ref killer_list);

		Attribute attack_specification = action_character.CharaParam.attribute_attack_;

		// Any attributeType other than Attacker becomes an Attribute by subtracting 1 from its
		// integer value, so the two enums must stay offset by one; for example, 3 becomes 2.
		if (action_character.SelectSkill.attributeType != AttributeType.Attacker) {
			attack_specification = (Attribute)((int)action_character.SelectSkill.attributeType - 1);
		}

        float attribute = damage_caluclation.GetAttribute(action_character.KIND, attack_specification, target_character);

		float attribute_resitance = damage_caluclation.GetAttributeResistance(attack_specification, target_character);

		bool guard = damage_caluclation.SetGuard( action_character , target_character );
		float guard_corection = damage_caluclation.GetGuard( action_character , guard );

		bool critical = damage_caluclation.SetCritical( action_character , target_character );
		float critical_corection = damage_caluclation.GetCritical( action_character , critical );

        float random = damage_caluclation.GetRandom(battle_main_.ui_control.hit_count_manager.GetHitCount());

		//パワーが返ってくるので、たし算で問題なし
		float shield = calculation_system.condition_calculation.GetShield(target_character);

        // Shield is subtracted after all multipliers, and the cast truncates. Example: base 1000,
        // random 0.95, other factors 1 and shield 100 give 850. A large shield can make this
        // negative until the floors below.
        total_damage = (int)(basic_damage * up_down * persuit * weapon * killer * attribute * attribute_resitance * guard_corection * critical_corection * random * secondary_correction - shield);

		//ランダムアタック小判定
		if(random_hit_count > 0)
		{
			// ランダムならここで回数を上書きしてしまう
			total_damage *= hit_num;
		}
		else if (random_target_hit_count > 0)
		{
			//複数ランダムタゲットダメージを追加
			total_damage *= random_target_hit_count;
			//ダメージが1以上になるよ
			if (total_damage <= random_target_hit_count)
			{
				//ダメージが0になったら、ヒット数を返してあげる
				total_damage = random_target_hit_count;
			}
			// A random-hit run multiplies one hit by hit_num, for example 200 × 4 = 800. A
			// random-target run multiplies by the slot count and reports that count as hits.
			// Either way the result is raised to at least the hit count, and the shield decrease
			// is given the damage before the shield was subtracted.
			hit_num = random_target_hit_count;
		}

		//ダメージが１以上になるよ
		if (total_damage <= hit_num)
		{
			//ダメージが0になったら、ヒット数を返してあげる
			total_damage = hit_num;
		}

		// シールドが減る
		int shield_num = calculation_system.condition_calculation.GetShieldDecrease( total_damage + (int)shield, target_character );

		// ダメージ無効の値を取得
		effect_num = battle_main_.battle_system_control.condition_manager_.SumClampConditionPower(target_character.ConditionList, ConditionKind.kDEFENSE_DAMAGE_INVALID);

		// Blind is checked on the attacker, skills whose SkillKindNumber is 4 skip it, and a null
		// SelectSkill still checks it.
		bool blind = false;
		if (action_character.SelectSkill != null) {
			if (action_character.SelectSkill.SkillKindNumber != 4) {
				blind = action_character.CheckCondition (ConditionKind.kBLIND);
			}
		} else {
			blind = action_character.CheckCondition (ConditionKind.kBLIND);
		}
		// total_damage comes back reduced by blind and invalid hits, and that reduced value is
		// both stored and returned.
		List<DamageData> dmage_list = GetEffectDamageDataList ( action_character , target_character , DmageListCopy , ref total_damage , effect_num , blind );
		Damage_list_param param = new Damage_list_param (){
			total_hit = hit_num,
			total_damage = total_damage,
            remaining_damage = total_damage,
            
            remaining_hit_num = hit_num, 
			critical = critical, 
			target_character = target_character, 
			Killer_type = killer_list, 
			condition_Killer_list = condition_kind_list, 
			attack_attribute = attack_specification, 
			invalid_damage = effect_num, 
			shield_damage = shield_num,
			randam_count = random_hit_count, 
			effect_damage_data_list = dmage_list };

		// The record is stored in both collections; a second record for the same target would make
		// the dictionary add throw.
		damage_list.Add (param);

		damage_dic.Add (target_character, param);

		// Callers use this post-reduction total for reflect.
		return total_damage;
	}


	/// <summary>
	/// ダメージをヒットごとに振り分け、盲目とダメージ無効を反映する
	/// </summary>
	/// <returns>The effect damage data list.</returns>
	/// <param name="action_character">Action_character.</param>
	/// <param name="target_character">Target_character.</param>
	/// <param name="EffectCopy">Effect copy.</param>
	/// <param name="damage">Damage.</param>
	/// <param name="invalid_power">Invalid_power.</param>
	/// <param name="blind">If set to <c>true</c> blind.</param>
	List<DamageData> GetEffectDamageDataList( CharacterControl action_character ,
		CharacterControl target_character , 
		List<DamageData> EffectCopy , 
		ref int damage , 
		int invalid_power ,
		bool blind )
	{
		// all_damage tracks how much is left to assign, while damage keeps the original total for
		// the paired shares.
		int all_damage = damage;

		//ダメージの数値を散らすのに必要な、ランダムな処理が入る
		if (damage == EffectCopy.Count)
		{
			// When the total equals the hit count (the floor case), each hit gets exactly 1 and no
			// shuffle happens.
			for (int i = 0; i < EffectCopy.Count; i++)
			{
				EffectCopy[i] = EffectCopy[i].Clone();
				EffectCopy[i].damage = 1;
			}
		}
		else
		{
			// Shuffling spreads the random share sizes over random hits; the sort below brings
			// them back to index order.
			GenericUtility.RandomizeSelf<DamageData>(EffectCopy);

			var hit_count_manager = battle_main_.ui_control.hit_count_manager;
			for (int i = 0; i < EffectCopy.Count; i++)
			{
				// ここで数値を決定していく
				EffectCopy[i] = EffectCopy[i].Clone();
				// Hits are handled mostly in pairs. Example with 1000 over 4 hits: rand 0.9 gives
				// 250 × 0.9 = 225, its partner gets 250 × 1.1 = 275, the third gets 500/2 × its
				// own rand (1.0 → 250), and the last takes the remaining 250, so the shares add up
				// to 1000.
				if (EffectCopy.Count - 1 > i)
				{
					// ランダム値の計算
					float rand_num = GameSystem.instance.battle_calculation_system.damage_caluclation.GetRandom(hit_count_manager.GetHitCount());
					// 数字を決定
					int damage_plus = Mathf.FloorToInt(all_damage / (EffectCopy.Count - i) * rand_num);
					// Each share is at least 1 and never more than what is still unassigned. The
					// division before it is integer division.
					damage_plus = Mathf.Clamp(damage_plus, 1, all_damage);

					all_damage -= damage_plus;
					EffectCopy[i].damage = damage_plus;
					if (EffectCopy.Count - 1 > (i + 1))
					{
						i++;
						damage_plus = Mathf.FloorToInt(damage / EffectCopy.Count * (2.0f - rand_num));
						damage_plus = Mathf.Clamp(damage_plus, 1, all_damage);

						all_damage -= damage_plus;
						EffectCopy[i].damage = damage_plus;
					}
				}
				else
				{
					// 最後は残りとして扱う
					EffectCopy[i].damage = all_damage;
				}
			}

			EffectCopy.Sort(( a, b ) =>
			    {
					// Sorts back by index_num; the ceiling of an integer difference is just that
					// difference.
					return Mathf.CeilToInt((float)( a.index_num - b.index_num )) ;
				});
		}

		// 盲目処理
		if (blind)
		{
			// Each hit is rolled on its own. A blinded hit's share comes off the total, its damage
			// becomes 0, and GetDamage later skips its buff bookkeeping.
			foreach(DamageData data in EffectCopy)
			{
                if (GameSystem.instance.battle_calculation_system.condition_calculation.BlindCheck()) {
					data.blind = true;
					damage = damage - data.damage;
					data.damage = 0;
				}
			}
		}

		// ダメージ無効
		if (target_character.CheckCondition(ConditionKind.kDEFENSE_DAMAGE_INVALID))
		{
			// Cancels the first invalid_power non-zero hits in list order. Example: power 2 over
			// [300, 0, 250, 450] zeros 300 and 250, and the total drops by 550.
			foreach(DamageData data in EffectCopy)
			{
				if(invalid_power >= 1)
				{
					if(data.damage != 0)
					{
						damage = damage - data.damage;
						data.damage = 0;
						invalid_power--;
					}
				}
				else
				{
					break;
				}
			}
		}

		// 最後のヒットがダメージ0にならないようにする
		if (EffectCopy[EffectCopy.Count - 1].damage == 0)
		{
			// 最後以外の物
			var list =  EffectCopy.Find(( data ) => { return data.damage >= 1; }) ;

			// If the last hit ended at 0, it swaps damage and blind flag with the earliest
			// non-zero hit so the final hit shows damage and the total stays the same. If every
			// hit is 0, nothing changes.
			if(list != null)
			{
				int temp = list.damage;
                bool temp_blind = list.blind;
                list.damage = 0;
				list.blind = EffectCopy[EffectCopy.Count - 1].blind;
                EffectCopy[EffectCopy.Count - 1].damage = temp;
                EffectCopy[EffectCopy.Count - 1].blind = temp_blind;
			}
		}

		return EffectCopy;
	}

    /// <summary>
    /// ランダム攻撃回数を作成
    /// </summary>
    int SetRandomAttack(int min_hit,int max_hit)
	{
		// Returns min_hit + 1 + BattleRandom.Range(0, max_hit); for example, min 2 with a roll of
		// 1 gives 4.
		int random = BattleRandom.Range(0, max_hit);
		random++;
		random = min_hit + random;
		return random;
	}

	/// <summary>
	/// Sum of reflected damage over every target of the latest action.
	/// </summary>
	public int GetReflectDamage()
	{
		return reflect_damage;
	}

    /// <summary>
    /// 吸収したHPを取得する
    /// </summary>
    public int GetDrainHp()
	{
		// Stays 0 unless the latest SetDamage ran with set_result and a drain skill.
		return drain_hp;
	}

	/// <summary>
	/// Reflects only the latest SetDamage call made with set_result.
	/// </summary>
	public bool GetSuicideFlag()
	{
		return suicide_flag;
	}

	/// <summary>
	/// One record per target per action; it is serializable so damage_list can show in the
	/// Inspector.
	/// </summary>
	[System.Serializable]
	public class Damage_list_param
	{
		/// <summary>
		/// Set by NotCounter and checked in GetDamage before adding to the counter buff.
		/// </summary>
		public bool not_counter;
		public CharacterControl target_character;			//ターゲットキャラのインスタンス
        public int total_damage;							//総ダメージ
		public int remaining_damage;						//残りのダメージ
		public int remaining_hit_num;						//残りのヒット数
		/// <summary>
		/// Holds the random hit count passed into SetCaluclationDamage; unison records leave it at
		/// 0.
		/// </summary>
		public int randam_count;							//ランダムアタックの回数
		public int total_hit;								//総ヒット数
		/// <summary>
		/// Filled only by AddOverKillDamage, and only for records marked dead.
		/// </summary>
		public int total_overkill_damage;					//オーバーキルダメージ
		public int invalid_damage;							//無効ダメージ
		public int shield_damage;							//シールドダメージ
		public bool random_attack;							//ランダムアタック
		public bool critical;								//クリティカルフラグ
		public bool dead;									//デッドフラグ
		public Attribute attack_attribute;					// 属性攻撃の属性取得
		public List<ConditionKind> condition_Killer_list = new List<ConditionKind>();	//状態異常キラー発動説取得
		public List<int> Killer_type = new List<int>();		//種族キラー発動説取得
		public List<DamageData> effect_damage_data_list = new List<DamageData>();	// ダメージエフェクト
	}
}
