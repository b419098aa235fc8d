using System;
using System.Collections.Generic;
using System.Linq;

using WebClient.Struct;

/// <summary>
/// ログインボーナス系のウィンドウに入るデータのリストと、
/// ウィンドウのタイトルが含まれます。
/// </summary>
public sealed class CompletedLoginBonusData {
    /// <summary>
    /// <see cref="CompletedLoginBonusData"/>クラスの新しいインスタンスを
    /// 初期化します。
    /// </summary>
    public CompletedLoginBonusData() {
    }

    /// <summary>
    /// ウィンドウに表示する<see cref="LoginBonusData"/>のシーケンスを表します。
    /// </summary>
    public IEnumerable<LoginBonusData> Source {
        get; set;
    }

    /// <summary>
    /// この達成ウィンドウに設定するタイトルを表します。
    /// </summary>
    public string Title {
        get; set;
    }

    /// <summary>
    /// 現在進行中のログインボーナスの暦日数を表します。
    /// </summary>
    public int Days {
        get; set;
    }

    /// <summary>
    /// 取得したログインボーナスの情報を<see cref="CompletedLoginBonusData"/>オブジェクトに変換します。
    /// </summary>
    /// <param name='data'>
    /// ログインボーナスデータ。
    /// </param>
    public static CompletedLoginBonusData Import(LoginbonusData data) {
        // Binds the current day first, so each item becomes a tile whose cleared state is relative
        // to get_day.
        var makeTile = DelegateHelper.Curry<int, LoginbonusItem, LoginBonusData>(LoginBonusData.Import)(data.get_day);

        return new CompletedLoginBonusData {
            Days = data.get_day,
            Title = data.loginbonus_name,
            Source = data.items.Select(makeTile),
        };
    }

    /// <summary>
    /// 現在の設定をウィンドウに反映させます。
    /// </summary>
    /// <param name='window'>
    /// タイルを設置するウィンドウ。
    /// </param>
    /// <exception cref='ArgumentNullException'>
    /// 受け取ったウィンドウが<see langword="null"/>だったとき。
    /// </exception>
    public void Deploy(CompletedLoginBonusWindow window) {
        if (window == null) {
            throw new ArgumentNullException("window");
        }

        window.Days = this.Days;
        window.Title = this.Title;
        // Each Deploy produces a fresh array, so later changes to the window's Source do not
        // affect this object.
        window.Source = this.Source.ToArray();
        window.InvalidateProperties();
    }
}
