/*
 * Spawns start effects from the pool and gates a callback behind a screen collider. SpawnEffect
 * places each prefab in effect_list_ at the position with the same index in effect_pos_, then
 * enables screen_collider_. PushScreenCollider disables the collider again and runs the stored
 * callback, and OnDespawned returns the spawned effects to the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class SynthesisStartEffect : MonoBehaviour
{
    private PoolSystem pool_ = null;
    private Action call_back_ = null;

    [SerializeField]
    private BoxCollider screen_collider_ = null;

    private List<Transform> spawn_list_ = new List<Transform>();
    private List<Vector3> effect_pos_ = new List<Vector3>();
    [SerializeField]
    private List<Transform> effect_list_ = new List<Transform>();

    void Awake()
    {
        pool_ = GameSystem.instance.pool_system;

        //画面真ん中
        effect_pos_.Add(new Vector3(-516, 200, 0));
        //ちょい右
        effect_pos_.Add(new Vector3(-240, 157, 0));

        // The collider stays off until SpawnEffect has placed the effects.
        screen_collider_.enabled = false;
    }

    /// <summary>
    /// エフェクトを出し終えたら画面を触れるようにする
    /// </summary>
    public void SpawnEffect(Action call_back)
    {
        call_back_ = call_back;

        foreach (var trans in effect_list_.Select((trans, value) => new { trans, value }))
        {
            Transform spawn_effect = pool_.Spawn("Menu", trans.trans,
                            Vector3.zero, Quaternion.identity, transform);
            // Awake fills only two positions, so effect_list_ may hold at most two entries; a
            // third index would be out of range and throw.
            spawn_effect.localPosition = effect_pos_[trans.value];
            spawn_effect.localScale = Vector3.one;
            spawn_list_.Add(spawn_effect);
        }

        screen_collider_.enabled = true;
    }

    void PushScreenCollider()
    {
        screen_collider_.enabled = false;

        if(call_back_ != null)
        {
            call_back_();
        }
    }

    void OnDespawned()
    {
        foreach (Transform spawned_effect in spawn_list_)
        {
            pool_.Despawn("Menu", spawned_effect, 0);
        }

        spawn_list_.Clear();
    }
}
