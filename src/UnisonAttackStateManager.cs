/*
 * Checks weapon advantage against a weakness bitmask, and drives the unison attack as a state
 * machine. Play picks the flagged main character on the acting side, stores the callback and
 * enters Start. Start lines that side up and plays each member's start motion, effects and voices
 * in turn. The Play state runs the team camera clip and a white fade-out. End repositions
 * characters, applies damage to the opposing side and invokes the stored callback. With
 * skip_battle_motion set, the states skip their camera, motion and effect work, but the state
 * order and damage still run.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class WeaponCompatibility
{
	public WeaponCompatibility()
	{

	}

	/// <summary>
	/// Returns Advantageous when the weakness mask has the bit for the weapon's numeric value set,
	/// else Apposition. Example: weapon value 2 tests 1 &lt;&lt; 2 = 4, so weakness 6 gives
	/// Advantageous and weakness 3 gives Apposition.
	/// </summary>
	public WeaponAdvantage GetWeaponAdvantage(Weapon action_character_weapon, Weakness target_weakness)
	{
		WeaponAdvantage weaponAdvantage = WeaponAdvantage.Apposition;

		//ビットがたっていたら
		if (((int)target_weakness & (1 << (int)action_character_weapon)) != 0)
		{
			//有利武器
			weaponAdvantage = WeaponAdvantage.Advantageous;
		}
		return weaponAdvantage;
	}
}
public class UnisonAttackStateManager : StateContextBase<UnisonAttackStateManager, UnisonAttackStateManager.UnisonAttackInitState>
{
	/// <summary>
	/// Seconds waited after the last member's start motion before the Play state begins.
	/// </summary>
	[SerializeField]
	private float unison_start_wait = 1.5f;
	/// <summary>
	/// Seconds between one member's start motion and the next.
	/// </summary>
	[SerializeField]
	private float unison_play_wait = 0.65f;
	/// <summary>
	/// Delay after the damage camera clip starts before the hit effect spawns.
	/// </summary>
	[SerializeField]
	private float effect_time_ = 0.75f;
	[SerializeField]
	private BattleStateManager battle_state_manager_;
	/// <summary>
	/// Prefab spawned as the hit effect over the defending side's centre.
	/// </summary>
	[SerializeField]
	private Transform debug_effect_prefab_;
	/// <summary>
	/// Added to the effect's local position after it is placed at the defending centre;
	/// effect_scale_ becomes its local scale.
	/// </summary>
	[SerializeField]
	private Vector3 effect_position_ = Vector3.one;
	[SerializeField]
	private Vector3 effect_scale_ = Vector3.one;
	/// <summary>
	/// Per-weapon motion data for main and sub members, keyed by weapon kind; InitDictionary on it
	/// runs when the Init state is entered.
	/// </summary>
	[SerializeField]
	private UnisonAttackMotionParamObj unison_motion_param_;
	/// <summary>
	/// Set by Play; every state uses it to tell which side attacks.
	/// </summary>
	private CharacterControl main_character_;
	private System.Action call_back_;

	private MayaCamera maya_camera
	{
		get
		{
			return battle_state_manager_.maya_camera;
		}
	}

    private void InitDictionary()
    {
        unison_motion_param_.InitDictionary();
    }

    /// <summary>
    /// Lower-cased weapon kind of the first entry in player_list, used to build camera and motion
    /// clip names whichever side attacks.
    /// </summary>
    private string GetMainCharacterWeaponName
    {
        get
        {
            return battle_state_manager_.player_list[0].CharaParam.weapon_kind.ToString().ToLower();
        }
    }

	/// <summary>
	/// Makes the flagged main member on the current actor's side the new actor, keeps the callback
	/// for the End state, then starts the sequence. Find returns null when no member on that side
	/// is flagged.
	/// </summary>
	public void Play(System.Action call_back)
	{
		if (battle_state_manager_.action_chara_.CheckPlayer())
		{
			main_character_ = battle_state_manager_.player_list.Find(item => item.unison_attack_main_);
		}
		else
		{
			main_character_ = battle_state_manager_.enemy_list.Find(item => item.unison_attack_main_);
		}
		battle_state_manager_.action_chara_ = main_character_;
		call_back_ = call_back;
		SetState<UnisonAttackStartState>();
	}

    public class UnisonAttackEndState : StateBase<UnisonAttackStateManager>
	{
		List<CharacterControl> target_list = new List<CharacterControl>();
		List<CharacterControl> at_target_list = new List<CharacterControl>();

		public override void OnEnter(UnisonAttackStateManager context)
		{
			// target_list holds the attacking side and at_target_list the side that takes damage.
			target_list.Clear();
			target_list = context.main_character_.CheckPlayer() == false
					   ? context.battle_state_manager_.enemy_list
					   : context.battle_state_manager_.player_list;

			at_target_list = context.main_character_.CheckPlayer() == false
					   ? context.battle_state_manager_.player_list
					   : context.battle_state_manager_.enemy_list;

			if (false == GameSystem.instance.data_system.user_param.skip_battle_motion)
			{
				// The party count, or the original enemy parameter count when enemies attack,
				// selects a formation row at index data - 1. A party of 3 uses row 2, and each
				// member takes its slot there by player_number.
				int data = GameSystem.instance.data_system.battle_data_system.battle_party.param_list.Count;
				if (!context.main_character_.CheckPlayer())
				{
					data = GameSystem.instance.data_system.battle_data_system.enemy_param_org.Count;
				}
				foreach (var character in target_list)
				{
					if (character.CheckPlayer())
					{
						character.ctrlTransform.localPosition = context.battle_state_manager_.model_root.root_param_.player_positions[data - 1].position[character.player_number];
					}
					else
					{
						character.ctrlTransform.localPosition = context.battle_state_manager_.model_root.root_param_.enemy_positions[data - 1].position[character.player_number];
					}
					// Undoes the facing the Start state gave members when it lined them up.
					character.ctrlTransform.eulerAngles = Vector3.zero;
					character.BattleMotion.AngleReset();

				}
			}

			context.battle_state_manager_.battle_main.battle_system_control.SetUnisonLastTarget(context.battle_state_manager_.action_chara_);
			context.battle_state_manager_.battle_main.battle_system_control.SetUnisonLastDamage(target_list, 1);

			// Aims the camera at the defending side's centre using that side's model anchor
			// rotation.
			if (false == GameSystem.instance.data_system.user_param.skip_battle_motion)
			{
				if (context.main_character_.CheckPlayer())
				{
					context.maya_camera.SetPositionRotate(context.battle_state_manager_.enemy_center_position, context.battle_state_manager_.model_root.GetModelAnchors(true).eulerAngles);
				}
				else
				{
					context.maya_camera.SetPositionRotate(context.battle_state_manager_.player_center_position, context.battle_state_manager_.model_root.GetModelAnchors(false).eulerAngles);
				}
			}
			context.StartCoroutine(stateCoroutine(context));
		}

		private IEnumerator stateCoroutine(UnisonAttackStateManager context)
		{
			yield return new WaitForSeconds(0.2f);

			Transform trs = null;

			if (false == GameSystem.instance.data_system.user_param.skip_battle_motion)
			{
				// Fades back in from the white the Play state faded out to.
				GameSystem.instance.fade.fade_in(Color.white, 0);
				context.maya_camera.PlayAnim("UnisonAttackDamage");
				yield return new WaitForSeconds(context.effect_time_);

				// Parented without keeping world position, then moved to the defending centre and
				// offset by effect_position_ in local space.
				trs = context.battle_state_manager_.battle_effect.SpawnEffect(context.debug_effect_prefab_);
				trs.SetParent(context.battle_state_manager_.transform, false);

				if (context.main_character_.CheckPlayer())
				{
					trs.position = context.battle_state_manager_.enemy_center_position;
				}
				else
				{
					trs.position = context.battle_state_manager_.player_center_position;
				}
				trs.localScale = context.effect_scale_;
				trs.localPosition += context.effect_position_;
			}

			int enemy_count = at_target_list.Count;

			GameSystem.instance.sound_ctrl.PlaySE("se_bt_he_union_0004");

			// Damage is dealt to every defender from the last index down, even when motions are
			// skipped.
			for (int i = enemy_count - 1; i >= 0; --i)
			{
				if (false == GameSystem.instance.data_system.user_param.skip_battle_motion)
				{
					context.battle_state_manager_.battle_effect.DespawnEffect(trs, 2.0f);
				}

				// The popup offset is 1.2 units up plus a random point within a 0.5-unit sphere.
				context.battle_state_manager_.battle_effect.SetDamage(at_target_list[i],
															context.battle_state_manager_.battle_main.battle_system_control.damage_controller_.GetDamage(at_target_list[i], 0),
															Vector3.up * 1.2f + UnityEngine.Random.insideUnitSphere * 0.5f,
															AttackResult.Hit,
															CharacterKind.kPlayer, true);

				context.battle_state_manager_.battle_main.battle_system_control.damage_controller_.NotCounter();
				// Defenders with the damage-invalid condition have their buff turns updated right
				// after the hit.
				if (at_target_list[i].CheckCondition(ConditionKind.kDEFENSE_DAMAGE_INVALID))
				{
					at_target_list[i].UpdateBuffTurn(DecrementType.NONE, false);
				}
				at_target_list[i].CheckDead(false);
			}

			yield return new WaitForSeconds(0.2f);

			// Waits out the damage camera clip before updating the treasure count.
			yield return new WaitForSeconds(context.maya_camera.GetCameraAnimTime());

			context.battle_state_manager_.battle_main.ui_control.tresure_info.SetTresureItemNumber(true);

			yield return new WaitForSeconds(0.25f);

			GameSystem.instance.fade.reset_speed();
			// The callback given to Play runs last, after the fade speed is restored.
			context.call_back_();
		}
	}

	public class UnisonAttackInitState : StateBase<UnisonAttackStateManager>
	{
		public override void OnEnter(UnisonAttackStateManager context)
		{
			context.InitDictionary();
		}
	}

	public class UnisonAttackPlayState : StateBase<UnisonAttackStateManager>
	{
		List<CharacterControl> target_list = new List<CharacterControl>();

		public override void OnEnter(UnisonAttackStateManager context)
		{
			target_list.Clear();
			// target_list is the attacking side, whose members all play the attack motion.
			target_list = context.main_character_.CheckPlayer() == false
						? context.battle_state_manager_.enemy_list
					    : context.battle_state_manager_.player_list;
			context.StartCoroutine(stateCoroutine(context));
		}

		private IEnumerator stateCoroutine(UnisonAttackStateManager context)
		{
			if (false == GameSystem.instance.data_system.user_param.skip_battle_motion)
			{
				// The camera clip name joins the main weapon name and side size; weapon name w
				// with 3 members plays "UnisonAttack_w_3".
				context.maya_camera.PlayAnim("UnisonAttack_" + context.GetMainCharacterWeaponName + "_" + target_list.Count);
				GameSystem.instance.sound_ctrl.PlaySE("se_bt_he_union_0003");
				foreach (var chara in target_list)
				{
					// The main member plays its own clip; the others play a clip named after the
					// main's weapon.
					if (chara.unison_attack_main_ == true)
					{
						chara.BattleMotion.AnimatorPlay("UnisonAttack_main", true);
					}
					else
					{
						chara.BattleMotion.AnimatorPlay("UnisonAttack_" + context.GetMainCharacterWeaponName, true);
					}

					// Every member aims at the enemy centre, whichever side is attacking.
					chara.AimTarget(context.battle_state_manager_.enemy_center_position);

					GameSystem.instance.data_system.battle_data_system
					  .voice_manager.Play
						(BattleVoiceManager.SOUNDTYPE.KIZUNA_DRIVE_ALL_ATTACK
						, chara.CharacterModelID.ToString("D4")
						, false);
				}

				yield return null;

				float camera_end_time = context.maya_camera.GetCameraAnimTime();
				// The throw phase starts 2 seconds before the camera clip ends, so a 5-second clip
				// waits 3 seconds.
				float throwmotion_start_time = camera_end_time - 2f;
				float time_speed = GameSystem.instance.data_system.user_param.play_time;

				yield return new WaitForSeconds(throwmotion_start_time);

				GameSystem.instance.fade.ReverseSpeed = 10.0f;
				// Slows the game to a fifth of the user play speed for the flash. With play_time 2
				// the scale is 0.4, and the next wait is 0.2 scaled seconds, 0.5 real seconds.
				Time.timeScale = 0.2f * time_speed;
				yield return new WaitForSeconds(0.1f * time_speed);
				GameSystem.instance.fade.fade_out(Color.white, 0);
				while (false == GameSystem.instance.fade.is_end)
				{
					yield return null;
				}
				GameSystem.instance.fade.reset_speed();
				// Restores the normal time scale from the user play speed once the white fade-out
				// completes.
				Time.timeScale = (float)GameSystem.instance.data_system.user_param.play_time;
			}

			context.SetState<UnisonAttackEndState>();
		}
	}

	public class UnisonAttackStartState : StateBase<UnisonAttackStateManager>
	{
		/// <summary>
		/// Orders members by player_number, highest first.
		/// </summary>
		private static System.Comparison<CharacterControl> chr = (CharacterControl data1, CharacterControl data2) => { return data2.player_number - data1.player_number; };
		List<CharacterControl> target_list = new List<CharacterControl>();

		public override void OnEnter(UnisonAttackStateManager context)
		{
			foreach (var character in context.battle_state_manager_.player_list)
			{
				// Clears not_dead_flag_unison on both sides before the sequence starts.
				character.CharaParam.not_dead_flag_unison = false;
			}
			foreach (var character in context.battle_state_manager_.enemy_list)
			{
				character.CharaParam.not_dead_flag_unison = false;
			}

			target_list.Clear();
			// target_list refers to the battle manager's own list, so the steps below reorder that
			// side's list in place.
			target_list = context.main_character_.CheckPlayer() == false
						? context.battle_state_manager_.enemy_list
						: context.battle_state_manager_.player_list;
			// After the descending sort, the main member is moved to the end and the list is
			// reversed. This leaves the main first and the rest in ascending order: numbers 0,1,2
			// with main 1 become 2,1,0, then 2,0,1, then 1,0,2.
			target_list.Sort(chr);
			target_list.Remove(context.main_character_);
			target_list.Add(context.main_character_);
			target_list.Reverse();

		if (false == GameSystem.instance.data_system.user_param.skip_battle_motion)
			{
				float positionForward = 0;
				foreach (var character in target_list)
				{
					// Stunned members are hidden but still take a slot in the line.
					if (character.CheckCondition(ConditionKind.kSTUN))
					{
						character.gameObject.SetActive(false);
					}
					// Members line up 0.75 units apart along x in list order, so the main stands
					// at the origin.
					character.ctrlTransform.localPosition = Vector3.zero + Vector3.right * positionForward * 0.75f;
					character.ctrlTransform.localEulerAngles = Vector3.zero;
					positionForward += 1;
				}

				Vector3 main_character_pos_ = context.main_character_.ctrlTransform.position;

				context.maya_camera.SetPositionRotate(main_character_pos_, context.battle_state_manager_.model_root.GetModelAnchors(false).eulerAngles);
				// Clip name follows the same weapon-and-count pattern as the Play state's camera
				// clip, with a UnisonAttackStart_ prefix.
				context.maya_camera.PlayAnim("UnisonAttackStart_" + context.GetMainCharacterWeaponName + "_" + target_list.Count);
				GameSystem.instance.sound_ctrl.PlaySE("se_bt_he_union_0002");
			}

			context.StartCoroutine(stateCoroutine(context));
		}

		private IEnumerator stateCoroutine(UnisonAttackStateManager context)
		{
		if (false == GameSystem.instance.data_system.user_param.skip_battle_motion)
			{
				// Members play in turn, unison_play_wait apart. The main reads the main table and
				// the others the sub table, each keyed by its own weapon kind.
				foreach (var chara in target_list)
				{
					if (chara.unison_attack_main_ == true)
					{
						chara.BattleMotion.AnimatorPlay("UnisonStart_main", true);
						// A weapon kind missing from the table makes this lookup throw.
						UnisonAttackMotionParam param = context.unison_motion_param_.main_unionattackmotionparam_dic_[chara.CharaParam.weapon_kind];
						context.battle_state_manager_.battle_effect.PlayEffect(chara, param.attackEffect);
						context.battle_state_manager_.battle_effect.PlaySoundEffect(param.SoundEffectDatas);

                        // The voice call gets the member's four-digit model ID twice; model 7
                        // becomes "0007".
                        List<string> character_id_list = new List<string>();
                        character_id_list.Add(chara.CharacterModelID.ToString("D4"));
                        character_id_list.Add(chara.CharacterModelID.ToString("D4"));
						GameSystem.instance.data_system.battle_data_system.voice_manager
                            .Play( param.VoiceDatas
                                 , character_id_list);
                    }
					else
					{
						chara.BattleMotion.AnimatorPlay("UnisonStart_" + context.GetMainCharacterWeaponName, true);
						UnisonAttackMotionParam param = context.unison_motion_param_.sub_unionattackmotionparam_dic_[chara.CharaParam.weapon_kind];
						context.battle_state_manager_.battle_effect.PlayEffect(chara, param.attackEffect);
						context.battle_state_manager_.battle_effect.PlaySoundEffect(param.SoundEffectDatas);

                        List<string> character_id_list = new List<string>();
                        character_id_list.Add(chara.CharacterModelID.ToString("D4"));
                        character_id_list.Add(chara.CharacterModelID.ToString("D4"));
                        GameSystem.instance.data_system.battle_data_system.voice_manager
                            .Play( param.VoiceDatas
                                  , character_id_list);
                    }

					GameSystem.instance.data_system.battle_data_system
					  .voice_manager.Play
						(BattleVoiceManager.SOUNDTYPE.KIZUNA_DRIVE_ATTACK_WAIT
						, chara.CharacterModelID.ToString("D4")
						, false);
					yield return new WaitForSeconds(context.unison_play_wait);
				}

				yield return new WaitForSeconds(context.unison_start_wait);
			}

			// The Play state follows even when motions are skipped.
			context.SetState<UnisonAttackPlayState>();
		}
	}

	public class UnisonAttackWaitState : StateBase<UnisonAttackStateManager>
	{
	}
}
