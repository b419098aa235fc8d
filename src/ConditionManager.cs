/*
 * Decides whether battle conditions (buffs, debuffs and damage or heal effects over time) land on
 * a character, and plays their timed sound, damage, heal and camera effects. Each landing roll
 * goes through CheckConditionInfection, which applies reject rules, weakening, invalidation flags
 * and the target's resistances. SetInfluencedCondition caches the first result per character and
 * condition until ResetInfluencedCondition clears the cache, and GetBuffDebuffDetection reads it
 * back. Stacked condition power is capped by limits that Start loads from the magic-number table.
 * The Play* methods start delayed coroutines that change HP, then point the condition camera and
 * queue camera waits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BattleParam;
using System;
using Tutorial;

/// <summary>
/// Works on CharacterControl objects and their ConditionList entries passed in by callers. It keeps
/// only the detection cache and the loaded limits between calls.
/// </summary>
public class ConditionManager : MonoBehaviour {
	#region // 定義

	/// <summary>
	/// Battle scene root used for damage numbers, buff name text, effect delay timing and the
	/// camera. It is assigned in the Inspector and has no null check before use.
	/// </summary>
	[SerializeField]
	private BattleMain battle_main_;
	/// <summary>
	/// Percentage applied to landing chances while the target has kWEAKENING. It is loaded in
	/// Start, so a value of 50 halves every debuff roll.
	/// </summary>
	private int weak_influence_probability;

	//For 共通化
	private Dictionary<ConditionKind, string> condition_se_dic_ = new Dictionary<ConditionKind, string>
	{
		{ConditionKind.kBURN        , "se_bt_sub_burn_0001"},
		{ConditionKind.kPOISON      , "se_bt_sub_burn_0001"},
		{ConditionKind.kBOMB        , "se_bt_sub_burn_0001"},
		{ConditionKind.kSTUN        , "se_bt_sub_stan_0002"}
	};

	// 攻撃力アップ値上限
	private int attack_up_max = 50;
	// 攻撃力ダウン上限値
	private int attack_down_max = 50;
	// 防御力アップ値上限
	private int defense_up_max = 50;
	// 防御力ダウン上限値
	private int defense_down_max = 50;
	// スピードアップ値上限
	private int speed_up_max = 20;
	// スピードダウン値上限
	private int speed_down_max = 20;
	// クリティカル率アップ値上限
	private int critical_rate_up_max = 50;
	// クリティカル率ダウン値上限
	private int critical_rate_down_max = 50;
	// クリティカルダメージアップ値上限
	private int critical_power_up_max = 100;
	// クリティカルダメージダウン値上限
	private int critical_power_down_max = 100;
	// 攻撃ダメージアップ値上限
	private int attack_damage_up_max = 50;
	// 攻撃ダメージダウン値上限
	private int attack_damage_down_max = 50;
	// 防御ダメージアップ値上限
	private int defense_damage_up_max = 50;
	// 防御ダメージダウン値上限
	private int defense_damage_down_max = 50;
	// 防御クリティカルアップ値上限
	private int defense_critical_rate_up_max = 50;
	// 防御クリティカルダウン値上限
	private int defense_critical_rate_down_max = 50;
	// シールド値上限
	private int shield_max = 100;
	// 攻撃ミス値上限
	private int attack_miss_max = 50;

	/// <summary>
	/// Cache of landing results keyed by target and then condition kind. SetInfluencedCondition
	/// fills it, GetBuffDebuffDetection reads it and ResetInfluencedCondition empties it.
	/// </summary>
	Dictionary <CharacterControl,Dictionary<ConditionKind, BuffDebuffDetection>> m_conditionDetction = new Dictionary<CharacterControl, Dictionary<ConditionKind, BuffDebuffDetection>>();

	///---------------------------///

	#endregion

	#region // プロパティ

	//-------------------------//
	public Dictionary<ConditionKind, ConditionParam> ConditionParamList
	{
		// Reads the shared battle table on every access instead of keeping a copy. Indexing it
		// with a kind that has no entry throws KeyNotFoundException.
		get { return GameSystem.instance.data_system.battle_data_system.conditionParam_dictionary; }
	}

	//-------------------------//
	#endregion 

	#region // テーブル参照

	public BuffDebuffDetection GetBuffDebuffDetection(CharacterControl target_character, ConditionKind target_condition)
	{
		// Both levels are checked, so an unknown character or a condition that was never rolled
		// does not throw.
		if (m_conditionDetction.ContainsKey (target_character) &&
			m_conditionDetction[target_character].ContainsKey (target_condition)) {
			return m_conditionDetction[target_character][target_condition];			
		}

		// A target or condition with no recorded roll counts as MISS, so callers cannot tell "not
		// rolled" apart from a failed roll.
		return BuffDebuffDetection.MISS;
	}

	#endregion 

	#region // 関数

	//=============================================================--
	//
	// 初期化関数
	//
	//=============================================================--
	public void Start()
	{
		// Unity runs Start once before the object's first frame update. Until then the power
		// limits keep the field initializers above and weak_influence_probability stays 0.
		DictionaryDataSystem dictionary_system = GameSystem.instance.data_system.dictionary_data_system;

		// Each limit below replaces its field default with the table entry of the given ID. A
		// missing entry fails here, before any limit after it has been loaded.
		weak_influence_probability = dictionary_system.GetMagicNumberDictionary(15).magic_namber_num;

		attack_up_max				= dictionary_system.GetMagicNumberDictionary(6).magic_namber_num;
		attack_down_max				= dictionary_system.GetMagicNumberDictionary(7).magic_namber_num;
		defense_up_max				= dictionary_system.GetMagicNumberDictionary(9).magic_namber_num;
		defense_down_max			= dictionary_system.GetMagicNumberDictionary(10).magic_namber_num;
		speed_up_max				= dictionary_system.GetMagicNumberDictionary(11).magic_namber_num;
		speed_down_max				= dictionary_system.GetMagicNumberDictionary(12).magic_namber_num;
		critical_rate_up_max		= dictionary_system.GetMagicNumberDictionary(44).magic_namber_num;
		critical_rate_down_max		= dictionary_system.GetMagicNumberDictionary(45).magic_namber_num;
		critical_power_up_max		= dictionary_system.GetMagicNumberDictionary(46).magic_namber_num;
		critical_power_down_max		= dictionary_system.GetMagicNumberDictionary(47).magic_namber_num;
		attack_damage_up_max		= dictionary_system.GetMagicNumberDictionary(48).magic_namber_num;
		attack_damage_down_max		= dictionary_system.GetMagicNumberDictionary(49).magic_namber_num;
		defense_damage_up_max		= dictionary_system.GetMagicNumberDictionary(50).magic_namber_num;
		defense_damage_down_max		= dictionary_system.GetMagicNumberDictionary(51).magic_namber_num;
		defense_critical_rate_up_max = dictionary_system.GetMagicNumberDictionary(52).magic_namber_num;
		defense_critical_rate_down_max = dictionary_system.GetMagicNumberDictionary(53).magic_namber_num;
		shield_max					= dictionary_system.GetMagicNumberDictionary(54).magic_namber_num;
		attack_miss_max				= dictionary_system.GetMagicNumberDictionary(55).magic_namber_num;
	}

	//=============================================================--
	//
	// 呪い発動判定関数
	//
	//=============================================================--
	public bool SetCurseCheck()
	{
		// Reads the table value on every call, so changes to the table take effect without a
		// restart.
		DictionaryDataSystem dictionary_system = GameSystem.instance.data_system.dictionary_data_system;
		float attack_percent = (float)dictionary_system.GetMagicNumberDictionary(56).magic_namber_num;

		// Dividing by 100 and then multiplying by 100 leaves the table value unchanged, apart from
		// float rounding before the int cast below.
		float attack_rate = attack_percent / 100.0f * 100.0f;

		// The random value is shifted up by one before the compare. With a table value of 30, the
		// method returns true when the shifted value is 30 or more.
		int rand = BattleRandom.Range(0, 100);
		rand++;

		if ((int)attack_rate <= rand){
			return true;
		}
		
		return false;
	}
	
	//=============================================================--
	//
	// 回復コンディション付加
	//
	//=============================================================--
	private IEnumerator StartHealingCondition(CharacterControl target, ConditionKind condition, float delay_time)
	{
		// All of these coroutines wait first, so the sound and HP change line up with the effect
		// delay their caller passes in.
		yield return new WaitForSeconds(delay_time);

		// A sound plays only for kinds listed in condition_se_dic_. Other kinds run silently.
		if (condition_se_dic_.ContainsKey(condition))
			GameSystem.instance.sound_ctrl.PlaySE(condition_se_dic_[condition]);

		switch (condition) {
		case ConditionKind.kAUTO_HEALING: //自動回復
			// The heal amount comes from the recovery calculation for this target. The flag below
			// is passed on with it instead of skipping the heal here.
			int healing_num = GameSystem.instance.battle_calculation_system.recovery_caluclation.GetAutoRecoveryHP(target);

			bool invalid_flag = false;
			if (target.CheckCondition (ConditionKind.kHEALING_INVALID)) {
				invalid_flag = true;
			}

			// The heal runs as its own coroutine, with delay_time passed again.
			StartCoroutine (target.HealingCoroutines (healing_num, true, invalid_flag, delay_time));
			break;

		case ConditionKind.kREVIVAL_RESERVE: //リザーブ復活
			int revival_num = GameSystem.instance.battle_calculation_system.recovery_caluclation.GetAutoRevivalHP(target);

			// The revival starts with no further delay. The reserve condition is then removed
			// right away, so it is used up only once.
			StartCoroutine(target.StartRebirthCoroutine(revival_num, 0.0f));

			// The false argument is passed through unchanged to CharacterControl.
			target.RemoveTargetbuff(ConditionKind.kREVIVAL_RESERVE,false);
			break;
		}
	}

	//=============================================================--
	//
	// ドレインコンディション付加
	//
	//=============================================================--
	private IEnumerator StartDrainCondition(CharacterControl target, int drain_point, float delay_time)
	{
		// Runs the same steps as the auto-heal branch above, except the amount is the drain_point
		// the caller supplies.
		yield return new WaitForSeconds(delay_time);

		if (condition_se_dic_.ContainsKey(ConditionKind.kAUTO_HEALING))
			GameSystem.instance.sound_ctrl.PlaySE(condition_se_dic_[ConditionKind.kAUTO_HEALING]);

		int healing_num = drain_point;

		bool invalid_flag = false;
		if (target.CheckCondition (ConditionKind.kHEALING_INVALID)) {
			invalid_flag = true;
		}

		// The heal-invalid flag is handed to HealingCoroutines rather than checked here.
		StartCoroutine (target.HealingCoroutines (healing_num, true, invalid_flag, delay_time));
	}

	//=============================================================--
	//
	// ダメージコンディション付加
	//
	//=============================================================--
	private IEnumerator StartConditionDamage(CharacterControl target, ConditionKind condition, float delay_time)
	{
		// Plays the condition sound, then applies HP damage only for kinds whose table entry has
		// m_isHitEffectType set.
		yield return new WaitForSeconds(delay_time);

		if (condition_se_dic_.ContainsKey(condition))
			GameSystem.instance.sound_ctrl.PlaySE(condition_se_dic_[condition]);

		// ContainsKey guards the lookup, so a kind missing from the table plays its sound and
		// nothing more.
		if (ConditionParamList.ContainsKey(condition) && ConditionParamList[condition].m_isHitEffectType) {
			SetBadConditionDamage(target, condition);
		}
	}

	//=============================================================--
	//
	// 自爆ダメージ付加
	//
	//=============================================================--
	private IEnumerator StartSuicideDamage(CharacterControl target, float delay_time)
	{
		// Delays and then applies the self-destruct damage, with no sound lookup of its own.
		yield return new WaitForSeconds(delay_time);

		SetSuicideDamage(target);
	}

	//=============================================================--
	//
	// 状態異常付加
	//
	//=============================================================--
	private IEnumerator StartStanCondition(CharacterControl target, ConditionKind condition, float delay_time)
	{
		// Only plays the condition sound after the delay and does not change any HP.
		yield return new WaitForSeconds(delay_time);

		if (condition_se_dic_.ContainsKey(condition))
			GameSystem.instance.sound_ctrl.PlaySE(condition_se_dic_[condition]);
	}

	//=============================================================--
	//
	// 毒コンディションダメージ付加
	//
	//=============================================================--
	private void SetBadConditionDamage(CharacterControl character_control, ConditionKind condition)
	{
		// Works out damage per kind, plays the hit motion, shows the number, then subtracts from
		// HP and checks death.
		ConditionCalculation condition_calculation = GameSystem.instance.battle_calculation_system.condition_calculation;
		// HP is read before the damage is worked out. For kDEAD_COUNTDOWN the damage equals this
		// value, so HP ends at exactly 0.
		int hit_point = character_control.CharaParam.hp_;
		int damage = 0;
		switch(condition)
		{
		case ConditionKind.kPOISON:
			damage = condition_calculation.GetPoisonDamage(character_control);
			break;
		case ConditionKind.kBURN:
			damage = condition_calculation.GetBurnDamage(character_control);
			break;
		case ConditionKind.kBOMB:
			// Bomb only does damage when its own entry in the condition list has at most one turn
			// left. Otherwise damage stays 0, but the hit motion and voice still play.
			if (character_control.ConditionList.Exists(x => x.Condition_Mark == ConditionKind.kBOMB && x.BuffTurn <= 1)) {
				damage = condition_calculation.GetBombDamage (character_control);
			}
			break;
		case ConditionKind.kREFLECT_DAMAGE:
			// Reflect damage is read from the battle's damage controller rather than from the
			// condition calculation.
			damage = character_control.GetManager.battle_main.battle_system_control.damage_controller_.GetReflectDamage();

			break;
		case ConditionKind.kDEAD_COUNTDOWN:

			// Dead countdown takes the whole current HP once its own entry has at most one turn left.
			if (character_control.ConditionList.Exists(x => x.Condition_Mark == ConditionKind.kDEAD_COUNTDOWN && x.BuffTurn <= 1)) {
				damage = character_control.CharaParam.hp_;
			}
			break;
		// Any other kind leaves damage at 0. It still gets the hit motion, HP refresh, death check
		// and voice.
		default:
			break;
		}

		//キャラモーションのセットは 「kDEAD_COUNTDOWN」時は不要。
		if ((condition != ConditionKind.kDEAD_COUNTDOWN)) {
			character_control.BattleMotion.PlayDamaged (AttackResult.Hit,true);
		}

		// The damage sound and number appear only for positive damage, so a bomb that has not
		// reached its last turn shows nothing.
		if (damage > 0)
		{
			GameSystem.instance.sound_ctrl.PlaySE("se_bt_0012");
			battle_main_.ui_control.damage_sprite_manager.SetDamage(character_control.tf_HpGauge_, damage, AttributeAdvantage.Apposition, false, false);
		}
		// HP is not clamped here. It drops by the full damage and is then pushed to the gauge
		// before CheckDead runs.
		hit_point -= damage;
		character_control.CharaParam.hp_ = hit_point;
		character_control.HPGauge.SetHP(character_control.CharaParam.hp_);
		// The death check has to follow the HP write so that it sees the new value.
		character_control.CheckDead (false);
		character_control.PlayDamageVoice ();
	}

	//=============================================================--
	//
	// 自爆ダメージ付加
	//
	//=============================================================--
	private void SetSuicideDamage(CharacterControl character_control)
	{
		// The number shown is max HP, while HP is set straight to 0, whatever it was before.
		int damage = character_control.CharaParam.max_hp_;
		character_control.BattleMotion.PlayDamaged (AttackResult.Hit,true);

		GameSystem.instance.sound_ctrl.PlaySE("se_bt_0012");
		battle_main_.ui_control.damage_sprite_manager.SetDamage(character_control.tf_HpGauge_, damage, AttributeAdvantage.Apposition, false, false);
		character_control.CharaParam.hp_ = 0;
		character_control.HPGauge.SetHP(character_control.CharaParam.hp_);
		character_control.CheckDead (false);
		character_control.PlayDamageVoice ();
	}

	//=============================================================--
	//
	// 付与状態判定
	//
	//=============================================================--
	public BuffDeBuffType CheckTypeBuffDebuff(ConditionKind condition_kind)
	{
		// Throws KeyNotFoundException for a kind with no table entry, as does
		// CheckIconTypeBuffDebuff.
		return(ConditionParamList[condition_kind].m_type);
	}

	//=============================================================--
	//
	// 付与状態アイコン判定
	//
	//=============================================================--
	public IconRenderType CheckIconTypeBuffDebuff(ConditionKind condition_kind)
	{
		// Returns the table's icon render type for the kind, with no fallback value.
		return(ConditionParamList[condition_kind].icon_type);
	}

	//=============================================================--
	//
	// 状態異常付加処理
	//
	//=============================================================--
	public BuffDebuffDetection CheckConditionInfection(ConditionKind condition_kind, ConditionParam conditionParam, CharacterControl target_character, float auto_skill_add = 0.0f, bool check_reject = true)
	{
		//弱化攻撃状態中なら確率低下
		//弱化状態の倍率（弱化による状態異常成功率減少）
		float WeakInfluence = target_character.ConditionList.Exists (x => x.Condition_Mark == ConditionKind.kWEAKENING) ?
			weak_influence_probability : 100.0f;
		// Turns the percentage into a multiplier. For example, 50 becomes 0.5 and an unweakened
		// target keeps 1.0.
		float WeakInfluenceRate = WeakInfluence / 100.0f;

		//拒否リストにあるかどうか
		if (check_reject) {
			// Checks the reject list first, so a refused condition misses without consuming any
			// random draws.
			ConditionAddType chek_reje = CheckRejectAddCondition (target_character, condition_kind);
			if (chek_reje == ConditionAddType.NONE) {
				return BuffDebuffDetection.MISS;
			}
		}

		//デバッグ
		if (GameSystem.instance.debug_input_system.GetDebugFlag ("[08]Condition_Always")) {
			return BuffDebuffDetection.HIT;
		}

		//buff判定
		if (ConditionParamList[condition_kind].m_type == BuffDeBuffType.BUFF) {

			// Buffs roll only against condition_rate. Weakening, auto_skill_add and resistance do
			// not apply to them.
			bool buff_flag = target_character.ConditionList.Exists (x => x.Condition_Mark == ConditionKind.kBUFF_INVALID);

			float buff_invalid_rate = buff_flag == false ? 1.0f : 0.0f;

			// kBUFF_INVALID makes the rate 0, and since the random draw is never below 0 the buff
			// always misses.
			float hit_rate = conditionParam.condition_rate / 100.0f * buff_invalid_rate;

			float buff_rand = BattleRandom.Range (0.0f, 1.0f);

			// The comparison is strict, so a condition_rate of 100 hits except on a draw of
			// exactly 1.0.
			if (hit_rate > buff_rand) {
				return BuffDebuffDetection.HIT;
			} else {
				return BuffDebuffDetection.MISS;
			}
		}

		//debuff判定
		float charge_rate = (conditionParam.condition_rate + auto_skill_add) / 100.0f;

		//状態異常無効化フラグ検索
		bool invalid_flag = target_character.ConditionList.Exists (x => x.Condition_Mark == ConditionKind.kDEBUFF_INVALID);

		float invalid_rate = invalid_flag == false ? 1.0f : 0.0f;

		// kDEBUFF_INVALID zeroes the chance. Weakening scales it, so 0.7 times a weakening rate of
		// 0.5 gives 0.35.
		float chance_rate = charge_rate * WeakInfluenceRate * invalid_rate;

		float hit_rand = BattleRandom.Range (0.0f, 1.0f);

		Tutorial.TutorialSystem tutorial_system = GameSystem.instance.tutorial_system;
		// The first roll is skipped only when the newbie tutorial flag and the
		// returning-from-mission flag are both set. In that case the method goes straight to the
		// resistance roll.
		if(!tutorial_system.is_newbie_tutorial || (tutorial_system.is_newbie_tutorial && !tutorial_system.is_returning_from_tutorial_mission)) {
			if (hit_rand > chance_rate) {
				return BuffDebuffDetection.MISS;
			}
		}

		// The resistance roll picks the target's resist slot using the table's m_resist index.
		ConditionParam conditon = ConditionParamList[condition_kind];
		int resist = (int)conditon.m_resist;

		int condition_resist = target_character.CharaParam.condition_resist_parameter.condition_resist[resist];
		// Kinds typed DEBUFF also add the resist stored in the kALL_DEBUFF slot and the
		// kALL_BUFF_DEBUFF slot. Other non-buff types keep only their own resist.
		if (ConditionParamList[condition_kind].m_type == BuffDeBuffType.DEBUFF) {
			condition_resist += target_character.CharaParam.condition_resist_parameter.condition_resist[(int)ConditionParamList[ConditionKind.kALL_DEBUFF].m_resist];
		}
		if (ConditionParamList[condition_kind].m_type == BuffDeBuffType.DEBUFF 
			|| ConditionParamList[condition_kind].m_type == BuffDeBuffType.BUFF) {
			condition_resist += target_character.CharaParam.condition_resist_parameter.condition_resist[(int)ConditionParamList[ConditionKind.kALL_BUFF_DEBUFF].m_resist];
		}

		// For example, with resists of 20 and 10 and auto_skill_add of 10, (100 + 10 - 30) / 100
		// gives 0.8. Resist above 100 plus auto_skill_add gives a negative rate that always
		// guards.
		float resistance_rate = (100.0f + auto_skill_add - condition_resist) / 100.0f;

		// Weakening is applied again here, so a weakened target is scaled in both rolls. With the
		// numbers above, 0.8 times 0.5 gives 0.4.
		float rate = resistance_rate * WeakInfluenceRate;

		float rand = BattleRandom.Range(0.0f, 1.0f);

		// A failed second roll returns GUARD rather than MISS, so callers can tell a failed chance
		// apart from a resisted one.
		if (rand > rate){
			return BuffDebuffDetection.GUARD;
		}

		return BuffDebuffDetection.HIT;
	}

	//=============================================================--
	//
	// 状態異常付与状態リセット
	//
	//=============================================================--
	public void ResetInfluencedCondition() {
		// Drops every cached result, so the next SetInfluencedCondition call for any pair rolls
		// and stores again.
		m_conditionDetction.Clear ();
	}

	//=============================================================--
	//
	// 状態異常付与状態セット
	//
	//=============================================================--
	public void SetInfluencedCondition(CharacterControl target_character, ConditionParam conditionParam, float add_condition_param, bool check_reject = true) {

		// The roll runs on every call, including when a result is already cached, so random draws
		// are consumed even when the new result is thrown away.
		BuffDebuffDetection detection = CheckConditionInfection (conditionParam.condition_id, conditionParam, target_character, add_condition_param, check_reject);

		if(!m_conditionDetction.ContainsKey(target_character)){
			m_conditionDetction.Add (target_character, new Dictionary <ConditionKind, BuffDebuffDetection> ());
		}

		// The first stored result for a target and condition wins. Later calls before a reset do
		// not overwrite it.
		if (!m_conditionDetction[target_character].ContainsKey (conditionParam.condition_id)) {
			m_conditionDetction [target_character].Add (conditionParam.condition_id, detection);
		}
	}

	//=============================================================--
	//
	// valusが拒否リストに入っているかチェック
	//
	//=============================================================--
	public ConditionAddType CheckRejectAddCondition(CharacterControl target_control, ConditionKind add_buff){
		// The kind must exist in the table, or the lookup throws.
		ConditionParam conditonParam= ConditionParamList [add_buff];
		// NOT_ADD kinds are refused with NONE only when the target already has that condition.
		// Otherwise the table's add type is returned unchanged.
		if (conditonParam.m_addType == ConditionAddType.NOT_ADD) {
			bool exist_flag = target_control.ConditionList.Exists (x => x.Condition_Mark == add_buff);
			if (exist_flag) {
				return ConditionAddType.NONE;
			}
		}

		return conditonParam.m_addType;
	} 

	//=============================================================--
	//
	// コンディションポイントの最大値を返す関数
	//
	//=============================================================--
	public int GetConditionPowerMax(ConditionKind condition_kind)
	{
		// Returns the cap for one direction only. Up and down kinds each have their own limit,
		// taken from the fields loaded in Start.
		switch(condition_kind)
		{
		case ConditionKind.kATTACK_UP:
			return attack_up_max;
		case ConditionKind.kATTACK_DOWN:
			return attack_down_max;
		case ConditionKind.kDEFENSE_UP:
			return defense_up_max;
		case ConditionKind.kDEFENSE_DOWN:
			return defense_down_max;
		case ConditionKind.kSPEED_UP:
			return speed_up_max;
		case ConditionKind.kSPEED_DOWN:
			return speed_down_max;
		case ConditionKind.kCRITICAL_RATE_UP:
			return critical_rate_up_max;
		case ConditionKind.kCRITICAL_RATE_DOWN:
			return critical_rate_down_max;
		case ConditionKind.kCRITICAL_POWER_UP:
			return critical_power_up_max;
		case ConditionKind.kCRITICAL_POWER_DOWN:
			return critical_power_down_max;
		case ConditionKind.kATTACK_DAMAGE_UP:
			return attack_damage_up_max;
		case ConditionKind.kATTACK_DAMAGE_DOWN:
			return attack_damage_down_max;
		case ConditionKind.kDEFENSE_DAMAGE_UP:
			return defense_damage_up_max;
		case ConditionKind.kDEFENSE_DAMAGE_DOWN:
			return defense_damage_down_max;
		case ConditionKind.kDEFENSE_CRITICAL_RATE_UP:
			return defense_critical_rate_up_max;
		case ConditionKind.kDEFENSE_CRITICAL_RATE_DOWN:
			return defense_critical_rate_down_max;
		case ConditionKind.kSHIELD:
			return shield_max;
		case ConditionKind.kBLIND:
            return attack_miss_max;
        // Kinds without a listed cap get 999999, which callers treat as the limit.
        default:
			return 999999;
		}
	}

	/// <summary>
	/// Adds up the Condition_Power of every matching up entry, subtracts every matching down entry,
	/// then clamps the net into the range from minus the down cap to plus the up cap. Passing
	/// either the up or the down kind of a pair gives the same result.
	/// </summary>
	public int SumClampConditionPower(List<BuffParameter> conditionList, ConditionKind condition_kind) {
		List<BuffParameter> condition_list_up = new List<BuffParameter>(); 
		List<BuffParameter> condition_list_down = new List<BuffParameter>(); 
		// Both caps start at 0. For kinds with no down list the lower bound stays 0, so their
		// result is never negative.
		int CONDITION_MAX_DOWN = 0;
		int CONDITION_MAX_UP = 0;

		switch (condition_kind) {
		// For example, with attack ups of 30 and 40, a down of 15 and an up cap of 50, the net of
		// 55 clamps to 50.
		case ConditionKind.kATTACK_UP:
		case ConditionKind.kATTACK_DOWN:
			CONDITION_MAX_UP = attack_up_max;
			CONDITION_MAX_DOWN= attack_down_max;
			condition_list_up.AddRange(conditionList.FindAll(x => x.Condition_Mark == ConditionKind.kATTACK_UP));
			condition_list_down.AddRange(conditionList.FindAll(x => x.Condition_Mark == ConditionKind.kATTACK_DOWN));
			break;
		case ConditionKind.kDEFENSE_UP:
		case ConditionKind.kDEFENSE_DOWN:
			CONDITION_MAX_UP = defense_up_max;
			CONDITION_MAX_DOWN= defense_down_max;
			condition_list_up.AddRange(conditionList.FindAll(x => x.Condition_Mark == ConditionKind.kDEFENSE_UP));
			condition_list_down.AddRange(conditionList.FindAll(x => x.Condition_Mark == ConditionKind.kDEFENSE_DOWN));
			break;
		case ConditionKind.kSPEED_UP:
		case ConditionKind.kSPEED_DOWN:
			CONDITION_MAX_UP = speed_up_max;
			CONDITION_MAX_DOWN= speed_down_max;
			condition_list_up.AddRange(conditionList.FindAll(x => x.Condition_Mark == ConditionKind.kSPEED_UP));
			condition_list_down.AddRange(conditionList.FindAll(x => x.Condition_Mark == ConditionKind.kSPEED_DOWN));
			break;
		case ConditionKind.kCRITICAL_RATE_UP:
		case ConditionKind.kCRITICAL_RATE_DOWN:
			CONDITION_MAX_UP = critical_rate_up_max;
			CONDITION_MAX_DOWN= critical_rate_down_max;
			condition_list_up.AddRange(conditionList.FindAll(x => x.Condition_Mark == ConditionKind.kCRITICAL_RATE_UP));
			condition_list_down.AddRange(conditionList.FindAll(x => x.Condition_Mark == ConditionKind.kCRITICAL_RATE_DOWN));
			break;
		case ConditionKind.kCRITICAL_POWER_UP:
		case ConditionKind.kCRITICAL_POWER_DOWN:
			CONDITION_MAX_UP = critical_power_up_max;
			CONDITION_MAX_DOWN= critical_power_down_max;
			condition_list_up.AddRange(conditionList.FindAll(x => x.Condition_Mark == ConditionKind.kCRITICAL_POWER_UP));
			condition_list_down.AddRange(conditionList.FindAll(x => x.Condition_Mark == ConditionKind.kCRITICAL_POWER_DOWN));
			break;
		case ConditionKind.kATTACK_DAMAGE_UP:
		case ConditionKind.kATTACK_DAMAGE_DOWN:
			CONDITION_MAX_UP = attack_damage_up_max;
			CONDITION_MAX_DOWN= attack_damage_down_max;
			condition_list_up.AddRange(conditionList.FindAll(x => x.Condition_Mark == ConditionKind.kATTACK_DAMAGE_UP));
			condition_list_down.AddRange(conditionList.FindAll(x => x.Condition_Mark == ConditionKind.kATTACK_DAMAGE_DOWN));
			break;
		case ConditionKind.kDEFENSE_DAMAGE_UP:
		case ConditionKind.kDEFENSE_DAMAGE_DOWN:
			CONDITION_MAX_UP = defense_damage_up_max;
			CONDITION_MAX_DOWN= defense_damage_down_max;
			condition_list_up.AddRange(conditionList.FindAll(x => x.Condition_Mark == ConditionKind.kDEFENSE_DAMAGE_UP));
			condition_list_down.AddRange(conditionList.FindAll(x => x.Condition_Mark == ConditionKind.kDEFENSE_DAMAGE_DOWN));
			break;
		case ConditionKind.kDEFENSE_CRITICAL_RATE_UP:
		case ConditionKind.kDEFENSE_CRITICAL_RATE_DOWN:
			CONDITION_MAX_UP = defense_critical_rate_up_max;
			CONDITION_MAX_DOWN= defense_critical_rate_down_max;
			condition_list_up.AddRange(conditionList.FindAll(x => x.Condition_Mark == ConditionKind.kDEFENSE_CRITICAL_RATE_UP));
			condition_list_down.AddRange(conditionList.FindAll(x => x.Condition_Mark == ConditionKind.kDEFENSE_CRITICAL_RATE_DOWN));
			break;
		// Shield and blind only sum their own entries, so the result falls between 0 and their
		// single cap.
		case ConditionKind.kSHIELD:
			CONDITION_MAX_UP = shield_max;
            condition_list_up.AddRange(conditionList.FindAll(x => x.Condition_Mark == ConditionKind.kSHIELD));
            break;
		case ConditionKind.kBLIND:
			CONDITION_MAX_UP = attack_miss_max;
            condition_list_up.AddRange(conditionList.FindAll(x => x.Condition_Mark == ConditionKind.kBLIND));
            break;
        // Any other kind sums its own entries up to 999999.
        default:
			CONDITION_MAX_UP = 999999;
			condition_list_up.AddRange(conditionList.FindAll(x => x.Condition_Mark == condition_kind));
			break;
		}

		int result = 0;
		foreach (var i in condition_list_up){
			result += i.Condition_Power;
		}
		foreach (var i in condition_list_down){
			result -= i.Condition_Power;
		}
		// Mathf.Clamp keeps the value between the two bounds. Fine-grained caps come from the
		// Start-loaded fields.
		result = Mathf.Clamp (result, -CONDITION_MAX_DOWN, CONDITION_MAX_UP);
		return result;
	}

	//=============================================================--
	//
	// バフ・デバフを解除する
	//
	//=============================================================--
	public void RemoveBuff(CharacterControl character_control, ConditionKind target_condition_kind)
	{
		// Delegates to the character's own removal, with the same false argument used elsewhere in
		// this class.
		character_control.RemoveTargetbuff(target_condition_kind,false);
	}

	//=============================================================--
	//
	// バフ・デバフの残りターンを設定
	//
	//=============================================================--
	public void SetBuffTurn(List<BuffParameter> conditionList, ConditionKind condition_kind, int set_turn)
	{
		// Sets the turn count of every entry of the given kind, not only the first. Entries are
		// changed through a local and stored back at the same index.
		for(int i = 0; i < conditionList.Count; i++)
		{
			if(conditionList[i].Condition_Mark == condition_kind)
			{
				BuffParameter buff = conditionList[i];
				buff.BuffTurn = set_turn;
				conditionList[i] = buff;
			}
		}
	}

	//=============================================================--
	//
	// 反撃スキルが発動した回数を返す
	//
	//=============================================================--
	public int GetCounterCount(List<BuffParameter> conditionList)
	{
		// Only the first kCOUNTER_ATTACK entry is read. Its counter_count is returned and reset to
		// 0, so a second call returns 0 until more counters build up.
		for(int i = 0; i < conditionList.Count; i++)
		{
			if(conditionList[i].Condition_Mark == ConditionKind.kCOUNTER_ATTACK)
			{
				BuffParameter buff = conditionList[i];
				int result_count = buff.counter_count;
				buff.counter_count = 0;
				conditionList[i] = buff;
				return result_count;
			}
		}

		// A list with no counter entry returns 0.
		return 0;
	}

	//=============================================================--
	//
	// 反撃スキルの発動カウントを上げる
	//
	//=============================================================--
	public bool CounterBuffCountAdd(List<BuffParameter> conditionList)
	{
		bool exist = false;
		// Every kCOUNTER_ATTACK entry counts the hit. The return value tells the caller whether
		// any such entry exists.
		for(int i = 0; i < conditionList.Count; i++)
		{
			BuffParameter buff = conditionList[i];
			if(buff.Condition_Mark == ConditionKind.kCOUNTER_ATTACK) {
				buff.counter_hit_count += 1;

				// Condition_Power is the number of hits needed per counter. With a power of 3, the
				// third hit resets hit_count to 0 and raises counter_count to 1.
				if (buff.Condition_Power <= buff.counter_hit_count) {
					buff.counter_hit_count = 0;
					buff.counter_count += 1;
				}
				conditionList[i] = buff;
				exist = true;
			}
		}

		return exist;
	}

	//=============================================================--
	//
	// バフ・デバフの値を減らす
	//
	//=============================================================--
	public void DecrementBuffPower(List<BuffParameter> conditionList, ConditionKind condition_kind) {
		for(int i = 0; i < conditionList.Count; i++)
		{
			if (conditionList [i].Condition_Mark == condition_kind) {
				BuffParameter buff = conditionList [i];
				// Power decreases by one per call per matching entry and never goes below 0.
				if (buff.Condition_Power > 0) {
					buff.Condition_Power -= 1;
				}
				// When kDEFENSE_DAMAGE_INVALID has no power left, its turn count is set to 0.
				if (buff.Condition_Mark == ConditionKind.kDEFENSE_DAMAGE_INVALID) {
					if (buff.Condition_Power <= 0) {
						buff.BuffTurn = 0;
					}
				}

				conditionList [i] = buff;
			}
		}

	}

	//=============================================================--
	//
	// コンディション演出開始
	//
	//=============================================================--
	public void PlayProduction(CharacterControl target_character, ConditionKind condition_kind)
	{
		// The delay is effect_delay times effect_count. With effect_count at 0, every coroutine
		// and text sprite started here begins after 0 seconds.
		float effect_delay = battle_main_.battle_state.battle_effect.effect_delay_per_character;
		int effect_count = 0;

		// Damage kinds and disabling kinds take the same path: a damage coroutine plus the buff
		// name text. Only kinds flagged m_isHitEffectType in the table lose HP.
		switch (condition_kind) {
		case ConditionKind.kPOISON:
		case ConditionKind.kBURN:
		case ConditionKind.kBOMB:
		case ConditionKind.kDEAD_COUNTDOWN:
		case ConditionKind.kREFLECT_DAMAGE:
			StartCoroutine(StartConditionDamage(target_character, condition_kind, (effect_delay * effect_count)));
			battle_main_.ui_control.buff_name_sprite_manager.SetTextSprite(target_character, condition_kind, UsePurposeType.Add, BuffDebuffDetection.HIT, effect_count, effect_delay * effect_count);
			break;
		case ConditionKind.kSTUN:
		case ConditionKind.kSLEEP:
		case ConditionKind.kCURSE:
		case ConditionKind.kFREEZE:
			StartCoroutine(StartConditionDamage(target_character, condition_kind, (effect_delay * effect_count)));
			battle_main_.ui_control.buff_name_sprite_manager.SetTextSprite(target_character, condition_kind, UsePurposeType.Add, BuffDebuffDetection.HIT, effect_count, effect_delay * effect_count);
			break;
		// 他はパラメータ値に依存するので無し
		default:
			// Of the remaining kinds, heal and revival start the healing coroutine and three kinds
			// show only their name text. Any other kind shows nothing.
			switch(condition_kind) {
			case ConditionKind.kAUTO_HEALING:
				StartCoroutine(StartHealingCondition(target_character, condition_kind, (effect_delay * effect_count)));
				break;
			case ConditionKind.kREVIVAL_RESERVE:
				StartCoroutine(StartHealingCondition(target_character, condition_kind, (effect_delay * effect_count)));
				break;
			case ConditionKind.kCONFUSION:
			case ConditionKind.kCHARM:
			case ConditionKind.kGUTS:
				battle_main_.ui_control.buff_name_sprite_manager.SetTextSprite(target_character, condition_kind, UsePurposeType.Add, BuffDebuffDetection.HIT, effect_count, effect_delay * effect_count);
				break;
			}
			break;
		}
		// The camera is set and the wait queued at once, while the coroutines started above are
		// still running.
		battle_main_.battle_system_control.skill_camera_controller.SetConditionCamera(target_character, false);

		// Each production ends with the same camera wait, so the battle pauses for the camera
		// animation.
		ConditionCameraWait();
	}

	//=============================================================--
	//
	// Drainを演出を基にHP加算する
	//
	//=============================================================--
	public void PlayDrainProduction(CharacterControl target_character, int drain_point){
		
		// Goes through the same delay, camera and wait steps as PlayProduction, with the heal
		// amount supplied by the caller.
		float effect_delay = battle_main_.battle_state.battle_effect.effect_delay_per_character;
		int effect_count = 0;

		StartCoroutine(StartDrainCondition(target_character, drain_point, (effect_delay * effect_count)));

		battle_main_.battle_system_control.skill_camera_controller.SetConditionCamera(target_character, false);

		ConditionCameraWait();
	}

	//=============================================================--
	//
	// 自爆演出開始
	//
	//=============================================================--
	public void PlaySuicideProduction(CharacterControl target_character)
	{
		// Self-destruct starts with no delay and no name text before the camera turns to the
		// target.
		StartCoroutine(StartSuicideDamage(target_character, 0f));

		battle_main_.battle_system_control.skill_camera_controller.SetConditionCamera(target_character, false);

		ConditionCameraWait();
	}

	//=============================================================--
	//
	//「スキル攻撃」等で使用する演出待機
	//
	//=============================================================--
	private void ConditionCameraWait()
	{
		// The camera animation length is read before either wait is queued.
		float animation_time = battle_main_.maya_camera.GetCameraAnimTime(true);

		// Queues a fixed half-second wait, then a wait for the animation length.
		battle_main_.maya_camera.WaitStart(0.5f);

		battle_main_.maya_camera.WaitStart(animation_time);
	}

	// 解除効果名テキストのタイプ入りのリストを返す
	public List<ConditionKind> GetAllTypeConditionList(ConditionKind condition_kind, BuffDeBuffType target_type)
	{
		// Collects every kind whose table type equals target_type, in the table's enumeration
		// order. The condition_kind argument does not affect the result.
		List<ConditionKind> condition_kind_list = new List<ConditionKind>();
		foreach (var n in ConditionParamList) {
			if (n.Value.m_type == target_type) {
				condition_kind_list.Add (n.Key);
			}
		}
		return (condition_kind_list);
	}
	#endregion // 関数
}
