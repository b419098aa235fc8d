/*
 * Drives a camera rig from animator clips. PlayAnim swaps in a given controller or the shared one,
 * then rebinds and plays a named state. SetTargetControl or SetPositionRotate first place the rig
 * turned 180 degrees from a character or anchor. SetSelectCamera picks an all-party shot during
 * the player's kizuna fever, or a selection shot for the acting character in auto play. A one-shot
 * OnChanege callback fires and is cleared by Reset or by the next PlayAnim.
 */
using UnityEngine;

/// <summary>
/// Mayaで作ったカメラを使用するクラス
/// 
/// Mayaで作ったアニメーションの受け取り用
/// </summary>
public class MayaCamera : MonoBehaviour {

    /// <summary>
    /// 変換クラス
    /// </summary>
    [SerializeField]
    private MayaCameraConverter conv;

    /// <summary>
    /// Mayaからもらったカメラ
    /// </summary>
    public Camera mayacamera;

    [SerializeField]
    private BattleStateManager manage_;

    /// <summary>
    /// 共通animator
    /// </summary>
    [SerializeField]
    private RuntimeAnimatorController common_animator;

    /// <summary>
    /// animator
    /// </summary>
    [SerializeField]
    private Animator animator;
    public Animator MayaAnimator {
        get {
            return animator;
        }
    }

    /// <summary>
    /// ラッチ
    /// </summary>
    [SerializeField]
    private AnimationLatch latch_;

    /// <summary>
    /// シェイク
    /// </summary>
    [SerializeField]
    private ObjectShaker shaker_;
    public ObjectShaker Shaker {
        get {
            return shaker_;
        }
    }

    //待機のフラグ
    private bool isWait;
    public bool Wait {
        get {
            return isWait;
        }
    }

    //待機時間
    private float waitTime;

    //影響を及ぼすfovオフセット
    public float FovOffSet {
        set {
            // This is write-only; the converter multiplies the camera's field of view by this
            // value in its LateUpdate, and PlayAnim resets it to 1.0.
            conv.off_set_magnification = value;
        }
    }

    //キャッシュしたTransform
    private Transform cacheed_transform_;

    //カメラを使えるようにするクラス
    public ViewController view_ctrl;

    void Awake() {
        cacheed_transform_ = transform;
    }

    /// <summary>
    /// カメラのアニメーションの残り時間
    /// </summary>
    /// <returns></returns>
    public float GetCameraAnimTime( bool timeLeft = true ) {
        float animTime=1.0f;
        AnimatorStateInfo asi = animator.GetCurrentAnimatorStateInfo( 0 );
        animTime= asi.length;
        if( timeLeft ) {
            // The remaining time is length × (1 − normalizedTime); for example, a 2 s state at
            // normalizedTime 0.25 leaves 1.5 s.
            animTime -= asi.length * asi.normalizedTime;
        }
        return animTime;
    }

    /// <summary>
    /// カメラのアニメーションの残り時間
    /// </summary>
    /// <returns></returns>
    public float GetCameraAnimTime( string stateName , bool timeLeft = true ) {
        float animTime = 1.0f;
        AnimatorStateInfo asi = animator.GetCurrentAnimatorStateInfo( 0 );
        // If layer 0 is not in stateName, the placeholder 1.0 is returned instead of a measured
        // time.
        if( asi.IsName( stateName ) ) {
            animTime = asi.length;
            if( timeLeft ) {
                animTime -= asi.length * asi.normalizedTime;
            }
        }
        return animTime;
    }

    //毎フレームの更新
    void LateUpdate() {
        if( isWait ) {
            // isWait clears on the frame after the countdown reaches zero, and the timer keeps
            // decreasing, so it ends below zero.
            if( waitTime <= 0.0f ) {
                isWait = false;
            }
            waitTime -= Time.deltaTime;
        }
    }

    //待機の開始
    public void WaitStart( float wait_time ) {
        isWait = true;
        // This only extends the wait: WaitStart(1) followed by WaitStart(0.5) still waits about 1
        // s. Because the timer ends below zero, any positive value restarts it.
        if( waitTime < wait_time ) {
            waitTime = wait_time;
        }
    }

