/*
 * Adds a one-shot "got" animation to the tiles of a login bonus window. ReserveStartGotAnimation
 * swaps the startGotAnimation delegate and invalidates, so the next commit first deploys tile data
 * through the base and then starts every tile's animation. The delegate resets itself to empty, so
 * a reservation plays once. Fading out turns tile animation off.
 */
using System;
using System.Linq;

using UnityEngine;

/// <summary>
/// ログインボーナスタイル獲得アニメーションの開始の設定を行う機能を提供します。
/// </summary>
public abstract class CommonLoginBonusWindowBaseWithGotAnimation : CommonLoginBonusWindowBase {
    /// <summary>
    /// タイルの開始される演出のメソッドです。
    /// </summary>
    Action startGotAnimation = DelegateHelper.Empty;

    /// <summary>
    /// ログインボーナスタイル獲得アニメーションの開始を初期化時に設定します。
    /// </summary>
    public void ReserveStartGotAnimation() {
        // Invalidating schedules CommitProperties for the next Update, which is where the reserved
        // animation actually runs.
        this.startGotAnimation = this.InnerStartGotAnimationForcely;
        this.InvalidateProperties();
    }

    /// <summary>
    /// 退避アニメーションを開始します。
    /// </summary>
    public override void StartFadeoutAnimation() {
        base.StartFadeoutAnimation();

        var tiles = this.Tiles
            .Select(t => t.GetComponent<LoginBonusTile>());

        foreach (var tile in tiles) {
            // Tile animation is switched off while the window fades. Each tile re-commits on its
            // own next update.
            tile.EnableAnimation = false;
            tile.InvalidateProperties();
        }
    }

    /// <summary>
    /// 受け取ったタイルと表示情報を適用します。
    /// </summary>
    /// <param name="tile">タイル。</param>
    /// <param name="data">表示情報。</param>
    /// <param name="sequence">表示情報の列挙子。</param>
    protected override void ApplyData(GameObject tile, LoginBonusData data, System.Collections.Generic.IEnumerable<LoginBonusData> sequence) {
        data.Deploy(tile.GetComponent<LoginBonusTile>());
    }

    /// <summary>
    /// 現在のプロパティをデプロイします。
    /// </summary>
    protected override void CommitProperties() {
        base.CommitProperties();
        // Runs after base.CommitProperties so each tile already has its data applied when its
        // animation starts.
        this.startGotAnimation();
    }

    /// <summary>
    /// ウィンドウ上のタイルにある全てのLoginBonusTileコンポーネントに対し、
    /// <see cref="LoginBonusTile.StartAnimationForcely"/>を呼び出します。
    /// </summary>
    void InnerStartGotAnimationForcely() {
        // Reset before starting, so later commits of this window do not replay the animation.
        this.startGotAnimation = DelegateHelper.Empty;

        var tiles = this.Tiles
            .Select(t => t.GetComponent<LoginBonusTile>());

        foreach (var tile in tiles) {
            tile.StartAnimationForcely();
        }
    }
}
