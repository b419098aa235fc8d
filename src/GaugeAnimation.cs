/*
 * Animates a UISprite's fillAmount from now to end, one equal step per frame, in a coroutine.
 * Callers set now, end and frame, call init to show the start and compute the step, and then call
 * play. stop cancels the coroutine and jumps the fill to end. The values are floats, so steps are
 * not rounded.
 */
using System.Collections;
using UnityEngine;

/////////////////////////////////////////////////////////
//
// ゲージアニメーションクラス
//
/////////////////////////////////////////////////////////
public class GaugeAnimation : MonoBehaviour
{
    private bool is_play_ = false;
    public bool is_play
    {
        get { return this.is_play_; }
    }

    [SerializeField]
    private UISprite sprite_ = null;
    private float now_ = 0;
    public float now
    {
        set { this.now_ = value; }
        get { return now_; }
    }

    private float end_ = 0;
    public float end
    {
        set { this.end_ = value; }
        get { return this.end_; }
    }

    private float frame_ = 0;
    public float frame
    {
        set { this.frame_ = value; }
        get { return this.frame_; }
    }

    private float speed_ = 0;

    private IEnumerator playEnumerator_ = null;

    private IEnumerator playCoroutine()
    {
        this.is_play_ = true;
        while (true)
        {
            this.now_ += this.speed_;
            // +方向に動いているとき
            if (this.speed_ > 0)
            {
                // 終了条件
                if (this.now_ > this.end_)
                {
                    // The test is strictly greater, so a step landing exactly on end is drawn by
                    // the shared write below, and the clamp happens on the next frame's overshoot.
                    this.now_ = this.end_;
                    this.sprite_.fillAmount = this.now_;
                    break;
                }
            }
            // -方向
            else
            {
                // 終了条件
                if (this.end_ >= this.now_)
                {
                    this.now_ = this.end_;
                    this.sprite_.fillAmount = this.now_;
                    break;
                }
            }

            this.sprite_.fillAmount = this.now_;
            yield return null;
        }
        this.is_play_ = false;
        yield return null;
    }

    public void init()
    {
        this.sprite_.fillAmount = this.now_;
        // Float division. Example: now 0, end 1, frame 20 gives 0.05 per frame. frame 0 gives an
        // infinite or NaN step instead of an exception.
        this.speed_ = (this.end_ - this.now_) / this.frame_;
    }

    /// <summary>
    /// 再生
    /// </summary>
    public void play()
    {
        // Stopping first keeps two coroutines from driving the fill. stop also briefly shows end.
        if (this.playEnumerator_ != null)
        {
            this.stop();
        }
        this.playEnumerator_ = this.playCoroutine();
        StartCoroutine(this.playEnumerator_);
    }

    /// <summary>
    /// ゲージアニメーションを中断する
    /// </summary>
    public void stop()
    {
        if (this.playEnumerator_ != null)
        {
            StopCoroutine(this.playEnumerator_);
            this.playEnumerator_ = null;
        }
        this.is_play_ = false;
        // Shows the end value, so stopping leaves the gauge showing its target.
        this.sprite_.fillAmount = this.end_;
    }
}
