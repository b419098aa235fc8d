/*
 * Drives the GameObject's local scale from a curve. Awake records the current scale and picks one
 * writer for the configured axis. Update, setTimeAt, reset and resetEnd then turn a time into a
 * scale value with getParam and pass it to that writer. The writer is chosen once in Awake, so
 * changing axis_ later has no effect.
 */
using UnityEngine;

public class ScaleAnimation : BaseAnimation 
{
	protected enum Axis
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

	//基準スケール
	private Vector3 base_scale = new Vector3();

	//---パラメータ
	//アニメーション開始時のscale値
	[SerializeField]
	protected float param_start_ = 1.0f;
	//アニメーション終了時のscale値
	[SerializeField]
	protected float param_end_ = 1.0f;

	//update_paramに指定する軸
	[SerializeField]
	protected Axis axis_ = Axis.XYZ;



	//===================
	//プロパティ
	//===================

	public float paramStart
	{
		set
		{
			param_start_ = value;
		}
		get {return param_start_;}
	}

	public float paramEnd
	{
		set
		{
			param_end_ = value;
		}
		get {return param_end_;}
	}



	//===================
	//メソッド
	//===================


	//時間指定での設定
	public override void setTimeAt(float target_time)
	{
		base.setTimeAt(target_time);

		//パラメータの更新
		float param = getParam(target_time);

		// update_delegate_ is only assigned in Awake, so this call, and reset and resetEnd through
		// it, need Awake to have run first.
		update_delegate_(param);
	}

	//---開始状態に戻す
	public void reset()
	{
		init();
		// Disabling stops Unity from calling Update, so the pose set below stays in place until
		// the component is enabled again.
		enabled = false;

		//最初の状態に
		setTimeAt(start_time);
	}

	//---endの状態に
	public void resetEnd()
	{
		init();
		enabled = false;

		//最後の状態に
		setTimeAt(end_time);
	}

	//---初期化
	protected override void Awake() 
	{
		base.Awake();

		//スケール保存
		base_scale = transform_.localScale;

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
	}

	//---更新
	protected override void Update()
	{
		base.Update();

		//パラメータの更新
		float param = getParam(timer_);

		update_delegate_(param);
	}
	


	//現在時刻からパラメータを取得
	private float getParam(float in_time)
	{
		// Gives param_start_ at a curve value of 0 and param_end_ at 1. For example, start 1, end
		// 2 and a curve value of 0.5 give 1 - 0.5 * (1 - 2) = 1.5; curve values outside 0..1 go
		// past either end.
		float param = param_start_ - animation_.Evaluate(in_time) * (param_start_ - param_end_);

		return param;
	}

	//---軸ごとのメソッド
	private void _AxisX(float in_param)
	{
		// Only the chosen axis changes; the other two keep the scale captured in Awake, and the
		// value is an absolute scale, not a multiple of it.
		transform_.localScale = new Vector3(in_param, base_scale.y, base_scale.z);
	}

	private void _AxisY(float in_param)
	{
		transform_.localScale = new Vector3(base_scale.x, in_param, base_scale.z);
	}

	private void _AxisZ(float in_param)
	{
		transform_.localScale = new Vector3(base_scale.x, base_scale.y, in_param);
	}

	private void _AxisXYZ(float in_param)
	{
		// All three axes take the same value, so the scale recorded in Awake is not used here.
		transform_.localScale = new Vector3(in_param, in_param, in_param);
	}

}
