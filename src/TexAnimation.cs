/*
 * Flips a UISprite through a list of sprite names as a curve advances. getParam maps the curve
 * value at a given time to a list index, and Awake, Update and reset write the name at that index
 * to the sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class TexAnimation : BaseAnimation 
{
	//画像情報
	private int sprite_id_;

	[SerializeField]
	private UISprite sprite_;
	[SerializeField]
	private List<string> sprite_name_ = new List<string>();



	//===================
	//メソッド
	//===================

	//---開始状態に戻す
	public void reset()
	{
		init();
		enabled = false;

		// The timer is set directly and the first frame is shown by hand, since this class has no
		// setTimeAt of its own.
		timer_ = start_time;

		//先頭スプライトに設定
		int param = getParam(start_time);
		sprite_.spriteName = sprite_name_[param];
	}

	//---再生開始
	public override void play()
	{
		base.play ();

		//先頭から
		sprite_id_ = 0;
	}

	//---逆再生
	public override void reverse()
	{
		base.reverse ();

		//末尾から
		sprite_id_ = sprite_name_.Count - 1;
	}

	//---初期化
	protected override void Awake() 
	{
		base.Awake();

		//UISpriteが登録されていないなら取得する
		if(sprite_ == null)
		{
			// Falls back to a UISprite on the same GameObject when none is assigned in the
			// inspector.
			sprite_ = gameObject.GetComponent<UISprite>();
		}

		//現在のタイマーに設定
		int param = getParam(timer_);
		sprite_.spriteName = sprite_name_[param];
	}

	//---更新
	protected override void Update()
	{
		base.Update();

		//タイマーに設定
		int param = getParam(timer_);
		sprite_.spriteName = sprite_name_[param];
	}



	private int getParam(float in_time)
	{
		//現在のタイマーから何コマ目か計算
		float param = animation_.Evaluate(in_time);
		// Splits 0..1 into Count equal slots and truncates. With 4 names, a curve value of 0.6
		// gives 0.6 / 0.25 = 2.4, so index 2, and 1.0 gives 4, which is clamped to 3. Every path
		// indexes the list, so it must hold at least one name.
		sprite_id_ = (int)(param / (1.0f / sprite_name_.Count));

		//計算誤差の防止補正
		if(sprite_id_ < 0)
		{
			sprite_id_ = 0;
		}
		else if(sprite_id_ > sprite_name_.Count - 1)
		{
			sprite_id_ = sprite_name_.Count - 1;
		}

		return sprite_id_;
	}

}
