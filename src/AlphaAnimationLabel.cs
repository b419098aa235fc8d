/*
 * Fades a UILabel by rewriting its color each frame with an alpha taken from the curve at
 * BaseAnimation's timer_. ExternalizedUILabel targets get white with that alpha. Other labels keep
 * their own red, green and blue. Awake finds the label and applies the starting alpha, Update
 * follows the timer, and reset stops on the curve's first key. set_col carries the last computed
 * color between these steps. SetColor skips the write when there is no label.
 */
using UnityEngine;

/////////////////////////////////////////////////////////
//
// 透明度によるラベルのアニメーションクラス
//
/////////////////////////////////////////////////////////
public class AlphaAnimationLabel : BaseAnimation
{
    // アニメーション対象
    [SerializeField] protected UILabel label_ = null;
    /// <summary>
    /// Stays Color.clear until a label is found. With no label, SetColor ignores it anyway.
    /// </summary>
    private Color set_col = Color.clear;

    // 始まりの値(0 ~ 1)
    [SerializeField] protected float param_start_ = 1.0f;

    // 終わりの値(0 ~ 1)
    [SerializeField] protected float param_end_ = 1.0f;

    /// <summary>
    /// プロパティを始まりの値にリセット
    /// </summary>
    public void reset()
    {
        this.init();
        // アニメーションをストップする
        this.enabled = false;

        // 時間を設定
        this.timer_ = this.start_time;
        // timer_ is set directly, because this class does not override setTimeAt to apply a color.
        float param = this.getParam(this.start_time);
        if (this.label_ is ExternalizedUILabel)
        {
            // Any tint an ExternalizedUILabel had is replaced by white.
            Color color = Color.white;
            color.a = param;
            this.SetColor(color);
        }
        else if (this.label_ != null)
        {
            this.SetColor(new Color(this.label_.color.r, this.label_.color.g, this.label_.color.b, param));
        }
    }

    /// <summary>
    /// 開始時処理
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        // timer_ is whatever base.Awake left: 0 or a random value after auto-play, or unchanged
        // when auto_play_ is off.
        float param = this.getParam(this.timer_);
        if (this.label_ == null)
        {
            this.label_ = this.gameObject.GetComponent<UILabel>();
        }
        if (this.label_ != null)
        {
            if (this.label_ is ExternalizedUILabel)
            {
                // When no label is assigned, the label on this object is used; an assigned
                // label is kept as it is.
                this.label_ = this.label_ as ExternalizedUILabel;
                // Color is a struct, so changing set_col's alpha on the next line alters only this
                // field.
                this.set_col = Color.white;
                this.set_col.a = param;
            }
            else
            {
                this.set_col = new Color(this.label_.color.r, this.label_.color.g, this.label_.color.b, param);
            }
        }
        this.SetColor(this.set_col);
    }

    /// <summary>
    /// 更新
    /// </summary>
    protected override void Update()
    {
        base.Update();

        float param = this.getParam(this.timer_);
        if (this.label_ != null)
        {
            if (this.label_ is ExternalizedUILabel)
            {
                this.set_col = Color.white;
                this.set_col.a = param;
            }
            else
            {
                this.set_col = new Color(this.label_.color.r, this.label_.color.g, this.label_.color.b, param);
            }
        }
        // With no label, set_col keeps its old value and SetColor does nothing.
        this.SetColor(this.set_col);
    }

    /// <summary>
    /// 値を増減する
    /// </summary>
    private float getParam(float in_time)
    {
        // Curve 0 maps to param_start_ and 1 to param_end_. Example: start 1, end 0, curve 0.25
        // gives 0.75.
        float ret = this.param_start_ - this.animation_.Evaluate(in_time) * (this.param_start_ - this.param_end_);
        return ret;
    }

    /// <summary>
    /// ラベルの色を変更する
    /// </summary>
    /// <param name="col">色コード</param>
    private void SetColor(Color col)
    {
        // Guards every color write against a missing label.
        if (this.label_ != null)
        {
            this.label_.color = col;
        }
    }
}
