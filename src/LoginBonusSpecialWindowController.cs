/*
 * Binds the special window to the chain controller base. It supplies the "NextBonus" state name
 * and the special login bonus list held in the game's data parameters.
 */
using System.Collections.Generic;
using WebClient.Struct;

/// <summary>
/// ログインボーナスの完了済み暦日までのログインボーナスを表示するシーンを
/// 制御する振る舞いを提供します。
/// </summary>
public sealed class LoginBonusSpecialWindowController : LoginBonusWindowChainControllerBase<LoginBonusSpecialWindow> {
    /// <summary>
    /// <see cref="LoginBonusSpecialWindowController"/>クラスの新しいインスタンスを
    /// 初期化します。
    /// </summary>
    public LoginBonusSpecialWindowController() : base("NextBonus") {
    }

    /// <summary>
    /// 表示するログインボーナスのリストを取得します。
    /// </summary>
    protected override IEnumerable<LoginbonusData> Source {
        get { return GameSystem.instance.data_system.data_param.LoginbonusSpecialDataList; }
    }
}
