/*
 * Fades a UIWidget by rewriting only the alpha of its color, keeping red, green and blue.
 * BaseAnimation advances timer_ in its Update. This class's Update runs after that, maps the curve
 * value at timer_ to an alpha between param_start_ and param_end_ through getParam, and writes it.
 * play, reverse, Awake and setTimeAt write the alpha at once, so the widget is correct before the
 * next frame. reset and resetEnd stop the animation on the curve's first or last key.
 */
using UnityEngine;

/////////////////////////////////////////////////////////
//
// 透明度によるアニメーションクラス
//
/////////////////////////////////////////////////////////
public class AlphaAnimation : BaseAnimation
{
    // アニメーション対象
    [SerializeField] protected UIWidget sprite_ = null;

    // 始まりの値(0 ~ 1)
    [SerializeField] protected float param_start_ = 1.0f;

    // 終わりの値(0 ~ 1)
    [SerializeField] protected float param_end_ = 1.0f;

    /// <summary>
    /// Read-only access to the target. SetWidget is the only shown way to replace it after Awake.
    /// </summary>
    public UIWidget sprite
    {
        get { return this.sprite_; }
    }

    /// <summary>
    /// プロパティを設定
    /// </summary>
    public override void setTimeAt(float target_time)
    {
        base.setTimeAt(target_time);

        float param = this.getParam(target_time);
        this.sprite_.color = new Color(this.sprite_.color.r, this.sprite_.color.g, this.sprite_.color.b, param);
    }

    /// <summary>
    /// プロパティを始まりの値にリセット
    /// </summary>
    public void reset()
    {
        // init runs play when auto_play_ is set, which enables the component, so it is disabled
        // again right after.
        this.init();
        // アニメーションをストップする
        this.enabled = false;
        // setTimeAt both moves timer_ and writes the alpha for the first key's time.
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
        this.setTimeAt(this.end_time);
    }

    /// <summary>
    /// 再生開始
    /// </summary>
    public override void play()
    {
        // base.play may put timer_ at a random time when random_start_ is on, but the alpha shown
        // here is the start_time value until the next Update.
        base.play();
        float param = this.getParam(this.start_time);
        this.sprite_.color = new Color(this.sprite_.color.r, this.sprite_.color.g, this.sprite_.color.b, param);
    }

    /// <summary>
    /// 再生逆戻し
    /// </summary>
    public override void reverse()
    {
        // base.reverse puts timer_ on the last key, so the end alpha written here matches it.
        base.reverse();
        float param = this.getParam(this.end_time);
        this.sprite_.color = new Color(this.sprite_.color.r, this.sprite_.color.g, this.sprite_.color.b, param);
    }

    /// <summary>
    /// 開始時処理
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // When no widget is assigned in the Inspector, the one on this GameObject is used.
        if (this.sprite_ == null)
        {
            this.sprite_ = this.gameObject.GetComponent<UIWidget>();
        }
        float param = this.getParam(this.timer_);
        this.sprite_.color = new Color(this.sprite_.color.r, this.sprite_.color.g, this.sprite_.color.b, param);
    }

    /// <summary>
    /// 更新
    /// </summary>
    protected override void Update()
    {
        // Runs after base.Update, so the alpha reflects the timer already advanced this frame.
        // Unity calls it only while the component is enabled.
        base.Update();

        float param = this.getParam(this.timer_);
        this.sprite_.color = new Color(this.sprite_.color.r, this.sprite_.color.g, this.sprite_.color.b, param);
    }

    /// <summary>
    /// 値を増減する
    /// </summary>
    private float getParam(float in_time)
    {
        // A curve value of 0 gives param_start_ and 1 gives param_end_. Example: start 1, end 0.2,
        // curve 0.5 gives 1 - 0.5 × 0.8 = 0.6. Curve values outside 0..1 go past either end.
        float ret = this.param_start_ - this.animation_.Evaluate(in_time) * (this.param_start_ - this.param_end_) ;
        return ret;
    }

    /// <summary>
    /// The next Update or setTimeAt writes alpha to the new widget.
    /// </summary>
    public void SetWidget(UIWidget widget)
    {
        this.sprite_ = widget;
    }
}
