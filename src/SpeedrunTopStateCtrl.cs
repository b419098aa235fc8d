/*
 * Runs the speedrun top screen as a state machine. Its first state, entered once, creates the
 * "SpeedrunTop" pool tag, sets the background and spawns the top window from that pool under the
 * centre anchor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// スピードラン過去作TOP
/// </summary>
public class SpeedrunTopStateCtrl : ArgumentalStateContextBase<SpeedrunTopStateCtrl>
{
    /// <summary>ひよっこスピード放浪記TOP画面</summary>
    [SerializeField]
    protected SpeedrunTopWindow speedrun_top_window_;
    /// <summary>スピードランメイン</summary>
    [SerializeField]
    SpeedrunMain main_;
    /// <summary>スピードランメイン</summary>
    public SpeedrunMain main { get { return main_; } }

    /// <summary>
    /// Called by the base context to get the starting state; all setup happens in that state's
    /// OnEnter.
    /// </summary>
    protected override StateBase CreateFirstState()
    {
        return new SpeedrunTopInitState();
    }

    /// <summary>
    /// 初期化状態
    /// </summary>
    public class SpeedrunTopInitState : StateBase
    {
        /// <summary>
        /// ステートに入った瞬間に一度だけ呼ばれる処理
        /// </summary>
        /// <param name="state_ctrl">スピードランTOP状態管理</param>
        public override void OnEnter(SpeedrunTopStateCtrl state_ctrl)
        {
            // The tag has to exist before the Spawn below draws from the "SpeedrunTop" pool, and
            // SpeedrunTopWindow later spawns its help button and tower sprites into the same tag.
            GameSystem.instance.pool_system.CreateTag("SpeedrunTop");

            state_ctrl.main.SetBackGround();

            //スピードランTOPWindow生成
            Transform trans = GameSystem.instance.pool_system.Spawn("SpeedrunTop", state_ctrl.speedrun_top_window_.transform, state_ctrl.main.prefab_manager_.GetAnchor(Anchor.Centor));
            // Places the spawned window at the centre anchor's origin at unit scale.
            trans.localPosition = UnityEngine.Vector3.zero;
            trans.localScale = UnityEngine.Vector3.one;
        }

        private IEnumerator stateCoroutine(SpeedrunTopStateCtrl state_ctrl)
        {
            yield return null;
        }
    }
}
