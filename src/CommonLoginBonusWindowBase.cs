/*
 * Base for login bonus windows that lay out LoginBonusData tiles: it records whether the window
 * has been interacted with, reports when its fade-out finishes, and can fake an interaction after
 * a delay. A tap or the timer raises Interacted, which sets AlreadyInteracted and cancels any
 * pending timer. StartFadeoutAnimation then either raises Fadeouted at once or after the optional
 * TweenAlpha plays in reverse. CommitProperties pushes Title into the label before the tiling base
 * deploys its tiles.
 */
using System;

using UnityEngine;

/// <summary>
/// ログインボーナスウィンドウの一般的な振る舞いと内容を提供します。
/// </summary>
public abstract class CommonLoginBonusWindowBase : TilingComponentBase<LoginBonusData> {
    [SerializeField]
    private UILabel titleComponent;
    [SerializeField]
    private TweenAlpha fadeComponent;

    /// <summary>
    /// <see cref="CommonLoginBonusWindowBase"/>
    /// クラスの新しいインスタンスを初期化します。
    /// </summary>
    protected CommonLoginBonusWindowBase() {
        // Subscribed in the constructor so Interacted always has a handler. That lets Interaction
        // invoke it without a null check, and AlreadyInteracted turns true on the first
        // interaction, whether it came from a tap or the timeout.
        this.Interacted += (_, __) => this.AlreadyInteracted = true;
    }

    /// <summary>
    /// <see cref="GameObject"/>がタッチされたときに発生します。
    /// </summary>
    public event EventHandler Interacted;

    /// <summary>
    /// このウィンドウが退避するアニメーションが完了したときに発生します。
    /// </summary>
    public event EventHandler Fadeouted = DelegateHelper.EmptyHandler;

    /// <summary>
    /// このウィンドウのタイトルを表します。
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    /// 受け取った暦日のログインタイルをクリック済みであれば
    /// <see langword="true"/>、そうでなければ<see langword="false"/>を表します。
    /// </summary>
    public bool AlreadyInteracted {
        get; private set;
    }

    /// <summary>
    /// Subclasses may replace the tween after deployment. When it is null, StartFadeoutAnimation
    /// reports completion immediately.
    /// </summary>
    protected TweenAlpha FadeComponent {
        get { return this.fadeComponent; }
        set { this.fadeComponent = value; }
    }

    /// <summary>
    /// <see cref="CommonLoginBonusWindowBase.Interacted"/>イベントを発生させます。
    /// </summary>
    public void Interaction() {
        this.Interacted(this, EventArgs.Empty);
    }

    /// <summary>
    /// 退避アニメーションを開始します。
    /// </summary>
    public virtual void StartFadeoutAnimation() {
        // With no tween there is nothing to wait for, so Fadeouted is raised here and the method
        // returns.
        if (this.FadeComponent == null) {
            this.Fadeouted(this, EventArgs.Empty);
            return;
        }

        // The finish callback is registered before the tween is played so completion is observed.
        // Reverse play runs the alpha tween backwards to hide the window.
        this.FadeComponent.AddOnFinished(() => this.Fadeouted(this, EventArgs.Empty));
        this.FadeComponent.PlayReverse();
    }

    /// <summary>
    /// <see cref="CommonLoginBonusWindowBase.Fadeouted"/>イベントを発生させます。
    /// </summary>
    public virtual void CallFadeouted() {
        this.Fadeouted(this, EventArgs.Empty);
    }

    /// <summary>
    /// 最終的に<see cref="CommonLoginBonusWindowBase.Interaction()"/>を呼び出す
    /// タイマーを稼働させます。
    /// </summary>
    /// <param name='expires'>
    /// タイマーの満了秒数。
    /// </param>
    public void StartInteractionTimeout(float expires) {
        // The coroutine waits `expires` seconds before calling Interaction, so it cannot finish
        // before the handler below is attached.
        var timeout = this.StartCoroutine(this.InteractionTimeoutCoroutine(expires));
        EventHandler interruptTimeout = null;
        // Stops the timer if an interaction arrives first, so a tap followed by the timeout does
        // not raise Interacted twice. The handler detaches itself, so it runs once and also cleans
        // up when the timer's own Interaction fires it.
        interruptTimeout = (_, __) => {
            this.Interacted -= interruptTimeout;
            this.StopCoroutine(timeout);
        };

        this.Interacted += interruptTimeout;
    }

    /// <summary>
    /// このウィンドウにプロパティをデプロイします。
    /// </summary>
    protected override void CommitProperties() {
        if (this.titleComponent != null) {
            // A null Title is shown as an empty label rather than left at its previous text.
            this.titleComponent.text = this.Title ?? string.Empty;
        }

        base.CommitProperties();
    }

    /// <summary>
    /// 受け取った秒数を過ぎたとき、<see cref="CommonLoginBonusWindowBase.Interaction()"/>を
    /// 呼び出します。
    /// </summary>
    /// <param name='expires'>
    /// 秒数。
    /// </param>
    System.Collections.IEnumerator InteractionTimeoutCoroutine(float expires) {
        yield return new WaitForSeconds(expires);
        this.Interaction();
    }
}
