using System;

using WebClient.Struct;

/// <summary>
/// ログインボーナス系のウィンドウに描画する文字列の値を表します。
/// </summary>
public sealed class LoginBonusData {
    /// <summary>
    /// ログインボーナスの取得状況を表します。
    /// </summary>
    public enum ClearState {
        /// <summary>
        /// この設定を渡された振る舞いが制御するゲームオブジェクトは
        /// これをもとに取得状況を付加する描画は行われません。
        /// </summary>
        None,

        /// <summary>
        /// 当日の暦日に対応したログインボーナスであることを表します。
        /// </summary>
        Clear,

        /// <summary>
        /// 取得済みの暦日に対応したログインボーナスであることを表します。
        /// </summary>
        AlreadyCleared,
    }

    /// <summary>
    /// <see cref="LoginBonusData"/>クラスの新しいインスタンスを
    /// 既定の値で初期化します。
    /// </summary>
    public LoginBonusData() {
        this.Days = 1;
        this.Quantity = 1;
        this.Cleared = ClearState.None;
    }

    /// <summary>
    /// ログインボーナスの暦日を表します。
    /// </summary>
    public int Days {
        get; set;
    }

    /// <summary>
    /// ログインボーナスの取得量を表します。
    /// </summary>
    public int Quantity {
        get; set;
    }

    /// <summary>
    /// ログインボーナスの取得状況を表します。
    /// </summary>
    public ClearState Cleared {
        get; set;
    }

    /// <summary>
    /// ログインボーナスとして付与したオブジェクトの名称を表すために使用する
    /// オブジェクトのマスタ主キーを表します。
    /// </summary>
    public int IconMasterId {
        get; set;
    }

    /// <summary>
    /// 取得したログインボーナスの情報を<see cref="LoginBonusData"/>オブジェクトに変換します。
    /// </summary>
    /// <param name='item'>
    /// ログインボーナス。
    /// </param>
    /// <exception cref="ArgumentNullException">
    /// 無効なログインボーナスデータ。
    /// </exception>
    public static LoginBonusData Import(LoginbonusItem item, bool enableAnimation = true) {
        if (item == null) {
            throw new ArgumentNullException("item");
        }

        // int.MinValue is never equal to and always below item.day, so the tile ends up
        // AlreadyCleared and never Clear.
        var day = enableAnimation ? item.day : int.MinValue;

        return LoginBonusData.Import(day, item);
    }

    /// <summary>
    /// 取得したログインボーナスの情報を<see cref="LoginBonusData"/>オブジェクトに変換します。
    /// </summary>
    /// <param name="currentDay">今日の日付を表します。</param>
    /// <param name='item'>
    /// 取得したログインボーナスのデータ。
    /// </param>
    /// <exception cref="ArgumentNullException">
    /// 無効なログインボーナスデータ。
    /// </exception>
    public static LoginBonusData Import(int currentDay, LoginbonusItem item) {
        if (item == null) {
            throw new ArgumentNullException("item");
        }

        // Example with currentDay 3: day 3 is Clear, day 2 is AlreadyCleared, and day 5 is None.
        var defaultState = currentDay <= item.day ? ClearState.None : ClearState.AlreadyCleared;

        return new LoginBonusData {
            Days = item.day,
            IconMasterId = item.item_id,
            Quantity = item.cnt,
            Cleared = currentDay == item.day ? ClearState.Clear : defaultState
        };
    }

    /// <summary>
    /// 現在の設定を適用します。
    /// </summary>
    /// <param name='tile'>
    /// ログインボーナスウィンドウのタイル。
    /// </param>
    /// <exception cref="ArgumentNullException">
    /// 受け取った<see cref="LoginBonusTileBase"/>が<see langword="null"/>のとき。
    /// </exception>
    public void Deploy(LoginBonusTileBase tile) {
        if (tile == null) {
            // The exception names "item" even though the parameter is tile.
            throw new ArgumentNullException("item");
        }

        // Days, quantity and state apply only to a LoginBonusTile; other tile kinds receive only
        // the icon.
        var compl = tile as LoginBonusTile;
        if (compl != null) {
            compl.Days = this.Days;
            compl.Quantity = this.Quantity;
            compl.Cleared = this.Cleared;
        }

        tile.IconMasterId = this.IconMasterId;
        tile.InvalidateProperties();
    }
}
