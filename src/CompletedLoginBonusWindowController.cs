/// <summary>
/// ログインボーナスの完了済み暦日までのログインボーナスを表示するシーンを
/// 制御する振る舞いを提供します。
/// </summary>
public sealed class CompletedLoginBonusWindowController : MenuPrefabBase {
    public void NextBonus() {
        // Requests the "NextBonus" state, the same name the chain controllers use.
        this.NextState("NextBonus");
    }
}
