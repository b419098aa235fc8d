/*
 * Spawns a pooled star effect whose number of lit stars follows a rarity value. Call InitCamera
 * before Play, because Play uses both cameras and the frame parent it stores. Play first places
 * six star frames on the UI layer. It then spawns frozen stars for all but the last rarity slot,
 * and starts DelaySpawn, which adds the final star after a delay. Every spawned transform is
 * recorded so that Stop can return all of them to the pool under spawn_tag_.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Experimental.Director;

using Common.UI;

/// <summary>
/// エフェクト再生の統括クラス。
/// </summary>
public class EvolutionEffectPlayer : TimeLagSpawner
{

    [SerializeField]
    private Transform star_prefab_;
    [SerializeField]
    private Transform star_frame_prefab_;

    [SerializeField]
    private double after_anime_time_;
    [SerializeField]
    private float star_delay_;

    /// <summary>
    /// Horizontal local offsets, one per star slot. There must be at least six entries, because the
    /// frame loop reads indices 0 to 5, and at least rarity entries for the stars.
    /// </summary>
    [SerializeField]
    private List<float> locator_x_;
    [SerializeField]
    private float locator_y_;


    private Coroutine coroutine;
    private Camera ui_camera_;
    private Camera effect_camera_;
    private Transform star_frame_parent_;

    /// <summary>
    /// Collects every transform spawned by Play and DelaySpawn so Stop can despawn them together.
    /// Stop clears it afterwards, so a later Play starts empty.
    /// </summary>
    private List<Transform> spawned_stars_ = new List<Transform>();

    /// <summary>
    /// UIカメラとエフェクトカメラの情報
    /// </summary>
    public void InitCamera(Camera ui_camera, Camera effect_camera, Transform star_frame_parent)
    {
        ui_camera_ = ui_camera;
        effect_camera_ = effect_camera;
        star_frame_parent_ = star_frame_parent;
    }

    /// <summary>
    /// エフェクト再生
    /// </summary>
    public void Play(int rarity)
    {

        // A second Play while the effect is running is ignored, so stars are not spawned twice
        // over the existing set.
        if (isPlaying)
        {
            return;
        }
        base.Play();

        Vector3 world_position = this.transform.position;
        // Holds the object's lossy scale, despite the variable name. It scales each locator so
        // frame offsets follow the effect's world size.
        Vector3 effect_position = this.transform.lossyScale;
        Quaternion world_rotation = this.transform.rotation;

        for (int i = 0; i < 6; i++)
        {
            var star_frame = pool_system.Spawn(spawn_tag_, star_frame_prefab_, Vector3.zero, Quaternion.identity, star_frame_parent_);
            star_frame.localScale = Vector3.one;
            star_frame.localPosition = Vector3.zero;
            spawned_stars_.Add(star_frame);
            // Each frame slot is computed in effect space: local locator, then scale, then
            // rotation, then offset from this transform. The point is projected to the screen
            // through the effect camera and back out through the UI camera, so the frame lies over
            // the star as seen on screen.
            Vector3 locator = new Vector3(locator_x_[i], locator_y_);
            Vector3 scaled_locator = Vector3.Scale(locator, effect_position);
            Vector3 rotated_locator = world_position + world_rotation * scaled_locator;
            Vector3 screen_point = effect_camera_.WorldToScreenPoint(rotated_locator);
            Vector3 ui_world_position = ui_camera_.ScreenToWorldPoint(screen_point);
            star_frame.position = ui_world_position;
        }
        // With rarity 3, stars are spawned here at locator slots 0 and 1, and slot 2 is added
        // later by DelaySpawn. With rarity 1 this loop spawns nothing.
        for (int i = 0; i < rarity - 1; i++)
        {
            var star = pool_system.Spawn(spawn_tag_, star_prefab_, Vector3.zero, Quaternion.Euler(0, 180, 0), this.transform);
            spawned_stars_.Add(star);
            star.localPosition = new Vector3(locator_x_[i], locator_y_);
            var star_animator = star.GetComponent<Animator>();
            if (i < rarity - 1)
            {
                // Stars spawned in this loop have their animator stopped and child particles
                // hidden, so they appear as still, unlit stars.
                star_animator.Stop();
                foreach (var particle in star_animator.GetComponentsInChildren<ParticleSystem>())
                {
                    particle.gameObject.SetActive(false);
                }
            }
        }
        // The handle is kept so Stop can cancel the delayed spawn if it has not happened yet.
        coroutine = StartCoroutine(DelaySpawn(rarity));
    }

    /// <summary>
    /// 光らせ始めのディレイを生成する為のメソッド。
    /// </summary>
    protected IEnumerator DelaySpawn(int rarity)
    {
        // After star_delay_ seconds, the last rarity slot gets its star. Unlike the earlier ones
        // it is not frozen, so it plays its animation. rarity must be at least 1, because index
        // rarity - 1 is read.
        yield return new WaitForSeconds(star_delay_);

        var spawned = pool_system.Spawn(spawn_tag_, star_prefab_, Vector3.zero, Quaternion.Euler(0, 180, 0), base.transform);
        spawned.localPosition = new Vector3(locator_x_[rarity - 1], locator_y_);
        spawned_stars_.Add(spawned);
    }

    /// <summary>エフェクトの再生を停止させます</summary>
    public override void Stop()
    {
        base.Stop();
        // Cancels a pending DelaySpawn before despawning, so no star appears after Stop.
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        foreach (Transform spawned_star in spawned_stars_)
        {
            pool_system.Despawn(spawn_tag_, spawned_star);
        }
        spawned_stars_.Clear();
    }
}
