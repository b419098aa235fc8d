/*
 * Sequences the adventure scene as a chain of states: init, load, start, play, wait, end. Each
 * OnEnter records its name and starts a coroutine on the state controller, which finishes by
 * calling SetState for the next state. At every step, the adventure_lua flag in the adventure data
 * system decides whether the Lua controller or AdventureCtrl runs the scene. Load builds the
 * controllers, may load a voice set, and loads the script. Play starts the script and wait polls
 * is_end. End fades out, shows a loading screen, stops and ends the controllers, clears sound and
 * pool data, and leaves the scene. OnUpdate is empty in every state.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 冒険シーンステート制御.
/// </summary>
public class AdventureStateCtrl : StateContextBase<AdventureStateCtrl,AdventureStateCtrl.AdventureInitState>
{
    /// <summary>
    /// 終了ステート.
    /// </summary>
    public class AdventureEndState : StateBase<AdventureStateCtrl>
    {
        public override void OnEnter(AdventureStateCtrl state_ctrl)
        {
            state_ctrl.PushState(this);
            state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
        }

        public override void OnUpdate(AdventureStateCtrl state_ctrl)
        {
        }

        /// <summary>
        /// ステートのコルーチン.
        /// </summary>
        private IEnumerator stateCoroutine(AdventureStateCtrl state_ctrl)
        {
			GameSystem GAME_SYSTEM_ = GameSystem.instance;

            // フェードアウト開始.
			Fade.instance.fade_out(0);

			// フェード完了待ち.
			while (Fade.instance.is_end == false)
			{
				yield return null;
			}

			// ロード画面を表示.
			GAME_SYSTEM_.loading_tips_ctrl.play(Color.black, 10000, true);

			// ロード画面が表示されるまで待つ.
			while (true)
			{
				// Teardown begins only after the loading screen reports is_play.
				if (GAME_SYSTEM_.loading_tips_ctrl.is_play)
				{
					break;
				}
				yield return null;
			}

            AdventureLuaCtrl adv_lua_ctrl = state_ctrl.adventure_main.adventure_lua_ctrl;
            // The Lua controller is stopped in both modes, even when the scene ran through
            // AdventureCtrl.
            adv_lua_ctrl.stop();
            
            AdventureCtrl adv_ctrl = state_ctrl.adventure_main.adventure_ctrl;
            
            // The end coroutine clears is_end synchronously on its first step, so the poll below
            // waits for the full teardown rather than passing on the flag left by play.
            adv_ctrl.end(0);

			while (true)
			{
				if (state_ctrl.adventure_main.adventure_ctrl.is_end)
				{
					break;
				}
				yield return null;
			}

            // Clears the four sound data tags, then returns all Adventure and QuestMenu pool
            // objects.
            GAME_SYSTEM_.sound_ctrl.SoundDataClear("adv_bgm");
            GAME_SYSTEM_.sound_ctrl.SoundDataClear("adv_voice");

            GAME_SYSTEM_.sound_ctrl.SoundDataClear("sound_adv");
            GAME_SYSTEM_.sound_ctrl.SoundDataClear("sound_quest");
            
			GAME_SYSTEM_.pool_system.DespawnAll("Adventure");
            GAME_SYSTEM_.pool_system.DespawnAll("QuestMenu");

            state_ctrl.adventure_main.scene_state.setScene(string.Empty);

            yield return null;
        }
    }

    /// <summary>
    /// 初期化ステート.
    /// </summary>
    public class AdventureInitState : StateBase<AdventureStateCtrl>
    {
        public override void OnEnter(AdventureStateCtrl state_ctrl)
        {
            state_ctrl.PushState(this);
            state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
        }

        public override void OnUpdate(AdventureStateCtrl state_ctrl)
        {
        }

        /// <summary>
        /// ステートのコルーチン.
        /// </summary>
        private IEnumerator stateCoroutine(AdventureStateCtrl state_ctrl)
        {
            yield return null;

            state_ctrl.SetState<AdventureLoadState>();
        }
    }

    /// <summary>
    /// データロードステート.
    /// </summary>
    public class AdventureLoadState : StateBase<AdventureStateCtrl>
    {
        /// <summary>
        /// Raised by SoundDataEnd, the completion callback given to SoundDataLoadTag. The coroutine
        /// polls it each frame.
        /// </summary>
        private bool is_sound_data_load_ = false;

        public override void OnEnter(AdventureStateCtrl state_ctrl)
        {
            state_ctrl.PushState(this);
            state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
        }

        public override void OnUpdate(AdventureStateCtrl state_ctrl)
        {
        }

        /// <summary>
        /// ステートのコルーチン.
        /// </summary>
        private IEnumerator stateCoroutine(AdventureStateCtrl state_ctrl)
        {
            // The controllers are created here, so AdventureMain's controller references are null
            // before this state runs.
            state_ctrl.adventure_main.CreateCtrl();
			GameSystem GAME_SYSTEM_ = GameSystem.instance;
            DataSystem data_system_ = GAME_SYSTEM_.data_system;
            AdventureDataSystem adventure_data_system = data_system_.adventure_data_system;
            
            // A voice id of zero or less skips voice loading.
            if (adventure_data_system.voice_id > 0)
            {
                // Splits voice_id by hundreds, then splits the remainder into groups of three. For
                // 1205: story 12, chapter_id 5, chapter ((5-1)/3)+1 = 2, node ((5-1)%3)+1 = 2,
                // giving vo_main_120202. For 1200, chapter_id 0 gives chapter 1 and node 0.
                int story_id = adventure_data_system.voice_id / 100;
                int chapter_id = adventure_data_system.voice_id % 100;
                int story = story_id;       
                int chapter = ((chapter_id-1) / 3)+1;
                int node = ((chapter_id-1) % 3)+1;       //最大３ノード
                SoundCtrl sound_ctrl = GAME_SYSTEM_.sound_ctrl;
                string voice_name = string.Format("vo_main_{0:D2}{1:D2}{2:D2}", story, chapter, node);
                // Reset before the request so a completion left from an earlier load of this state
                // object is not taken as this one.
                this.is_sound_data_load_ = false;
                sound_ctrl.SoundDataLoadTag("adv_voice", "voice/main/", voice_name, this.SoundDataEnd);
                while (true)
                {
                    if (this.is_sound_data_load_)
                    {
                        break;
                    }
                    yield return null;
                }
            }
            
            if (adventure_data_system.adventure_lua)
            {
                //--luaロードを行う。
                string path_name = adventure_data_system.adventure_path;
                string file_name = adventure_data_system.adventure_file;
                
                AdventureLuaCtrl adv_lua_ctrl = null;
                
                LoadingMemberCtrl loading_member_ctrl = GAME_SYSTEM_.loading_member_ctrl;
                LoadingTipsCtrl loading_tips_ctrl = GAME_SYSTEM_.loading_tips_ctrl;
                
                // The tips screen is shown only when the member loading screen is not already
                // playing. The matching branch after loading closes whichever one is in use.
                if (!loading_member_ctrl.is_play)
                {
                    // ロード画面を表示.
                    loading_tips_ctrl.play(Color.black, 10000, false);
                }

                adv_lua_ctrl = state_ctrl.adventure_main.adventure_lua_ctrl;
                adv_lua_ctrl.load(0,path_name,file_name);
                while (true)
                {
                    if (adv_lua_ctrl.is_load)
                    {
                        break;
                    }
                    yield return null;
                }

                // Stops the tips screen and waits until it no longer reports is_play.
                if (!loading_member_ctrl.is_play)
                {
                    //表示終了を待つ
                    loading_tips_ctrl.stop();
                    while (true)
                    {
                        if (!loading_tips_ctrl.is_play)
                        {
                            break;
                        }
                        yield return null;
                    }
                }
                else
                {
                    // ロード画面を閉じる.
                    loading_member_ctrl.is_stop = true;

                    //閉じきるまで待つ
                    while (true)
                    {
                        // Otherwise the member loading screen is asked to stop through is_stop,
                        // and the loop waits for its is_end.
                        if (loading_member_ctrl.is_end)
                        {
                            break;
                        }
                        yield return null;
                    }
                }
            }else{
                AdventureCtrl adventure_ctrl = null;
                adventure_ctrl = state_ctrl.adventure_main.adventure_ctrl;
                string path_name = adventure_data_system.adventure_path;
                string file_name = adventure_data_system.adventure_file;
                // AdventureCtrl.load reads the scene data, its message file and its figures. No
                // loading screen is managed on this path.
                adventure_ctrl.load(0,path_name,file_name);
                while (true)
                {
                    if (adventure_ctrl.is_load)
                    {
                        break;
                    }
                    yield return null;
                }
            }
            
            // Both paths reach the start state only after loading completes.
            state_ctrl.SetState<AdventureStartState>();
            yield return null;
        }
        public void SoundDataEnd()
        {
            this.is_sound_data_load_ = true;
        }
    }

    /// <summary>
    /// 実行ステート.
    /// </summary>
    public class AdventurePlayState : StateBase<AdventureStateCtrl>
    {
        public override void OnEnter(AdventureStateCtrl state_ctrl)
        {
            state_ctrl.PushState(this);
            state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
        }

        public override void OnUpdate(AdventureStateCtrl state_ctrl)
        {
        }

        /// <summary>
        /// ステートのコルーチン.
        /// </summary>
        private IEnumerator stateCoroutine(AdventureStateCtrl state_ctrl)
        {
            AdventureCtrl adventure_ctrl = null;
            adventure_ctrl = state_ctrl.adventure_main.adventure_ctrl;

			GameSystem GAME_SYSTEM_ = GameSystem.instance;
            DataSystem data_system_ = GAME_SYSTEM_.data_system;
            AdventureDataSystem adventure_data_system = data_system_.adventure_data_system;

            // Lua scenes start through the Lua controller, and the others through
            // AdventureCtrl.play.
            if (adventure_data_system.adventure_lua)
            {
                AdventureLuaCtrl adv_lua_ctrl = null;
                adv_lua_ctrl = state_ctrl.adventure_main.adventure_lua_ctrl;
                
                adv_lua_ctrl.play(0);
            }else{
                adventure_ctrl.play(0);
                adventure_ctrl.initUI();
            }
            
            adventure_ctrl.initUI();

            // Moves to the wait state at once, because play only starts coroutines and does not
            // wait for them.
            state_ctrl.SetState<AdventureWaitState>();
            
            
            yield return null;
        }
    }

    /// <summary>
    /// スタートステート.
    /// </summary>
    public class AdventureStartState : StateBase<AdventureStateCtrl>
    {
        public override void OnEnter(AdventureStateCtrl state_ctrl)
        {
            state_ctrl.PushState(this);
            state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
        }

        public override void OnUpdate(AdventureStateCtrl state_ctrl)
        {

        }

        /// <summary>
        /// ステートのコルーチン.
        /// </summary>
        private IEnumerator stateCoroutine(AdventureStateCtrl state_ctrl)
        {
            MessageCtrl message_ctrl = state_ctrl.adventure_main.adventure_ctrl.message_ctrl;
            // Opens the message UI for the adventure scene type, waits one frame, then moves to
            // the play state.
            message_ctrl.UIopen(QuestMenu.ScenType.ADVENTURE);
            
            yield return null;
            
            state_ctrl.SetState<AdventurePlayState>();
        }
    }

    /// <summary>
    /// 実行待ちステート.
    /// </summary>
    public class AdventureWaitState : StateBase<AdventureStateCtrl>
    {
        public override void OnEnter(AdventureStateCtrl state_ctrl)
        {
            state_ctrl.PushState(this);
            state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
        }

        public override void OnUpdate(AdventureStateCtrl state_ctrl)
        {
        }

        /// <summary>
        /// ステートのコルーチン.
        /// </summary>
        private IEnumerator stateCoroutine(AdventureStateCtrl state_ctrl)
        {
			GameSystem GAME_SYSTEM_ = GameSystem.instance;
            DataSystem data_system_ = GAME_SYSTEM_.data_system;
            AdventureDataSystem adventure_data_system = data_system_.adventure_data_system;
            
            // Polls is_end on whichever controller runs the scene, once per frame, then moves to
            // the end state.
            if (adventure_data_system.adventure_lua)
            {
                AdventureLuaCtrl adv_lua_ctrl = state_ctrl.adventure_main.adventure_lua_ctrl;
                
                while (true)
                {
                    if (adv_lua_ctrl.is_end)
                    {
                        break;
                    }
                    yield return null;
                }
            }else{
                AdventureCtrl adventure_ctrl = null;
                adventure_ctrl = state_ctrl.adventure_main.adventure_ctrl;

                while (true)
                {
                    if (adventure_ctrl.is_end)
                    {
                        break;
                    }
                    yield return null;
                }
            }            
            state_ctrl.SetState<AdventureEndState>();

            yield return null;
        }
    }

    //----------------------------------------

    /// 現在のステート名称.
    public string currentState_;

    /// <summary>
    /// Gives every state access to the controllers AdventureMain creates.
    /// </summary>
    [SerializeField]
    private AdventureMain adventure_main_;          // 冒険メイン

    public AdventureMain adventure_main
    {
        get
        {
            return adventure_main_;
        }
    }

    //----------------------------------------

    /// <summary>
    /// ステートをプッシュ.
    /// </summary>
    public void PushState(StateBase<AdventureStateCtrl> type)
    {
        // Stores into currentState_ the state type's string with the text AdventureStateCtrl.
        // removed.
        currentState_ = type.GetType().ToString().Replace("AdventureStateCtrl.", string.Empty);
    }
}
