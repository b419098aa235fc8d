/*
 * Builds random LoginbonusData for development. CreateCompletedData makes one to four windows of
 * one to six items, and CreateMonthlyData makes one seven-item window titled with the current
 * month. Both go through CreateSingleWindowData, which draws item ids from a fixed list and counts
 * from 1 to 2047.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WebClient.Struct;

/// <summary>
/// ログインボーナスの開発用のダミーデータを作成するヘルパークラスです。
/// </summary>
public static class LoginBonusDummyDataGenerator {
    /// <summary>
    /// A single shared instance, so every call draws from the same sequence instead of reseeding.
    /// </summary>
    static readonly Random random = new Random ();

    /// <summary>
    /// ランダムなログインボーナスの完了済み一覧データを作成します。
    /// </summary>
    /// <returns>
    /// ログインボーナスのリスト。
    /// </returns>
    public static List<LoginbonusData> CreateCompletedData (string type)
    {
        var title = string.Format("(ダミー){0}ログインボーナス", type ?? string.Empty);
        // Next(1, 5) gives 1 to 4 windows. Each title gets its index appended, and each window
        // gets Next(1, 7), that is 1 to 6, items.
        var windows = Enumerable.Range(1, random.Next(1, 5))
            .Select(i => new Pair<int, string>(i, string.Format("{0}{1}", title, i)))
            .Select(a => LoginBonusDummyDataGenerator.CreateSingleWindowData(a.Item2, random.Next(1, 7)));

        return windows.ToList();
    }

    /// <summary>
    /// ランダムな有効期限7日間のログインボーナスの情報を引き渡します。
    /// </summary>
    /// <returns>
    /// 有効期限7日間のログインボーナス。
    /// </returns>
    public static LoginbonusData CreateMonthlyData() {
        var title = string.Format("{0}月のログインボーナス", DateTime.Now.Month);

        return LoginBonusDummyDataGenerator.CreateSingleWindowData(title, 7);
    }

    /// <summary>
    /// ランダムな情報でログインボーナスを可視化する１ウィンドウ分のログインボーナスのデータを
    /// 作成して引き渡します。
    /// </summary>
    /// <returns>
    /// ログインボーナスの情報。
    /// </returns>
    /// <param name='title'>
    /// ウィンドウに設定するタイトルを表します。
    /// </param>
    /// <param name='quantity'>
    /// タイル表示する項目数を表します。
    /// </param>
    static LoginbonusData CreateSingleWindowData(string title, int quantity) {
        var masters = new[] { 71501030, 71502020, 71503020 };
        Func<int> master = () => masters[random.Next(masters.Length)];
        // Quantities range from 1 to 2047, since the upper bound of Next is exclusive.
        Func<int> qt = () => random.Next(1, 2048);

        // get_day is Next(1, quantity), so it never reaches the last day: 1 to 6 for seven items,
        // and always 1 when quantity is 1.
        return new LoginbonusData {
            loginbonus_name = title ?? string.Empty,
            get_day = random.Next(1, quantity),
            items = Enumerable.Range(1, quantity)
                .Select(d => new LoginbonusItem {
                day = d, cnt = qt(), item_id = master()
            }).ToList()
        };
    }
}
