/*
 * Fades a UILabel's alpha along a curve between param_start_ and param_end_, leaving red, green
 * and blue unchanged. Awake, Update, setTimeAt, play and reverse each get an alpha from getParam.
 * They then rebuild the label color from its current RGB plus that alpha.
 */
using UnityEngine;

public class UILabelAlphaAnimation : BaseAnimation 
{
	[SerializeField]
	protected UILabel label_;

	[SerializeField]
	protected float param_start_ = 1.0f;	// アニメーション開始時のalpha値
	[SerializeField]
	protected float param_end_ = 1.0f;		// アニメーション終了時のalpha値



	//===================
	//メソッド
	//===================

	//時間指定での設定
	public override void setTimeAt(float target_time)
	{
		base.setTimeAt(target_time);

		//パラメータの更新
		float param = getParam(target_time);

		// The color is rebuilt from its own current channels, so only alpha changes.
		label_.color = new Color(label_.color.r, label_.color.g, label_.color.b, param);
	}

	//---開始状態に戻す
	public void reset()
	{
		init();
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

	//---再生開始
	public override void play()
	{
		// After starting playback, the start alpha is shown at once rather than at the next
		// Update.
		base.play();
		
		//パラメータの更新
		float param = getParam(start_time);

		//最初の状態に
		label_.color = new Color(label_.color.r, label_.color.g, label_.color.b, param);
	}

	//---逆再生
	public override void reverse()
	{
		// Reverse playback begins from the end alpha, so that value is applied right away.
		base.reverse();

		//パラメータの更新
		float param = getParam(end_time);

		//最後の状態に
		label_.color = new Color(label_.color.r, label_.color.g, label_.color.b, param);
	}

	//---初期化
	protected override void Awake() 
	{
		base.Awake();

		//UILabelが登録されていないなら取得する
		if(label_ == null)
		{
			// Uses the UILabel on the same GameObject when none is assigned in the inspector.
			label_ = gameObject.GetComponent<UILabel>();
		}
		
		//現在のタイマーの状態に
		float param = getParam(timer_);
		label_.color = new Color(label_.color.r, label_.color.g, label_.color.b, param);
	}

	//---更新
	protected override void Update()
	{
		base.Update();

		//パラメータの更新
		float param = getParam(timer_);

		label_.color = new Color(label_.color.r, label_.color.g, label_.color.b, param);
	}



	//現在時刻からパラメータを取得
	private float getParam(float in_time)
	{
		// A curve value of 0 gives param_start_ and 1 gives param_end_. For example, fading 1 to 0
		// at a curve value of 0.25 gives alpha 0.75.
		float param = param_start_ - animation_.Evaluate(in_time) * (param_start_ - param_end_);

		return param;
	}

}
