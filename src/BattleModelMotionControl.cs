/*
 * Drives a battle character's model animation. Init stores the CharacterControl, which most other
 * members read, so it must run first. PlayMotionParam picks a camera clip, resets the body
 * transform, plays the animator state, and fires the attack effect and sounds through the
 * manager's battle effect controller. The AnimatorPlay override resets the face animator and
 * spring bones before the base playback. Hit reactions choose Damage or Guard and can shake the
 * camera after a short delay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class BattleModelMotionControl : MotionControlBase
{
    public enum MotionName
    {
        Wait,
        Run,
        Attack,
        Guard,
        Avoid,
        Damage,
        BuckStep,
        Dead,
        Win
    }

    public CharacterControl control { get; set; }

    public BattleEffectControl effectControl { get { return control.GetManager.battle_effect; } }

    public void Init(CharacterControl ctrl)
    {
        Initialization(true);
        control = ctrl;
    }

    public void PlayMotionParam(MotionParamClass param)
    {
        if ((control.KIND == CharacterKind.kPlayer || control.KIND == CharacterKind.kNPC)
            && (param.skillKind == SkillKind.Normal || param.skillKind == SkillKind.Damage) && !param.special_sub_skill)
        {
            // Player and NPC normal or damage skills that are not special sub skills use a wide
            // camera clip against middle or big targets; for example, a state "Attack" plays
            // camera "Attack_L".
            if (control.targetCtrl.CharaParam.enemy_size == EnemySize.kMiddle || control.targetCtrl.CharaParam.enemy_size == EnemySize.kBig)
                control.PlayCamera(param.StateName + "_L");
            else
                control.PlayCamera(param.StateName);
        }
        else
        {
            control.PlayCamera(param.StateName);
        }
        // The body is reset before the state plays, so the motion starts from zero position with a
        // 180-degree yaw.
        BodyTransformReset();
        AnimatorPlay(param.StateName);
        effectControl.PlayEffect(control, param.attackEffect);
        effectControl.PlaySoundEffect(param.SoundEffectDatas);
    }
    /// <summary>ダメージと被ダメージエフェクト再生</summary>
    public void PlayDamageEffect(MotionParamClass param)
    {
        effectControl.PlayDamageEffect(control, param, true);
    }
    /// <summary>被ダメージモーション再生</summary>
    public void PlayDamaged(AttackResult hit_result, bool shaking)
    {
        // Every result other than kDamage plays the Guard motion.
        if (hit_result == AttackResult.kDamage)
            AnimatorPlay(MotionName.Damage.ToString());
        else
            AnimatorPlay(MotionName.Guard.ToString());
        if (shaking)
            StartCoroutine(DelayShake());
    }
    public void PlayBackStep()
    {
        AnimatorPlay(MotionName.BuckStep.ToString());
    }
    /// <summary>アニメーションの基本再生位置を設定します</summary>
    public void AngleReset()
    {
        if (control != null)
        {
            AnimatorPlayRandom(MotionName.Wait.ToString());
            PlayigAnimation = false;
            // Enemy-side kinds aim at the player center; all other kinds aim at the enemy center.
            if (control.KIND == CharacterKind.kBoss || control.KIND == CharacterKind.kEnemy || control.KIND == CharacterKind.kPvpEnemy)
                control.AimTarget(control.GetManager.player_center_position);
            else
                control.AimTarget(control.GetManager.enemy_center_position);

            modelTransform.localPosition = Vector3.zero;
            modelTransform.localEulerAngles = control.modeleAngle;
            // The model root is placed body_off_set units forward along local Z.
            control.model_root_.localPosition = Vector3.forward * control.resources_manager_.body_off_set;
            BodyTransformReset();
        }
    }
    public override void AnimatorPlay(string play_name, bool rebind = true)
    {
        if (face_animator_ != null && face_animator_.runtimeAnimatorController != null)
        {
            face_animator_.Play("100");//零で初期化しない！　理由：とあるへんなフレームが入っててリセットしきれない。100で回避
        }
        // This guard lets the override run even while control is still unset.
        if(control != null)
        {
            control.resources_manager_.SpringBonePositionReset();
        }
        base.AnimatorPlay(play_name, rebind);
    }
    void BodyTransformReset()
    {
        control.resources_manager_.body_tf.localPosition = Vector3.zero;
        control.resources_manager_.body_tf.localEulerAngles = new Vector3(0, 180, 0);
        control.resources_manager_.SpringBonePositionReset();
    }
    IEnumerator DelayShake()
    {
        // The shake waits 0.1 seconds, then runs only if the manager still exists.
        yield return new WaitForSeconds(0.1f);
        if(control.GetManager)
        control.GetManager.ShakeCamera();
    }
}
