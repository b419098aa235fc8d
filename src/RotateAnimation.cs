/*
 * Sets a transform's local rotation about one axis to the curve value at BaseAnimation's timer_
 * times param_move_. Awake binds update_delegate_ to the writer for axis_ and applies the
 * start_time angle. Update applies the current timer each frame, and setTimeAt, reset and resetEnd
 * apply a chosen time at once. Each writer replaces the whole rotation, so the other two axes are
 * reset to zero.
 */
using UnityEngine;

/////////////////////////////////////////////////////////
//
// 回転アニメーションクラス
//
/////////////////////////////////////////////////////////
public class RotateAnimation : BaseAnimation
{

    // 回転軸
    private enum Axis
    {
        X,
        Y,
        Z,
    };
    
    private delegate void UpdateDelegate(float in_param);
    private UpdateDelegate update_delegate_ = null;

    // 回転量
    [SerializeField] private float param_move_ = 1.0f;
    // 回転軸
    [SerializeField] private Axis axis_ = Axis.Z;

    /// <summary>
    /// 再生位置時間を設定
    /// </summary>
    public override void setTimeAt(float target_time)
    {
        base.setTimeAt(target_time);
        float param = this.getParam(target_time);
        this.update_delegate_(param);
    }

    /// <summary>
    /// プロパティを始まりの値にリセット
    /// </summary>
    public void reset()
    {
        // init can restart play through auto_play_, so the component is disabled right after it.
        this.init();
        // アニメーションをストップする
        this.enabled = false;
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
    /// 開始時処理
    /// </summary>
    protected override void Awake()
    {
        // base.Awake must run first, so init has cached transform_ before the start angle is
        // written.
        base.Awake();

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

        }
        float param = this.getParam(this.start_time);
        this.update_delegate_(param);
    }

    /// <summary>
    /// 更新
    /// </summary>
    protected override void Update()
    {
        base.Update();

        float param = this.getParam(this.timer_);
        this.update_delegate_(param);
    }

    /// <summary>
    /// 値を増減する
    /// </summary>
    private float getParam(float in_time)
    {
        // There is no start/end blend here. Example: curve 0.25 with param_move_ 360 gives 90.
        float ret = this.animation_.Evaluate(in_time) * this.param_move_;
        return ret;
    }

    private void _AxisX(float in_param)
    {
        // Quaternion.Euler takes its angles in degrees.
        this.transform_.localRotation = Quaternion.Euler(new Vector3(in_param, 0.0f, 0.0f)) ;
    }

    private void _AxisY(float in_param)
    {
        this.transform_.localRotation = Quaternion.Euler(new Vector3(0.0f, in_param, 0.0f));
    }

    private void _AxisZ(float in_param)
    {
        this.transform_.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, in_param));
    }
}
