/*
 * Drives the quest result screen as a chain of states whose coroutines run on this component; each
 * state records its name through PushState when entered. QuestResultInitState waits a frame and
 * enters the API state, which posts the battle outcome, reloads the piece recipe list and sets the
 * next scene. If the quest data has is_result set, the load, start and play states build and play
 * the result screen before the wait state; otherwise it goes straight to the wait state. The end
 * state fades out, clears two pools and loads the stored scene.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using WebClient;
using WebClient.API.memoria;
using WebClient.API.quest;
using WebClient.Struct;

public class QuestResultStateCtrl : StateContextBase<QuestResultStateCtrl, QuestResultStateCtrl.QuestResultInitState>
{
	/// <summary>
	/// Sends the battle outcome and stats, then refreshes the piece list before choosing the next
	/// state.
	/// </summary>
	public class QuestResultAPIState : StateBase<QuestResultStateCtrl>
	{
		/// <summary>
		/// Kept because the API callbacks run after OnEnter returns and need the controller to
		/// change state.
		/// </summary>
		private QuestResultStateCtrl state_ctrl_;

		private GameSystem game_system_;

		private questResultAPI quest_result_api_ = new questResultAPI();

		private PieceAPI.PieceGetRestorationList piece_api_ = new PieceAPI.PieceGetRestorationList();

		public override void OnEnter(QuestResultStateCtrl state_ctrl)
		{
			game_system_ = GameSystem.instance;
			state_ctrl_ = state_ctrl;
			state_ctrl_.PushState(this);
			// The coroutine runs on the controller component and stops if that component is
			// disabled or destroyed.
			state_ctrl_.StartCoroutine(stateCoroutine());
		}

		public override void OnUpdate(QuestResultStateCtrl state_ctrl)
		{
		}

		private IEnumerator stateCoroutine()
		{
			yield return null;
			DataSystem data_system = game_system_.data_system;
			// Attached before Request, so completion of the result call leads straight to the
			// piece list fetch.
			quest_result_api_.on_end += delegate
			{
				GetPieceList();
			};
			string session_id = data_system.user_param.session_id;
			string mission_action = string.Empty;
			// Starts as retire, so kNONE, and any result value the switch does not list, is sent
			// as a retire.
			GameDefine.MISSION_RESULT_TYPE resultStatus = GameDefine.MISSION_RESULT_TYPE.RESULT_RETIRE;
			BattleDataSystem battle_data_system = game_system_.data_system.battle_data_system;
			switch (battle_data_system.battle_result.result)
			{
			case BattleDataSystem.BATTLE_RESULT.kNONE:
				break;
			case BattleDataSystem.BATTLE_RESULT.kCLEAR:
				// A clear with total_dead_player_count 0 is sent as a perfect clear; a clear with
				// 1 or more dead is sent as a plain clear.
				if (battle_data_system.battle_result.total_dead_player_count == 0)
				{
					resultStatus = GameDefine.MISSION_RESULT_TYPE.RESULT_PERFECT_CLEAR;
				}
				else
				{
					resultStatus = GameDefine.MISSION_RESULT_TYPE.RESULT_CLEAR;
				}
				break;
			case BattleDataSystem.BATTLE_RESULT.kRETIRE:
				resultStatus = GameDefine.MISSION_RESULT_TYPE.RESULT_RETIRE;
				break;
			// A wiped party is reported the same way as a retire.
			case BattleDataSystem.BATTLE_RESULT.kDEADPARTY:
				resultStatus = GameDefine.MISSION_RESULT_TYPE.RESULT_RETIRE;
				break;
			}
			questResultAPI.MissionAction action_data = new questResultAPI.MissionAction();
			BattleDataSystem.BattleResult battle_result = game_system_.data_system.battle_data_system.battle_result;
			action_data.enemy_kill_List = new List<questResultAPI.BattleNumber>();
			action_data.enemy_kill_List = battle_result.enemy_knock_down_list;
			action_data.total_damage = battle_result.total_player_attack_damage;
			action_data.max_damage = battle_result.max_player_attack_damage;
			action_data.total_over_kill_damage = battle_result.total_player_attack_overkill_damage;
			action_data.total_hit = battle_result.total_player_attack_hit_count;
			action_data.max_hit = battle_result.max_player_attack_hit_count;
			action_data.total_kizuna_drive_count = battle_result.total_kizuna_drive_count;
			action_data.total_chain_count = battle_result.total_chain_count;
			action_data.action_turn = battle_result.total_player_turn_count;
			action_data.wait_time = battle_result.total_wait_time;
			action_data.player_dead = battle_result.total_dead_player_count;
			action_data.roulette_count = battle_result.total_roulette_start;
			action_data.roulette_power_up_stone = battle_result.total_chain_strength_stone;
			action_data.roulette_friend_point = battle_result.total_chain_friend_point;
			action_data.roulette_speedrun_point = battle_result.total_chain_speedrun_point;
			// The stats travel as one JSON string built by LitJson from the MissionAction fields,
			// and the result type goes separately as its enum's int value.
			mission_action = JsonMapper.ToJson(action_data);
			quest_result_api_.Request(session_id, mission_action, (int)resultStatus);
		}

		/// <summary>
		/// Called from the result API's on_end; GetPieceSuccess continues the chain.
		/// </summary>
		private void GetPieceList()
		{
			piece_api_.Request();
			piece_api_.on_succeeded += GetPieceSuccess;
		}

		protected void GetPieceSuccess(getRestorationListResponse res)
		{
			QuestDataSystem quest_data_system = game_system_.data_system.quest_data_system;
			// The shared piece list is cleared and rebuilt from the response, so no entries from
			// an earlier fetch remain.
			game_system_.data_system.menu_system.piece_list_.Clear();
			int list_index = 0;
			foreach (RestorationData item in res.restoration_list)
			{
				PieceRecipeData pieceRecipeData = new PieceRecipeData();
				pieceRecipeData.recipe_id_ = item.restoration_id;
				pieceRecipeData.piece_id_ = item.use_item_id;
				pieceRecipeData.need_count = item.comp_val;
				pieceRecipeData.exchange_item_id_ = item.change_item_id;
				// select_id_ is the entry's position in the response: 0 for the first, 1 for the
				// second, and so on.
				pieceRecipeData.select_id_ = list_index;
				GameSystem.instance.data_system.menu_system.piece_list_.Add(pieceRecipeData);
				list_index++;
			}
			quest_data_system.result_data.is_piece = false;
			EndApi();
		}

		private void EndApi()
		{
			QuestDataSystem quest_data_system = game_system_.data_system.quest_data_system;
			// The end state, which both branches reach, loads whatever next_scene holds when it
			// runs.
			state_ctrl_.quest_result_main.misson_result_scene.next_scene = "Menu_Mission";
			// When is_result is set, the screen is built and played first; otherwise the wait
			// state leads straight to the end state.
			if (quest_data_system.is_result)
			{
				state_ctrl_.SetState<QuestResultLoadState>();
			}
			else
			{
				state_ctrl_.SetState<QuestResultWaitState>();
			}
		}
	}

	/// <summary>
	/// Final state: fades out when required, then clears both pools and switches scene.
	/// </summary>
	public class QuestResultEndState : StateBase<QuestResultStateCtrl>
	{
		public override void OnEnter(QuestResultStateCtrl state_ctrl)
		{
			state_ctrl.PushState(this);
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}

		public override void OnUpdate(QuestResultStateCtrl state_ctrl)
		{
		}

		private IEnumerator stateCoroutine(QuestResultStateCtrl state_ctrl)
		{
			GameSystem game_system = GameSystem.instance;
			// The fade-out runs only when not returning from a tutorial mission and is_fade is
			// true, and is then awaited until is_end.
			if (!game_system.tutorial_system.is_returning_from_tutorial_mission && Fade.instance.is_fade)
			{
				Fade.instance.fade_out(Color.black);
				while (!Fade.instance.is_end)
				{
					yield return null;
				}
			}
			// Runs after any fade has finished, so the Menu and QuestResult pool objects are
			// removed while the screen is covered.
			game_system.pool_system.DespawnAll("Menu");
			game_system.pool_system.DespawnAll("QuestResult");
			game_system.scene_ctrl.setScene(state_ctrl.quest_result_main.misson_result_scene.next_scene, false);
			yield return null;
		}
	}

	/// <summary>
	/// Entry state: waits one frame, then hands over to the API state.
	/// </summary>
	public class QuestResultInitState : StateBase<QuestResultStateCtrl>
	{
		public override void OnEnter(QuestResultStateCtrl state_ctrl)
		{
			state_ctrl.PushState(this);
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}

		public override void OnUpdate(QuestResultStateCtrl state_ctrl)
		{
		}

		private IEnumerator stateCoroutine(QuestResultStateCtrl state_ctrl)
		{
			yield return null;
			state_ctrl.SetState<QuestResultAPIState>();
		}
	}

	/// <summary>
	/// Builds the result screen from three prefabs, then runs the fades before playback starts.
	/// </summary>
	public class QuestResultLoadState : StateBase<QuestResultStateCtrl>
	{
		public override void OnEnter(QuestResultStateCtrl state_ctrl)
		{
			state_ctrl.PushState(this);
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}

		public override void OnUpdate(QuestResultStateCtrl state_ctrl)
		{
		}

		private IEnumerator stateCoroutine(QuestResultStateCtrl state_ctrl)
		{
			GameSystem game_system = GameSystem.instance;
			QuestResultMain quest_result_main = state_ctrl.quest_result_main;
			// Each of the three controllers is spawned in the QuestResult pool, put under
			// UICenter, given the UIMain layer and initialised; the end state later despawns that
			// pool.
			quest_result_main.mission_result_ctrl = game_system.pool_system.Spawn("QuestResult", quest_result_main.prefab_mission_result.transform, Vector3.zero, Quaternion.identity).GetComponent<MissionResultCtrl>();
			// Assigning parent keeps the world position and changes the local values, so local
			// position and scale are reset afterwards.
			quest_result_main.mission_result_ctrl.transform.parent = quest_result_main.UICenter.transform;
			quest_result_main.mission_result_ctrl.transform.localPosition = Vector3.zero;
			quest_result_main.mission_result_ctrl.transform.localScale = Vector3.one;
			Utility.SetLayerAll(quest_result_main.mission_result_ctrl.transform, LayerMask.NameToLayer("UIMain"));
			quest_result_main.mission_result_ctrl.Init();
			quest_result_main.mission_pay_ctrl = game_system.pool_system.Spawn("QuestResult", quest_result_main.prefab_mission_pay.transform, Vector3.zero, Quaternion.identity).GetComponent<MissionPayCtrl>();
			quest_result_main.mission_pay_ctrl.transform.parent = quest_result_main.UICenter.transform;
			quest_result_main.mission_pay_ctrl.transform.localPosition = Vector3.zero;
			quest_result_main.mission_pay_ctrl.transform.localScale = Vector3.one;
			Utility.SetLayerAll(quest_result_main.mission_pay_ctrl.transform, LayerMask.NameToLayer("UIMain"));
			quest_result_main.mission_pay_ctrl.Init();
			quest_result_main.mission_retry_ctrl = game_system.pool_system.Spawn("QuestResult", quest_result_main.prefab_mission_retry.transform, Vector3.zero, Quaternion.identity).GetComponent<MissionRetryCtrl>();
			quest_result_main.mission_retry_ctrl.transform.parent = quest_result_main.UICenter.transform;
			quest_result_main.mission_retry_ctrl.transform.localPosition = Vector3.zero;
			quest_result_main.mission_retry_ctrl.transform.localScale = Vector3.one;
			Utility.SetLayerAll(quest_result_main.mission_retry_ctrl.transform, LayerMask.NameToLayer("UIMain"));
			quest_result_main.mission_retry_ctrl.Init();
			quest_result_main.result_bg.SetActive(true);
			// The loading indicator stops once the screen is built, before the fades reveal it.
			game_system.now_loading.stop();
			// Each of the three fades below runs only when its is_fade is false, and is then
			// awaited until is_end; one whose is_fade is already true is skipped.
			if (!Fade.instance.is_fade)
			{
				Fade.instance.fade_in();
				while (!Fade.instance.is_end)
				{
					yield return null;
				}
			}
			if (!game_system.fade_effect_ctrl.fade_effect.is_fade)
			{
				// is_out is set, then the loop waits on is_end in the same way as the screen fade
				// above.
				game_system.fade_effect_ctrl.fade_effect.is_out = true;
				while (!game_system.fade_effect_ctrl.fade_effect.is_end)
				{
					yield return null;
				}
			}
			if (!game_system.fade_effect_ctrl.failure_effect.is_fade)
			{
				game_system.fade_effect_ctrl.failure_effect.is_out = true;
				while (!game_system.fade_effect_ctrl.failure_effect.is_end)
				{
					yield return null;
				}
			}
			yield return null;
			state_ctrl.SetState<QuestResultStartState>();
		}
	}

	/// <summary>
	/// Initialises and plays the mission result scene, checking is_end each frame before moving to
	/// the wait state.
	/// </summary>
	public class QuestResultPlayState : StateBase<QuestResultStateCtrl>
	{
		public override void OnEnter(QuestResultStateCtrl state_ctrl)
		{
			state_ctrl.PushState(this);
			state_ctrl.StartCoroutine(questCoroutine(state_ctrl));
		}

		public override void OnUpdate(QuestResultStateCtrl state_ctrl)
		{
		}

		private IEnumerator questCoroutine(QuestResultStateCtrl state_ctrl)
		{
			MissonResultScene misson_result_scene = state_ctrl.quest_result_main.misson_result_scene;
			misson_result_scene.init();
			misson_result_scene.play();
			while (!misson_result_scene.is_end)
			{
				yield return null;
			}
			// One more frame passes after the scene reports its end before the state changes.
			yield return null;
			state_ctrl.SetState<QuestResultWaitState>();
			yield return null;
		}
	}

	/// <summary>
	/// Passes straight on to the play state.
	/// </summary>
	public class QuestResultStartState : StateBase<QuestResultStateCtrl>
	{
		public override void OnEnter(QuestResultStateCtrl state_ctrl)
		{
			state_ctrl.PushState(this);
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}

		public override void OnUpdate(QuestResultStateCtrl state_ctrl)
		{
		}

		private IEnumerator stateCoroutine(QuestResultStateCtrl state_ctrl)
		{
			state_ctrl.SetState<QuestResultPlayState>();
			yield return null;
		}
	}

	/// <summary>
	/// Passes straight on to the end state; both result paths go through it.
	/// </summary>
	public class QuestResultWaitState : StateBase<QuestResultStateCtrl>
	{
		public override void OnEnter(QuestResultStateCtrl state_ctrl)
		{
			state_ctrl.PushState(this);
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}

		public override void OnUpdate(QuestResultStateCtrl state_ctrl)
		{
		}

		private IEnumerator stateCoroutine(QuestResultStateCtrl state_ctrl)
		{
			state_ctrl.SetState<QuestResultEndState>();
			yield return null;
		}
	}

	/// <summary>
	/// Last state name recorded by PushState, which every state here calls from OnEnter.
	/// </summary>
	public string currentState_;

	[SerializeField]
	private QuestResultMain quest_result_main_;

	public QuestResultMain quest_result_main
	{
		get
		{
			return quest_result_main_;
		}
	}

	public void PushState(StateBase<QuestResultStateCtrl> type)
	{
		// Stores the entered state's type name with any "QuestResultStateCtrl." text removed.
		currentState_ = type.GetType().ToString().Replace("QuestResultStateCtrl.", string.Empty);
	}
}
