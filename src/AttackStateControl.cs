/*
 * Runs one character's attack presentation in battle as a chain of states: camera and facing
 * setup, motion, voice, effects, hit camera, and the wait before the result is handed back to the
 * caller. Attack goes through WaitPreviousActionState, AttackAimState, AttackPlayState and
 * WaitAttackEndState in that order. CounterAttack starts at AttackAimState and uses the
 * character's selected skill. PassiveAttack runs one of two passive states built on
 * PassiveActionStateBase, which plays a shared animation for the chain characters and then calls
 * passive_endAction_. The states share motionParam_, endAction_, is_end and passive_motion_param_
 * on the controller, and skip_battle_motion shortens or drops most waits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 攻撃クラス処理
/// </summary>
#region キャラクター攻撃処理制御
public class AttackStateControl : StateContextBase<AttackStateControl, AttackStateControl.CharacterIdleState> {

	#region 原則変更しないもの

	/// <summary>
	/// Set only by Initialize, and every property and state reads through it, so Initialize must
	/// run before Attack, CounterAttack or PassiveAttack.
	/// </summary>
	private CharacterControl charaCtrl;
	/// <summary>
	/// Starts true, and each of the three start methods sets it false; in the normal attack flow it
	/// returns to true only at the very end of WaitAttackEndState, after endAction_ has run.
	/// </summary>
	private bool is_end = true;
	/// <summary>攻撃判定が終了しているかの取得</summary>
	public bool is_End{
		get{return is_end;}
	}

	/// <summary>バトルステートマネージャーの取得</summary>
	private BattleStateManager manager_{
		// Resolved through charaCtrl on every read, so it follows whatever manager the character
		// control returns.
		get{return charaCtrl.GetManager;}
	}

	/// <summary>カメラコントローラー取得</summary>
	private MayaCamera maya_camera{
		// Read through the manager on each access rather than cached.
		get{return manager_.maya_camera;}
	}

	/// <summary>
	/// Filled with a fresh Instantiate copy of charaCtrl.PassiveAction on each passive activation;
	/// PassiveActionStateCheer edits the BuffDatas delays on this copy.
	/// </summary>
	private PassiveActionSkillMotionParam passive_motion_param_;	//合体奥義

	/// <summary>武器種の数値(4つしかないので変数化)</summary>
	private List<string> idnex_list_ = new List<string>(){"_L","_R","_L2","_R2"};//4

	/// <summary>モーションデータ</summary>
	private MotionParamClass motionParam_;
	/// <summary>終了アクションの定義</summary>
	private Action endAction_;

	/// <summary>合体奥義の終了アクションの定義</summary>
	private Action passive_endAction_;

	#endregion

	#region 共通処理項目

	/// <summary>
	/// ステート名の取得
	/// </summary>
	/// <param name="index">武器種タイプの数値</param>
	public string GetStateName(int index){
		// Builds the animator state for one participant, e.g. weapon_kind TwoHandGun and index 1
		// give "Passive_Skill_twohandgun_R"; an index above 3 is out of range for the four
		// suffixes.
		return "Passive_Skill_" + charaCtrl.CharaParam.weapon_kind.ToString().ToLower() + idnex_list_[index];//ステート名 = コンテンツ名 + 武器種
	}

	/// <summary>
	/// 初期化設定
	/// </summary>
	/// <param name="ctrl">キャラクターコントローラー</param>
	public void Initialize(CharacterControl ctrl){
		// Only stores the owner; nothing else is prepared here.
		charaCtrl = ctrl;
	}

	/// <summary>
	/// 攻撃開始
	/// </summary>
	/// <param name="motionParam">NoCommand攻撃なら必要のないデータ</param>
	/// <param name="endAction">終了アクション</param>
	public void Attack(MotionParamClass motionParam, Action endAction){
		// Cleared before the state change so that callers polling is_End see the attack as running
		// from this call onward.
		is_end = false;
		// Keeps a clone of the parameters, which later states read and edit; a null motionParam
		// throws here.
		motionParam_ = motionParam.Clone();
		endAction_ = endAction;
		// Starts with the wait state so a motion that is still playing on this character finishes
		// before the new aim begins.
		SetState<WaitPreviousActionState>();
	}

	/// <summary>
	/// カウンター処理の開始
	/// </summary>
	/// <param name="endAction">終了アクション</param>
	public void CounterAttack(Action endAction){
		is_end = false;
		// Unlike Attack, this uses SelectSkill without cloning it and enters AttackAimState
		// directly, skipping the wait for a running animation.
		motionParam_ = charaCtrl.SelectSkill;
		endAction_ = endAction;
		SetState<AttackAimState>();
	}

	/// <summary>
	/// 合体奥義の開始
	/// </summary>
	public void PassiveAttack(Action endAction){
		is_end = false;
		passive_endAction_ = endAction;
		// Leaves motionParam_ and endAction_ untouched; only passive_endAction_ is set, and the
		// action type picks between the add-attack and cheer variants.
		if(charaCtrl.PassiveAction.ActionType == PassiveActionType.Add_attack){
			SetState<PassiveActionStateAddAttack>();
		}else{
			SetState<PassiveActionStateCheer>();
		}
	}

	/// <summary>
	/// カメラを敵アニメーション中にリセットするアクション
	/// </summary>
	private void AngleReset(){
		// Subscribed to the camera's OnChanege event by WaitAttackEndState; it turns the event
		// camera off and resets this character's motion angle.
		manager_.EventCamera(false, null);
		charaCtrl.BattleMotion.AngleReset();
	}
	#endregion

	/// <summary> キャラクターステートのベースクラス </summary>
	public class CharacterIdleState : StateBase<AttackStateControl> {}

	#region モーション処理

	/// <summary>
	/// 攻撃の動き番号取得
	/// </summary>
	public class AttackAimState : StateBase<AttackStateControl> {
		/// <summary>
		/// 攻撃の動き番号取得
		/// </summary>
		public override void OnEnter(AttackStateControl context) {
			// The camera is reset before any aiming so each attack starts from the default view.
			context.maya_camera.Reset();
			if(!GameSystem.instance.data_system.user_param.skip_battle_motion){
				//合体奥義等の演出時は、画面描画状態を描画しないようにしてバトル全体を見えないようにする
				#region カメラ等の設定
				//対象での講義の場合、主人公表示オフ、背景表示オフ
				if(context.motionParam_.special_sub_skill){
					context.charaCtrl.DisplayConditionLoopEffect(false);
					foreach(CharacterControl chara in context.manager_.dead_enemy_list){
						chara.SetDropItemView(false);
					}
					GameSystem.instance.data_system.battle_data_system.back_ground_ctrl.SetBackGroundActive(false);
				}
				#endregion
				//回復・支援スキル等の演出で、カメラの演出が不要な場合にそれに対応
				if(context.motionParam_.skillKind != SkillKind.Efficacy){
					#region 各キャラのモーション等の設定
					// The attacker is always in the camera's character list; targets are appended
					// below.
					List<CharacterControl> maya_targe_chara = new List<CharacterControl>() { context.charaCtrl };
					//カメラターゲットの設定
					MotionTarget target = context.motionParam_.attackTarget;
					if(!context.motionParam_.special_sub_skill){
						// Attacker and target face each other, and the target joins the camera
						// list.
						if(target == MotionTarget.Myself || target == MotionTarget.Target){　//自分自身や攻撃対象限定
							context.charaCtrl.AimTarget(context.charaCtrl.targetCtrl.ctrlTransform);
							context.charaCtrl.targetCtrl.AimTarget(context.charaCtrl.ctrlTransform);
							maya_targe_chara.Add(context.charaCtrl.targetCtrl);
						}else if(target == MotionTarget.SecondaryEffect){//敵単体or味方全体
							context.charaCtrl.AimTarget(context.charaCtrl.targetCtrl.ctrlTransform);
							context.charaCtrl.targetCtrl.AimTarget(context.charaCtrl.ctrlTransform);
							// Kinds numbered up to kPlayer count as the player side; those show
							// only the target, while an enemy attacker shows the whole player
							// list.
							if( (int)context.charaCtrl.KIND <= (int)CharacterKind.kPlayer ){//NPC・プレイヤーなら
								maya_targe_chara.Add(context.charaCtrl.targetCtrl);
							}else{//敵なら
								maya_targe_chara.AddRange(context.charaCtrl.GetManager.player_list);
							}
						}else{
							// For group targets the attacker aims at nothing and each member of
							// the force list turns toward the attacker.
							context.charaCtrl.AimTarget(null);
							maya_targe_chara.AddRange(context.charaCtrl.GetManager.GetForceList(context.charaCtrl, target));
							foreach(var chara in context.charaCtrl.GetManager.GetForceList(context.charaCtrl, target)){
								chara.AimTarget(context.charaCtrl.ctrlTransform);
							}
						}
					}
					//モーションの対象へ対象キャラを正面に向かせる
					float distance = Vector3.Distance(context.charaCtrl.ctrlTransform.position, context.charaCtrl.targetCtrl.ctrlTransform.position) / context.charaCtrl.ctrlTransform.localScale.x;
					context.charaCtrl.model_root_.localPosition = new Vector3(0, 0, distance - context.motionParam_.Distance);
					//アニメーションプレイヤー開始のカメラ設定
					context.charaCtrl.GetManager.EventCamera(true, maya_targe_chara);
					#endregion
				}
			}else{
				// With motions skipped, the buff delays are shifted so the earliest fires at 0.5
				// s. For example, delays 1.2 and 2.0 find a minimum of 1.2 and become 0.5 and 1.3;
				// an empty list changes nothing.
				float wait_time = 99.0f;
				foreach(var buff in context.motionParam_.attackEffect.BuffDatas){
					wait_time = buff.DelayTime < wait_time ? buff.DelayTime : wait_time;
				}
				foreach(var buff in context.motionParam_.attackEffect.BuffDatas){
					buff.DelayTime -= wait_time;
					buff.DelayTime += 0.5f;
				}
			}
			// Reached on every path, so aiming never waits and always moves on to playback in the
			// same call.
			context.SetState<AttackPlayState>();
		}
	}
	/// <summary>
	/// 攻撃のエフェクト等出力
	/// </summary>
	public class AttackPlayState : StateBase<AttackStateControl> {
		/// <summary>
		/// 攻撃の物理的訴求
		/// </summary>
		public override void OnEnter(AttackStateControl context) {
			// Runs as a coroutine on the controller so it can yield a frame. It first sets
			// PlayigAnimation true, which WaitPreviousActionState and the passive states poll, and
			// WaitAttackEndState clears it.
			context.StartCoroutine(stateCoroutine(context));
		}
		/// <summary>
		/// 攻撃の物理的訴求のコルーチン
		/// </summary>
		private IEnumerator stateCoroutine(AttackStateControl context) {
			//モーションを開始
			context.charaCtrl.BattleMotion.PlayigAnimation = true;
			if(!GameSystem.instance.data_system.user_param.skip_battle_motion){
				// The motion itself and the voice are skipped entirely when skip_battle_motion is
				// set; the skill name and damage effect below still run.
				context.charaCtrl.BattleMotion.PlayMotionParam(context.motionParam_);
				#region スキルボイスをキャラクターとアニメーション状態に合わせて再生
				// Voice is played only for human models, with the model ID padded to four digits,
				// e.g. 7 becomes "0007".
				if(context.manager_.action_chara_.CheckHumanModel){
					List<string> character_id_list = new List<string>(){};
					character_id_list.Add(context.manager_.action_chara_.CharacterModelID.ToString("D4"));
					character_id_list.Add(context.manager_.action_chara_.CharacterModelID.ToString("D4"));
					GameSystem.instance.data_system.battle_data_system.voice_manager.Play(context.motionParam_.VoiceDatas, character_id_list);
				}
				#endregion
			}
			//スキル名表示
			if(context.charaCtrl.CheckHumanModel){
				//LUNATIC BLOSSOMでは表示しない(演出が入っている)
				if(!context.charaCtrl.GetManager.battle_main.ui_control.kizuna_gauge_controller.GetFeverFlag(KizunaGaugeTarget.kPLAYER)){
					// Human-model skill names are shown only while the player kizuna gauge fever
					// flag is off.
					context.manager_.skillNameManager.Open(context.motionParam_.SkillName);
				}
			}else{
				// Non-human attackers always show the skill name.
				context.manager_.skillNameManager.Open(context.motionParam_.SkillName);
			}
			#region エフェクト制御等(say)
			//合体奥義の場合エフェクト出力しない
			if(!context.motionParam_.special_sub_skill){
				// Special sub skills get no damage effect here.
				context.charaCtrl.BattleMotion.PlayDamageEffect(context.motionParam_);
			}
			#endregion
			// One frame passes before the end state is entered.
			yield return null;
			context.SetState<WaitAttackEndState>();
		}
	}
	/// <summary>
	/// 攻撃のエフェクト等終了
	/// </summary>
	public class WaitAttackEndState : StateBase<AttackStateControl> {
		/// <summary>
		/// 攻撃の終了待ち
		/// </summary>
		public override void OnEnter(AttackStateControl context) {
			// Timing, hit camera and cleanup all run in this coroutine; the state finishes only
			// when it reaches the end.
			context.StartCoroutine(stateCoroutine(context));
		}

		/// <summary>
		/// 命中カメラ状態の出力を待機する処理
		/// </summary>
		private IEnumerator stateCoroutine(AttackStateControl context) {
			#region モーション以下の設定(舐めた)
			//動きの時間停止と疑似スキップ
			if(!GameSystem.instance.data_system.user_param.skip_battle_motion){
				#region 時間待機(通常攻撃はアニメーション)

				// Kizuna attacks wait a fixed 1.8 s instead of the motion length.
				if(context.motionParam_.skillKind == SkillKind.KizunaAttack){
					yield return new WaitForSeconds(1.8f);
				}else{
					#region オリジナル
					if(!context.motionParam_.special_sub_skill){
						// Other non-special skills wait for the length that GetMotionTime reports.
						yield return new WaitForSeconds(context.charaCtrl.BattleMotion.GetMotionTime(true));
					}else{
						// Special sub skills wait until 0.5 s before the camera animation ends,
						// fade to white, and then wait out that last 0.5 s, so the fade covers the
						// end of the animation.
						yield return new WaitForSeconds(context.maya_camera.GetCameraAnimTime(true) - 0.5f);
						Fade.instance.fade_out(Color.white, 0);
						yield return new WaitForSeconds(0.5f);
					}
					#endregion
				}
				#endregion
			}
			#region カメラのターゲット(移動?)
			// Backstep and hit camera run only for skills that are not special sub skills.
			if(!context.motionParam_.special_sub_skill){
				//通常攻撃時の処理
				if(context.motionParam_.skillKind == SkillKind.Normal && context.charaCtrl.CheckHumanModel){
					if(context.charaCtrl.CharaParam.weapon_kind != Weapon.TwoHandGun && !GameSystem.instance.data_system.user_param.skip_battle_motion){
						context.charaCtrl.BattleMotion.PlayBackStep();
						yield return new WaitForSeconds(0.5f);
					}
					//カウンターCMを再生している間に攻撃時のポジションにキャラクターを戻すので、次の命中カメラ出力を待たせてX軸のキャラクター動作を対策
					context.maya_camera.OnChanege += context.charaCtrl.targetCtrl.attack_state.AngleReset;
				}else if(context.motionParam_.skillKind == SkillKind.Efficacy){
					#region カメラ処理(ふっとばし系等)
					// Set below from KIND: kinds up to kPlayer leave it false, and any later kind
					// sets it true.
					bool attacker_enemy = false;	//今回の処理を行っているのがプレイヤー陣営か敵陣営か
					// The default hit camera is chosen from the attacker's kind, the attack target
					// type and the enemy size; the All case replaces it below.
					string target_camera_name = context.charaCtrl.GetManager.battle_main.battle_system_control.skill_camera_controller.GetChangeCameraName(context.charaCtrl.KIND, context.motionParam_.attack_data.attackTarget, context.manager_.model_root.enemy_size);	//アニメーションの名称等を取得する
					if((int)context.charaCtrl.KIND <= (int)CharacterKind.kPlayer){
						attacker_enemy = false;
					}else{
						attacker_enemy = true;
					}
					//プレイヤー陣営と敵陣営で命中後のカメラアングルが異なるのでその対策
					if(attacker_enemy){
						//プレイヤー陣営攻撃時
						if(context.charaCtrl.KIND == CharacterKind.kPvpEnemy){
							//プレイヤー陣形攻撃時にカメラ映す位置とアングルを調整
							Vector3 position = Vector3.zero;
							Vector3 angle = Vector3.zero;
							//プレイヤー陣営の攻撃時および各種攻撃対象別でカメラアニメーションの映す位置とアングルを調整する
							switch(context.motionParam_.attack_data.attackTarget){
							case MotionTarget.DifferentRandom:
							case MotionTarget.SecondaryEffect:
							case MotionTarget.DifferentSide:
								position = (!attacker_enemy)? context.manager_.player_center_position : context.manager_.enemy_center_position;
								angle = context.manager_.model_root.GetModelAnchors(!attacker_enemy).eulerAngles;
								break;
							case MotionTarget.CurrentSide:
								position = (!attacker_enemy)? context.manager_.enemy_center_position : context.manager_.player_center_position;
								angle = context.manager_.model_root.GetModelAnchors(attacker_enemy).eulerAngles;
								break;
							case MotionTarget.Target:
								//ターゲットの位置を取得する。Zは固定する
								Vector3 target_hit_position = context.manager_.action_chara_.targetCtrl.ctrlTransform.position;
								// The camera is placed at the action character's target position.
								position = new Vector3(target_hit_position.x, context.manager_.action_chara_.targetCtrl.ctrlTransform.position.y, context.manager_.action_chara_.targetCtrl.ctrlTransform.position.z);
								angle = context.manager_.model_root.GetModelAnchors(!attacker_enemy).eulerAngles;
								break;
							case MotionTarget.Myself:
							case MotionTarget.CurrentTarget:
								//ターゲットの位置を取得する。Zは固定する
								Vector3 target_hit_position_2 = context.manager_.action_chara_.targetCtrl.ctrlTransform.position;
								position = new Vector3(target_hit_position_2.x, context.manager_.action_chara_.targetCtrl.ctrlTransform.position.y, context.manager_.action_chara_.targetCtrl.ctrlTransform.position.z);
								angle = context.manager_.model_root.GetModelAnchors(!attacker_enemy).eulerAngles;
								// Self and current-target hits turn the view around, e.g. an
								// anchor y of 30 becomes 210.
								angle.y = angle.y + 180.0f;
								break;
							case MotionTarget.All:
								target_camera_name = context.manager_.battle_main.battle_system_control.skill_camera_controller.GetCameraAnimationName();
								position = context.manager_.player_center_position;
								// All-target hits use the separate camera animation name and the
								// negated rotation of the first model root.
								angle = -context.manager_.model_root.model_roots[0].eulerAngles;
								break;
							default:
								break;
							}
							//通常時、取得されたアニメのアングルや設定した位置とアングルのカメラ出力
							if(!GameSystem.instance.data_system.user_param.skip_battle_motion){
								// After PlayAnim, one frame passes before the wait for the camera
								// animation's length.
								context.maya_camera.SetPositionRotate(position, angle);
								context.maya_camera.PlayAnim(target_camera_name);
								yield return null;
								yield return new WaitForSeconds(context.maya_camera.GetCameraAnimTime(true));
							}
						}else if(context.charaCtrl.KIND == CharacterKind.kEnemy || context.charaCtrl.KIND == CharacterKind.kBoss){
							//敵陣形攻撃時にカメラを映す位置とアングルを調整
							Vector3 position = Vector3.zero;
							Vector3 angle = Vector3.zero;
							//敵陣営の攻撃時および各種攻撃対象別でカメラアニメーションの映す位置とアングルを調整する
							switch(context.motionParam_.attack_data.attackTarget){
							case MotionTarget.Target:
								//ターゲットの位置を取得する。Zは固定する
								Vector3 target_hit_position = context.manager_.action_chara_.targetCtrl.ctrlTransform.position;
								position = new Vector3(target_hit_position.x, context.manager_.action_chara_.targetCtrl.ctrlTransform.position.y, context.manager_.action_chara_.targetCtrl.ctrlTransform.position.z);
								angle = context.manager_.model_root.GetModelAnchors(!attacker_enemy).eulerAngles;
								break;
							case MotionTarget.DifferentRandom:
							case MotionTarget.SecondaryEffect:
							case MotionTarget.DifferentSide:
								position = context.manager_.player_center_position;
								angle = context.manager_.model_root.GetModelAnchors(!attacker_enemy).eulerAngles;
								break;
							case MotionTarget.CurrentSide:
								position = context.manager_.enemy_center_position;
								angle = context.manager_.model_root.GetModelAnchors(attacker_enemy).eulerAngles;
								break;
							case MotionTarget.All:
								target_camera_name = context.manager_.battle_main.battle_system_control.skill_camera_controller.GetCameraAnimationName();
								position = context.manager_.player_center_position;
								angle = -context.manager_.model_root.model_roots[0].eulerAngles;
								break;
							default:
								break;
							}
							//通常時、取得されたアニメのアングルや設定した位置とアングルのカメラ出力
							if(context.motionParam_.attack_data.attackTarget != MotionTarget.Myself && !GameSystem.instance.data_system.user_param.skip_battle_motion){
								if(context.motionParam_.attack_data.attackTarget != MotionTarget.Myself){
									context.maya_camera.SetPositionRotate(position, angle);
									context.maya_camera.PlayAnim(target_camera_name);
									yield return null;
									yield return new WaitForSeconds(context.maya_camera.GetCameraAnimTime(true));
								}
							}
						}
						#endregion
					}else{
						#region カメラ処理(命中カメラ出力)
						//プレイヤー陣形攻撃時にカメラ映す位置とアングルを調整
						Vector3 position = Vector3.zero;
						Vector3 angle = Vector3.zero;
						//プレイヤー陣営の攻撃時および各種攻撃対象別でカメラアニメーションの映す位置とアングルを調整する
						switch(context.motionParam_.attack_data.attackTarget){
						case MotionTarget.DifferentRandom:
						case MotionTarget.SecondaryEffect:
						case MotionTarget.DifferentSide:
							// Player-side attackers, where attacker_enemy is false, frame the
							// enemy center for the DifferentSide group and the player center for
							// CurrentSide.
							position = (!attacker_enemy)? context.manager_.enemy_center_position : context.manager_.player_center_position;
							angle = context.manager_.model_root.GetModelAnchors(!attacker_enemy).eulerAngles;
							break;
						case MotionTarget.CurrentSide:
							position = (!attacker_enemy)? context.manager_.player_center_position : context.manager_.enemy_center_position;
							angle = context.manager_.model_root.GetModelAnchors(attacker_enemy).eulerAngles;
							break;
						case MotionTarget.Target:
							//ターゲットの位置を取得する。Zは固定する
							Vector3 target_hit_position = context.manager_.action_chara_.targetCtrl.ctrlTransform.position;
							position = new Vector3(target_hit_position.x, context.manager_.action_chara_.targetCtrl.ctrlTransform.position.y, context.manager_.action_chara_.targetCtrl.ctrlTransform.position.z);
							angle = context.manager_.model_root.GetModelAnchors(!attacker_enemy).eulerAngles;
							break;
						case MotionTarget.Myself:
						case MotionTarget.CurrentTarget:
							//ターゲットの位置を取得する。Zは固定する
							Vector3 target_hit_position_2 = context.manager_.action_chara_.targetCtrl.ctrlTransform.position;
							position = new Vector3(target_hit_position_2.x, context.manager_.action_chara_.targetCtrl.ctrlTransform.position.y, context.manager_.action_chara_.targetCtrl.ctrlTransform.position.z);
							angle = context.manager_.model_root.GetModelAnchors(!attacker_enemy).eulerAngles;
							angle.y = angle.y + 180.0f;
							break;
						case MotionTarget.All:
							target_camera_name = context.manager_.battle_main.battle_system_control.skill_camera_controller.GetCameraAnimationName();
							// Player-side All-target hits center on the player position.
							position = (!attacker_enemy)? context.manager_.player_center_position : context.manager_.enemy_center_position;
							angle = -context.manager_.model_root.model_roots[0].eulerAngles;
							break;
						default:
							break;
						}
						//通常時、取得されたアニメのアングルや設定した位置とアングルのカメラ出力
						if(!GameSystem.instance.data_system.user_param.skip_battle_motion){
							context.maya_camera.SetPositionRotate(position, angle);
							context.maya_camera.PlayAnim(target_camera_name);
							yield return null;
							yield return new WaitForSeconds(context.maya_camera.GetCameraAnimTime(true));
						}
						#endregion
					}
				}
			}
			#endregion
			#region 終了処理 カメラリセット・モーションパラメーターの消去
			// The parameters are dropped here, so they must not be read again until the next
			// Attack or CounterAttack, and clearing PlayigAnimation releases any state polling it.
			context.motionParam_ = null;
			context.charaCtrl.BattleMotion.PlayigAnimation = false;
			//バフ名のテキスト表示が終わるまで待機する
			float extend_time = GetBuffNameDisplayTime(context);
			yield return new WaitForSeconds(extend_time);
			context.maya_camera.OnChanege += context.AngleReset;
			// endAction_ runs before is_end becomes true, so the callback still sees the attack as
			// running.
			context.endAction_();
			context.is_end = true;
			#endregion
			#endregion
		}
		/// <summary>
		/// Returns 1 s only when the buff name manager exists and its text flag is set, and 0
		/// otherwise.
		/// </summary>
		private float GetBuffNameDisplayTime(AttackStateControl context){
			if(context.manager_.battle_main.ui_control.buff_name_sprite_manager == null){
				return 0.0f;
			}
			if(!context.manager_.battle_main.ui_control.buff_name_sprite_manager.buffname_text_flag)
				return 0.0f;

			float time = 1.0f;
			return time;		
		}
	}
	#endregion

	#region その他処理
	#region 合体奥義処理

	/// <summary>
	/// 合体奥義の追加行動取得
	/// </summary>
	public class PassiveActionStateAddAttack : PassiveActionStateBase {
		/// <summary>
		/// The chain character that performs the extra attack in place of this controller's
		/// character.
		/// </summary>
		private CharacterControl add_attack_control;
		/// <summary>
		/// 合体奥義のステート処理
		/// </summary>
		/// <param name="context">コンテキストステート</param>
		protected override void PassiveSituationOnEnd(AttackStateControl context) {
			//行動順の先頭を入れる
			add_attack_control = context.manager_.chain_action_list_[0];
			// Swaps the first chain character with this character in chain_action_list_, so the
			// list must not be empty.
			context.manager_.chain_action_list_[0] = context.charaCtrl;
			//ターゲット相手をランダムから変更
			add_attack_control.targetCtrl = context.charaCtrl.targetCtrl;
			// The extra attacker takes this character's target and becomes the manager's acting
			// character.
			context.manager_.action_chara_ = add_attack_control;
			//合体技のモーションを入れる。→最大1個までしか入らない
			MotionParamClass motion_param = add_attack_control.AttackParam.Clone();
			// Starts from a clone of the extra attacker's own attack and overwrites its defence
			// correction, guard, skill param, conditions, buffs and level-up data with the passive
			// main character's passive action, marked as kAddAttack.
			motion_param.attack_data.enemy_defence_correction_ = context.manager_.passive_main_chara_.PassiveAction.EnemyDefenceCorrection;
			motion_param.attack_data.guard_ = context.manager_.passive_main_chara_.PassiveAction.Guard;
			motion_param.attack_data.skillparam = context.manager_.passive_main_chara_.PassiveAction.attack_data.skillparam;
			motion_param.attack_data.add_kind = AttackAddKind.kAddAttack;
			motion_param.attack_data.conditionParam = context.manager_.passive_main_chara_.PassiveAction.attack_data.conditionParam;
			motion_param.attackEffect.BuffDatas = context.manager_.passive_main_chara_.PassiveAction.BuffDatas;
			motion_param.skill_lvup_param = context.manager_.passive_main_chara_.PassiveAction.skill_lvup_param;
			add_attack_control.SelectSkill = motion_param;
			context.manager_.battle_main.battle_system_control.SetTargetlist(add_attack_control);
			// The extra attacker runs the full normal attack flow, and its end action is
			// PassiveAttackEnd_, which ends this passive state.
			add_attack_control.attack_state.Attack(motion_param, PassiveAttackEnd_);
			// Damage is set after the attack has started, counters are disabled, and the dialog
			// text uses the new acting character and target list.
			context.manager_.battle_main.battle_system_control.SetDamage(add_attack_control, 0, true, true);
			context.manager_.battle_main.battle_system_control.damage_controller_.NotCounter();
			context.manager_.battle_main.battle_system_control.dialog_controller_.SetAttackDialogText(context.manager_.action_chara_, context.manager_.battle_main.battle_system_control.battle_target_list);
		}

		/// <summary>
		/// The end callback passed to the extra attacker's Attack.
		/// </summary>
		public void PassiveAttackEnd_(){
			Owner.StartCoroutine(PassiveActionEndCoroutine());
		}
		private IEnumerator PassiveActionEndCoroutine(){
			// Holds the end until this controller's camera no longer reports Wait.
			while(Owner.maya_camera.Wait){ yield return null; }
			PassiveAttackEnd();
		}

		/// <summary>
		/// 合体奥義アクションの終了処理
		/// </summary>
		protected override void PassiveAttackEnd(){
			// If the character that was acting when the passive began has died, the order icons
			// are refreshed and the action order moves on; otherwise that character becomes the
			// acting character again.
			if(actioned_chara.CharaParam.is_dead){
				Owner.manager_.battle_main.ui_control.order_icon_maanager.UpdateOrderTurn(Owner.manager_.battle_main.battle_system_control.time_line_controller.order_control_list);
				Owner.manager_.PushActionOrder();
			}else{
				Owner.manager_.action_chara_ = actioned_chara;
			}
			// The base call invokes passive_endAction_ last, after action_chara_ has been settled.
			base.PassiveAttackEnd();
		}
	}

	/// <summary>
	/// 合体奥義の強化行動取得
	/// </summary>
	public class PassiveActionStateCheer : PassiveActionStateBase {
		/// <summary>
		/// 応援系合体奥義のステート処理
		/// </summary>
		/// <param name="context">コンテキストステート</param>
		protected override void PassiveSituationOnEnter(AttackStateControl context){
			// Clears earlier influenced conditions, then applies each passive condition to every
			// chain character and to this character.
			context.manager_.battle_main.battle_system_control.condition_manager_.ResetInfluencedCondition();
			foreach(CharacterControl chara in context.manager_.chain_action_list_){
				foreach(BattleParam.ConditionParam condition in context.passive_motion_param_.UseCnditionParam){
					context.manager_.battle_main.battle_system_control.condition_manager_.SetInfluencedCondition(chara, condition, context.charaCtrl.CharaParam.ability_basic_param.condition_, true);
				}
			}
			foreach(BattleParam.ConditionParam condition in context.passive_motion_param_.UseCnditionParam){
				context.manager_.battle_main.battle_system_control.condition_manager_.SetInfluencedCondition(context.charaCtrl, condition, context.charaCtrl.CharaParam.ability_basic_param.condition_, true);
			}

			//演出スキップ時はバフの表示待ち時間を詰める
			if(GameSystem.instance.data_system.user_param.skip_battle_motion){

				// When skipping, every buff delay is reduced by the earliest delay plus 0.5 s. For
				// example, 1.2 and 2.0 become -0.5 and 0.3.
				float wait_time = 99.0f;
				foreach(var buff in context.passive_motion_param_.BuffDatas){
					wait_time = buff.DelayTime < wait_time ? buff.DelayTime : wait_time;
				}
				foreach(var buff in context.passive_motion_param_.BuffDatas){
					buff.DelayTime -= wait_time + 0.5f;
				}
			}

			//エフェクト再生
			context.manager_.battle_effect.PlayPassiveSkillEffect(context.charaCtrl, context.passive_motion_param_);
		}

		/// <summary>
		/// 応援系合体奥義のステート処理
		/// </summary>
		/// <param name="context">コンテキストステート</param>
		protected override void PassiveSituationOnEnd(AttackStateControl context){
			// Cheer passives finish right after the shared presentation, with no extra attack.
			PassiveAttackEnd();
		}

		/// <summary>
		/// 合体奥義エフェクトの終了処理
		/// </summary>
		protected override void PassiveAttackEnd(){
			// Restores the acting character captured at OnEnter before passive_endAction_ runs.
			Owner.manager_.action_chara_ = actioned_chara;
			base.PassiveAttackEnd();
		}
	}

	/// <summary>
	/// 合体奥義ベースのステート取得
	/// </summary>
	public class PassiveActionStateBase : StateBase<AttackStateControl> {
		/// <summary>
		/// The manager's acting character at OnEnter, which the subclasses restore or check at the
		/// end.
		/// </summary>
		protected CharacterControl actioned_chara;
		/// <summary>
		/// Filled by SetPassiveSituation and walked by ChangeCameraReset to restore animators and
		/// effects.
		/// </summary>
		private List<CharacterControl> target_list = new List<CharacterControl>();
		/// <summary>
		/// 合体奥義ベースのステート処理
		/// </summary>
		/// <param name="context">コンテキストステート</param>
		public override void OnEnter(AttackStateControl context){
			// passive_now stays true until the coroutine ends, after PassiveSituationOnEnd. For
			// the add-attack variant, that is right after the extra attack starts, not after it
			// finishes.
			context.manager_.passive_now = true;
			actioned_chara = context.manager_.action_chara_;
			// The coroutine waits for both the acting character's and this character's animations
			// to stop. It then copies the passive action, hides effects, plays the shared
			// animation, waits for it to end, and calls the subclass hooks.
			context.StartCoroutine(stateCoroutine(context));
		}
		/// <summary>
		/// 合体奥義ベースのステート処理コルーチン
		/// </summary>
		/// <param name="context">コンテキストステート</param>
		public virtual IEnumerator stateCoroutine(AttackStateControl context){
			//オリジナルのアクション再生中は停止
			while(context.manager_.action_chara_.BattleMotion.PlayigAnimation || context.charaCtrl.BattleMotion.PlayigAnimation)
			{yield return null;}
			//演出をスキップしないなら
			if(!GameSystem.instance.data_system.user_param.skip_battle_motion){
				//カメラを戻す
				context.maya_camera.Reset();
			}

			#region 合体奥義エフェクトの生成
			//使用する合体奥義を個別に生成する
			context.passive_motion_param_ = MonoBehaviour.Instantiate(context.charaCtrl.PassiveAction);
			//参加キャラクターの状態異常ループエフェクトを非表示にする
			foreach(CharacterControl chara in context.manager_.chain_action_list_){
				// Loop effects are hidden on every chain character and on the captured acting
				// character; ChangeCameraReset turns them back on only for target_list.
				chara.DisplayConditionLoopEffect(false);
			}
			actioned_chara.DisplayConditionLoopEffect(false);
			#endregion
			//合体奥義発動開始時エフェクト出力&初期化を行う
			context.manager_.battle_main.ui_control.passive_start_effect_controller.PassiveStartEffectInit();
			// When skipping, no animation plays and target_list is not rebuilt.
			if(!GameSystem.instance.data_system.user_param.skip_battle_motion){
				SetPassiveSituation(context, context.charaCtrl);
			}

			yield return null;
			// The skill name is looked up through the passive action's text key one frame after
			// the animation starts.
			context.manager_.skillNameManager.Open(GameSystem.instance.text_manager.GetTextData(context.passive_motion_param_.PassiveSkillTextKey).text);

			// Subclass hook, run before the wait for the presentation to end.
			PassiveSituationOnEnter(context);

			//演出をスキップしないなら
			if(!GameSystem.instance.data_system.user_param.skip_battle_motion){
				//演出終わり待ち
				string is_end_name = context.passive_motion_param_.PassiveSkillStateName + "_End";
				//カメラアニメーションの残り時間が無くなったら次に進む
				while(context.maya_camera.GetCameraAnimTime(is_end_name, true) > 0.0f){
					// Polls the remaining time of the camera animation named after the state with
					// "_End" appended, and moves on once that time reaches zero.
					yield return null;
				}
			}
			else{	//演出をスキップするなら
				// Skipped presentations instead wait about 0.5 s, counted down with frame delta
				// times.
				float waitTime = 0.5f;
				
				while(waitTime >= 0.0f){
					waitTime -= Time.deltaTime;
					yield return null;
				}
			}
			#region 合体奥義演出バフ効果演出出力	30004049	1.3.1	雑魚が多いマップで合体奥義発動時の雑魚キャラの処理負荷軽減

			// A further fixed 0.5 s wait runs on both paths.
			yield return new WaitForSeconds(0.5f);
			#endregion

			// The restore runs on the next camera change rather than here.
			context.maya_camera.OnChanege += ChangeCameraReset;

			PassiveSituationOnEnd(context);
			context.manager_.passive_now = false;
		}

		private void ChangeCameraReset(){
			// Turns the event camera off and gives each participant back its loop effects, body
			// animator controller and default angle, then removes the start effect.
			Owner.charaCtrl.GetManager.EventCamera(false, null);
			foreach(CharacterControl chara in target_list){
				chara.DisplayConditionLoopEffect(true);
				chara.BattleMotion.animator.runtimeAnimatorController = chara.resources_manager_.body_ctrl_;
				chara.BattleMotion.AngleReset();
			}

			Owner.manager_.battle_main.ui_control.passive_start_effect_controller.PassiveStartEffectDelete();
		}

		/// <summary>
		/// 合体奥義演出終了処理
		/// </summary>
		protected virtual void PassiveAttackEnd(){
			// The only call to passive_endAction_ in both passive variants.
			Owner.passive_endAction_.Invoke();
		}

		/// <summary>
		/// 合体奥義演出のアニメーションをセットする
		/// </summary>
		/// <param name="context">親ステート</param>
		protected void SetPassiveSituation(AttackStateControl context, CharacterControl target_chara){
			// The list becomes the given character first, followed by the chain list; each entry's
			// index selects its state suffix, so index 0 gets "_L" and index 2 gets "_L2".
			target_list.Clear();
			target_list = new List<CharacterControl>(){target_chara};
			List<string> character_id_list = new List<string>();
			target_list.AddRange(context.manager_.chain_action_list_);
			context.manager_.battle_main.effect_control.PlaySoundEffect(context.passive_motion_param_.SoundEffectData);

			// Player characters use GetModelAnchors(false) and all others use
			// GetModelAnchors(true).
			Transform anchor = context.manager_.model_root.GetModelAnchors((target_chara.CheckPlayer()? 0 : 1) != 0);
			for(int i = 0; i < target_list.Count; i++){
				character_id_list.Add(target_list[i].CharacterModelID.ToString("D4"));
				// Each participant is moved onto the anchor with its rotation reset, and its
				// animator controller is swapped for the passive animation keyed by
				// skill_motion_id.
				target_list[i].ctrlTransform.localEulerAngles = Vector3.zero;
				target_list[i].BattleMotion.modelTransform.position = anchor.position;
				target_list[i].BattleMotion.modelTransform.eulerAngles = -anchor.eulerAngles;
				target_list[i].BattleMotion.animator.runtimeAnimatorController = GameSystem.instance.data_system.battle_data_system.resources_manager_.passive_skill_anim_dic[context.passive_motion_param_.skill_motion_id];
				// The Size parameter is set from the avatar height type only when the animator has
				// parameters.
				if(target_list[i].BattleMotion.animator.parameterCount > 0)
				{
					ResourcesAvatar.ModelType model_type = GameSystem.instance.data_system.resources_data_system.GetCharacterAvatarDictionary(target_list[i].CharaParam.OriginalCharacterID).height_type;
					target_list[i].BattleMotion.animator.SetInteger("Size", (int)model_type);
				}
				target_list[i].BattleMotion.AnimatorPlay(target_list[i].attack_state.GetStateName(i), true);
			}
			#region ボイス再生
			// Voice uses the four-digit model IDs gathered in the same order as target_list.
			GameSystem.instance.data_system.battle_data_system.voice_manager.Play(context.passive_motion_param_.voice_data, character_id_list);
			#endregion

			// The camera animation is placed on the same anchor as the models, and the event
			// camera follows every participant.
			context.maya_camera.SetPositionRotate(anchor.position, anchor.eulerAngles);
			context.maya_camera.PlayAnim(context.passive_motion_param_.PassiveSkillStateName);
			context.charaCtrl.GetManager.EventCamera(true, target_list);
		}

		/// <summary>
		/// 合体奥義演出開始直後に実行される処理
		/// </summary>
		/// <param name="context">親ステート</param>
		protected virtual void PassiveSituationOnEnter(AttackStateControl context){}

		/// <summary>
		/// 合体奥義演出終了直後に実行される処理
		/// </summary>
		/// <param name="context">親ステート</param>
		protected virtual void PassiveSituationOnEnd(AttackStateControl context){}
    }
    #endregion

	#region アタック状態

	/// <summary>
	/// 攻撃を行う前待機
	/// </summary>
	public class WaitPreviousActionState : StateBase<AttackStateControl> {
		/// <summary>
		/// 攻撃を行う前待機
		/// </summary>
		public override void OnEnter(AttackStateControl context) {
			// Defers the aim until this character's current motion has finished.
			context.StartCoroutine(stateCoroutine(context));
		}

		/// <summary>
		/// 攻撃を行う前待機のコルーチン
		/// </summary>
		private IEnumerator stateCoroutine(AttackStateControl context) {
			// Checks the flag once per frame; it is set in AttackPlayState and cleared at the end
			// of WaitAttackEndState.
			while(context.charaCtrl.BattleMotion.PlayigAnimation) {
				yield return null;
			}

			context.SetState<AttackAimState>();
		}
	}
	#endregion
	#endregion

}
#endregion
