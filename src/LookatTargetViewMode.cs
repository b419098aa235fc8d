/*
 * Drives an orbit camera rig from ViewController gestures. A one-finger drag sets target angles
 * for the root, a pinch sets a target z for the zoom axis, and a two-finger drag sets a target
 * rotation for the camera and raises a force event. Input handlers only change these targets;
 * LateUpdate then moves the transforms toward them each frame. Start subscribes the handlers
 * according to UseController, update_zoom_ and update_pan_, and picks up the button system that
 * can block drags.
 */
using UnityEngine;
using System;

public class LookatTargetViewMode : MonoBehaviour
{
    /// <summary>
    /// to_zoom_volume is the target local z of axis_; pinch input clamps it to [-ZoomFarMax,
    /// ZoomNearMax], but SetZoom does not.
    /// </summary>
    [Header("ズーム距離")]
    [SerializeField]
    private float to_zoom_volume;   //ズーム距離
    
    [Space(15)]
    [Header("Rootの回転にリミットを設けるかどうか")]
    [SerializeField]
    private bool limit_root_angle_;
    [Header("Rootの回転操作反転　X軸")]
    public bool drag_input_reverse_x_;
    [Header("Rootの回転操作反転　Y軸")]
    public bool drag_input_reverse_y_;

    [Space(15)]
    [SerializeField]
    private ViewController view_ctrl_; //コントロール
    [SerializeField]
    private Transform root_tf_;             //Rootのtransform
    [Space(15)]
    [SerializeField]
    protected Transform axis_;               //アキシス(ズーム用)
    [SerializeField]
    protected Transform camera_;             //カメラ(首振り用)

    private ButtonSystem button_system;

    /// <summary>
    /// While true, ViewOnDrag ignores input; it is set through AngleReset.
    /// </summary>
    private bool angle_lock_ = false;
    public float zoom_volume_
    {
        get { return to_zoom_volume; }
        set { to_zoom_volume = value; }
    }

    /// <summary>
    /// Target pitch (x) and yaw (y) of root_tf_ in degrees; yaw is not wrapped and can grow past
    /// 360 when no limit is set.
    /// </summary>
    [Space]
    [Header("Rootを軸としたカメラの角度")]
    [SerializeField]
    private Vector2 to_root_angle = Vector2.zero;

    [Header("カメラ首振りの角度")]
    [SerializeField]
    private Vector2 to_camera_angle = Vector2.zero;

    [Header("リミットを設けた場合の最大角度")]
    [SerializeField]
    private float root_angle_limit_ = 45f;

    public Vector2 root_angele_
    {
        get
        {
            return to_root_angle;
        }

        set
        {
            to_root_angle = value;
        }
    }

    public Vector2 camera_angle_
    {
        get
        {
            return to_camera_angle;
        }

        set
        {
            to_camera_angle = value;
        }
    }

    /// <summary>
    /// Rootの回転を直接指定
    /// </summary>
    /// <param name="x">x角度</param>
    /// <param name="y">y角度</param>
    public void SetRootAngele(float x, float y)
    {
        root_angele_ = new Vector2(x, y);

        // The target is written as well as the transform, because LateUpdate keeps easing the root
        // toward the target every frame.
        root_tf_.localRotation = Quaternion.Euler(x, y, 0f);
    }

    /// <summary>
    /// 視点カメラのズーム距離を直接セット
    /// </summary>
    /// <param name="zoom">ズーム距離</param>
    public void SetZoom(float zoom)
    {
        zoom_volume_ = zoom;
        // Only z changes, and the value is not clamped; UpdateZoom then holds the axis there
        // because the target matches.
        axis_.localPosition = new Vector3(axis_.localPosition.x, axis_.localPosition.y, zoom);
    }

    /// <summary>
    /// 視点カメラの視点移動を直接指定
    /// </summary>
    /// <param name="x">x方向移動</param>
    /// <param name="y">y方向移動</param>
    public void SetCameraAngele(float x,float y)
    {
        camera_angle_ = new Vector2(x, y);

        camera_.localRotation = Quaternion.Euler(x, y, 0);
    }

    /// <summary>
    /// 初期化
    /// </summary>
    void Start()
    {
        // Yaw is tracked in this float rather than read back from localEulerAngles, which Unity
        // reports in 0 to 360; reading it back would break easing toward yaw targets outside that
        // range.
        current_y_angle = root_tf_.localEulerAngles.y;

        if (UseController == true)
        {
            view_ctrl_.OnDragStart += ViewOnDragStart;
            view_ctrl_.OnDrag += ViewOnDrag;

            if (update_zoom_ == true)
            {
                view_ctrl_.OnPinchIO += ViewOnPinchIO;
            }
            // The zoom target is seeded from the axis's current z only inside this pan branch;
            // otherwise the serialized value is used.
            if(update_pan_ == true)
            {
                // ズーム距離を初期値に
                to_zoom_volume = axis_.localPosition.z;

                // イベント登録
                view_ctrl_.OnDoubleFinger += ViewOnDoubleFinger;
            }
        }

        if (GameSystem.instance != null)
        {
            button_system = GameSystem.instance.button_system;
        }
        
    }

