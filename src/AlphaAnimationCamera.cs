/*
 * Animates a camera's background as a gray level. The same curve-mapped value goes to red, green
 * and blue, and alpha stays fixed at 1. BaseAnimation's Update advances timer_ before this class
 * reads it. play, reverse, Awake and setTimeAt write the color immediately, and reset and resetEnd
 * stop on the curve's first or last key.
 */
using UnityEngine;

/////////////////////////////////////////////////////////
//
// 透明度によるカメラのアニメーションクラス
//
/////////////////////////////////////////////////////////
public class AlphaAnimationCamera : BaseAnimation
{
    // アニメーション対象
    [SerializeField]
    protected Camera camera_ = null;

    // 始まりの値(0 ~ 1)
    [SerializeField]
    protected float param_start_ = 1.0f;

    // 終わりの値(0 ~ 1)
    [SerializeField]
    protected float param_end_ = 1.0f;

    /// <summary>
    /// プロパティを設定
    /// </summary>
    public override void setTimeAt(float target_time)
    {
        base.setTimeAt(target_time);

        // 値を変更
        float param = this.getParam(target_time);

        // Example: param 0.25 gives Color(0.25, 0.25, 0.25, 1), a dark gray. The value is passed
        // on as is, without clamping.
        this.camera_.backgroundColor = new Color(param, param, param, 1.0f);
    }

    /// <summary>
    /// プロパティを始まりの値にリセット
    /// </summary>
    public void reset()
    {
        // init may restart playback through auto_play_, so the component is disabled right after
        // it.
        this.init();
        // アニメーションをストップする
        this.enabled = false;

        // 始まりの値に変更
        this.setTimeAt(this.start_time);
    }

    /// <summary>
    /// プロパティを終わりの値にリセット
    /// </summary>
    public void resetEnd()
    {
        this.init();
        // アニメーションをストップする
        this.enabled = false;

        // 終わりの値に変更
        this.setTimeAt(this.end_time);
    }

    /// <summary>
    /// 再生開始
    /// </summary>
    public override void play()
    {
        base.play();

        // 開始地点のパラメータを取得する
        float param = this.getParam(this.start_time);

        // 値を変更
        this.camera_.backgroundColor = new Color(param, param, param, 1.0f);
    }

    /// <summary>
    /// 再生逆戻し
    /// </summary>
    public override void reverse()
    {
        base.reverse();

        // 終了地点のパラメータを取得する
        float param = this.getParam(this.end_time);

        // 値を変更
        this.camera_.backgroundColor = new Color(param, param, param, 1.0f);
    }

    /// <summary>
    /// 開始時処理
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        if (this.camera_ == null)
        {
            // Falls back to the Camera on this GameObject when none is assigned.
            this.camera_ = this.gameObject.GetComponent<Camera>();
        }

        // 値を変更
        float param = this.getParam(this.timer_);
        this.camera_.backgroundColor = new Color(param, param, param, 1.0f);
    }

    /// <summary>
    /// 更新
    /// </summary>
    protected override void Update()
    {
        // base.Update advances timer_ first, so the color follows this frame's time.
        base.Update();

        // 値を変更
        float param = this.getParam(this.timer_);
        this.camera_.backgroundColor = new Color(param, param, param, 1.0f);
    }

    /// <summary>
    /// 値を増減する
    /// </summary>
    private float getParam(float in_time)
    {
        // Example: start 0, end 1 and curve 0.3 give 0 - 0.3 × (0 - 1) = 0.3.
        float ret = this.param_start_ - this.animation_.Evaluate(in_time) * (this.param_start_ - this.param_end_);
        return ret;
    }
}
