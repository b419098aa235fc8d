/*
 * Turns each character's skill abilities into battle effects. SetAbility stores ability entries in
 * a character's ability_list and appends a matching level-up entry to ability_lvup_param_list, and
 * every later pass walks both lists by the same index. The public Calc methods and HPParamSet
 * filter each ability through CheckAbilityTargetType and, except HPParamSet,
 * CheckAbilityTriggerType. They then either add values into ability_basic_param totals or hand
 * conditions to the character's buff list through SetAbilityAddBuff and AddBuff. Trigger checks
 * read the party, enemy and death counters kept as fields, which only Init writes here, so callers
 * must fill them before any check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//スキル・アビリティ効果発動管理クラス
[System.Serializable]
public class AbilityController
{
	//発動タイプ
	public enum TriggerType
	{
		/// <summary>
		/// kNormal is passed by the per-turn, quest and HP recalculations, kStart only by the
		/// battle-start check, and kAttack only by the attack path, where it also lets the
		/// self-attack target and trigger kinds pass.
		/// </summary>
		kNormal,		//通常
		kStart,			//戦闘開始
		kAttack,		//攻撃時
	}

	/// <summary>
	/// Compared with trigger values by the party-size trigger in CheckAbilityTriggerType, which
	/// fails while this is below the value; Init zeroes it and nothing else in this class sets it.
	/// </summary>
	public int player_count_;					//パーティ人数
	/// <summary>
	/// Read only by the enemy-size trigger, which fails while this is below the trigger value.
	/// </summary>
	public int enemy_count_;					//敵人数
	/// <summary>
	/// Read only by the party-death threshold trigger, which passes once this reaches the trigger
	/// value.
	/// </summary>
	public int dead_player_count_;				//死亡味方人数
	/// <summary>
	/// Read only by the enemy-death threshold trigger, which passes once this reaches the trigger
	/// value.
	/// </summary>
	public int dead_enemy_count_;				//死亡敵人数
	
	/// <summary>
	/// Running total for the periodic party-death trigger: it fires only when the total is a
	/// positive multiple of the trigger value, and the quotient becomes the effect count, e.g.
	/// total 4 with value 2 gives 2.
	/// </summary>
	public int total_dead_player_count_;		//戦闘中の死亡味方人数
	/// <summary>
	/// Enemy-side counterpart of the total above, read by the periodic enemy-death trigger and by
	/// UpdateAbilityTriggerCount.
	/// </summary>
	public int total_dead_enemy_count_;			//戦闘中の死亡敵人数

	
	/// <summary>
	/// Zeroes all six counters; it touches neither the ability lists nor the stored trigger counts.
	/// </summary>
	public void Init()
	{
		player_count_ = 0;
		enemy_count_ = 0;
		dead_player_count_ = 0;
		dead_enemy_count_ = 0;

		total_dead_player_count_ = 0;
		total_dead_enemy_count_ = 0;
	}

	//スキルセットデータ格納
	public void SetAbility( BattleParam.CharacterParam in_param, bool is_leader )
	{
		// Abilities are stored as the result of Clone rather than as the dictionary entry itself,
		// and the trigger and target edits below act on that stored object.
		DictionaryDataSystem dictionary_data = GameSystem.instance.data_system.dictionary_data_system;

		//セットスキル
		for( int i = 0; i < in_param.sub_skill_id_list.Count; ++i )
		{
			// Only sub-skill ids for which GetDictionaryKind returns 5 are treated as set skills
			// here; any other id is skipped.
			if( Seven.GetDictionaryKind( in_param.sub_skill_id_list[ i ] ) == 5 )
			{
				int set_skill_id = in_param.sub_skill_id_list[ i ];
				DictionaryAbility dic_ability = dictionary_data.GetAbilityDictionary( set_skill_id ).Clone();
				// Set skills carry no stored SkillStatus, so their level-up entry comes from a
				// SkillStatus built with fixed constructor arguments and this id.
				SkillLvupParameter skill_lv_param = GetAutoSkillLevelUpParam( new SkillStatus( 1, 1, set_skill_id, 1, false ));
				// The level-up entry and the ability are appended as a pair, keeping
				// ability_lvup_param_list[i] matched to ability_list[i]; every calculation pass
				// indexes the level-up list by the ability's position, so adding to one list
				// without the other would shift every later bonus.
				in_param.ability_lvup_param_list.Add( skill_lv_param );
				in_param.ability_list.Add( dic_ability );

				//リーダー以外はリーダースキルを味方面全員にかける
				if( !is_leader && dic_ability.is_leader_skill == true )
				{
					// For a leader skill held by a non-leader, every trigger becomes 9999 and the
					// targets become the single code 9999. HPParamSet then skips the ability, the
					// start and attack checks find no 208 or 207 trigger, and in
					// CheckAbilityTargetType 9999 splits into group 9, kind 999, which matches no
					// case and so passes only when holder and target are on the same side.
					foreach( TriggerData trigger in dic_ability.trigger )
					{
						trigger.type = 9999;
					}
					dic_ability.target_list.Clear();
					dic_ability.target_list.Add( 9999 );
				}
			}
		}

		//オートスキル
		for( int i = 0; i < in_param.autoskill_id_list.Count; ++i )
		{
			//スキルデータセット
			int auto_skill_id = in_param.autoskill_id_list[ i ].skill_master_id;
			// Auto skills use the same clone-and-append pairing as set skills.
			DictionaryAbility dic_ability = dictionary_data.GetAbilityDictionary( auto_skill_id ).Clone();
			SkillLvupParameter skill_lv_param = new SkillLvupParameter();

			//スキルレベルによる、効果値、発動ターン、発動率アップ
			skill_lv_param = GetAutoSkillLevelUpParam( in_param.autoskill_id_list[ i ] );
			in_param.ability_lvup_param_list.Add( skill_lv_param );
			in_param.ability_list.Add( dic_ability );

			//リーダー以外はリーダースキルを味方面全員にかける
			if( !is_leader && dic_ability.is_leader_skill == true )
			{
				// Same leader-skill rewrite as for set skills; the two loops must stay in step for
				// a skill to behave alike from either list.
				foreach( TriggerData trigger in dic_ability.trigger )
				{
					trigger.type = 9999;
				}
				dic_ability.target_list.Clear();
				dic_ability.target_list.Add( 9999 );
			}
		}
	}

	//現在のスキルレベルアップパラメータ取得
	SkillLvupParameter GetAutoSkillLevelUpParam( SkillStatus skill_status )
	{
		// Builds a fresh entry on each call; the level is copied and the three four-slot arrays
		// gain growth values on top of whatever SkillLvupParameter starts them at.
		SkillLvupParameter return_param = new SkillLvupParameter();
		return_param.level = skill_status.skill_level;

		//AUTOスキル効果アップ(最大4)
		int add_power = skill_status.growth_data[ GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_AUTO_ALL_EFFECT_VALUE ];
		for( int i = 0; i < 4; ++i )
		{
			return_param.auto_skill_condition_power[ i ] += add_power;
		}
		return_param.auto_skill_condition_power[ 0 ] += skill_status.growth_data[ GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_AUTO_EFFECT_VALUE_1 ];
		return_param.auto_skill_condition_power[ 1 ] += skill_status.growth_data[ GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_AUTO_EFFECT_VALUE_2 ];
		return_param.auto_skill_condition_power[ 2 ] += skill_status.growth_data[ GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_AUTO_EFFECT_VALUE_3 ];
		return_param.auto_skill_condition_power[ 3 ] += skill_status.growth_data[ GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_AUTO_EFFECT_VALUE_4 ];
		
		//AUTOスキル発動率アップ(最大4)
		int add_rate = skill_status.growth_data[ GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_AUTO_CHANGE_ALL_STATE_RATE ];
		for( int i = 0; i < 4; ++i )
		{
			return_param.auto_skill_condition_rate[ i ] += add_rate;
		}
		return_param.auto_skill_condition_rate[ 0 ] += skill_status.growth_data[ GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_AUTO_CHANGE_STATE_RATE_1 ];
		return_param.auto_skill_condition_rate[ 1 ] += skill_status.growth_data[ GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_AUTO_CHANGE_STATE_RATE_2 ];
		return_param.auto_skill_condition_rate[ 2 ] += skill_status.growth_data[ GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_AUTO_CHANGE_STATE_RATE_3 ];
		return_param.auto_skill_condition_rate[ 3 ] += skill_status.growth_data[ GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_AUTO_CHANGE_STATE_RATE_4 ];

		//AUTOスキル効果ターン数アップ(最大4)
		int add_turn = skill_status.growth_data[ GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_AUTO_ALL_STATE_DURATION_TIME ];
		for( int i = 0; i < 4; ++i )
		{
			return_param.auto_skill_condition_turn[ i ] += add_turn;
		}
		return_param.auto_skill_condition_turn[ 0 ] += skill_status.growth_data[ GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_AUTO_STATE_DURATION_TIME_1 ];
		return_param.auto_skill_condition_turn[ 1 ] += skill_status.growth_data[ GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_AUTO_STATE_DURATION_TIME_2 ];
		return_param.auto_skill_condition_turn[ 2 ] += skill_status.growth_data[ GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_AUTO_STATE_DURATION_TIME_3 ];
		return_param.auto_skill_condition_turn[ 3 ] += skill_status.growth_data[ GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_AUTO_STATE_DURATION_TIME_4 ];

		return return_param;
	}

	//アビリティ攻撃計算
	public void CalcAbilityAttack( CharacterControl target, CharacterControl attack_target, List<CharacterControl> target_list )
	{
		// Public entry point; all the work is in AbilityParamAttack.
		AbilityParamAttack( target, attack_target, target_list );
	}
	//アビリティ攻撃
	void AbilityParamAttack( CharacterControl target, CharacterControl attack_target, List<CharacterControl> target_list )
	{
		// Index into the holder's ability_lvup_param_list; it advances once per ability, after
		// both inner loops, so it matches the ability's position in ability_list.
		int count = 0;

		//アビリティの参照
		foreach( DictionaryAbility ability in target.CharaParam.ability_list )
		{
			// Each member of target_list is a possible receiver. The holder is passed first to
			// CheckAbilityTargetType and the member second, with attack_target used only by the
			// self-attack code. The trigger check is repeated for every effect with the same
			// inputs. Only slot 0 of the turn and power bonuses is added, whatever the effect's
			// position: base turn 2 with bonus 1 gives 3 turns. The buff goes to the member that
			// passed, not to the holder.
			foreach( CharacterControl attack in target_list )
			{
				//ターゲットタイプチェック
				if( CheckAbilityTargetType( target.CharaParam, attack.CharaParam, ability, TriggerType.kAttack, attack_target.CharaParam ) == true )
				{
					//アビリティデータの参照
					foreach( AbilityData ability_data in ability.ability_list )
					{
						//トリガーチェック
						if( CheckAbilityTriggerAttack( target.CharaParam, attack.CharaParam, ability ) == true )
						{
							//ターン数増加分を加算
							int t_turn = ability_data.turn + target.CharaParam.ability_lvup_param_list[ count ].auto_skill_condition_turn[ 0 ];
							//効果率増加分を加算
							int p = ability_data.value + target.CharaParam.ability_lvup_param_list[ count ].auto_skill_condition_power[ 0 ];
							//特殊能力上昇
							SetAbilityAddBuff( ability_data, t_turn, p, attack );
						}
					}
				}
			}
			// Advances even when no member passed, so the index stays aligned with ability_list.
			++count;
		}
	}

	//攻撃時アビリティトリガーチェック
	bool CheckAbilityTriggerAttack( BattleParam.CharacterParam in_target_param, BattleParam.CharacterParam in_ability_param, DictionaryAbility in_ability )
	{
		// Set when any trigger has type 207; without one the ability never fires on attack.
		bool t_attack = false;	//攻撃フラグ

		foreach( TriggerData trigger in in_ability.trigger )
		{
			//攻撃時
			if( trigger.type == 207 )
			{
				t_attack = true;
			}
		}

		//アビリティ効果発動タイプチェック
		bool trigger_count_flag = true;
		// Passing kAttack lets the self-attack trigger kind pass; trigger_count_flag comes back
		// false when a counted trigger's stored count equals the current one.
		int t_count = CheckAbilityTriggerType( in_target_param, in_ability_param, in_ability, TriggerType.kAttack, ref trigger_count_flag );
		// All three must hold: a 207 trigger, a non-zero effect count, and a count not yet
		// recorded as fired.
		if( t_attack && t_count > 0 && trigger_count_flag )
		{
			return true;
		}

		return false;
	}

	//アビリティ戦闘開始計算
	public void CalcAbilityBattle( BattleParam.CharacterParam in_param, List<CharacterControl> in_player_list, List<CharacterControl> in_enemy_list, CharacterControl in_character_control )
	{
		// Public entry point; all the work is in AbilityParamBattle.
		AbilityParamBattle( in_param, in_player_list, in_enemy_list, in_character_control );
	}
	//アビリティ戦闘開始
	void AbilityParamBattle( BattleParam.CharacterParam in_param, List<CharacterControl> in_player_list, List<CharacterControl> in_enemy_list, CharacterControl in_character_control )
	{
		// A kind_ above 1 selects in_enemy_list, otherwise in_player_list, as the holders whose
		// abilities are scanned.
		List<CharacterControl> target_party = (int)in_param.kind_ > 1 ? in_enemy_list : in_player_list;

		//ターゲットパーティの参照
		foreach( CharacterControl trigger_target in target_party )
		{
			// Restarts for each holder, since each holder has its own ability and level-up lists.
			int t_count = 0;	//カウンタ
			//アビリティ効果リストの参照
			foreach( DictionaryAbility t_ability in trigger_target.CharaParam.ability_list )
			{
				//アビリティリストの参照
				foreach( AbilityData t_ability_data in t_ability.ability_list )
				{
					// in_param is the target and the scanned character the holder; kNormal makes
					// any self-attack target code fail. The trigger check runs only after the
					// target check passes and needs a 208 trigger. Only slot 0 of the bonuses is
					// added, and every passing effect is applied to in_character_control,
					// whichever holder supplied it.
					bool trigger_flag = true;
					//ターゲット対象チェック
					if( CheckAbilityTargetType( in_param, trigger_target.CharaParam, t_ability, TriggerType.kNormal, null ) == false )
					{
						trigger_flag = false;
					}

					//アビリティトリガーチェック
					if( trigger_flag && CheckAbilityTriggerBattle( in_param, trigger_target.CharaParam, t_ability ) == true )
					{
						//ターン数増加分を加算
						int t_turn = t_ability_data.turn + trigger_target.CharaParam.ability_lvup_param_list[ t_count ].auto_skill_condition_turn[ 0 ];
						//効果率増加分を加算
						int p = t_ability_data.value + trigger_target.CharaParam.ability_lvup_param_list[ t_count ].auto_skill_condition_power[ 0 ];
						//特殊能力上昇
						SetAbilityAddBuff( t_ability_data, t_turn, p, in_character_control );
					}
				}
				// t_count advances once per ability, so it indexes the matching entry in
				// ability_lvup_param_list.
				++t_count;
			}
		}
	}

	//戦闘開始時アビリティ効果発動チェック
	bool CheckAbilityTriggerBattle( BattleParam.CharacterParam in_param, BattleParam.CharacterParam in_ability_param, DictionaryAbility in_ability )
	{
		// Becomes true when any trigger has type 208; without one the type check is skipped and
		// false is returned.
		bool t_trigger = false;

		//戦闘開始時フラグチェック
		foreach( TriggerData trigger in in_ability.trigger )
		{
			//戦闘開始時
			if( trigger.type == 208 )
			{
				t_trigger = true;
			}
		}

		//戦闘開始時フラグがある場合
		if( t_trigger )
		{
			//アビリティ効果発動タイプチェック
			bool trigger_count_flag = true;
			// kStart lets the battle-start trigger kind pass; a counted trigger already recorded
			// as fired clears trigger_count_flag.
			int t_count = CheckAbilityTriggerType( in_param, in_ability_param, in_ability, TriggerType.kStart, ref trigger_count_flag );
			if( t_count > 0 && trigger_count_flag )
			{
				return true;
			}
		}
		
		return false;
	}

	//アビリティの対象ステータスの変更
	void SetAbilityAddBuff( AbilityData ability_data, int add_turn, int add_power, CharacterControl target )
	{
		//変更する能力・効果量・ターン数・発動確率を参照
		ABILITY_PARAM_TYPE t_type = (ABILITY_PARAM_TYPE)ability_data.kind;

		//バフ付与
		switch( t_type )
		{
		// The effect kind is read as ABILITY_PARAM_TYPE, and each case forwards the same turn and
		// power with one ConditionKind; AddBuff then decides whether a debuff takes hold.
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_MISS_UP:					//ミス率アップ
			AddBuff( ability_data, ConditionKind.kBLIND, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_DAMAGE_NOT:				//被ダメージ無効
			AddBuff( ability_data, ConditionKind.kDEFENSE_DAMAGE_INVALID, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_SHIELD:					//攻撃無効
			AddBuff( ability_data, ConditionKind.kSHIELD, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_GUARD:					//ガード付与
			AddBuff( ability_data, ConditionKind.kGUARD_ALWAYS, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_GUARD_NOT:				//ガード不可
			AddBuff( ability_data, ConditionKind.kGUARD_IMPOSSIBLE, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_GUTS:						//根性付与
			AddBuff( ability_data, ConditionKind.kGUTS, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_POISON:					//毒付与
			AddBuff( ability_data, ConditionKind.kPOISON, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_BURN:						//炎症付与
			AddBuff( ability_data, ConditionKind.kBURN, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_BOMB:						//爆弾付与
			AddBuff( ability_data, ConditionKind.kBOMB, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_DEAD:						//瀕死付与
			AddBuff( ability_data, ConditionKind.kDEAD, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_COUNTER_ATTACK:			//カウンター付与
			AddBuff( ability_data, ConditionKind.kCOUNTER_ATTACK, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_DAMAGE_REFLECTION:		//ダメージ反射付与
			AddBuff( ability_data, ConditionKind.kREFLECT_DAMAGE, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_ATTRIBUTE_DEFENSE_UP_FIRE:		//炎被ダメージ上昇
			AddBuff( ability_data, ConditionKind.kATTRIBUTE_DEFENSE_UP_FIRE, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_ATTRIBUTE_DEFENSE_UP_WATER:	//水被ダメージ上昇
			AddBuff( ability_data, ConditionKind.kATTRIBUTE_DEFENSE_UP_WATER, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_ATTRIBUTE_DEFENSE_UP_WIND:		//風被ダメージ上昇
			AddBuff( ability_data, ConditionKind.kATTRIBUTE_DEFENSE_UP_WIND, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_ATTRIBUTE_DEFENSE_UP_SHINE:	//光被ダメージ上昇
			AddBuff( ability_data, ConditionKind.kATTRIBUTE_DEFENSE_UP_SHINE, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_ATTRIBUTE_DEFENSE_UP_DARK:		//闇被ダメージ上昇
			AddBuff( ability_data, ConditionKind.kATTRIBUTE_DEFENSE_UP_DARK, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_HEALING:					//徐々に回復付与
			AddBuff( ability_data, ConditionKind.kAUTO_HEALING, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_HEALING_NOT:				//回復無効
			AddBuff( ability_data, ConditionKind.kHEALING_INVALID, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_HEALING_RESERVE:			//回復予約
			AddBuff( ability_data, ConditionKind.kREVIVAL_RESERVE, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_REVIVAL:					//復活無効
			AddBuff( ability_data, ConditionKind.kREVIVAL_INVALID, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_PROVOCATION:				//挑発付与
			AddBuff( ability_data, ConditionKind.kPROVOCATION, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_SILENCE:					//沈黙付与
			AddBuff( ability_data, ConditionKind.kSILENCE, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_CONFUSION:				//混乱付与
			AddBuff( ability_data, ConditionKind.kCONFUSION, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_CHARM:					//魅了付与
			AddBuff( ability_data, ConditionKind.kCHARM, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_STUN:						//麻痺付与
			AddBuff( ability_data, ConditionKind.kSTUN, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_SLEEP:					//睡眠付与
			AddBuff( ability_data, ConditionKind.kSLEEP, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_CURSE:					//呪い付与
			AddBuff( ability_data, ConditionKind.kCURSE, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_FREEZE:					//凍結付与
			AddBuff( ability_data, ConditionKind.kFREEZE, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_AUTO_SKILL:				//AUTOスキル無効付与
			AddBuff( ability_data, ConditionKind.kAUTOSKILL_INVALID, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_ATTACK_UP:				//攻撃力上昇
			AddBuff( ability_data, ConditionKind.kATTACK_UP, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_ATTACK:					//攻撃力低下
			AddBuff( ability_data, ConditionKind.kATTACK_DOWN, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_DEFENSE_UP:				//防御力上昇
			AddBuff( ability_data, ConditionKind.kDEFENSE_UP, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_DEFENSE:					//防御力低下
			AddBuff( ability_data, ConditionKind.kDEFENSE_DOWN, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_HASTE:					//速さ上昇
			AddBuff( ability_data, ConditionKind.kSPEED_UP, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_SLOW:						//速さ低下
			AddBuff( ability_data, ConditionKind.kSPEED_DOWN, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_CRITICAL_RATE_UP:			//クリティカル率上昇
			AddBuff( ability_data, ConditionKind.kCRITICAL_RATE_UP, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_CRITICAL_RATE:			//クリティカル率低下
			AddBuff( ability_data, ConditionKind.kCRITICAL_RATE_DOWN, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_CRITICAL_POWER_UP:		//クリティカルダメージ上昇
			AddBuff( ability_data, ConditionKind.kCRITICAL_POWER_UP, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_CRITICAL_POWER:			//クリティカルダメージ低下
			AddBuff( ability_data, ConditionKind.kCRITICAL_POWER_DOWN, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_ATTACK_DAMAGE_UP:			//与ダメージ上昇
			AddBuff( ability_data, ConditionKind.kATTACK_DAMAGE_UP, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_ATTACK_DAMAGE:			//与ダメージ低下
			AddBuff( ability_data, ConditionKind.kATTACK_DAMAGE_DOWN, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_DEFENSE_DAMAGE:			//被ダメージ低下
			AddBuff( ability_data, ConditionKind.kDEFENSE_DAMAGE_DOWN, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_DEFENSE_DAMAGE_UP:		//被ダメージ上昇
			AddBuff( ability_data, ConditionKind.kDEFENSE_DAMAGE_UP, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_DEFENSE_CRITICAL_RATE:	//被クリティカル率低下
			AddBuff( ability_data, ConditionKind.kDEFENSE_CRITICAL_RATE_DOWN, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_DEFENSE_CRITICAL_RATE_UP:	//被クリティカル率上昇
			AddBuff( ability_data, ConditionKind.kDEFENSE_CRITICAL_RATE_UP, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_WEAKENED:	//弱化
			AddBuff( ability_data, ConditionKind.kWEAKENING, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_BUFF:	//バフ無効
			AddBuff( ability_data, ConditionKind.kBUFF_INVALID, add_turn, add_power, target );
			break;
		case ABILITY_PARAM_TYPE.kENCHANT_TURN_DEBUFF:	//デバフ無効
			AddBuff( ability_data, ConditionKind.kDEBUFF_INVALID, add_turn, add_power, target );
			break;
		// Kinds with no case here, such as the stat and resist kinds handled by
		// SetAbilityParamTurn, add no buff.
		default:
			break;
		}
	}

	/// <summary>
	/// Public entry point for out-of-battle effects; all the work is in AbilityParamQuest.
	/// </summary>
	public void CalcAbilityQuest( BattleParam.CharacterParam in_param )
	{
		AbilityParamQuest( in_param );
	}
	//アビリティクエスト
	void AbilityParamQuest( BattleParam.CharacterParam in_param )
	{
		//アビリティの参照
		foreach( DictionaryAbility ability in in_param.ability_list )
		{
			//アビリティデータの参照
			foreach( AbilityData ability_data in ability.ability_list )
			{
				bool trigger_flag = true;
				//アビリティ効果発動タイプチェック
				int count = CheckAbilityTriggerType( in_param, in_param, ability, TriggerType.kNormal, ref trigger_flag );
				if( count > 0 )
				{
					SetAbilityParamQuest( ability_data, in_param, count );
				}
			}
		}
	}

	//アビリティの対象ステータスの変更(クエスト用)
	void SetAbilityParamQuest( AbilityData ability_data, BattleParam.CharacterParam in_param, int count )
	{
		// Values add onto what drop_stone and drop_coin already hold, and nothing in this class
		// resets them, so calling CalcAbilityQuest again adds the same amounts again. Other kinds
		// are ignored.
		switch( ability_data.kind )
		{
		case 80001:		//ドロップ石上昇
			in_param.ability_basic_param.drop_stone += ability_data.value;
			break;
		case 80002:		//ドロップコイン上昇
			in_param.ability_basic_param.drop_coin += ability_data.value;
			break;
		}
	}

	//戦闘開始前HP参照
	public void HPParamSet( BattleParam.CharacterParam target_character, List<BattleParam.CharacterParam> in_character_list, BattleParam.EquipmentParam arena )
	{
		// max_hp_ is cleared and then rebuilt from the base value, so the result never stacks on
		// an earlier call.
		target_character.max_hp_ = 0;
		// Sum of percentage points from all qualifying kind-10001 effects across every character
		// in the list.
		int up = 0;

		//アビリティの参照
		foreach( BattleParam.CharacterParam character in in_character_list)
		{
			// Indexes ability_lvup_param_list and advances for every ability, including those that
			// fail the checks, so it stays aligned with ability_list.
			int count = 0;
			foreach( DictionaryAbility ability in character.ability_list )
			{
				// Place is checked here directly because this path never calls
				// CheckAbilityTriggerType, so trigger conditions such as HP or death counts do not
				// limit the HP bonus.
				bool p_check = CheckAbilityPlace( ability );

				//ターゲットタイプチェック
				if( CheckAbilityTargetType( target_character, character, ability, TriggerType.kNormal ) == true )
				{
					if( p_check )
					{
						// Abilities carrying any 9999 trigger, which SetAbility writes into leader
						// skills held by non-leaders, are left out of the HP total.
						bool l_e = true;
						foreach( TriggerData d in ability.trigger )
						{
							if( d.type == 9999 )
							{
								l_e = false;
							}
						}

						if( l_e )
						{
							//アビリティデータの参照
							int t_count = 0;
							foreach( AbilityData ability_data in ability.ability_list )
							{
								// Unlike the other paths, the power bonus slot follows the
								// effect's position within the ability, through t_count, instead
								// of always slot 0.
								if( ability_data.kind == 10001 )
								{
									int next = ability_data.value;
									next += character.ability_lvup_param_list[ count ].auto_skill_condition_power[ t_count ];
									up += next;
								}
								// Advances for every effect, matching or not, so the slot follows
								// the effect's position.
								++t_count;
							}
						}
					}
				}
				++count;
			}
		}
		BattleParam.CharacterParameterBase base_param = target_character.memoria_basic_param;

		// Percent scaling truncated toward zero: base 1000 with up 15 and arena bonus 5 gives 1000
		// * 120 / 100 = 1200; base 1234 with a total of 110 gives 1357.4, stored as 1357.
		target_character.max_hp_ = (int)( base_param.max_hp_ * ( ( 100f + up + arena.max_hp_ ) / 100f ) );
		// Starting HP is set to the new maximum.
		target_character.init_hp_ = target_character.max_hp_;
	}


	//特殊能力上昇処理
	void AddBuff( AbilityData ability_data, ConditionKind in_kind, int in_turn, int in_power, CharacterControl in_character_control )
	{
		//CharacterControlからバフリストに特殊能力を上昇をかける
		//Null判定
		if( in_character_control != null )
		{
			// The condition's buff or debuff type comes from the condition manager's table for
			// in_kind; buffs always pass, and only a debuff can be stopped by the infection check.
			bool t = true;
			//デバフの場合発動チェック
			if( in_character_control.GetManager.battle_main.battle_system_control.condition_manager_.ConditionParamList[ in_kind ].m_type == BuffDeBuffType.DEBUFF )
			{
				// The ConditionParam carries the ability's own rate together with the computed
				// power and turn for the infection check.
				BattleParam.ConditionParam cond = new BattleParam.ConditionParam();
				cond.condition_id = (ConditionKind)in_kind;
				cond.condition_power = in_power;
				cond.condition_turn = in_turn;
				cond.condition_rate = ability_data.rate;
				BattleParam.ConditionParam param = cond;

				BuffDebuffDetection is_infection = in_character_control.GetManager.battle_main.battle_system_control.condition_manager_.CheckConditionInfection( (ConditionKind)in_kind, param, in_character_control );

				// A check result whose integer value is 0 cancels the buff; any other result lets
				// it through.
				if( (int)is_infection == 0 )
				{
					t = false;
				}
			}
			if( t )
			{
				// Only mark, turn and power are set on the buff; the rate is used solely in the
				// debuff check.
				BattleParam.BuffParameter buff_param = new BattleParam.BuffParameter();
				buff_param.Condition_Mark = (ConditionKind)in_kind;
				buff_param.BuffTurn = in_turn;
				buff_param.Condition_Power = in_power;
				in_character_control.AddBuff( buff_param, false, 0.0f, true );
			}
		}
		else
		{
			// A null control logs an error and applies nothing; SetAbilityParamTurn checks for
			// null itself before reaching here.
			Debug.LogError( "AbilityController.AddBuff Not CharacterControl");
		}
	}

	//ターゲットタイプチェック
	public bool CheckAbilityTargetType( BattleParam.CharacterParam in_target_param, BattleParam.CharacterParam possession_character, DictionaryAbility in_ability, TriggerType trigger_type, BattleParam.CharacterParam attack_target = null )
	{
		// One flag per target code, all starting true; any failing code makes the whole check
		// false, and an ability with an empty target list passes.
		bool[] t_type_flag = new bool[ in_ability.target_list.Count ];
		int count = 0;

		for( int i = 0; i < in_ability.target_list.Count; ++i)
		{
			t_type_flag[ i ] = true;
		}

		// Whether target and holder are on the same side, judged by CheckPlayer.
		bool self_party = true; //味方パーティ
		if( in_target_param.CheckPlayer() != possession_character.CheckPlayer() )
		{
			self_party = false;
		}

		foreach( int type in in_ability.target_list )
		{
			//四桁以上なら敵対象
			if( type >= 1000 )
			{
				// Codes of 1000 and above split as group = type / 1000 and kind = type % 1000:
				// 1005 is group 1, kind 5. Across sides only group 6 passes the gate below, since
				// group 0 cannot occur here.
				int t_type = type / 1000;

				//敵選択チェック
				if( t_type != 6 && t_type != 0 && self_party == false )
				{
					t_type_flag[count] = false;
				}
				else
				{
					int t_kind = type % 1000;

					//敵対象で条件達成
					switch( t_type )
					{
					// Group 1 passes only when the target's killer_kind_list contains the kind,
					// e.g. 1005 needs 5 in that list.
					case 1:	//ID対象の場合
						bool has_kind = false;
						foreach( int kind in in_target_param.killer_kind_list )
						{
							if( kind == t_kind )
							{
								has_kind = true;
							}
						}
						if( has_kind == false )
						{
							t_type_flag[ count ] = false;
						}
						break;
					// Group 99 always fails.
					case 99://敵味方全対象の場合
						t_type_flag[ count ] = false;
						break;
					// Any other group, including the 9999 leader-skill code, passes once the side
					// gate is met.
					default:
						break;
					}
				}
			}
			else
			{
				// Codes below 1000 split as group = type / 100 and kind = type % 100: 305 is group
				// 3, kind 5. Across sides only the enemy-all group, group 0 and the self-attack
				// group pass the gate below.
				int t_type = type / 100;

				//パーティ選択チェック
				if( t_type != (int)ABILITY_PARAM_TARGET.kENEMY_ALL && t_type != 0 && t_type != (int)ABILITY_PARAM_TARGET.kSELF_ATTACK && self_party == false )
				{
					t_type_flag[count] = false;
				}
				else
				{
					int t_kind = type % 100;
					

					//敵味方対象で条件達成
					switch( t_type )
					{
					// Weapon and attribute groups compare the target's weapon kind or attack
					// attribute with the code's kind.
					case (int)ABILITY_PARAM_TARGET.kPARTY_WEAPON://武器対象の場合
						if( (int)in_target_param.weapon_kind != t_kind )
						{
							t_type_flag[ count ] = false;
						}
						break;
					case (int)ABILITY_PARAM_TARGET.kPARTY_ATTRIBUTE://属性対象の場合
						if( (int)in_target_param.attribute_attack_ != t_kind )
						{
							t_type_flag[ count ] = false;
						}
						break;
					case (int)ABILITY_PARAM_TARGET.kPARTY_ALL://パーティ全対象の場合
						if( in_target_param.CheckPlayer() != possession_character.CheckPlayer() )
						{
							t_type_flag[ count ] = false;
						}
						break;
					// In the self group only kind 1 demands that target and holder be the same
					// character; other kinds pass.
					case (int)ABILITY_PARAM_TARGET.kSELF:	//自分対象の場合
						if( t_kind == 1 && in_target_param != possession_character )
						{
							t_type_flag[ count ] = false;
						}
						break;
					// Passes only on the attack path and only when the attacked character is the
					// holder.
					case (int)ABILITY_PARAM_TARGET.kSELF_ATTACK:	//自分が攻撃対象の場合
						if( trigger_type != TriggerType.kAttack )
						{
							t_type_flag[ count ] = false;
						}
						else
						{
							if( attack_target != possession_character )
							{
								t_type_flag[ count ] = false;
							}
						}
						break;
					// Passes only when target and holder are on opposite sides.
					case (int)ABILITY_PARAM_TARGET.kENEMY_ALL://敵味方全対象の場合
						if( self_party )
						{
							t_type_flag[ count ] = false;
						}
						break;
					default:
						break;
					}
				}
			}
			++count;
		}

		//ターゲットは対象外か
		foreach( bool target_ok in t_type_flag )
		{
			// Stops at the first failed code.
			if( !target_ok ) return false;
		}

		return true;
	}

	//効果発動場所をチェック
	bool CheckAbilityPlace( DictionaryAbility in_ability )
	{
		// Place 0 always fails, 1 allows any battle, 2 needs a battle_type whose integer value is
		// 0, 3 needs SPEED_RUN and 4 needs ARENA; any other place value passes.
		switch( in_ability.place )
		{
		case 0:
			//Error
			return false;
		case 1:
			//全てOK
			break;
		case 2:
			if( (int)GameSystem.instance.data_system.battle_data_system.battle_type != 0 )
			{
				return false;
			}
			break;
		case 3:
			if( GameSystem.instance.data_system.battle_data_system.battle_type != BattleDataSystem.BATTLE_TYPE.SPEED_RUN )
			{
				return false;
			}
			break;
		case 4:
			if( GameSystem.instance.data_system.battle_data_system.battle_type != BattleDataSystem.BATTLE_TYPE.ARENA )
			{
				return false;
			}
			break;
		}
		
		return true;
	}

	//アビリティ効果発動タイプチェック
	int CheckAbilityTriggerType( BattleParam.CharacterParam in_target_param, BattleParam.CharacterParam in_ability_param, DictionaryAbility in_ability, TriggerType trigger_type, ref bool first )
	{
		// Starts at 1 and is multiplied by each trigger's result, so one failing trigger zeroes it
		// for good and counted triggers multiply their quotients together. A place mismatch
		// returns 0 before any trigger is read.
		int t_count = 1;

		//アビリティをかけるキャラの効果発動場所をもとに処理を変更する。
		if( !CheckAbilityPlace( in_ability ) )
		{
			return 0;
		}

		//アビリティの効果発動状態を確認する
		foreach( TriggerData trigger in in_ability.trigger )
		{
			switch(trigger.type)
			{
				//発動しない
			case (int)ABILITY_PARAM_KIND.kNONE:
				//発動しない
			case (int)ABILITY_PARAM_KIND.kNOT:
				break;
				//リーダー以外
			case (int)ABILITY_PARAM_KIND.kNOT_LEADER:
				// kNOT_LEADER and kSELF_DEATH always zero the count, so such abilities never fire
				// through this check.
				t_count *= 0;
				break;
				//自身がHPトリガー以下
			case (int)ABILITY_PARAM_KIND.kSELF_HP_DOWN:
				// HP triggers test the target's hp_rate_, not the holder's: the down kind fails
				// above the value, the up kind fails below it.
				if( in_target_param.hp_rate_ > trigger.value )
				{
					t_count *= 0;
				}
				break;
				//自身がHPトリガー以上
			case (int)ABILITY_PARAM_KIND.kSELF_HP_UP:
				if( in_target_param.hp_rate_ < trigger.value )
				{
					t_count *= 0;
				}
				break;


				//パーティ人数チェック
			case (int)ABILITY_PARAM_KIND.kPARTY_MEMBER_UP:
				// The size and death-threshold triggers fail while the counter is below the value;
				// e.g. value 3 passes with 3 or more members.
				if( player_count_ < trigger.value )
				{
					t_count *= 0;
				}
				break;
				//パーティ死亡チェック
			case (int)ABILITY_PARAM_KIND.kPARTY_DEATH_UP:
				if( dead_player_count_ < trigger.value )
				{
					t_count *= 0;
				}
				break;
				//敵人数チェック
			case (int)ABILITY_PARAM_KIND.kENEMY_MEMBER_UP:
				if( enemy_count_ < trigger.value )
				{
					t_count *= 0;
				}
				break;
				//敵死亡チェック
			case (int)ABILITY_PARAM_KIND.kENEMY_DEATH_UP:
				if( dead_enemy_count_ < trigger.value )
				{
					t_count *= 0;
				}
				break;
				//攻撃命中回数
			case (int)ABILITY_PARAM_KIND.kSELF_ACTION:
				{
					// Counted triggers fire only at positive multiples of the value: 6 actions
					// with value 3 multiply the count by 2, while 7 actions zero it. A value of 0
					// would throw DivideByZeroException at the modulo.
					int action_count = in_ability_param.ability_basic_param.action_count_;
					if( action_count > 0 && action_count % trigger.value == 0 )
					{
						t_count *= action_count / trigger.value;
						// first becomes false when UpdateAbilityTriggerCount has already stored
						// this same quotient; only counted kinds write first, so the last one read
						// decides it.
						if( trigger.triger_count_ != t_count )
						{
							first = true;
						}
						else
						{
							first = false;
						}
					}
					else
					{
						t_count *= 0;
					}
				}
				break;
				//自身被ダメージ回数１回以上
			case (int)ABILITY_PARAM_KIND.kSELF_DEFENSE_DAMAGE_ONE:
				// This kind passes once damage_count_ exceeds the value, leaving the count
				// unchanged; first compares the stored count with the raw damage count, not a
				// quotient.
				if( in_ability_param.ability_basic_param.damage_count_ > trigger.value )
				{
					if( trigger.triger_count_ != in_ability_param.ability_basic_param.damage_count_ )
					{
						first = true;
					}
					else
					{
						first = false;
					}
				}
				else
				{
					t_count *= 0;
				}
				break;
			case (int)ABILITY_PARAM_KIND.kSELF_DEFENSE_DAMAGE:
				{
					// Same multiple rule as the action count, on the holder's damage_count_.
					int damage_count = in_ability_param.ability_basic_param.damage_count_;
					if( damage_count > 0 && damage_count % trigger.value == 0 )
					{
						t_count *= damage_count / trigger.value;
						if( trigger.triger_count_ != t_count )
						{
							first = true;
						}
						else
						{
							first = false;
						}
					}
					else
					{
						t_count *= 0;
					}
				}
				break;
				//自分死亡回数
			case (int)ABILITY_PARAM_KIND.kSELF_DEATH:
				t_count *= 0;
				break;
				//パーティ全体死亡回数
			case (int)ABILITY_PARAM_KIND.kPARTY_DEATH:
				// The periodic death triggers use the running totals, not the current dead counts.
				if( total_dead_player_count_ > 0 && total_dead_player_count_ % trigger.value == 0 )
				{
					t_count *= total_dead_player_count_ / trigger.value;
					if( trigger.triger_count_ != t_count )
					{
						first = true;
					}
					else
					{
						first = false;
					}
				}
				else
				{
					t_count *= 0;
				}
				break;
				//敵全体死亡回数
			case (int)ABILITY_PARAM_KIND.kENEMY_DEATH:
				if( total_dead_enemy_count_ > 0 && total_dead_enemy_count_ % trigger.value == 0 )
				{
					t_count *= total_dead_enemy_count_ / trigger.value;
					if( trigger.triger_count_ != t_count )
					{
						first = true;
					}
					else
					{
						first = false;
					}
				}
				else
				{
					t_count *= 0;
				}
				break;
				//攻撃時
			case (int)ABILITY_PARAM_KIND.kSELF_ATTACK:
				// Passes only when called with kAttack.
				if( trigger_type != TriggerType.kAttack )
				{
					t_count *= 0;
				}
				break;
				//戦闘開始時
			case (int)ABILITY_PARAM_KIND.kBATTLE_START:
				// Passes only when called with kStart.
				if( trigger_type != TriggerType.kStart )
				{
					t_count *= 0;
				}
				break;
			default:
				break;
			}
		}
		return t_count;
	}

	//発動カウントを更新する
	void UpdateAbilityTriggerCount( BattleParam.CharacterParam in_ability_param, DictionaryAbility in_ability )
	{
		//アビリティをかけるキャラの効果発動場所をもとに処理を変更する。
		if( !CheckAbilityPlace( in_ability ) )
		{
			return;
		}

		int t_count = 1;

		//アビリティの効果発動状態を確認する
		foreach( TriggerData trigger in in_ability.trigger )
		{
			// Skips abilities whose place does not match, as the check does, then mirrors the
			// counted cases of CheckAbilityTriggerType and stores the current quotient, or the raw
			// damage count for the one-time kind, in triger_count_. When a condition does not
			// hold, the stored count is left as it was.
			switch( trigger.type )
			{
				//攻撃命中回数
			case (int)ABILITY_PARAM_KIND.kSELF_ACTION:
				{
					int action_count = in_ability_param.ability_basic_param.action_count_;
					if( action_count > 0 && action_count % trigger.value == 0 )
					{
						t_count = action_count / trigger.value;
						// With 6 actions and value 3 this stores 2, so the next check with 6
						// actions reports first false until the count reaches 9.
						trigger.triger_count_ = t_count;
					}
				}
				break;
				//自己被ダメージ回数
			case (int)ABILITY_PARAM_KIND.kSELF_DEFENSE_DAMAGE_ONE:
				if( in_ability_param.ability_basic_param.damage_count_ > trigger.value )
				{
					trigger.triger_count_ = in_ability_param.ability_basic_param.damage_count_;
				}
				break;
			case (int)ABILITY_PARAM_KIND.kSELF_DEFENSE_DAMAGE:
				{
					int damage_count = in_ability_param.ability_basic_param.damage_count_;
					if( damage_count > 0 && damage_count % trigger.value == 0 )
					{
						t_count = damage_count / trigger.value;
						trigger.triger_count_ = t_count;
					}
				}
				break;
				//パーティ全体死亡回数
			case (int)ABILITY_PARAM_KIND.kPARTY_DEATH:
				if( total_dead_player_count_ > 0 && total_dead_player_count_ % trigger.value == 0 )
				{
					t_count = total_dead_player_count_ / trigger.value;
					trigger.triger_count_ = t_count;
				}
				break;
				//敵全体死亡回数
			case (int)ABILITY_PARAM_KIND.kENEMY_DEATH:
				if( total_dead_enemy_count_ > 0 && total_dead_enemy_count_ % trigger.value == 0 )
				{
					t_count = total_dead_enemy_count_ / trigger.value;
					trigger.triger_count_ = t_count;
				}
				break;
			}
		}
	}

	//アビリティ効果発動率チェック
	bool AbilityRate( AbilityData ability_data )
	{
		// A rate of 0 or below always succeeds.
		bool t_trigger_flag = true;
	
		if( ability_data.rate > 0 )
		{
			// Fails when the roll exceeds the rate: rate 30 with roll 45 fails, with roll 30
			// passes.
			int rate = BattleRandom.Range( 0, 100 );
			if( ability_data.rate < rate )
			{
				//発動しない
				t_trigger_flag = false;
			}
		}

		return t_trigger_flag;
	}

	//アビリティ効果計算
	public void CalcAbilityTurn( BattleParam.CharacterParam target, List<BattleParam.CharacterParam> in_character_list, CharacterControl target_ctrl = null )
	{
		//アビリティ効果をリセット
		ResetAbilityParamTurn( target );

		//アビリティ効果を再計算
		//アビリティの参照
		foreach( BattleParam.CharacterParam character in in_character_list )
		{
			// Totals were cleared just above and are rebuilt from every holder in the list, so the
			// result reflects only the current state; count pairs each ability with its level-up
			// entry.
			int count = 0;
			foreach( DictionaryAbility ability in character.ability_list )
			{
				//ターゲットタイプチェック
				if( CheckAbilityTargetType( target, character, ability, TriggerType.kNormal ) == true )
				{
					//アビリティデータの参照
					foreach( AbilityData ability_data in ability.ability_list )
					{
						// first stays true for abilities without counted triggers, so their buff
						// part is applied again on every call that has a target_ctrl.
						bool first = true;
						// The returned count multiplies the stat effect; slot 0 bonuses are passed
						// for turn and power.
						int count_t = CheckAbilityTriggerType( target, character, ability, TriggerType.kNormal, ref first );
						if( count_t > 0 )
						{
							SetAbilityParamTurn( ability_data, character.ability_lvup_param_list[ count ].auto_skill_condition_turn[ 0 ], character.ability_lvup_param_list[ count ].auto_skill_condition_power[ 0 ], target, target_ctrl, count_t, first );
						}
					}
				}
				++count;
			}
		}
	}

	//アビリティ効果計算(発動カウント用)
	public void CalcAbilityTurnTriggerCount( CharacterControl target, List<CharacterControl> in_character_list )
	{
		//アビリティ効果を再計算
		//アビリティの参照
		foreach( CharacterControl character in in_character_list )
		{
			// Records fired counts for each ability that targets this character; running it after
			// CalcAbilityTurn makes a later pass with unchanged counts see first false.
			foreach( DictionaryAbility ability in character.CharaParam.ability_list )
			{
				//ターゲットタイプチェック
				if( CheckAbilityTargetType( target.CharaParam, character.CharaParam, ability, TriggerType.kNormal ) == true )
				{
					UpdateAbilityTriggerCount( character.CharaParam, ability );
				}
			}
		}
	}

	//アビリティ効果リセット
	void ResetAbilityParamTurn( BattleParam.CharacterParam in_param )
	{
		//アビリティ参照
		BattleParam.ConditionResistParameter condition_resist = in_param.ability_basic_param.condition_resist_parameter;
		// Clears the stat totals and exactly the resist slots SetAbilityParamTurn writes, so no
		// ability total survives a recalculation, while other resist slots keep their values.
		BattleParam.AttributeResistParameter attribute_resist = in_param.ability_basic_param.attribute_resist_parameter;

		in_param.ability_basic_param.max_hp_ = 0;
		in_param.ability_basic_param.attack_ = 0;
		in_param.ability_basic_param.defense_ = 0;
		in_param.ability_basic_param.speed_ = 0;
		in_param.ability_basic_param.critical_rate_ = 0;
		in_param.ability_basic_param.critical_power_ = 0;
		in_param.ability_basic_param.wait_time_ = 0;
		in_param.ability_basic_param.recovery_ = 0;
		in_param.ability_basic_param.condition_ = 0;

		condition_resist.condition_resist[ 3 ] = 0;
		condition_resist.condition_resist[ 5 ] = 0;
		condition_resist.condition_resist[ 7 ] = 0;
		condition_resist.condition_resist[ 9 ] = 0;
		condition_resist.condition_resist[ 11 ] = 0;
		condition_resist.condition_resist[ 13 ] = 0;
		condition_resist.condition_resist[ 14 ] = 0;
		condition_resist.condition_resist[ 16 ] = 0;
		condition_resist.condition_resist[ 18 ] = 0;
		condition_resist.condition_resist[ 22 ] = 0;
		condition_resist.condition_resist[ 25 ] = 0;
		condition_resist.condition_resist[ 27 ] = 0;
		condition_resist.condition_resist[ 28 ] = 0;
		condition_resist.condition_resist[ 29 ] = 0;
		condition_resist.condition_resist[ 31 ] = 0;
		condition_resist.condition_resist[ 33 ] = 0;
		condition_resist.condition_resist[ 34 ] = 0;
		condition_resist.condition_resist[ 35 ] = 0;
		condition_resist.condition_resist[ 36 ] = 0;
		condition_resist.condition_resist[ 37 ] = 0;
		condition_resist.condition_resist[ 40 ] = 0;
		condition_resist.condition_resist[ 41 ] = 0;
		condition_resist.condition_resist[ 42 ] = 0;
		condition_resist.condition_resist[ 43 ] = 0;
		condition_resist.condition_resist[ 49 ] = 0;
		condition_resist.condition_resist[ 50 ] = 0;
		condition_resist.condition_resist[ 51 ] = 0;
		condition_resist.condition_resist[ 52 ] = 0;
		condition_resist.condition_resist[ 53 ] = 0;
		condition_resist.condition_resist[ 54 ] = 0;
		condition_resist.condition_resist[ 55 ] = 0;
		condition_resist.condition_resist[ 56 ] = 0;
		condition_resist.condition_resist[ 59 ] = 0;

		// Attribute slots 1 to 5 are the ones the attribute-damage kinds write.
		attribute_resist.Attribute_resist[ 1 ] = 0;
		attribute_resist.Attribute_resist[ 2 ] = 0;
		attribute_resist.Attribute_resist[ 3 ] = 0;
		attribute_resist.Attribute_resist[ 4 ] = 0;
		attribute_resist.Attribute_resist[ 5 ] = 0;
	}

	//アビリティ効果のデータ変更
	void SetAbilityParamTurn( AbilityData ability_data, int lvup_param_turn, int lvup_param_power, BattleParam.CharacterParam in_param, CharacterControl target, int count, bool first )
	{
		//アビリティ参照
		BattleParam.ConditionResistParameter condition_resist = in_param.ability_basic_param.condition_resist_parameter;
		BattleParam.AttributeResistParameter attribute_resist = in_param.ability_basic_param.attribute_resist_parameter;

		// Turn and power include the level-up bonuses passed in; the turn is used only for the
		// buff.
		int t_turn = ability_data.turn + lvup_param_turn;
		int p = ability_data.value + lvup_param_power;

		// The stat part repeats count times, so additive kinds scale with it: value 10 plus bonus
		// 2 with count 3 adds 36.
		for( int i = 0; i < count; ++i)
		{
			//変更する能力・効果量・ターン数・発動確率を参照
			ABILITY_PARAM_TYPE t_type = (ABILITY_PARAM_TYPE)ability_data.kind;

			switch( t_type )
			{
			case ABILITY_PARAM_TYPE.kUP_HP:							//体力上昇
				in_param.ability_basic_param.max_hp_ += p;
				break;	
			case ABILITY_PARAM_TYPE.kUP_ATTACK:						//攻撃力上昇
				in_param.ability_basic_param.attack_ += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_DEFENSE:					//防御力上昇
				in_param.ability_basic_param.defense_ += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_SPEED:						//速さ上昇
				in_param.ability_basic_param.speed_ += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_CRITICAL_RATE:				//クリティカル率上昇
				in_param.ability_basic_param.critical_rate_ += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_CRITICAL_POWER:				//クリティカルダメージ上昇
				in_param.ability_basic_param.critical_power_ += p;
				break;
			// Plain and gain variants of a stat add into the same total.
			case ABILITY_PARAM_TYPE.kUP_GAIN_ATTACK:				//増加タイプ攻撃上昇
				in_param.ability_basic_param.attack_ += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_GAIN_DEFENSE:				//増加タイプ防御上昇
				in_param.ability_basic_param.defense_ += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_GAIN_SPEED:					//増加タイプ速さ上昇
				in_param.ability_basic_param.speed_ += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_GAIN_CRITICAL_RATE:			//増加タイプクリティカル率上昇
				in_param.ability_basic_param.critical_rate_ += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_GAIN_CRITICAL_POWER:		//増加タイプクリティカルダメージ上昇
				in_param.ability_basic_param.critical_power_ += p;
				break;
			case ABILITY_PARAM_TYPE.kDOWN_FIRE:						//炎被ダメージ低下
				attribute_resist.Attribute_resist[ 1 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kDOWN_WATER:					//水被ダメージ低下
				attribute_resist.Attribute_resist[ 2 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kDOWN_WIND:						//風被ダメージ低下
				attribute_resist.Attribute_resist[ 3 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kDOWN_SHINE:					//光被ダメージ低下
				attribute_resist.Attribute_resist[ 4 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kDOWN_DARK:						//闇被ダメージ低下
				attribute_resist.Attribute_resist[ 5 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_POISON:				//毒抵抗率上昇
				condition_resist.condition_resist[ 33 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_BURN:				//炎症抵抗率上昇
				condition_resist.condition_resist[ 34 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_BOMB:				//爆弾抵抗率上昇
				condition_resist.condition_resist[ 35 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_DEAD:				//瀕死抵抗率上昇
				condition_resist.condition_resist[ 36 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_DEAD_COUNTDOWN:		//ﾏｶｼﾞｶｳﾝﾄﾀﾞｳﾝ付与抵抗率上昇
				condition_resist.condition_resist[ 37 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_PROVOCATION:			//挑発抵抗率上昇
				condition_resist.condition_resist[ 40 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_SILENCE:				//沈黙抵抗率上昇
				condition_resist.condition_resist[ 41 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_CONFUSION:			//混乱抵抗率上昇
				condition_resist.condition_resist[ 42 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_kCHARM:				//魅了抵抗率上昇
				condition_resist.condition_resist[ 43 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_STUN:				//麻痺抵抗率上昇
				condition_resist.condition_resist[ 49 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_SLEEP:				//睡眠抵抗率上昇
				condition_resist.condition_resist[ 50 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_CURSE:				//呪い抵抗率上昇
				condition_resist.condition_resist[ 51 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_FREEZE:				//凍結抵抗率上昇
				condition_resist.condition_resist[ 52 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_HEALING:				//回復無効抵抗率上昇
				// The healing- and revival-invalid resists, recovery_ and condition_ are assigned
				// rather than added, so repeats and other abilities overwrite them and the last
				// one applied wins.
				condition_resist.condition_resist[ 25 ] = p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_REVIVAL:				//復活無効抵抗率上昇
				condition_resist.condition_resist[ 27 ] = p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_WEAKENED:			//弱化抵抗率上昇
				condition_resist.condition_resist[ 28 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_BUFF://バフ効果抵抗率上昇
				condition_resist.condition_resist[ 29 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_STEAL_BUFF://被バフ強奪抵抗率上昇
				condition_resist.condition_resist[ 54 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_DEBUFF://デバフ効果抵抗率上昇
				condition_resist.condition_resist[ 55 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_HEALING:					//回復力上昇
				in_param.ability_basic_param.recovery_ = p;
				break;
			case ABILITY_PARAM_TYPE.kUP_CONDITION:
				in_param.ability_basic_param.condition_ = p;
				break;
			case ABILITY_PARAM_TYPE.kDOWN_WAIT:					//下降タイプ待機時間上昇
				in_param.ability_basic_param.wait_time_ += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_ATTACK:				//攻撃力低下抵抗率上昇
				condition_resist.condition_resist[ 3 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_DEFENSE:				//防御力低下抵抗率上昇
				condition_resist.condition_resist[ 5 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_SLOW:				//速さ低下抵抗率上昇
				condition_resist.condition_resist[ 7 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_CRITICAL_RATE:		//クリティカル率低下抵抗率上昇
				condition_resist.condition_resist[ 9 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_CRITICAL_POWER:		//クリティカルダメージ低下抵抗率上昇
				condition_resist.condition_resist[ 11 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_ATTACK_DAMAGE:		//与ダメージ低下抵抗率上昇
				condition_resist.condition_resist[ 13 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_DEFENSE_DAMAGE:		//被ダメージ上昇抵抗率上昇
				condition_resist.condition_resist[ 14 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_DEFENSE_CRITICAL_RATE://被クリティカル率上昇抵抗率上昇
				condition_resist.condition_resist[ 16 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_MISS:				//ミス率上昇抵抗率上昇
				condition_resist.condition_resist[ 18 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_GUARD:				//ガード抵抗率上昇
				condition_resist.condition_resist[ 22 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_WAIT:
				condition_resist.condition_resist[ 31 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_AUTO_SKILL:
				condition_resist.condition_resist[ 53 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_NOW_BOMB:
				condition_resist.condition_resist[ 56 ] += p;
				break;
			case ABILITY_PARAM_TYPE.kUP_RESIST_ALL_DEBUFF:
				condition_resist.condition_resist[ 59 ] += p;
				break;
			}
		}
		// The buff is applied once, not per count, and only when the trigger is not marked as
		// already fired and a control was given.
		if( first && count > 0 && target != null)
		{
			SetAbilityAddBuff( ability_data, t_turn, p, target );
		}
	}
}
