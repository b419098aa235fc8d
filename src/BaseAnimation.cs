/*
 * Provides shared timing for curve-driven animations. It holds an AnimationCurve and a timer_
 * measured in curve time. Subclasses call base.Update and then read timer_. The clip runs from the
 * first key's time to the last. Each frame, timer_ moves by delta time × play_speed_ forward or ×
 * reverse_speed_ backward. Without reciprocal_, playback wraps around at the ends, or, with
 * auto_stop_, clamps and disables the component. With reciprocal_, the timer bounces off the end
 * and, on reaching 0, either stops or turns forward again. Awake calls init, which disables the
 * component and then restarts it through play when auto_play_ is set. isEnd reports the disabled
 * state, so a stop and a finish look alike to callers.
 */
using System;
using UnityEngine;

/////////////////////////////////////////////////////////
//
// Animation（AnimationCurve）基底クラス
//
/////////////////////////////////////////////////////////
public class BaseAnimation : MonoBehaviour, IAnimation
{
    // オブジェクトのトランスフォーム
    protected Transform transform_;
    // アニメーション用時間計測タイマー
    protected float timer_;
    // 時系列逆再生フラグ
    protected bool reverse_;

    // 往復アニメーション
    [SerializeField]
    protected bool reciprocal_ = false;

    // ONならtrue
    protected bool time_scale_ = true;

    // 進んでるか戻ってるか
    private bool moving_forward_ = true;


    // アニメーションカーブ
    [SerializeField]
    protected AnimationCurve animation_ = null;

    // アニメーションが終了した際に動作を止めるかどうか
    [SerializeField]
    protected bool auto_stop_ = false;

    // 開始時の時間をランダムにするか
    [SerializeField]
    protected bool random_start_ = false;

    // 再生速度
    [SerializeField]
    private float play_speed_ = 3;

    // 逆再生速度
    [SerializeField]
    private float reverse_speed_ = 3;

    // アニメーションが自動で再生するかどうか
    [SerializeField]
    protected bool auto_play_ = true;

    /// <summary>
    /// 順再生
    /// </summary>
    public virtual void play()
    {
        // Forward playback always begins at time 0 rather than at start_time.
        this.reverse_ = false;

        // Enabling the component is what lets Unity call Update and advance the timer.
        this.enabled = true;
        this.timer_ = 0;
        this.moving_forward_ = true;

        // random_start_ picks a start time in 0..1 of curve time. In reciprocal mode it also picks
        // a random direction, since the integer Random.Range(0, 2) returns 0 or 1.
        if (this.random_start_)
        {
            if (reciprocal_)
                this.moving_forward_ = UnityEngine.Random.Range(0, 2) == 0;

            this.timer_ = UnityEngine.Random.Range(0, 1.0f);
        }
    }

    /// <summary>
    /// 逆再生
    /// </summary>
    public virtual void reverse()
    {
        // reverse_ only matters for non-reciprocal playback. In reciprocal mode moving_forward_
        // alone sets the direction.
        this.reverse_ = true;

        this.enabled = true;
        // Starts from the last key. The curve needs at least one key, or this indexing throws.
        this.timer_ = this.animation_.keys[this.animation_.length - 1].time;
        this.moving_forward_ = false;
    }

    /// <summary>
    /// 再生位置時間を設定
    /// </summary>
    public virtual void setTimeAt(float target_time)
    {
        // Only moves the clock. Subclasses override it to also apply the curve value right away.
        this.timer_ = target_time;
    }

    /// <summary>
    /// 逆再生フラグをセットする
    /// </summary>
    public void invert(bool flag)
    {
        // Changes direction without touching timer_ or enabled, so playback carries on from its
        // current time.
        this.reverse_ = flag;
    }

    /// <summary>
    /// 再生が終了しているかどうか
    /// </summary>
    public virtual bool isEnd()
    {
        // True after auto_stop_ halts playback, and equally whenever init or a caller has disabled
        // the component.
        return !this.enabled;
    }

