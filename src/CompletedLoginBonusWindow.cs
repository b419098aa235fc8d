/*
 * Window listing up to seven login bonus tiles with a label for the achieved day count. A four
 * second timeout can stand in for the player's tap. Days starts at 1 until data is deployed.
 */
using UnityEngine;

/// <summary>
/// ログインボーナスの達成済み暦日までの確認、および受け取ったログインボーナスの
/// 獲得演出を提供します。
/// </summary>
public sealed class CompletedLoginBonusWindow :
    CommonLoginBonusWindowBaseWithGotAnimation {
    const float INTERACTION_EXPIRES = 4;
    const int DAYS_MAX = 99;
    /// <summary>
    /// Returned as MaxQuantity to the tiling base.
    /// </summary>
    const int TILE_MAX_QUANTITY = 7;

    [SerializeField]
    private UILabel daysComponent;

    /// <summary>
    /// <see cref="CompletedLoginBonusWindow"/>クラスの新しいインスタンスを
    /// 初期化します。
    /// </summary>
    public CompletedLoginBonusWindow() {
        this.Days = 1;
    }

    /// <summary>
    /// ログインボーナスの達成済み暦日数を表します。
    /// </summary>
    public int Days { get; set; }

    /// <summary>
    /// 既定の秒数後に<see cref="CommonLoginBonusWindowBase.Interaction()"/>を
    /// 呼び出すタイマーを稼働させます。
    /// </summary>
    public void StartInteractionTimeout() {
        this.StartInteractionTimeout(expires: CompletedLoginBonusWindow.INTERACTION_EXPIRES);
    }

    /// <summary>
    /// ログインボーナスの定義数を表す1以上の値を含む何かを表します。
    /// </summary>
    protected override int MaxQuantity {
        get { return CompletedLoginBonusWindow.TILE_MAX_QUANTITY; }
    }

    /// <summary>
    /// ウィンドウにあるプロパティをデプロイします。
    /// </summary>
    protected override void CommitProperties() {
        // The day label is clamped to 0..99, so Days 120 shows "99日目" and -3 shows "0日目".
        // daysComponent is dereferenced without a null check, unlike the title label in the base.
        this.daysComponent.text = string.Format("{0}日目", MathHelper.Clamp(this.Days, 0, CompletedLoginBonusWindow.DAYS_MAX));

        base.CommitProperties();
    }
}
