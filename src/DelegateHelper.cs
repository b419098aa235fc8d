using System;

/// <summary>
/// メソッドの表現を操作するためのユーティリティ・クラスです。
/// </summary>
public static class DelegateHelper {
    /// <summary>
    /// 何もしない<see cref="EventHandler"/>を表します。
    /// </summary>
    public readonly static EventHandler EmptyHandler = (_, __) => { };

    /// <summary>
    /// 中身が空なメソッドを表します。
    /// </summary>
    public readonly static Action Empty = () => { };

    /// <summary>
    /// 受け取った<see cref="Func{T, TResult}"/>の値を製造する
    /// <see cref="Func{T, TResult}"/>を返すファクトリ・メソッドを返します。
    /// </summary>
    /// <typeparam name="T1">
    /// 返り値として生成される<see cref="Func{T, TResult}"/>の
    /// 実行時に使用される引数。
    /// </typeparam>
    /// <typeparam name="T2">
    /// 生成される<see cref="Func{T, TResult}"/>の実行時に使用される引数。
    /// </typeparam>
    /// <typeparam name="TResult">
    /// 生成された<see cref="Func{T, TResult}"/>の戻り値。
    /// </typeparam>
    /// <param name='func'>
    /// 大本となる<see cref="Func{T, TResult}"/>。
    /// </param>
    public static Func<T1, Func<T2, TResult>> Curry<T1, T2, TResult>(Func<T1, T2, TResult> func) {
        // Fixes the first argument: Curry(f)(a)(b) equals f(a, b).
        return a => b => func(a, b);
    }
}
