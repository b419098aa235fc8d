/*
 * Counts an integer shown on a UILabel from now toward end in equal whole steps, one step per
 * frame, each formatted with format. Callers set now, end and frame, call init to show the start
 * value and compute the step, and then call play to run the coroutine. stop cancels it and shows
 * end. play stops any earlier coroutine first, so only one counts at a time.
 */
using System.Collections;
using UnityEngine;

public class CountAnimation : MonoBehaviour
{
    private bool is_play_ = false;
    public bool is_play
    {
        get { return this.is_play_; }
    }

    [SerializeField]
    private UILabel label_ = null;
    private int now_ = 0;
    public int now
    {
        set { this.now_ = value; }
        get { return now_; }
    }

    private int end_ = 0;
    public int end
    {
        set { this.end_ = value; }
        get { return this.end_; }
    }

    private int frame_ = 0;
    public int frame
    {
        set { this.frame_ = value; }
        get { return this.frame_; }
    }

    private int speed_ = 0;

    private IEnumerator playEnumerator_ = null;

    private string format_ = string.Empty;
    public string format
    {
        get { return this.format_; }
        set { this.format_ = value; }
    }

    private IEnumerator playCoroutine()
    {
        this.is_play_ = true;
        while (true)
        {
            // With speed_ 0 the else branch ends on the first step, at end, whichever way the
            // count runs.
            this.now_ += this.speed_;
            // +方向に動いているとき
            if (this.speed_ > 0)
            {
                // 終了条件
                if (this.now_ >= this.end_)
                {
                    this.now_ = this.end_;
                    this.label_.text = this.now_.ToString(format_);
                    break;
                }
            }
            // -方向
            else
            {
                // 終了条件
                if (this.end_ >= this.now_ || this.speed_ == 0)
                {
                    // Clamping to end also absorbs the overshoot left by truncated steps.
                    this.now_ = this.end_;
                    this.label_.text = this.now_.ToString(format_);
                    break;
                }
            }
            this.label_.text = this.now_.ToString(format_);
            yield return null;
        }
        // Cleared here only when the count finishes. stop clears it itself when cancelling.
        this.is_play_ = false;
        yield return null;
    }

    public void init()
    {
        this.label_.text = this.now_.ToString(format_);
        // Integer division truncates toward zero. Example: now 0, end 100, frame 30 gives step 3,
        // which reaches 99 after 33 frames and clamps to 100 on the 34th. frame 0 throws
        // DivideByZeroException.
        this.speed_ = (this.end_ - this.now_) / this.frame_;
    }

    /// <summary>
    /// 再生
    /// </summary>
    public void play()
    {
        // Stopping first keeps two coroutines from writing the label. stop also briefly shows end.
        if (this.playEnumerator_ != null)
        {
            this.stop();
        }
        this.playEnumerator_ = this.playCoroutine();
        StartCoroutine(this.playEnumerator_);
    }

    public void stop()
    {
        if (this.playEnumerator_ != null)
        {
            StopCoroutine(this.playEnumerator_);
            this.playEnumerator_ = null;
        }
        this.is_play_ = false;
        // Cancelling mid-count jumps the label straight to the final value.
        this.label_.text = this.end_.ToString(format_);
    }
}
