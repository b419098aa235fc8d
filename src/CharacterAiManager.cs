/*
 * Picks a skill and a target for a computer-controlled character on either side. SetTargetSkill is
 * the entry point. While that side's fever flag is set, it uses the kizuna attack on an
 * attribute-chosen enemy. Otherwise NormalAiSetTargetSkill makes a weighted random draw over
 * usable skills, then picks a target by healing need or by the character's targeting priorities.
 * CharacterAiSetTargetSkill instead scores every skill and target pair by simulating damage
 * through the battle system and picks at random among the near-best. BattleStart must run before
 * any selection, because every path reads the stored BattleStateManager, and BattleEnd drops it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class CharacterAiManager : MonoBehaviour {
	/// <summary>
	/// Set by BattleStart and nulled by BattleEnd; every selection method dereferences it without a
	/// check.
	/// </summary>
	private BattleStateManager state_maanger_;				//戦闘を管理しているマネージャー
	/// <summary>
	/// Rule passed to GetPriorityTarget when no configured priority wins the roll in
	/// getAttackTarget.
	/// </summary>
	private TargetPriority non_priority_ = new TargetPriority();
	/// <summary>
	/// Weights read by the scoring in CharacterAiSetTargetSkill; replaced wholesale by SetAiConfig.
	/// </summary>
	private AiConfig config_ = new AiConfig();
	/// <summary>
	/// Rebuilt on each CharacterAiSetTargetSkill call and cleared by BattleEnd; SerializeField lets
	/// Unity show the last scoring in the inspector.
	/// </summary>
	[SerializeField]private List<SkillPriority> skill_priority_list = new List<SkillPriority>();
	public void SetAiConfig(AiConfig config){
		config_ = config;
	}

	public void BattleStart(BattleStateManager state_maanger){
		state_maanger_ = state_maanger;
	}

	public void BattleEnd(){
		skill_priority_list.Clear();
		state_maanger_ = null;
	}

	//-------------------------------------------------------------------
	//味方、敵のコンピュータが考えてスキルを決めます
	//-------------------------------------------------------------------
	public void SetTargetSkill(CharacterControl atack_chara){
		bool feverflag;
		if(atack_chara.CheckPlayer()){
			feverflag=state_maanger_.battle_main.ui_control.kizuna_gauge_controller.GetFeverFlag(KizunaGaugeTarget.kPLAYER);
		}
		else{
			feverflag=state_maanger_.battle_main.ui_control.kizuna_gauge_controller.GetFeverFlag(KizunaGaugeTarget.kENEMY);
		}

		if(!feverflag){
			NormalAiSetTargetSkill(atack_chara);
		}
		else{
			// The kizuna attack is forced whatever the gauge holds. select_target_enemy is cached
			// on the state manager, so the first fever actor picks the best attribute match from
			// enemy_list and later fever actors reuse that target while the cache stays set.
			atack_chara.SelectSkill=atack_chara.KizunaAttackParam;
			if(state_maanger_.select_target_enemy==null){
				state_maanger_.select_target_enemy=state_maanger_.attribute_determination.GetBestAdvantageAttackTarget(atack_chara.CharaParam,atack_chara.CharaParam.attribute_attack_,state_maanger_.enemy_list);
			}
			atack_chara.targetCtrl = state_maanger_.select_target_enemy;
		}
	}

	/// <summary>
	/// Simulates one candidate by setting SelectSkill (and, for single-target kinds, targetCtrl) on
	/// the attacker, then running SetTargetlist and SetDamage and reading the damage controller's
	/// results. The attacker is left holding this skill, and any random draws the simulation makes
	/// are undone by the caller. hp_rate_dic first gets each target's current HP ratio, then a
	/// post-damage ratio for damaged characters. For example, hp 300, max 1000 and 500 damage gives
	/// -200, clamped to 0, so the rate is 0.
	/// </summary>
	private SkillPriority GetSkillPriority(MotionParamClass set_skill, CharacterControl atack_chara, List<CharacterControl> atack_target){
		SkillPriority skill_pri = new SkillPriority();
		skill_pri.skill = set_skill;
		if(set_skill.attackTarget == MotionTarget.CurrentTarget || set_skill.attackTarget == MotionTarget.Target||set_skill.attackTarget == MotionTarget.SecondaryEffect){
			// Callers pass a one-element list for these target kinds, so index 0 is the only
			// target.
			atack_chara.targetCtrl = atack_target[0];
		}
		skill_pri.target_list = atack_target;

		atack_chara.SelectSkill = set_skill;
		state_maanger_.battle_main.battle_system_control.SetTargetlist( atack_chara );
		state_maanger_.battle_main.battle_system_control.SetDamage( atack_chara );
		skill_pri.current_damage_data_list = state_maanger_.battle_main.battle_system_control.damage_controller_.current_damage_data_list;
		skill_pri.damage_list = state_maanger_.battle_main.battle_system_control.damage_controller_.GetDamageList();
		foreach( CharacterControl target in skill_pri.target_list ){
			// Dictionary.Add throws on a repeated key, so target_list must hold each character at
			// most once.
			skill_pri.hp_rate_dic.Add(target,((float)target.CharaParam.hp_/(float)target.CharaParam.max_hp_));
		}
		foreach(DamageController.Damage_list_param damage in skill_pri.damage_list){
			int hp = damage.target_character.CharaParam.hp_;
			hp -= damage.total_damage;
			if(hp < 0){hp = 0;}
			float rate = (float)hp/(float)damage.target_character.CharaParam.max_hp_;
			// The indexer also adds characters that were damaged but are not in target_list.
			skill_pri.hp_rate_dic[damage.target_character] = rate;
		}
		// For healing skills, bef_hp_rate_dic keeps the post-damage rate and hp_rate_dic is
		// overwritten. The evaluation later scores the difference between the two.
		if( set_skill.CheckHealingSkill ){
			foreach( var target_character in skill_pri.target_list ){
				int healing_point = 0;
				HP_EFFECT_TYPE hp_effect_type = set_skill.attack_data.hp_effect_type_;
				if( hp_effect_type == HP_EFFECT_TYPE.kFIXED_HITPOINT ){
					// ヒットポイントで固定のテキストがある。
					healing_point = GameSystem.instance.battle_calculation_system.recovery_caluclation.GetRecoveryHP( target_character, set_skill.Healing_Hp );
				}else if( hp_effect_type == HP_EFFECT_TYPE.kFIXED_STATUS ){
					// ステータスから固定値の割合回復テキスト。
					healing_point = GameSystem.instance.battle_calculation_system.recovery_caluclation.GetRecoveryHP( atack_chara, target_character,set_skill.UseSkillParam()[(int)StatusType.hp], set_skill.Healing_Hp );
				}
				float rate = (float)target_character.CharaParam.hp_/(float)target_character.CharaParam.max_hp_;
				int healing_point_fix = target_character.GetFixedHealingValue( healing_point );
				rate = (target_character.CharaParam.hp_ + healing_point_fix)/(target_character.CharaParam.max_hp_ - skill_pri.hp_rate_dic[target_character]);
				skill_pri.bef_hp_rate_dic.Add(target_character,skill_pri.hp_rate_dic[target_character]);
				skill_pri.hp_rate_dic[target_character] = rate;
			}
		}
		return skill_pri;
	}
	/// <summary>
	/// Scores each usable skill and target combination and stores the results in
	/// skill_priority_list. It then picks one of the top candidates and sets SelectSkill,
	/// targetCtrl and, for charge skills, SelectChargeSkill on the attacker.
	/// </summary>
	private void CharacterAiSetTargetSkill(CharacterControl atack_chara){
		// A skill already being charged is reused as is, with no scoring; only its target is
		// re-chosen.
		if(atack_chara.SelectChargeSkill != null ){
			atack_chara.SelectSkill = atack_chara.SelectChargeSkill;
			switch (atack_chara.SelectSkill.attackTarget) {
			case  MotionTarget.Myself:
				atack_chara.targetCtrl = atack_chara;
				break;
			default:
				atack_chara.targetCtrl = getAttackTarget (atack_chara, state_maanger_.GetForceList (atack_chara, atack_chara.SelectSkill.attackTarget) );
				break;
			}
			return;
		}

		// Copies the list so that appending AttackParam does not change the character's own skill
		// list.
		List<MotionParamClass> atack_skill_list = new List<MotionParamClass>( atack_chara.SkillParamList );
		// Snapshot of the random counter. It is restored after each simulation, so every candidate
		// sees the same rolls and the scoring does not advance the battle's random sequence.
		int temp_rand_count = BattleRandom.RandomCount;
		skill_priority_list.Clear();
		atack_skill_list.Add(atack_chara.AttackParam);
		foreach( MotionParamClass set_skill in atack_skill_list ){
			List<CharacterControl> atack_target = new List<CharacterControl>();
			// Resurrection skills also consider the dead characters on the attacker's own side.
			if( set_skill.CheckResurrectionSkill ){
				if(atack_chara.CheckPlayer()){
					atack_target.AddRange(state_maanger_.dead_player_list);
				}
				else{
					atack_target.AddRange(state_maanger_.dead_enemy_list);
				}
			}
			atack_target.AddRange(state_maanger_.GetForceList(atack_chara, set_skill.attackTarget));
			// Single-target kinds yield one candidate per possible target; every other kind yields
			// one candidate covering the whole group.
			switch (set_skill.attackTarget) {
			case  MotionTarget.CurrentTarget:
			case  MotionTarget.Target:
            case  MotionTarget.SecondaryEffect:
				foreach (CharacterControl target_character in atack_target) {
					SkillPriority skill_pri = GetSkillPriority (set_skill, atack_chara, new List<CharacterControl>(){target_character});
					BattleRandom.SetRandomCount(temp_rand_count);
					skill_priority_list.Add (skill_pri);
				}
				break;
			default:
				{
				SkillPriority skill_pri = GetSkillPriority (set_skill, atack_chara, atack_target);
				BattleRandom.SetRandomCount(temp_rand_count);
				skill_priority_list.Add (skill_pri);
				}
				break;
			}
		}

		//行動不能な状態を確認
		CharacterControl bad_condition_target = null;
		// Walks order_control_list and stops at the first character with none of the listed
		// disabling conditions. bad_condition_target ends up as that character, or null if every
		// character is disabled.
		foreach( var move_order in state_maanger_.battle_main.battle_system_control.time_line_controller.order_control_list ){
			bool check = true;
			foreach(var condition_data in move_order.character_control.ConditionList){
				switch(condition_data.Condition_Mark){
				case ConditionKind.kSTUN:
				case ConditionKind.kSLEEP:
				case ConditionKind.kCURSE:
				case ConditionKind.kFREEZE:
				case ConditionKind.kCONFUSION:
				case ConditionKind.kCHARM:
					check = false;
					break;
				default:
					break;
				}
				if(!check){continue;}
			}
			if(check){
				//行動できるキャラが見つかった!
				bad_condition_target = move_order.character_control;
				break;
			}
		}

		//攻撃、回復の評価
		foreach( SkillPriority action_data in skill_priority_list ){
			// Local copy that kills and wait-time-down buffs can lower; only the final divisor
			// uses it.
			float wait_time = action_data.skill.SkillWaitTime;
			bool fatal_damage_flag = false;
			//攻撃によるダメージを評価 /////////////////
			foreach( var damage_data in action_data.damage_list ){
				//与えたダメージ評価
				float fixed_damage = Mathf.Clamp(damage_data.total_damage,0,damage_data.target_character.CharaParam.hp_);
				action_data.priority += config_.damage_priority * (fixed_damage/damage_data.target_character.CharaParam.hp_);
				//撃破した場合は次のターンが早くなるので考慮
				if(damage_data.dead && action_data.skill.SkillChargeTime < 1){
					fatal_damage_flag = true;
					wait_time *= 0.5f;
				}
			}
			//行動不能判定ができているなら
			//次のターンが遅いスキルを使わず行動可能なキャラがいる場合はペナルティ////
			if(!fatal_damage_flag && bad_condition_target != null && !bad_condition_target.CheckSameForceCharacterKind(atack_chara.KIND) && bad_condition_target.order_control.wait_time < action_data.skill.SkillWaitTime){
				action_data.priority *= 0.8f;
			}


			//回復量を評価/////////////////
			if( action_data.skill.CheckHealingSkill ){
				foreach( var target_character in action_data.target_list ){
					if(action_data.skill.CheckResurrectionSkill && target_character.CharaParam.is_dead){
						action_data.priority += config_.resurrection_priority;
					}
					if(HealingCheck(atack_chara,target_character,action_data.skill)){
						action_data.priority += config_.heel_priority * (action_data.hp_rate_dic[target_character] - action_data.bef_hp_rate_dic[target_character]);
					}
				}
			}


			//状態異常スキルの評価 /////////////////
			foreach(var condition in action_data.skill.attack_data.conditionParam){
				foreach( var target_character in action_data.target_list ){
					//状態異常付加スキル
					if( condition.use_purpose == UsePurposeType.Add ){
						// Adding a condition scores only on targets that do not already have it.
						if(!target_character.CheckCondition(condition.condition_id)){
							var condition_param = state_maanger_.battle_main.battle_system_control.condition_manager_.ConditionParamList[condition.condition_id];
							// Resistance is the sum of the specific resist, the all-debuff resist
							// (for debuffs) and the all-buff-debuff resist (for both types), in
							// percent. For example, 30 + 20 + 10 gives 60, which becomes 0.6 after
							// the divide and clamp below.
							float resist_rate = target_character.CharaParam.condition_resist_parameter.condition_resist[(int)condition_param.m_resist];
							//すべて状態異常抵抗力
							if(condition_param.m_type == BuffDeBuffType.DEBUFF){
								resist_rate += target_character.CharaParam.condition_resist_parameter.condition_resist[(int)state_maanger_.battle_main.battle_system_control.condition_manager_.ConditionParamList[ConditionKind.kALL_DEBUFF].m_resist];
							}
							//オール状態異常抵抗力
							if( ( condition_param.m_type == BuffDeBuffType.DEBUFF||condition_param.m_type == BuffDeBuffType.BUFF ) ){
								resist_rate += target_character.CharaParam.condition_resist_parameter.condition_resist[(int)state_maanger_.battle_main.battle_system_control.condition_manager_.ConditionParamList[ConditionKind.kALL_BUFF_DEBUFF].m_resist];
							}
							resist_rate /= 100.0f; //100%表記になおす
							resist_rate =  Mathf.Clamp(resist_rate,0,1);

							float status_rate = condition.condition_rate/100.0f;
							//付加確率を計算してプライオリティに加算
							float priority = 0;
							// A buff is worth ai_condition_priority times its turns.
							// Wait-time-down is scaled by its power, capped at the target's
							// current wait, divided by 50; self-targeted, it also shortens
							// wait_time. For example, 3 × 2 = 6, with power 40 and a target wait
							// of 30, gives 6 × 30/50 = 3.6.
							if( condition_param.m_type == BuffDeBuffType.BUFF ){
								priority =  (int)condition_param.ai_condition_priority * condition.condition_turn;
								if( condition.condition_id == ConditionKind.kWAIT_TIME_DOWN ){
									float wait_time_down = condition.condition_power;
									if( target_character == atack_chara ){
										wait_time -= wait_time_down;
									}
									float max_down = target_character.order_control.wait_time;
									if(wait_time_down > max_down){wait_time_down = max_down;}
									priority *= wait_time_down/50;
								}
							}else if( condition_param.m_type == BuffDeBuffType.DEBUFF ){
								// Debuffs count double per turn compared with buffs.
								priority =  (int)condition_param.ai_condition_priority * condition.condition_turn*2;
							}
							// Scaled by the landing chance and by the target's expected HP rate,
							// so conditions on targets about to fall count less. For example, 6 ×
							// (0.5 × 0.4) × 0.5 gives 0.6.
							float condition_priority = priority * (status_rate*(1-resist_rate)) * action_data.hp_rate_dic[target_character];
							action_data.priority += condition_priority;
						}
					}
					//状態異常除去スキル
					else if( condition.use_purpose == UsePurposeType.Remove ){
						// Removal adds a flat bonus for each target that currently has the
						// condition.
						if(target_character.CheckCondition(condition.condition_id)){
							action_data.priority += config_.remove_condition_priority;
						}
					}
				}
			}
			//とりあえずこの辺の得意不得意は考慮しない
			action_data.priority *= config_.wait_time_priority/(wait_time*(action_data.skill.SkillChargeTime+1));//発動にかかるターン数が少ない方が優先される
		}
		// Sorts descending by priority in hundredths. Differences under 0.01 truncate to 0 and
		// fall back to ascending SkillWaitTime; 5.236 against 5.231 gives (int)0.5 = 0, a tie.
		skill_priority_list.Sort( (SkillPriority a, SkillPriority b)=>{
			int diff = (int)((b.priority - a.priority)*100);
			if( diff == 0 ){
				return a.skill.SkillWaitTime - b.skill.SkillWaitTime;
			}
			return diff;
		});
		//最もプライオリティの高いスキル
		SkillPriority max = skill_priority_list[0];
		//最適行動との誤差を考慮して選択されるリストを生成
		float target_priority = max.priority * config_.optimal_rate;
		// Keeps the candidates within optimal_rate of the best score; with a best of 10 and a rate
		// of 0.8, anything at 8 or more qualifies.
		List<SkillPriority> temp_skill_priority_list = skill_priority_list.FindAll((SkillPriority item)=>{return item.priority >= target_priority;});
		//ランダムに行動を決める
		SkillPriority select_skill = temp_skill_priority_list[BattleRandom.Range(0,temp_skill_priority_list.Count)];

		atack_chara.SelectSkill = select_skill.skill;

		// Charge skills are remembered so that the next call takes the early-return branch above.
		if(atack_chara.SelectSkill.SkillChargeTime >= 1){
			atack_chara.SelectChargeSkill = select_skill.skill;
		}
		// For a single-target candidate this is its only target; for a group candidate it is the
		// group's first member.
		atack_chara.targetCtrl = select_skill.target_list[0];
		// The random draw made for the choice itself is also undone, so the whole decision leaves
		// BattleRandom's counter where it started.
		BattleRandom.SetRandomCount(temp_rand_count);
	}
    	/// <summary>
    	/// Makes a weighted random choice between the usable skills and the normal attack, then
    	/// chooses a target to suit the chosen skill.
    	/// </summary>
    	private void NormalAiSetTargetSkill( CharacterControl atack_chara ){
		List<MotionParamClass> atack_skill_list = new List<MotionParamClass>( atack_chara.SkillParamList );		//使用可能なすべてのスキルをコピー
		// Skills are sorted ascending by weight. The reverse loop drops unusable skills and sums
		// the weights of the usable ones.
		atack_skill_list.Sort( (MotionParamClass a,MotionParamClass b)=>{ return a.SkillProbability - b.SkillProbability; } );//使用確率を昇順に並び替え
		int use_able_probability = 0;
		//使用不能なスキルを外す
		for( int i = atack_skill_list.Count-1; i >= 0; i-- ){

			if( atack_skill_list[i].SkillAvailable && SkillAvailable( atack_chara, atack_skill_list[i] ) )
			{
				use_able_probability += atack_skill_list[i].SkillProbability;
			}else{
				atack_skill_list.Remove( atack_skill_list[i] );
			}
		}
		// The normal attack's weight joins the pool but is not in the list, so a draw past the
		// listed skills' running total leaves the normal attack selected. With weights 10, 20 and
		// 70, a draw of 25 picks the second skill and a draw of 50 picks the normal attack. With
		// no usable skills, no draw is made.
		if(atack_chara.SelectChargeSkill == null ){
			atack_chara.SelectSkill = atack_chara.AttackParam;//デフォルトは通常攻撃
			use_able_probability += atack_chara.AttackParam.SkillProbability;
			if( atack_skill_list.Count > 0 ){
				int percentage = BattleRandom.Range(0, use_able_probability);//(使用できるスキル確率の合計数)
				int ini_count = 0;//初期値
				foreach ( MotionParamClass skill_parm in atack_skill_list ) 
				{
					ini_count += skill_parm.SkillProbability;//加算してどの幅にいるか確認

					if( ini_count > percentage ){
						atack_chara.SelectSkill = skill_parm;//使用したいスキルを取得
						if(atack_chara.SelectSkill.SkillChargeTime >= 1)
						{
							atack_chara.SelectChargeSkill = skill_parm;
						}
						break;
					}
				}
			}
		}else{
			atack_chara.SelectSkill = atack_chara.SelectChargeSkill;
		}
		// The target rule follows the skill: resurrection takes the first dead ally, healing uses
		// getHealingTarget, Myself uses self, and anything else uses getAttackTarget.
		if( atack_chara.SelectSkill.CheckResurrectionSkill ){
			//蘇生スキルは死んでいるやつから選ぶ
			atack_chara.targetCtrl = !atack_chara.CheckPlayer()?state_maanger_.dead_enemy_list[0]:state_maanger_.dead_player_list[0];
		}else if( atack_chara.SelectSkill.CheckHealingSkill ){
			atack_chara.targetCtrl = getHealingTarget( atack_chara );
		}else{
			switch (atack_chara.SelectSkill.attackTarget) {
			case  MotionTarget.Myself:
				atack_chara.targetCtrl = atack_chara;
				break;
			default:
				atack_chara.targetCtrl = getAttackTarget (atack_chara, state_maanger_.GetForceList(atack_chara,atack_chara.SelectSkill.attackTarget));
				break;
			}
		}
	}

	/// <summary>
	/// Forces the normal attack. An in-progress charge has its charge_turn reset to 0, while
	/// SelectChargeSkill itself is kept. Confusion picks a random character from all sides other
	/// than self. Charm picks from the character's own side. With neither condition, targetCtrl is
	/// left unchanged.
	/// </summary>
	public void SetBadConditionTargetSkill( CharacterControl atack_chara ){

		if( atack_chara.SelectChargeSkill == null ){
			atack_chara.SelectSkill = atack_chara.AttackParam;//デフォルトは通常攻撃
		}else{
			atack_chara.order_control.charge_turn = 0;
			atack_chara.SelectSkill = atack_chara.AttackParam;//デフォルトは通常攻撃
		}

		if(atack_chara.CheckCondition(ConditionKind.kCONFUSION)){
			//コンフュ中の行動
			List<CharacterControl> atack_target_list = new List<CharacterControl>(state_maanger_.GetForceList(atack_chara, MotionTarget.All));
			//自分を除外
			for(int i=atack_target_list.Count-1;i>=0;i--){
				if(atack_target_list[i] == atack_chara){
					atack_target_list.RemoveAt(i);
				}
			}
			int random_target = BattleRandom.Range(0,atack_target_list.Count);
			atack_chara.targetCtrl = atack_target_list[random_target];


		}else if(atack_chara.CheckCondition(ConditionKind.kCHARM)){
			//チャーム中の行動
			List<CharacterControl> atack_target_list = new List<CharacterControl>(state_maanger_.GetForceList(atack_chara,MotionTarget.CurrentSide));
			//自分を除外
			for(int i=atack_target_list.Count-1;i>=0;i--){
				// Self is removed only while another candidate remains, so a charmed character
				// alone on its side targets itself.
				if(atack_target_list[i] == atack_chara && atack_target_list.Count > 1){
					atack_target_list.RemoveAt(i);
				}
			}
			int random_target = BattleRandom.Range(0,atack_target_list.Count);
			atack_chara.targetCtrl = atack_target_list[random_target];
		}
	}


	//パラメータに応じた攻撃対象を取得
	private CharacterControl getAttackTarget(CharacterControl atack_chara, List<CharacterControl> target_list){
		// GetPriorityTarget sorts, shuffles or clears the list it gets, so the caller's force list
		// must not be passed directly.
		List<CharacterControl> priority_target_list = new List<CharacterControl>( target_list );//攻撃対象のコピー
          
		int temp_target_pri = 0;//優先度

		int random_target = BattleRandom.Range(0,101);//使われる回数分回してなにを狙うか決める
         
		for(int i=0;i<atack_chara.CharaParam.priority.Count;i++){//意図して狙う行動を所持しているかした分回す
			temp_target_pri += atack_chara.CharaParam.priority[i].rate;//優先度を足して合計を取る
			if(temp_target_pri > random_target){
				if(atack_chara.CharaParam.priority[i].pri_state != TargetPriorityState.ATTRIBUTE ){
					return GetPriorityTarget(atack_chara.CharaParam, atack_chara.CharaParam.priority[i], priority_target_list)[0];
				}else{
					priority_target_list = GetPriorityTarget( atack_chara.CharaParam, atack_chara.CharaParam.priority[i], priority_target_list );
				}
			}
		}
		return GetPriorityTarget(atack_chara.CharaParam, non_priority_, priority_target_list)[0];
	}

	//一番回復効率のいいやつを取ってくる
	private CharacterControl getHealingTarget( CharacterControl atack_chara ){
		List<CharacterControl> healing_target = new List<CharacterControl>();
		// A self-targeted healing skill considers only the caster.
		if( atack_chara.SelectSkill.attackTarget == MotionTarget.Myself ){
			if( HealingCheck( atack_chara, atack_chara, atack_chara.SelectSkill )){
				healing_target.Add( atack_chara );
			}
		}else{
			//GetForceList 対象に合致するキャラリストを取得
			List<CharacterControl> target_list = state_maanger_.GetAliveForceList( atack_chara, atack_chara.SelectSkill.attackTarget );
			foreach( CharacterControl target_character in target_list ){
				if( HealingCheck( atack_chara, target_character, atack_chara.SelectSkill )){
					healing_target.Add( target_character );
				}
			}
		}
		List<CharacterHitPoint> hit_point_list = new List<CharacterHitPoint>();
		foreach(CharacterControl target in healing_target){
			CharacterHitPoint hit_point = new CharacterHitPoint();
			float current_rate = (float)target.CharaParam.hp_ / (float)target.CharaParam.max_hp_ * 100;
			hit_point.character_control = target;
			// Stores the missing percent, and the sort is descending, so the character missing the
			// most HP comes first. If nobody qualified, indexing [0] throws.
			hit_point.character_hp = 100 - (int)current_rate;
			hit_point_list.Add(hit_point);
		}
		hit_point_list.Sort((CharacterHitPoint a,CharacterHitPoint b)=>{
			return b.character_hp - a.character_hp;
		});
		Debug.Log("getHealingTarget = "+hit_point_list[0].character_control.name);
		return hit_point_list[0].character_control;
	}

	/// <summary>
	/// Pairs a character with its missing-HP percentage for the sort in getHealingTarget.
	/// </summary>
	private class CharacterHitPoint{
		public CharacterControl character_control;
		public int character_hp;
	}

	/// <summary>
	/// パラメータに応じた攻撃対象を取得
	/// </summary>
	/// <returns>The priority target.</returns>
	/// <param name="attacker_param">攻撃者のパラメータ</param>
	/// <param name="pri">Pri.</param>
	/// <param name="target_list">Target list.</param>
	private List<CharacterControl> GetPriorityTarget(BattleParam.CharacterParam attacker_param, TargetPriority pri,List<CharacterControl> target_list){
		List<CharacterControl> result = new List<CharacterControl>();
		switch (pri.pri_state) {
		case TargetPriorityState.HP:
			target_list.Sort ((CharacterControl a, CharacterControl b) => {
				return pri.HighState ? b.CharaParam.hp_ - a.CharaParam.hp_ : a.CharaParam.hp_ - b.CharaParam.hp_;
			});
			int max_hp = target_list [0].CharaParam.hp_;
			result = target_list.FindAll ((CharacterControl t) => t.CharaParam.hp_ == max_hp);
			break;
		case TargetPriorityState.ATTACK:
			target_list.Sort ((CharacterControl a, CharacterControl b) => {
				return pri.HighState ? b.CharaParam.attack_- a.CharaParam.attack_ : a.CharaParam.attack_ - b.CharaParam.attack_;
			});
			int max_attack = target_list [0].CharaParam.attack_;
			result = target_list.FindAll ((CharacterControl t) => t.CharaParam.attack_ == max_attack);
			break;
		case TargetPriorityState.SPEED:
			target_list.Sort ((CharacterControl a, CharacterControl b) => {
				return pri.HighState ? b.SPEED - a.SPEED : a.SPEED - b.SPEED;
			});
			int max_speed = target_list [0].SPEED;
			result = target_list.FindAll ((CharacterControl t) => t.SPEED == max_speed);
			break;
		case TargetPriorityState.DEFENSE:
			target_list.Sort ((CharacterControl a, CharacterControl b) => {
				return pri.HighState ? b.CharaParam.defense_ - a.CharaParam.defense_ : a.CharaParam.defense_ - b.CharaParam.defense_;
			});
			int max_defense = target_list [0].CharaParam.defense_;
			result = target_list.FindAll ((CharacterControl t) => t.CharaParam.defense_ == max_defense);
			break;
		case TargetPriorityState.ATTRIBUTE:
			foreach( CharacterControl character in target_list ){
				if( state_maanger_.attribute_determination.GetAdvantage( attacker_param.kind_, attacker_param.attribute_attack_, character.CharaParam ) == AttributeAdvantage.Advantageous ){
					result.Add( character );
				}
			}
			if( result.Count == 0 ){
				foreach( CharacterControl character in target_list ){
					if( state_maanger_.attribute_determination.GetAdvantage( attacker_param.kind_, attacker_param.attribute_attack_, character.CharaParam ) == AttributeAdvantage.normal ){
						result.Add( character );
					}
				}
			}
			//有利属性なし
			if( result.Count == 0 ){
				// Here result is the caller's list object itself, so the shuffle below reorders
				// the caller's list.
				result = target_list;
			}

			//シャッフル
			int max = result.Count;
			// Swaps each position with a randomly drawn position.
			for(int i = 0; i < max;i++){
				int random = BattleRandom.Range(0,max);
				CharacterControl temp_control = result[i];
				result[i] = result[random];
				result[random] = temp_control;
			}
			return result;
		default:
			// result becomes the caller's own list, so the Clear below empties the list passed in.
			result = target_list;
			break;
		}
		CharacterControl get_character = result[BattleRandom.Range(0,result.Count)];
		result.Clear();
		result.Add(get_character);
		return result;
	}

	/// <summary>
	/// Decides whether a skill may enter the NormalAiSetTargetSkill draw. Damage and Normal skills
	/// always can, Efficacy skills depend on targets, and KizunaAttack depends on the gauge. Any
	/// other kind stays false.
	/// </summary>
	private bool SkillAvailable( CharacterControl atack_chara, MotionParamClass param ){
		List<CharacterControl> target_list = state_maanger_.GetAliveForceList( atack_chara, param.attackTarget );
		bool use_flag = false;//使用するかしないか
		switch( param.skillKind ){
		case SkillKind.Efficacy://効果のみのスキル
			if( param.CheckHealingSkill ){
				//復活を持っているならば判定を変更
				if( param.CheckResurrectionSkill ){
					// Resurrection is allowed when at least one dead character matches the attack
					// data's target kind.
					List<CharacterControl> dead_list = state_maanger_.GetDeadForceList( atack_chara, param.attack_data.attackTarget);
					if( dead_list.Count > 0 ){
						use_flag = true;
					}
				}else{
					//一人でも使用可能キャラがいたらスキルが使用できるようにする
					foreach(var target in target_list){
						if(HealingCheck( atack_chara, target, param )){
							use_flag = true;
						}
					}
				}
			}else{
				//強化や、弱体はターゲットが現在の状態を許容する限り何度でも使用する
				use_flag = CheckEfficacyUsed( target_list, param );
			}
			break;
		case SkillKind.KizunaAttack:
			use_flag=SelectKizunaDamageSkill();
			break;
		case SkillKind.Damage://通常のダメージスキルはいつでも使える
			use_flag = true;
			break;
		case SkillKind.Normal://状態異常付加スキル//
			use_flag = true;
			break;
		}
		return use_flag;
	}

	//絆ゲージが０より大きければ絆攻撃を使用可能にする
	private bool SelectKizunaDamageSkill(){
		//絆ゲージが0以下の場合は絆攻撃は使えない
		if(state_maanger_.battle_main.ui_control.kizuna_gauge_controller.GetKizunaGaugeNum()<=0){
			return false;
		}else{
			return true;
		}
	}

	//敵がまだ状態異常を受けてない場合、その状態を含む強化、弱体スキル、状態異常付加スキルは使う
	private bool CheckEfficacyUsed(List<CharacterControl> target_list, MotionParamClass current_select_skill){
		//使用可能なスキルが状態異常付加スキルの場合
		foreach(BattleParam.ConditionParam condition in current_select_skill.attack_data.conditionParam){
			//付加させる場合
			if(condition.use_purpose == UsePurposeType.Add){
				//敵が既に状態異常を受けているか調べる
				foreach(CharacterControl target in target_list){
					if(!target.CheckCondition(condition.condition_id)){
						return true;
					}
				}
				//除去する場合
			}else if(condition.use_purpose == UsePurposeType.Remove){
				//敵が状態異常にかかっているか調べる
				foreach(CharacterControl target in target_list){
					if(target.CheckCondition(condition.condition_id)){
						return true;
					}
				}
			}
		}
		return false;
	}
	//スキルを実行するかの判定
	private bool HealingCheck( CharacterControl action_character, CharacterControl target_character, MotionParamClass param )
	{
		int healing_point = 0;
		healing_point = GetHealingPoint( action_character, target_character, param );
		//対象のHPが最大HPの6割を割っているなら回復を行う
		if(target_character.CharaParam.hp_ < target_character.CharaParam.max_hp_*0.6f)
		{
			return true;
		}
		//回復量が (最大HP-現在のHP)*1.67 未満なら実行して良い
		if(healing_point < (target_character.CharaParam.max_hp_ - target_character.CharaParam.hp_)*1.67f){
			return true;
		}
		return false;
	}
	
	//HPの回復量を取得
	private int GetHealingPoint( CharacterControl attack_chara, CharacterControl target_chara, MotionParamClass param )
	{
		int healing_point = 0;
		//回復手段に応じて判定変更
   	    HP_EFFECT_TYPE hp_effect_type = param.attack_data.hp_effect_type_;
		if( hp_effect_type == HP_EFFECT_TYPE.kFIXED_HITPOINT ){
			// ヒットポイントで固定のテキストがある。
			healing_point = GameSystem.instance.battle_calculation_system.recovery_caluclation.GetRecoveryHP( target_chara, param.Healing_Hp );
		}else if( hp_effect_type == HP_EFFECT_TYPE.kFIXED_STATUS ){
			// ステータスから固定値の割合回復テキスト。
			healing_point = GameSystem.instance.battle_calculation_system.recovery_caluclation.GetRecoveryHP( attack_chara, target_chara,param.UseSkillParam()[(int)StatusType.hp], param.Healing_Hp );
		}
		return healing_point;
	}

	/// <summary>
	/// Scoring record for one candidate skill with its target group, filled by GetSkillPriority and
	/// summed up in CharacterAiSetTargetSkill.
	/// </summary>
	[Serializable]private class SkillPriority{
		public float priority;
		public MotionParamClass skill;
		public List<CharacterControl> target_list = new List<CharacterControl>();
		public List<DamageController.Damage_list_param> damage_list = new List<DamageController.Damage_list_param>();
		public List<DamageData> current_damage_data_list = new List<DamageData>();
		/// <summary>
		/// hp_rate_dic holds each target's expected HP ratio after the simulated action.
		/// bef_hp_rate_dic holds the pre-heal ratio and is filled only for healing skills.
		/// </summary>
		public Dictionary<CharacterControl,float> hp_rate_dic = new Dictionary<CharacterControl, float>();
		public Dictionary<CharacterControl,float> bef_hp_rate_dic = new Dictionary<CharacterControl, float>();
	}

}
