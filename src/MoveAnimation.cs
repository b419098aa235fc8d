/*
 * Moves a transform along one axis, or sets all three at once, using the curve value at
 * BaseAnimation's timer_. That value is blended between param_start_ and param_end_ and scaled by
 * ratio. Awake records base_position and binds update_delegate_ to the writer for axis_. Each
 * single-axis writer sets only its component and keeps the others from base_position. The value is
 * an absolute coordinate, not an offset. setTimeAt, reset and resetEnd place the transform at
 * once, and BasePositionReset re-reads the current position into base_position.
 */
using UnityEngine;

/////////////////////////////////////////////////////////
//
// 移動アニメーションクラス
//
/////////////////////////////////////////////////////////
public class MoveAnimation : BaseAnimation
{
    // アニメーションの移動方向
    protected enum Axis
    {
        X,
        Y,
        Z,
        XYZ,
    };

    private delegate void UpdateDelegate(float in_param);
    private UpdateDelegate update_delegate_ = null;

    protected Vector3 base_position = Vector3.zero;
    // 始まりの値(0 ~ 1)
    [SerializeField] protected float param_start_ = 1.0f;
    // 移動距離
    [SerializeField] protected float ratio = 1.0f;
    // 終わりの値(0 ~ 1)
    [SerializeField] protected float param_end_ = 1.0f;
    // 移動方向
    [SerializeField] protected Axis axis_ = Axis.XYZ;

    /// <summary>
    /// 再生位置時間を設定
    /// </summary>
    public override void setTimeAt(float target_time)
    {
        base.setTimeAt(target_time);
        // 位置を変更
        float param = this.getParam(target_time);
        // Example: start 0, end 1, curve 0.5 and ratio 4 give 0.5 × 4 = 2 on the chosen axis.
        this.update_delegate_(param * this.ratio);
    }

    /// <summary>
    /// プロパティを始まりの値にリセット
    /// </summary>
    public void reset()
    {
        // init can restart play through auto_play_, so the component is disabled afterwards.
        this.init();
        // アニメーションをストップする
        this.enabled = false;
        this.setTimeAt(this.start_time);
    }

    public void BasePositionReset()
    {
        // Later writes take their non-animated components from this newly captured position.
        this.base_position = this.transform_.localPosition;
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
    /// 開始時処理
    /// </summary>
    protected override void Awake()
    {
        // base.Awake runs init, which sets transform_, so it must come before transform_ is read
        // here.
        base.Awake();

        this.base_position = this.transform_.localPosition;
        // axis_ is read only here. Changing it later does not rebind the delegate.
        switch (this.axis_)
        {
        // X軸
        case Axis.X:
            this.update_delegate_ = this._AxisX;
            break;

        // Y軸
        case Axis.Y:
            this.update_delegate_ = this._AxisY;
            break;

        // Z軸
        case Axis.Z:
            this.update_delegate_ = this._AxisZ;
            break;

        // XYZ軸
        case Axis.XYZ:
            this.update_delegate_ = this._AxisXYZ;
            break;
        }
        // Applies the start_time position even when auto-play with random_start_ left timer_
        // elsewhere. Update corrects it on the next frame.
        float param = this.getParam(this.start_time);
        this.update_delegate_(param * this.ratio);

    }

    /// <summary>
    /// 更新
    /// </summary>
    protected override void Update()
    {
        base.Update();

        float param = this.getParam(this.timer_);
        this.update_delegate_(param * this.ratio);
    }

    /// <summary>
    /// 値を増減する
    /// </summary>
    private float getParam(float in_time)
    {
        float ret = this.param_start_ - this.animation_.Evaluate(in_time) * (this.param_start_ - this.param_end_) ;
        return ret;
    }

    private void _AxisX(float in_param)
    {
        this.transform_.localPosition = new Vector3(in_param, this.base_position.y, this.base_position.z);
    }

    private void _AxisY(float in_param)
    {
        this.transform_.localPosition = new Vector3(this.base_position.x, in_param, this.base_position.z);
    }

    private void _AxisZ(float in_param)
    {
        this.transform_.localPosition = new Vector3(this.base_position.x, this.base_position.y, in_param);
    }

    private void _AxisXYZ(float in_param)
    {
        // All three coordinates take the same value, so base_position plays no part in this mode.
        this.transform_.localPosition = new Vector3(in_param, in_param, in_param);
    }
}
