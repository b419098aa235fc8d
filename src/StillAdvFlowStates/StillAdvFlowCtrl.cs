/*
 * Runs a one-shot still-image presentation through a small state machine: RunFlow, accepted only
 * while idling, lazily spawns one pooled StillController and enters WaitLoadingState. That state's
 * coroutine fades out, loads the still and, if one is listed, an adventure script, fades back in,
 * waits for taps, plays the loaded adventure, then removes the still and returns to IdlingState.
 * is_running is set by RunFlow and cleared through the OnFlowEnded callback the state invokes
 * last. The public fields at the bottom let the flow be triggered from the inspector through
 * Update.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using static Seven;
using InstantAdventure;


public sealed class StillAdvFlowCtrl : ArgumentalStateContextBase<StillAdvFlowCtrl>
{
    public static StillAdvFlowCtrl instance { get; private set; }
    bool is_initialized_;

    public bool is_running { get; private set; }

    [Header("Reference of prefab.")]
    [SerializeField] StillController still_prefab_;
    StillController still_instance_;

    [SerializeField] Transform still_parent_;

    [SerializeField, Header("Reference in itself.")] InstantAdventureStateCtrl instant_adv_ctrl_;
    [SerializeField] string still_flow_tag_;

    [SerializeField]
    ModifyCameraDepth mod_camera_depth_;
    /// <summary>
    /// Stores into mod_camera_depth_; once the still exists it is also placed one above max_depth,
    /// e.g. a max_depth of 5 gives the still 6, whereas Initialize places it at max_depth itself.
    /// </summary>
    public int base_camera_depth
    {
        get { return mod_camera_depth_.base_depth; }
        set
        {
            mod_camera_depth_.base_depth = value;

            if (is_initialized_)
            {
                still_instance_.base_camera_depth = mod_camera_depth_.max_depth + 1;
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();
        instance = this;
    }

    protected override StateBase CreateFirstState()
    {
        return new StillAdvFlowStates.IdlingState();
    }

    /// <summary>
    /// A call made while any non-idle state is active only logs a warning, so overlapping flows
    /// cannot share the single still instance.
    /// </summary>
    public void RunFlow(int still_id, bool get_effect, Color fade_color)
    {
        if (!StateIs<StillAdvFlowStates.IdlingState>())
        {
            Debug.LogWarning("Still - adv flow is running,");
            return;
        }

        is_running = true;

        // Must run before the state is built, because the state receives still_instance_ and would
        // get null on the first call otherwise.
        Initialize();
        SetState(new StillAdvFlowStates.WaitLoadingState(OnFlowEnded, still_id, still_instance_, instant_adv_ctrl_, get_effect, fade_color));
    }

    void OnFlowEnded()
    {
        is_running = false;
    }

    void Initialize()
    {
        // Guarded so the tag is created and the still spawned only once; later flows reuse the
        // same instance.
        if (is_initialized_) { return; }

        pool_system.CreateTag(still_flow_tag_);

        still_instance_ = pool_system
            .Spawn<StillController>(still_flow_tag_, still_prefab_, still_parent_);
        // The still copies this object's layer so it renders on the same camera layer.
        still_instance_.layer = gameObject.layer;
        still_instance_.base_camera_depth = mod_camera_depth_.max_depth;

        is_initialized_ = true;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // When Initialize never ran there is nothing pooled under the tag, so despawning is
        // skipped.
        if (!is_initialized_) { return; }

        pool_system.DespawnAll(still_flow_tag_);

        is_initialized_ = false;

        instance = null;
    }

    GameSystem game_system { get { return GameSystem.instance; } }
    PoolSystem pool_system { get { return game_system.pool_system; } }
    AdventureDataSystem adv_data_system { get { return game_system.data_system.adventure_data_system; } }
    Fade fade { get { return game_system.fade; } }


    /// <summary>
    /// The run flag is cleared before RunFlow so one inspector toggle starts exactly one flow;
    /// base.Update then ticks the current state.
    /// </summary>
    protected override void Update()
    {
        if (run)
        {
            run = false;

            RunFlow(still_id, run_get_eff, fade_color_);
        }

        base.Update();
    }

    public bool run;
    public bool run_get_eff;
    public bool run_scale_out;
    public int still_id = 250209900;
    public Color fade_color_ = Color.black;
    /// <summary>
    /// Seconds the state waits before enabling the tap collider, used before each tap wait.
    /// </summary>
    public float tap_delay = 1f;
}

namespace StillAdvFlowStates
{
    public class IdlingState : ArgumentalStateContextBase<StillAdvFlowCtrl>.StateBase
    {
    }

    public class WaitLoadingState : ArgumentalStateContextBase<StillAdvFlowCtrl>.StateBase
    {
        int still_id_;
        StillController still_ctrl_;
        Action on_ended_;
        InstantAdventureStateCtrl instant_adv_ctrl_;
        bool get_effect_;
        Color fade_color_;
        bool disable_back_black_;

        /// <summary>
        /// disable_back_black defaults to false, so the black backdrop is shown once the still is
        /// loaded.
        /// </summary>
        public WaitLoadingState(Action on_ended, int still_id, StillController still_ctrl, InstantAdventureStateCtrl instant_adv_ctrl, bool get_still_effect, Color fade_color, bool disable_back_black = false)
        {
            on_ended_ = on_ended;
            still_id_ = still_id;
            still_ctrl_ = still_ctrl;
            instant_adv_ctrl_ = instant_adv_ctrl;
            get_effect_ = get_still_effect;
            fade_color_ = fade_color;
            disable_back_black_ = disable_back_black;
        }

        /// <summary>
        /// The sequence runs on the game-wide coroutine manager, and advances through its yields
        /// rather than through this state's own updates.
        /// </summary>
        public override void OnEnter(StillAdvFlowCtrl context)
        {
            game_system.coroutine_manager.Run(LoadFlow());
        }

        IEnumerator LoadFlow()
        {
            ButtonSystem button_system = game_system.button_system;
            // Captures the current back-key and button state so both can be restored when the flow
            // ends.
            bool origin_backckey_activity = button_system.back_key != null && button_system.back_key.enabled;

            ButtonState origin_button_state = button_system.state;
            button_system.back_key.enabled = false;
            button_system.state = ButtonState.Off;

            still_ctrl_.get_graphic_font_color = Color.clear;
            bool still_loaded = false;

            // Key is the path and Value the file name; both feed the version lookup and RunAdv.
            var path_filename_pair = ResourcePath.ToStillAdvLocation(still_id_);

            // The adventure is only started when version data has a non-empty entry for it, and it
            // loads while the screen fades.
            if (HasAdv(path_filename_pair))
            {
                instant_adv_ctrl_.RunAdv(path_filename_pair.Key, path_filename_pair.Value, false);
            }

            Fade fade = game_system.fade;
            fade.fade_out(fade_color_, 0);

            still_ctrl_.SetBlackBack(false);

            while (!fade.is_end)
            {
                yield return null;
            }

            // SetAssetName reports completion through the callback, which the following loop polls
            // each frame.
            still_ctrl_.SetAssetName(still_id_, () => { still_loaded = true; });

            while (!still_loaded)
            {
                yield return null;
            }

            // If an adventure was started, wait until it stops loading so its state is settled
            // before the still is revealed.
            if (!instant_adv_ctrl_.StateIs<InstantAdventure.IdlingState>())
            {
                while (instant_adv_ctrl_.StateIs<InstantAdventure.WaitLoadingState>())
                {
                    yield return null;
                }
            }
            still_ctrl_.get_graphic_font_color = get_effect_ ? Color.white : Color.clear;

            still_ctrl_.SetBlackBack(!disable_back_black_);

            fade.fade_in(fade_color_, 0);
            while (!fade.is_end)
            {
                yield return null;
            }
            // Buttons switch to Normal after the fade-in, before any get effect plays.
            game_system.button_system.state = ButtonState.Normal;

            if (get_effect_)
            {
                still_ctrl_.PlayGetEffect();

                while (still_ctrl_.is_playing_get_effect)
                {
                    yield return null;
                }
            }

            yield return new WaitForSeconds(owner.tap_delay);

            still_ctrl_.collider_enabled = true;

            bool tapped_ = false;
            // The handler flips a local flag; the same flag is reset and reused for the second tap
            // after an adventure.
            still_ctrl_.on_texture_tapped_ += () => { tapped_ = true; };

            while (!tapped_)
            {
                yield return null;
            }

            still_ctrl_.collider_enabled = false;

            if (get_effect_)
            {
                still_ctrl_.GetGraphicFadeOut();
            }

            // ReadyToPlayState means a loaded adventure is waiting; it is played to completion,
            // then one more tap is required.
            if (instant_adv_ctrl_.StateIs<InstantAdventure.ReadyToPlayState>())
            {
                instant_adv_ctrl_.PlayLoadedAdv();


                while (!instant_adv_ctrl_.StateIs<InstantAdventure.IdlingState>())
                {
                    yield return null;
                }
                
                yield return new WaitForSeconds(owner.tap_delay);

                tapped_ = false;

                still_ctrl_.collider_enabled = true;

                while (!tapped_)
                {
                    yield return null;
                }

                still_ctrl_.collider_enabled = false;
            }

            // With the get effect the still scales out before release; otherwise release and
            // backdrop removal happen behind a fade so the change is not seen.
            if (get_effect_)
            {
                still_ctrl_.PlayScaleOut();

                while (still_ctrl_.is_playing_out_effect)
                {
                    yield return null;
                }

                still_ctrl_.Release();
            }
            else
            {
                still_ctrl_.collider_enabled = false;
                fade.fade_out(0);
                
                while (!fade.is_end)
                {
                    yield return null;
                }

                still_ctrl_.Release();
                still_ctrl_.SetBlackBack(false);
                fade.fade_in(0);

                while (!fade.is_end)
                {
                    yield return null;
                }
            }

            button_system.state = origin_button_state;
            button_system.back_key.enabled = origin_backckey_activity;

            // Returning to IdlingState before the callback means is_running clears only when a new
            // RunFlow would already be accepted.
            SetState(new IdlingState());

            if (on_ended_ != null)
            {
                on_ended_();
            }
        }

        /// <summary>
        /// Treats any non-empty version string from version data as proof that the adventure file
        /// exists.
        /// </summary>
        bool HasAdv(KeyValuePair<string, string> path_file_pair)
        {
            string ver_str = game_system.version_data_ctrl.getVer(path_file_pair.Key, path_file_pair.Value);

            return !string.IsNullOrEmpty(ver_str);
        }
    }
}
