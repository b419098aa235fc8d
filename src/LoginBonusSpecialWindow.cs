/// <summary>
/// ログインボーナスの達成済み暦日までの確認、および受け取ったログインボーナスの
/// 獲得演出を提供します。
/// </summary>
public sealed class LoginBonusSpecialWindow : LoginBonusWindowChainBase {
    /// <summary>
    /// <see cref="LoginBonusSpecialWindow"/>クラスの新しいインスタンスを
    /// 初期化します。
    /// </summary>
    public LoginBonusSpecialWindow() {
    }

    /// <summary>
    /// Reached after every special window has been interacted with; it asks the controller for the
    /// next bonus.
    /// </summary>
    protected override void CompletedAllInteraction() {
        this.GetComponent<LoginBonusSpecialWindowController>().NextBonus();
    }
}
