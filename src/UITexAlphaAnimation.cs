/*
 * Fades a UITexture's alpha along a curve between param_start_ and param_end_ while its red, green
 * and blue stay as they are. Awake, Update, setTimeAt, play and reverse each take an alpha from
 * getParam. They then assign a color made of the texture's current RGB and that alpha.
 */
using UnityEngine;

public class UITexAlphaAnimation : BaseAnimation 
{
	[SerializeField]
	protected UITexture texture_;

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

		// Reading back the current RGB keeps any tint set elsewhere and changes only alpha.
		texture_.color = new Color(texture_.color.r, texture_.color.g, texture_.color.b, param);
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
		// The start alpha is applied as soon as playback begins, not at the next Update.
		base.play();
		
		//パラメータの更新
		float param = getParam(start_time);

		//最初の状態に
		texture_.color = new Color(texture_.color.r, texture_.color.g, texture_.color.b, param);
	}

	//---逆再生
	public override void reverse()
	{
		// Reverse playback begins at the end alpha, which is shown immediately.
		base.reverse();

		//パラメータの更新
		float param = getParam(end_time);

		//最後の状態に
		texture_.color = new Color(texture_.color.r, texture_.color.g, texture_.color.b, param);
	}

	//---初期化
	protected override void Awake() 
	{
		base.Awake();

		//UITextureが登録されていないなら取得する
		if(texture_ == null)
		{
			// Uses the UITexture on the same GameObject when none is assigned in the inspector.
			texture_ = gameObject.GetComponent<UITexture>();
		}
		
		//現在のタイマーの状態に
		float param = getParam(timer_);
		texture_.color = new Color(texture_.color.r, texture_.color.g, texture_.color.b, param);
	}

	//---更新
	protected override void Update()
	{
		base.Update();

		//パラメータの更新
		float param = getParam(timer_);

		texture_.color = new Color(texture_.color.r, texture_.color.g, texture_.color.b, param);
	}



	//現在時刻からパラメータを取得
	private float getParam(float in_time)
	{
		// A curve value of 0 gives param_start_ and 1 gives param_end_. For example, from 1 to 0.5
		// at a curve value of 0.5, the alpha is 0.75.
		float param = param_start_ - animation_.Evaluate(in_time) * (param_start_ - param_end_);

		return param;
	}

}