    /// <summary>
    /// 
    /// animationが終わった際の処理
    /// 
    /// カメラをデフォルトにする.
    /// </summary>
    public event System.Action OnChanege = null;
    public void Reset() {
        // The callback is cleared after it runs, so each subscriber fires once per animation.
        if( OnChanege != null ) {
            OnChanege();
            OnChanege = null;
        }
    }

    /// <summary>
    /// fordカメラの複雑な処理を簡略化する関数
    /// 
    /// 絆ゲージにより、カメラを切り分ける
    /// </summary>
    public void SetSelectCamera() {
        // Nothing happens unless auto play or fever is on. Fever is checked first, so during fever
        // the slot-based shot is never used.
        if( manage_.play_auto ||
            manage_.battle_main.ui_control.kizuna_gauge_controller.GetFeverFlag( KizunaGaugeTarget.kPLAYER ) ) {
            if( manage_.battle_main.ui_control.kizuna_gauge_controller.GetFeverFlag( KizunaGaugeTarget.kPLAYER ) ) {
                SetSelectCameraAll();
            }
            else {
                Reset();
                manage_.action_chara_.BattleMotion.AngleReset();
                SetTargetControl( manage_.action_chara_ );
                // player_number 0, 1 and 2 each pick their own Btselect state; any other number
                // falls back to Btselect_F.
                switch( manage_.action_chara_.player_number ) {
                case 0:
                    PlayAnim( "Btselect_L" );
                    break;
                case 1:
                    PlayAnim( "Btselect_C" );
                    break;
                case 2:
                    PlayAnim( "Btselect_R" );
                    break;
                default:
                    PlayAnim( "Btselect_F" );
                    break;
                }
                if( GameSystem.instance.data_system.battle_data_system.wave_type == BattleDataSystem.WaveType.Boss ) {
                    // This is set after PlayAnim, because PlayAnim resets the offset to 1.0.
                    this.FovOffSet = 1.5f;
                }
            }
        }

    }
    /// <summary>
    /// fordカメラの複雑な処理を簡略化する関数
    /// 全体ボイス用
    /// </summary>
    public void SetSelectCameraAll() {
        Reset();
        // The anchor's angles are negated, and then SetPositionRotate subtracts 180 from y; for
        // example, an anchor at y 30 gives a rig y of -210.
        SetPositionRotate( manage_.battle_main.model_root.GetModelAnchors( false ).position , -manage_.battle_main.model_root.GetModelAnchors( false ).eulerAngles );
        string anim_name = manage_.battle_main.battle_system_control.skill_camera_controller.GetCameraAnimationName();
        PlayAnim( anim_name );
    }

    //animation再生
    public void PlayAnim( string AnimationName, RuntimeAnimatorController animator_ctrl = null) {

        FovOffSet = 1.0f;
        //前のアニメーションが無理やり切れた場合の救済
        if( OnChanege != null ) {
            OnChanege();
            OnChanege = null;
        }

        // Unlatching stops AnimationLatch from overwriting the rotation that the new clip
        // animates.
        latch_.is_latch = false;

        //カメラ動作用のアニメーターがあれば、それを使用する.
        if ( animator_ctrl != null ) {
            if ( animator.runtimeAnimatorController != animator_ctrl ) {
                animator.runtimeAnimatorController = animator_ctrl;
            }
        }
        else {
            animator.runtimeAnimatorController = common_animator;
        }
        this.mayacamera.enabled = true;
        this.animator.Rebind();
        this.animator.enabled = true;
        this.animator.Play(AnimationName);
    }

    //ターゲットコントロールから初期位置設定
    public void SetTargetControl(CharacterControl target) {
        cacheed_transform_.localScale = target.ctrlTransform.localScale;
        cacheed_transform_.position = target.model_root_.position;
        Vector3 euler = target.ctrlTransform.eulerAngles;
        // Only y is turned 180 degrees, facing the rig back at the character; x and z copy the
        // character's rotation.
        euler.y = target.ctrlTransform.eulerAngles.y - 180f;
        cacheed_transform_.eulerAngles = euler;
    }

    //場所と回転の設定
    public void SetPositionRotate(Vector3 position, Vector3 rotation) {
        cacheed_transform_.localScale = Vector3.one;
        rotation.y = rotation.y - 180f;
        cacheed_transform_.position = position;
        cacheed_transform_.eulerAngles = rotation;
    }

    //位置設定
    public void SetPosition(Vector3 position) {
        cacheed_transform_.position = position;
    }
}
