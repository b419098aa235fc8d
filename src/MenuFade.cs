/*
 * Builds on FadeBase and adds a collider and a tap callback. Fading out enables the collider at
 * once. Fading in waits in a coroutine until the base fade reports is_end and only then disables
 * the collider. The colour overloads set the sprite colour before delegating to the base fade, and
 * TapFade runs whatever callback SetCallBack stored, or nothing when none is set.
 */
using System;
using System.Collections;
using UnityEngine;

public class MenuFade : FadeBase
{
    private Action call_back_ = null;

    [SerializeField]
    private BoxCollider collider_ = null;

    public void SetDepth(int depth)
    {
        sprite_.depth = depth;
    }

    public void SetCallBack(Action in_call_back)
    {
        call_back_ = in_call_back;
    }

    /// <summary>
    /// フェードインが終了したらcolliderを無効にする
    /// </summary>
    /// <param name="in_depth"></param>
    public override void fade_in(int in_depth = 0)
    {
        base.fade_in(in_depth);

        StartCoroutine(SetColliderEnabled(false));
    }
    /// <summary>
    /// フェードインが終了したらcolliderを無効にする
    /// </summary>
    /// <param name="in_color"></param>
    /// <param name="in_depth"></param>
    public override void fade_in(Color in_color, int in_depth = 0)
    {
        sprite_.color = in_color;
        
        base.fade_in(in_depth);

        StartCoroutine(SetColliderEnabled(false));
    }
    
    /// <summary>
    /// フェードアウト開始時にcolliderを有効にする
    /// </summary>
    /// <param name="in_depth"></param>
    public override void fade_out(int in_depth = 0)
    {
        base.fade_out(in_depth);

        collider_.enabled = true;
    }

    /// <summary>
    /// フェードアウト開始時にcolliderを有効にする
    /// </summary>
    /// <param name="in_color"></param>
    /// <param name="in_depth"></param>
    public override void fade_out(Color in_color, int in_depth = 0)
    {
        sprite_.color = in_color;

        base.fade_out(in_depth);

        collider_.enabled = true;
    }

    public void TapFade()
    {
        if (call_back_ != null)
        {
            call_back_();
        }
    }

    private IEnumerator SetColliderEnabled(bool in_enabled)
    {
        // Polls once per frame, so the collider changes on the first frame after the fade has
        // finished, not during the fade_in call itself.
        while(is_end == false)
        {
            yield return null;
        }

        collider_.enabled = in_enabled;
    }
}
