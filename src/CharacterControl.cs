/*
 * Runs one battle character, player side or enemy side, on top of its CharacterParam: healing,
 * adding, ticking and removing conditions, starting attacks, aiming, and the death and revival
 * presentation. Nearly every method reaches the battle through manager_, so Awake must have run
 * and Init must have been called before the other members are used. Conditions live in
 * condition_list_. Looping effects are kept in spwan_effect_transforms under the same
 * ConditionKind keys, so removals from the list are followed by RemoveConditionLoopEffect or
 * LoopEffectDelete. Most list changes end with HPGauge.SetBuffIcon, so InstantHPGauge must have
 * created the gauge first. Dead hands the character to manager_.DeadCharacter, and SetRebirth
 * moves it from the manager's dead list back to its live list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BattleParam;
using AI;
using AbnormalCondition;

/// <summary>
/// Anchor used when placing effects on the model. GetBuffEffectTransform and SetLoopEffect map head
/// and center to bones, with fixed heights as fallbacks; foot falls through to the effect parent
/// with no added height.
/// </summary>
public enum effect_base_position
{
	head,
	center,
	foot
}

/// <summary>
/// Awake fills ctrlTransform and speed_ctrl_, and the CharaParam setter writes SPEED through
/// speed_ctrl_, so CharaParam must not be assigned before Awake has run.
/// </summary>
public class CharacterControl : MonoBehaviour
{
	//絆メイン
	public bool se_active;
	/// <summary>
	/// Chooses which bond attack KizunaAttackParam returns: main_kizuna_attack_param when true,
	/// kizuna_attack_param when false.
	/// </summary>
	public bool unison_attack_main_;
	//プレイヤーエネミーを問わない番号
	public int player_number = -1;
	//フォーメーション番号
	public int pos_number = -1;

	/// <summary>
	/// GetRenderer collects the renderers below this root once, and SetBodyColor tints them.
	/// </summary>
	[SerializeField]
	public Transform model_root_ = null;
	[SerializeField]
	public Transform arrowAnchor = null;

	//愚太郎変身状態
	public bool passive_now;
	/// <summary>
	/// Backing field for CharaParam; assigning through the property also copies speed_ into SPEED.
	/// </summary>
	[SerializeField]
	BattleParam.CharacterParam chara_param = null;
	[SerializeField]
	GutsFlagsKind guts_flags = GutsFlagsKind.NON;
	/// <summary>
	/// live_body_game_object and dead_body_game_object are switched as a pair by SetDeadBodyActive,
	/// so exactly one of them is active after each call.
	/// </summary>
	[SerializeField]
	GameObject live_body_game_object = null;
	[SerializeField]
	GameObject dead_body_game_object = null;
	/// <summary>
	/// Its effect_parent is the origin and parent for one-shot effects and the fallback parent for
	/// loop effects. Init aims it at the battle camera, and PlayerDespawn detaches it again.
	/// </summary>
	[SerializeField]
	CameraAngleChaser camera_chaser_effect_ = null;
	/// <summary>
	/// Its effect_parent is only handed to SetRareBoxEffect when a drop box appears.
	/// </summary>
	[SerializeField]
	CameraAngleChaser camera_chaser_control_ = null;
	//リソースマネージャー
	public CharacterResourcesManager resources_manager_ = null;
	public DropModelControl drop_model_control = null;
	//モデルの向き
	[System.NonSerialized]
	public Vector3 ctrlInitAngle = Vector3.zero;
	/// <summary>
	/// AimTarget writes this back to the model's local rotation before turning ctrlTransform, so
	/// aiming always starts from the same model pose.
	/// </summary>
	[System.NonSerialized]
	public Vector3 modeleAngle = new Vector3(0.0f, 180f, 0.0f);

	/// <summary>
	/// Created in Awake with instance_ pointing back here; SPEED reads and writes through it.
	/// </summary>
	public TimeLineController.CharacterSpeedControl speed_ctrl_;

	public ConditionKind turn_skip_condition_ = ConditionKind.kNONE;

	//行動リクエスト
	[System.Serializable]
	public class RequestAction
	{
		public int request_action_id;
		public int residual_turn;
	}
	public List<RequestAction> request_action = new List<RequestAction>();

	//バトルステートマネージャー
	private BattleStateManager manager_ = null;

	/// <summary>
	/// Empty anchor that InstantHPGauge creates under the shadow object. Its local y is
	/// CharacterHeight, and Healing passes it to the damage sprite manager as the popup position.
	/// </summary>
	public Transform tf_HpGauge_ { get; set; }
	public MotionParamClass SelectSkill { get; set; }
	public MotionParamClass SelectChargeSkill { get; set; }
	public Transform ctrlTransform { get; set; }
	public HPGaugeControl HPGauge { get; set; }
	//フィーバーオーラ
	public Transform aura_Root { get; set; }

	//継続効果
	List<BuffParameter> condition_list_ = new List<BuffParameter>();

	/// <summary>
	/// Hands out the live list object itself, so callers that edit it change this character's
	/// conditions directly.
	/// </summary>
	public List<BuffParameter> ConditionList
	{
		get { return condition_list_; }
		set { condition_list_ = value; }
	}

	//モデルモーション
	private BattleModelMotionControl modelMotion;
	//行動順指針
	public OrderControl order_control;

	private System.Action end_event_;

	public BattleStateManager GetManager { get { return manager_; } }
	//モデルレンダラーリスト
	bool renderer_list_get = false;
	/// <summary>
	/// Filled once by GetRenderer; renderer_list_get records that the scan has already happened.
	/// </summary>
	List<Renderer> renderer_list = new List<Renderer>();

	//生成エフェクトリスト
	Dictionary<ConditionKind, Transform> spwan_effect_transforms = new Dictionary<ConditionKind, Transform>();
	
	//アタックステート
	public AttackStateControl attack_state{ get; set; }    

	public CharacterControl targetCtrl { get; set; }
	/// <summary>
	/// The setter keeps speed in sync with the data. For example, a param with speed_ 120 leaves
	/// SPEED at 120 until TurnEnd or another assignment changes it.
	/// </summary>
	public CharacterParam CharaParam
	{
		get
		{
			return chara_param;
		}
		set
		{
			chara_param = value;
			SPEED = chara_param.speed_;
		}
	}
	//ガッツ系フラグ
	public GutsFlagsKind GutsFlags
	{
		get
		{
			return guts_flags;
		}
		set
		{
			guts_flags = value;
		}
	}
	/// <summary>
	/// The pinch threshold is pinch_hp_ percent of max_hp_, computed in float. For example, max_hp_
	/// 2000 with pinch_hp_ 25 gives 500: hp_ 500 returns true and hp_ 501 returns false.
	/// </summary>
	public bool PinchHpCheck()
	{
		var pinch_hp = CharaParam.max_hp_ * ( (float)CharaParam.pinch_hp_ / 100.0f);
		if (CharaParam.hp_ <= pinch_hp)
		{
			return true;
		}
		return false;
	}
	public BattleModelMotionControl BattleMotion
	{
		get
		{
			return modelMotion;
		}
		set
		{
			modelMotion = value;
		}
	}
	/// <summary>
	/// Looked up from the battle data system on every access rather than cached. TurnEnd's
	/// decrement therefore lands on whatever object GetBattleParameter returns for chara_param.
	/// </summary>
	public MotionParamClass AttackParam
	{
		get
		{
			return GameSystem.instance.data_system.battle_data_system.GetBattleParameter(chara_param).attack_param;
		}
	}
	/// <summary>
	/// Same lookup as AttackParam; unison_attack_main_ picks the main bond variant or the ordinary
	/// one.
	/// </summary>
	public MotionParamClass KizunaAttackParam
	{
		get
		{
			return unison_attack_main_ ? GameSystem.instance.data_system.battle_data_system.GetBattleParameter(chara_param).main_kizuna_attack_param : GameSystem.instance.data_system.battle_data_system.GetBattleParameter(chara_param).kizuna_attack_param;
		}
	}
	//スキルパラメータリスト
	public List<MotionParamClass> SkillParamList
	{
		get
		{
			return GameSystem.instance.data_system.battle_data_system.GetBattleParameter(chara_param).skill_list;
		}
	}
	public PassiveActionSkillMotionParam PassiveAction
	{
		get
		{
			return GameSystem.instance.data_system.battle_data_system.GetBattleParameter(chara_param).passive_param;
		}
	}
	//モデルID
	public int CharacterModelID
	{
		get
		{
			return CharaParam.CharacterModelID;
		}
	}
	//キャラクター勢力
	public CharacterKind KIND
	{
		get
		{
			return CharaParam.kind_;
		}
	}
	public bool CheckHumanModel
	{
		get
		{
			return CharaParam.CheckHumanModel;
		}
	}

	//素早さ
	public int SPEED
	{
		get
		{
			return speed_ctrl_.SPEED;
		}
		set
		{
			speed_ctrl_.SPEED = value;
		}
	}
	//キャラ勢力判定
	public bool CheckSameForceCharacterKind(CharacterKind target_kind)
	{
		// Splits kinds at kFriend. Every kind whose enum value is at or below kFriend is one side,
		// and every kind above it is the other; the result is true when this character and
		// target_kind fall on the same side.
		if (KIND <= CharacterKind.kFriend)
		{
			if (target_kind <= CharacterKind.kFriend)
				return true;
			return false;
		}
		if (target_kind > CharacterKind.kFriend)
			return true;
		return false;
	}
	//プレイヤーかどうか
	public bool CheckPlayer()
	{
		return CharaParam.CheckPlayer();
	}

	/// <summary>
	/// Waits delay seconds, then shows the hit text sprite with kNONE only for non-automatic heals,
	/// and only when a buff name sprite manager exists. After that it applies the heal through
	/// Healing.
	/// </summary>
	public IEnumerator HealingCoroutines(int healing_hp_, bool auto_healing_flag, bool invalid_flag, float delay = 0f)
	{
		yield return new WaitForSeconds(delay);
		if(manager_.battle_main.ui_control.buff_name_sprite_manager != null && auto_healing_flag == false)
		{
			manager_.battle_main.ui_control.buff_name_sprite_manager.SetTextSprite(this, ConditionKind.kNONE, UsePurposeType.Non, BuffDebuffDetection.HIT, 0, delay);
		}
		Healing(healing_hp_, auto_healing_flag, invalid_flag);
	}
	/// <summary>
	/// Plays the heal sound only when se_active is set, which Init clears. It chooses the auto-heal
	/// or normal heal effect and shows it at the body center for 2 seconds.
	/// </summary>
	public void Healing(int healing_hp_,bool auto_healing_flag, bool invalid_flag)
	{
		if (se_active)
		{
			GameSystem.instance.sound_ctrl.PlaySE("se_bt_0006");
		}


		GameObject eff_game = null;
		if (auto_healing_flag)
		{
			eff_game = manager_.battle_effect.effects_.eff_auto_healing;
		}
		else
		{
			eff_game = manager_.battle_effect.effects_.eff_healing;
		}
		DisplayEffect(eff_game, effect_base_position.center, 2.0f);
		//実際に表示するヒーリング値を求める
		int fixed_heal_value = GetFixedHealingValue(healing_hp_);
		
		// The popup gets the requested amount, while HP rises by the capped amount. For example,
		// with max 1000, hp 900 and a heal of 300, the popup shows 300 and hp becomes 1000.
		manager_.battle_main.ui_control.damage_sprite_manager.SetDamage(tf_HpGauge_,
																	healing_hp_,
																	AttributeAdvantage.Healing,
																	invalid_flag,
																	false);

		// Adding the capped value keeps hp_ at or under max_hp_ when it started there. The gauge
		// is then set to the new value.
		chara_param.hp_ += fixed_heal_value;
		HPGauge.SetHP(chara_param.hp_);
	}
	/// <summary>
	/// Caps a heal at the missing HP. For example, max 1000, hp 950 and a request of 200 give 50,
	/// while a request of 30 is returned unchanged.
	/// </summary>
	public int GetFixedHealingValue(int healing_hp_)
	{
		int fixed_heal_value = healing_hp_;
		if (CharaParam.max_hp_ < chara_param.hp_ + fixed_heal_value)
		{
			fixed_heal_value = CharaParam.max_hp_ - CharaParam.hp_;
		}

		return fixed_heal_value;
	}

	/// <summary>
	/// Waits delay seconds, plays a guard sound when se_active is set, then shows the effect for
	/// DisplayEffect's default 1 second.
	/// </summary>
	public IEnumerator StartDisplayEffectCoroutines(GameObject effect_object, effect_base_position effect_position, float delay = 0f)
	{
		yield return new WaitForSeconds(delay);
		if (se_active)
		{
			GameSystem.instance.sound_ctrl.PlaySE("se_bt_sub_debuff_guard_0001");
		}
		DisplayEffect(effect_object, effect_position);
	}
	/// <summary>
	/// Spawns the effect at the requested body height and at once schedules its despawn after
	/// residence_time seconds (1.0 by default), so the caller never holds the transform.
	/// </summary>
	void DisplayEffect(GameObject effect_object, effect_base_position effect_position, float residence_time = 1.0f)
	{
		//エフェクト生成
		Transform effect = GetBuffEffectTransform(effect_object, effect_position);
		//エフェクト解除
		manager_.battle_effect.DespawnEffect(effect, residence_time);
	}

	/// <summary>
	/// Spawns the effect at the camera-facing effect parent, parents it there with zero rotation,
	/// then raises it by an offset. center adds the Spine bone's world y, or 1.2 without that bone.
	/// head adds the Chest bone's world y on human models and 2.0 otherwise. foot adds nothing. For
	/// example, a parent at y 0 and a spine at world y 1.05 put the effect at 1.05.
	/// </summary>
	Transform GetBuffEffectTransform(GameObject effect_object, effect_base_position effect_position)
	{
		Transform effect = manager_.battle_effect.SpawnEffect(effect_object, true);
		effect.position = camera_chaser_effect_.effect_parent.position;
		effect.parent = camera_chaser_effect_.effect_parent;
		effect.localEulerAngles = Vector3.zero;

		Transform ctrl_trasform;

		float offset = 0.0f;
		if (effect_position == effect_base_position.center)
		{
			ctrl_trasform = Utility.GetChildTrans(modelMotion.modelTransform, "Spine");
			if (ctrl_trasform != null)
			{
				offset = ctrl_trasform.position.y;
			}
			else
				offset = 1.2f;
		}
		else if (effect_position == effect_base_position.head)
		{
			if (CheckHumanModel)
			{
				offset = Utility.GetChildTrans(modelMotion.modelTransform, "Chest").position.y;
			}
			else
				offset = 2.0f;
		}

		Vector3 pos = effect.position;
		pos.y = pos.y + offset;
		effect.position = pos;

		return effect;
	}

	//Make it possible to change the timing of when the effect is displayed and when the buff becomes effective from the outside. And when multiple buffs are given to one enemy at the same time, they can be given with some time difference.
	public void AddBuff(BuffParameter buff_param, bool self_buff, float delay = 0.0f, bool auto_buff = false)
	{
		// With delay 0 or less the coroutine body has no yield before its end, so StartCoroutine
		// runs it to completion and the buff is already in condition_list_ when AddBuff returns. A
		// positive delay defers all of it.
		StartCoroutine(AddBuffCoroutines(buff_param, self_buff, delay, auto_buff));
	}

	/// <summary>
	/// Presence is checked at call time, not after the delay; a kind that is absent now starts no
	/// removal coroutine and shows no text.
	/// </summary>
	public void RemoveBuff(ConditionKind condition_kind, float delay = 0f)
	{
		if (CheckCondition(condition_kind))
		{
			StartCoroutine(StartRemoveTargetbuffCoroutine(condition_kind, delay));
		}
	}

	/// <summary>
	/// Re-creates the loop effect for a kind when the effect table marks it as looping.
	/// SetLoopEffect ignores kinds that already have an entry, so repeated calls never stack
	/// effects.
	/// </summary>
	public void DisplayLoopEffect(ConditionKind add_buff)
	{
		if (manager_.battle_effect.effects_.GetBattleeffectParamDictionary().ContainsKey(add_buff))
		{
			BattleEffectParam eff_param = manager_.battle_effect.effects_.GetBattleeffectParamDictionary()[add_buff];

			//荷重付与の時だけエフェクトを消す
			if (eff_param.effect_loop_)
			{
				//生成したエフェクトがDespawnされないようにListに登録しておく
				SetLoopEffect(eff_param.effect_gameobject_loop, add_buff, eff_param.effect_position);
			}
		}
	}


	/// <summary>
	/// Keeps at most one loop effect per ConditionKind, because the key check skips kinds already
	/// registered. A registered effect stays until RemoveConditionLoopEffect, LoopEffectDelete or
	/// Dead despawns it, and a null prefab registers nothing.
	/// </summary>
	void SetLoopEffect(GameObject effect_gameobject_loop, ConditionKind add_buff, effect_base_position effect_position)
	{
		//生成したエフェクトがDespawnされないようにListに登録しておく
		if (effect_gameobject_loop != null && spwan_effect_transforms.ContainsKey(add_buff) == false)
		{
			Transform Self_transform = manager_.battle_effect.SpawnEffect(effect_gameobject_loop, true);
			if (effect_position == effect_base_position.head)
			{

				Transform Head_Bone = Utility.GetChildTransContainsName(modelMotion.modelTransform, "Head");
				if (Head_Bone != null)
				{
					Self_transform.parent = Head_Bone;
					if (CheckHumanModel)
					{
						//人型の場合のオフセット
						Self_transform.localPosition = Vector3.up * 0.3f;
					}
					else
					{
						// Non-human models get a higher and further-back offset from the head bone
						// than human ones.
						Self_transform.localPosition = new Vector3(0, 0.5f, -0.3f);
					}
				}
				else
				{
					// Without a head bone the effect falls back to the effect parent at a fixed
					// height of 1.6.
					Self_transform.parent = camera_chaser_effect_.effect_parent;
					Self_transform.localPosition = new Vector3(0, 1.6f, -0.3f);
				}
			}
			else if (effect_position == effect_base_position.center)
			{
				Transform spine_bone = Utility.GetChildTrans(modelMotion.modelTransform, "Spine");
				if (spine_bone != null)
				{
					Self_transform.parent = spine_bone;
					Self_transform.localPosition = new Vector3(0, 0, -0.5f);
				}
				else
				{
					Self_transform.parent = camera_chaser_effect_.effect_parent;
					Self_transform.localPosition = new Vector3(0, 1.2f, -0.5f);
				}
			}
			else
			{
				// foot, and any other value, sits at the effect parent's height, pushed back by
				// 0.5.
				Self_transform.parent = camera_chaser_effect_.effect_parent;
				Self_transform.localPosition = new Vector3(0, 0, -0.5f);
			}

			// Rotation and scale are reset after parenting, so the effect takes the bone's
			// orientation and scale instead of its spawn values.
			Self_transform.localEulerAngles = Vector3.zero;
			Self_transform.localScale = Vector3.one;
			spwan_effect_transforms.Add(add_buff, Self_transform);
		}
	}
	/// <summary>
	/// Order matters here: optional wait, bail out if dead, voice, effect and sound, wait-time
	/// shift, the death branch, then turn adjustment and insertion. A character that dies during
	/// the delay gets nothing.
	/// </summary>
	IEnumerator AddBuffCoroutines(BuffParameter buff_param, bool self_buff, float delay, bool auto_buff)
	{
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}

		//required dafault
		if (chara_param.dead)
		{
			yield break;
		}

		//Voice check
		if (CheckHumanModel && GetManager.passive_now == false && self_buff == false && se_active && auto_buff == false)
		{
			// The model ID is formatted to four digits, so 23 becomes "0023".
			var talk_character_id = CharaParam.CharacterModelID.ToString("D4");
			switch (GetManager.battle_main.battle_system_control.condition_manager_.CheckTypeBuffDebuff(buff_param.Condition_Mark))
			{
				case BuffDeBuffType.BUFF:
					GameSystem.instance.data_system.battle_data_system.voice_manager.Play(
						BattleVoiceManager.SOUNDTYPE.BUFF, talk_character_id, false);
					break;
				case BuffDeBuffType.DEBUFF:
					GameSystem.instance.data_system.battle_data_system.voice_manager.Play(
						BattleVoiceManager.SOUNDTYPE.DEBUFF, talk_character_id, false);
					break;
				default:
					break;
			}
		}

		// Only kinds present in the effect table get a sound and visuals; other kinds are added
		// silently.
		if (manager_.battle_effect.effects_.GetBattleeffectParamDictionary().ContainsKey(buff_param.Condition_Mark))
		{
			BattleEffectParam eff_param = manager_.battle_effect.effects_.GetBattleeffectParamDictionary()[buff_param.Condition_Mark];

			if (se_active)
			{
				GameSystem.instance.sound_ctrl.PlaySE(eff_param.se_name_);
			}

			if (eff_param.effect_gameobject_ != null)
			{
				//生成エフェクトを自身に付ける場合
				DisplayEffect(eff_param.effect_gameobject_, eff_param.effect_position);
			}
			//荷重付与の時だけエフェクトを消す
			if (eff_param.effect_loop_)
			{
				//生成したエフェクトがDespawnされないようにListに登録しておく
				SetLoopEffect(eff_param.effect_gameobject_loop, buff_param.Condition_Mark, eff_param.effect_position);
			}
		}

		// Wait-time conditions shift this character on the timeline by a signed amount. For
		// example, kWAIT_TIME_DOWN with power 3 passes -3, and the order icons are then redrawn.
		if (buff_param.Condition_Mark == ConditionKind.kWAIT_TIME_UP || buff_param.Condition_Mark == ConditionKind.kWAIT_TIME_DOWN)
		{
			int wait_time_coefficient = buff_param.Condition_Power;
			if (buff_param.Condition_Mark == ConditionKind.kWAIT_TIME_DOWN)
			{
				wait_time_coefficient *= -1;
			}

			manager_.battle_main.battle_system_control.time_line_controller.SetWaitTimeShift(this, wait_time_coefficient);
			manager_.battle_main.ui_control.order_icon_maanager.UpdateIcon(this);
		}

		//死亡付与なら死亡処理を行い、状態異常追加処理を抜ける
		if (buff_param.Condition_Mark == ConditionKind.kDEAD)
		{
			Dead();
			yield break;
		}

		//UI
		var conditionManager = manager_.battle_main.battle_system_control.condition_manager_;

		// The add rule is fetched before the turn count is adjusted; it depends only on this
		// character and the kind.
		ConditionAddType overwrite_flag = conditionManager.CheckRejectAddCondition(this, buff_param.Condition_Mark);

		// Only kinds with an integer value below 10000 are shortened by allied resist abilities.
		if ((int)buff_param.Condition_Mark < 10000)
		{
			buff_param.BuffTurn -= CheckTurnResistAutoSkill(buff_param.Condition_Mark);
		}

		// Self buffs get one extra turn.
		if (self_buff)
		{
			buff_param.BuffTurn += 1;
		}

		// Every stored buff lasts at least one turn. For example, 3 turns minus 4 of resist gives
		// -1, a self buff raises that to 0, and the clamp makes it 1.
		if (buff_param.BuffTurn < 1)
		{
			buff_param.BuffTurn = 1;
		}

		// DUPLICATE_ADD appends even when the kind is present. NEW_ADD first removes every entry
		// of the kind, without the remove effect, then appends. NOT_ADD appends only if the kind
		// is absent. Any other value stores nothing.
		switch (overwrite_flag)
		{
			case ConditionAddType.DUPLICATE_ADD:
				condition_list_.Add(buff_param);
				break;
			case ConditionAddType.NEW_ADD:
				RemoveTargetbuff(buff_param.Condition_Mark, false);
				condition_list_.Add(buff_param);
				break;
			case ConditionAddType.NOT_ADD:
				var isCondition = condition_list_.Exists(x => x.Condition_Mark == buff_param.Condition_Mark);
				if (!isCondition)
				{
					condition_list_.Add(buff_param);
				}
				break;
			default:
				break;
		}

		//ビジュアル更新
		HPGauge.SetBuffIcon();
		yield break;
	}

	public void UpdateBuffCondition()
	{
		HPGauge.SetBuffIcon();
	}

	/// <summary>
	/// The old list object is emptied before the reference is replaced, so anything still holding
	/// it through ConditionList sees it empty.
	/// </summary>
	public void SetConditionlist(List<BuffParameter> new_conditionlist)
	{
		condition_list_.Clear();
		condition_list_ = new_conditionlist;
	}

	//耐性のオートスキル効果を確認し、ターン数を減らす
	int CheckTurnResistAutoSkill(ConditionKind condition)
	{
		// Sums turn reductions from abilities of every character on this character's side, this
		// one included when GetForceList returns it.
		int ability_turn_correction_value = 0;

		AbilityController ability_cont = GameSystem.instance.data_system.battle_data_system.ability_control;
		// The ability kind is 90000 plus the condition's enum value; a condition with value 12
		// looks for kind 90012.
		int ability_kind = 90000 + (int)condition;

		List<CharacterControl> add_chara_list = manager_.GetForceList(this, MotionTarget.CurrentSide);

		foreach (CharacterControl pos_chara_ctrl in add_chara_list)
		{
			// dictionary_index and auto_skill_index track positions so each ability's level-up
			// power is read from the parallel ability_lvup_param_list entry.
			int dictionary_index = 0;
			foreach (DictionaryAbility dic in pos_chara_ctrl.CharaParam.ability_list)
			{
				int auto_skill_index = 0;
				foreach (AbilityData ability_data in dic.ability_list)
				{
					if (ability_data.kind == ability_kind)
					{
						//効果の発動条件を確認する
						if (ability_cont.CheckAbilityTargetType
							(
							CharaParam,
							pos_chara_ctrl.CharaParam,
							dic,
							AbilityController.TriggerType.kNormal,
							null
							)
						)
						{
							// Each matching ability whose target check passes adds its base value
							// plus its level-up power. For example, two allies each with 1 + 1
							// reduce the turns by 4.
							ability_turn_correction_value += ability_data.value + pos_chara_ctrl.CharaParam.ability_lvup_param_list[dictionary_index].auto_skill_condition_power[auto_skill_index];
						}
					}
					// Advanced for every ability, matching or not, to stay aligned with
					// auto_skill_condition_power.
					auto_skill_index += 1;
				}

				dictionary_index += 1;
			}
		}

		return ability_turn_correction_value;
	}

	/// <summary>
	/// Does nothing when no aura root has been assigned.
	/// </summary>
	public void SetFerverAura(bool active)
	{
		if (aura_Root != null)
		{
			aura_Root.gameObject.SetActive(active);
		}
	}

	/// <summary>
	/// Walks backwards so RemoveAt never skips the element shifted into the freed slot. Loop
	/// effects are left registered; the next UpdateBuffTurn's LoopEffectDelete despawns those whose
	/// kind is gone.
	/// </summary>
	public void BuffDebuffAllRemove(BuffDeBuffType remove_type)
	{
		for (int i = condition_list_.Count - 1; i >= 0; i--)
		{
			if (manager_.battle_main.battle_system_control.condition_manager_.CheckTypeBuffDebuff(condition_list_[i].Condition_Mark) == remove_type)
			{
				condition_list_.RemoveAt(i);
			}
		}

		HPGauge.SetBuffIcon();
	}

	/// <summary>
	/// Waits only for a positive delay, shows the removal text when the sprite manager exists, then
	/// removes every entry of the kind and plays the remove effect.
	/// </summary>
	public IEnumerator StartRemoveTargetbuffCoroutine(ConditionKind target_buff, float delay = 0f)
	{
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}

		if (manager_.battle_main.ui_control.buff_name_sprite_manager != null)
		{
			manager_.battle_main.ui_control.buff_name_sprite_manager.SetTextSprite(this, target_buff, UsePurposeType.Remove, BuffDebuffDetection.HIT, 0, delay);
		}

		RemoveTargetbuff(target_buff);
	}

	/// <summary>
	/// Expands a group kind into concrete kinds through the condition manager. Any target outside
	/// the three group cases leaves the list empty, so only the removal text appears.
	/// </summary>
	public IEnumerator StartRemoveTargetAllConditionCoroutine(ConditionKind target_buff, float delay = 0f)
	{
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}

		if (manager_.battle_main.ui_control.buff_name_sprite_manager != null)
		{
			manager_.battle_main.ui_control.buff_name_sprite_manager.SetTextSprite(this, target_buff, UsePurposeType.Remove, BuffDebuffDetection.HIT, 0, delay);
		}

		List<ConditionKind> remove_condition_list = new List<ConditionKind>();

		switch (target_buff)
		{

			case ConditionKind.kALL_BUFF:
				remove_condition_list = manager_.battle_main.battle_system_control.condition_manager_.GetAllTypeConditionList(ConditionKind.kALL_BUFF, BuffDeBuffType.BUFF);
				break;
			case ConditionKind.kALL_DEBUFF:
				remove_condition_list = manager_.battle_main.battle_system_control.condition_manager_.GetAllTypeConditionList(ConditionKind.kALL_DEBUFF, BuffDeBuffType.DEBUFF);
				break;
			case ConditionKind.kALL_BUFF_DEBUFF:
				remove_condition_list = manager_.battle_main.battle_system_control.condition_manager_.GetAllTypeConditionList(ConditionKind.kALL_BUFF, BuffDeBuffType.BUFF);
				remove_condition_list.AddRange(manager_.battle_main.battle_system_control.condition_manager_.GetAllTypeConditionList(ConditionKind.kALL_BUFF, BuffDeBuffType.DEBUFF));
				break;
		}

		// Only the first removal plays the remove effect, so a batch shows one effect however many
		// kinds it clears.
		for (int i = 0; i < remove_condition_list.Count; i++)
		{
			bool effect_flag = false;
			if (i == 0)
			{
				effect_flag = true;
			}

			RemoveTargetbuff(remove_condition_list[i], effect_flag);
		}
	}

	/// <summary>
	/// Removes every entry of target_buff; i-- makes the loop re-read the element that shifts down.
	/// For example, [A,B,A] with target A ends as [B]. The remove effect plays when add_effect is
	/// set, even if nothing matched.
	/// </summary>
	public void RemoveTargetbuff(ConditionKind target_buff, bool add_effect = true)
	{
		//付与中の状態異常一覧から該当の状態異常を削除
		for (int i = 0; i < condition_list_.Count; i++)
		{
			if (condition_list_[i].Condition_Mark == target_buff)
			{
				RemoveConditionLoopEffect(target_buff);

				condition_list_.RemoveAt(i);

				i--;
				if (condition_list_.Count < i)
				{
					break;
				}
			}
		}

		if (add_effect)
		{
			DisplayEffect(manager_.battle_effect.effects_.eff_buff_remove, effect_base_position.center);
		}

		HPGauge.SetBuffIcon();
	}

	/// <summary>
	/// Renderer.materials hands back per-renderer material instances, so the "_MainColor" tint
	/// affects this character only.
	/// </summary>
	public void SetBodyColor(Color col)
	{
		GetRenderer();

		foreach (Renderer renderer in renderer_list)
		{
			foreach (Material material in renderer.materials)
			{
				material.SetColor("_MainColor", col);
			}
		}
	}
	//毎ターン処理
	public void TurnEnd()
	{
		// Restores SPEED to the base speed, which undoes per-turn speed changes, and lowers the
		// cast counters of the normal attack and every skill by one with no lower limit.
		// AttackStart sets a counter to skill_ai_use_cast_turn + 1, so 2 becomes 3 and reaches 0
		// after three TurnEnd calls.
		HPGauge.SetTargetCircleMarker(false);

		SPEED = chara_param.speed_;

		//詠唱している場合は１減らす
		AttackParam.current_skill_cast -= 1;
		foreach (var param in SkillParamList)
		{
			param.current_skill_cast -= 1;
		}
	}

	/// <summary>
	/// Human models only. DEAD is chosen when the damage controller flags death and no damage
	/// remains, then PINCH when HP is at or below the pinch line, otherwise DAMAGE.
	/// </summary>
	public void PlayDamageVoice()
	{
		if (CheckHumanModel)
		{
			var type = BattleVoiceManager.SOUNDTYPE.DAMAGE;
			if (manager_.battle_main.battle_system_control.damage_controller_.GetDeadFlag(this)
				&& manager_.battle_main.battle_system_control.damage_controller_.GetRemainingDamage(this) <= 0)
			{
				type = BattleVoiceManager.SOUNDTYPE.DEAD;
			}
			else if(PinchHpCheck())
			{
				type = BattleVoiceManager.SOUNDTYPE.PINCH;
			}
			else
			{
				type = BattleVoiceManager.SOUNDTYPE.DAMAGE;
			}

			// A type already playing is not restarted, though different types can overlap.
			if (play_damage_voice[type]) return;
			
			StartCoroutine(damage_voice(type));
		}
	}
	
	/// <summary>
	/// Holds exactly the three types PlayDamageVoice can choose; each is true while its voice
	/// coroutine runs.
	/// </summary>
	Dictionary<BattleVoiceManager.SOUNDTYPE, bool> play_damage_voice = new Dictionary<BattleVoiceManager.SOUNDTYPE, bool> { { BattleVoiceManager.SOUNDTYPE.DEAD, false }, { BattleVoiceManager.SOUNDTYPE.PINCH, false }, { BattleVoiceManager.SOUNDTYPE.DAMAGE, false } };
	/// <summary>
	/// Marks the type busy and passes the previous sound number recorded for this character, or -1
	/// if none, to the voice manager. It waits the type's delay_time, polls each frame until the
	/// voice stops, then frees the type.
	/// </summary>
	IEnumerator damage_voice(BattleVoiceManager.SOUNDTYPE damage_type)
	{
		play_damage_voice[damage_type] = true;
		
		var talk_character_id = CharaParam.CharacterModelID.ToString("D4");

		int remove_num = -1;
		if (GameSystem.instance.data_system.battle_data_system.voice_manager.before_soundnum.ContainsKey(talk_character_id))
		{
			remove_num = GameSystem.instance.data_system.battle_data_system.voice_manager.before_soundnum[talk_character_id];
		}
		var in_name = GameSystem.instance.data_system.battle_data_system.voice_manager.Play(damage_type, talk_character_id, false, remove_num);
		var count = 0;
		count++;
		// sound_type_list is indexed by the enum value minus one, so a type with value 3 reads
		// entry 2.
		float delay_time = GameSystem.instance.data_system.battle_data_system.voice_manager.sound_type_list[(int)damage_type - 1].delay_time;
		yield return new WaitForSeconds(delay_time);

		while (GameSystem.instance.data_system.battle_data_system.voice_manager.PlayVoiceNow(in_name))
		{
			count++;
			yield return null;
		}
		
		play_damage_voice[damage_type] = false;
	}

	//状態異常系統の毎ターン処理
	public void UpdateBuffTurn(DecrementType buff_type, bool turn_decrement = true)
	{
		// Only conditions whose ConditionParam decrement type equals buff_type lose a turn, and
		// turn_decrement false skips that loss. An entry already at 0 or below is removed either
		// way, so a matching entry at 1 drops to 0 and leaves in the same call. Kinds missing from
		// ConditionParamList never tick.
		for (int i = condition_list_.Count - 1; i >= 0; i--)
		{
			BuffParameter buff_param = condition_list_[i];

			//状態異常のターンを減らす
			if (manager_.battle_main.battle_system_control.condition_manager_.ConditionParamList.ContainsKey(buff_param.Condition_Mark))
			{
				ConditionParam cond_param = manager_.battle_main.battle_system_control.condition_manager_.ConditionParamList[buff_param.Condition_Mark];

				if (cond_param.m_decrement_type == buff_type)
				{
					if (buff_param.BuffTurn > 0)
					{
						if(turn_decrement)
						{
							buff_param.BuffTurn -= 1;
						}
						// The modified value is written back into the slot, so the change holds
						// whether BuffParameter is a class or a struct.
						condition_list_[i] = buff_param;
					}
				}
			}

			if (buff_param.BuffTurn <= 0)
			{
				condition_list_.RemoveAt(i);
			}
		}

		//ビジュアルを更新
		HPGauge.SetBuffIcon();

		// Runs after the removals, so loop effects whose kind no longer appears in the list are
		// despawned.
		LoopEffectDelete();
	}
	/// <summary>
	/// Copies the keys first, because RemoveConditionLoopEffect removes from the dictionary and a
	/// Dictionary cannot change while it is being enumerated.
	/// </summary>
	void LoopEffectDelete()
	{
		List<ConditionKind> keys_list = new List<ConditionKind>(spwan_effect_transforms.Keys);

		for (int i = keys_list.Count - 1; i >= 0; i--)
		{
			if (condition_list_.FindAll(item => item.Condition_Mark == keys_list[i]).Count == 0)
			{
				RemoveConditionLoopEffect(keys_list[i]);
			}
		}

	}
	/// <summary>
	/// Shield damage is absorbed by kSHIELD entries in list order, and the overflow of a broken
	/// shield carries to the next one. For example, shields of 100 and 80 hit for 130 leave one
	/// shield of 50. Damage of zero or less changes nothing, and overflow past the last shield is
	/// not returned.
	/// </summary>
	public void UpdateShieldPower(int shield_damage_)
	{
		int shield_damage = shield_damage_;
		if (shield_damage <= 0)
		{
			return;
		}

		for (int i = 0; i < condition_list_.Count; i++)
		{
			BuffParameter buff_param = condition_list_[i];
			if (condition_list_[i].Condition_Mark == ConditionKind.kSHIELD)
			{
				buff_param.Condition_Power -= shield_damage;
				if (buff_param.Condition_Power <= 0)
				{
					buff_param.BuffTurn = 0;
					condition_list_[i] = buff_param;

					// A shield driven to -30 hands 30 on to the next shield.
					shield_damage = buff_param.Condition_Power * -1;
					condition_list_.RemoveAt(i);
					i--;

					if (condition_list_.Count <= i)
					{
						break;
					}
				}
				else
				{
					condition_list_[i] = buff_param;
					break;
				}
			}
		}

		HPGauge.SetBuffIcon();
	}

	/// <summary>
	/// Drops every entry already at 0 turns or below and despawns the loop effect registered for
	/// its kind.
	/// </summary>
	public void RemoveBuff()
	{
		for (int i = condition_list_.Count - 1; i >= 0; i--)
		{
			BuffParameter buff_param = condition_list_[i];
			if (buff_param.BuffTurn <= 0)
			{
				condition_list_.RemoveAt(i);
				RemoveConditionLoopEffect(buff_param.Condition_Mark);
			}
		}

		HPGauge.SetBuffIcon();
	}

	/// <summary>
	/// Does nothing for kinds without a registered loop effect.
	/// </summary>
	public void RemoveConditionLoopEffect(ConditionKind condition_kind)
	{
		if (spwan_effect_transforms.ContainsKey(condition_kind))
		{
			manager_.battle_effect.DespawnEffect(spwan_effect_transforms[condition_kind]);
			spwan_effect_transforms.Remove(condition_kind);
		}
	}

	/// <summary>
	/// Shows or hides loop effects without despawning them, so the registry is unchanged.
	/// </summary>
	public void DisplayConditionLoopEffect(bool enable_flag)
	{
		foreach (Transform obj in spwan_effect_transforms.Values)
		{
			obj.gameObject.SetActive(enable_flag);
		}
	}

	//受動アタックを開始
	public void PassiveStart(System.Action end_event)
	{
		attack_state.PassiveAttack(end_event);
	}

	//反撃アタックを開始
	public void CounterAttackStart(System.Action end_event, int counter_count)
	{
		// The counter is built from AttackParam.Clone(), with add_kind set to kCounter, slot 0's
		// player correction taken from magic number entry 60, slots 1 and 2 replaced with new
		// default parameter objects, and the level-up corrections zeroed. SelectSkill is fully set
		// up before SetTargetlist and SetDamage run against manager_.action_chara_.
		SelectSkill = AttackParam.Clone();
		//added this because "p/m/e_co_0000_stay" has lectern and shakes
		SelectSkill.attack_data = SelectSkill.attack_data.Clone();
		SelectSkill.attack_data.add_kind = AttackAddKind.kCounter;
		//被ダメージ増加設定
		DictionaryDataSystem dic_data = GameSystem.instance.data_system.dictionary_data_system;
		SelectSkill.attack_data.skillparam[0].player_attack_correction_ = dic_data.GetMagicNumberDictionary(60).magic_namber_num;
		SelectSkill.attack_data.skillparam[1] = new SkillPowerParameterBase();
		SelectSkill.attack_data.skillparam[2] = new SkillPowerParameterBase();
		for (int i = 0; i < SelectSkill.skill_lvup_param.player_attack_correction.Length; i++)
		{
			SelectSkill.skill_lvup_param.player_attack_correction[i] = 0;
		}
		SelectSkill.skill_lvup_param.enemy_defence_correction = 0;
		//ターゲット指定
		manager_.battle_main.battle_system_control.SetTargetlist(this);
		//ダメージ取得
		manager_.battle_main.battle_system_control.SetDamage(manager_.action_chara_, counter_count, true, true);

		attack_state.CounterAttack(end_event);
	}

	//アタックを開始
	public void AttackStart(System.Action end_event)
	{
		//次ターンから使えるターンがくるくらいにプラス
		SelectSkill.current_skill_cast = SelectSkill.attack_data.skill_ai_use_cast_turn + 1;
		
		// Sets the cast counter before attacking so TurnEnd counts it down. SelectSkill must
		// already be chosen by the caller.
		attack_state.Attack(SelectSkill, end_event);
	}

	//カメラを再生
	public void PlayCamera(string play_name)
	{
		// Points the camera at this character, then plays the named animation through this
		// character's camera controller.
		manager_.maya_camera.SetTargetControl(this);
		manager_.maya_camera.PlayAnim(play_name, resources_manager_.animators_ctrl.camera_controller_);
	}
	/// <summary>
	/// Resets the model's local rotation to modeleAngle, then turns ctrlTransform toward the target
	/// using AimAngle, which also handles a null target.
	/// </summary>
	public void AimTarget(Transform trget)
	{
		BattleMotion.modelTransform.localEulerAngles = modeleAngle;
		ctrlTransform.eulerAngles = AimAngle(trget);
	}
	public void AimTarget(Vector3 position)
	{
		BattleMotion.modelTransform.localEulerAngles = modeleAngle;
		ctrlTransform.eulerAngles = new Vector3(ctrlInitAngle.x, ctrlInitAngle.y - GetAim(ctrlTransform.position, position), ctrlInitAngle.z);
	}

	/// <summary>
	/// Hooks BattleMotion.AngleReset onto the camera's OnChanege event, then clears PlayigAnimation
	/// 0.2 seconds later.
	/// </summary>
	public void SetAngleReset()
	{
		StartCoroutine(SetAngleResetCoroutines());
	}

	IEnumerator SetAngleResetCoroutines()
	{
		manager_.maya_camera.OnChanege += BattleMotion.AngleReset;
		yield return new WaitForSeconds(0.2f);
		BattleMotion.PlayigAnimation = false;
	}

	/// <summary>
	/// A null target makes the character face the opposite side's center: the enemy center for
	/// kinds up to kFriend, the player center otherwise. A friendly character with no manager gets
	/// a zero rotation.
	/// </summary>
	public Vector3 AimAngle(Transform trget)
	{
		if (trget != null)
		{
			return new Vector3(ctrlInitAngle.x, ctrlInitAngle.y - GetAim(ctrlTransform.position, trget.position), ctrlInitAngle.z);
		}
		if (chara_param.kind_ <= CharacterKind.kFriend)
		{
			if (manager_ != null)
			{
				return new Vector3(ctrlInitAngle.x, ctrlInitAngle.y - GetAim(ctrlTransform.position, manager_.enemy_center_position), ctrlInitAngle.z);
			}
			else
				return Vector3.zero;
		}
		else
			return new Vector3(ctrlInitAngle.x, ctrlInitAngle.y - GetAim(ctrlTransform.position, manager_.player_center_position), ctrlInitAngle.z);
	}
	/// <summary>
	/// Updates battle results first, then removes the character from the turn order, zeroes HP,
	/// clears effects and most conditions, sets the dead flag, notifies the manager, and only then
	/// starts the death presentation.
	/// </summary>
	public void Dead()
	{
		BattleResultController battle_result = manager_.battle_main.battle_system_control.battle_result_controller;

		if (CheckPlayer())
		{
			battle_result.total_dead_player_count++;
		}

		// Strength stones and drops are counted only when no revival reserve is active.
		if (!RevivalReserveCheck())
		{
			battle_result.total_drop_strength_stone += CharaParam.drop_strength_stone;
			manager_.battle_main.battle_system_control.damage_controller_.DropItem(this);
			

		}

		manager_.battle_main.ui_control.order_icon_maanager.DeadOrderIcon(this);
		GetManager.battle_main.battle_system_control.time_line_controller.order_control_list.Remove(order_control);
		//体力計上からのHPゲージ取り込みがあるので先に体力を数字上はないことにする
		chara_param.hp_ = 0;
		HPGauge.SetHP(0);

		// Every loop effect is despawned here and the registry is emptied, so none outlives the
		// death.
		foreach (Transform spawn in spwan_effect_transforms.Values)
		{
			manager_.battle_effect.DespawnEffect(spawn);
		}

		spwan_effect_transforms.Clear();

		// Remove all abnormal states except bad habits
		for (int i = condition_list_.Count - 1; i >= 0; i--)
		{
			BuffParameter buff_param = condition_list_[i];
			if (condition_list_[i].Condition_Mark== ConditionKind.kREVIVAL_RESERVE 
				|| condition_list_[i].Condition_Mark == ConditionKind.kREVIVAL_INVALID
				)
			{
				continue;
			}

			condition_list_.RemoveAt(i);
		}
		HPGauge.SetBuffIcon();

		//生死の情報のみ(フラグ、リスト)、目に見えて処理をする
		//フラグ
		CharaParam.dead = true;
		//リスト
		manager_.DeadCharacter(this);
		//見た目
		if (CheckPlayer())
		{
			SetPlayerDead();
		}
		else
		{
			SetEnemyDead();
		}

	}
	/// <summary>
	/// Picks the death sound by kind: one for kEnemy, one for kPvpEnemy, and a third for every
	/// other kind. The parameter is used, not the KIND property it shares a name with.
	/// </summary>
	string GetEnemyDeadSound(CharacterKind KIND)
	{
		string BestSoundName = string.Empty;

		if (KIND == CharacterKind.kEnemy)
		{
			BestSoundName = "se_bt_0004";
		}
		else if (KIND == CharacterKind.kPvpEnemy)
		{
			BestSoundName = "se_bt_0003";
		}
		else
		{
			BestSoundName = "se_bt_0005";
		}

		return BestSoundName;
	}

	//復活(リバイブ・転生コインによるもの)
	public IEnumerator StartRebirthCoroutine(int rebirth_hp, float delay = 0f)
	{
		// For a character whose chara_param.is_dead is set, it shows the revive text, requeues the
		// character on the timeline unless it is the one acting, and revives it. A living
		// character gets a zero heal instead. The revive effect at the feet plays in both cases.
		yield return new WaitForSeconds(delay);

		if (chara_param.is_dead)
		{
			if (manager_.battle_main.ui_control.buff_name_sprite_manager != null)
			{
				manager_.battle_main.ui_control.buff_name_sprite_manager.SetTextSprite(this, ConditionKind.kDEAD, UsePurposeType.Remove, BuffDebuffDetection.HIT, 0, delay);
			}

			//行動している対象でない場合は、再行動キューに追加
			if (manager_.action_chara_ != this)
			{
				// A detached order entry is rebound to this character with its chain counts and
				// charge turn set to 0 before it is requeued.
				if (order_control.character_control == null)
				{
					order_control.character_control = this;
					order_control.front_chain_count = 0;
					order_control.behind_chain_count = 0;
					order_control.charge_turn = 0;
				}

				manager_.battle_main.battle_system_control.time_line_controller.RevivalCharacter(order_control);
			}

			SetRebirth(rebirth_hp);
		}
		else
		{
			StartCoroutine(HealingCoroutines(0, false, false));
		}
		DisplayEffect(manager_.battle_effect.effects_.eff_revive, effect_base_position.foot, 2.0f);

	}

	/// <summary>
	/// Clears the dead flag, moves the character from the dead list to the live list of its side,
	/// and hides the dead body. rebirth_hp of 0 or less means full HP; for example, max 1500 with
	/// rebirth_hp 0 revives at 1500.
	/// </summary>
	public void SetRebirth(int rebirth_hp = 0)
	{
		//生死の情報のみ(フラグ、リスト)、目に見えて処理をする
		//フラグ
		CharaParam.dead = false;
		//リスト
		if (chara_param.kind_ <= CharacterKind.kFriend)
		{
			manager_.dead_player_list.Remove(this);
			manager_.player_list.Add(this);
			SetDeadBodyActive(false);
		}
		else
		{
			manager_.dead_enemy_list.Remove(this);
			manager_.enemy_list.Add(this);
			SetDeadBodyActive(false);
		}
		//見た目
		StartCoroutine(SetEnableRebirthCharacter());
		HPGauge.SetHpGaugeCharacterNameAlpha(0.0f);
		if (rebirth_hp <= 0)
		{
			rebirth_hp = chara_param.max_hp_;
		}
		chara_param.hp_ = rebirth_hp;

		HPGauge.SetHP(chara_param.hp_);
		HPGauge.DisplayHPgauge(true);
	}

	IEnumerator SetEnableRebirthCharacter()
	{
		// The model object comes back only after a fixed 1.81-second wait, while HP and the gauge
		// update at once.
		yield return new WaitForSeconds(1.81f);
		resources_manager_.gameObject.SetActive(true);
		yield break;
	}
	//死亡判定
	public void CheckDead(bool calculation_flag)
	{
		// With calculation_flag set, nothing happens unless the damage controller flags death.
		// Otherwise HP at 0 or below runs Dead, and a survivor has its facing reset.
		if (calculation_flag && manager_.battle_main.battle_system_control.damage_controller_.GetDeadFlag(this) == false)
		{
			return;
		}

		if (CharaParam.hp_ <= 0)
		{
			Dead();
		}
		else
		{
			SetAngleReset();
		}
	}
	//プレイヤーの死亡バンク再生
	void SetPlayerDead()
	{
		//死亡SE再生
		GameSystem.instance.sound_ctrl.PlaySE("se_bt_0003");

		// The camera holds for 2.5 seconds (1.5 + 1), covering the 1.5-second wait before the
		// death effect plus time for the effect itself.
		float wait_time = 1.5f;

		// カメラ待機をセット
		manager_.maya_camera.WaitStart(wait_time + 1);
		//モーション再生
		modelMotion.AnimatorPlay("Dead", true);
		//エフェクト再生
		StartCoroutine(DeadEffectPlay(wait_time));

	}
	public void SetDropItemView(bool active)
	{
		drop_model_control.SetView(active);
	}
	//エネミー死亡パンク再生
	void SetEnemyDead()
	{
		//死亡SE再生
		GameSystem.instance.sound_ctrl.PlaySE(GetEnemyDeadSound(chara_param.kind_));

		//モーション再生
		string dead_anim_trigger = "Dead";
		// PvPの時 不戦勝を考慮して演出を個別に決定する
		if (chara_param.kind_ == CharacterKind.kEnemy)
		{
			//Drop stones cannot be dropped because a disconnect may occur in battle.
			if (chara_param.drop_strength_stone >= 1 && !RevivalReserveCheck())
			{
				// For kEnemy a stone appears only when drop_strength_stone is at least 1 and no
				// revival reserve is active. DeadWait then runs the dissolve and the drop.
				drop_model_control.SetDropStone(dead_body_game_object.gameObject.transform);
				GameSystem.instance.sound_ctrl.PlaySE("se_bt_0022");
			}
			StartCoroutine(DeadWait());
		}
		else if (chara_param.kind_ == CharacterKind.kPvpEnemy)
		{
			// PvPで死んだ場合
			float wait_time = 0.5f;

			// カメラ待機をセット
			manager_.maya_camera.WaitStart(wait_time + 2);
			//エフェクト再生
			StartCoroutine(DeadEffectPvPPlay(wait_time));
		}
		else
		{
			// This branch covers kinds other than kEnemy and kPvpEnemy. The trigger becomes
			// "Dead_Boss" when GetKindGroup() differs from KindGroup.Boss.
			if(CharaParam.GetKindGroup() != (int)KindGroup.Boss)
			{
				dead_anim_trigger = "Dead_Boss";
			}

			// Bossだと倒された際にカメラ画角を変えるので呼ぶのは一番最後
			if (manager_.boss_enemy_list.Count <= 1)
			{
				// The camera, stone and BossDead run only when boss_enemy_list holds at most one
				// entry; otherwise only the animation below plays.
				if (CharaParam.GetKindGroup() != (int)KindGroup.Boss)
				{
					PlayCamera(dead_anim_trigger);
					manager_.maya_camera.WaitStart(0.10f);
				}

				if (chara_param.drop_strength_stone >= 1)
				{
					drop_model_control.SetDropStone(dead_body_game_object.gameObject.transform);
				}
				//エフェクト再生
				StartCoroutine(BossDead());

			}
		}
		// The death animation plays in every branch, after the branch-specific setup has started.
		modelMotion.AnimatorPlay(dead_anim_trigger, true);
	}

	/// <summary>
	/// Counts down with scaled deltaTime until the remainder goes negative. It then spawns the
	/// player death effect at the character for 1.2 seconds and hides the whole model 0.2 seconds
	/// later.
	/// </summary>
	IEnumerator DeadEffectPlay(float wait_time)
	{

		float waitTime = wait_time;
		while (waitTime >= 0)
		{
			waitTime -= Time.deltaTime;
			yield return null;
		}

		Transform eff_obj = manager_.battle_effect.SpawnEffect(manager_.battle_effect.effects_.playerDead, true);
		eff_obj.position = ctrlTransform.position;
		manager_.battle_effect.DespawnEffect(eff_obj, 1.2f);

		// 0.2秒経過後、非表示にする
		waitTime = 0.2f;
		while (waitTime >= 0)
		{
			waitTime -= Time.deltaTime;
			yield return null;
		}

		resources_manager_.gameObject.SetActive(false);
		yield break;
	}

	/// <summary>
	/// Waits out the camera speed-up, then the start delay from the effect settings. It spawns the
	/// enemy death effect and switches to the dead body after the object destroy delay.
	/// </summary>
	IEnumerator DeadEffectPvPPlay(float wait_time)
	{
		// カメラ加速が終了するまで待つ
		float waitTime = wait_time;
		while (waitTime >= 0)
		{
			waitTime -= Time.deltaTime;
			yield return null;
		}

		// 演出ディレイ
		yield return new WaitForSeconds(manager_.battle_effect.effects_.enemyEffectStartDelayTime);

		// エフェクトの再生
		Transform eff_obj = manager_.battle_effect.SpawnEffect(manager_.battle_effect.effects_.enemyDead, true);
		eff_obj.position = ctrlTransform.position;
		manager_.battle_effect.DespawnEffect(eff_obj, manager_.battle_effect.effects_.enemyEffectDestroyDelayTime);

		// 頻地の通常モデル消滅時間分待機
		yield return new WaitForSeconds(manager_.battle_effect.effects_.enemyObjectDestroyDelayTime);
		SetDeadBodyActive(true);

		yield break;
	}

	/// <summary>
	/// Holds the camera slightly longer than the effect start delay, then extends the hold for the
	/// camera animation. After that it spawns the boss effect behind the model and restores
	/// Time.timeScale to 1. WaitForSeconds uses scaled time, so these waits last longer in real
	/// time while the slow motion is active.
	/// </summary>
	IEnumerator BossDead()
	{
		//カメラ取得
		MayaCamera maya_camera_ = manager_.maya_camera;

		//カメラスローのため、待機
		//カメラが遅くなったらボスが消滅する演出が動き出す
		maya_camera_.WaitStart(manager_.battle_effect.effects_.bossEffectStartDelayTime + 0.05f);
		//演出ディレイ
		yield return new WaitForSeconds(manager_.battle_effect.effects_.bossEffectStartDelayTime);
		//カメラ再生
		//Add waiting time for special camera
		maya_camera_.WaitStart(maya_camera_.GetCameraAnimTime(true));

		//エフェクト
		Transform obj = manager_.battle_effect.SpawnEffect(manager_.battle_effect.effects_.bossDead, true);
		obj.parent = ctrlTransform;
		obj.localPosition = Vector3.back * 0.5f;

		manager_.battle_effect.SetEffectParent(obj);
		manager_.battle_effect.DespawnEffect(obj, manager_.battle_effect.effects_.bossEffectDestroyDelayTime);

		//マスターデータで設定した時間の半分だけ
		yield return new WaitForSeconds(manager_.battle_effect.effects_.bossObjectDestroyDelayTime * 0.8f);

		//スロー解除
		Time.timeScale = 1f;

		//残り半分経過したところで通常モデルを消す
		yield return new WaitForSeconds(manager_.battle_effect.effects_.enemyObjectDestroyDelayTime * 0.2f);
		//通常モデル消滅
		SetDeadBodyActive(true);
		manager_.battle_main.ui_control.tresure_info.SetTresureItemNumber(true);

		//ドロップアイテム
		//複数ボールに対応する時はここを変える
		if (chara_param.drop_item.Count >= 1
			&& chara_param.drop_item[0].item_id[0] != 0
			&& RevivalReserveCheck() == false)
		{
			//アイテムを出すSEだけを変える
			string play_sound_id = "se_bt_0023";
			if (chara_param.drop_item[0].reality[0] >= 1)
			{
				play_sound_id = "se_bt_0025";
			}

			GameSystem.instance.sound_ctrl.PlaySE(play_sound_id);

			drop_model_control.SetDropItemBox(dead_body_game_object.gameObject.transform, chara_param.drop_item[0].reality[0]);
			drop_model_control.SetBoxGroundEffect(dead_body_game_object.gameObject.transform, chara_param.drop_item[0].reality[0]);
			drop_model_control.SetRareBoxEffect(dead_body_game_object.gameObject.transform,
												chara_param.drop_item[0].reality[0], camera_chaser_control_.effect_parent);
		}
	}

	/// <summary>
	/// Chooses one of two camera hold times depending on whether drop_item has any entries. It
	/// spawns the death effect at 1.5 scale for Large or bigger enemies, switches to the dead body,
	/// waits 0.5 seconds, then shows the drop.
	/// </summary>
	IEnumerator DeadWait()
	{
		//カメラ操作キャラクターの変更
		if (chara_param.drop_item.Count >= 1)
		{
			manager_.maya_camera.WaitStart(manager_.battle_effect.effects_.enemyDestroyCameraDropDelayTime);
		}
		else
		{
			manager_.maya_camera.WaitStart(manager_.battle_effect.effects_.enemyDestroyCameraDelayTime);
		}

		//演出ディレイ
		yield return new WaitForSeconds(manager_.battle_effect.effects_.enemyEffectStartDelayTime);

		//エフェクト
		Transform obj = manager_.battle_effect.SpawnEffect(manager_.battle_effect.effects_.enemyDead, true);
		obj.parent = ctrlTransform;
		obj.localPosition = Vector3.back * 0.5f;

		if (chara_param.enemy_size >= EnemySize.Large)
		{
			obj.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		}
		else
		{
			obj.localScale = new Vector3(1f, 1f, 1f);
		}

		manager_.battle_effect.SetEffectParent(obj);
		manager_.battle_effect.DespawnEffect(obj, manager_.battle_effect.effects_.enemyEffectDestroyDelayTime);

		//通常エフェクトのDelayTime / 2経過まで待機
		//エフェクトが通常モデルと重なる瞬間に通常モデルを消す
		yield return new WaitForSeconds(manager_.battle_effect.effects_.enemyObjectDestroyDelayTime);

		//通常モデル消滅
		SetDeadBodyActive(true);
		manager_.battle_main.ui_control.tresure_info.SetTresureItemNumber(true);

		yield return new WaitForSeconds(0.5f);

		//ドロップアイテム
		if (chara_param.drop_item.Count >= 1
			&& chara_param.drop_item[0].item_id[0] != 0
			&& RevivalReserveCheck() == false)
		{
			//アイテムを出すSEだけを変える
			string play_sound_id = "se_bt_0023";
			if (chara_param.drop_item[0].reality[0] >= 1)
			{
				play_sound_id = "se_bt_0025";
			}

			GameSystem.instance.sound_ctrl.PlaySE(play_sound_id);

			drop_model_control.SetDropItemBox(dead_body_game_object.gameObject.transform, chara_param.drop_item[0].reality[0]);
			drop_model_control.SetBoxGroundEffect(dead_body_game_object.gameObject.transform, chara_param.drop_item[0].reality[0]);
			drop_model_control.SetRareBoxEffect(dead_body_game_object.gameObject.transform,
										chara_param.drop_item[0].reality[0], camera_chaser_control_.effect_parent);
		}
	}

	//初期化したものを渡して使用する
	private void Awake()
	{
		// ctrlTransform and speed_ctrl_ exist from here on; SPEED and the CharaParam setter depend
		// on speed_ctrl_.
		ctrlTransform = transform;

		speed_ctrl_ = new TimeLineController.CharacterSpeedControl() { instance_ = this };
	}


	//バトルステートマネージャー初期化
	public void Init(BattleStateManager manager)
	{
		// Stores the manager that almost every method dereferences, turns se_active off, and
		// points both camera chasers at the battle camera.
		manager_ = manager;
		se_active = false;
		//カメラ追従設定
		camera_chaser_control_.SetTargetTansform(manager_.maya_camera.mayacamera.transform);
		camera_chaser_effect_.SetTargetTansform(manager_.maya_camera.mayacamera.transform);
	}

	/// <summary>
	/// Empties the condition list and the effect registry, detaches the camera chasers, turns the
	/// aura off, resets the tint and destroys the gauge. It then records CharaParam to this control
	/// in the resources manager dictionary if absent, and reparents under the resources manager.
	/// </summary>
	public void PlayerDespawn()
	{
		condition_list_.Clear();
		spwan_effect_transforms.Clear();

		camera_chaser_control_.SetTargetTansform(null);
		camera_chaser_effect_.SetTargetTansform(null);

		SetFerverAura(false);
		SetBodyColor(Color.white);
		Destroy(HPGauge.gameObject);

		HPGauge = null;
		SelectSkill = null;
		SelectChargeSkill = null;
		targetCtrl = null;

		//チュートリアルではキャラクター表示フラグがfalseになるので敵キャラのみバトル終了時に登録を行う
		if (GameSystem.instance.data_system.battle_data_system.resources_manager_.battle_character_dic_.ContainsKey(CharaParam) == false)
		{
			GameSystem.instance.data_system.battle_data_system.resources_manager_.battle_character_dic_.Add(CharaParam, this);
		}
		ctrlTransform.parent = GameSystem.instance.data_system.battle_data_system.resources_manager_.transform;
	}

	/// <summary>
	/// Lets the resources manager despawn the character, destroys the gauge only when one exists,
	/// and clears the selection and target references.
	/// </summary>
	public void EnemyDespawn()
	{
		resources_manager_.CharacterDespawn();
		if (HPGauge != null)
			Destroy(HPGauge.gameObject);
		HPGauge = null;
		SelectSkill = null;
		SelectChargeSkill = null;
		targetCtrl = null;
	}

	/// <summary>
	/// Needs BattleMotion and manager_ set. It instantiates the gauge under the center anchor, aims
	/// it at the model, creates the HPanchor under the shadow object and moves the effect chaser
	/// there. height_ is read in hundredths, so 180 gives a local height of 1.8.
	/// </summary>
	public void InstantHPGauge(BattleUIBase PrefHPGauge)
	{
		BattleUIControl uicontrol = manager_.battle_main.ui_control;
		BattleUIBase HPGauge = uicontrol.BattleUIInstantiate(PrefHPGauge.transform, uicontrol.GetAnchor(Anchor.Centor));
		this.HPGauge = (HPGaugeControl)HPGauge;
		this.HPGauge.Target = BattleMotion.modelTransform;
		HPGauge.name = "HP - " + name;

		tf_HpGauge_ = new GameObject().transform;
		tf_HpGauge_.name = "HPanchor";
		tf_HpGauge_.parent = resources_manager_.ShadowCtrl.transform;
		camera_chaser_effect_.transform.parent = resources_manager_.ShadowCtrl.transform;
		CharacterHeight = CharaParam.height_ / 100f;
		this.HPGauge.Init(this);
		if (chara_param.dead)
		{
			this.HPGauge.DisplayHPgauge(false);
		}
	}
	/// <summary>
	/// Stored as the local y of tf_HpGauge_, so it is usable only after InstantHPGauge has created
	/// that anchor.
	/// </summary>
	public float CharacterHeight
	{
		get
		{
			return tf_HpGauge_.localPosition.y;
		}
		set
		{
			tf_HpGauge_.localPosition = new Vector3(0, value, 0);
		}
	}
	/// <summary>
	/// Kinds at or above kEnemy subtract 180 degrees from the raw angle.
	/// </summary>
	public float GetAim(Vector3 p1, Vector3 p2)
	{
		float angle = GetAimAngle(p1, p2);

		if (chara_param.kind_ >= CharacterKind.kEnemy)
		{
			angle -= 180;
		}

		return angle;
	}
	/// <summary>
	/// Angle in the XZ plane from Atan2(dz, dx), in degrees from -180 to 180. A target straight
	/// along +z gives 90 and one along +x gives 0, so AimAngle with ctrlInitAngle.y 0 and a +z
	/// target yields y -90.
	/// </summary>
	public float GetAimAngle(Vector3 p1, Vector3 p2)
	{
		float x = p2.x - p1.x;
		float y = p2.z - p1.z;

		float rad = Mathf.Atan2(y, x);
		return rad * Mathf.Rad2Deg;
	}
	//レンダラーをすべて取る
	void GetRenderer()
	{
		// Scans once; renderers added under model_root_ after the first call are not tinted.
		if (renderer_list_get == false)
		{
			renderer_list_get = true;
			foreach (Renderer renderer in model_root_.gameObject.GetComponentsInChildren<Renderer>())
			{
				renderer_list.Add(renderer);
			}
		}
	}

	//生きてる状態なのか死んでる状態なのか
	public void SetDeadBodyActive(bool flag)
	{
		// true shows the dead body and hides the living one; false does the reverse.
		live_body_game_object.SetActive(!flag);
		dead_body_game_object.SetActive(flag);
	}

	/// <summary>
	/// Linear scan; any single entry of the kind counts.
	/// </summary>
	public bool CheckCondition(ConditionKind condition_number)
	{
		for (int i = 0; i < condition_list_.Count; i++)
		{
			if (condition_list_[i].Condition_Mark == condition_number)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the Employer of the first kPROVOCATION entry, or null when none exists.
	/// </summary>
	public CharacterControl CheckProvocationCharacter()
	{
		for (int i = 0; i < condition_list_.Count; i++)
		{
			BuffParameter buff_param = condition_list_[i];
			if (buff_param.Condition_Mark == ConditionKind.kPROVOCATION)
			{
				return condition_list_[i].Employer;
			}
		}
		return null;
	}

	/// <summary>
	/// -1 gives null, 0 gives the normal attack, and n from 1 upward gives skill n-1, so 2 reads
	/// SkillParamList[1]. Any other value outside the list throws from the List indexer.
	/// </summary>
	public MotionParamClass GetMotionParam(int command_kind)
	{
		MotionParamClass param_class = null;

		switch (command_kind)
		{
			case -1:
				break;
			case 0:
				param_class = AttackParam;
				break;
			default:
				param_class = SkillParamList[command_kind - 1];
				break;
		}

		return param_class;
	}

	//PvP時の背景エフェクト
	GameObject ling_obj;

	/// <summary>
	/// Loads the ring prefab from Resources on each call, spawns it from the "Character" pool, and
	/// attaches it to the Hip bone with worldPositionStays false at zero local position.
	/// </summary>
	public void PvPLingInit()
	{
		string path = "Prefabs/Battle/ef_arena_ring_00";
		GameObject ef_obj = Resources.Load(path) as GameObject;
		ling_obj = GameSystem.instance.pool_system.Spawn("Character", ef_obj.transform, Vector3.zero, Quaternion.identity).gameObject;
		ling_obj.transform.SetParent(Utility.GetChildTrans(modelMotion.modelTransform, "Hip"), false);
		ling_obj.transform.localPosition = Vector3.zero;
	}

	public void PvPLingDelete()
	{
		// Returns the ring to the same "Character" pool and forgets it; does nothing when no ring
		// is held.
		if (ling_obj != null)
		{
			GameSystem.instance.pool_system.Despawn("Character", ling_obj.transform);
			ling_obj = null;
		}
	}

	/// <summary>
	/// Reduces kinds to two sides; any kind not listed returns kNone.
	/// </summary>
	public CharacterSimpleKind SimpleKind()
	{
		switch (KIND)
		{
			case CharacterKind.kPlayer:
			case CharacterKind.kFriend:
				return CharacterSimpleKind.kPlayer;
			case CharacterKind.kEnemy:
			case CharacterKind.kBoss:
			case CharacterKind.kPvpEnemy:
				return CharacterSimpleKind.kEnemy;
			default:
				break;
		}

		//通常ここにはこない
		return CharacterSimpleKind.kNone;
	}


	//とりあえぞ引数なしで迷彩服使ってるかどうかを返却する
	public bool RevivalReserveCheck()
	{
		//弊害無効とあったら確定でfalse
		if (CheckCondition(ConditionKind.kREVIVAL_INVALID))
		{
			// kREVIVAL_INVALID takes precedence, so with both conditions present the result is
			// false.
			return false;
		}

		//弊害があった場合の処理(迷彩服一時的に使用中)
		//recheck condition
		if (CheckCondition(ConditionKind.kREVIVAL_RESERVE))
		{
			return true;
		}

		return false;
	}

}
