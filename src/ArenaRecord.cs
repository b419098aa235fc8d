/*
 * Runs the arena defence-record screen, where the player can start a revenge battle or open the
 * details of an opponent from their record list. OnSpawned sets the title and score, takes a
 * status panel from the "Arena" pool and pushes a back-key handler; OnDespawned returns the panel
 * and pops that handler. If record_list is empty, a notice popup is shown and the screen leaves
 * once its close animation finishes. PushEnemy fills ArenaSystem and battle settings for a PvP
 * revenge battle against the chosen record, and PushDetail fetches rival info over a connection
 * before it spawns a detail window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ArenaRecord : MonoBehaviour {
	private ArenaMain main_ = null;
	private ArenaSystem arena_system_ = null;
	
	[SerializeField] private MenuPrefabBase menu_base_;
	[SerializeField] private Transform arena_status_prefab_;
	[SerializeField] private Transform status_parent_tr_;
	private Transform status_tr_;
	[SerializeField] private UILabel score_text_;
	[SerializeField] private Transform detail_new_prefab_;
	
	[SerializeField] private Transform spawn_connect_prefab_;
	private ArenaGetRivalInfoConnect rival_info_ = null;
	
	/// <summary>
	/// Awake caches references; OnSpawned fetches arena_system_ again each time the pooled screen
	/// is reused.
	/// </summary>
	private void Awake() {
		GameObject arena_main = GameObject.Find("ArenaMain");
		main_ = arena_main.GetComponent<ArenaMain>();
		arena_system_ = GameSystem.instance.data_system.arena_system;
	}
	
	private void OnSpawned() {
		main_.SetNameBoard("arena_title_defence_result");
		arena_system_ = GameSystem.instance.data_system.arena_system;
		SetScore(arena_system_.self_data.score);
		
		// Kept in status_tr_ so OnDespawned can return the same instance to the "Arena" pool.
		status_tr_ = GameSystem.instance.pool_system.Spawn("Arena", arena_status_prefab_, Vector3.zero, Quaternion.identity, status_parent_tr_);
		status_tr_.localPosition = Vector3.zero;
		status_tr_.localScale = Vector3.one;
		// With zero records there is nothing to list, so the player is told and sent back.
		if (arena_system_.record_list.Count <= 0) {
			StartCoroutine(PopupCoroutine());
		}
		GameSystem.instance.button_system.back_key.enabled = true;
		// Must stay paired with the Pop in OnDespawned, or the back-key handler stack would be
		// left unbalanced.
		GameSystem.instance.button_system.back_key.Push(PushBackKey);
	}
	
	private void OnDespawned() {
		if (status_tr_ != null) {
			GameSystem.instance.pool_system.Despawn("Arena", status_tr_, 0f);
		}
		GameSystem.instance.button_system.back_key.Pop();
	}
	
	/// <summary>
	/// popup_closed becomes true only in the end-animation callback, so NextState waits until the
	/// popup has finished closing, not just until OK is pressed; the OK button itself only asks the
	/// popup to close.
	/// </summary>
	private IEnumerator PopupCoroutine() {
		bool popup_closed = false;
		
		PopupSystem popup_system = GameSystem.instance.popup_system;
		PopupParam popup_param = new PopupParam();
		popup_param.popup_mode_ = PopupMode.Normal;
		popup_param.header_text_key_ = "arena_record_nodata_title";
		popup_param.popup_text_key_  = "arena_record_nodata";
		popup_param.ok_call_back_    = () => {
			PopupClose();
		};
		popup_param.end_animation_call_back_ = () => {
			popup_closed = true;
		};
		popup_system.param_ = popup_param;
		popup_system.OpenWindow();
		
		while (popup_closed == false) {
			yield return null;
		}
		
		menu_base_.NextState("BackButton");
	}
	
	private void PopupClose() {
		PopupSystem popup_system = GameSystem.instance.popup_system;
		popup_system.Close();
	}
	
	private void SetScore(int in_num) {
		score_text_.text = in_num.ToString();
	}
	
	/// <summary>
	/// Back presses are ignored unless the button system state is All or Normal.
	/// </summary>
	private void PushBackKey() {
		ArenaSystem arena_system = GameSystem.instance.data_system.arena_system;
		if (GameSystem.instance.button_system.state == ButtonState.All || GameSystem.instance.button_system.state == ButtonState.Normal) {
			arena_system.arena_sound_manager.PlaySECancel();
			menu_base_.NextState("BackButton");
		}
	}
	
	/// <summary>
	/// number indexes record_list directly, so it must be a valid list index. The setup marks the
	/// battle as a revenge, not a defence-team fight, with boss id 0, win streak copied from the
	/// player's combo, bonus off and result exp cleared; main_.return_arena is set before switching
	/// to the "Enemy" state.
	/// </summary>
	public void PushEnemy(int number) {
		GameSystem.instance.data_system.arena_system.arena_sound_manager.PlaySESelect();
		arena_system_.select_enemy = number;
		arena_system_.select_enemy_base_data = arena_system_.record_list[number];
		BattleDataSystem batt_data_ = GameSystem.instance.data_system.battle_data_system;
		batt_data_.battle_type = BattleDataSystem.BATTLE_TYPE.ARENA;
		GameSystem.instance.data_system.battle_data_system.wave_type = BattleDataSystem.WaveType.Normal;
		GameSystem.instance.data_system.arena_system.Enemy_Type = ArenaSystem.ENEMY_TYPE.kPVP;
		GameSystem.instance.data_system.arena_system.battle_Player_id = arena_system_.record_list[number].user_id_;
		GameSystem.instance.data_system.arena_system.boss_battle_id = 0;
		GameSystem.instance.data_system.arena_system.defense_record_id = arena_system_.record_list[number].battle_id_;
		GameSystem.instance.data_system.arena_system.defense_team = false;
		GameSystem.instance.data_system.arena_system.revenge = true;
		GameSystem.instance.data_system.arena_system.succession_win_count = arena_system_.self_data.combo;
		GameSystem.instance.data_system.arena_system.bonus_add_parameter = false;
		GameSystem.instance.data_system.quest_data_system.result_data.exp = 0;
		main_.return_arena = true;

		menu_base_.NextState("Enemy");
	}
	
	/// <summary>
	/// Stores the selected record in ArenaSystem before connecting, because OpenDetailWindow reads
	/// select_enemy again after the wait.
	/// </summary>
	public void PushDetail(int number) {
		GameSystem.instance.data_system.arena_system.arena_sound_manager.PlaySESelect();
		arena_system_.select_enemy = number;
		arena_system_.select_enemy_id = arena_system_.record_list[arena_system_.select_enemy].user_id_;
		arena_system_.select_enemy_party = arena_system_.record_list[arena_system_.select_enemy].param_;
		arena_system_.select_enemy_base_data = arena_system_.record_list[arena_system_.select_enemy];
		Transform connect_tr_ = null;
		connect_tr_ = GameSystem.instance.pool_system.Spawn("Menu", spawn_connect_prefab_, Vector3.zero, Quaternion.identity, transform);
		rival_info_ = connect_tr_.GetComponent<ArenaGetRivalInfoConnect>();
		rival_info_.Init();
		
		StartCoroutine(OpenDetailWindow());
	}
	
	/// <summary>
	/// Polls the connection each frame; if it ends unsuccessfully, the coroutine stops and no
	/// window is shown.
	/// </summary>
	private IEnumerator OpenDetailWindow() {
		while (rival_info_.IsConnect() == true) {
			yield return null;
		}
		
		if (rival_info_.IsSuccess() == false) {
			yield break;
		}
		
		Transform information = GameSystem.instance.pool_system.Spawn("Menu", detail_new_prefab_, Vector3.zero, Quaternion.identity, transform);
		// Y is the negative of this screen's own local Y; for example, a screen at y = 120 places
		// the window at -120 relative to itself.
		information.localPosition = new Vector3(0.0f, -transform.localPosition.y, 0.0f);
		// Starts with a Y scale of 0, so the window is flat until something scales it up.
		information.localScale = new Vector3(1.0f, 0.0f, 1.0f);
		ArenaPvpNewDetailWindow window = information.GetComponent<ArenaPvpNewDetailWindow>();
		window.SetDetail(arena_system_.record_list[arena_system_.select_enemy]);
		
		yield return null;
	}
}
