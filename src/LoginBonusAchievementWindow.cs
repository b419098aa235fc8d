/// <summary>
/// ログインボーナスの達成済み暦日までの確認、および受け取ったログインボーナスの
/// 獲得演出を提供します。
/// </summary>
public sealed class LoginBonusAchievementWindow : LoginBonusWindowChainBase {
    /// <summary>
    /// <see cref="LoginBonusAchievementWindow"/>クラスの新しいインスタンスを
    /// 初期化します。
    /// </summary>
    public LoginBonusAchievementWindow() {
    }

    /// <summary>
    /// Reached after every window in the chain has been interacted with; it moves on to the next
    /// bonus.
    /// </summary>
    protected override void CompletedAllInteraction() {
        this.GetComponent<LoginBonusAchievementWindowController>().NextBonus();
    }
}