    public event Action<Vector3> springManagerAddForce;

    /// <summary>
    /// LateUpdateを使用して毎フレーム回転を更新
    /// </summary>
    void LateUpdate()
    {
        // Root easing runs every frame; zoom and camera easing follow their enable flags.
        UpdateRootAngele();
        if (update_zoom_ == true)
            UpdateZoom();

        if (update_pan_ == true)
            CameraRotationUpdate();
    }

    [Header("Rootの最小仰角")]
    [SerializeField]
    private float xRotateMin = -30;            //最小仰角
    [Header("Rootの最大仰角")]
    [SerializeField]
    private float xRotateMax = 50;              //最大仰角

    [Header("ドラッグの値の係数")]
    [SerializeField]
    private float RotateRate = 0.2f;             //ドラッグの値の係数

    /// <summary>
    /// ドラッグのスタート位置を受け取る
    /// </summary>
    /// <param name="dragStartPosition">ドラッグスタートの位置</param>
    private void ViewOnDragStart(Vector2 dragStartPosition)
    {
        
    }

    /// <summary>
    /// 角度の制御をロックする
    /// </summary>
    /// <param name="angle_lock">trueでロック</param>
    public void AngleReset(bool angle_lock)
    {
        angle_lock_ = angle_lock;
        // Zeroing the targets makes the root ease back to pitch 0 and yaw 0, whether locking or
        // unlocking; an accumulated yaw such as 720 unwinds through two full turns.
        to_root_angle.y = 0;
        to_root_angle.x = 0;
    }

    //移動の更新（フレーム単位）
    private void UpdateRootAngele()
    {
        //Rootの角度計算
        rota_axis_to_x_speed = Mathf.Abs(Mathf.DeltaAngle(root_tf_.localEulerAngles.x, to_root_angle.x)) * config_speed;
        // Each frame covers config_speed of the remaining gap. With 0.5, a current value of 0 and
        // a target of 40, yaw goes 20, 30, 35 and so on, so motion slows near the target and
        // depends on frame rate.
        rota_axis_to_y_speed = Mathf.Abs(current_y_angle - to_root_angle.y) * config_speed;
        current_y_angle = Mathf.MoveTowards(current_y_angle, to_root_angle.y, rota_axis_to_y_speed);
        root_tf_.localEulerAngles = new Vector3(Mathf.MoveTowardsAngle(root_tf_.localEulerAngles.x, to_root_angle.x, rota_axis_to_x_speed), current_y_angle, 0);
    }

    /// <summary>
    /// ドラッグ量を受け取る
    /// </summary>
    /// <param name="deltaMovement">移動量</param>
    public void ViewOnDrag(Vector2 deltaMovement)
    {
        // Drags are dropped while a button system exists in a state other than Normal or All,
        // while the pointer is over UI, or while angles are locked.
        if (button_system != null && button_system.state != ButtonState.Normal && button_system.state != ButtonState.All)
        {
            return;
        }
        if (UICamera.isOverUI)
        {
            return;
        }
        if(angle_lock_ == true)
        {
            return;
        }

        deltaMovement *= screen_size_ratio;

        if (drag_input_reverse_x_)
        {
            deltaMovement.x = deltaMovement.x * -1;
        }
        if (drag_input_reverse_y_)
        {
            deltaMovement.y = deltaMovement.y * -1;
        }

        // Dragging up lowers the pitch target. With RotateRate 0.2, a y delta of 50 subtracts 10
        // degrees before the clamp to [xRotateMin, xRotateMax].
        to_root_angle.x = Mathf.Clamp(to_root_angle.x - deltaMovement.y * RotateRate, xRotateMin, xRotateMax);
        if (limit_root_angle_ == true)
        {
            to_root_angle.y = Mathf.Clamp(to_root_angle.y + deltaMovement.x * RotateRate, -root_angle_limit_, root_angle_limit_);
        }
        else
        {
            to_root_angle.y += deltaMovement.x * RotateRate;
        }
    }

    //ズームの更新
    private void UpdateZoom()
    {
        //ズーム角度計算
        Vector3 new_pos = axis_.localPosition;
        // This eases the axis's z toward to_zoom_volume, covering config_speed of the remaining
        // gap each frame, like the root easing.
        float spend = Mathf.Abs(to_zoom_volume - new_pos.z) * config_speed;
        new_pos.z = Mathf.MoveTowards(new_pos.z, to_zoom_volume, spend);
        axis_.localPosition = new_pos;
    }

