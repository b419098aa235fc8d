/*
 * Drives a quest as a state machine: each nested state records its name through PushState, usually
 * starts a coroutine in OnEnter, and hands off by calling SetState, with QuestInitState passed as
 * the base class's second type argument. The main path runs Init, which on wave 0 shows loading
 * tips and starts battle music, then Load, which loads sounds and effects and closes the loading
 * screen, then Start, which prepares or restores a fresh quest, loads the next scene, or plays the
 * result effect on the last wave. From there WaveStart and WaveEnd loop while quest_wave_id
 * advances. The adventure states load and play a numbered story script, then QuestNextState tears
 * the quest down. Shared progress lives in GameSystem's quest_data_system, chiefly quest_wave_id
 * and is_start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>クエスト</summary>
public class QuestStateCtrl : StateContextBase<QuestStateCtrl, QuestStateCtrl.QuestInitState>
{
	/// <summary>
	/// Short name of the most recently entered state, as written by PushState.
	/// </summary>
	public string currentState_;

    /// <summary>クエストメイン</summary>
    public QuestMain quest_main { get { return quest_main_; } }
    [SerializeField] private QuestMain quest_main_ = null;

    public void PushState(StateBase<QuestStateCtrl> type)
    {
        // Type.ToString on a nested class gives "QuestStateCtrl+QuestLoadState"; removing the
        // prefix leaves "QuestLoadState". No stack is kept, only this string is overwritten.
        currentState_ = type.GetType().ToString().Replace("QuestStateCtrl+", string.Empty);
    }

    /// <summary>家出ストーリー</summary>
    public class QuestADVLoadState : StateBase<QuestStateCtrl>
    {
        public override void OnEnter(QuestStateCtrl state_ctrl)
        {
            state_ctrl.PushState(this);

            state_ctrl.StartCoroutine(initCoroutine(state_ctrl));
        }

        /// <summary>
        /// Left empty because all progress in this state comes from the coroutine started in
        /// OnEnter.
        /// </summary>
        public override void OnUpdate(QuestStateCtrl state_ctrl)
        {
        }

        IEnumerator initCoroutine(QuestStateCtrl state_ctrl)
        {
            yield return null;
            GameSystem game_system = GameSystem.instance;
            AdventureCtrl adventure_ctrl = null;

            adventure_ctrl = state_ctrl.quest_main.adventure_ctrl;
            // The script name comes from quest_event_id padded to three digits, e.g. event 2 loads
            // "quest_adv_002" from "data/adv/quest/".
            adventure_ctrl.load(0, "data/adv/quest/", "quest_adv_" + game_system.data_system.quest_data_system.quest_event_id.ToString("000"));
            while (true)
            {
                // Polled each frame until the script is loaded; only after that does the fade wait
                // below begin.
                if (adventure_ctrl.is_load) { break; }
                yield return null;
            }

            // フェードインの終了を待つ
            while (true)
            {
                if (Fade.instance.is_end) { break; }
                yield return null;
            }

            // The play state fetches the controller from quest_main again rather than receiving it
            // from this state.
            state_ctrl.SetState<QuestStateCtrl.QuestADVState>();
            yield return null;
        }
    }

    /// <summary>振り向きストーリー(メイン)</summary>
    public class QuestADVState : StateBase<QuestStateCtrl>
    {
        AdventureCtrl adventure_ctrl_ = null;

        public override void OnEnter(QuestStateCtrl state_ctrl)
        {
            state_ctrl.PushState(this);

            // Cached because OnUpdate checks it every frame; once the story reports is_end the
            // quest moves to QuestNextState.
            adventure_ctrl_ = state_ctrl.quest_main.adventure_ctrl;
            adventure_ctrl_.play(0);
        }

        public override void OnUpdate(QuestStateCtrl state_ctrl)
        {
            if (adventure_ctrl_.is_end)
            {
                state_ctrl.SetState<QuestStateCtrl.QuestNextState>();
            }
        }
    }

    /// <summary>クエスト終了</summary>
    public class QuestEndState : StateBase<QuestStateCtrl>
    {
        public override void OnEnter(QuestStateCtrl state_ctrl)
        {
            state_ctrl.PushState(this);

            state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
        }

        public override void OnUpdate(QuestStateCtrl state_ctrl)
        {
        }

        IEnumerator stateCoroutine(QuestStateCtrl state_ctrl)
        {
            // Half-second pause before the result state, which waits another half second and then
            // enters QuestExitState.
            yield return new WaitForSeconds(0.5f);

            state_ctrl.SetState<QuestStateCtrl.QuestResultState>();
        }
    }

    /// <summary>クエスト終了（退室）</summary>
    public class QuestExitState : StateBase<QuestStateCtrl>
    {
        /// <summary>
        /// No SetState anywhere in this state and OnUpdate is empty, so this class makes no move
        /// out of it.
        /// </summary>
        public override void OnEnter(QuestStateCtrl state_ctrl)
        {
            state_ctrl.PushState(this);
        }

        public override void OnUpdate(QuestStateCtrl state_ctrl)
        {
        }
    }

    /// <summary>クエスト初期化</summary>
    public class QuestInitState : StateBase<QuestStateCtrl>
    {
        GameSystem game_system_ = null;
        float time_start_;
        float time_end_;

        public float time_start { get { return time_start_; } }
        public float time_end { get { return time_end_; } }

        public override void OnEnter(QuestStateCtrl state_ctrl)
        {
            game_system_ = GameSystem.instance;

            state_ctrl.PushState(this);

            state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
        }

        public override void OnUpdate(QuestStateCtrl state_ctrl)
        {
        }

        IEnumerator stateCoroutine(QuestStateCtrl state_ctrl)
        {
			// Loading tips and battle music only happen on wave 0, a fresh entry into the quest;
			// every entry still creates the quest controls below.
			if (game_system_.data_system.quest_data_system.quest_wave_id == 0)
			{
				// ローディングTIPSを待つ
				LoadingTipsCtrl loading_tips_ctrl = game_system_.loading_tips_ctrl;
				LoadingMemberCtrl loading_member_ctrl = game_system_.loading_member_ctrl;
				// If the member loading display is already running no tips are shown; otherwise
				// tips play with the given colour and 11000, and the coroutine waits until they
				// report playing.
				if (!loading_member_ctrl.is_play)
				{
					loading_tips_ctrl.play(Color.white, 11000, false);
					while (true)
					{
						if (loading_tips_ctrl.is_play) { break; }
						yield return null;
					}
				}

                // A bgm id of 0 leaves the music unchanged; otherwise e.g. id 12 becomes
                // "bgm_battle_00012" (D5 pads to five digits), faded in with 15.0f as the fade
                // argument.
                if (game_system_.data_system.data_param.quest_bgm_id != 0)
                {
                    string quest_bgm_name = "bgm_battle_";
                    quest_bgm_name += game_system_.data_system.data_param.quest_bgm_id.ToString("D5");

                    game_system_.sound_ctrl.FadeBGMIn("bgm", "bgm/", quest_bgm_name, true, 15.0f);
                }
            }

			// 画面を変更
			QuestCtrl quest_ctrl = state_ctrl.quest_main.quest_ctrl;
            // Runs on every entry to this state, not only on wave 0, before handing off to the
            // load state.
            quest_ctrl.CreateCtrl();

            // 読み込みステートに移動
            state_ctrl.SetState<QuestStateCtrl.QuestLoadState>();

            yield return null;
        }
	}

    /// <summary>クエスト読み込み</summary>
    public class QuestLoadState : StateBase<QuestStateCtrl>
    {
        float time_start_;
        float time_end_;

        public float time_start { get { return time_start_; } }
        public float time_end { get { return time_end_; } }

        /// <summary>
        /// Set by SoundDataCallback; the coroutine waits on it, so if the sound loader never calls
        /// back this state never advances.
        /// </summary>
        public bool is_sound_;

        public override void OnEnter(QuestStateCtrl state_ctrl)
        {
            state_ctrl.PushState(this);

            state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
        }

        public override void OnUpdate(QuestStateCtrl state_ctrl)
        {
        }

        IEnumerator stateCoroutine(QuestStateCtrl state_ctrl)
        {
            GameSystem game_system = GameSystem.instance;
            DataSystem data_system = game_system.data_system;
            
			// Reset before the load starts so a flag left from an earlier entry cannot let the
			// wait pass at once.
			is_sound_ = false;
            game_system.sound_ctrl.SoundDataLoadList("se/", "sound_quest", SoundDataCallback);
            while (true)
            {
                if (is_sound_) { break; }
                yield return null;
            }


            BattleDataSystem battle_data_system = data_system.battle_data_system;
            // Effect resources load next, polled each frame until is_loading is false.
            battle_data_system.effect_resources_manager.Load();
            while (true)
            {
                if (!battle_data_system.effect_resources_manager.is_loading) { break; }
                yield return null;
            }

            // On a fresh quest is_start is cleared so the effect load below always runs and
            // WaveStart later plays the start effect; on later waves, a true is_start skips the
            // reload.
            if (data_system.quest_data_system.quest_wave_id == 0)
            {
                // クエスト開始フラグを落とす
                data_system.quest_data_system.is_start = false;
            }

            // エフェクト読み込み
            if (!data_system.quest_data_system.is_start)
            {
                QuestEffectCtrl effect_ctrl = state_ctrl.quest_main.effect_ctrl;
                effect_ctrl.effectLoad();
                while (true)
                {
                    if (effect_ctrl.is_load) { break; }
                    yield return null;
                }
            }

            if (data_system.quest_data_system.quest_wave_id == 0)
			{
                // ローディングTIPSの終了を待つ
                LoadingMemberCtrl loading_member_ctrl = game_system.loading_member_ctrl;
                LoadingTipsCtrl loading_tips_ctrl = game_system.loading_tips_ctrl;

                // Closes whichever loading display QuestInitState left running: tips are stopped
                // and awaited, or the member loader is asked to stop through is_stop and awaited
                // through is_end.
                if (!loading_member_ctrl.is_play)
				{
					loading_tips_ctrl.stop();
					while (true)
					{
						if (!loading_tips_ctrl.is_play) { break; }
						yield return null;
					}
				}
				else
				{
					loading_member_ctrl.is_stop = true;
					while (true)
					{
						if (loading_member_ctrl.is_end) { break; }
						yield return null;
					}
				}					
			}

            // 開始ステートに移動
            state_ctrl.SetState<QuestStateCtrl.QuestStartState>();
        }

        /// <summary>
        /// Handed to SoundDataLoadList as its completion callback; it only flips is_sound_.
        /// </summary>
        public void SoundDataCallback()
        {
            is_sound_ = true;
        }
    }

    /// <summary>クエスト次回</summary>
    public class QuestNextState : StateBase<QuestStateCtrl>
    {
        public override void OnEnter(QuestStateCtrl state_ctrl)
        {
            state_ctrl.PushState(this);

            state_ctrl.StartCoroutine(nextCoroutine(state_ctrl));
        }

        public override void OnUpdate(QuestStateCtrl state_ctrl)
        {
        }

        IEnumerator nextCoroutine(QuestStateCtrl state_ctrl)
        {
            // Fades to black with 0 as the second argument; everything after waits for
            // Fade.is_end.
            Fade.instance.fade_out(Color.black, 0);

            // フェードアウトの終了を待つ
            while (true)
            {
                if (Fade.instance.is_end) { break; }
                yield return null;
            }


            GameSystem game_system = GameSystem.instance;
            QuestMain quest_main = state_ctrl.quest_main;

            // The event id cycles 0, 1, 2, 0: after the increment any value above 2 wraps to 0, so
            // 2 becomes 3 and then 0. This picks the script QuestADVLoadState loads next time.
            game_system.data_system.quest_data_system.quest_event_id++;
            game_system.data_system.quest_data_system.quest_event_id = game_system.data_system.quest_data_system.quest_event_id <= 2 ? game_system.data_system.quest_data_system.quest_event_id : 0;
            
            // 攻略クリア
            quest_main.clear();

            // ポケットオブジェクトを全てデスポーン
            game_system.pool_system.DespawnAll("Quest");
            game_system.pool_system.DespawnAll("QuestMenu");

            // シーン消す
            quest_main.scene_state.setScene(string.Empty);

            // This state makes no SetState call; clearing the scene is its last step.
            yield return null;
        }
    }

    /// <summary>クエスト結果</summary>
    public class QuestResultState : StateBase<QuestStateCtrl>
    {
        public override void OnEnter(QuestStateCtrl state_ctrl)
        {
            state_ctrl.PushState(this);

            state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
        }

        public override void OnUpdate(QuestStateCtrl state_ctrl)
        {
        }

        IEnumerator stateCoroutine(QuestStateCtrl state_ctrl)
        {
            // Half-second pause, then the exit state.
            yield return new WaitForSeconds(0.5f);

            state_ctrl.SetState<QuestStateCtrl.QuestExitState>();
        }
    }

    /// <summary>クエスト開始</summary>
    public class QuestStartState : StateBase<QuestStateCtrl>
    {
        float time_start_;
        float time_end_;

        public float time_start { get { return time_start_; } }
        public float time_end { get { return time_end_; } }

        public override void OnEnter(QuestStateCtrl state_ctrl)
        {
            state_ctrl.PushState(this);

            state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
        }

        public override void OnUpdate(QuestStateCtrl state_ctrl)
        {
        }

        IEnumerator stateCoroutine(QuestStateCtrl state_ctrl)
        {
            GameSystem game_system = GameSystem.instance;
            QuestMain quest_main = state_ctrl.quest_main;
            QuestSceneCtrl scene_ctrl = quest_main.scene_ctrl;
            MessageCtrl message_ctrl = quest_main.message_ctrl;
            QuestData quest_data = game_system.data_system.quest_data_system.quest_data;

			// 一時停止ボタンだけ表示しておく
			message_ctrl.init(0, "UIScreen", 2, false);
            // Retire from the pause menu is routed to quest_main.OnRetire.
            message_ctrl.menu_button.callBack_retire = quest_main.OnRetire;

            // Three cases by wave id: 0 is a fresh entry that resets or restores, Count - 1 or
            // more means the quest is over, and anything else loads the scene for the current
            // wave. With 5 param entries, waves 1 to 3 load scenes and wave 4 goes to the result.
            int quest_wave_id = game_system.data_system.quest_data_system.quest_wave_id;
			if (quest_wave_id == 0)
			{
                // The backed-up wait time parameters are cleared on each fresh start.
                game_system.data_system.battle_data_system.backup_wait_time_parameter.Clear();

                if (game_system.data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.NORMAL)
                {
                    // Only NORMAL battles reset the heat gauge on a fresh start; other battle
                    // types keep its value.
                    BattleDataReset();
                }

                scene_ctrl.changeScene();  //  ここでシーンコンテナを設置

                // A flagged backup restores battle data and sets scene_no from the restored wave
                // id; otherwise the wave goes from 0 to 1, so WaveStartState begins at param index
                // 1.
                if (BackupLoadCheck())
                {
                    BackupLoad(state_ctrl);   //  バックアップ呼び出し
                }
                else
                {
                    game_system.data_system.quest_data_system.quest_wave_id++;//Wave数が0の場合はWave数を初期化する
                }
                state_ctrl.SetState<QuestStateCtrl.QuestWaveStartState>();
            }
            else if (quest_wave_id >= quest_data.param.Count - 1)
            {
                // Scenes alternate between two slots by wave parity: even waves use slot 0, odd
                // waves slot 1.
                scene_ctrl.scene_no = quest_wave_id % 2;

                BattleDataSystem battle_data_system = game_system.data_system.battle_data_system;
                // SPEED_RUN plays floorResult, any other type plays questResult; both are awaited
                // through effect_ctrl.is_end.
                if (battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.SPEED_RUN)
                {
                    state_ctrl.quest_main.effect_ctrl.floorResult();
                    while (true)
                    {
                        if (state_ctrl.quest_main.effect_ctrl.is_end) { break; }
                        yield return null;
                    }
                }
                else
                {
                    state_ctrl.quest_main.effect_ctrl.questResult();
                    while (true)
                    {
                        if (state_ctrl.quest_main.effect_ctrl.is_end) { break; }
                        yield return null;
                    }
                }

                // クエストが終了しているので、クリアをセットする
                game_system.data_system.quest_data_system.is_success = true;

                //クエストデータを初期化する
                game_system.data_system.QuestDataInit();

                // No SetState follows; after success is flagged and the quest data is
                // reinitialised, ending is handed to quest_main.end.
                quest_main.end();
            }
            else
			{
                scene_ctrl.scene_no = quest_wave_id % 2;

                // The next scene loads into the other parity: e.g. wave 3 gives scene_no 1 and
                // screen_no 0. The is_end wait that follows covers this load.
                int screen_no = (quest_wave_id + 1) % 2;
                scene_ctrl.load(screen_no, quest_data, quest_wave_id, false);

                while (true)
                {
                    if (scene_ctrl.is_end) { break; }
                    yield return null;
                }

                // 前のシーンが終わったので、新しい開始ステートに移動
                state_ctrl.SetState<QuestStateCtrl.QuestWaveStartState>();
			}

			yield return null;
		}

        //バックアップのロード状態を確認する
        private bool BackupLoadCheck()
        {
            GameSystem game_system = GameSystem.instance;
            // True only for kALL_LOAD or kQUEST_LOAD; any other flag value takes the fresh-start
            // path.
            if (game_system.backup_system.backup_load_flags == BackupSystem.BACKUP_SYSTEM_LOAD.kALL_LOAD || game_system.backup_system.backup_load_flags == BackupSystem.BACKUP_SYSTEM_LOAD.kQUEST_LOAD)
            {
                return true;
            }
            return false;
        }

        //バックアップからロードを実行する
        private void BackupLoad(QuestStateCtrl state_ctrl)
        {
            GameSystem game_system = GameSystem.instance;                                           //ゲームシステム参照

            game_system.backup_system.battle_backup_system_.LoadBattleDataSystemBackup();            //戦闘データをロード

            QuestMain quest_main = state_ctrl.quest_main;
            QuestSceneCtrl scene_ctrl = quest_main.scene_ctrl;

            // The restored wave id sets the current scene slot by the same parity rule used in the
            // other branches.
            scene_ctrl.scene_no = game_system.data_system.quest_data_system.quest_wave_id % 2;
        }

        //バトルデータをリセットする
        private void BattleDataReset()
        {
            GameSystem game_system = GameSystem.instance;
            //共鳴ゲージの初期化
            game_system.data_system.battle_data_system.ResetHeatGauge(0);
        }
    }

	/// <summary>クエスト待機</summary>
	public class QuestWaitState : StateBase<QuestStateCtrl>
	{
		public override void OnEnter(QuestStateCtrl state_ctrl)
		{
			state_ctrl.PushState(this);

			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}

		public override void OnUpdate(QuestStateCtrl state_ctrl)
		{
		}

		/// <summary>
		/// StartCoroutine runs the body up to its first yield at once, so this hand-off to
		/// QuestStartState happens inside OnEnter.
		/// </summary>
		IEnumerator stateCoroutine(QuestStateCtrl state_ctrl)
		{
			// 開始ステートに移動
			state_ctrl.SetState<QuestStateCtrl.QuestStartState>();

			yield return null;
		}
	}

	/// <summary>クエスト次の波終了</summary>
	public class QuestWaveEndState : StateBase<QuestStateCtrl>
	{
		float time_start_;
		float time_end_;

		public float time_start { get { return time_start_; } }
		public float time_end { get { return time_end_; } }

		public override void OnEnter(QuestStateCtrl state_ctrl)
		{
			state_ctrl.PushState(this);

			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}

		public override void OnUpdate(QuestStateCtrl state_ctrl)
		{
		}

		IEnumerator stateCoroutine(QuestStateCtrl state_ctrl)
		{
			GameSystem game_system = GameSystem.instance;
			QuestMain quest_main = state_ctrl.quest_main;
            QuestData quest_data = game_system.data_system.quest_data_system.quest_data;

            bool is_end = false;
            bool is_next = false;
            bool is_battle = false;

            // Only a wave id still inside the param list is consumed; an id already at or past
            // Count falls to the error log below.
            if (game_system.data_system.quest_data_system.quest_wave_id < quest_data.param.Count)
            {
                // Types 10, 20, 30 and 40 count as battle waves. 10 sets Normal wave and Normal
                // enemy, 20 Boss and Normal, 30 Normal and Pvp, 40 Boss and Normal; any other type
                // leaves both values as they were.
                if (quest_data.param[game_system.data_system.quest_data_system.quest_wave_id].type_ == 10
                    || quest_data.param[game_system.data_system.quest_data_system.quest_wave_id].type_ == 20
                    || quest_data.param[game_system.data_system.quest_data_system.quest_wave_id].type_ == 30
                    || quest_data.param[game_system.data_system.quest_data_system.quest_wave_id].type_ == 40)
                {
                    is_battle = true;
                }

                if (quest_data.param[game_system.data_system.quest_data_system.quest_wave_id].type_ == 10)
                {
                    game_system.data_system.battle_data_system.wave_type = BattleDataSystem.WaveType.Normal;
                    game_system.data_system.battle_data_system.enemy_type = BattleDataSystem.EnemyType.Normal;
                }
                if (quest_data.param[game_system.data_system.quest_data_system.quest_wave_id].type_ == 20)
                {
                    game_system.data_system.battle_data_system.wave_type = BattleDataSystem.WaveType.Boss;
                    game_system.data_system.battle_data_system.enemy_type = BattleDataSystem.EnemyType.Normal;
                }
                if (quest_data.param[game_system.data_system.quest_data_system.quest_wave_id].type_ == 30)
                {
                    game_system.data_system.battle_data_system.wave_type = BattleDataSystem.WaveType.Normal;
                    game_system.data_system.battle_data_system.enemy_type = BattleDataSystem.EnemyType.Pvp;
                }
                if (quest_data.param[game_system.data_system.quest_data_system.quest_wave_id].type_ == 40)
                {
                    game_system.data_system.battle_data_system.wave_type = BattleDataSystem.WaveType.Boss;
                    game_system.data_system.battle_data_system.enemy_type = BattleDataSystem.EnemyType.Normal;
                }

                // Wave数を加算
                game_system.data_system.quest_data_system.quest_wave_id++;
                is_next = true;
			}

			// Checked after the increment: with 5 entries, finishing wave 3 makes the id 4 and
			// is_end true, so QuestStartState takes its result branch.
			if (game_system.data_system.quest_data_system.quest_wave_id >= quest_data.param.Count - 1)
			{
				is_end = true;
			}

			// 次のシーンを読んで待つ
			QuestSceneCtrl scene_ctrl = quest_main.scene_ctrl;
            // changeScene runs on every path, including the error case.
            scene_ctrl.changeScene();

            if (is_next)
            {
                // A battle wave removes the buttons, the pooled objects and the scene without
                // calling SetState, so this machine makes no further move; the is_end check is not
                // reached in that case.
                if (is_battle)
                {
                    // 戦闘が始まる時にメニュー消すのでここで消しておく
                    game_system.button_manager.AllRemoveButton();

                    // 攻略中断
                    quest_main.clear();

                    // ポケットオブジェクトを全てデスポーン
                    game_system.pool_system.DespawnAll("Adventure");
                    game_system.pool_system.DespawnAll("Quest");
                    game_system.pool_system.DespawnAll("QuestMenu");

                    // シーン消す
                    quest_main.scene_state.setScene(string.Empty);
                }
                else if (is_end)
                {
                    // 終了なので、開始ステートに移動
                    state_ctrl.SetState<QuestStateCtrl.QuestStartState>();
                }
                else
                {
                    // 次のシーンが終わったので、新しい開始ステートに移動
                    state_ctrl.SetState<QuestStateCtrl.QuestWaveStartState>();
                }
            }
            else
            {
				// Reached only when the wave id was already at or beyond Count on entry.
				Debug.LogError("QuestWaveEndState Wave Not Next!!");
            }

			yield return null;
		}
	}

	/// <summary>クエスト次の波初期化</summary>
	public class QuestWaveInitState : StateBase<QuestStateCtrl>
	{
		public override void OnEnter(QuestStateCtrl state_ctrl)
		{
			state_ctrl.PushState(this);

			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}

		/// <summary>
		/// Passes straight through to QuestWaveLoadState, which passes straight on to
		/// QuestWaveStartState.
		/// </summary>
		IEnumerator stateCoroutine(QuestStateCtrl state_ctrl)
		{
			// クエスト画面読み込みステートに移動
			state_ctrl.SetState<QuestStateCtrl.QuestWaveLoadState>();

			yield return null;
		}
	}

	/// <summary>クエスト次の波読み込み</summary>
	public class QuestWaveLoadState : StateBase<QuestStateCtrl>
	{
		float time_start_;
		float time_end_;

		public float time_start { get { return time_start_; } }
		public float time_end { get { return time_end_; } }

		public override void OnEnter(QuestStateCtrl state_ctrl)
		{
			state_ctrl.PushState(this);

			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}

		public override void OnUpdate(QuestStateCtrl state_ctrl)
		{
		}

		/// <summary>
		/// Hands off immediately; the loading itself is done elsewhere.
		/// </summary>
		IEnumerator stateCoroutine(QuestStateCtrl state_ctrl)
		{
			// クエスト画面読み込みステートに移動
			state_ctrl.SetState<QuestStateCtrl.QuestWaveStartState>();

			yield return null;
		}
	}

	/// <summary>クエスト次の波メイン</summary>
	public class QuestWaveMainState : StateBase<QuestStateCtrl>
	{
		float time_start_;
		float time_end_;

		public float time_start { get { return time_start_; } }
		public float time_end { get { return time_end_; } }

		public override void OnEnter(QuestStateCtrl state_ctrl)
		{
			state_ctrl.PushState(this);

			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}

		public override void OnUpdate(QuestStateCtrl state_ctrl)
		{
		}

		/// <summary>
		/// Goes straight to QuestWaveEndState, which advances the wave id.
		/// </summary>
		IEnumerator stateCoroutine(QuestStateCtrl state_ctrl)
		{
			// クエスト画面読み込みステートに移動
			state_ctrl.SetState<QuestStateCtrl.QuestWaveEndState>();

			yield return null;
		}
	}

	/// <summary>クエスト次シーン開始</summary>
	public class QuestWaveStartState : StateBase<QuestStateCtrl>
	{
		float time_start_;
		float time_end_;

		public float time_start { get { return time_start_; } }
		public float time_end { get { return time_end_; } }

		public override void OnEnter (QuestStateCtrl state_ctrl)
		{
			state_ctrl.PushState (this);

			state_ctrl.StartCoroutine (stateCoroutine (state_ctrl));
		}

		public override void OnUpdate (QuestStateCtrl state_ctrl)
		{
		}

		/// <summary>
		/// Waits in turn for the start effect and the scene, then marks the quest started and hands
		/// off to QuestWaveEndState; these two states form the per-wave loop.
		/// </summary>
		IEnumerator stateCoroutine (QuestStateCtrl state_ctrl)
		{
            {
                GameSystem game_system = GameSystem.instance;
                QuestMain quest_main = state_ctrl.quest_main;
                QuestSceneCtrl scene_ctrl = quest_main.scene_ctrl;
                QuestData quest_data = game_system.data_system.quest_data_system.quest_data;
                int quest_wave_id = game_system.data_system.quest_data_system.quest_wave_id;
                // The param list is indexed without a bounds check, so quest_wave_id must be below
                // Count on entry.
                int type = quest_data.param[quest_wave_id].type_;
                bool is_event = false;
                // Types 4, 5 and 6 count as event waves: they open the battle menu and quest UI,
                // and the state waits for the scene to finish.
                if (type == 4 || type == 5 || type == 6)
                {
                    is_event = true;
                }



                MessageCtrl message_ctrl = quest_main.message_ctrl;
                QuestUICtrl UI_ctrl = quest_main.UI_ctrl;
                if (is_event)
                {
                    message_ctrl.UIopen(QuestMenu.ScenType.BATTLE);
                    UI_ctrl.UIopen();
                }
                // クエスト開始演出
                if (!game_system.data_system.quest_data_system.is_start)
                {
                    state_ctrl.quest_main.effect_ctrl.questStart();
                    while (true)
                    {
                        if (state_ctrl.quest_main.effect_ctrl.is_end) { break; }
                        yield return null;
                    }
                }

                // 1つ前の事象がバトル以外だった場合
                bool is_wipe = true;
                // The check only runs from wave 2 on; at wave 1 entry 0 is not examined and
                // is_wipe stays true. E.g. wave 3 with param[2] of type 10 sets is_wipe to false.
                if (quest_wave_id - 1 > 0)
                {
                    int previous_type = quest_data.param[quest_wave_id - 1].type_;
                    if (previous_type != 4 && previous_type != 5 && previous_type != 6)
                    {
                        is_wipe = false;
                    }
                }

                // 戦闘演出が終わるまで待つ
                if (is_event)
                {
                    // クエスト開始演出なし、なしならすぐに演出終了処理
                    if (!game_system.data_system.quest_data_system.is_start || !is_wipe)
                    {
                        // The immediate reset with true is used when the start effect just played
                        // or the previous entry was not an event; the wipe-in runs only when the
                        // quest had already started and the previous entry was an event, or the
                        // wave is 1 or less.
                        scene_ctrl.reset(scene_ctrl.scene_no, true);
                    }
                    else
                    {
                        scene_ctrl.reset(scene_ctrl.scene_no, false);
                        scene_ctrl.wipeInScene(scene_ctrl.scene_no);
                    }
                    while (true)
                    {
                        if (scene_ctrl.is_end) { break; }
                        yield return null;
                    }
                }
                else
                {
                    // クエスト開始演出なし、なしなら1秒だけ待つ
                    if (!game_system.data_system.quest_data_system.is_start)
                    {
                        // Non-event waves pause for one second only when the start effect has just
                        // played; otherwise there is no wait.
                        yield return new WaitForSeconds(1.0f);
                    }
                }
            }
            // クエスト開始済みフラグを立てる
            {
                GameSystem game_system = GameSystem.instance;
                // Set on every path, so later wave starts skip the start effect and the one-second
                // pause.
                game_system.data_system.quest_data_system.is_start = true;
            }

            // 戦闘終了待ちステートに移動
            state_ctrl.SetState<QuestStateCtrl.QuestWaveEndState>();

			yield return null;
		}
	}

	/// <summary>クエスト次シーン開始演出待ち</summary>
	public class QuestWaveWaitState : StateBase<QuestStateCtrl>
	{
		public override void OnEnter(QuestStateCtrl state_ctrl)
		{
			state_ctrl.PushState(this);

			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}

		public override void OnUpdate(QuestStateCtrl state_ctrl)
		{
		}

		/// <summary>
		/// Passes straight back to QuestWaveStartState.
		/// </summary>
		IEnumerator stateCoroutine(QuestStateCtrl state_ctrl)
		{
			// 開始ステートに移動
			state_ctrl.SetState<QuestStateCtrl.QuestWaveStartState>();

			yield return null;
		}
	}
}