    /// <summary>
    /// 開始時処理
    /// </summary>
    protected virtual void Awake()
    {
        this.init();        
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void init()
    {
        // Cached for subclasses that move or rotate the transform.
        this.transform_ = this.transform;
        // Disabled first, so without auto_play_ nothing advances until play or reverse is called.
        this.enabled = false;

        if (this.auto_play_)
            this.play();
    }

    protected virtual void Update()
    {
        // With time scale off, the unscaled delta time is used, so playback continues at timeScale 0.
        float delta_time = !this.time_scale_ ? Time.unscaledDeltaTime : Time.deltaTime;

        // Read from the curve every frame, so replacing the curve at run time takes effect at
        // once.
        float endTime = this.animation_.keys[this.animation_.length - 1].time;
        
        if (!this.reciprocal_)
        {
            if (!this.reverse_)
            {
                // Example: play_speed_ 3 at 60 fps adds 0.05 per frame, so a curve ending at 1.0
                // takes 20 frames.
                this.timer_ += delta_time * this.play_speed_;

                if (this.auto_stop_)
                {
                    // The stop test uses <= and lands exactly on endTime. The looping branch uses
                    // <, so a timer exactly on endTime is drawn there once before it wraps.
                    if (endTime <= this.timer_)
                    {
                        this.timer_ = endTime;
                        this.enabled = false;
                    }
                }
                else
                {
                    // Wraps to 0 and drops any overshoot past endTime.
                    if (endTime < this.timer_)
                        this.timer_ = 0;
                }
            }
            else
            {
                this.timer_ -= delta_time * this.reverse_speed_;

                if (this.auto_stop_)
                {
                    if (this.timer_ <= 0)
                    {
                        this.timer_ = 0;
                        this.enabled = false;
                    }
                }
                else
                {
                    // Backward looping wraps to endTime.
                    if (this.timer_ < 0)
                        this.timer_ = endTime;
                }
            }
        }
        else
        {
            // auto_stop_ is checked only on the way back, so a reciprocal animation always
            // completes at least the forward leg and the return before it stops.
            if (this.moving_forward_)
            {
                this.timer_ += delta_time * this.play_speed_;

                if (endTime < this.timer_)
                {
                    this.timer_ = endTime;
                    this.moving_forward_ = false;
                }
            }
            else
            {
                this.timer_ -= delta_time * this.reverse_speed_;

                if (this.auto_stop_)
                {
                    if (this.timer_ <= 0)
                    {
                        this.timer_ = 0;
                        this.enabled = false;
                        // moving_forward_ is reset, so re-enabling the component resumes going
                        // forward.
                        this.moving_forward_ = true;
                    }
                }
                else
                {
                    if (this.timer_ < 0)
                    {
                        // Clamps to 0 and turns forward, so the timer never stays negative in this
                        // mode.
                        this.timer_ = 0;
                        this.moving_forward_ = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// タイムスケールが有効かどうかを設定する
    /// </summary>
    public bool time_scale
    {
        // Write-only. There is no getter.
        set { this.time_scale_ = value; }
    }

    /// <summary>
    /// タイマー
    /// </summary>
    public float timer
    {
        get { return this.timer_; }
    }

	/// <summary>
	/// アニメーションカーブを取得する
	/// </summary>
	protected AnimationCurve animation_curve
	{
		get { return this.animation_; }
	}
    
    /// <summary>
    /// 往復アニメーションするかどうかを取得・設定する
    /// </summary>
    public bool reciprocal
    {
        get { return this.reciprocal_; }
        set { this.reciprocal_ = value; }
    }

    /// <summary>
    /// 始まり時間を取得する
    /// </summary>
    public float start_time
    {
        // The first key's time. Throws when the curve has no keys.
        get { return this.animation_.keys[0].time; }
    }

    /// <summary>
    /// 終わり時間を取得する
    /// </summary>
    public float end_time
    {
        get { return this.animation_.keys[this.animation_.length - 1].time; }
    }

    /// <summary>
    /// 再生速度を取得する
    /// </summary>
    public float playSpeed
    {
        // Read on every Update, so a new speed applies from the next frame.
        get { return play_speed_; }
        set { play_speed_ = value; }
    }

    /// <summary>
    /// 逆再生速度を取得する
    /// </summary>
    public float reverseSpeed
    {
        get { return reverse_speed_; }
        set { reverse_speed_ = value; }
    }

}