    [Header("最大ズーム距離")]
    [SerializeField]
    private float ZoomFarMax = 20f;	//最大ズーム距離
    [Header("最小ズーム距離")]
    [SerializeField]
    private float ZoomNearMax = 5f;	//最小ズーム距離
    [SerializeField]
    private float config_speed = 0.5f;

    [Space(15)]
    [Header("ピンチによるズームを有効にするかどうか")]
    [SerializeField]
    private bool update_zoom_ = true;

    [SerializeField]
    private bool UseController = true;
    public float zoom_rate = 0.01f;
    private float screen_size_ratio = 1f;
    public void ViewOnPinchIO(float distance)
    {
        if (UICamera.isOverUI)
        {
            return;
        }

        distance *= screen_size_ratio;

        // Spreading the fingers gives a positive distance, so with zoom_rate 0.01 a spread of 100
        // raises the target by 1 before the clamp to [-20, 5] under the default limits.
        to_zoom_volume += distance * zoom_rate;

        to_zoom_volume = Mathf.Clamp(to_zoom_volume, -ZoomFarMax, ZoomNearMax);	//制限を設ける
    }

    [Space(15)]
    [Header("ダブルドラッグによるカメラのパンを有効にするかどうか")]
    [SerializeField]
    private bool update_pan_ = true;
    /// <summary>
    /// Per-frame step for the camera's easing; it is set once per two-finger drag event and not
    /// recomputed each frame.
    /// </summary>
    private Vector2 camera_angle_move_speed = Vector2.zero;
    [SerializeField]
    private Vector2 CameraEularMin = new Vector2(-6,-5);
    [SerializeField]
    private Vector2 CameraEularMax = new Vector2(6, 5);

    /// <summary>
    /// カメラ首振りの更新
    /// </summary>
    private void CameraRotationUpdate()
    {
        // Steps toward the target by the fixed speed from the last two-finger drag, so after a
        // gesture ends the camera turns at a constant rate until it arrives.
        camera_.localEulerAngles = new Vector3(
            Mathf.MoveTowardsAngle(camera_.localEulerAngles.x, to_camera_angle.x, camera_angle_move_speed.x),
            Mathf.MoveTowardsAngle(camera_.localEulerAngles.y, to_camera_angle.y, camera_angle_move_speed.y),
            0
        );
    }

    /// <summary>
    /// ダブルドラッグによる視点操作関数
    /// </summary>
    /// <param name="deltaMovement"></param>
    public void ViewOnDoubleFinger(Vector2 deltaMovement)
    {
        if (UICamera.isOverUI)
        {
            return;
        }

        deltaMovement *= screen_size_ratio;

        // Targets above 180 are shifted into -180..180 before clamping, so 355 reads as -5 rather
        // than being clamped to the maximum.
        if (to_camera_angle.x > 180)
        {
            to_camera_angle.x -= 360;
        }
        if (to_camera_angle.y > 180)
        {
            to_camera_angle.y -= 360;
        }
        to_camera_angle.x = Mathf.Clamp(to_camera_angle.x + (deltaMovement.y * MoveMaxRate),
            CameraEularMin.x, CameraEularMax.x);
        to_camera_angle.y = Mathf.Clamp(to_camera_angle.y - (deltaMovement.x * MoveMaxRate),
            CameraEularMin.y, CameraEularMax.y);

        // The step equals config_speed times the current gap: a camera pitch of 0 and a target of
        // 4 with 0.5 gives 2 degrees per frame.
        camera_angle_move_speed.x = Mathf.Abs(Mathf.DeltaAngle(camera_.localEulerAngles.x, to_camera_angle.x)) * config_speed;
        camera_angle_move_speed.y = Mathf.Abs(Mathf.DeltaAngle(camera_.localEulerAngles.y, to_camera_angle.y)) * config_speed;

        // 水平移動の力を与える
        if (springManagerAddForce != null)
        {
            Vector3 forceVec = Vector3.zero;

            // The horizontal drag is rotated by the root's world yaw. At yaw 90, an x drag of +10
            // gives a force of about (0, dy, -10) before scaling by rootMoveSpeed.
            float y_rota_rad = 0.01745329f /* <- Mathf.Deg2Rad */ * root_tf_.eulerAngles.y;
            forceVec.x = deltaMovement.x * Mathf.Cos(y_rota_rad);
            forceVec.z = -deltaMovement.x * Mathf.Sin(y_rota_rad);
            forceVec.y = deltaMovement.y;

            springManagerAddForce(forceVec * rootMoveSpeed);
        }
    }

    [Header("移動速度")]
    [SerializeField]
    private float MoveMaxRate = 0.7f;

    [SerializeField]
    private float rootMoveSpeed = 1;

    private float rota_axis_to_x_speed;
    private float rota_axis_to_y_speed;

    private float current_y_angle;

}
