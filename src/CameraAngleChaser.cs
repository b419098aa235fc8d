using UnityEngine;

/// <summary>
/// アンカーに指定されたオブジェクトをカメラの方向に向けるクラス
/// 
/// アタッチ先が進んでいる方向とは逆にして
/// アタッチされているオブジェクトは進んでいるほうをに向けるように指定。
/// （ロケット効果用）
/// </summary>
public class CameraAngleChaser : MonoBehaviour {

    /// <summary>
    /// 向ける先のオブジェクト.
    /// </summary>
    private Transform	camera_transform_;

    /// <summary>
    /// 向けられるオブジェクトのトランスフォーム
    /// 
    /// 常にアタッチされているオブジェクトを基準にする.
    /// </summary>
    private Transform	anchor_object_transform;

    /// <summary>
    /// エフェクトの親のトランスフォーム.
    /// </summary>
    [SerializeField]
    public Transform effect_parent;

	// Use this for initialization
	void Start () {

        this.anchor_object_transform = this.transform;
	}

    /// <summary>
    /// 向けるターゲットの設定.
    /// </summary>
    /// <param name="target">Target.</param>
    public void SetTargetTansform( Transform target )
    {
        camera_transform_ = target;
    }

	// Update is called once per frame
	void Update () {

        // Does nothing until SetTargetTansform has given a target.
        if( this.camera_transform_ == null ){
            return;
        }

        // 向きを変更する.
        anchor_object_transform.LookAt(this.camera_transform_);

        // ローカルのx軸とz軸の回転をリセットする.
        Vector3 e = anchor_object_transform.localEulerAngles;
        e.x = 0f;
        e.z = 0f;
        anchor_object_transform.localEulerAngles = e;
	}
}
