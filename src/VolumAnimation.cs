/*
 * Tweens a plain float instead of a component property. getParam interpolates between param_start_
 * and param_end_, and _TweenVlue stores the result for vol_param and passes it to OnTween. Update
 * also runs EndCallback once after the component has been disabled.
 */
using UnityEngine;
using System;

public class VolumAnimation : BaseAnimation 
{
	//デリゲート宣言
	private delegate void UpdateDelegate(float in_param);
	public Action EndCallback;
	public Action<float> OnTween;

	//参照デリゲート
	private UpdateDelegate update_delegate_;

	//現在の値
	private float in_param_ = 0.0f;


	//---パラメータ
	//開始時の値
	[SerializeField]
	public float param_start_ = 1.0f;

	//終了時の値
	[SerializeField]
	public float param_end_ = 1.0f;


	//===================
	//プロパティ
	//===================


	public float vol_param
	{
		get{
			return in_param_;
		}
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

		//更新メソッドの設定
		update_delegate_ = _TweenVlue;
		// vol_param reports the start value before any update, but OnTween is not called here.
		in_param_ = param_start_;
	}

	//---更新
	protected override void Update()
	{
		base.Update();

		//パラメータの更新
		float param = getParam(timer_);
		update_delegate_(param);

		// This is checked after the value is applied, so OnTween sees the final value before
		// EndCallback runs.
		if(enabled == false)
		{
			if(EndCallback != null)
			{
				EndCallback();
				// Clearing the callback makes it run once per registration; a new run needs it
				// assigned again.
				EndCallback = null;
			}
		}
	}
	


	//現在時刻からパラメータを取得
	private float getParam(float in_time)
	{
		float param = param_start_ - animation_.Evaluate(in_time) * (param_start_ - param_end_);

		return param;
	}

	//---値の更新メソッド
	private void _TweenVlue(float in_param)
	{
		in_param_ = in_param;
		if (OnTween != null)
		{
			OnTween(in_param);
		}
	}

}
