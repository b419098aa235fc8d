using UnityEngine;

/// <summary>
/// カメラのとんでもない計算をしてくる変換クラス.
/// 
/// 現在は固定数値で計算している.
/// </summary>
public class MayaCameraConverter : MonoBehaviour{


/// <summary>
/// マヤカメラ管理対象となるカメラ.
/// </summary>
	[SerializeField]
	private Camera mayaCamera;

	[SerializeField]
	private Animator animator;

/// <summary>
/// ベースのモニター比. 
/// 普通の解像度の1.6固定.
/// </summary>
	private float base_monitor_ratio;

/// <summary>
/// 実装先の端末の実測値.
/// </summary>
	private float monitor_ratio;
	
	public float Far = 50.0f;

	/// <summary>
	/// オフセット画素に対しての倍率.
	/// </summary>
	public float off_set_magnification = 1.0f;
	
	// Use this for initialization
	void Start () {

		this.base_monitor_ratio = 1.6f;

        // The aspect ratio is measured only once, at Start.
        this.monitor_ratio = (float)Screen.width / (float)Screen.height;
	}
	
	// Update is called once per frame
	void LateUpdate () {

		if ( this.mayaCamera != null && animator.isActiveAndEnabled ) {

		// The far plane is only capped, never raised.
		if( this.mayaCamera.farClipPlane>Far)
		{
			this.mayaCamera.farClipPlane = Far;
		}
		this.mayaCamera.nearClipPlane = 0.01F;

		// fovの調整.
		this.mayaCamera.fieldOfView *= ( this.base_monitor_ratio / this.monitor_ratio );
		this.mayaCamera.fieldOfView *= off_set_magnification;
	}
	}

}
