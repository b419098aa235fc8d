/*
 * Plays the synthesis start effect and moves the synthesis manager on when it ends.
 * SpawnedEffectPrefab spawns the effect from the "Menu" pool, plays its sound and starts a timer.
 * After 0.16 s the manager's connection is completed, and after 1.34 s more the transition runs. A
 * tap on the effect cuts the timer short and does both steps at once. The transition despawns the
 * effect, re-enables the manager's colliders and sends it to the "PushScreen" state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 錬成時のエフェクトの管理
/// </summary>
public class SynthesisEffectManager : MonoBehaviour {

    private GameSystem game_system_;
    /// <summary>錬成のシステム</summary>
    [SerializeField]
    SynthesisManager manager_;
    /// <summary>錬成時エフェクト表示先</summary>
    [SerializeField]
    Transform spawn_effect;
    /// <summary>生成されたエフェクト用</summary>
    private Transform spawn_;
    private SynthesisStartEffect effect_;
    /// <summary>一度だけレンダーキューを上げるために使う</summary>
    private bool add_check_;
    private Coroutine coroutine_;

    void Awake()
    {
        game_system_ = GameSystem.instance;
        add_check_ = false;
    }

    /// <summary>
    /// エフェクトプレハブの生成
    /// </summary>
    public void SpawnedEffectPrefab()
    {
        game_system_.button_system.state = ButtonState.All;
        //生成
        spawn_ = game_system_.pool_system.Spawn("Menu", spawn_effect, Vector3.zero, Quaternion.identity, transform);
        spawn_.localPosition = new Vector3(0, manager_.effect_height, 0);
        spawn_.localScale = Vector3.one;
        // RenderFrontThanNGUI is added only on the first spawn; add_check_ stays true for this
        // component's lifetime.
        if(!add_check_)
        {
            spawn_.gameObject.AddComponent<RenderFrontThanNGUI>();
            add_check_ = true;
        }
        effect_ = spawn_.GetComponent<SynthesisStartEffect>();
        // Gives the effect its tap callback, used for skipping.
        effect_.SpawnEffect(PushScreenCollider);

        game_system_.sound_ctrl.PlaySE("se_mm_0024", false);

        // Kept so a tap can stop it.
        coroutine_ = StartCoroutine(WaitEffectCoroutine());
    }

    /// <summary>
    /// 錬成エフェクト終了まで待つ
    /// </summary>
    /// <returns></returns>
    private IEnumerator WaitEffectCoroutine()
    {
        yield return new WaitForSeconds(0.16f);
        manager_.ConnectionCompletion();
        yield return new WaitForSeconds(1.34f);
        StateTransition();
    }

    /// <summary>
    /// タップでスキップされたとき用
    /// </summary>
    void PushScreenCollider()
    {
        game_system_.sound_ctrl.StopSE("se_mm_0024");
        // Stopping the timer stops its pending steps, so the coroutine's StateTransition does not
        // also run.
        StopCoroutine(coroutine_);
        manager_.ConnectionCompletion();
        StateTransition();
    }

    /// <summary>
    /// 演出後、完了かリザルト遷移する
    /// </summary>
    private void StateTransition()
    {
        game_system_.pool_system.Despawn("Menu", spawn_, 0f);
        manager_.synthesis_flag_ = false;
        //本当はButton.AllにしたいがUITutorial用のButtonSystemが消えるためボタンが効かなくなるのでSetBooxColliderに細工
        manager_.SetBoxCollider(true);
        game_system_.button_system.state = ButtonState.Normal; 
        manager_.NextState("PushScreen");
    }
}
