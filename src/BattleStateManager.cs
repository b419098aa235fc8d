/*
 * Runs one battle as a chain of nested state classes that share this component as their context.
 * The outer class holds the live and dead character lists for both sides, the current actor
 * (action_chara_), the chosen targets and helper objects. Each nested StateBase subclass does its
 * work in OnEnter, OnUpdate or a coroutine started on the context, then calls SetState to hand
 * control to the next. The main loop runs order setup, advance calculation, before-condition
 * checks, command or AI attack, CharacterAttackState, AttackEndState, after-condition checks and
 * turn decision, which pops the next actor and loops. Kizuna drive, summon, chain bonus, result
 * and failure states branch off this loop, and scene exits go through SceneChange or RetireWait.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// State machine context for a battle; the second type argument names BattleInitializationState,
/// whose OnEnter starts the setup coroutine that leads into resource loading and the start
/// presentation.
/// </summary>
public class BattleStateManager : StateContextBase<BattleStateManager, BattleStateManager.BattleInitializationState>
{
	/// <summary>
	/// Gauge prefab handed to InstantHPGauge during resource loading for every player and for every
	/// enemy whose KIND is not kBoss, live or dead.
	/// </summary>
	[SerializeField]
	public BattleUIBase PrefHPGauge;
	/// <summary>
	/// Gauge prefab handed to InstantHPGauge during resource loading only for enemies whose KIND is
	/// kBoss, in both the live and the dead enemy list.
	/// </summary>
	[SerializeField]
	public BattleUIBase PrefHPGaugeBoss;

	[Space(15f)]
	[SerializeField]
	private UnisonAttackStateManager unison_attack_state_;
	[SerializeField]
	private BattleMain battle_main_;
	[SerializeField]
	private BattleResourcesLoader resources_loader;
	/// <summary>
	/// Not serialized: ResousesLoadCoroutine copies it from the battle data system before loading
	/// the background, and Despawn writes back_ground_active on it, so it must be set before any
	/// scene exit runs.
	/// </summary>
	private BattleBackGroundControl back_ground_ctrl;
	[SerializeField]
	private TargetMarkerManager targetMarkerManager;

	/// <summary>
	/// BattleTurnDecisionState sets this back to 0 at the start of every turn decision.
	/// </summary>
	public int target_damage_;
	public bool passive_now;
	/// <summary>
	/// AttackEndState resets this to None on each entry and sets it to the skill's attackTarget
	/// only when the actor's target is on the other force; its coroutine then checks it for
	/// SecondaryEffect to chain a second damage effect.
	/// </summary>
	public MotionTarget last_target_;
	/// <summary>
	/// Name of the state last entered, written by PushState without the outer class prefix, so it
	/// reads like "BattleResultState".
	/// </summary>
	public string currentState;

	public List<CharacterControl> player_list = new List<CharacterControl>();
	/// <summary>
	/// Fallen players; kept for HP totals, restore, resurrection targeting and despawn, and
	/// averaged by player_center_position when no live player remains.
	/// </summary>
	public List<CharacterControl> dead_player_list = new List<CharacterControl>();
	/// <summary>
	/// Living enemies; an empty list counts as a win outside boss waves in every win check in the
	/// states below.
	/// </summary>
	public List<CharacterControl> enemy_list = new List<CharacterControl>();
	public List<CharacterControl> dead_enemy_list = new List<CharacterControl>();
	/// <summary>
	/// In boss waves, any entry flagged is_dead ends the battle as a win. Several states read index
	/// 0 without a count check, so boss waves need at least one entry here.
	/// </summary>
	public List<CharacterControl> boss_enemy_list = new List<CharacterControl>();
	/// <summary>
	/// PassiveEnd reads index 0 as the actor for BattleResultState when a boss has died during the
	/// chain bonus.
	/// </summary>
	public List<CharacterControl> chain_action_list_ = new List<CharacterControl>();
	/// <summary>
	/// Queue of characters still to act in the current kizuna drive; StartProduction fills it and
	/// PushKizunaActionOrder takes from the front.
	/// </summary>
	public List<CharacterControl> actionKizunaOrder = new List<CharacterControl>();

	private AttributeDetermination attribute_determination_ = new AttributeDetermination();
	private WeaponCompatibility weapon_advantage_ = new WeaponCompatibility();
	/// <summary>
	/// Owns the request action bookkeeping; the wrapper methods below only forward to it, casting
	/// RequestActionID to int where a DialogController id is passed.
	/// </summary>
	private RequestActionControl request_action = new RequestActionControl();

	public BattleResourcesLoader resources_ {
		get { return resources_loader; }
	}

	/// <summary>
	/// 味方キャラの中心位置
	/// </summary>
	public Vector3 player_center_position {
		// Sums the positions of players in player_list whose dead flag is false and divides by the
		// whole player_list count. Example: live players at x = 0, 2 and 4 give x = 2. When
		// player_list is empty the average is taken over every dead player instead.
		get {
			Vector3 pos = Vector3.zero;
			foreach(CharacterControl chara in player_list){
				if(!chara.CharaParam.dead){
					pos += chara.ctrlTransform.position;
				}
			}

			// Fallback for a wiped party: the camera or selection UI still gets a point, taken
			// from the fallen bodies.
			if(player_list.Count <= 0){
				foreach(CharacterControl chara in dead_player_list){
					pos += chara.ctrlTransform.position;
				}
				return pos / dead_player_list.Count;
			}
			return pos / player_list.Count;
		}
	}

	/// <summary>
	/// 敵キャラの中心位置
	/// </summary>
	public Vector3 enemy_center_position {
		// Averages enemies in enemy_list whose dead flag is false, dividing by the full enemy_list
		// count; with no live enemies it returns the model root's anchor position instead.
		get {
			if(enemy_list.Count > 0){
				Vector3 pos = Vector3.zero;
				foreach(CharacterControl chara in enemy_list){
					if(!chara.CharaParam.dead){
						pos += chara.ctrlTransform.position;
					}
				}
				return pos / enemy_list.Count;
			}
			return model_root.GetModelAnchors(true).position;
		}
	}

	/// <summary>
	/// Builds a new list on each read, live players first and then dead players, so adding to or
	/// sorting the result never changes the fields themselves.
	/// </summary>
	public List<CharacterControl> GetAllPlayerList {
		get {
			List<CharacterControl> list = new List<CharacterControl>();
			for(int i = 0; i < player_list.Count; ++i){
				list.Add(player_list[i]);
			}
			for(int i = 0; i < dead_player_list.Count; ++i){
				list.Add(dead_player_list[i]);
			}
			return list;
		}
	}

	/// <summary>
	/// Same as GetAllPlayerList for the enemy side: live enemies first, then dead ones, in a fresh
	/// list on every read.
	/// </summary>
	public List<CharacterControl> GetAllEnemyList {
		get {
			List<CharacterControl> list = new List<CharacterControl>();
			for(int i = 0; i < enemy_list.Count; ++i){
				list.Add(enemy_list[i]);
			}
			for(int i = 0; i < dead_enemy_list.Count; ++i){
				list.Add(dead_enemy_list[i]);
			}
			return list;
		}
	}

	/// <summary>
	/// Comes from the global battle data system, so the same AI manager is shared with anything
	/// else reading that system; InitCoroutine calls BattleStart on it and SceneChange calls
	/// BattleEnd.
	/// </summary>
	public CharacterAiManager ai_manager {
		get { return GameSystem.instance.data_system.battle_data_system.ai_manager; }
	}

	public AttributeDetermination attribute_determination {
		get { return attribute_determination_; }
	}

	public WeaponCompatibility weapon_compatibility {
		get { return weapon_advantage_; }
	}

	/// <summary>
	/// Auto play is stored on BattleMain; reading or writing here goes straight through to that
	/// field.
	/// </summary>
	public bool play_auto {
		get { return battle_main_.play_auto; }
		set { battle_main_.play_auto = value; }
	}

	public BattleMain battle_main {
		get { return battle_main_; }
	}

	public MayaCamera maya_camera {
		get { return battle_main_.maya_camera; }
	}

	public BattleModelRoot model_root {
		get { return battle_main_.model_root; }
	}

	public SkillNameManager skillNameManager {
		get { return battle_main_.ui_control.skill_name_manager; }
	}

	public CommandBattleMenuManager battle_menu {
		get { return battle_main_.ui_control.command_battle_menu_manager; }
	}

	public BattleEffectControl battle_effect {
		get { return battle_main_.effect_control; }
	}

	public BattleAnimeControl anime_contorol {
		get { return battle_main.ui_control.anime_control; }
	}

	public CharacterControl action_chara_ { get; set; }

	public CharacterControl passive_main_chara_ { get; set; }

	public CharacterControl target_player { get; set; }

	public CharacterControl select_target_enemy { get; set; }

	/// <summary>
	/// Reads the fever flag of the first entry in the global kizuna gauge array, the same entry
	/// that BattleBeforeConditionState and BattleAfterConditionState check to skip their condition
	/// steps.
	/// </summary>
	public bool GetPlayerFeverFlag {
		get { return GameSystem.instance.data_system.battle_data_system.kizuna_gauge[0].fever_flag; }
	}

	/// <summary>
	/// 現在のステートを記録する
	/// </summary>
	public void PushState<T>(T type) where T : StateBase<BattleStateManager>
	{
		// Tells the tutorial system which state was entered, using the short type name, then
		// records the name; every state calls this first in OnEnter, so the argument only fixes
		// the type T.
		GameSystem.instance.tutorial_system.Call_OnCommunicationEnded(typeof(T).Name);
		currentState = GetStateName<T>();
	}

	public string GetStateName<T>() where T : StateBase<BattleStateManager>
	{
		// A nested type prints as "BattleStateManager+BattleResultState"; removing the prefix
		// leaves "BattleResultState".
		return typeof(T).ToString().Replace("BattleStateManager+", string.Empty);
	}

	/// <summary>
	/// 敵を全滅させる
	/// </summary>
	public void AllEnemyDead()
	{
		// Walks enemy_list from the end so the loop stays valid if Dead() takes the character out
		// of enemy_list while it runs.
		for(int i = enemy_list.Count - 1; i >= 0; --i){
			enemy_list[i].Dead();
		}
		// The result state is entered from a coroutine so the deaths above and the closing of the
		// command window happen before the switch.
		StartCoroutine(WaitCol());
	}

	private IEnumerator WaitCol()
	{
		// Defers the window close by one frame, then waits one more second before the result state
		// starts.
		yield return null;
		battle_main.ui_control.command_battle_menu_manager.WindowClose();
		yield return new WaitForSeconds(1f);
		SetState<BattleResultState>();
	}

	/// <summary>
	/// 対象の陣営のキャラリストを取得する
	/// </summary>
	public List<CharacterControl> GetForceList(CharacterControl control, MotionTarget target)
	{
		// A KIND greater than kPlayer is treated as the enemy side. CurrentTarget and CurrentSide
		// return the caller's own live list and the Target group returns the opposite live list;
		// those two return the fields themselves, so callers that change the result change battle
		// state. All and default never touch control, which is why callers pass null with All.
		switch(target){
		case MotionTarget.Myself:
			// Myself always yields a new one-element list holding only the caller.
			return new List<CharacterControl>{ control };
		case MotionTarget.CurrentTarget:
		case MotionTarget.CurrentSide:
			return control.KIND > CharacterKind.kPlayer ? enemy_list : player_list;
		case MotionTarget.Target:
		case MotionTarget.DifferentRandom:
		case MotionTarget.SecondaryEffect:
		case MotionTarget.DifferentSide:
			return control.KIND > CharacterKind.kPlayer ? player_list : enemy_list;
		case MotionTarget.All:
			// All is a new list with every live player followed by every live enemy; the default
			// branch builds the same list with the List constructor and AddRange.
			List<CharacterControl> all_list = new List<CharacterControl>();
			foreach(CharacterControl chara in player_list){
				all_list.Add(chara);
			}
			foreach(CharacterControl chara in enemy_list){
				all_list.Add(chara);
			}
			return all_list;
		default:
			List<CharacterControl> list = new List<CharacterControl>(player_list);
			list.AddRange(enemy_list);
			return list;
		}
	}

	/// <summary>
	/// Returns exactly what GetForceList returns; the live lists it reads are what keep fallen
	/// characters out.
	/// </summary>
	public List<CharacterControl> GetAliveForceList(CharacterControl control, MotionTarget target)
	{
		return GetForceList(control, target);
	}

	/// <summary>
	/// 自動発動スキルが有効なキャラのパラメータリスト
	/// </summary>
	public List<BattleParam.CharacterParam> GetAutoSkillCharaparamList()
	{
		// Collects the parameters of live players and then live enemies, skipping any character
		// under kAUTOSKILL_INVALID; the ability turn calculations take this as the pool of active
		// auto skills.
		List<BattleParam.CharacterParam> list = new List<BattleParam.CharacterParam>();
		foreach(CharacterControl chara in player_list){
			if(!chara.CheckCondition(ConditionKind.kAUTOSKILL_INVALID)){
				list.Add(chara.CharaParam);
			}
		}
		foreach(CharacterControl chara in enemy_list){
			if(!chara.CheckCondition(ConditionKind.kAUTOSKILL_INVALID)){
				list.Add(chara.CharaParam);
			}
		}
		return list;
	}

	/// <summary>
	/// 対象の陣営の死亡キャラリストを取得する
	/// </summary>
	public List<CharacterControl> GetDeadForceList(CharacterControl control, MotionTarget target)
	{
		// Mirrors GetForceList on the dead lists, except that Myself returns the caller's whole
		// dead side rather than the caller alone.
		switch(target){
		case MotionTarget.Myself:
		case MotionTarget.CurrentTarget:
		case MotionTarget.CurrentSide:
			return control.KIND > CharacterKind.kPlayer ? dead_enemy_list : dead_player_list;
		case MotionTarget.Target:
		case MotionTarget.DifferentRandom:
		case MotionTarget.SecondaryEffect:
		case MotionTarget.DifferentSide:
			return control.KIND > CharacterKind.kPlayer ? dead_player_list : dead_enemy_list;
		case MotionTarget.All:
			List<CharacterControl> all_list = new List<CharacterControl>();
			foreach(CharacterControl chara in dead_player_list){
				all_list.Add(chara);
			}
			foreach(CharacterControl chara in dead_enemy_list){
				all_list.Add(chara);
			}
			return all_list;
		default:
			List<CharacterControl> list = new List<CharacterControl>(dead_player_list);
			list.AddRange(dead_enemy_list);
			return list;
		}
	}

	/// <summary>
	/// 陣営の最大HPの合計
	/// </summary>
	public int CharacterTotalMaxHp(CharacterSimpleKind character_kind)
	{
		// Sums max_hp_ over live and dead members of one side. Example: live players with 100 and
		// 200 plus a dead one with 150 give 450. Any other kind value leaves the total at 0.
		int total = 0;
		switch(character_kind){
		case CharacterSimpleKind.kPlayer:
			for(int i = 0; i < player_list.Count; ++i){
				total += player_list[i].CharaParam.max_hp_;
			}
			for(int i = 0; i < dead_player_list.Count; ++i){
				total += dead_player_list[i].CharaParam.max_hp_;
			}
			break;
		case CharacterSimpleKind.kEnemy:
			for(int i = 0; i < enemy_list.Count; ++i){
				total += enemy_list[i].CharaParam.max_hp_;
			}
			for(int i = 0; i < dead_enemy_list.Count; ++i){
				total += dead_enemy_list[i].CharaParam.max_hp_;
			}
			break;
		}
		return total;
	}

	/// <summary>
	/// 陣営の現在HPの合計
	/// </summary>
	public int CharacterTotalHp(CharacterSimpleKind character_kind)
	{
		// Same walk as CharacterTotalMaxHp over hp_, so fallen characters still add whatever hp_
		// they hold.
		int total = 0;
		switch(character_kind){
		case CharacterSimpleKind.kPlayer:
			for(int i = 0; i < player_list.Count; ++i){
				total += player_list[i].CharaParam.hp_;
			}
			for(int i = 0; i < dead_player_list.Count; ++i){
				total += dead_player_list[i].CharaParam.hp_;
			}
			break;
		case CharacterSimpleKind.kEnemy:
			for(int i = 0; i < enemy_list.Count; ++i){
				total += enemy_list[i].CharaParam.hp_;
			}
			for(int i = 0; i < dead_enemy_list.Count; ++i){
				total += dead_enemy_list[i].CharaParam.hp_;
			}
			break;
		}
		return total;
	}

	/// <summary>
	/// True as soon as any live player reports PinchHpCheck; the reverse order only changes which
	/// player is checked first.
	/// </summary>
	public bool ALLPinchHpCheck()
	{
		for(int i = player_list.Count - 1; i >= 0; --i){
			if(player_list[i].PinchHpCheck()){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 演出用に指定キャラ以外の表示を切り替える
	/// </summary>
	public void EventCamera(bool active, List<CharacterControl> charas)
	{
		// With active true every live character except those in charas is hidden along with its HP
		// gauge; with false they are shown again. A null charas hides or shows every live
		// character, as the summon and cut-in flows do when they end.
		if(charas == null){
			foreach(CharacterControl chara in GetForceList(null , MotionTarget.All)){
				chara.model_root_.gameObject.SetActive(!active);
				if(chara.HPGauge != null){
					chara.HPGauge.DisplayHPgauge(!active);
				}
			}
		}
		else{
			foreach(CharacterControl chara in GetForceList(null , MotionTarget.All)){
				if(!charas.Contains(chara)){
					chara.model_root_.gameObject.SetActive(!active);
					if(chara.HPGauge != null){
						chara.HPGauge.DisplayHPgauge(!active);
					}
				}
			}
		}
	}

	public void ShakeCamera()
	{
		maya_camera.Shaker.Shake();
	}

	/// <summary>
	/// 行動順の先頭を行動キャラにする
	/// </summary>
	public void PushActionOrder()
	{
		// Takes the character at the front of the time line order list as the actor and removes
		// its order control, so the list must hold at least one entry; BattleTurnDecisionState
		// adds the previous actor back before calling this.
		action_chara_ = battle_main.battle_system_control.time_line_controller.order_control_list.First().character_control;
		battle_main.battle_system_control.time_line_controller.order_control_list.Remove(action_chara_.order_control);
	}

	/// <summary>
	/// キャラを死亡リストに移す
	/// </summary>
	public void DeadCharacter(CharacterControl in_ctrl)
	{
		// Moves the character from its side's live list to the dead list and bumps the total death
		// counter for that side; the Add and the increment run whether or not Remove found it, so
		// each call counts one death.
		if(in_ctrl.CheckPlayer()){
			player_list.Remove(in_ctrl);
			dead_player_list.Add(in_ctrl);
			GameSystem.instance.data_system.battle_data_system.ability_control.total_dead_player_count_++;
		}
		else{
			enemy_list.Remove(in_ctrl);
			dead_enemy_list.Add(in_ctrl);
			GameSystem.instance.data_system.battle_data_system.ability_control.total_dead_enemy_count_++;
		}
	}

	/// <summary>
	/// 連携攻撃の行動順の先頭を行動キャラにする
	/// </summary>
	public void PushKizunaActionOrder()
	{
		// Pops the front of the kizuna queue into action_chara_; callers check
		// actionKizunaOrder.Count first or call this right after filling the queue.
		action_chara_ = actionKizunaOrder.First();
		actionKizunaOrder.Remove(action_chara_);
	}

	public void CharacterIdSortingOrder(List<CharacterControl> list_)
	{
		// Sorts in place by CharacterModelID in descending order; IDs 3, 10 and 7 come out as 10,
		// 7, 3.
		list_.Sort((data1 , data2) => { return data2.CharacterModelID - data1.CharacterModelID; });
	}

	public void SetRequestAction(CharacterControl character_list, DialogController.RequestActionID id_num)
	{
		request_action.SetRequestAction(character_list, (int)id_num);
	}

	public void SetAllRequestAction(List<CharacterControl> character_list, DialogController.RequestActionID id_num)
	{
		request_action.AllSetRequestAction(character_list, (int)id_num);
	}

	public void SubtractAllResidualTurn(List<CharacterControl> character_list, List<CharacterControl> enemy_list)
	{
		request_action.SubtractALLResidualTurn(character_list, enemy_list);
	}

	public bool CheckRequestAction(CharacterControl character, int request_id)
	{
		return request_action.RequestActionCheck(character, request_id);
	}

	public bool AllCheckRequestAction(List<CharacterControl> character_list, int request_id)
	{
		return request_action.AllRequestActionCheck(character_list, request_id);
	}

	public void RemoveAllRequestAction(List<CharacterControl> character_list, DialogController.RequestActionID id_num)
	{
		request_action.AllRemoveRequestAction(character_list, (int)id_num);
	}

	public void HealingRequestAction(List<CharacterControl> character_list, int request_id)
	{
		request_action.HealingRequestAction(character_list, request_id);
	}

	public List<CharacterControl> GetRequestHealingList(List<CharacterControl> character_list, int request_id)
	{
		return request_action.GetRequestActionList(character_list, request_id);
	}

	/// <summary>
	/// 敗北時のシーン遷移
	/// </summary>
	private void setFailure()
	{
		// Picks the scene after a party wipe. In speed runs CheckSpeedRun marks the current party
		// dead; if all three entries of is_dead_party_ are then set the run ends, otherwise the
		// player goes back to strategy. Example: parties 0 and 2 already down and party 1 failing
		// now gives a count of 3 and "SpeedrunResult".
		DataSystem data_system = GameSystem.instance.data_system;
		SpeedrunSystem speedrun_system = GameSystem.instance.data_system.speedrun_system;
		string seane_name = string.Empty;

		if(CheckSpeedRun()){
			int dead_count = 0;
			for(int i = 0; i < 3; ++i){
				if(speedrun_system.is_dead_party_[i]){
					dead_count++;
				}
			}

			if(dead_count >= 3){
				seane_name = "SpeedrunResult";
			}
			else{
				seane_name = "Menu_Speedrun_Strategy";
			}

			// A speed run failure is stored as a retire, and the party's current kizuna gauge
			// number is saved under party_number.
			data_system.speedrun_system.result_type_ = SpeedrunResultType.Retire;
			int party_number = speedrun_system.party_number;
			speedrun_system.is_party_kizuna_point[party_number] = data_system.battle_data_system.kizuna_gauge[0].kizuna_gauge_num;
		}
		else{
			// Outside speed runs the quest is marked unsuccessful and the result scene follows the
			// battle type; a type other than QUEST or ARENA leaves the name empty.
			data_system.quest_data_system.is_success = false;
			if(data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.QUEST){
				seane_name = "QuestResult";
			}
			else if(data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.ARENA){
				if(data_system.arena_system.Enemy_Type == ArenaSystem.ENEMY_TYPE.kPVP){
					seane_name = "ArenaResult";
				}
				else if(data_system.arena_system.Enemy_Type == ArenaSystem.ENEMY_TYPE.kBOSS){
					seane_name = "BossArenaResult";
				}
			}
		}

		// quest_end is passed as true, so QuestEnd always runs on a failure.
		SceneChange(seane_name, true);
	}

	/// <summary>
	/// Not only a check: for speed run battles it also sets is_dead_party_ for the selected party,
	/// so it must only be called when that party has actually fallen.
	/// </summary>
	private bool CheckSpeedRun()
	{
		SpeedrunSystem speedrun_system = GameSystem.instance.data_system.speedrun_system;
		BattleDataSystem battle_data_system = GameSystem.instance.data_system.battle_data_system;
		if(battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.SPEED_RUN){
			int party_id = GameSystem.instance.data_system.user_param.select_party_id;
			speedrun_system.is_dead_party_[party_id] = true;
			return true;
		}
		return false;
	}

	/// <summary>
	/// バトル終了のシーン遷移
	/// </summary>
	public void SceneChange(string seane_name, bool quest_end = false)
	{
		// Despawn runs first, then the AI manager is told the battle ended, then battle voices of
		// human enemies are cleared. The voice name uses the last two digits of the model ID
		// padded to four: ID 1234 gives "vo_battle_0034".
		DataSystem data_system = GameSystem.instance.data_system;
		Despawn();
		data_system.battle_data_system.ai_manager.BattleEnd();

		//敵ボイスの破棄
		foreach(CharacterControl chara in GetAllEnemyList){
			if(chara.CheckHumanModel){
				string sound_name = "vo_battle_" + (chara.CharaParam.CharacterModelID % 100).ToString("D4");
				GameSystem.instance.sound_ctrl.SoundDataClear(sound_name);
			}
		}

		// Arena battles and speed run retires always end the quest, whatever the caller passed.
		if(data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.ARENA){
			quest_end = true;
		}
		if(data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.SPEED_RUN && data_system.speedrun_system.result_type_ == SpeedrunResultType.Retire){
			quest_end = true;
		}

		// Sleep is turned back on when leaving the battle, since InitCoroutine disables it during
		// auto play.
		GameSystem.instance.SleepEnable(true);

		if(quest_end){
			data_system.quest_data_system.QuestEnd();
		}

		battle_main_.scene_state.setScene(seane_name);
	}

	/// <summary>
	/// リタイア
	/// </summary>
	public void OnRetire()
	{
		StartCoroutine(RetireWait());
	}

	/// <summary>
	/// Hides the UI, plays the lose animation and polls until it ends, then shows the loading
	/// screen, records a retire and passes the result to the result controller before picking the
	/// scene.
	/// </summary>
	private IEnumerator RetireWait()
	{
		GameSystem game_system = GameSystem.instance;
		battle_main.ui_control.SwitchDisplayUI(false);

		anime_contorol.PlayResultLose();
		while(true){
			if(anime_contorol.is_result_lose_end){ break; }
			yield return null;
		}

		game_system.now_loading.play();

		string seane_name = string.Empty;
		BattleDataSystem battle_data_system = game_system.data_system.battle_data_system;
		QuestDataSystem quest_data_system = game_system.data_system.quest_data_system;

		battle_data_system.battle_result.result = BattleDataSystem.BATTLE_RESULT.kRETIRE;
		battle_main_.battle_system_control.battle_result_controller.BattleEndResultSet(this);

		if(battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.QUEST){
			seane_name = "QuestResult";
		}
		// These checks are separate ifs, so the speed run branch below runs last and its scene
		// name wins.
		if(battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.ARENA){
			if(game_system.data_system.arena_system.Enemy_Type == ArenaSystem.ENEMY_TYPE.kPVP){
				seane_name = "ArenaResult";
			}
			else if(game_system.data_system.arena_system.Enemy_Type == ArenaSystem.ENEMY_TYPE.kBOSS){
				seane_name = "BossArenaResult";
			}
		}
		if(battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.SPEED_RUN){
			game_system.data_system.speedrun_system.result_type_ = SpeedrunResultType.Retire;
			seane_name = "SpeedrunResult";
		}

		// Unlike SceneChange, this path despawns the "Menu" pool, always ends the quest and
		// switches scenes through the game system's scene controller.
		game_system.pool_system.DespawnAll("Menu");
		Despawn();
		quest_data_system.QuestEnd();
		game_system.scene_ctrl.setScene(seane_name, false);
	}

	/// <summary>
	/// バトルのオブジェクトを破棄する
	/// </summary>
	private void Despawn()
	{
		// Releases effects, tells the UI about the scene change and turns the background off
		// before per-character cleanup.
		GameSystem game_system = GameSystem.instance;
		battle_effect.Release();
		battle_main.ui_control.SceneChange();
		back_ground_ctrl.back_ground_active = false;

		// For each enemy, live or dead, drop treasure boxes are destroyed and PvP links deleted
		// before the pooled drop items are despawned.
		List<CharacterControl> enemy_all_list = battle_main.battle_state.GetAllEnemyList;
		for(int i = 0; i < GetAllEnemyList.Count; ++i){
			enemy_all_list[i].drop_model_control.DestroyDropTreasureBox();
			enemy_all_list[i].PvPLingDelete();
		}
		game_system.pool_system.DespawnAll("DropItem");

		// Characters are despawned through their own side-specific methods, live members first
		// then dead ones for each side.
		foreach(CharacterControl chara in GetAllPlayerList){
			chara.PlayerDespawn();
		}
		foreach(CharacterControl chara in GetAllEnemyList){
			chara.EnemyDespawn();
		}

		game_system.pool_system.DespawnAll("QuestResult");
		game_system.pool_system.DespawnAll("QuestMenu");
		// Restores normal game speed, undoing the play_time speed set in InitCoroutine.
		Time.timeScale = 1f;
	}

	/// <summary>
	/// 連携攻撃の開始
	/// </summary>
	public void StartKizunaDrive()
	{
		// The start sound plays only in manual play. Player HP gauge markers and cursors are
		// cleared before the path is chosen.
		DataSystem data_system = GameSystem.instance.data_system;
		if(!battle_main.play_auto){
			GameSystem.instance.sound_ctrl.PlaySE("se_co_0011", false);
		}

		foreach(CharacterControl chara in player_list){
			chara.HPGauge.SetTargetCircleMarker(false);
			chara.HPGauge.SetActorsCursor(false);
			chara.HPGauge.SetCursorMarker(false);
		}

		//召喚がある場合は召喚へ
		if(GameSystem.instance.debug_input_system.GetDebugStatus("[17]SummonID") == "NONE"){
			// The count check guards the index: with two summon entries, party id 1 is read but
			// party id 2 skips the summon; a summon_id of 0 or less also means no summon.
			if(data_system.battle_data_system.summon_list_.Count > data_system.user_param.select_party_id){
				int summon_id = data_system.battle_data_system.summon_list_[data_system.user_param.select_party_id].summon_id;
				if(summon_id > 0){
					StartSummonDrive();
					return;
				}
			}
		}
		else{
			StartSummonDrive();
			return;
		}

		// Camera view control stays off through the kizuna drive until BattleKizunaDriveEndState
		// turns it back on.
		maya_camera.view_ctrl.enabled = false;

		// Clears unison_attack_main_ on every live player before setting it on the actor, so only
		// one player holds it.
		foreach(CharacterControl chara in player_list){
			chara.unison_attack_main_ = false;
		}
		action_chara_.unison_attack_main_ = true;

		battle_main.ui_control.kizuna_gauge_controller.KizunaGaugeClose();
		SetState<BattleKizunaDriveStartState>();
	}

	/// <summary>
	/// 召喚の開始
	/// </summary>
	public void StartSummonDrive()
	{
		// Closes every command UI and the kizuna gauge before entering the summon state, which
		// turns the camera view back on when it ends.
		maya_camera.view_ctrl.enabled = false;
		battle_main.ui_control.menu_control.Close();
		battle_main.ui_control.command_battle_menu_manager.WindowClose();
		battle_main.ui_control.kizuna_gauge_controller.KizunaGaugeClose();
		SetState<BattleSummonLoadState>();
	}

	/// <summary>
	/// 行動後の待ち時間を設定する
	/// </summary>
	private void SetWaitTime()
	{
		// Picks the actor's next wait time. Without a charge skill nothing is set during fever;
		// otherwise a turn-skip condition gives the stun wait and no condition gives the skill
		// wait. With a charge skill the fever flag is not checked.
		if(action_chara_.SelectChargeSkill == null){
			if(!GameSystem.instance.data_system.battle_data_system.kizuna_gauge[0].fever_flag){
				if(action_chara_.turn_skip_condition_ == ConditionKind.kNONE){
					battle_main.battle_system_control.time_line_controller.SetSkillWaitTime();
				}
				else{
					battle_main.battle_system_control.time_line_controller.SetStunWaitTime(action_chara_, action_chara_.turn_skip_condition_);
					// Clearing the condition after use keeps the next turn from being charged the
					// stun wait again.
					action_chara_.turn_skip_condition_ = ConditionKind.kNONE;
				}
			}
		}
		else if(action_chara_.turn_skip_condition_ == ConditionKind.kNONE){
			battle_main.battle_system_control.time_line_controller.SetWaitTimeCharge();
		}
		else{
			battle_main.battle_system_control.time_line_controller.SetStunWaitTime(action_chara_, action_chara_.turn_skip_condition_);
			action_chara_.turn_skip_condition_ = ConditionKind.kNONE;
		}
	}

	/// <summary>
	/// 爆熱オーラの表示切り替え
	/// </summary>
	public void SetAllHeatUpEffect(List<CharacterControl> player_list, bool flag)
	{
		// Starts the aura coroutine so each character's aura can appear on a delay without
		// blocking the caller.
		StartCoroutine(SetFerverAura(player_list, flag));
	}

	private IEnumerator SetFerverAura(List<CharacterControl> player_list, bool show)
	{
		float AuraRenderWait = 0.2f;
		// Sorts the caller's own list in place by player_number; numbers 2, 0, 1 become 0, 1, 2
		// and the loop below then handles them 2, 1, 0.
		player_list.Sort((a , b) => { return a.player_number - b.player_number; });
		Color ChengeColor = new Color(0.88235295f, 0.88235295f, 0.6666667f, 1f);

		// Waits 0.2 seconds before each character, so four characters take at least 0.8 seconds in
		// total.
		for(int i = player_list.Count - 1; i >= 0; --i){
			yield return new WaitForSeconds(AuraRenderWait);
			player_list[i].SetFerverAura(show);
			if(show){
				// Showing fades the body color from white to the tint over 20 frames and plays a
				// sound; hiding fades back to white without a sound.
				StartCoroutine(SetColor(player_list[i], Color.white, ChengeColor, 20f));
				GameSystem game_system = GameSystem.instance;
				game_system.sound_ctrl.PlaySE("se_bt_0015", false);
			}
			else{
				StartCoroutine(SetColor(player_list[i], ChengeColor, Color.white, 20f));
			}
		}
	}

	private IEnumerator SetColor(CharacterControl character, Color start, Color end, float frame)
	{
		bool is_end = false;
		float count = 0f;
		// Each frame adds (end - start) / frame to each channel with alpha fixed; red from 1.0 to
		// 0.882 over 20 frames moves about -0.0059 per frame. frame must be a positive whole
		// number, because the loop ends only when count equals it exactly.
		Color add_color = new Color((end.r - start.r) / frame, (end.g - start.g) / frame, (end.b - start.b) / frame, 0f);

		while(!is_end){
			start += add_color;
			character.SetBodyColor(start);
			count += 1f;
			if(frame == count){
				is_end = true;
			}
			yield return null;
		}
	}

#region BattleState

	/// <summary>
	/// 初期化状態
	/// </summary>
	public class BattleInitializationState : StateBase<BattleStateManager>
	{
		/// <summary>
		/// Starts InitCoroutine, which does all the work; OnUpdate is left empty.
		/// </summary>
		public override void OnEnter(BattleStateManager context) {
			context.PushState<BattleInitializationState>(this);

			context.StartCoroutine(InitCoroutine(context));
		}

		public override void OnUpdate(BattleStateManager context) {

		}

		private System.Collections.IEnumerator InitCoroutine(BattleStateManager context)
		{
			//スリープ設定
			var gameSystem = GameSystem.instance;

			// Auto play turns sleep off and manual play turns it on, so an auto battle keeps the
			// device awake.
			if (gameSystem.data_system.user_param.play_auto){
				GameSystem.instance.SleepEnable( false );
			}
			else{
				GameSystem.instance.SleepEnable( true );
			}
		
			gameSystem.now_loading.play();

			// Stops the loading tips and polls each frame until they report they are no longer
			// playing.
			if(gameSystem.loading_tips_ctrl.is_play){
				gameSystem.loading_tips_ctrl.stop();
				while(true){
					if(!gameSystem.loading_tips_ctrl.is_play){break;}
					yield return null;
				}
			}

			//フェードアウト
			Fade.instance.fade_in(Color.black, 0);
			
			Fade.instance.PlaySpeed = 0f;

			// The AI manager is started with this context before the UI exists.
			gameSystem.data_system.battle_data_system.ai_manager.BattleStart(context);

			//バトルUIの生成
			if(gameSystem.data_system.battle_data_system.resources_manager_.ui_control_ == null){
				gameSystem.data_system.battle_data_system.resources_manager_.ui_control_ = UnityEngine.Object.Instantiate<BattleUIControl>(Resources.Load<BattleUIControl>("Prefabs/Battle/BattleUIControl"));
				gameSystem.data_system.battle_data_system.resources_manager_.ui_control_.name = "body";
			}
			gameSystem.data_system.battle_data_system.resources_manager_.ui_control_.transform.SetParent(context.battle_main.ui_body_, false);
			gameSystem.data_system.battle_data_system.resources_manager_.ui_control_.Initialize(context.battle_main);

			//ゲームスピード
			Time.timeScale = gameSystem.data_system.user_param.play_time;

			// battle_main.ui_control must be assigned here because the load state reads it right
			// away.
			context.battle_main.ui_control = gameSystem.data_system.battle_data_system.resources_manager_.ui_control_;

			yield return null;

			context.SetState<BattleStateManager.BattleResourcesLoadState>();


		}
	}

	/// <summary>
	/// リソースロード状態
	/// </summary>
	public class BattleResourcesLoadState : StateBase<BattleStateManager>
	{
		private GameSystem game_system_;
		private DataSystem data_system_;

		/// <summary>
		/// Caches the game system for the load coroutine, then starts the loads that the coroutine
		/// later polls.
		/// </summary>
		public override void OnEnter(BattleStateManager context) {
			context.PushState<BattleResourcesLoadState>(this);

			game_system_ = GameSystem.instance;


			// A battle reached when returning from the tutorial mission with a total battle count
			// of exactly 1 starts with the first kizuna gauge entry set to 2.
			if(GameSystem.instance.tutorial_system.is_returning_from_tutorial_mission && GameSystem.instance.data_system.battle_data_system.battle_result.total_battle_count == 1)
			{
				GameSystem.instance.data_system.battle_data_system.kizuna_gauge[0].kizuna_gauge_num = 2;
			}

			context.resources_loader.Init();
			data_system_ = game_system_.data_system;
			
            // AIファイル
            GameSystem.instance.data_system.battle_data_system.resources_manager_.AiParamLoad();


            if( game_system_.data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.ARENA ){
                // クエストのサウンドを使いまわします
                game_system_.sound_ctrl.SoundDataLoadList("se/","sound_quest");


            }

			//戦闘専用ボイス
			for(int i=0;i< data_system_.battle_data_system.battle_party.param_list.Count; ++i){
				// One battle voice list per party member, named from the four-digit model ID: ID
				// 12 gives "vo_battle_0012".
				var sound_name_calo = "vo_battle_" + data_system_.battle_data_system.battle_party.param_list[i].CharacterModelID.ToString("D4");

				GameSystem.instance.sound_ctrl.SoundDataLoadList("voice/battle/",sound_name_calo);
			}
			//チェインボーナスボイス
			if( context.battle_main.EnabledChainBonus() ){
				var sound_name_calo2 = "vo_battle_1005";
				GameSystem.instance.sound_ctrl.SoundDataLoadList("voice/battle/",sound_name_calo2);
			}

			//バトル音声のリストアップ(ジャストガードチェック)
			data_system_.battle_data_system.voice_manager.VoiceListSet();
	

			//バトルのBGMのロード//不揃いがたくさん・・・
			if (data_system_.data_param.battle_bgm_id != 0)
			{
				var bgm_name = "bgm_battle_";
				bgm_name = bgm_name + data_system_.data_param.battle_bgm_id.ToString("D5");
				GameSystem.instance.sound_ctrl.FadeBGMIn("bgm","bgm/",bgm_name,true,15f);
			}

			game_system_.button_system.state = ButtonState.All;

			// The battle system control is initialized before the coroutine starts, since the
			// coroutine reads its time line controller.
			context.battle_main.battle_system_control.Init(context);


			context.StartCoroutine(ResousesLoadCoroutine(context));
		}

		/// <summary>
		/// Loads in a fixed order and polls a flag each frame after each step: backup restore,
		/// background, 2D UI, AI params, player models, then enemy models. Some loads start early
		/// and are only awaited near the end, so nothing is shown until every flag has been met.
		/// </summary>
		private System.Collections.IEnumerator ResousesLoadCoroutine(BattleStateManager context)
		{
            // Dialog data loads in parallel and is only awaited by the dialog_load_end wait near
            // the end.
            context.StartCoroutine(game_system_.data_system.battle_data_system.resources_manager_.DialogLoad());

			//キャラクターのロード
			//Restore
			var backup_load = game_system_.backup_system.backup_load_flags == BackupSystem.BACKUP_SYSTEM_LOAD.kALL_LOAD || game_system_.backup_system.backup_load_flags == BackupSystem.BACKUP_SYSTEM_LOAD.kENMEY_LOAD;
			if(backup_load){
				game_system_.backup_system.battle_backup_system_.LoadParam();
				while(true){
					if(game_system_.backup_system.battle_backup_system_.is_end){ break; }
					yield return null;
				}
			}

			//バトル背景のロード
			context.back_ground_ctrl = data_system_.battle_data_system.back_ground_ctrl;
			
			// アリーナは、地形IDに数字を押し込みします
			if( data_system_.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.ARENA ){
				data_system_.battle_data_system.battle_floor_id = 131900101;
			}

			context.back_ground_ctrl.BattleBackGroundLoad();

			//BattleUIのロード
			context.StartCoroutine(context.resources_loader.LoadAssetBundleFor2DUI());
			while(true){
				if(context.battle_main.ui_control.is_Start){ break; }
				yield return null;
			}
			context.battle_main.ui_control.AddSwitchDisplay();
			context.battle_main.ui_control.SwitchDisplayUI(false);


			//背景
			while(true){
				if(context.back_ground_ctrl.is_end){ break; }
				yield return null;
			}
			context.back_ground_ctrl.back_ground_active = true;

			//AIパラメータのロード
			while(true){

				if(GameSystem.instance.data_system.battle_data_system.resources_manager_.ai_param_load){
					break;
				}

				yield return null;
			}
			

			//開始時のローディング
			context.StartCoroutine(context.resources_loader.load_start_resources_col());

			context.resources_loader.LoadPlayerCharacterModel();
			//プレイヤーキャラロード待ち
			while(true){
			
				bool load = false;
				foreach(CharacterControl chara in context.player_list){
					if(!chara.resources_manager_.is_load){
						load = true;
					}
				}

				foreach(CharacterControl chara in context.dead_player_list){
					if(!chara.resources_manager_.is_load){
						load = true;
					}
				}

				if(!load){break;}
				yield return null;
			}

			
			context.resources_loader.LoadEnemyCharacterModel();
			//敵キャラロード待ち
			while(true){
				bool load = false;
				foreach(CharacterControl chara in context.enemy_list){
					if(!chara.resources_manager_.is_load){
						load = true;
					}
				}
				
				foreach(CharacterControl chara in context.dead_enemy_list){
					if(!chara.resources_manager_.is_load){
						load = true;
					}
				}
			
				if(!load){break;}
				yield return null;
			}


			//復帰時のみの実行
			//Restore
			if(backup_load){
				// On restore the time line order is sorted by backup_wait_index ascending, so
				// indices 2, 0, 1 become 0, 1, 2.
				var order_list = context.battle_main.battle_system_control.time_line_controller.order_control_list;
				order_list.Sort((OrderControl a , OrderControl b)=>{
					return a.backup_wait_index - b.backup_wait_index;
				});
			}

			while(!context.battle_effect.load_end){
				yield return null;
			}

			//敵アクション
			var enemy_num = 0;
			// Enemy skill data is built per live enemy. On restore enemy_num only counts live
			// enemies in list order, so the backup entries must be stored in that same order.
			foreach(CharacterControl chara in context.enemy_list){
				context.resources_loader.InstanceEnemySkillData(chara.CharaParam);
				//Restore
                if(backup_load){
					var backup_param = game_system_.backup_system.battle_backup_system_.GetEnemyBackup(enemy_num);
					if(backup_param.charge_skill_id != 0){
						// The skill list is copied before the scan, and the charge skill is
						// restored by matching instance_id with the backup.
						var motion_list = new List<MotionParamClass>( chara.SkillParamList );
						foreach(var skill in motion_list ){
							if(skill.instance_id == backup_param.charge_skill_id){
								chara.SelectChargeSkill = skill;
								break;
							}
						}
					}

					enemy_num++;

                }

				// Icons are requested for the basic attack and every skill; the is_icon_load wait
				// below covers them.
				context.battle_main.ui_control.command_battle_menu_manager.IconLoad(chara.AttackParam);
				foreach(MotionParamClass skill in chara.SkillParamList){
					context.battle_main.ui_control.command_battle_menu_manager.IconLoad(skill);
				}
			}

			//開始時のローディング
			while(!context.resources_loader.start_resources_load_end){
				yield return null;
			}

			//バトルエフェクト
			GameSystem.instance.data_system.battle_data_system.effect_resources_manager.Load();


			//死んでいるキャラ
			foreach(CharacterControl chara in context.dead_player_list){
				chara.SetDeadBodyActive(true);
			}

			foreach(CharacterControl chara in context.dead_enemy_list){
				chara.SetDeadBodyActive(true);
			}


			//スタートのリソースロード待ち
			context.battle_main.ui_control.kizuna_gauge_controller.VariableInitHeatup();
			

			context.battle_main.ui_control.tresure_info.InitBattleTypeRender();
			context.battle_main.ui_control.wave_info.Init();

			//Restore
			if(backup_load){
				GameSystem.instance.backup_system.battle_backup_system_.LoadBattleMainBackup(context);
			}



			var ability_control = GameSystem.instance.data_system.battle_data_system.ability_control;

			// These counts are taken before the dead-flag pass below, so a dead-flagged player
			// still counts as live here; BattleAdvanceCalculationState sets them again each turn.
			ability_control.player_count_ = context.player_list.Count;
			ability_control.enemy_count_ = context.enemy_list.Count;
			ability_control.dead_player_count_ = context.dead_player_list.Count;
			ability_control.dead_enemy_count_ = context.dead_enemy_list.Count;
		
			//倒れている
			var player_list_copy = new List<CharacterControl>(context.player_list);

			foreach(var ctrl in player_list_copy){
				if(ctrl.CharaParam.dead){
					context.player_list.Remove(ctrl);
					context.dead_player_list.Add(ctrl);
				}
			}

			// Gauges are created for every character but hidden until the start presentation; dead
			// characters also have their models disabled.
			foreach(CharacterControl ctrl in context.enemy_list){
				if(ctrl.KIND == CharacterKind.kBoss ){
					ctrl.InstantHPGauge(context.PrefHPGaugeBoss);
				}
				else{
					ctrl.InstantHPGauge(context.PrefHPGauge);
				}
				ctrl.UpdateBuffCondition();
				ctrl.HPGauge.DisplayHPgauge (false);
			}

			foreach(CharacterControl ctrl in context.dead_enemy_list){
				if(ctrl.KIND == CharacterKind.kBoss ){
					ctrl.InstantHPGauge(context.PrefHPGaugeBoss);
				}
				else{
					ctrl.InstantHPGauge(context.PrefHPGauge);
				}
				ctrl.model_root_.gameObject.SetActive(false);
				ctrl.HPGauge.DisplayHPgauge (false);
				
			}
			
			foreach(CharacterControl ctrl in context.player_list){
				ctrl.InstantHPGauge(context.PrefHPGauge);
				ctrl.UpdateBuffCondition();
				ctrl.HPGauge.DisplayHPgauge (false);
			}

			foreach(CharacterControl ctrl in context.dead_player_list){
				ctrl.InstantHPGauge(context.PrefHPGauge);
				ctrl.HPGauge.DisplayHPgauge (false);
				ctrl.model_root_.gameObject.SetActive(false);

				
			}

			// Enemy gauges switch to the tutorial button state only when returning from the
			// tutorial with a total battle count of 0.
			if(GameSystem.instance.tutorial_system.is_returning_from_tutorial_mission && GameSystem.instance.data_system.battle_data_system.battle_result.total_battle_count == 0)
			{
				foreach(CharacterControl ctrl in context.enemy_list)
				{
					ctrl.HPGauge.SetButtonState(ButtonState.Tutorial);
				}
			}



			var parameter_control = GameSystem.instance.battle_calculation_system.parameter_caluclation;

            // The auto skill pool is built once here and shared by every CalcAbilityTurn call
            // below.
            var param_list = context.GetAutoSkillCharaparamList();

            //Restoreは内部でパラメータ計算を持っているのでSkip
			foreach(CharacterControl ctrl in context.player_list){
				if(!backup_load){
					ability_control.CalcAbilityBattle( ctrl.CharaParam , context.player_list , context.enemy_list , ctrl );
				}
				ability_control.CalcAbilityTurn( ctrl.CharaParam , param_list , ctrl );
				parameter_control.SetBattleParameter(ctrl , false);
			}
			

			foreach(CharacterControl ctrl in context.enemy_list){
				if(!backup_load){
					ability_control.CalcAbilityBattle( ctrl.CharaParam , context.player_list , context.enemy_list , ctrl );
				}
				ability_control.CalcAbilityTurn( ctrl.CharaParam , param_list , ctrl );
				if(backup_load){
					parameter_control.SetBattleParameter(ctrl , false);
				}
				else{
					parameter_control.SetBattleParameter(ctrl , true);
				}
				
			}

				// Trigger counts are computed only after every character's parameters are set,
				// over all live characters.
				List<CharacterControl> ctrl_list = context.GetForceList(null , MotionTarget.All);

			foreach(CharacterControl character in ctrl_list){
				ability_control.CalcAbilityTurnTriggerCount(character , ctrl_list);
			}



			//抽選回数リストを作成
			context.battle_main.ui_control.chain_bonus_controller.SetLotteryCountList(context);

			//宝箱取得数
			context.battle_main.ui_control.tresure_info.SetTresureItemNumber(false);
			context.battle_main.ui_control.tresure_info.SetLimitedTurnNumber();

            
            //Restore
            context.battle_main.battle_system_control.time_line_controller.backup_load_flags = game_system_.backup_system.backup_load_flags;
            game_system_.backup_system.backup_load_flags = BackupSystem.BACKUP_SYSTEM_LOAD.kNONE_LOAD;



			//エフェクトが可　リオードは
			while(data_system_.battle_data_system.effect_resources_manager.is_loading){
				yield return null;
			}

			while(!context.battle_main.ui_control.command_battle_menu_manager.is_icon_load){
				yield return null;
			}

			while(!data_system_.battle_data_system.resources_manager_.passive_skill_is_load){
				yield return null;
			}

			while(!context.battle_effect.load_all_end){
				yield return null;
			}
			
			while(!data_system_.battle_data_system.resources_manager_.dialog_load_end){
				yield return null;
			}
			
			

			context.resources_loader.LoadEnd();

			game_system_.now_loading.stop();

			// Resets fade speed, undoing the PlaySpeed of 0 set in InitCoroutine.
			Fade.instance.reset_speed();

			context.maya_camera.gameObject.SetActive(true);

			foreach(CharacterControl ctrl in context.enemy_list){
				ctrl.BattleMotion.AngleReset();
			}

			// A special mission boss wave gets the boss special intro; every other battle gets the
			// normal start presentation.
			if( data_system_.battle_data_system.is_special_mission && data_system_.battle_data_system.wave_type == BattleDataSystem.WaveType.Boss){
				context.SetState<BattleStateManager.BattleSpecialStartState>();
			}
			else{
				context.SetState<BattleStateManager.BattleStartState>();
			}

		}

	}

	public class BattleSpecialStartState : StateBase<BattleStateManager>
	{
		/// <summary>
		/// StartCoroutine runs state_col up to its first yield at once, so the boss setup happens
		/// before the player models are hidden below.
		/// </summary>
		public override void OnEnter(BattleStateManager context) {
			context.PushState<BattleSpecialStartState>(this);

			context.StartCoroutine(state_col(context));

			foreach(CharacterControl chara in context.player_list){
				chara.model_root_.gameObject.SetActive(false);
			}

		}


		private System.Collections.IEnumerator state_col(BattleStateManager context)
		{
			// Uses the first boss entry, so this state needs a non-empty boss_enemy_list.
			CharacterControl boss = context.boss_enemy_list[0];
			boss.HPGauge.DisplayHPgauge(false);

			context.EventCamera(true, new List<CharacterControl> {boss});



			context.maya_camera.SetTargetControl(boss);
			// Swaps the boss animator to the special intro controller; the camera change callback
			// puts the boss's own controller back.
			boss.BattleMotion.animator.runtimeAnimatorController = context.resources_loader.special_param.model_anim_;

			string talk_character_id = boss.CharacterModelID.ToString("D4");
			
			List<string> character_id_list = new List<string>();
            character_id_list.Add(talk_character_id);
			//キャラクターボイス
			GameSystem.instance.data_system.battle_data_system.voice_manager.Play( context.resources_loader.special_param.voise_data , character_id_list );
			//カメラ
			context.maya_camera.PlayAnim("BattleStart" , context.resources_loader.special_param.camera_anim_);
			
		

			//エフェクト
			context.StartCoroutine ( context.battle_effect.EffectCoroutine(boss , context.resources_loader.special_param.Effects) );


			context.battle_effect.PlaySoundEffect(context.resources_loader.special_param.SoundEffectDatas);

			yield return null;
			// Waits one frame, then for the length of the camera animation.
			yield return new WaitForSeconds(context.maya_camera.GetCameraAnimTime(true));
	

			// special_param is cleared here; the callback below only captures boss and context.
			context.resources_loader.special_param = null;
			// Runs on the next camera change: shows everyone again, restores the boss animator and
			// shows the live HP gauges.
			context.maya_camera.OnChanege += () => {
				context.EventCamera(false, new List<CharacterControl> {boss});

				boss.BattleMotion.animator.runtimeAnimatorController = boss.resources_manager_.animators_ctrl.motion_controller_;

				foreach(CharacterControl chara in context.player_list){
					chara.model_root_.gameObject.SetActive(true);
				}

				foreach(CharacterControl chara in context.enemy_list){
					chara.HPGauge.DisplayHPgauge(true);
				}

				foreach(CharacterControl chara in context.player_list){
					chara.HPGauge.DisplayHPgauge(true);
				}
			};

		
			// Goes straight to BattleAutoRecoveryState, which polls until the camera stops waiting
			// before it continues.
			context.SetState<BattleAutoRecoveryState>();
			
		}
		
	}
	

	/// <summary>
	/// バトル開始演出
	/// </summary>
	public class BattleStartState : StateBase<BattleStateManager>
	{
		/// <summary>
		/// Phases advance with current_state + 1, so they must stay declared in this order.
		/// </summary>
		private enum State
		{
			///開始演出待ち
			StartWait,
			///演出アニメーション待ち
			AnimationPlayingWait,
			//HPゲージの数値を有効化する待ち時間
			HpGaugeActiveWait,
		}

		/// <summary>
		/// Seconds since the phase timer last reset; it runs from entry through StartWait and is
		/// reset to 0 when HpGaugeActiveWait begins.
		/// </summary>
		private float time_;
		private State current_state = State.StartWait;

		/// <summary>
		/// Puts the camera at the origin turned 180 degrees on Y and plays its BattleStart
		/// animation.
		/// </summary>
		public override void OnEnter(BattleStateManager context) {
			context.PushState<BattleStateManager.BattleStartState>(this);

			//バトルスタート開始位置に変更
			context.maya_camera.SetPositionRotate(Vector3.zero , new Vector3(0f , 180f , 0f));
			//アニメーションの再生
			context.maya_camera.PlayAnim("BattleStart" , null);

		}

		/// <summary>
		/// After 0.5 seconds the start animation and sound play; when PlayLeftTime drops below 0
		/// the gauges and condition effects appear; after one more second the state exits.
		/// </summary>
		public override void OnUpdate(BattleStateManager context) {
			time_ += Time.deltaTime;

			switch(current_state){
			///開始演出待ち
			case State.StartWait:
				if(time_ > 0.5f){
					//BattleAnimeをセット
					context.anime_contorol.BattleAnimePlay(BattleAnimeControl.AnimeKind.BattleStart);
					var game_system = GameSystem.instance;
					game_system.sound_ctrl.PlaySE("se_bt_0018", false);

					current_state = current_state + 1;
				}
				break;
			///演出アニメーション待ち
			case State.AnimationPlayingWait:
				//カメラアニメーションが終わったらフェードアウト
				if(0 > context.anime_contorol.PlayLeftTime){
					context.anime_contorol.BattleAnimeClose();
					//全キャラのHPゲージを設定
					InstanceAllHpGauge(context);
					//戦闘開始時に発動状態のコンディションを設定
					InstanceConditionLoopEffect(context);
					
					time_ = 0f;
					current_state = current_state + 1;
				}
				break;
			///HPゲージの数値が設定されるまで待ち時間
			case State.HpGaugeActiveWait:
				//HPゲージの数値を設定するまでの待ち
				if(time_ > 1f){
					Exit(context);
				}
				break;
			}
		}

		
		/// <summary>
		/// Gauges are shown here except in a boss wave whose first boss is not a human model; in
		/// that case BattleBossStartState shows them.
		/// </summary>
		private void InstanceAllHpGauge(BattleStateManager context)
		{
			if(GameSystem.instance.data_system.battle_data_system.wave_type != BattleDataSystem.WaveType.Boss ||context.boss_enemy_list[0].CheckHumanModel){
				foreach(CharacterControl chara in context.enemy_list){
					chara.HPGauge.DisplayHPgauge(true);
				}

				foreach(CharacterControl chara in context.player_list){
					chara.HPGauge.DisplayHPgauge(true);
				}
			}
		}

		/// <summary>
		/// バトル開始時に発動状態のコンディションを表示する
		/// </summary>
		private void InstanceConditionLoopEffect(BattleStateManager context)
		{
			// Starts the loop effect of every active condition on each live character so effects
			// present at battle start are visible.
			foreach (CharacterControl chara in context.enemy_list) {
				for(int i=0 ; i < chara.ConditionList.Count ; ++i){
					chara.DisplayLoopEffect(chara.ConditionList[i].Condition_Mark);
				}
			}
			foreach (CharacterControl chara in context.player_list) {
				for(int i=0 ; i < chara.ConditionList.Count ; ++i){
					chara.DisplayLoopEffect(chara.ConditionList[i].Condition_Mark);
				}
			}
		}


		///退出
		private void Exit(BattleStateManager context)
		{
			// The same test as InstanceAllHpGauge sends non-human bosses to the boss intro; all
			// other battles go to BattleAutoRecoveryState.
			var gameSystem = GameSystem.instance;

			//ボスの場合はボス専用ステートへ
			if(gameSystem.data_system.battle_data_system.wave_type == BattleDataSystem.WaveType.Boss  && !context.boss_enemy_list[0].CheckHumanModel){
				Owner.SetState<BattleBossStartState>();
			}
			else{
				context.SetState<BattleAutoRecoveryState>();
			}
		}
	}

	/// <summary>
	/// ボス戦開始演出
	/// </summary>
	public class BattleBossStartState : StateBase<BattleStateManager>
	{
		/// <summary>
		/// Boss shown by the intro, picked from the middle of boss_enemy_list.
		/// </summary>
		private CharacterControl boss_;
		/// <summary>
		/// The boss's original height, restored by OnChange after the intro raises it.
		/// </summary>
		private float boss_height;

		/// <summary>
		/// First child transforms of regular enemies; OnChange resets each one's localScale to one.
		/// </summary>
		private List<Transform> enemy_tf_list = new List<Transform>();

		public override void OnEnter(BattleStateManager context) {
			context.PushState<BattleBossStartState>(this);

			// Index is ceil(count / 2) - 1: counts 1 and 2 pick index 0, counts 3 and 4 pick index
			// 1.
			boss_ = context.boss_enemy_list[Mathf.CeilToInt(context.boss_enemy_list.Count/2f)-1];

			//アニメーション
			string anim_name = "Start_Boss";
			boss_.BattleMotion.AnimatorPlay( anim_name , true); 
			boss_.PlayCamera( anim_name );

			var gameSystem = GameSystem.instance;

			// The intro sound comes from the first boss's enemy kind data and plays only when that
			// data is found.
			if(context.boss_enemy_list.Count >= 1){
				var boss_kind = gameSystem.data_system.resources_data_system.GetEnemyKindParam(context.boss_enemy_list[0].CharacterModelID);

				
				if(boss_kind != null){
					var se_name = boss_kind.enemy_startboss_se_name_;
					gameSystem.sound_ctrl.PlaySE( se_name , false );
				}
			}

			//敵キャラのTrransformを格納
			foreach(CharacterControl boss in context.enemy_list){
				boss.HPGauge.DisplayHPgauge(true);
				if(boss.KIND == CharacterKind.kEnemy){
					enemy_tf_list.Add(boss.BattleMotion.modelTransform.GetChild(0));
				}
			}
			foreach(CharacterControl boss in context.dead_enemy_list){
				if(boss.KIND == CharacterKind.kEnemy){
					enemy_tf_list.Add(boss.BattleMotion.modelTransform.GetChild(0));
				}
			}
			foreach(CharacterControl chara in context.player_list){
				chara.model_root_.gameObject.SetActive(false);
			}

			//ボスのモデルの高さを補正する
			boss_height = boss_.CharacterHeight;

			// Raises the boss height by 20 percent for the intro, so 2.0 becomes 2.4 until
			// OnChange restores it.
			boss_.CharacterHeight = boss_.CharacterHeight * 1.2f;
		}

		public override void OnUpdate(BattleStateManager context) {
			// Polls until the camera animation has no time left, then queues OnChange for the next
			// camera change and moves on.
			if(context.maya_camera.GetCameraAnimTime(true) <= 0f){
				//味方キャラの名前ゲージの表示を有効にする
				foreach(CharacterControl boss in context.player_list){
					boss.HPGauge.DisplayHPgauge(true);
				}


				//カメラが切り替わったら1回だけ処理が走る関数
				context.maya_camera.OnChanege += OnChange;

				context.SetState<BattleAutoRecoveryState>();
			}
		}

		/// <summary>
		/// Restores what OnEnter changed: enemy model scales, player visibility, the boss height
		/// and its Wait motion.
		/// </summary>
		private void OnChange()
		{
			foreach (Transform tf in enemy_tf_list){
				//モーションキャラのモデルを有効にする
				tf.localScale = Vector3.one;
			}

			//味方キャラの名前ゲージの表示を有効にする
			foreach(CharacterControl chara in Owner.player_list){
				chara.model_root_.gameObject.SetActive(true);
			}

			boss_.CharacterHeight = boss_height;

			boss_.BattleMotion.AnimatorPlay( "Wait" , true); 

		}
	}

	/// <summary>
	/// 召喚演出のロードと実行
	/// </summary>
	public class BattleSummonLoadState : StateBase<BattleStateManager>
	{


		public override void OnEnter(BattleStateManager context) {
			// T is inferred as BattleSummonLoadState, so the recorded name matches the explicit
			// form the other states use.
			context.PushState( this );

			context.StartCoroutine ( state_col(context) );

		}

		private System.Collections.IEnumerator state_col(BattleStateManager context) {

			var data_system = GameSystem.instance.data_system;
			int summon_id = 0;
			int id = 0;

			// The summon comes from the selected party's entry and its skill id from the summon
			// dictionary; StartKizunaDrive only reaches here once that entry exists.
			summon_id = data_system.battle_data_system.summon_list_[data_system.user_param.select_party_id].summon_id;
			id = data_system.dictionary_data_system.GetSummonDictionary(summon_id).skill_id;

            // The summoner is swapped out for the player with player_number 0, or the first
            // living player when that one has fallen. tmp_chara is restored near the end of this coroutine.
            CharacterControl tmp_chara = context.action_chara_;

            // プレイヤー１の位置に召喚演出
            context.action_chara_ = context.player_list.Find(item => { return item.player_number == 0; } ) ?? context.player_list[0];

			// The summoner's SelectSkill becomes the summon motion, with its attack data and
			// level-up parameters set below.
			context.action_chara_.SelectSkill = data_system.resources_data_system.GerSummonsMotionParam(id).Clone();


            //召喚ID
			context.action_chara_.SelectSkill.attack_data = data_system.dictionary_data_system.GetMotionAttackData(id).Clone();

			//召喚者のレベルによる補正
			var st = new SkillStatus( 1 , 1 , id , data_system.battle_data_system.summon_list_[data_system.user_param.select_party_id].skill_level , false  );
			context.action_chara_.SelectSkill.skill_lvup_param = data_system.battle_data_system.GetSkillLevelUpParam( st , true);

			
			// Targets and damage are set before any presentation, so skipping the motion still
			// applies the same damage.
			context.battle_main.battle_system_control.SetTargetlist(context.action_chara_);
 			context.battle_main.battle_system_control.SetDamage(context.action_chara_ , 0, false, true);


			context.battle_main.battle_system_control.damage_controller_.NotCounter();
			context.battle_main.battle_system_control.dialog_controller_.Clearlist();

			// The whole presentation runs only when battle motions are not skipped; otherwise the
			// coroutine goes straight to the damage effect.
			if(!GameSystem.instance.data_system.user_param.skip_battle_motion){
				Fade.instance.fade_out(0);

				//ロード
				bool is_load = false;
				var load_data = new AssetsDataLoad.AssetsData();
				load_data.path = "AssetBundle/Battle/summons/";
				// The asset name uses the skill id mod 100 padded to seven digits: id 12345 gives
				// "summonresourcesparam_0000045".
				load_data.name = "summonresourcesparam_" + (id%100).ToString("D7");
				load_data.is_platform = true;
				load_data.callback = (AssetsDataLoad.AssetsData asset_data) => {
					context.resources_.summon_param = (asset_data.assets as SummonResourcesParam).param_;
					is_load = true;
				};
				context.StartCoroutine( GameSystem.instance.assets_data_load.loadAsset( load_data ) );
				// The load callback fills summon_param and sets is_load; this polls each frame
				// until then, and then until the fade out finishes.
				while(!is_load){
					yield return null;
				}

				while(!Fade.instance.is_end){
					yield return null;
				}

				context.battle_main.maya_camera.Reset();
				context.targetMarkerManager.MarkerHide(true);

				foreach(string chara in context.resources_.summon_param.summons_voice_resources_)
				{
					var sound_name_calo = "vo_battle_" + chara;
					GameSystem.instance.sound_ctrl.SoundDataLoadList("voice/battle/",sound_name_calo);
				}

				//動的ロード
				//キャラモデルも召喚モデルにも入れておく
				foreach(AttackEffectData effect in context.action_chara_.SelectSkill.attackEffect.Effects){
					GameSystem.instance.data_system.battle_data_system.effect_resources_manager.AddListSummonSkill(context.resources_.summon_param.model_name_ , effect.EffectName);
				}
				
				//バトルエフェクトが違うのでリセット
				context.action_chara_.DisplayConditionLoopEffect(false);

				//ずっと表示されているのは死亡キャラドロップのため
				foreach (CharacterControl chara in context.dead_enemy_list) {
				    chara.SetDropItemView(false);
				}


				//ロードされるリソースクラス
				GameSystem.instance.data_system.battle_data_system.effect_resources_manager.Load();


				//アニメーターのセット
				var anim = context.action_chara_.resources_manager_.animator;
				// The summon animator controller replaces the summoner's own, which is put back
				// after the white fade.
				anim.runtimeAnimatorController = context.resources_.summon_param.model_anim_;

	


				GameSystem.instance.data_system.battle_data_system.back_ground_ctrl.SetBackGroundActive(false);
				context.battle_main.maya_camera.PlayAnim ( "summon_00" , context.resources_.summon_param.camera_anim_);

				// The Size parameter is set only when the camera animator has parameters, from the
				// summoner's avatar height type.
				if(context.battle_main.maya_camera.MayaAnimator.parameterCount > 0){
					ResourcesAvatar.ModelType size =  GameSystem.instance.data_system.resources_data_system.GetCharacterAvatarDictionary( context.action_chara_.CharaParam.OriginalCharacterID ).height_type;
					context.battle_main.maya_camera.MayaAnimator.SetInteger ( "Size" , (int)size );
				}


				//ターゲットコントロールセット
				context.battle_main.maya_camera.SetTargetControl(context.action_chara_);

				context.EventCamera(true , new List<CharacterControl>{context.action_chara_});

				

				// Rebinds the camera animator, starts summon_00 at frame 0 and freezes both
				// animators at speed 0 until the spine animation ends.
				context.battle_main.maya_camera.MayaAnimator.Rebind ();

				//アクションを実行する直前の
				anim.speed = 0f;
				context.battle_main.maya_camera.MayaAnimator.Play ( "summon_00" , 0 , 0f);

				//止める
				context.battle_main.maya_camera.MayaAnimator.speed = 0f;

				//スパインロード
				context.battle_main.spine.Init( "spine_data_" + context.resources_.summon_param.id.ToString("D7") );

				while(context.battle_main.spine.is_loading){
					yield return null;
				}

				//2Dリソースのロード
				while(GameSystem.instance.data_system.battle_data_system.effect_resources_manager.is_loading){
					yield return null;
				}
				while(!GameSystem.instance.sound_ctrl.is_load){
					yield return null;
				}

				context.action_chara_.resources_manager_.prefab_loader.WeaponActive(false);
				context.battle_main.ui_control.SwitchDisplayUI(false);

				context.battle_main.spine.BattleAnimePlay(context.resources_.summon_param);
				Fade.instance.fade_in(0);

				//キャラクターボイス
				var talk_character_id = context.action_chara_.CharacterModelID.ToString("D4");
				if( context.action_chara_.CheckHumanModel ){
	
					
					//リストアップ
					List<string> character_id_list = new List<string>();
					character_id_list.Add(talk_character_id);

					foreach(string chara in context.resources_.summon_param.summons_voice_resources_){
						character_id_list.Add(chara);
					}

					GameSystem.instance.data_system.battle_data_system.voice_manager.Play( context.resources_.summon_param.voise_data , character_id_list );
				}



				// Waits for the spine play time, then ends the spine and unfreezes both animators.
				yield return new WaitForSeconds(context.battle_main.spine.spine_play_time);

				context.battle_main.spine.End();
				context.battle_main.spine.AnimeStop();

				anim.speed = 1f;
				context.battle_main.maya_camera.MayaAnimator.speed = 1f;
				//効果音
				context.battle_effect.PlaySoundEffect(context.action_chara_.SelectSkill.SoundEffectDatas);


				//キャラクターボイス
				if( context.action_chara_.CheckHumanModel ){
					List<string> character_id_list = new List<string>();
					character_id_list.Add(talk_character_id);

					foreach(string chara in context.resources_.summon_param.summons_voice_resources_){
						character_id_list.Add(chara);
					}

					GameSystem.instance.data_system.battle_data_system.voice_manager.Play( context.action_chara_.SelectSkill.VoiceDatas , character_id_list );
				}

				//カメラアニメーター
				context.battle_effect.PlayEffect(context.action_chara_ , context.action_chara_.SelectSkill.attackEffect);

				// Waits one frame before reading the camera animation time, then waits that long.
				yield return null;

				float play_time = context.battle_main.maya_camera.GetCameraAnimTime(true);

				yield return new WaitForSeconds(play_time);
				
				//バトルエフェクトが違うのでリセット
				context.action_chara_.DisplayConditionLoopEffect(true);

				//ずっと表示されているのは死亡キャラドロップのため
				foreach (CharacterControl chara in context.dead_enemy_list) {
				    chara.SetDropItemView(true);
				}

				// Behind a white fade the background, animator, weapon, visibility and UI are
				// restored, then the fade comes back in.
				Fade.instance.fade_out(Color.white, 0);

				while(!Fade.instance.is_end){
					yield return null;
				}

				GameSystem.instance.data_system.battle_data_system.back_ground_ctrl.SetBackGroundActive(true);

				anim.runtimeAnimatorController = context.action_chara_.resources_manager_.animators_ctrl.motion_controller_;
				context.action_chara_.resources_manager_.prefab_loader.WeaponActive(true);

				//コンディション・演出用敵の終了
				context.EventCamera(false , null);
				//表示
				context.battle_main.ui_control.SwitchDisplayUI(true);
				Fade.instance.fade_in(Color.white, 0);
			}

			// The damage effect plays on both paths, then the coroutine polls until the camera
			// stops waiting.
			context.battle_effect.PlayDamageEffect(context.action_chara_ , context.action_chara_.SelectSkill  , false);
			//カメラの演出が終わるのを待つ
			while(context.maya_camera.Wait){
				yield return null;
			}




			// Voices are cleared under the same skip test that loaded them.
			if(!GameSystem.instance.data_system.user_param.skip_battle_motion){
				//音声の破棄
				foreach(string chara in context.resources_.summon_param.summons_voice_resources_)
				{
					var sound_name_calo = "vo_battle_" + chara;
					GameSystem.instance.sound_ctrl.SoundDataClear(sound_name_calo);
				}
			}

			//爆熱確認・適応
			int gauge_target_calo;
			if(context.action_chara_.CheckPlayer()){
				gauge_target_calo = 0;
			}
			else{
				gauge_target_calo = 1;
			}
			var gauge_target = (KizunaGaugeTarget)gauge_target_calo;
			context.battle_main.ui_control.kizuna_gauge_controller.SetFeverFlag(gauge_target , false);
			if(gauge_target == KizunaGaugeTarget.kPLAYER){
				context.battle_main.ui_control.kizuna_gauge_controller.ResetChainPoint();
			}
			else{
				context.battle_main.ui_control.kizuna_gauge_controllerenemy.ResetChainPoint();
			}

			// Both chain counters go back to 0 after a summon.
			context.battle_main.battle_system_control.time_line_controller.chain_count_ = 0;
			context.battle_main.battle_system_control.time_line_controller.enemy_chain_count_ = 0;

			//召喚スキル表示ハイド(全キャラに適応)
			foreach(CharacterControl chara in context.player_list){
				chara.HPGauge.DisableExtraLabel();
			}
			foreach(CharacterControl chara in context.enemy_list){
				chara.HPGauge.DisableExtraLabel();
			}

			context.resources_.summon_param = null;
			context.battle_main.maya_camera.view_ctrl.enabled = true;

			// Restores the actor swapped out at the start, so the order and win checks below use
			// the character who triggered the summon.
			context.action_chara_ = tmp_chara;


			var gameSystem = GameSystem.instance;

			
            //召喚側を先頭にする
            List<OrderControl> list = new List<OrderControl>( context.battle_main.battle_system_control.time_line_controller.order_control_list);
            list.Insert(0 , context.action_chara_.order_control);
			context.battle_main.battle_system_control.time_line_controller.OrderListSort(list);

			//チェイン計算
			context.battle_main.battle_system_control.time_line_controller.ChainUpdate();
			//ゲージが動くように変更
			context.battle_main.ui_control.order_icon_maanager.UpdateOrder(list);

			//勝敗のチェック
			if(gameSystem.data_system.battle_data_system.wave_type == BattleDataSystem.WaveType.Boss){
				foreach(CharacterControl boss in context.boss_enemy_list){
					if(boss.CharaParam.is_dead){
						context.SetState< BattleResultState >();
						yield break;
					}
				}

			}
			else{
				if(context.enemy_list.Count <= 0){
					context.SetState< BattleResultState >();
					yield break;
				}
			}

			// Battle resumes with the same actor, through PlayerAttackState in auto play or
			// through the command menu otherwise.
			if (context.play_auto == true){
				context.SetState< PlayerAttackState >();
			}
			else{
				context.SetState< PlayerAttackCommandState >();
			}
		}

		
		
	}



	/// <summary>
	/// バトル結果状態
	/// </summary>
	public class BattleResultState : StateBase<BattleStateManager>
	{
		private DataSystem data_system_;
		/// <summary>
		/// The actor whose victory motion and camera play; copied from the context in init.
		/// </summary>
		private CharacterControl action_chara_;
		/// <summary>
		/// Camera view controller whose OnTap lets the player skip the wait before the fade.
		/// </summary>
		private ViewController tap_;
		private float time_;
		private MayaCamera mCamera;

		public override void OnEnter(BattleStateManager context) {
			context.PushState<BattleResultState>(this);
			mCamera = context.maya_camera;

			data_system_ = GameSystem.instance.data_system;

			context.StartCoroutine(stateCoroutine(context));

		}
		/// <summary>
		/// Decides whether a victory presentation plays, waits for the camera, records the clear
		/// and ends any kizuna drive; with a presentation it waits for voice and motion, otherwise
		/// it fades to black. It ends with onComplete.
		/// </summary>
		private System.Collections.IEnumerator stateCoroutine(BattleStateManager context)
		{
			// A victory presentation plays for arena battles and for boss waves of quests and
			// speed runs; a quest wave that is not a boss wave gets none.
			bool is_result = false;

			//アリーナの勝利条件
			if(data_system_.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.ARENA){

				if( data_system_.arena_system.Enemy_Type == ArenaSystem.ENEMY_TYPE.kPVP ){
					is_result = true;
				}
				else if( data_system_.arena_system.Enemy_Type == ArenaSystem.ENEMY_TYPE.kBOSS ){
					is_result = true;
				}
			}
			//クエストの勝利条件
			else if( data_system_.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.QUEST){
				if( data_system_.battle_data_system.wave_type == BattleDataSystem.WaveType.Boss){
					is_result = true;
				}

			}
			//スピードランの勝利条件
			else if(data_system_.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.SPEED_RUN && data_system_.battle_data_system.wave_type == BattleDataSystem.WaveType.Boss){
				is_result = true;
			}

		
			while(true){
				if(!mCamera.Wait){break;}
				yield return null;
			}




			// init must run before StartResult, since StartResult uses the actor and camera
			// references that init stores.
			init(context);

			if(is_result){
				StartResult(context);
			}

			context.battle_main.battle_system_control.battle_result_controller.BattleEndResultSet(context);

			EndKizunaDrive(context);

			// Polls until no voice plays and the motion time plus 0.1 is at most 0, then lets a
			// tap skip the rest.
			if(is_result){
				while(true){
					bool voice_play_now = data_system_.battle_data_system.voice_manager.PlayVoiceNow();
					float motion_time = action_chara_.BattleMotion.GetMotionTime(true) + 0.1f;
					if(!voice_play_now && motion_time <= 0f){break;}
					yield return null;
				}

				tap_.OnTap += OnTap;
			}
			
			if(is_result){
				while(true){
					if(action_chara_.BattleMotion.GetMotionTime(true) < 1.3f){ break; }
					yield return null;
				}
			}

			// FadeStart also unsubscribes the tap handler, so a tap arriving after this point does
			// nothing.
			FadeStart();
	

			// A fixed half-second pause before the win animation or the fade.
			time_ = 0f;
			while(true){
				time_ += Time.deltaTime;
				if(time_ > 0.5f){ break; }
				yield return null;
			}

			if(is_result){
				//アニメーション終了待ち
				context.anime_contorol.PlayResultWin();
				while(true){
					if(context.anime_contorol.is_result_win_end){ break; }
					yield return null;
				}
			}
			else{
				//フェードアウト
				Fade fade = Fade.instance;
				fade.fade_out(Color.black, 0);
				while(true){
					if(fade.is_end){ break; }
					yield return null;
				}
			}

			GameSystem.instance.now_loading.play();

			//終了処理
			onComplete();
		}

		/// <summary>
		/// Resets game speed, clears player loop effects, records a clear and stores the actor and
		/// tap controller; quests also back up player wait times.
		/// </summary>
		private void init(BattleStateManager context)
		{
			Time.timeScale = 1;




			//キラキラエフェクトを全員削除
			foreach (CharacterControl chara in context.player_list) {
				chara.DisplayConditionLoopEffect(false);
			}

			//勝敗のチェック

			this.data_system_.battle_data_system.battle_result.result = BattleDataSystem.BATTLE_RESULT.kCLEAR;

			this.action_chara_ = context.action_chara_;
			this.tap_ = context.maya_camera.view_ctrl;
			if(data_system_.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.QUEST){
				
				SetWaitTimeBackup(context);
				
			}

		}
		/// <summary>
		/// Plays the victory voice, win camera and win motion on the actor and disables every live
		/// player's HP gauge component.
		/// </summary>
		private void StartResult(BattleStateManager context)
		{
			//勝利ボイス
			var talk_character_id = action_chara_.CharaParam.CharacterModelID.ToString("D4");
			data_system_.battle_data_system.voice_manager.Play( BattleVoiceManager.SOUNDTYPE.VICTORY , talk_character_id , false , -1 );

			//勝利カメラ
			mCamera.Reset();
			mCamera.SetTargetControl(action_chara_);
			mCamera.PlayAnim("Win" , action_chara_.resources_manager_.animators_ctrl.camera_controller_);

			action_chara_.BattleMotion.AnimatorPlay( BattleModelMotionControl.MotionName.Win.ToString() , true);

	
			var action_chara_index = action_chara_.player_number;
		
			// Players whose number is greater than the actor's move left by 0.5; with actor number
			// 1, players 2 and 3 move.
			foreach (CharacterControl player in context.player_list){
				player.HPGauge.enabled = false;
				if(player.player_number <= action_chara_index){
					continue;
				}

				player.ctrlTransform.localPosition += Vector3.left * 0.5f;
	
			}

		}

		/// <summary>
		/// Turns off the heat-up auras during fever, saves speed run kizuna points, and hides the
		/// gauge for good.
		/// </summary>
		private void EndKizunaDrive(BattleStateManager context)
		{
			if(context.battle_main.ui_control.kizuna_gauge_controller.GetFeverFlag(KizunaGaugeTarget.kPLAYER)){
				context.battle_main.ui_control.kizuna_gauge_controller.SetAllHeatUpEffect( context.player_list , false );
			}

			//爆熱終了処理を追加
			BattleDataSystem battle_data_system = data_system_.battle_data_system;
			if( battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.SPEED_RUN){
				SpeedrunSystem speedrun_system = data_system_.speedrun_system;
				int party_number = speedrun_system.party_number;
				speedrun_system.is_party_kizuna_point[party_number] = battle_data_system.kizuna_gauge[0].kizuna_gauge_num;
			}

			// Removing the gauge from the switch list keeps a later SwitchDisplayUI(true) from
			// showing it again.
			context.battle_main.ui_control.switch_display_list.Remove(context.battle_main.ui_control.kizuna_gauge_controller.gameObject);
			context.battle_main.ui_control.SwitchDisplayUI(false);
			context.battle_main.ui_control.kizuna_gauge_controller.body.SetActive(false);
		}

		private void OnTap(Vector2 dummy)
		{
			FadeStart();
		}

		/// <summary>
		/// Resets the timer and drops the tap handler; boss waves outside speed runs also reset
		/// chain points.
		/// </summary>
		private void FadeStart()
		{
			time_ = 0f;
			tap_.OnTap -= OnTap;
			if (data_system_.battle_data_system.wave_type == BattleDataSystem.WaveType.Boss && 
			    	data_system_.battle_data_system.battle_type != BattleDataSystem.BATTLE_TYPE.SPEED_RUN){
					Owner.battle_main.ui_control.kizuna_gauge_controller.ResetChainPoint();
			}
		}

		/// <summary>
		/// Only arena battles set a scene name here; SceneChange then despawns the battle and
		/// changes scenes.
		/// </summary>
		private void onComplete()
		{
			var seane_name = "";
			if(data_system_.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.ARENA){
				if( data_system_.arena_system.Enemy_Type == ArenaSystem.ENEMY_TYPE.kPVP ){
					seane_name = "ArenaResult";
				}
				else if( data_system_.arena_system.Enemy_Type == ArenaSystem.ENEMY_TYPE.kBOSS ){
					seane_name = "BossArenaResult";
				}
			}

			Owner.SceneChange(seane_name);
		}


		/// <summary>
		/// Rebuilds the backup wait time list with one entry per live and dead player, holding its
		/// player_number and current wait_time.
		/// </summary>
		public void SetWaitTimeBackup(BattleStateManager context) 
		{
			// 味方キャラのOrderListを取得する
			var Allplayer_fields_list_ = new List<CharacterControl>();
			Allplayer_fields_list_ = context.GetAllPlayerList;

			var battle_data_system = GameSystem.instance.data_system.battle_data_system;

			battle_data_system.backup_wait_time_parameter.Clear();
			foreach (var ctrl in Allplayer_fields_list_){
				var param = new BattleParam.BackupWaitTimeParam();
				param.character_number = ctrl.player_number;
				param.wait_time = ctrl.order_control.wait_time;
				battle_data_system.backup_wait_time_parameter.Add(param);
			}
		}
	}


	/// <summary>
	/// 戦力の増減確認
	/// </summary>
	public class BattleAdvanceCalculationState : StateBase<BattleStateManager>
	{

		/// <summary>
		/// Recomputes every live character's ability and battle parameters at the start of each
		/// turn before the condition checks.
		/// </summary>
		public override void OnEnter(BattleStateManager context)
		{
			context.PushState<BattleAdvanceCalculationState>(this);

			var game_system = GameSystem.instance;

			// 計算機用のクラスの管理
			var parameter_control = game_system.battle_calculation_system.parameter_caluclation;
			var ability_control = game_system.data_system.battle_data_system.ability_control;
			bool end_kizunadrive = false;

			//爆熱・連携攻撃を終了するかの判定を入れる
			if(context.battle_main_.ui_control.kizuna_gauge_controller.GetFeverFlag(KizunaGaugeTarget.kPLAYER)){
				if(context.actionKizunaOrder.Count >= 1){
					end_kizunadrive = true;
				}
			}



			if (end_kizunadrive == false)
			{
			    context.action_chara_.CharaParam.ability_basic_param.action_count_ ++;
			}

			//能力数による計算クラス
			ability_control.player_count_ = context.player_list.Count;
			ability_control.enemy_count_ = context.enemy_list.Count;
			ability_control.dead_player_count_ = context.dead_player_list.Count;
			ability_control.dead_enemy_count_ = context.dead_enemy_list.Count;


			//全参加キャラのステータスを反映する
			var character_list = context.GetForceList( null , MotionTarget.All );
            //自動発動名を取得する
		    var param_list = context.GetAutoSkillCharaparamList();

			foreach (CharacterControl character in character_list){
                
                //能力計算
                ability_control.CalcAbilityTurn( character.CharaParam, param_list, character);

				//戦闘時のパラメーター計算
				parameter_control.SetBattleParameter(character , false);

			}

			foreach (CharacterControl character in character_list){
				ability_control.CalcAbilityTurnTriggerCount(character , character_list);
				character.HPGauge.SetDebugText();
			}

			context.SetState< BattleBeforeConditionState >();
		}
	}

	/// <summary>
	/// ターン終了状態
	/// </summary>
	public class AttackEndState : StateBase<BattleStateManager>
	{
		private bool secondary_effect_flag;
		private MotionParamClass select_skill_param ;

		/// <summary>
		/// Closes the actor's turn: counts down the turn limit, notes secondary effects, resets the
		/// selected skill and starts a coroutine that plays follow-up effects before the
		/// after-condition checks.
		/// </summary>
		public override void OnEnter(BattleStateManager context) {
			context.PushState<AttackEndState>(this);
			context.action_chara_.TurnEnd();

			Owner.targetMarkerManager.MarkerHide(true);

			bool charge_end_flag = false;
			// charge_turn 0 means the skill is not still charging, so its effects are finished
			// this turn.
			if(context.action_chara_.order_control.charge_turn == 0){
				charge_end_flag = true;
			}


			context.last_target_ = MotionTarget.None;
			

			//詠唱中ではない場合
			if(context.action_chara_.SelectSkill != null && charge_end_flag != false){


				//特殊技は倒した後の演出をいれる
				if(context.action_chara_.SelectSkill.special_sub_skill){
					context.action_chara_.DisplayConditionLoopEffect(true);

					foreach (CharacterControl chara in context.dead_enemy_list){
						chara.SetDropItemView(true);
					}

					GameSystem.instance.data_system.battle_data_system.back_ground_ctrl.SetBackGroundActive(true);

					if(!GameSystem.instance.data_system.user_param.skip_battle_motion){
						secondary_effect_flag = true;
						Fade.instance.fade_in(Color.white, 0);
					}
					else{
						secondary_effect_flag = false;
					}
					context.action_chara_.BattleMotion.PlayDamageEffect(context.action_chara_.SelectSkill.Clone());
				}

				// Kizuna attacks do not use up the turn limit; every other finished skill reduces
				// it by one.
				if(context.battle_main.battle_state.action_chara_.SelectSkill.skillKind != SkillKind.KizunaAttack){
					context.battle_main.battle_system_control.limited_turn --;
				}

				// A SecondaryEffect skill hitting more than one target queues a follow-up effect
				// unless motions are skipped.
				if(context.battle_main.battle_state.action_chara_.SelectSkill.attackTarget == MotionTarget.SecondaryEffect ){

					//対象が2体以上いる場合のみ、エフェクトを連続表示する
					if(context.battle_main.battle_system_control.battle_target_list.Count > 1){
						if(!GameSystem.instance.data_system.user_param.skip_battle_motion){
							secondary_effect_flag = true;
						}
						else{
							secondary_effect_flag = false;
						}
					}

					select_skill_param = context.action_chara_.SelectSkill;
				}
				
				//死亡キャラに対してのみの攻撃
				if(context.action_chara_.targetCtrl != null &&
						!context.action_chara_.CheckSameForceCharacterKind(context.action_chara_.targetCtrl.KIND)){
					context.last_target_ = context.action_chara_.SelectSkill.attackTarget;
				}

			}
			else{
				// A turn with no skill or a skill still charging also reduces the turn limit.
				context.battle_main.battle_system_control.limited_turn --;
			}

			if(context.action_chara_.CheckPlayer()){
				context.battle_main.battle_system_control.battle_result_controller.total_player_action_count ++;
			}






			// 行動有効回数に合わせて、行動状態を初期化する
			if(charge_end_flag && context.battle_main.battle_state.action_chara_.SelectSkill != null)
			{
				if(context.battle_main.battle_state.action_chara_.SelectSkill.skillKind != SkillKind.KizunaAttack)
				{
					context.action_chara_.SelectChargeSkill = null;
					context.action_chara_.SelectSkill = null;
				}
				else {
					context.action_chara_.SelectSkill = context.action_chara_.SelectChargeSkill;
				}
			}
			else
			{
				context.action_chara_.SelectSkill = null;
			}

			context.StartCoroutine(state_col(context));
		}

		/// <summary>
		/// Plays the secondary camera and follow-up damage effect if queued, waits for the camera,
		/// refreshes the turn counter and icons, then moves to the after-condition checks.
		/// </summary>
		private System.Collections.IEnumerator state_col(BattleStateManager context)
		{
			//サブスキル演出 ボス撃破演出延長
			if(secondary_effect_flag){
				context.battle_main.battle_system_control.skill_camera_controller.SecondaryEffectSetCamera();
			}



			//全体攻撃の場合のバトルエフェクト
			if(context.last_target_ == MotionTarget.SecondaryEffect){
				var target_list_copy = new List<CharacterControl>(context.battle_main.battle_system_control.battle_target_list);
				//対象が2体以上いる場合のみ、エフェクトを連続表示する
				if(target_list_copy.Count > 1){

					// 倒したターゲットまでの遅延
					float delay_time = GameSystem.instance.data_system.user_param.skip_battle_motion ? 0.75f : 0.1f;

					//1体目はdeltaTimeが0で表示されるので、調整する
					DamageData damega_data = new DamageData() { damage_ratio = 1f , DelayTime = delay_time , Position = Vector3.up * 0.8f , secondary_attack_ = true , Shake = true , damegeKind = DamageKind.M_Strike};

					// The camera waits the delay plus the boss death slow time, while the
					// coroutine waits the delay minus it before hitting the second target in the
					// copied list.
					context.maya_camera.WaitStart (delay_time + context.battle_effect.GetBossDeadSlowTime);

					yield return new WaitForSeconds(delay_time - context.battle_effect.GetBossDeadSlowTime);
					context.battle_effect.StartDamageEffect(select_skill_param , context.action_chara_ , target_list_copy[1] , damega_data );
				}
			}

			
			while(context.maya_camera.Wait){
				yield return null;
			}

			context.battle_main.ui_control.tresure_info.SetLimitedTurnNumber();

		
			//召喚スキル表示ハイド(全キャラに適応)
			foreach(CharacterControl chara in context.player_list){
				chara.HPGauge.DisableExtraLabel();
			}
			foreach(CharacterControl chara in context.enemy_list){
				chara.HPGauge.DisableExtraLabel();
			}



			context.battle_main.ui_control.order_icon_maanager.UpdateIcon(context.action_chara_);
			

			context.SetState< BattleAfterConditionState >();


			

		}
	}

	/// <summary>
	/// コンディションによる攻撃実行
	/// </summary>
	public class BadConditionAttackState : StateBase<BattleStateManager>
	{
		private CharacterControl atack_chara;
		/// <summary>
		/// Used for confused or charmed actors: the AI picks the skill and target, enemies reset
		/// the hit counter, and the attack starts at once.
		/// </summary>
		public override void OnEnter(BattleStateManager context) {
			context.PushState<BadConditionAttackState>(this);

			atack_chara = context.action_chara_;
			context.ai_manager.SetBadConditionTargetSkill(atack_chara);

			if(atack_chara.SimpleKind() == CharacterSimpleKind.kEnemy){
				context.battle_main.ui_control.hit_count_manager.ResetHitCount();
			}


			Owner.battle_main.ui_control.navbar_controller.SetText(atack_chara.SelectSkill.SkillDescription);


			Attack();
		}

		private void Attack()
		{
			Owner.maya_camera.Reset();
			Owner.SetState< CharacterAttackState >();
		}
	}

	/// <summary>
	/// Shared start for player attacks: the AI picks the skill and target on entry, and OnUpdate
	/// starts the attack once the actor's current animation has finished.
	/// </summary>
	public class PlayerAttackStateBase : StateBase<BattleStateManager>
	{
		protected BattleStateManager context_;
		
		protected CharacterControl atack_chara;

		public override void OnEnter(BattleStateManager context) {
			// Subclasses that reuse this OnEnter record "PlayerAttackStateBase" as the current
			// state name.
			context.PushState<PlayerAttackStateBase>(this);

			context_ = context;
			// With no enemies left the result state is requested.
			if(context.enemy_list.Count <= 0){
				context.SetState<BattleResultState>();
			}
			

			atack_chara = context.action_chara_;

			context.ai_manager.SetTargetSkill(atack_chara);
		}

		public override void OnUpdate(BattleStateManager context) {
			if(!atack_chara.BattleMotion.PlayigAnimation){
				AttackStart();
			}
		}

		/// <summary>
		/// Shows the target markers and hands the prepared skill to CharacterAttackState.
		/// </summary>
		protected void AttackStart()
		{
			context_.targetMarkerManager.MarkerHide(false);
			context_.SetState< CharacterAttackState >();
		}
	}

	/// <summary>
	/// チャージスキルの攻撃状態
	/// </summary>
	public class PlayerAttackChageSkillState : PlayerAttackStateBase
	{
		/// <summary>
		/// Skips the base OnEnter, so no AI choice is made; the skill already selected is used and
		/// the attack starts on the next update.
		/// </summary>
		public override void OnEnter(BattleStateManager context) {
			context.PushState<PlayerAttackChageSkillState>(this);

			atack_chara = context.action_chara_;
		}

		public override void OnUpdate(BattleStateManager context) {
			context.SetState< CharacterAttackState >();
		}
	}

	/// <summary>
	/// プレイヤーの攻撃コマンド入力状態
	/// </summary>
	public class PlayerAttackCommandState : StateBase<BattleStateManager>
	{
		/// <summary>
		/// Phases of manual input; OnTap reads them to ignore taps during OnSelect and to finish
		/// selection during TargetSelect.
		/// </summary>
		private enum State
		{
			MenuWait,		//コマンド入力中
			OnSelect,		//コマンド選択後の演出中
			TargetSelect,	//攻撃対象選択中
			SelectEnd,		//選択完了後の演出中
		}

		private CharacterControl atack_chara;
		
		/// <summary>
		/// The one coroutine this state owns at a time; StartStateCoroutine stops the previous one
		/// before starting the next.
		/// </summary>
		private System.Collections.IEnumerator currentState;

		/// <summary>
		/// Index into GetMotionParam: 0 is the basic attack and n is SkillParamList[n - 1]. It
		/// keeps its value between entries until onCancel resets it.
		/// </summary>
		private int select_index_ = 0;
		private State current_state;

		/// <summary>
		/// Fixes the enemy target, opens the command window with taps enabled and starts MenuWait,
		/// which hands off to auto play if it is switched on.
		/// </summary>
		public override void OnEnter(BattleStateManager context) {
			context.PushState<PlayerAttackCommandState>(this);
			atack_chara = context.action_chara_;


			//ターゲットの設定
			// ターゲットの選択が変更されていた場合、変更後を攻撃対象にする
			if (context.select_target_enemy != null)
			{
				// A target chosen earlier in select_target_enemy overrides the actor's own target.
				atack_chara.targetCtrl = context.select_target_enemy;
			}


			//敵が死んでいる場合にターゲットを代える
			if (atack_chara.targetCtrl == null)
			{
				// With no target, a player target or a target at 0 HP, the best enemy for the
				// actor's attack attribute is chosen; the result is stored back as the shared
				// enemy choice.
				atack_chara.targetCtrl = context.attribute_determination.GetBestAdvantageAttackTarget(atack_chara.CharaParam, atack_chara.CharaParam.attribute_attack_, context.enemy_list);
			}
			else if (atack_chara.targetCtrl.CheckPlayer() || atack_chara.targetCtrl.CharaParam.hp_ <= 0)
			{
			    atack_chara.targetCtrl = context.attribute_determination.GetBestAdvantageAttackTarget(atack_chara.CharaParam, atack_chara.CharaParam.attribute_attack_, context.enemy_list);
			}

            context.select_target_enemy = atack_chara.targetCtrl;
			//カメラのセット
			context.maya_camera.SetSelectCameraAll();

			//自分のカーソルを表示
			context.action_chara_.HPGauge.SetActorsCursor( true );
			//コマンドウインドウを有効に
			context.battle_menu.WindowActive(atack_chara);
			context.battle_menu.callBack_ += Onselect;

			//味方キャラの名前ゲージの表示を有効にする
			SetTap(context , true);

			//最初は基本攻撃を選択したことにして攻撃対象選択へ
			// ターゲットの対象を選択するUIを表示する
			TargetSelectStart( select_index_ );

			current_state = State.MenuWait;
		    StartStateCoroutine(context , MenuWait(context));

		}
		
		/// <summary>
		/// Sets or clears the tap handler on every live and dead gauge; on disable only player
		/// gauges are also returned to the Normal button state.
		/// </summary>
		private void SetTap(BattleStateManager context , bool tap_enable)
		{

			foreach(CharacterControl chara in context.GetAllPlayerList){
				if (chara.HPGauge != null)
				{
					if(tap_enable)
					{
						chara.HPGauge.ontap_ = OnTap;
					}
					else{
						chara.HPGauge.ontap_ = null;
						chara.HPGauge.SetButtonState(ButtonState.Normal);
					}
				}
			}

			//対戦キャラはボスゲージさえだせれば良い(最初と最後ではあるが)
			foreach(CharacterControl chara in context.GetAllEnemyList){
				if (chara.HPGauge != null)
				{
					if(tap_enable)
					{
						chara.HPGauge.ontap_ = OnTap;
					}
					else{
						chara.HPGauge.ontap_ = null;
					}
				}
			}
		}

		private void StartStateCoroutine(BattleStateManager context, System.Collections.IEnumerator state_col)
		{
			if (currentState != null)
			{
				context.StopCoroutine(currentState);
			}
			
			currentState = state_col;
			context.StartCoroutine(currentState);
		}

		/// <summary>
		/// コマンド選択待機中
		/// </summary>
		private System.Collections.IEnumerator MenuWait(BattleStateManager context)
		{
			while(true)
			{
				//オート設定の場合は、
				//強制的に自分のターンの ターゲットを選択から抜け出させる（オートに繋げる）
				if (context.play_auto){

					// 自分のターゲットを表示させない
					context.action_chara_.HPGauge.SetActorsCursor( false );

					//コマンドウィンドウを閉じる処理と
					// ターゲットの対象を選択するUI削除
					// 値を初期化する
					// 攻撃を開始する
					Exit();
					context.SetState<PlayerAttackState>();
					
					yield break;
				}

				yield return null; 

			}
		}

		/// <summary>
		/// コマンド選択完了
		/// </summary>
		private System.Collections.IEnumerator OnSelect(BattleStateManager context)
		{


			if (atack_chara.GetMotionParam(select_index_).attackTarget != MotionTarget.CurrentTarget)
			{
				yield return new WaitForSeconds(0.5f);
				
				InputDeactive();
				// 自分のターゲットを表示させない
				context.action_chara_.HPGauge.SetActorsCursor( false );
			
				//コマンドウィンドウを閉じる処理と
				// ターゲットの対象を選択するUI削除
				// 値を初期化する
				// 攻撃を開始する
				Exit();
				context.SetState<CharacterAttackState>();
				yield break;
			}


			context.battle_menu.WindowClose();
			context.battle_menu.callBack_ -= Onselect;

			current_state = State.TargetSelect;

			// Resurrection skills with fallen players span every player sorted by number, and the
			// center is their plain average: players at x = 0, 2 and 4 give x = 2.
			if ( atack_chara.GetMotionParam(select_index_).CheckResurrectionSkill  &&   context.dead_player_list.Count > 0 ){
				var all_chara = new List<CharacterControl>(context.GetAllPlayerList);
				all_chara.Sort((a , b) => { return a.player_number - b.player_number; });

				Vector3 pos = Vector3.zero;
				foreach( var data in all_chara ){
					pos += data.ctrlTransform.position;
				}
				pos /= all_chara.Count;
				
				context.battle_main.ui_control.commandbattle_playerselect.SetSelectTarget( all_chara[all_chara.Count-1].ctrlTransform , all_chara[0].ctrlTransform , pos);
			} else {
				// Sorts the live player_list in place by number so the selection UI spans from the
				// last to the first player.
				context.player_list.Sort((a , b) => { return a.player_number - b.player_number; });

				Vector3 pos = Owner.player_center_position;
				

				context.battle_main.ui_control.commandbattle_playerselect.SetSelectTarget( Owner.player_list[Owner.player_list.Count-1].ctrlTransform , Owner.player_list[0].ctrlTransform , pos);

			}

			foreach(CharacterControl chara in context.GetAllPlayerList){
				chara.HPGauge.SetButtonState(ButtonState.Popup);
				
			}

			context.battle_main.ui_control.commandbattle_playerselect.call_back_ += onCancel;

		    StartStateCoroutine(context, PlayerTargetSelect(context));
		}

		/// <summary>
		/// Returns from ally selection to the command menu with the basic attack selected and
		/// MenuWait running again.
		/// </summary>
		private void onCancel()
		{
			InputDeactive();

			Owner.battle_main.ui_control.commandbattle_playerselect.WindowClose();

			Owner.battle_menu.callBack_ += Onselect;

			SetTap(Owner ,true);

			//UIを有効
			Owner.battle_menu.WindowActive(atack_chara);

			//選択キャラを1に戻しておく
			select_index_ = 0;
			TargetSelectStart(select_index_);
			Owner.battle_main.ui_control.order_icon_maanager.SetGhostIcon(atack_chara , atack_chara.GetMotionParam(select_index_));
			
			//コマンド選択コルーチン開始
			current_state = State.MenuWait;
			StartStateCoroutine(Owner, MenuWait(Owner));
		}
		
		/// <summary>
		/// プレイヤーの攻撃対象選択
		/// </summary>
		// ターゲットの対象を選択するUI
		private System.Collections.IEnumerator PlayerTargetSelect(BattleStateManager context)
		{
			//タップ待ち
			while(true)
			{
				yield return null;
			}
		}

		/// <summary>
		/// コマンド選択完了
		/// </summary>
		private void Onselect(int kind_)
		{
			if(kind_ == -1)
			{
				//選択完了へ
				AttackStart();
			}
			else
			{
				//UIのゴーストを設定
				Owner.battle_main.ui_control.order_icon_maanager.SetGhostIcon(atack_chara , atack_chara.GetMotionParam(kind_));
				//選択中のスキル番号を更新
				//ターゲットを選択するUIが変更される
				TargetSelectStart(kind_);
			}
		}

		/// <summary>
		/// Sorts a copy by hp_ / max_hp_ as that expression evaluates and returns its first entry
		/// for kNONE. Otherwise it keeps entries whose condition state equals influenced, and falls
		/// back to the first entry of the unsorted input.
		/// </summary>
		private CharacterControl GetEffectiveTarget(List< CharacterControl > character_list , ConditionKind condition_kind , bool influenced)
		{
		    List< CharacterControl > sortList = new List<CharacterControl>(character_list);
            sortList.Sort((a , b) => { return a.CharaParam.hp_ / a.CharaParam.max_hp_ - b.CharaParam.hp_ / b.CharaParam.max_hp_; });

			if(condition_kind == ConditionKind.kNONE){
				return sortList[0];
			}
			for(int i = sortList.Count - 1; i >= 0; i--){
				if(sortList[i].CheckCondition(condition_kind) != influenced){
					sortList.RemoveAt(i);
				}
			}

			if(sortList.Count > 0){
				return sortList[0];
			}

			return character_list[0];
		}

		/// <summary>
		/// Only the first condition entry of the skill is read; influenced is true for Remove, so a
		/// cure looks for allies who have the condition.
		/// </summary>
		private CharacterControl GetUnhealthyFriend(MotionParamClass skill_param)
		{
			ConditionKind cond = ConditionKind.kNONE;
			bool influenced = false;

			foreach(var param in skill_param.attack_data.conditionParam){
				influenced = param.use_purpose == UsePurposeType.Remove;
				cond = param.condition_id;
				break;
			}
			
			//DEADの場合は 死亡キャラ
			if(cond == ConditionKind.kDEAD && Owner.dead_player_list.Count > 0){
				return Owner.dead_player_list[0];
			}

			return GetEffectiveTarget(Owner.player_list , cond , influenced);
		}
		
		/// <summary>
		/// ターゲットの選択を開始
		/// </summary>
		private void TargetSelectStart(int kind)
		{
			select_index_ = kind;
			SetTargetCharacter(atack_chara.GetMotionParam(select_index_));
		}
		
		/// <summary>
		/// ターゲット指定子をだす
		/// </summary>
		private void SetTargetCharacter( MotionParamClass skill_param)
		{
			bool ressurection_skill = skill_param.CheckResurrectionSkill;

			Owner.battle_main.ui_control.navbar_controller.SetText(skill_param.SkillDescription);

			switch(skill_param.attackTarget){
			case MotionTarget.Myself  :
				Owner.target_player = atack_chara;
				Owner.targetMarkerManager.MarkerActive(Owner.target_player, false);
				break;

			// 攻撃対象の表示切り替え
			case MotionTarget.CurrentSide:
				Owner.targetMarkerManager.AllMarkerActive(false , ressurection_skill);
				break;
			case MotionTarget.CurrentTarget  :

				// The first pick for a single-ally skill comes from GetUnhealthyFriend; a fallen
				// pick is replaced unless the skill is a resurrection.
				if ( Owner.target_player == null ){
					//最初はHP＊２の値（回復スキルなら一番HPの低い仲間）
					Owner.target_player = GetUnhealthyFriend( skill_param );


				}
                
                // 倒されている場合は回復対象をまとめて選択してもいい事にする
				if(Owner.target_player.CharaParam.is_dead && !ressurection_skill ){
					Owner.target_player = GetUnhealthyFriend( skill_param );
				}

				Owner.targetMarkerManager.MarkerActive(Owner.target_player  , ressurection_skill);
				break;

			case MotionTarget.Target  :
			case MotionTarget.SecondaryEffect :
				Owner.targetMarkerManager.MarkerActive(Owner.select_target_enemy , false);
				break;

			case MotionTarget.DifferentRandom :
			case MotionTarget.DifferentSide :
				Owner.targetMarkerManager.AllMarkerActive(true , ressurection_skill);
				break;

			}

			SetAttackTarget( skill_param );
		}

		/// <summary>
		/// 攻撃対象を設定する
		/// </summary>
		/// <param name="skill_param"></param>
		private void SetAttackTarget(MotionParamClass skill_param)
		{
			// Normal and Damage skills always hit the shared enemy choice; ally and self skills
			// use the player choice or the actor itself.
			if(skill_param.skillKind == SkillKind.Normal || skill_param.skillKind == SkillKind.Damage ){
				atack_chara.targetCtrl = Owner.select_target_enemy;
			}
			else if(skill_param.attackTarget == MotionTarget.CurrentTarget){
				atack_chara.targetCtrl = Owner.target_player;
			}
			else if(skill_param.attackTarget == MotionTarget.Myself ){
				atack_chara.targetCtrl = atack_chara;
			}
			else{
				// Other skills with no enemy chosen pick one from the first condition entry, so
				// these skills need at least one condition entry.
				if(Owner.select_target_enemy == null){
					ConditionKind condition = skill_param.attack_data.conditionParam[0].condition_id;
					Owner.select_target_enemy = GetEffectiveTarget(Owner.enemy_list , condition , false);

				}

				atack_chara.targetCtrl = Owner.select_target_enemy;

			}

		}
		
		
		/// <summary>
		/// Ignored during OnSelect. An ally tap counts only for skills at or below CurrentTarget,
		/// and only the actor itself for Myself. An enemy tap counts only for skills above
		/// CurrentTarget.
		/// </summary>
		private void OnTap(CharacterControl target_character)
		{
			if(current_state == State.OnSelect ){
				return;
			}

			// タップ時に有効なターゲットに表示しているカーソル位置を更新する
			var skill_param = atack_chara.GetMotionParam(select_index_);
			if (atack_chara.CheckSameForceCharacterKind(target_character.KIND))
			{
				  //範囲選択になっているキャラは処理を返す
				  if(skill_param.attackTarget > MotionTarget.CurrentTarget){
				  	return;
				  }
				  //自分選択変化後に
				  // 対象を自分チーム　AND　ターゲット対象に対して　ターゲットが自分自身でない場合には処理を返す
				  else if(skill_param.attackTarget == MotionTarget.Myself && target_character != atack_chara){
			      	return;
				  }

			      //ターゲットとなるプレイヤーキャラを変更する
			      Owner.target_player = target_character;
			}
			else{
				//対象がターゲット対象の場合　かつ　対象キャラクターがターゲット対象でない場合には処理を返す
				if(skill_param.attackTarget <= MotionTarget.CurrentTarget){
					return;
				}
				//ターゲットが変わらないようにする
				if( Owner.select_target_enemy != target_character )
				{
				   // The tutorial is told only when the tap actually changes the enemy choice.
				   GameSystem.instance.tutorial_system.Call_OnCommunicationEnded("TARGET_ENEMY_CHANGED");
				}

				//ターゲットとなる敵キャラを変更する
				Owner.select_target_enemy = target_character;
			}
            GameSystem.instance.sound_ctrl.PlaySE("se_bt_0016", false);

			//トグルされていた場合はonに
			SetTargetCharacter(atack_chara.GetMotionParam(select_index_));

			//ターゲットを選択するモード中であれば
			if(current_state == State.TargetSelect)
			{
				//味方側選択以外ならカーソルを一旦消す
			    if(skill_param.attackTarget != MotionTarget.CurrentSide)
				{
				    Owner.targetMarkerManager.MarkerActive(Owner.target_player, false);
				}

				//ターゲットを選択するUIを閉じる ＆ 選択完了
				Owner.battle_main.ui_control.commandbattle_playerselect.WindowClose();

				current_state = State.SelectEnd;
     			StartStateCoroutine(Owner , SelectEnd());
			}
		}


		/// <summary>
		/// 選択完了時の演出待ち
		/// </summary>
		private System.Collections.IEnumerator SelectEnd()
		{
			Owner.battle_main.ui_control.commandbattle_playerselect.call_back_ -= onCancel;

			//完了後タップ無効に
			SetTap(Owner ,false);
			//カーソルをまとめて削除
			Owner.battle_main.ui_control.order_icon_maanager.DeleteGhostIcon();
			


			yield return new WaitForSeconds(0.6f);
			
			// 自分のターゲットを表示させない
			Owner.action_chara_.HPGauge.SetActorsCursor( false );

			//終了処理を呼び出して、攻撃状態に
			Exit();
			Owner.SetState<CharacterAttackState>();
		}

		/// <summary>
		/// 次の行動決定済み状態
		/// </summary>
		private void AttackStart()
		{
			current_state = State.OnSelect;
			StartStateCoroutine(Owner , OnSelect(Owner));

			int select_number =select_index_ -1;
			if(select_number >= 0){
				atack_chara.SelectSkill = atack_chara.SkillParamList[ select_number ];
			}
			else{
				atack_chara.SelectSkill = atack_chara.AttackParam;
			}

			if(atack_chara.SelectSkill.SkillChargeTime >= 1){
				atack_chara.SelectChargeSkill = atack_chara.SelectSkill;
			}

			Owner.battle_main.ui_control.navbar_controller.SetText(atack_chara.SelectSkill.SkillDescription);
		}

		/// <summary>
		/// ステート終了時の処理
		/// </summary>
		private void Exit()
		{
			//コマンドウィンドウが出っぱなしなので閉じる
			InputDeactive();


			//コルーチンを終了
			if (currentState != null)
			{
				Owner.StopCoroutine(currentState);
				currentState = null;
			}
			
			//マーカーを削除してから開始
			Owner.targetMarkerManager.MarkerHide(true);
		}
		/// <summary>
		/// ステートから退出
		/// </summary>
		public override void OnExit(BattleStateManager context)
		{
			//コルーチンを終了
			if (currentState != null)
			{
				Owner.StopCoroutine(currentState);
				currentState = null;
			}
			
			//ターゲット不可
			SetTap(Owner ,false);

			//後始末
			Owner.battle_menu.callBack_ -= Onselect;


		}

		/// <summary>
		/// ユーザーインプットの無効化
		/// </summary>
		private void InputDeactive()
		{
			//コマンドウィンドウが出っぱなしなので閉じる
			Owner.battle_menu.WindowClose();
			
			//ターゲット不可
			SetTap(Owner ,false);

			//後始末
			Owner.battle_menu.callBack_ -= Onselect;
			Owner.battle_main.ui_control.order_icon_maanager.DeleteGhostIcon();

		}
	}

	/// <summary>
	/// プレイヤーの攻撃状態
	/// </summary>
	public class PlayerAttackState : PlayerAttackStateBase
	{
		/// <summary>
		/// True when the gauge has a kizuna drive reserved and the actor is not charging a skill.
		/// </summary>
		private bool KizunaDriveKizunaDriveReserved(BattleStateManager context){
			return context.battle_main.ui_control.kizuna_gauge_controller.KizunaDriveReserved && context.action_chara_.SelectChargeSkill == null;
		}

		/// <summary>
		/// ステート更新
		/// </summary>
		public override void OnUpdate(BattleStateManager context)
		{
			var action_chara = this.atack_chara;

			//爆熱もオート設定の場合爆熱を初代するようにUpdate文に文言を追加
			if(!action_chara.BattleMotion.PlayigAnimation)
			{
				//連携攻撃可能（オートではやらないタイミング）
				if(KizunaDriveKizunaDriveReserved(context) && context.battle_main.ui_control.kizuna_gauge_controller.KizunaDriveEnableBefore() && 
                    context.battle_main.ui_control.kizuna_gauge_controller.add_kizuna_wait == true){ // 手動操作によって連携ドライブExが発動しなかった場合
					return;
				}
				else if(KizunaDriveKizunaDriveReserved(context) && context.battle_main.ui_control.kizuna_gauge_controller.KizunaDriveEnable()){

				    //対象を指定する
				    if(action_chara.targetCtrl == null){
				    	// The drive needs a living enemy target, so a missing, fallen or player
				    	// target is swapped for the best advantage target.
				    	action_chara.targetCtrl = context.attribute_determination.GetBestAdvantageAttackTarget(action_chara.CharaParam , action_chara.CharaParam.attribute_attack_ , context.enemy_list);
				    }
				    else if(action_chara.targetCtrl.CharaParam.dead || action_chara.targetCtrl.SimpleKind() == CharacterSimpleKind.kPlayer){
				    	//死んでいる場合は対象を適正に変更する
				    	action_chara.targetCtrl = context.attribute_determination.GetBestAdvantageAttackTarget(action_chara.CharaParam , action_chara.CharaParam.attribute_attack_ , context.enemy_list);
				    }


				    if(context.select_target_enemy == null)
				    {
				    	context.select_target_enemy = action_chara.targetCtrl;
				    }
				    else if(context.select_target_enemy.CharaParam.is_dead)
				    {
				    	context.select_target_enemy = action_chara.targetCtrl;
				    }



                    context.StartKizunaDrive();
				}
				else
				{
					AttackStart();
				}
			}
		}
	}
	
	/// <summary>
	/// プレイヤーの攻撃状態
	/// </summary>
	public class PlayerAttackFeverState : PlayerAttackStateBase
	{
		/// <summary>
		/// ステート開始
		/// </summary>
		public override void OnEnter(BattleStateManager context)
		{
			// Runs the base OnEnter for the AI choice, then starts the attack at once without
			// waiting for the actor's animation.
			base.OnEnter( context );
	
			AttackStart();
		}
	}
	
	/// <summary>
	/// 敵の攻撃状態
	/// </summary>
	public class EnemyAttackState : StateBase<BattleStateManager>
	{
		private CharacterControl atack_chara;
		
		/// <summary>
		/// The AI picks the skill and target, the hit counter resets, and the attack starts at
		/// once.
		/// </summary>
		public override void OnEnter(BattleStateManager context) {
			context.PushState<EnemyAttackState>(this);
			
			atack_chara = context.action_chara_;
			context.ai_manager.SetTargetSkill(atack_chara);

			
			context.battle_main.ui_control.hit_count_manager.ResetHitCount();

			Owner.battle_main.ui_control.navbar_controller.SetText(atack_chara.SelectSkill.SkillDescription);

			Attack();
		}

		private void Attack()
		{
			Owner.maya_camera.Reset();
			Owner.SetState< CharacterAttackState >();
		}
	}
	
	/// <summary>
	/// キャラクターの攻撃状態
	/// </summary>
	public class CharacterAttackState : StateBase<BattleStateManager>
	{
		private CharacterControl atack_chara;
		private bool charge_flag;
		
		/// <summary>
		/// Applies provocation, updates charge bookkeeping, then either runs the attack or spends
		/// the turn charging. The wait time is always set.
		/// </summary>
		public override void OnEnter(BattleStateManager context) {
			context.PushState<CharacterAttackState>(this);
			
			atack_chara = context.action_chara_;


			//ターゲットの変更
			if(atack_chara.SelectSkill.attackTarget == MotionTarget.Target &&(atack_chara.SelectSkill.skillKind == SkillKind.Normal || atack_chara.SelectSkill.skillKind == SkillKind.Damage) ){
				//条件一致の挑発スキルが有効ならば上書きする
				var card_provocation_character = atack_chara.CheckProvocationCharacter();
				if(card_provocation_character != null){
					atack_chara.targetCtrl = card_provocation_character;
				}
			}

			// Charging normal skills start their charge when charge_turn is 0 and count it down
			// when it is 1 or more; kizuna attacks skip this.
			if(atack_chara.SelectChargeSkill != null){
				if(atack_chara.SelectSkill.skillKind != SkillKind.KizunaAttack){
					//状態変化を行う場合には変化が反映される前にターンを行動の状態に応じて終了する
					if(atack_chara.order_control.charge_turn == 0){
						context.battle_main.battle_system_control.time_line_controller.SetSkillChargeTime();
					}
					else if(atack_chara.order_control.charge_turn >= 1){
						context.battle_main.battle_system_control.time_line_controller.DecrementSkillChargeTime();
					}
				}
			}


			// 中チャージが0以下もしくは　連携スキルの場合は攻撃処理を実行する
			if(atack_chara.order_control.charge_turn <= 0 || atack_chara.SelectSkill.skillKind == SkillKind.KizunaAttack )
			{
				charge_flag = false;

				SetDamage(context);



				AbilityController cotrol = GameSystem.instance.data_system.battle_data_system.ability_control;



				//攻撃対象の能力を計算する
				if(atack_chara.SelectSkill.attackTarget == MotionTarget.Target || atack_chara.SelectSkill.attackTarget == MotionTarget.SecondaryEffect){
					var character_list = context.GetForceList(null , MotionTarget.All);

					cotrol.CalcAbilityAttack(atack_chara , atack_chara.targetCtrl, character_list);
				}


				// アタック時の音声
				if(context.action_chara_.CheckHumanModel)
				{
					PlayCharacterVoice(context.action_chara_);
				}

				// With at least one damage entry the attack dialog text is used; otherwise the
				// sub-skill text.
				if(context.battle_main.battle_system_control.damage_controller_.GetDamageList().Count >= 1){
					context.battle_main.battle_system_control.dialog_controller_.SetAttackDialogText(context.action_chara_ , context.battle_main.battle_system_control.battle_target_list);
				}
				else{
					context.battle_main.battle_system_control.dialog_controller_.SetSubSkillDialogText(context.action_chara_ , context.battle_main.battle_system_control.battle_target_list);
				}

				// A positive cut_in_id plays the cut-in before the attack unless motions are
				// skipped; either way AttackEnd follows.
				if(!GameSystem.instance.data_system.user_param.skip_battle_motion && atack_chara.SelectSkill.cut_in_id > 0){
					context.StartCoroutine(CutInWait( context , atack_chara.SelectSkill.cut_in_id));
				}
				else{
					atack_chara.AttackStart(AttackEnd);
				}
			}
			// （溜めターン中にキャラクターのターン終了が来たら）そのターンは行動せずに、自分のコマンド を管理するターンを終了する
			else
			{
				// A charging turn does no attack; OnUpdate moves to AttackEndState once the
				// condition camera stops waiting.
				charge_flag = true;
				context.battle_main.battle_system_control.skill_camera_controller.SetConditionCamera( context.action_chara_ , false);


			}

			context.battle_main.ui_control.order_icon_maanager.UpdateIcon(context.action_chara_);

			
			//スリープ処理：シンプル故、コマンドをこちらで処理してよいかと
			foreach(var damage in context.battle_main.battle_system_control.damage_controller_.GetDamageList()){
				// Any damaged target asleep has the sleep removed.
				if(damage.target_character.ConditionList.Exists( x => x.Condition_Mark == ConditionKind.kSLEEP)){
					damage.target_character.RemoveTargetbuff(ConditionKind.kSLEEP, false);
				}

			}

			// The wait time is set as the attack starts, before AttackEndState runs.
			context.SetWaitTime();

			
		}

		/// <summary>
		/// Loads the cut-in asset by the same naming rule as summons from cut_in_id, plays its
		/// spine animation with others hidden, then starts the attack.
		/// </summary>
		private System.Collections.IEnumerator CutInWait(BattleStateManager context , int id)
		{
			Fade.instance.fade_out(0);

			//ロード
			bool is_load = false;
			var load_data = new AssetsDataLoad.AssetsData();
			load_data.path = "AssetBundle/Battle/summons/";
			load_data.name = "summonresourcesparam_" + (id%100).ToString("D7");
			load_data.is_platform = true;
			load_data.callback = (AssetsDataLoad.AssetsData asset_data) => {
				context.resources_.summon_param = (asset_data.assets as SummonResourcesParam).param_;
				is_load = true;
			};
			context.StartCoroutine( GameSystem.instance.assets_data_load.loadAsset( load_data ) );

			while(!is_load){
				yield return null;
			}

			//画面が暗くなっていなければ、少し待つ
			while(!Fade.instance.is_end){
				yield return null;
			}


			context.targetMarkerManager.MarkerHide(true);
			context.battle_main.maya_camera.SetTargetControl(context.action_chara_);
			context.EventCamera(true , new List<CharacterControl>{context.action_chara_});

			//スパインロード
			context.battle_main.spine.Init( "spine_data_" + context.resources_.summon_param.id.ToString("D7") );
			while(context.battle_main.spine.is_loading){
				yield return null;
			}

			context.battle_main.ui_control.SwitchDisplayUI(false);

			context.battle_main.spine.BattleAnimePlay(context.resources_.summon_param);
			Fade.instance.fade_in(0);
			yield return new WaitForSeconds(context.battle_main.spine.spine_play_time);

			context.battle_main.spine.End();
			context.battle_main.spine.AnimeStop();
		
			context.EventCamera(false , null);
			
			context.battle_main.ui_control.SwitchDisplayUI(true);

			atack_chara.AttackStart(AttackEnd);
		}

		/// <summary>
		/// Chooses the voice from skill kind and target: Normal attacks get a clash voice if the
		/// damage controller reports a death, ally skills get heal or buff, kizuna gets its own,
		/// and anything else plays nothing.
		/// </summary>
		private void PlayCharacterVoice(CharacterControl action_chara)
		{
			var unique_id = action_chara.CharacterModelID.ToString("D4");
			var select_soundtype = BattleVoiceManager.SOUNDTYPE.BATTLE_VOICE_NON;

			var skill = action_chara.SelectSkill;

			if(skill.skillKind == SkillKind.Normal){

			//クラッシュ判定
                BattleStateManager context = action_chara.GetManager;
				bool dead_flag = false;
				// Each pass asks the same question, so with a non-empty enemy list the result
				// equals one call; with no enemies the clash voice is never chosen.
				for(int i=0 ; i < context.enemy_list.Count ; i++){
                    if(context.battle_main.battle_system_control.damage_controller_.GetAnyDeadFlag() == true){
					    dead_flag = true;
						break;
					}
				}



				if(dead_flag){
					select_soundtype = BattleVoiceManager.SOUNDTYPE.ENEMY_CLASH;
				}
				else{
					select_soundtype = BattleVoiceManager.SOUNDTYPE.NORMAL_ATTACK;
				}
				
			}
			else if(skill.skillKind == SkillKind.Efficacy){
				switch(skill.attackTarget)
				{
				case MotionTarget.Target:
				case MotionTarget.SecondaryEffect:
				case MotionTarget.DifferentSide:
		
					select_soundtype = BattleVoiceManager.SOUNDTYPE.SUBSKILL_ATTACK;
					break;

				case MotionTarget.CurrentTarget:
				case MotionTarget.CurrentSide:
		
					if(skill.Healing_Hp > 0){
						select_soundtype = BattleVoiceManager.SOUNDTYPE.SUBSKILL_HEALING;
					} 
					// The first condition entry, when present, overrides the heal choice above:
					// Remove stays a heal voice and any other purpose becomes a buff voice.
					if( skill.attack_data.conditionParam.Count > 0 ){
						if( skill.attack_data.conditionParam[0].use_purpose == UsePurposeType.Remove ){
							select_soundtype = BattleVoiceManager.SOUNDTYPE.SUBSKILL_HEALING;
						}else{
							select_soundtype = BattleVoiceManager.SOUNDTYPE.SUBSKILL_BUFF;
						}
					}	
					break;
				}
			}
			else if(skill.skillKind == SkillKind.KizunaAttack )
			{
				select_soundtype = BattleVoiceManager.SOUNDTYPE.KIZUNA_DRIVE_SINGLE_ATTACK;
			}

			//キャラボイス
			if(select_soundtype != BattleVoiceManager.SOUNDTYPE.BATTLE_VOICE_NON){
				GameSystem.instance.data_system.battle_data_system.voice_manager.Play( select_soundtype , unique_id , false , -1 );
			}
		}
		
		/// <summary>
		/// 攻撃処理データを格納する
		/// </summary>
		private void SetDamage(BattleStateManager context)
		{
            // The target list must be set before SetDamage, which works from it.
            context.battle_main_.battle_system_control.SetTargetlist(atack_chara);

			if(context.action_chara_.GetManager.battle_main.battle_debug_system.GetDebugCharacterParamFlag()
				|| context.action_chara_.GetManager.battle_main.battle_debug_system.GetDebugCharacterResistanceFlag()){
				debug_text(context);
			}
			context.battle_main.battle_system_control.SetDamage(atack_chara , 0, true , true);
			
		}
		
		/// <summary>
		/// 攻撃終了
		/// </summary>
		private void AttackEnd()
		{
			Owner.SetState< AttackEndState >();
		}
		
		/// <summary>
		/// ステートの更新
		/// </summary>
		public override void OnUpdate(BattleStateManager context)
		{
			// コマンド入力待ちもしくは行動待ち
		    if(!context.maya_camera.Wait){
                if(charge_flag){
					context.SetState< AttackEndState >();
				}
			}
		}

		//コンディションタイプを変更し、神バトル
		private void ConditionShiftClone(BattleStateManager context) {
			foreach(CharacterControl character in context.battle_main.battle_system_control.battle_target_list)
			{

				character.CharaParam.hp_ = 10;

				var attack = context.action_chara_.SelectSkill.attack_data.Clone();

				List<BattleParam.ConditionParam> cond_list = new List<BattleParam.ConditionParam>();
				for(int i=0 ; i < character.ConditionList.Count; ++i){

					//BUFFを格納する
					if(context.battle_main.battle_system_control.condition_manager_.CheckTypeBuffDebuff(character.ConditionList[i].Condition_Mark) == BuffDeBuffType.BUFF){
						var cond = new BattleParam.ConditionParam();
						cond.condition_id = character.ConditionList[i].Condition_Mark;
						cond.use_purpose = UsePurposeType.Add;
						cond.condition_power = character.ConditionList[i].Condition_Power;
						cond.condition_rate = context.action_chara_.SelectSkill.attack_data.conditionParam[0].condition_rate;
						cond.condition_turn = character.ConditionList[i].BuffTurn;
						cond_list.Add(cond);
					}
				}

				foreach(var cond in cond_list){
					attack.conditionParam.Add(cond);
				}

				context.action_chara_.SelectSkill.attack_data = attack;
				

			}

			context.battle_main.battle_system_control.battle_target_list.Clear();
			context.battle_main.battle_system_control.battle_target_list.Add(context.action_chara_);
		}

		private void debug_text(BattleStateManager context)
		{
			
		}
	}
	
	/// <summary>
	/// チェインボーナス状態
	/// </summary>
	public class BattleChainBonusState : StateBase<BattleStateManager>
	{
		/// <summary>
		/// Phases of the chain bonus run in declaration order; kENDWAIT idles until the passive
		/// effect's PassiveEnd callback moves the machine on.
		/// </summary>
		private enum ChainBonusTransition
		{
			kFRIENDSHIP_FIRE_MOVE,
			kSTART_ROULETTE,
			kWAIT_ROULETTE,
			kGET_ITEM,
			kWAIT,
			kEND,
			kENDWAIT,
		}

		private ChainBonusTransition transiton;
		private float waitTime;
		/// <summary>
		/// Plays the friendship effect, then either goes straight to the passive effect when chain
		/// bonus is disabled or starts the fire effect that leads into the roulette.
		/// </summary>
		public override void OnEnter(BattleStateManager context) {
			context.PushState<BattleChainBonusState>(this);

			// スキップの場合はまとめて死亡演出もする
			if( GameSystem.instance.data_system.user_param.skip_battle_motion ){
				context.maya_camera.SetSelectCameraAll();
			}

			//株ゲージGOエフェクト
			GameSystem game_system = GameSystem.instance;
			game_system.sound_ctrl.PlaySE("se_qu_00_000_55", false);
			context.battle_main.ui_control.order_icon_maanager.SetFriendshipEffect(true);


			// チェインボーナスが発行しないパターン「ボスやボスの取り巻きとしてのミニオンを全滅させた時は表示しない」
			if( ! context.battle_main.ui_control.EnabledChainBonus() ){
				
				//パッシブのみ実行
				context.battle_main.ui_control.passive_start_effect_controller.PassiveStartEffectInit();
				context.passive_main_chara_.PassiveStart(PassiveEnd);

                transiton = ChainBonusTransition.kENDWAIT;

			}
			// チェインボーナスが振るパターン「上記ではないバトルでは抽選へ処理を進める」
			else{

				//株ゲージを発生させる
				context.battle_main.ui_control.order_icon_maanager.SetFriendshipFireEffect(context.passive_main_chara_);
				transiton = ChainBonusTransition.kFRIENDSHIP_FIRE_MOVE;
				

				//クリスタルを扱うので、プレイヤーのターンに注目させておく
				context.maya_camera.SetSelectCameraAll();
			}
		}

		//クリスタル抽選開始フレームワークへ以降
		public override void OnUpdate(BattleStateManager context)
		{
			switch(transiton){
			case ChainBonusTransition.kFRIENDSHIP_FIRE_MOVE:
				if(!context.battle_main.ui_control.order_icon_maanager.friendship_is_move){
					transiton = ChainBonusTransition.kSTART_ROULETTE;
				}
				break;

			case ChainBonusTransition.kSTART_ROULETTE:
				// クリスタルを表示する
				context.battle_main.ui_control.chain_bonus_controller.Init(context);
				context.battle_main.battle_system_control.battle_result_controller.total_roulette_count ++;
				//ルーレット
				context.battle_main.ui_control.chain_bonus_controller.RouletteStart();

				transiton = ChainBonusTransition.kWAIT_ROULETTE;
				break;

			case ChainBonusTransition.kWAIT_ROULETTE:
				// 抽選処理が終わるまで待つ
				if(context.battle_main.ui_control.chain_bonus_controller.item_getm_end){
					transiton = ChainBonusTransition.kGET_ITEM;
				}
				break;

			case ChainBonusTransition.kGET_ITEM:
				//ルーレット終了後
				context.battle_main.ui_control.chain_bonus_controller.GetItem();
				context.battle_main.ui_control.chain_bonus_controller.ItemReset();
				waitTime = 1f;
				transiton = ChainBonusTransition.kWAIT;
				break;

			case ChainBonusTransition.kWAIT:
				// Counts down from 1 by frame time and moves on once the value drops below 0.
				if(waitTime >= 0f){
					waitTime -= Time.deltaTime;
					break;
				}
			
				transiton = ChainBonusTransition.kEND;
				break;

			case ChainBonusTransition.kEND:
				context.battle_main.ui_control.tresure_info.SetTresureItemNumber(true);

				//パッシブ演出の開始//team
				context.battle_main.ui_control.passive_start_effect_controller.PassiveStartEffectInit();
				context.passive_main_chara_.PassiveStart(PassiveEnd);

				transiton = ChainBonusTransition.kENDWAIT;
				break;

			case ChainBonusTransition.kENDWAIT:
				//何もしない
				break;
			}


		}
		
		
		/// <summary>
		/// After the passive effect: fails on a wiped party, wins on a dead boss or empty enemy
		/// list, else saves a backup and starts the next turn.
		/// </summary>
		private void PassiveEnd()
		{
			Owner.battle_main.ui_control.order_icon_maanager.SetFriendshipEffect(false);
			Owner.battle_main.ui_control.passive_start_effect_controller.PassiveStartEffectDelete();

			if (Owner.player_list.Count <= 0) {
				Owner.SetState< BattleFailureState >();
				return;
			}

			if(GameSystem.instance.data_system.battle_data_system.wave_type == BattleDataSystem.WaveType.Boss){
				foreach(CharacterControl boss in Owner.boss_enemy_list){
					if(boss.CharaParam.is_dead){
						// The first chain actor becomes the actor for the victory presentation.
						Owner.action_chara_ = Owner.chain_action_list_[0];
						Owner.SetState< BattleResultState >();
						return;
					}
				}
			}
			else if(Owner.enemy_list.Count <= 0){
				Owner.SetState< BattleResultState >();
				return;
			}

			GameSystem.instance.backup_system.battle_backup_system_.SetBattleBackup( Owner );


			Owner.SetState<BattleAdvanceCalculationState>();
		}
	}


	/// <summary>
	/// バトル失敗時の処理
	/// </summary>
	public class BattleFailureState : StateBase<BattleStateManager>
	{
	    /// <summary>
	    /// Saves a backup and passes the result to the controller, then runs the defeat coroutine.
	    /// </summary>
	    public override void OnEnter(BattleStateManager context) {
			context.PushState<BattleFailureState>(this);



			GameSystem.instance.backup_system.battle_backup_system_.SetBattleBackup( context );

			context.battle_main.battle_system_control.battle_result_controller.BattleEndResultSet(context);

			context.StartCoroutine( stateCoroutine(context));

		}

		/// <summary>
		/// Clears the UI through init, plays the lose animation until it ends, shows loading and
		/// hands off to setFailure.
		/// </summary>
		private System.Collections.IEnumerator stateCoroutine(BattleStateManager context)
		{
			var game_system = GameSystem.instance;
			init(context);


			
			//アニメーション終了待ち
			context.anime_contorol.PlayResultLose();
			while(true){
				if(context.anime_contorol.is_result_lose_end){ break; }
				yield return null;
			}

			game_system.now_loading.play();
			yield return null;

			//終了処理
			onComplete();
		}

		/// <summary>
		/// 初期化状態
		/// </summary>
		private void init(BattleStateManager context)
		{

		    DataSystem data_system = GameSystem.instance.data_system;

			//勝敗のチェック
		    data_system.battle_data_system.battle_result.result = BattleDataSystem.BATTLE_RESULT.kDEADPARTY;


			//カメラのリセット
			context.maya_camera.Reset();

			foreach(CharacterControl player in context.player_list){
				player.HPGauge.enabled = false;
			}

			if(context.battle_main.ui_control.kizuna_gauge_controller.GetFeverFlag(KizunaGaugeTarget.kPLAYER)){
				context.battle_main.ui_control.kizuna_gauge_controller.SetAllHeatUpEffect( context.player_list , false );
			}

			// 連携を連打して敗北する事があるため、ブチ切りで恐縮ですが　爆熱チェインを削除致します
			if(context.battle_main.ui_control.kizuna_gauge_controller.GetFeverFlag(KizunaGaugeTarget.kPLAYER)){
				context.battle_main.ui_control.kizuna_gauge_controller.ResetChainPoint();
			}

			context.battle_main.ui_control.kizuna_gauge_controller.SetFeverFlag(KizunaGaugeTarget.kPLAYER , false);

			context.battle_main.ui_control.switch_display_list.Remove(context.battle_main.ui_control.kizuna_gauge_controller.gameObject);
			context.battle_main.ui_control.SwitchDisplayUI(false);

            context.battle_main.ui_control.kizuna_gauge_controller.body.SetActive(false);

		}

		private void onComplete() {
			Owner.setFailure();
		}
	}


	/// <summary>
	/// 行動順の設定
	/// </summary>
	public class BattleOrderSetState : StateBase<BattleStateManager>
	{
		/// <summary>
		/// Seconds since entry; the order is pushed once this passes timeer.
		/// </summary>
		private float time;

		
		/// <summary>
		/// cool time
		/// </summary>
		private float timeer = 1.0f;

		/// <summary>
		/// Clears the actor, rebuilds the starting order and its icons, posts the start dialog and
		/// log in boss waves, and saves a backup.
		/// </summary>
		public override void OnEnter(BattleStateManager context) {
			context.PushState<BattleOrderSetState>(this);

			time = 0f;
            GameSystem game_system = GameSystem.instance;
			game_system.sound_ctrl.PlaySE("se_bt_0001", false);

			
			context.action_chara_ = null;
			context.battle_main.battle_system_control.time_line_controller.InitStartOrder();

			context.battle_main.ui_control.order_icon_maanager.Initialize(context.battle_main.battle_system_control.time_line_controller.order_control_list);


			if(game_system.data_system.battle_data_system.wave_type == BattleDataSystem.WaveType.Boss ){
				
				context.battle_main.battle_system_control.dialog_controller_.SetDialogBattleStart(context.player_list);
				context.battle_main.ui_control.battle_log_manager.SetBattleStartLog( context );

			}


			// スタート時カメラ
			context.maya_camera.SetSelectCameraAll();
			game_system.backup_system.battle_backup_system_.SetBattleBackup( context );
		}
		public override void OnUpdate(BattleStateManager context) {
			time += Time.deltaTime;

			//ゲームスタート時のタイムラインアニメーション
			if(time > timeer)
			{
            	context.battle_main.battle_system_control.time_line_controller.WaitTimeProgress();
				//待機マークにする
				context.battle_main.ui_control.order_icon_maanager.UpdateOrderTurn(context.battle_main.battle_system_control.time_line_controller.order_control_list);
				
				context.PushActionOrder();
				context.SetState< BattleAdvanceCalculationState >();
			}
		}
	}
	
	
	/// <summary>
	/// 行動状態の設定
	/// </summary>
	public class BattlePushNextActionState : StateBase<BattleStateManager>
	{
		/// <summary>
		/// Sends confused or charmed actors to the forced attack; otherwise it updates chain points
		/// and sends the actor to the right attack state.
		/// </summary>
		public override void OnEnter(BattleStateManager context) {
			context.PushState<BattlePushNextActionState>(this);

			if(context.action_chara_.CheckCondition(ConditionKind.kCONFUSION) || context.action_chara_.CheckCondition(ConditionKind.kCHARM))
			{
				context.SetState<BadConditionAttackState>();
				return;
			}



			var battlMain = context.battle_main;

			// チェインポイントの増減
			battlMain.ui_control.kizuna_gauge_controller.SetChainPoint();
			//ゲージとは連動しない抽選メソッド用値
			context.battle_main.battle_system_control.time_line_controller.AddChainCount(context.action_chara_);


            if( GameSystem.instance.data_system.user_param.skip_battle_motion ){
                context.maya_camera.SetSelectCameraAll();
            }

			// A KIND at or below kPlayer is the player side; auto play and charging skills skip
			// the command menu.
			if(context.action_chara_.KIND <= CharacterKind.kPlayer){
				// オートの場合はカメラを変えない
				if (context.play_auto || context.action_chara_.SelectChargeSkill != null){
					context.SetState< PlayerAttackState >();
				}else{
				    context.SetState< PlayerAttackCommandState >();
				}
			}else{
				context.SetState<EnemyAttackState>();
			}
		}
	}
	
	/// <summary>
	/// 勝敗を確認して行動順の設定へ進む状態
	/// </summary>
	public class BattleAutoRecoveryState: StateBase<BattleStateManager>
	{
		/// <summary>
		/// Does its checks in OnUpdate once the camera stops waiting, so intro presentations can
		/// finish first.
		/// </summary>
		public override void OnEnter(BattleStateManager context) {
			context.PushState<BattleAutoRecoveryState>(this);
		}
		
		public override void OnUpdate(BattleStateManager context) {
			if(!context.maya_camera.Wait){

				//ボスの取り巻きとかメインはボスで、ボスが取り巻きをぜんめつしてもクエストクリアにしない
				if(GameSystem.instance.data_system.battle_data_system.wave_type == BattleDataSystem.WaveType.Boss){
					// Win is checked before defeat; the first live player becomes the actor for
					// the victory presentation.
					foreach(CharacterControl boss in Owner.boss_enemy_list){
						if(boss.CharaParam.is_dead){
							context.action_chara_ = context.player_list[0];
							context.SetState< BattleResultState >();
							return;
						}
					}

				}
				else{
					if(context.enemy_list.Count <= 0){
						context.action_chara_ = context.player_list[0];
						context.SetState< BattleResultState >();
						return;
					}
				}


				if (context.player_list.Count <= 0) {
					context.SetState< BattleFailureState >();
					return;
				}

				// Re-adds the HP gauge anchor to the switch list and shows the UI, then turns on
				// sound effects for every character.
				context.battle_main.ui_control.switch_display_list.Add(context.battle_main.ui_control.hp_gauge_anchor.gameObject);
				context.battle_main.ui_control.SwitchDisplayUI(true);

				foreach(CharacterControl ctrl in context.GetAllPlayerList){
					ctrl.se_active = true;
				}
				foreach(CharacterControl ctrl in context.GetAllEnemyList){
					ctrl.se_active = true;
				}
				
				context.SetState<BattleOrderSetState>();
			}
		}
	}

	/// <summary>
	/// 行動確認
	/// </summary>
	public class BattleBeforeConditionState : StateBase<BattleStateManager>
	{
		private enum BeforeTransition
		{
			kInit,
			kAUTO_HEALING,
			kSTUN,
			kSLEEP,
			kCURSE,
			kFREEZE,
			kCHARM,
			kCONFUSION,
			kPlayProduction,
			EndtoTurn,
			End
		}
		private BeforeTransition transiton;
		private BeforeTransition next_transiton;
		private ConditionManager condition_manager;
		/// <summary>
		/// Drops provocation if the provoker has died. During fever it goes straight to the action
		/// step; otherwise OnUpdate runs the condition checks.
		/// </summary>
		public override void OnEnter(BattleStateManager context)
		{
			context.PushState<BattleBeforeConditionState>(this);
			
			//条件の取得
			condition_manager = context.action_chara_.GetManager.battle_main.battle_system_control.condition_manager_;

			//挑発コンディションを確認
			var card_provocation_character = context.action_chara_.CheckProvocationCharacter();
			if(card_provocation_character != null && card_provocation_character.CharaParam.is_dead){
				context.action_chara_.RemoveTargetbuff(ConditionKind.kPROVOCATION, false);
			}

			if(GameSystem.instance.data_system.battle_data_system.kizuna_gauge[0].fever_flag){
				//行動の設定をする
				context.SetState<BattlePushNextActionState>();

				return;
			}

			transiton = BeforeTransition.kInit;
			next_transiton = BeforeTransition.kInit;
		}
		/// <summary>
		/// Checks the actor's conditions in order, playing each one's production and waiting for
		/// the camera; the first turn-skip condition found ends the turn, and at most one of them
		/// applies.
		/// </summary>
		public override void OnUpdate(BattleStateManager context)
		{

			switch(transiton){
			case BeforeTransition.kInit:
				transiton = BeforeTransition.kAUTO_HEALING;
				break;
			case BeforeTransition.kPlayProduction:
				if(!context.maya_camera.Wait){
					transiton = next_transiton;
				}
				break;
			case BeforeTransition.kAUTO_HEALING:
				if(context.action_chara_.CheckCondition(ConditionKind.kAUTO_HEALING)){
					condition_manager.PlayProduction( context.action_chara_ , ConditionKind.kAUTO_HEALING );
					transiton = BeforeTransition.kPlayProduction;
					next_transiton = BeforeTransition.kSTUN;
				}
				else{
					transiton = BeforeTransition.kSTUN;
				}
				break;
			case BeforeTransition.kSTUN:
				if(context.action_chara_.CheckCondition(ConditionKind.kSTUN)){
					condition_manager.PlayProduction( context.action_chara_ , ConditionKind.kSTUN );
					// Turn-skip conditions store their kind in turn_skip_condition_ so SetWaitTime
					// charges the stun wait.
					context.action_chara_.turn_skip_condition_ = ConditionKind.kSTUN;
					transiton = BeforeTransition.kPlayProduction;
					next_transiton = BeforeTransition.EndtoTurn;
				}
				else{
					transiton = BeforeTransition.kSLEEP;
				}
				break;
			case BeforeTransition.kSLEEP:
				if(context.action_chara_.CheckCondition(ConditionKind.kSLEEP)){
					condition_manager.PlayProduction( context.action_chara_ , ConditionKind.kSLEEP );
					context.action_chara_.turn_skip_condition_ = ConditionKind.kSLEEP;
					transiton = BeforeTransition.kPlayProduction;
					next_transiton = BeforeTransition.EndtoTurn;
				}
				else{
					transiton = BeforeTransition.kCURSE;
				}
				break;
			case BeforeTransition.kCURSE:
				if(context.action_chara_.CheckCondition(ConditionKind.kCURSE)
					 && condition_manager.SetCurseCheck() == true){
						condition_manager.PlayProduction( context.action_chara_ , ConditionKind.kCURSE );
					context.action_chara_.turn_skip_condition_ = ConditionKind.kCURSE;
					transiton = BeforeTransition.kPlayProduction;
					next_transiton = BeforeTransition.EndtoTurn;
				}
				else{
					transiton = BeforeTransition.kFREEZE;
				}
				break;
			case BeforeTransition.kFREEZE:
				if(context.action_chara_.CheckCondition(ConditionKind.kFREEZE)){
					condition_manager.PlayProduction( context.action_chara_ , ConditionKind.kFREEZE );
					context.action_chara_.turn_skip_condition_ = ConditionKind.kFREEZE;
					transiton = BeforeTransition.kPlayProduction;
					next_transiton = BeforeTransition.EndtoTurn;
				}
				else{
					transiton = BeforeTransition.kCHARM;
				}
				break;
			case BeforeTransition.kCHARM:
				// Charm skips the turn only when the actor's side has one or fewer live members: a
				// lone charmed player skips, while one of three acts and is then sent to
				// BadConditionAttackState.
				int Count = 0;
				if(context.action_chara_.SimpleKind() == CharacterSimpleKind.kPlayer )
				{
					Count = context.player_list.Count;
				}
				else
				{
					Count = context.enemy_list.Count;
				}


				if(context.action_chara_.CheckCondition(ConditionKind.kCHARM)){
					condition_manager.PlayProduction( context.action_chara_ , ConditionKind.kCHARM );

					//キャラクターが一人しかいないと
					if(Count <= 1)
					{
					    context.action_chara_.turn_skip_condition_ = ConditionKind.kCHARM;
						next_transiton = BeforeTransition.EndtoTurn;
					}
					else
					{
						next_transiton = BeforeTransition.End;
					}
					transiton = BeforeTransition.kPlayProduction;
				}
				else{
					transiton = BeforeTransition.kCONFUSION;
				}
				break;
			case BeforeTransition.kCONFUSION:

				if(context.action_chara_.CheckCondition(ConditionKind.kCONFUSION)){
					condition_manager.PlayProduction( context.action_chara_ , ConditionKind.kCONFUSION );
					transiton = BeforeTransition.kPlayProduction;
					next_transiton = BeforeTransition.End;
				}
				else{
					transiton = BeforeTransition.End;
				}
				break;
			case BeforeTransition.EndtoTurn:
				// SetWaitTime must run before AttackEndState, which clears the actor's selected
				// skill.
				context.SetWaitTime();
				context.SetState<AttackEndState>();
				break;
			case BeforeTransition.End:
				context.SetState<BattlePushNextActionState>();
				break;
			}
		}
	}

	/// <summary>
	/// 行動確認
	/// </summary>
	public class BattleAfterConditionState : StateBase<BattleStateManager>
	{
		/// <summary>
		/// Steps run in a fixed order; kPlayProduction waits for the camera between steps, and
		/// WaitTransition idles until a counter attack calls back.
		/// </summary>
		private enum AfterTransition
		{
			kNone,
			kInit,
			kPlayProduction,
			kSUICIDE,
			kDRAIN_HITPOINT,
			kDIFFERENT_GUTS,
			kDIFFERENT_BOMB,
			kDIFFERENT_REFLECT_DAMAGE,
			kDIFFERENT_COUNTER_ATTACK,
			kGUTS,
			kDIFFERENT_REVIVAL_RESERVE,
			kCOUNTER_AGAIN_CHECK,
			kDEAD_COUNTDOWN,
			kPOISON,
			kBURN,
			kBOMB,
			kREVIVAL_RESERVE,
			EndtoVictory,
			EndtoGameOver,
			WaitTransition,
			End
		}
		private AfterTransition transiton = AfterTransition.kInit;
		private AfterTransition next_transiton = AfterTransition.kInit;


		/// <summary>
		/// During fever the checks are skipped. A finished battle jumps straight to victory or
		/// defeat; otherwise OnUpdate starts the chain.
		/// </summary>
		public override void OnEnter(BattleStateManager context)
		{
			context.PushState<BattleAfterConditionState>(this);

			var data_system = GameSystem.instance.data_system;
			
			if(data_system.battle_data_system.kizuna_gauge[0].fever_flag){
				context.SetState< BattleTurnDecisionState >();
				return;
			}

			var cut =  CheckAllDead(context);

			if(cut == AfterTransition.kNone){
				next_transiton = AfterTransition.kInit;
			}
			else{
				transiton =  cut;
			}
		}

		public override void OnUpdate(BattleStateManager context)
		{
			switch(transiton)
			{
			case AfterTransition.kInit:
				transiton = AfterTransition.kSUICIDE;
				break;

			case AfterTransition.kPlayProduction:
				if(!context.maya_camera.Wait){
					// After each production the battle is checked again; if the actor has died
					// from damage over time, the rest of that group is skipped.
					var cut = CheckAllDead(context);
					if(cut == AfterTransition.kNone){
						var cut2 = CheckDead(context);
						if(cut2 != AfterTransition.kNone)
						{
							next_transiton = cut2;
						}
						transiton = next_transiton;
					}
					else{
						transiton = cut;
					}
				}

				break;

			case AfterTransition.kSUICIDE:
				// 自決の効果を調べて火が付いた場合は処理を行ってから処理を切り替える
				if(context.battle_main.battle_system_control.damage_controller_.GetSuicideFlag()){
					context.battle_main.battle_system_control.condition_manager_.PlaySuicideProduction( context.action_chara_ );
					transiton = AfterTransition.kPlayProduction;
					next_transiton = AfterTransition.kDRAIN_HITPOINT;
				}
				// 演出じゃない場合は内部データをそのまま反映する
				else{
					transiton = AfterTransition.kDRAIN_HITPOINT;
				}
				break;
			case AfterTransition.kDRAIN_HITPOINT:
				//ヒットポイント吸収
				int drain_hit_point = context.battle_main.battle_system_control.damage_controller_.GetDrainHp();
				if(drain_hit_point >= 1){
					context.battle_main.battle_system_control.condition_manager_.PlayDrainProduction( context.action_chara_ , drain_hit_point );
					transiton = AfterTransition.kPlayProduction;
					next_transiton = AfterTransition.kDIFFERENT_GUTS;
				}else{
					transiton = AfterTransition.kDIFFERENT_GUTS;
				}

				break;
			case AfterTransition.kDIFFERENT_GUTS:
				// The target-side steps look only at the first battle target and pass on when the
				// list is empty.
				if( context.battle_main.battle_system_control.battle_target_list.Count <= 0 ) {
					transiton = AfterTransition.kDIFFERENT_BOMB;
				} else{
					var damage_chara = context.battle_main.battle_system_control.battle_target_list[0];
					if( damage_chara.CheckCondition( ConditionKind.kGUTS ) && damage_chara.GutsFlags == GutsFlagsKind.kPlayed ){
						damage_chara.GetManager.battle_main.battle_system_control.condition_manager_.PlayProduction( damage_chara , ConditionKind.kGUTS );
						damage_chara.GutsFlags = GutsFlagsKind.kInability;
						damage_chara.GetManager.battle_main.battle_system_control.condition_manager_.RemoveBuff(damage_chara , ConditionKind.kGUTS );
						transiton = AfterTransition.kPlayProduction;
						next_transiton = AfterTransition.kDIFFERENT_BOMB;
					}else{
						transiton = AfterTransition.kDIFFERENT_BOMB;
					}
				}
				break;
			case AfterTransition.kDIFFERENT_BOMB:
				transiton = AfterTransition.kDIFFERENT_REFLECT_DAMAGE;
				break;
			case AfterTransition.kDIFFERENT_REFLECT_DAMAGE:
				if( context.battle_main.battle_system_control.battle_target_list.Count <= 0 ) {
					transiton = AfterTransition.kDIFFERENT_COUNTER_ATTACK;
				} else{
					var damage_chara = context.battle_main.battle_system_control.battle_target_list[0];
					if( damage_chara.CheckCondition( ConditionKind.kREFLECT_DAMAGE ) ){
						damage_chara.GetManager.battle_main.battle_system_control.condition_manager_.PlayProduction( context.action_chara_ , ConditionKind.kREFLECT_DAMAGE );
						transiton = AfterTransition.kPlayProduction;
						next_transiton = AfterTransition.kDIFFERENT_COUNTER_ATTACK;
					}else{
						transiton = AfterTransition.kDIFFERENT_COUNTER_ATTACK;
					}
				}
				break;
			case AfterTransition.kDIFFERENT_COUNTER_ATTACK:
				if( context.battle_main.battle_system_control.battle_target_list.Count <= 0 ) {
					transiton = AfterTransition.kGUTS;
				} else{
					// The first living target with counters swaps into the actor slot, pointing
					// its target at the original actor; WaitTransition then holds until
					// CounterAttackEnd runs.
					foreach( var damage_chara in context.battle_main.battle_system_control.battle_target_list ){
						var counter_count = context.battle_main.battle_system_control.condition_manager_.GetCounterCount( damage_chara.ConditionList );
				
						//反撃の実行
                        //ダメージを受けてもNPC対象のみ反撃実行
						if( counter_count > 0 && !damage_chara.CharaParam.is_dead){
							//反撃が一度だけ実行されるようにフラグを切り替える
							next_transiton = AfterTransition.kGUTS;
							
							//反撃キャラのステートを反撃に変更する
							//反撃コンディションを付与しているキャラと対象をひっくり返して反撃モードへ
							damage_chara.targetCtrl = context.action_chara_;
							context.action_chara_ = damage_chara;

							//同キャラクターが反撃コンティションによって交代する対応でカウンター回数を引き渡す
							damage_chara.CounterAttackStart( CounterAttackEnd , counter_count); 
							transiton = AfterTransition.WaitTransition;
							break;
						}
						else {
							transiton =AfterTransition.kGUTS;
						}
					}
				}

				break;
			// The actor's own guts flag is used up and its buff removed, then kPlayProduction
			// waits for the camera before the next step.
			case AfterTransition.kGUTS:
				if(context.action_chara_.CheckCondition(ConditionKind.kGUTS) && context.action_chara_.GutsFlags == GutsFlagsKind.kPlayed){
					context.action_chara_.GutsFlags = GutsFlagsKind.kInability;
					context.action_chara_.GetManager.battle_main.battle_system_control.condition_manager_.RemoveBuff(context.action_chara_ , ConditionKind.kGUTS );
					transiton = AfterTransition.kPlayProduction;
					next_transiton = AfterTransition.kDIFFERENT_REVIVAL_RESERVE;
				}else{
					transiton = AfterTransition.kDIFFERENT_REVIVAL_RESERVE;
				}
				break;
			case AfterTransition.kDIFFERENT_REVIVAL_RESERVE:
				if( context.battle_main.battle_system_control.battle_target_list.Count <= 0 ) {
					transiton = AfterTransition.kDEAD_COUNTDOWN;
				} else{
					var damage_chara = context.battle_main.battle_system_control.battle_target_list[0];
					if( damage_chara.RevivalReserveCheck() && damage_chara.CharaParam.is_dead ) {
						damage_chara.GetManager.battle_main.battle_system_control.condition_manager_.PlayProduction( damage_chara , ConditionKind.kREVIVAL_RESERVE );
						transiton = AfterTransition.kPlayProduction;
						next_transiton = AfterTransition.kDEAD_COUNTDOWN;
					}else{
						transiton = AfterTransition.kDEAD_COUNTDOWN;
					}
				}
				break;
			case AfterTransition.kDEAD_COUNTDOWN:
			    if(context.action_chara_.CheckCondition(ConditionKind.kDEAD_COUNTDOWN)){
			    	context.action_chara_.GetManager.battle_main.battle_system_control.condition_manager_.PlayProduction( context.action_chara_ , ConditionKind.kDEAD_COUNTDOWN );
			    	transiton = AfterTransition.kPlayProduction;
			    	next_transiton = AfterTransition.kPOISON;
			    }
			    else{
			    	transiton = AfterTransition.kPOISON;
			    }
				break;
			case AfterTransition.kPOISON:
			    if(context.action_chara_.CheckCondition(ConditionKind.kPOISON)){
			    	context.action_chara_.GetManager.battle_main.battle_system_control.condition_manager_.PlayProduction( context.action_chara_ , ConditionKind.kPOISON );
			    	transiton = AfterTransition.kPlayProduction;
			    	next_transiton = AfterTransition.kBURN;
			    }
			    else{
			    	transiton = AfterTransition.kBURN;
			    }
				break;
			case AfterTransition.kBURN:
				if(context.action_chara_.CheckCondition(ConditionKind.kBURN)){
					context.action_chara_.GetManager.battle_main.battle_system_control.condition_manager_.PlayProduction( context.action_chara_ , ConditionKind.kBURN );
					transiton = AfterTransition.kPlayProduction;
					next_transiton = AfterTransition.kBOMB;
				}
				else{
					transiton = AfterTransition.kBOMB;
				}
				break;
			case AfterTransition.kBOMB:
				if(context.action_chara_.CheckCondition(ConditionKind.kBOMB)){
					context.action_chara_.GetManager.battle_main.battle_system_control.condition_manager_.PlayProduction( context.action_chara_ , ConditionKind.kBOMB );
					transiton = AfterTransition.kPlayProduction;
					next_transiton = AfterTransition.kREVIVAL_RESERVE;
				}
				else{
					transiton = AfterTransition.kREVIVAL_RESERVE;
				}
				break;
			case AfterTransition.kREVIVAL_RESERVE:
				if(context.action_chara_.RevivalReserveCheck() && context.action_chara_.CharaParam.is_dead)
				{
					context.action_chara_.GetManager.battle_main.battle_system_control.condition_manager_.PlayProduction( context.action_chara_ , ConditionKind.kREVIVAL_RESERVE );
					transiton = AfterTransition.kPlayProduction;
					next_transiton = AfterTransition.End;
				}
				else{
					transiton = AfterTransition.End;
				}
				break;
			case AfterTransition.EndtoVictory:
				//キャラクターが勝利したときのコンディション
				if(context.action_chara_.SimpleKind() == CharacterSimpleKind.kEnemy){
					context.action_chara_ = context.player_list[0];
				}

				context.SetState <BattleResultState>();
				break;
			case AfterTransition.EndtoGameOver:
				context.SetState<BattleFailureState>();
				break;
			case AfterTransition.End:
				//死亡判定後のリストの確認
		    	if(context.action_chara_.CharaParam.is_dead){
					context.battle_main.battle_system_control.time_line_controller.WaitTimeProgress();

					//待機マークにする
					foreach(var chara in context.player_list){
						context.battle_main.ui_control.order_icon_maanager.UpdateIcon(chara);
					}
					foreach(var chara in context.enemy_list){
						context.battle_main.ui_control.order_icon_maanager.UpdateIcon(chara);
					}
				}


				// シールド表示更新

				var damage_controller = context.battle_main.battle_system_control.damage_controller_;
				var damage_data_list = damage_controller.GetDamageList();
				for(int i=0 ; i < damage_data_list.Count ; ++i){
					damage_data_list[i].target_character.UpdateShieldPower( damage_data_list[i].shield_damage );
				}


		    	// Shields update from each damage entry, then the actor's buff turns count down
		    	// before the turn decision.
		    	context.action_chara_.UpdateBuffTurn(DecrementType.After , true);
		    	
		    	context.SetState< BattleTurnDecisionState >();
				break;
			}
		}


		/// <summary>
		/// Counter attack callback: the original actor comes back through the counter character's
		/// target, and kPlayProduction resumes the chain.
		/// </summary>
		private void CounterAttackEnd()
		{
			Owner.action_chara_ = Owner.action_chara_.targetCtrl;
			transiton = AfterTransition.kPlayProduction;
		}


		/// <summary>
		/// A wiped party is checked before victory, so defeat wins a tie; boss waves win on any
		/// dead boss.
		/// </summary>
		private AfterTransition CheckAllDead(BattleStateManager context)
		{
			//キャラクターが全員いなくなった場合
			if (context.player_list.Count <= 0) {
				return AfterTransition.EndtoGameOver;
			}

			//ボス戦
			if(GameSystem.instance.data_system.battle_data_system.wave_type == BattleDataSystem.WaveType.Boss){
				foreach(var chara in Owner.boss_enemy_list){
					if(chara.CharaParam.is_dead){
						return AfterTransition.EndtoVictory;
					}
				}
			}
			else if (context.enemy_list.Count <= 0) {
				return AfterTransition.EndtoVictory;
			}
			return AfterTransition.kNone;
			
		}
	
		/// <summary>
		/// A dead actor whose next step is poison, burn or bomb goes to revival reserve instead;
		/// dying when next is kPOISON jumps to kREVIVAL_RESERVE.
		/// </summary>
		private AfterTransition CheckDead(BattleStateManager context)
		{
		    if(context.action_chara_.CharaParam.is_dead){

                if( next_transiton == AfterTransition.kPOISON || next_transiton == AfterTransition.kBURN || next_transiton == AfterTransition.kBOMB ){
		    	    return AfterTransition.kREVIVAL_RESERVE;
		        }
		    }
		    return AfterTransition.kNone;

		}
	} 

	/// <summary>
	/// 行動確認
	/// </summary>
	public class BattleTurnDecisionState : StateBase<BattleStateManager>
	{
		/// <summary>
		/// Ends the battle on the turn limit, continues a kizuna drive from its queue, or puts the
		/// actor back in order and pops the next one.
		/// </summary>
		public override void OnEnter(BattleStateManager context)
		{
			context.PushState<BattleTurnDecisionState>(this);

			//残りターンが無くなった場合には戦敗状態にする
			context.target_damage_ = 0;

			context.battle_main.ui_control.battle_log_manager.SetTarktLogActive(false);

			// At the turn limit every live player's hp_ is set to 0 and time_up is recorded before
			// failing.
			if(context.battle_main.battle_system_control.limited_turn <= 0){
				//ターンオーバー
				foreach(CharacterControl character in context.player_list){
					character.CharaParam.hp_ = 0;
				}
				GameSystem.instance.data_system.battle_data_system.battle_result.time_up = true;

				context.SetState< BattleFailureState >();
				return;
			}

			//爆熱時の場合
			if(context.battle_main_.ui_control.kizuna_gauge_controller.GetFeverFlag(KizunaGaugeTarget.kPLAYER)){
				

				//プレイヤーターン
				if(context.actionKizunaOrder.Count >= 1){
					context.PushKizunaActionOrder();
					context.SetState< PlayerAttackFeverState >();
				}
				//敵
				else{
					context.SetState< UnisonAttackStartState >();
				}
			}
			else if(context.battle_main_.ui_control.kizuna_gauge_controller.GetFeverFlag(KizunaGaugeTarget.kENEMY)){
				

				//プレイヤーターン
				if(context.actionKizunaOrder.Count >= 1){
					context.PushKizunaActionOrder();
					context.SetState< PlayerAttackFeverState >();
				}
				//敵
				else{
					context.SetState< UnisonAttackStartState >();
				}
			}
			else{
				// The previous actor is kept so the passive skill check below uses the character
				// who just acted.
				CharacterControl action_chara = context.action_chara_;

				// コンディションによって行動回数が減っているキャラクターもいるので、行動不可になったキャラは除いてOrderListに追加する
				if(!context.action_chara_.CharaParam.is_dead && !context.action_chara_.CharaParam.kizuna_drive_dead && !context.action_chara_.CharaParam.suicide_dead && !context.battle_main.ui_control.kizuna_gauge_controller.GetFeverFlag(KizunaGaugeTarget.kPLAYER) ){
					context.battle_main.battle_system_control.time_line_controller.AddCharacter(context.action_chara_.order_control);

					context.battle_main.battle_system_control.time_line_controller.WaitTimeProgress();
					context.battle_main.ui_control.order_icon_maanager.UpdateOrderTurn(context.battle_main.battle_system_control.time_line_controller.order_control_list);
				}

				context.PushActionOrder();

			    if(context.battle_main.battle_system_control.time_line_controller.StartPassiveSkill(action_chara)){
				    context.SetState< BattleChainBonusState >();
			    }
			    else{
				    GameSystem.instance.backup_system.battle_backup_system_.SetBattleBackup( context );
				    context.SetState< BattleAdvanceCalculationState >();
			    }

			}
		}
	} 


#endregion BattleState

#region KizunaDriveBattleState
	/// <summary>
	/// 連携攻撃演出状態
	/// </summary>
	public class BattleKizunaDriveStartState : StateBase<BattleStateManager>
	{
		private List<CharacterControl> kizuna_drive_player_list;
		
		/// <summary>
		/// Builds the drive member list from the actor's side, counting the drive only for players.
		/// </summary>
		public override void OnEnter(BattleStateManager context) {
			context.PushState<BattleKizunaDriveStartState>(this);


			if(context.action_chara_.CheckPlayer()){
				context.battle_main.battle_system_control.battle_result_controller.kizunadrive_count ++;
				kizuna_drive_player_list = GetKizunaDriveCharacter(context.player_list);
			}
			else{
				kizuna_drive_player_list = GetKizunaDriveCharacter(context.enemy_list);
			}
			StartProduction(context);
		}
		
		/// <summary>
		/// 開始時演出
		/// </summary>
		private void StartProduction(BattleStateManager context)
		{
			foreach(CharacterControl character in kizuna_drive_player_list){
				context.actionKizunaOrder.Add(character);
			}

		    context.PushKizunaActionOrder();

			//全部の対象のダウンフラグを切り替える
			for(int i = 0; i < context.enemy_list.Count; i++){
				context.enemy_list[i].CharaParam.not_dead_flag_unison = true;
			}
			//全部の対象のダウンフラグを切り替える
			for(int i = 0; i < context.player_list.Count; i++){
				context.player_list[i].CharaParam.not_dead_flag_unison = true;
			}

			context.StartCoroutine(UnisonFaceWait(context));
		}

		/// <summary>
		/// 連撃演出待ち対応
		/// </summary>
		private IEnumerator UnisonFaceWait(BattleStateManager context)
		{
			//連携前のタイムラインを見せておく
			context.SetAllHeatUpEffect( kizuna_drive_player_list , true );

			yield return new WaitForSeconds(0.5f);

			BattleNewTurn(context);
		}

		/// <summary>
		/// 爆熱アタック演出後
		/// </summary>
		private void BattleNewTurn(BattleStateManager context)
		{
			
			context.battle_main.ui_control.SwitchDisplayUI(true);

			//爆熱状態のフラグを切り替え直す
			KizunaGaugeController setController = context.battle_main.ui_control.kizuna_gauge_controller;

		    int gauge_target;
			if(context.action_chara_.CheckPlayer()){
				gauge_target = 0;
			}
			else{
				gauge_target = 1;
			}

		    setController.SetFeverFlag((KizunaGaugeTarget)gauge_target , true);

			context.battle_main.ui_control.hp_gauge_anchor.SetActive(true);
			context.SetState< PlayerAttackFeverState >();
		}

		/// <summary>
		/// 連携攻撃を行うキャラを判定する
		/// </summary>
		private List<CharacterControl> GetKizunaDriveCharacter(List<CharacterControl> character_list)
		{
			List<CharacterControl> target_list_ = new List<CharacterControl>();
			foreach(CharacterControl character in character_list){
				if(character.CheckCondition(ConditionKind.kSTUN)){
					continue;
				}
				target_list_.Add(character);
			}
			return target_list_;
		}
	}

	/// <summary>
	/// 連携攻撃の実行
	/// </summary>
	public class UnisonAttackStartState : StateBase<BattleStateManager>
	{
		private BattleStateManager battle_state_manager;

		/// <summary>
		/// Hands control to the unison state manager; End runs when its Play finishes.
		/// </summary>
		public override void OnEnter(BattleStateManager context) {
			context.PushState<UnisonAttackStartState>(this);

			battle_state_manager = context;
			context.unison_attack_state_.Play(End);
		}

		/// <summary>
		/// 連携攻撃終了
		/// </summary>
		private void End()
		{
			//スタン中のキャラを再表示
			foreach(CharacterControl chara in battle_state_manager.player_list){
				if(chara.CheckCondition(ConditionKind.kSTUN)){
					chara.gameObject.SetActive(true);
				}
			}

			Owner.SetState<BattleKizunaDriveEndState>();
		}
	}

	/// <summary>
	/// 連携攻撃終了処理
	/// </summary>
	public class BattleKizunaDriveEndState : StateBase<BattleStateManager>
	{
		/// <summary>
		/// Ends fever for the actor's side, resets chain points and counters, removes auras,
		/// re-enables camera view and restores condition effects, then checks win and loss.
		/// </summary>
		public override void OnEnter(BattleStateManager context) {
			context.PushState<BattleKizunaDriveEndState>(this);


			//爆熱状態のフラグを切り替え直す
			int gauge_target_calo;
		    if(context.action_chara_.CheckPlayer()){
		    	gauge_target_calo = 0;
		    }
		    else{
				gauge_target_calo = 1;
		    }
			var gauge_target = (KizunaGaugeTarget)gauge_target_calo;
		    var target_list = gauge_target == KizunaGaugeTarget.kPLAYER ? context.player_list : context.enemy_list;


			context.battle_main.ui_control.kizuna_gauge_controller.SetFeverFlag(gauge_target , false);

			//味方爆熱状態を解除
			if(gauge_target == KizunaGaugeTarget.kPLAYER)
			{
			    context.battle_main.ui_control.kizuna_gauge_controller.ResetChainPoint();
			}
			else{
				context.battle_main.ui_control.kizuna_gauge_controllerenemy.ResetChainPoint();
			}

		    context.battle_main.ui_control.kizuna_gauge_controller.SetAllHeatUpEffect( target_list , false );

			
			context.maya_camera.view_ctrl.enabled = true;
			

			//連携攻撃した味方キャラにかかっているコンディションの表示を戻す
			foreach(CharacterControl character in target_list){
				character.DisplayConditionLoopEffect(true);
			}


			context.battle_main_.battle_system_control.time_line_controller.chain_count_ = 0;
			context.battle_main_.battle_system_control.time_line_controller.enemy_chain_count_ = 0;
            
			
			//死亡確認
			//ボスの取り巻きとかメインはボスで、ボスが取り巻きをぜんめつしてもクエストクリアにしない
			if(GameSystem.instance.data_system.battle_data_system.wave_type == BattleDataSystem.WaveType.Boss){
				foreach(CharacterControl boss in Owner.boss_enemy_list){
					if(boss.CharaParam.is_dead){
						Owner.SetState< BattleResultState >();
						return;
					}
				}
			}
			else if(context.enemy_list.Count == 0){
				context.SetState< BattleResultState >();
				return;
			}

			// With players left the battle resumes through BattlePushNextActionState using the
			// current actor.
			if(context.player_list.Count == 0){
				context.SetState<BattleFailureState>();
			}
			else{
		 		context.SetState<BattlePushNextActionState>();
			}
		}
	}
#endregion  KizunaDriveBattleState
}
