/*
 * Moves the GameObject's local position by a curve-driven offset from a base position captured in
 * Awake. getParam scales the curve value by param_move_. The writer chosen in Awake for the
 * configured axis adds that offset to base_trans_, and Awake, Update, reset and resetEnd all go
 * through this path.
 */
using UnityEngine;

public class TransAnimation : BaseAnimation 
{
	private enum Axis
	{
		X,
		Y,
		Z,
		XYZ,
	};



	//===================
	//フィールド
	//===================

	//デリゲート宣言
	private delegate void UpdateDelegate(float in_param);

	//参照デリゲート
	private UpdateDelegate update_delegate_;

	//アニメーション時の座標移動
	private Vector3 base_trans_ = new Vector3();

	//---パラメータ
	//アニメーション時の移動量
	[SerializeField]
	private float param_move_ = 1.0f;

	//update_paramに指定する軸
	[SerializeField]
	private Axis axis_ = Axis.XYZ;



	//===================
	//プロパティ
	//===================

	public Vector3 base_trans
	{
		// Setting this moves the origin that the offset is added to; the change shows at the next
		// write.
		set
		{
			base_trans_ = value;
		}
		get {return base_trans_;}
	}

	public float param_move
	{
		set
		{
			param_move_ = value;
		}
		get {return param_move_;}
	}



	//===================
	//メソッド
	//===================

	//---開始状態に戻す
	public void reset()
	{
		init();
		enabled = false;

		//最初の状態に
		timer_ = start_time;
		// The timer and pose are set directly here rather than through setTimeAt, so both match
		// the start of the animation while the component is disabled.
		float param = getParam(start_time);

		update_delegate_(param);
	}

	//---endの状態に
	public void resetEnd()
	{
		init();
		enabled = false;

		//最後の状態に
		timer_ = end_time;
		float param = getParam(end_time);

		update_delegate_(param);
	}

	//---初期化
	protected override void Awake() 
	{
		base.Awake();

		//座標保存
		base_trans_ = transform_.localPosition;

		//軸の設定
		switch(axis_)
		{
		case Axis.X:
			update_delegate_ = _AxisX;
			break;
		case Axis.Y:
			update_delegate_ = _AxisY;
			break;
		case Axis.Z:
			update_delegate_ = _AxisZ;
			break;
		case Axis.XYZ:
			update_delegate_ = _AxisXYZ;
			break;
		}

		//値を1フレーム目に初期化
		float param = getParam(start_time);
		// Applies the start-time offset at once, so the object is at its start position before the
		// first Update.
		update_delegate_(param);
	}

	//---更新
	protected override void Update()
	{
		base.Update();

		//パラメータの更新
		float param = getParam(timer_);

		update_delegate_(param);
	}



	private float getParam(float in_time)
	{
		// This is an offset, not a position. With param_move_ 2 and a curve value of 0.25, the
		// chosen axis ends 0.5 from base_trans_.
		float param = animation_.Evaluate(in_time) * param_move_;

		return param;
	}

	//---軸ごとのメソッド
	private void _AxisX(float in_param)
	{
		transform_.localPosition = new Vector3(base_trans_.x + in_param, base_trans_.y, base_trans_.z);
	}

	private void _AxisY(float in_param)
	{
		transform_.localPosition = new Vector3(base_trans_.x, base_trans_.y + in_param, base_trans_.z);
	}

	private void _AxisZ(float in_param)
	{
		transform_.localPosition = new Vector3(base_trans_.x, base_trans_.y, base_trans_.z + in_param);
	}

	private void _AxisXYZ(float in_param)
	{
		// The same offset is added to all three axes, so the object moves along the diagonal.
		transform_.localPosition = new Vector3(base_trans_.x + in_param, base_trans_.y + in_param, base_trans_.z + in_param);
	}

}
