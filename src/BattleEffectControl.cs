/*
 * Drives the visible, audible and HP side of battle actions in a Unity scene. At start it loads
 * three effect asset sets, then runs per-action coroutines that fire attack effects, sound
 * effects, damage hits, and buff, debuff, heal, removal and revival steps on a timeline measured
 * from each coroutine's start. Timed lists are copied and polled once per frame, and each entry
 * fires and is dropped once the elapsed time reaches its delay. Hits and condition changes go out
 * to target lists chosen by the motion's target kind, staggered per character, with results read
 * from the battle manager's damage controller and condition manager. Damage and attribute effects
 * read the loaded assets, so they need the load to have finished, and the battle camera is held
 * with WaitStart while effects play.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleEffectControl : EffectControlBase
{
	/// <summary>
	/// True once EffectsParam has loaded, which is the first of the three assets; the other two may
	/// still be loading.
	/// </summary>
	public bool load_end
	{
		get
		{
			return this.load_end_;
		}
	}

	/// <summary>
	/// True only after all three assets have loaded and the attribute effects have been
	/// initialized.
	/// </summary>
	public bool load_all_end
	{
		get
		{
			return this.load_all_end_;
		}
	}

	/// <summary>
	/// Same value as the private BossDeadSlowTime constant. It is exposed as a property, while the
	/// damage timing code reads the constant directly.
	/// </summary>
	public float GetBossDeadSlowTime
	{
		get
		{
			return 0.3f;
		}
	}

	/// <summary>
	/// Random stagger in seconds from 0 up to RandomFloatMax. It offsets hits on multi-target
	/// motions so they don't all land on the same frame.
	/// </summary>
	public float RandomFloat
	{
		get
		{
			return UnityEngine.Random.Range(0f, 0.15f);
		}
	}

	private float RandomScreenWidth
	{
		get
		{
			// Random horizontal offset in pixels for character hit effects, between 1/15 and
			// 1.1/15 of screen width. For example, on a 1920-pixel-wide screen it ranges from 128
			// to 140.8.
			return UnityEngine.Random.Range((float)UnityEngine.Screen.width / 15f, 1.1f * (float)UnityEngine.Screen.width / 15f);
		}
	}

	private float RandomScreenHeight
	{
		get
		{
			// Random vertical offset between 1/8 and 1.2/8 of screen height. For example, on a
			// 1080-pixel-high screen it ranges from 135 to 162 pixels.
			return UnityEngine.Random.Range((float)UnityEngine.Screen.height / 8f, 1.2f * (float)UnityEngine.Screen.height / 8f);
		}
	}

	/// <summary>
	/// Seconds between consecutive characters when heals, buffs, removals and revivals are spread
	/// across a target list.
	/// </summary>
	public float effect_delay_per_character
	{
		get
		{
			return this.effect_delay_per_character_;
		}
	}

	public void PlayEffect(CharacterControl control, AttackEffect effects)
	{
		base.StartCoroutine(this.EffectCoroutine(control, effects.Effects));
	}

	/// <summary>
	/// Starts the damage timeline and the buff timeline in the same frame. They run in parallel, so
	/// buffs are timed by their own delays rather than waiting for hits to finish.
	/// </summary>
	public void PlayDamageEffect(CharacterControl control, MotionParamClass param, bool self_check = true)
	{
		base.StartCoroutine(this.DamageEffectCoroutine(control, param));
		base.StartCoroutine(this.BuffEffectsCoroutine(control, param, self_check));
	}

	public void PlayPassiveSkillEffect(CharacterControl control, PassiveActionSkillMotionParam param)
	{
		base.StartCoroutine(this.PassiveSkillBuffEffectsCoroutine(control, param));
	}

	public void PlaySoundEffect(List<SoundEffectData> effects)
	{
		base.StartCoroutine(this.SoundEffectCoroutine(effects));
	}

	protected override void Start()
	{
		base.Start();
		// Loading runs as a coroutine, so the effect assets are not available on the first frames
		// after Start.
		base.StartCoroutine(this.LoadEffectCoroutine());
	}

	/// <summary>
	/// Drops the references to the three loaded assets. The load flags stay true, so callers can't
	/// use those flags to tell that the assets are gone.
	/// </summary>
	public void Release()
	{
		this.character_effect_ = null;
		this.attributeEffects = null;
		this.effects_ = null;
	}

	/// <summary>
	/// Loads the assets one after another, polling each request every frame. EffectsParam is needed
	/// by the guard effect, CharacterEffectParams by hit decorations, and AttributeAttackEffects by
	/// hit effects and camera waits.
	/// </summary>
	private IEnumerator LoadEffectCoroutine()
	{
		string path = "ScriptableObjects/Battle/Effect/";
		ResourceRequest req = Resources.LoadAsync<EffectsParam>(path + "EffectsParam");
		while (!req.isDone)
		{
			yield return null;
		}
		this.effects_ = (req.asset as EffectsParam);
		this.load_end_ = true;
		req = Resources.LoadAsync<CharacterEffectParams>(path + "CharacterEffectParams");
		while (!req.isDone)
		{
			yield return null;
		}
		this.character_effect_ = (req.asset as CharacterEffectParams);
		req = Resources.LoadAsync<AttributeAttackEffects>(path + "AttributeAttackEffects");
		while (!req.isDone)
		{
			yield return null;
		}
		this.attributeEffects = (req.asset as AttributeAttackEffects);
		// Initialize runs before load_all_end_ is set, so anything that waits on that flag sees
		// initialized attribute effects.
		this.attributeEffects.Initialize();
		this.load_all_end_ = true;
		yield break;
	}

	/// <summary>
	/// Plays an attack's effect list on a timeline. The caller's list is copied so it can be
	/// consumed without being changed. Each frame, every entry whose DelayTime has passed is
	/// spawned, placed, scheduled for despawn and removed. The coroutine ends when the copy is
	/// empty; an empty input ends it on the first step.
	/// </summary>
	public IEnumerator EffectCoroutine(CharacterControl control, List<AttackEffectData> effect)
	{
		float time_left = 0f;
		List<AttackEffectData> effect_copy = new List<AttackEffectData>(effect);
		float residence_time = 1f;
		while (effect_copy.Count > 0)
		{
			// The scan runs from the last index down, so removing an entry never shifts one that
			// has not yet been checked in this pass.
			int i = effect_copy.Count - 1;
			while (i >= 0)
			{
				if (time_left >= effect_copy[i].DelayTime)
				{
					Transform effect_tf = this.SpawnEffect(effect_copy[i].EffectName, true);
					this.SetEffectOrigin(control, effect_copy[i], effect_tf);
					effect_tf.localScale = Vector3.one;
					residence_time = effect_copy[i].ResidenceTime;
					// Each effect despawns after its own ResidenceTime. The reset to 1 below only
					// restores the local variable.
					this.DespawnEffect(effect_tf, residence_time);
					residence_time = 1f;
					effect_copy.Remove(effect_copy[i]);
				}
				i--;
			}
			// Time is added after the scan, so entries with a delay of 0 or less spawn on the
			// coroutine's first frame.
			time_left += Time.deltaTime;
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Plays the hits recorded by the damage controller for the current action. Each hit is started
	/// BossDeadSlowTime before its DelayTime, and SetDamageEffect then waits out that lead. For
	/// example, DelayTime 1.0 starts at 0.7 s, waits 0.3 s and lands near 1.0 s. DelayTime 0.2
	/// starts at once, because 0 &gt;= -0.1, then waits 0.2 s.
	/// </summary>
	private IEnumerator DamageEffectCoroutine(CharacterControl control, MotionParamClass param)
	{
		List<DamageData> effect_copy = this.manager_.battle_main.battle_system_control.damage_controller_.current_damage_data_list;
		// Random-type motions take one target per hit from the front of this copy, so hits and
		// targets pair up in the order hits are processed, scanning from the end of the damage
		// list. Once the copy runs out, the remaining hits get no target and show nothing.
		List<CharacterControl> target_list_copy = new List<CharacterControl>(this.manager_.battle_main.battle_system_control.battle_target_list);
		// The camera hold is set before any hit fires, so it covers the latest hit of the action.
		this.SetMayaCameraMaxWaitTime(effect_copy);
		float time_left = 0f;
		while (effect_copy.Count > 0)
		{
			int i = effect_copy.Count - 1;
			while (i >= 0)
			{
				if (time_left >= effect_copy[i].DelayTime - BossDeadSlowTime)
				{
					CharacterControl random_target = null;
					if (param.attackTarget == MotionTarget.DifferentRandom || param.attackTarget == MotionTarget.SecondaryEffect)
					{
						if (target_list_copy.Count > 0)
						{
							random_target = target_list_copy[0];
							target_list_copy.Remove(random_target);
						}
					}
					this.StartDamageEffect(param, control, random_target, effect_copy[i]);
					effect_copy.Remove(effect_copy[i]);
				}
				i--;
			}
			time_left += Time.deltaTime;
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Holds the battle camera for the largest hit DelayTime, plus the attribute effect delay, plus
	/// 0.35 s. For example, delays 0.2 and 0.5 with an attribute delay of 0.3 give 1.15 s. An empty
	/// list gives 0 plus the other two terms. It reads attributeEffects, so the assets must be
	/// fully loaded first.
	/// </summary>
	private void SetMayaCameraMaxWaitTime(List<DamageData> EffectCopy)
	{
		float max_delay = 0f;
		using (List<DamageData>.Enumerator enumerator = EffectCopy.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				DamageData damageData = enumerator.Current;
				max_delay = ((damageData.DelayTime <= max_delay) ? max_delay : damageData.DelayTime);
			}
		}
		this.manager_.maya_camera.WaitStart(max_delay + this.attributeEffects.delay_time + 0.35f);
	}

	/// <summary>
	/// Turns one hit into a SetDamageEffect coroutine per character hit by the motion. Self,
	/// side-wide and all-character motions get a random 0 to 0.15 s stagger per character.
	/// Single-target and random-type motions land with no stagger.
	/// </summary>
	public void StartDamageEffect(MotionParamClass param, CharacterControl turn_character, CharacterControl random_target, DamageData damage_data)
	{
		List<CharacterControl> chara_list = new List<CharacterControl>();
		bool stagger = true;
		switch (param.attackTarget)
		{
		case MotionTarget.Myself:
			chara_list.Add(turn_character);
			break;
		case MotionTarget.Target:
		case MotionTarget.CurrentTarget:
			chara_list.Add(turn_character.targetCtrl);
			stagger = false;
			break;
		case MotionTarget.CurrentSide:
		case MotionTarget.DifferentSide:
			// Side-wide targets replace the empty list with the one GetForceList returns.
			chara_list = this.manager_.GetForceList(turn_character, param.attackTarget);
			break;
		case MotionTarget.All:
			chara_list.AddRange(this.manager_.player_list);
			chara_list.AddRange(this.manager_.enemy_list);
			break;
		case MotionTarget.DifferentRandom:
		case MotionTarget.SecondaryEffect:
			stagger = false;
			// Target kinds not listed in this switch, and a random-type hit with no target left,
			// leave the list empty, so no effect is started.
			if (random_target != null)
			{
				chara_list.Add(random_target);
			}
			break;
		}
		for (int i = 0; i < chara_list.Count; i++)
		{
			float wait_time = 0f;
			if (stagger)
			{
				wait_time = this.RandomFloat;
			}
			base.StartCoroutine(this.SetDamageEffect(turn_character, damage_data, chara_list[i], param, wait_time));
		}
	}

	/// <summary>
	/// Same consume-by-delay timeline as EffectCoroutine, but each entry plays a sound effect
	/// instead of spawning an object.
	/// </summary>
	private IEnumerator SoundEffectCoroutine(List<SoundEffectData> sound_effect)
	{
		float time_left = 0f;
		List<SoundEffectData> sound_effect_copy = new List<SoundEffectData>(sound_effect);
		while (sound_effect_copy.Count > 0)
		{
			int i = sound_effect_copy.Count - 1;
			while (i >= 0)
			{
				if (time_left >= sound_effect_copy[i].DelayTime)
				{
					base.game_system.sound_ctrl.PlaySE(sound_effect_copy[i].SoundFileName, false);
					sound_effect_copy.Remove(sound_effect_copy[i]);
				}
				i--;
			}
			time_left += Time.deltaTime;
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Applies each condition of a passive skill to its targets, in the reverse of the order
	/// GetCharacterList returns them. The loop yields once before each condition, so successive
	/// conditions are applied on different frames, not all at once.
	/// </summary>
	private IEnumerator PassiveSkillBuffEffectsCoroutine(CharacterControl control, PassiveActionSkillMotionParam param)
    {
        List<BattleParam.ConditionParam> condition_list = param.UseCnditionParam;
        List<CharacterControl> target_list = this.GetCharacterList(control, param.attackTarget);
        target_list.Reverse();
        foreach (var buff in condition_list.Select((BattleParam.ConditionParam value, int index) => new { Value = value, Index = index }))
        {
            yield return new WaitForSeconds(0f);
            this.StartBuffSkillEffectPassive(control, param, buff.Value.condition_id, target_list, buff.Index);
        }
        yield break;
    }

	/// <summary>
	/// Runs the buff part of an action only when the attack effect has buff data. The first buff's
	/// DelayTime sets both the camera hold, which is 0.2 s longer, and the single wait before any
	/// heal or condition change. Later buff entries don't add waits of their own.
	/// </summary>
	private IEnumerator BuffEffectsCoroutine(CharacterControl control, MotionParamClass param, bool self_check)
	{
		if (param.attackEffect.BuffDatas.Count > 0)
		{
			List<BattleParam.ConditionParam> condition_list = param.UseCnditionParam();
			List<CharacterControl> target_list = this.GetCharacterList(control, param.attackTarget);
			base.game_system.sound_ctrl.PlaySE("se_bt_sub_common_0001", false);
			this.manager_.battle_main.maya_camera.WaitStart(param.attackEffect.BuffDatas[0].DelayTime + 0.2f);
			yield return new WaitForSeconds(param.attackEffect.BuffDatas[0].DelayTime);
			bool battle_log_label = true;
			int additional_ordinal_number = 0;
			// A flat or stat-based heal runs first and sets the ordinal offset to 1. Every
			// condition label is then pushed back one step, so it doesn't overlap the heal.
			if (param.Healing_Hp >= 1 && (param.attack_data.hp_effect_type_ == HP_EFFECT_TYPE.kFIXED_HITPOINT || param.attack_data.hp_effect_type_ == HP_EFFECT_TYPE.kFIXED_STATUS))
			{
				// SetHealingHP returns false only for an empty target list, which also turns off
				// the log line below.
				battle_log_label = this.SetHealingHP(control, target_list, param.attack_data.hp_effect_type_, param);
				additional_ordinal_number = 1;
			}
			for (int j = 0; j < param.attack_data.conditionParam.Count; j++)
			{
				// When the action carries kBOMB_BOOT, every target holding kBOMB has that bomb's
				// turn count set to 0 before the other conditions are applied.
				if (!(param.attack_data.conditionParam[j].condition_id != ConditionKind.kBOMB_BOOT))
				{
					for (int k = 0; k < target_list.Count; k++)
					{
						if (target_list[k].CheckCondition(ConditionKind.kBOMB))
						{
							this.manager_.battle_main.battle_system_control.condition_manager_.SetBuffTurn(target_list[k].ConditionList, ConditionKind.kBOMB, 0);
						}
					}
				}
			}
			// Stops at whichever is shorter, the used-condition list or the attack data's
			// condition list, so extra entries in either list are ignored.
			for (int i = 0; i < condition_list.Count; i++)
			{
				if (param.attack_data.conditionParam.Count <= i)
				{
					break;
				}
				this.StartBuffSkillEffect(control, param, condition_list[i], param.UseCnditionParam()[i].use_purpose, target_list, self_check, i + additional_ordinal_number);
			}
			// The battle log is not written during a passive action.
			if (battle_log_label && !this.manager_.passive_now)
			{
				this.manager_.battle_main.ui_control.battle_log_manager.SetTarktLog(this.manager_);
			}
		}
		yield break;
	}

	/// <summary>
	/// Applies one passive condition kind to the targets. The purpose, turn count and power come
	/// from the last entry of the passive's condition list, so every condition processed in the
	/// loop shares those three values and differs only in its kind. An empty list does nothing. The
	/// caster is recorded as the buff's employer.
	/// </summary>
	private void StartBuffSkillEffectPassive(CharacterControl control, PassiveActionSkillMotionParam param, ConditionKind buff_kind, List<CharacterControl> target_list, int ordinal_number)
	{
		bool show_log = true;
		int count = param.UseCnditionParam.Count;
		if (count == 0)
		{
			return;
		}
		if (param.UseCnditionParam[count - 1].use_purpose == UsePurposeType.Add)
		{
			int condition_turn = param.UseCnditionParam[count - 1].condition_turn;
			int condition_power = param.UseCnditionParam[count - 1].condition_power;
			BattleParam.BuffParameter buff_param = default(BattleParam.BuffParameter);
			buff_param.Condition_Mark = buff_kind;
			buff_param.BuffTurn = condition_turn;
			buff_param.Condition_Power = condition_power;
			buff_param.Employer = control;
			foreach (CharacterControl characterControl in target_list)
			{
				characterControl.AddBuff(buff_param, false, 0f, false);
			}
		}
		else if (param.UseCnditionParam[count - 1].use_purpose == UsePurposeType.Remove)
		{
			this.RemoveCondition(target_list, buff_kind);
		}
		if (show_log && !this.manager_.passive_now)
		{
			this.manager_.battle_main.ui_control.battle_log_manager.SetTarktLog(this.manager_);
		}
	}

	/// <summary>
	/// Routes one condition of an active skill. Add builds a buff whose employer is the manager's
	/// acting character. Remove clears that condition, except that removing kDEAD means reviving
	/// the targets, with a 4-second camera hold.
	/// </summary>
	private void StartBuffSkillEffect(CharacterControl control, MotionParamClass param, BattleParam.ConditionParam buff_param, UsePurposeType purpose_type, List<CharacterControl> target_list, bool self_check, int ordinal_number)
	{
		if (purpose_type == UsePurposeType.Add)
		{
			BattleParam.BuffParameter buff = default(BattleParam.BuffParameter);
			buff.Condition_Mark = buff_param.condition_id;
			buff.BuffTurn = buff_param.condition_turn;
			buff.Condition_Power = buff_param.condition_power;
			buff.Employer = this.manager_.action_chara_;
			this.SetCondition(control, target_list, buff, self_check, ordinal_number);
		}
		else if (purpose_type == UsePurposeType.Remove)
		{
			if (buff_param.condition_id != ConditionKind.kDEAD)
			{
				this.RemoveCondition(target_list, buff_param.condition_id);
			}
			else
			{
				this.manager_.battle_main.maya_camera.WaitStart(4f);
				this.StartRebirth(target_list, param);
			}
		}
	}

	/// <summary>
	/// Lowers the player's kizuna chain points by the condition's power. For example, a power of 5
	/// adds -5.
	/// </summary>
	private void StartKisunaDamage(int power)
	{
		this.manager_.battle_main.ui_control.kizuna_gauge_controller.AddChainPoint(KizunaGaugeTarget.kPLAYER, power * -1);
	}

	/// <summary>
	/// Revives characters and plays the resuscitation sound once, even if the switch below selects
	/// nobody. Single-target motions revive only the first listed target. Side-wide motions revive
	/// every dead character on that target's side. All revives both dead lists. Any other target
	/// kind revives no one.
	/// </summary>
	private void StartRebirth(List<CharacterControl> target_list, MotionParamClass param)
	{
		if (target_list.Count <= 0)
		{
			return;
		}
		base.game_system.sound_ctrl.PlaySE("se_bt_sub_resuscitation_0001", false);
		List<CharacterControl> list = new List<CharacterControl>();
		switch (param.attackTarget)
		{
		case MotionTarget.Target:
		case MotionTarget.CurrentTarget:
			list.Add(target_list[0]);
			break;
		case MotionTarget.CurrentSide:
		case MotionTarget.DifferentSide:
			// A KIND at or below kFriend counts as the player side, so the dead player list is
			// used; anything higher uses the dead enemy list.
			if (target_list[0].KIND <= CharacterKind.kFriend)
			{
				list.AddRange(this.manager_.dead_player_list);
			}
			else
			{
				list.AddRange(this.manager_.dead_enemy_list);
			}
			break;
		case MotionTarget.All:
			list.AddRange(this.manager_.dead_player_list);
			list.AddRange(this.manager_.dead_enemy_list);
			break;
		}
		int revive_order = 0;
		foreach (CharacterControl characterControl in list)
		{
			// Revivals are staggered by order. With the 0.2 s step, the first three revive after
			// 0, 0.2 and 0.4 seconds.
			float wait_time = this.effect_delay_per_character * (float)revive_order;
			int model_id = characterControl.CharaParam.CharacterModelID;
			if (characterControl.CheckHumanModel)
			{
				// The voice key is the model ID padded to four digits; for example, model 12
				// becomes 0012.
				string chara_name = model_id.ToString("D4");
				base.game_system.data_system.battle_data_system.voice_manager.Play(BattleVoiceManager.SOUNDTYPE.RECOVERY, chara_name, false, -1);
			}
			revive_order++;
			// HP stays 0 unless the heal type is a fixed hit-point amount, which uses the first
			// condition's power, or a fixed status scaling, which uses the actor, the first skill
			// param and Healing_Hp.
			int hp = 0;
			if (param.attack_data.hp_effect_type_ == HP_EFFECT_TYPE.kFIXED_HITPOINT)
			{
				hp = base.game_system.battle_calculation_system.recovery_caluclation.GetRecoveryHP(characterControl, param.UseCnditionParam()[0].condition_power);
			}
			else if (param.attack_data.hp_effect_type_ == HP_EFFECT_TYPE.kFIXED_STATUS)
			{
				hp = base.game_system.battle_calculation_system.recovery_caluclation.GetRecoveryHP(this.manager_.action_chara_, characterControl, param.attack_data.skillparam[0], param.Healing_Hp);
			}
			base.StartCoroutine(characterControl.StartRebirthCoroutine(hp, wait_time));
		}
	}

	/// <summary>
	/// Builds the target list for buff, heal and removal steps from the motion's target kind.
	/// SecondaryEffect is treated as the current target here, while damage handles it as a random
	/// target. Kinds not listed return an empty list.
	/// </summary>
	private List<CharacterControl> GetCharacterList(CharacterControl control, MotionTarget target)
	{
		List<CharacterControl> list = new List<CharacterControl>();
		switch (target)
		{
		case MotionTarget.Myself:
			list.Add(control);
			break;
		case MotionTarget.Target:
		case MotionTarget.SecondaryEffect:
		case MotionTarget.CurrentTarget:
			list.Add(control.targetCtrl);
			break;
		case MotionTarget.CurrentSide:
		case MotionTarget.DifferentSide:
			list = this.manager_.GetForceList(control, target);
			break;
		case MotionTarget.All:
			list.AddRange(this.manager_.player_list);
			list.AddRange(this.manager_.enemy_list);
			break;
		case MotionTarget.DifferentRandom:
			list = this.manager_.battle_main.battle_system_control.battle_target_list;
			break;
		}
		return list;
	}

	/// <summary>
	/// Starts a heal coroutine on each target, staggered 0.2 s per position, or with no delay for a
	/// single target, and returns true if at least one target was processed. The recovery voice is
	/// skipped for targets that can't be healed, for targets that are not human models, and for
	/// targets with the same model ID as the acting character.
	/// </summary>
	private bool SetHealingHP(CharacterControl action_character, List<CharacterControl> target_list, HP_EFFECT_TYPE hp_change_type, MotionParamClass motion_data)
	{
		bool result = false;
		for (int i = 0; i < target_list.Count; i++)
		{
			float wait_time = this.effect_delay_per_character * (float)i;
			if (target_list.Count == 1)
			{
				wait_time = 0f;
			}
			int characterModelID = target_list[i].CharaParam.CharacterModelID;
			if (!target_list[i].CheckCondition(ConditionKind.kHEALING_INVALID) && target_list[i].CheckHumanModel && this.manager_.action_chara_.CharacterModelID != target_list[i].CharacterModelID)
			{
				string chara_name = characterModelID.ToString("D4");
				base.game_system.data_system.battle_data_system.voice_manager.Play(BattleVoiceManager.SOUNDTYPE.RECOVERY, chara_name, false, -1);
			}
			int recovery_hp = 0;
			if (hp_change_type == HP_EFFECT_TYPE.kFIXED_HITPOINT)
			{
				recovery_hp = base.game_system.battle_calculation_system.recovery_caluclation.GetRecoveryHP(target_list[i], motion_data.Healing_Hp);
			}
			else if (hp_change_type == HP_EFFECT_TYPE.kFIXED_STATUS)
			{
				recovery_hp = base.game_system.battle_calculation_system.recovery_caluclation.GetRecoveryHP(action_character, target_list[i], motion_data.UseSkillParam()[0], motion_data.Healing_Hp);
			}
			bool condition_check = false;
			// Targets with heal-invalid or damage-invalid get the flag passed to
			// HealingCoroutines, so the heal is still started and the coroutine handles the
			// blocked case.
			if (target_list[i].CheckCondition(ConditionKind.kHEALING_INVALID) || target_list[i].CheckCondition(ConditionKind.kDEFENSE_DAMAGE_INVALID))
			{
				condition_check = true;
			}
			base.StartCoroutine(target_list[i].HealingCoroutines(recovery_hp, false, condition_check, wait_time));
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Plays one removal sound, which is the debuff-reset sound when the condition is classed as a
	/// debuff, then removes the condition from each target with the same per-position stagger as
	/// healing. Voices follow the same human-model and not-the-actor test as healing. Removing a
	/// buff plays BATTLE_VOICE_NON, while removing a debuff or all debuffs plays the recovery
	/// voice.
	/// </summary>
	private void RemoveCondition(List<CharacterControl> target_list, ConditionKind condition_mark)
	{
		string se_name = "se_bt_sub_buffreset_0001";
		BuffDeBuffType buffDebuffDetection = this.manager_.battle_main.battle_system_control.condition_manager_.CheckTypeBuffDebuff(condition_mark);
		if (buffDebuffDetection == BuffDeBuffType.DEBUFF)
		{
			se_name = "se_bt_sub_debuff_reset0001";
		}
		base.game_system.sound_ctrl.PlaySE(se_name, false);
		for (int i = 0; i < target_list.Count; i++)
		{
			float wait_time = this.effect_delay_per_character * (float)i;
			if (target_list.Count == 1)
			{
				wait_time = 0f;
			}
			if (target_list[i].CheckHumanModel && this.manager_.action_chara_.CharacterModelID != target_list[i].CharacterModelID)
			{
				string chara_name = target_list[i].CharaParam.CharacterModelID.ToString("D4");
				BattleVoiceManager.SOUNDTYPE soundtype = BattleVoiceManager.SOUNDTYPE.BATTLE_VOICE_NON;
				switch (buffDebuffDetection)
				{
				case BuffDeBuffType.BUFF:
					break;
				case BuffDeBuffType.DEBUFF:
					soundtype = BattleVoiceManager.SOUNDTYPE.RECOVERY;
					break;
				case BuffDeBuffType.OTHER:
					if (condition_mark == ConditionKind.kALL_DEBUFF)
					{
						soundtype = BattleVoiceManager.SOUNDTYPE.RECOVERY;
					}
					break;
				}
				base.game_system.data_system.battle_data_system.voice_manager.Play(soundtype, chara_name, false, -1);
			}
			// The three all-conditions kinds go through the remove-all coroutine, and every other
			// kind removes just that one condition.
			if (condition_mark == ConditionKind.kALL_BUFF || condition_mark == ConditionKind.kALL_DEBUFF || condition_mark == ConditionKind.kALL_BUFF_DEBUFF)
			{
				base.StartCoroutine(target_list[i].StartRemoveTargetAllConditionCoroutine(condition_mark, wait_time));
			}
			else
			{
				base.StartCoroutine(target_list[i].StartRemoveTargetbuffCoroutine(condition_mark, wait_time));
			}
		}
	}

	/// <summary>
	/// Adds a buff to each distinct target. Duplicates are removed while keeping first-seen order;
	/// for example, [A, B, A, C] becomes [A, B, C]. kDEAD kills the target at once. Any other
	/// condition is applied only if the attack didn't miss that target or dealt it positive damage.
	/// </summary>
	private void SetCondition(CharacterControl control, List<CharacterControl> original_target_list, BattleParam.BuffParameter buff_param, bool self_check, int ordinal_number)
	{
		List<CharacterControl> list = new List<CharacterControl>(original_target_list);
		List<CharacterControl> unique_targets = new List<CharacterControl>();
		CharacterControl first_chara = null;
		while (list.Count > 0)
		{
			first_chara = list.First<CharacterControl>();
			unique_targets.Add(first_chara);
			list.RemoveAll((CharacterControl item) => item == first_chara);
		}
		for (int i = 0; i < unique_targets.Count; i++)
		{
			CharacterControl characterControl = unique_targets[i];
			if (buff_param.Condition_Mark == ConditionKind.kDEAD)
			{
				characterControl.Dead();
			}
			else if (!this.manager_.battle_main.battle_system_control.damage_controller_.GetMissCheck(unique_targets[i]) || this.manager_.battle_main.battle_system_control.damage_controller_.GetTotalDamage(unique_targets[i]) > 0)
			{
				// Each target's delay comes from its position and the condition's ordinal, so
				// labels for several conditions on several targets appear one after another.
				float delayTime = this.GetDelayTime(unique_targets.Count, i, ordinal_number);
				BuffDebuffDetection buffDebuffDetection = this.manager_.battle_main.battle_system_control.condition_manager_.GetBuffDebuffDetection(characterControl, buff_param.Condition_Mark);
				ConditionKind condition_mark = ConditionKind.kNONE;
				// On HIT the buff is added and its kind is shown. Otherwise a guard effect plays,
				// and the label gets kNONE with the detection result.
				if (buffDebuffDetection == BuffDebuffDetection.HIT)
				{
					bool self_hit = false;
					if (self_check)
					{
						// self_hit is true only when self_check is on and the target is the
						// caster.
						self_hit = (control == characterControl);
					}
					this.manager_.maya_camera.WaitStart(delayTime);
					characterControl.AddBuff(buff_param, self_hit, delayTime, false);
					condition_mark = buff_param.Condition_Mark;
					if (buff_param.Condition_Mark == ConditionKind.kCHAIN_POINT_DOWN)
					{
						this.StartKisunaDamage(buff_param.Condition_Power);
					}
				}
				else
				{
					base.StartCoroutine(characterControl.StartDisplayEffectCoroutines(this.effects_.guard, effect_base_position.center, delayTime));
				}
				// The name label is timed half a second before the buff delay; with a 0.2 s delay
				// that is -0.3.
				this.manager_.battle_main.ui_control.buff_name_sprite_manager.SetTextSprite(characterControl, condition_mark, UsePurposeType.Add, buffDebuffDetection, ordinal_number, delayTime - 0.5f);
			}
		}
	}

	/// <summary>
	/// Delay equals 0.2 s times the member's position, plus 0.2 s times the ordinal, with the
	/// position part zeroed when there is one target. For example, 3 targets, member 2, ordinal 1
	/// gives 0.4 + 0.2 = 0.6. A single target with ordinal 2 gives 0.4.
	/// </summary>
	private float GetDelayTime(int target_number, int menber_order_number, int ordinal_number)
	{
		float delay = this.effect_delay_per_character * (float)menber_order_number;
		if (target_number == 1)
		{
			delay = 0f;
		}
		float ordinal_delay = this.effect_delay_per_character * (float)ordinal_number;
		delay += ordinal_delay;
		return delay;
	}

	/// <summary>
	/// Lands one hit on one target after its stagger and lead-time waits. Nothing happens if the
	/// attacker is dead. The hit count is decremented before any wait, so last_attack reflects this
	/// hit at the moment it is queued, not when it lands.
	/// </summary>
	private IEnumerator SetDamageEffect(CharacterControl control, DamageData data, CharacterControl target_ctrl, MotionParamClass param, float delay = 0f)
	{
		if (!control.CharaParam.dead)
		{
			this.manager_.battle_main.battle_system_control.damage_controller_.DecrementHitCount(target_ctrl);
			bool last_attack = this.manager_.battle_main.battle_system_control.damage_controller_.GetAttackEnd(target_ctrl);
			AttackResult hit_result = AttackResult.Hit;
			if (delay > 0f)
			{
				this.manager_.maya_camera.WaitStart(delay);
				yield return new WaitForSeconds(delay);
			}
			bool shakking = data.Shake;
			// The final hit on a lone boss that the controller marks as dying turns off screen
			// shake and halves Time.timeScale. It is skipped when the boss has
			// not_dead_flag_unison set or the debug flag shown is on. WaitForSeconds runs on
			// scaled time, so the waits that follow take longer in real time.
			if (last_attack && target_ctrl.KIND == CharacterKind.kBoss && this.manager_.boss_enemy_list.Count == 1 && this.manager_.battle_main.battle_system_control.damage_controller_.GetDeadFlag(target_ctrl) && !target_ctrl.CharaParam.not_dead_flag_unison && !base.game_system.debug_input_system.GetDebugFlag("[04]NOT_ENEMY_DEAD"))
			{
				shakking = false;
				Time.timeScale = 0.5f;
			}
			// This wait pays back the BossDeadSlowTime lead that DamageEffectCoroutine took off.
			// Hits shorter than the lead wait only their own DelayTime.
			if (data.DelayTime - BossDeadSlowTime > 0f)
			{
				this.manager_.maya_camera.WaitStart(BossDeadSlowTime);
				yield return new WaitForSeconds(BossDeadSlowTime);
			}
			else
			{
				this.manager_.maya_camera.WaitStart(data.DelayTime);
				yield return new WaitForSeconds(data.DelayTime);
			}
			// The damage value is read again from the controller by index when the hit lands, not
			// taken from the queued data.
			DamageData damage = this.manager_.battle_main.battle_system_control.damage_controller_.GetDamage(target_ctrl, data.index_num);
			this.manager_.target_damage_ = damage.damage;
			Transform effect_tf = this.SetDamage(target_ctrl, damage, data.RandomPosition, hit_result, control.CharaParam.kind_, shakking);
			if (control.KIND == CharacterKind.kPlayer || control.KIND == CharacterKind.kFriend)
			{
				this.manager_.battle_main.ui_control.hit_count_manager.AddHitCount();
			}
			// The damage-kind decoration starts at the hit effect's position, moves left and up on
			// screen by the random pixel offsets, and is mapped back to world space. It despawns
			// after 1 second.
			Transform c_tf = this.character_effect_.GetCharacterEffect(data.damegeKind);
			if (c_tf)
			{
				Transform eff = this.SpawnEffect(c_tf, true);
				eff.parent = target_ctrl.ctrlTransform;
				eff.position = effect_tf.position;
				Vector3 screen_position = this.manager_.maya_camera.mayacamera.WorldToScreenPoint(eff.position) + Vector3.left * this.RandomScreenWidth + Vector3.up * this.RandomScreenHeight;
				eff.position = this.manager_.maya_camera.mayacamera.ScreenToWorldPoint(screen_position);
				eff.localEulerAngles = Vector3.zero;
				this.SetEffectParent(eff);
				this.DespawnEffect(eff, 1f);
			}
			// Only the target's last hit shows finish labels, writes the log unless the player is
			// in fever, refreshes the affected buff turns and checks for death.
			if (last_attack)
			{
				this.DisplayFinishLabel(effect_tf, target_ctrl);
				KizunaGaugeController kizuna_ctrl = this.manager_.battle_main.ui_control.kizuna_gauge_controller;
				if (!kizuna_ctrl.GetFeverFlag(KizunaGaugeTarget.kPLAYER))
				{
					this.manager_.battle_main.ui_control.battle_log_manager.SetTarktLog(this.manager_);
				}
				if (target_ctrl.CheckCondition(ConditionKind.kDEFENSE_DAMAGE_INVALID) || target_ctrl.CheckCondition(ConditionKind.kCOUNTER_ATTACK))
				{
					target_ctrl.UpdateBuffTurn(DecrementType.NONE, false);
				}
				if (target_ctrl.CheckCondition(ConditionKind.kDEFENSE_DAMAGE_INVALID) || control.CheckCondition(ConditionKind.kCOUNTER_ATTACK))
				{
					control.UpdateBuffTurn(DecrementType.NONE, false);
				}
				target_ctrl.CheckDead(true);
			}
		}
		yield break;
	}

	/// <summary>
	/// Shows critical, killer and hit-count labels on enemies only, since player-side characters
	/// return early. The critical label needs at least 1 total damage.
	/// </summary>
	private void DisplayFinishLabel(Transform effect_tf, CharacterControl target_ctrl)
	{
		if (target_ctrl.KIND <= CharacterKind.kFriend)
		{
			return;
		}
		bool critical = this.manager_.battle_main.battle_system_control.damage_controller_.GetCritical(target_ctrl);
		int total_damage = this.manager_.battle_main.battle_system_control.damage_controller_.GetTotalDamage(target_ctrl);
		if (critical && total_damage >= 1)
		{
			target_ctrl.HPGauge.DisplayCriticalLabel();
		}
		List<ConditionKind> killer_condition_list = this.manager_.battle_main.battle_system_control.damage_controller_.GetConditionKiller(target_ctrl);
		foreach (ConditionKind condition_mark in killer_condition_list)
		{
			target_ctrl.HPGauge.DisplayConditionKillerLabel((int)condition_mark);
		}
		List<int> killer_chara_kind_list = this.manager_.battle_main.battle_system_control.damage_controller_.GetKiller(target_ctrl);
		foreach (int kind_id in killer_chara_kind_list)
		{
			target_ctrl.HPGauge.DisplayKillerLabel(kind_id);
		}
		if (this.manager_.battle_main.ui_control.hit_sprite_manager != null)
		{
			int hit_number = this.manager_.battle_main.battle_system_control.damage_controller_.GetTargetHitNum(target_ctrl);
			this.manager_.battle_main.ui_control.hit_sprite_manager.SetHitSprite(effect_tf, hit_number);
		}
	}

	/// <summary>
	/// Applies one hit to a target and returns the spawned hit effect. It picks the guard or
	/// attribute-advantage hit effect, turns it toward the camera, parents it to the target at the
	/// given local position, queues the attribute effect or plays the neutral hit sound, shows the
	/// damage number, despawns the effect after 0.6 s and subtracts HP.
	/// </summary>
	public Transform SetDamage(CharacterControl target_ctrl, DamageData damage, Vector3 loacal_position, AttackResult hit_result, CharacterKind attacker_kind, bool shakking)
	{
		Attribute damageAttribute = this.manager_.battle_main.battle_system_control.damage_controller_.GetDamageAttribute(target_ctrl);
		AttributeAdvantage advantage = this.manager_.attribute_determination.GetAdvantage(attacker_kind, damageAttribute, target_ctrl.CharaParam);
		BillboardEffect attackEffect = null;
		// The damaged motion and damage voice run only for at least 1 damage, so zero-damage hits
		// show just the effect and number.
		if (damage.damage >= 1)
		{
			target_ctrl.BattleMotion.PlayDamaged(hit_result, shakking);
		}
		Transform spawn;
		Transform set_effect;
		if (hit_result == AttackResult.Guard)
		{
			spawn = this.effects_.guard.transform;
			base.game_system.sound_ctrl.PlaySE("se_bt_0002", false);
			set_effect = this.SpawnEffect(spawn, true);
		}
		else
		{
			switch (advantage)
			{
			case AttributeAdvantage.Advantageous:
				attackEffect = this.attributeEffects.HitEffects.GoodEffect;
				break;
			case AttributeAdvantage.Disadvantage:
				attackEffect = this.attributeEffects.HitEffects.BadEffect;
				break;
			default:
				attackEffect = this.attributeEffects.HitEffects.NormalEffect;
				break;
			}
			spawn = attackEffect.transform;
			set_effect = this.SpawnEffect(spawn, true);
			BillboardEffect billboard = set_effect.GetComponent<BillboardEffect>();
			billboard.target = this.manager_.maya_camera.mayacamera.transform;
		}
        set_effect.parent = target_ctrl.ctrlTransform;
        set_effect.localPosition = loacal_position;
        // SetEffectParent runs after the local position is set, so the position is computed under
        // the target's transform.
        this.SetEffectParent(set_effect);
		if (damageAttribute != Attribute.None)
		{
			base.StartCoroutine(this.DelayEffect(damageAttribute, set_effect, advantage));
		}
		else
		{
			base.game_system.sound_ctrl.PlaySE("se_bt_0012", false);
		}
		if (damage.damage >= 1)
		{
			target_ctrl.PlayDamageVoice();
		}
		this.manager_.battle_main.ui_control.damage_sprite_manager.SetDamage(set_effect, damage.damage, advantage, false, damage.blind);
		this.DespawnEffect(set_effect, 0.6f);
		// This value is used only to test for guts; for example, 50 HP taking 80 damage gives -30.
		int hp = target_ctrl.CharaParam.hp_ - damage.damage;
		// Guts leaves the target at 1 HP instead of 0 or less. While kPlayed it holds on later lethal
		// hits, until a guts step of BattleAfterConditionState (the action's first target, or the
		// actor) sets kInability and removes it; DamageController.SetKill keeps a kPlayed target alive.
		if (target_ctrl.CheckCondition(ConditionKind.kGUTS) && hp <= 0 && (target_ctrl.GutsFlags == GutsFlagsKind.kNotPlayed || target_ctrl.GutsFlags == GutsFlagsKind.kPlayed))
		{
			target_ctrl.CharaParam.hp_ = 1;
			target_ctrl.GutsFlags = GutsFlagsKind.kPlayed;
		}
		else
		{
			target_ctrl.CharaParam.hp_ -= damage.damage;
		}
		return set_effect;
	}

	/// <summary>
	/// Waits the attribute delay, then spawns the attribute effect for this advantage. It is placed
	/// using the hit effect's world position and angles, then plays the attribute sound and
	/// despawns after 0.6 s. Attributes with no effect set end the coroutine before any sound
	/// plays.
	/// </summary>
	private IEnumerator DelayEffect(Attribute attribute_attack_, Transform parent_tf, AttributeAdvantage advantage)
	{
		if (this.manager_)
		{
			yield return new WaitForSeconds(this.attributeEffects.delay_time);
			Transform trs = this.GetAttributeEffect(attribute_attack_, advantage);
			if (trs == null)
			{
				yield break;
			}
			Transform set_eff = this.SpawnEffect(trs, true);
			BillboardEffect eff = set_eff.GetComponent<BillboardEffect>();
			eff.target = this.manager_.maya_camera.mayacamera.transform;
			set_eff.localPosition = parent_tf.position;
			set_eff.localEulerAngles = parent_tf.eulerAngles;
			this.AdvantageSoundPlay(attribute_attack_, advantage);
			this.DespawnEffect(set_eff, 0.6f);
		}
		yield break;
	}

	/// <summary>
	/// Picks the sound for each of the five attributes; any other attribute leaves the name empty.
	/// </summary>
	private void AdvantageSoundPlay(Attribute attribute, AttributeAdvantage advantage)
	{
		string se_name = string.Empty;
		switch (attribute)
		{
		case Attribute.Fire:
			se_name = "se_bt_0007";
			break;
		case Attribute.Water:
			se_name = "se_bt_0008";
			break;
		case Attribute.Wind:
			se_name = "se_bt_0009";
			break;
		case Attribute.Shine:
			se_name = "se_bt_0010";
			break;
		case Attribute.Dark:
			se_name = "se_bt_0011";
			break;
		}
		base.game_system.sound_ctrl.PlaySE(se_name, false);
	}

	/// <summary>
	/// Selects the attribute's effect set, then its bad, good or normal variant by advantage. It
	/// returns null for attributes without a set.
	/// </summary>
	private Transform GetAttributeEffect(Attribute attribute_attack, AttributeAdvantage advantage)
	{
		AttributeEffect a = null;
		switch (attribute_attack)
		{
		case Attribute.Fire:
			a = this.attributeEffects.FireEffects;
			break;
		case Attribute.Water:
			a = this.attributeEffects.WaterEffects;
			break;
		case Attribute.Wind:
			a = this.attributeEffects.WindEffects;
			break;
		case Attribute.Shine:
			a = this.attributeEffects.ShineEffects;
			break;
		case Attribute.Dark:
			a = this.attributeEffects.DarkEffects;
			break;
		default:
			return null;
		}
		if (advantage == AttributeAdvantage.Disadvantage)
		{
			return a.BadEffect.transform;
		}
		if (advantage == AttributeAdvantage.Advantageous)
		{
			return a.GoodEffect.transform;
		}
		return a.NormalEffect.transform;
	}

	/// <summary>
	/// Places a spawned attack effect relative to the attacker, the attacker's target, the world or
	/// the battle camera. With isOriginChild the effect is parented and Position and Angle are
	/// local. Without it, they are turned into world values once, so the effect doesn't follow
	/// later motion.
	/// </summary>
	private void SetEffectOrigin(CharacterControl control, AttackEffectData data, Transform effect_tf)
	{
		switch (data.Origin)
		{
		case EffectOrigin.Myself:
			if (data.isOriginChild)
			{
				effect_tf.SetParent(control.BattleMotion.bodyRootTransform);
				effect_tf.localPosition = data.Position;
				effect_tf.localEulerAngles = data.Angle;
			}
			else
			{
				effect_tf.eulerAngles = control.BattleMotion.bodyRootTransform.eulerAngles + data.Angle;
				effect_tf.position = control.BattleMotion.bodyRootTransform.TransformPoint(data.Position);
			}
			break;
		case EffectOrigin.Target:
			if (data.isOriginChild)
			{
				effect_tf.SetParent(control.targetCtrl.BattleMotion.bodyRootTransform);
				effect_tf.localPosition = data.Position;
				effect_tf.localEulerAngles = data.Angle;
			}
			else
			{
				effect_tf.eulerAngles = control.targetCtrl.BattleMotion.bodyRootTransform.eulerAngles + data.Angle;
				effect_tf.position = control.targetCtrl.BattleMotion.bodyRootTransform.TransformPoint(data.Position);
			}
			break;
		case EffectOrigin.World:
			effect_tf.SetParent(control.ctrlTransform);
			// World origin adds Position to the model's world position, along world axes rather
			// than the model's own axes.
			effect_tf.position = data.Position + control.BattleMotion.modelTransform.position;
			effect_tf.localEulerAngles = data.Angle;
			break;
		case EffectOrigin.BattleCamera:
			if (data.isOriginChild)
			{
				effect_tf.SetParent(this.manager_.maya_camera.mayacamera.transform);
				effect_tf.localPosition = data.Position;
				effect_tf.localEulerAngles = data.Angle;
			}
			else
			{
				effect_tf.eulerAngles = this.manager_.maya_camera.mayacamera.transform.eulerAngles + data.Angle;
				effect_tf.position = this.manager_.maya_camera.mayacamera.transform.TransformPoint(data.Position);
			}
			break;
		default:
		{
			// Any other origin is looked up by the enum value's name as a child transform in the
			// attacker's model.
			Transform childTrans = Utility.GetChildTrans(control.BattleMotion.modelTransform, data.Origin.ToString());
			if (data.isOriginChild)
			{
				effect_tf.SetParent(childTrans);
				effect_tf.localPosition = data.Position;
				effect_tf.localEulerAngles = data.Angle;
			}
			else
			{
				effect_tf.eulerAngles = childTrans.eulerAngles + data.Angle;
				effect_tf.position = childTrans.TransformPoint(data.Position);
			}
			break;
		}
		}
		effect_tf.localScale = Vector3.one;
	}

	/// <summary>
	/// Lead time taken off each hit's DelayTime before the hit is started, and waited out again in
	/// SetDamageEffect.
	/// </summary>
	private const float BossDeadSlowTime = 0.3f;

	/// <summary>
	/// Matches the upper bound RandomFloat uses for the hit stagger.
	/// </summary>
	public const float RandomFloatMax = 0.15f;

	private bool load_end_;

	private bool load_all_end_;

	[SerializeField]
	private BattleStateManager manager_;

	private CharacterEffectParams character_effect_;

	public AttributeAttackEffects attributeEffects;

	public EffectsParam effects_;

	/// <summary>
	/// Used by revival, healing, removal and buff-delay staggering.
	/// </summary>
	private float effect_delay_per_character_ = 0.2f;
}
