/*
 * Single-tile login bonus window for the home 3D scene. An interaction raises Fadeouted at once,
 * without waiting for a tween, and that calls NextBonus on the sibling HomeLoginBonus3DADV. Skip
 * removes that path. After each commit, the tile's TweenAlpha becomes the fade component.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// ログインボーナスの達成済み暦日までの確認、および受け取ったログインボーナスの
/// 獲得演出を提供します。
/// </summary>
public sealed class HomeLoginBonus3DADVWindow : CommonLoginBonusWindowBase {
    const int TILE_MAX_QUANTITY = 1;

    public HomeLoginBonus3DADVWindow() {
    }

	public void Awake() {
		this.Interacted += this.InteractedHandler;
		this.Fadeouted += (_, __) => {
			this.GetComponent<HomeLoginBonus3DADV>().NextBonus();
		};
	}

    /// <summary>
    /// ログインボーナスの定義数を表す1以上の値を含む何かを表します。
    /// </summary>
    protected override int MaxQuantity {
        get { return HomeLoginBonus3DADVWindow.TILE_MAX_QUANTITY; }
    }

    LoginBonusTileBase Tile {
        // Null until the tiling base has created a tile, so callers must check it.
        get { return this.Tiles.Any() ? this.Tiles.First().GetComponent<LoginBonusTileBase>() : null; }
    }

    protected override void CommitProperties() {
        base.CommitProperties();

        // Unity's object truthiness is false for both null and destroyed components.
        if (this.Tile) {
            this.FadeComponent = this.Tile.GetComponent<TweenAlpha>();
        }
    }
    protected override void ApplyData(GameObject tile, LoginBonusData data, System.Collections.Generic.IEnumerable<LoginBonusData> sequence)
    {
        data.Deploy(tile.GetComponent<LoginBonusTileBase>());

        // Every renderer under the window, not just this tile, gets its own material instance with
        // queue 3003 for day 7 and 3004 otherwise. Lower queues draw first.
        foreach (var render in gameObject.GetComponentsInChildren<Renderer>()) {
            //トランスポートカード
            if (data.Days == 7) {
                render.material.renderQueue = 3003;
            } else {
                render.material.renderQueue = 3004;
            }
        }
        //数設定
        tile.GetComponentInChildren<UILabel>().text = "×" + data.Quantity;
    }

	void InteractedHandler(object sender, EventArgs e) {
        // Calls CallFadeouted directly instead of StartFadeoutAnimation, so the tween is not
        // awaited before NextBonus runs.
        this.CallFadeouted();
        this.Tile.InvalidateProperties();
	}

	public void Skip() {
        this.Interacted -= this.InteractedHandler;
    }
}
