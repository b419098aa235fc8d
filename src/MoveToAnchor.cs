using UnityEngine;

/// <summary>
/// 画面のアンカーまで移動して戻る (the chain bonus reward flying to its place)
/// </summary>
public class MoveToAnchor : MoveToTransform
{
	[SerializeField]
	Anchor	anchor_		= Anchor.TopRight;	//!< 移動先

	public BattleUIControl ui_control_;		//!< アンカーを持つUI

	Vector3 start_position_;
	bool has_start_ = false;

	public bool is_move
	{
		get { return is_moving; }
	}

	public void Play()
	{
		if( !has_start_ )
		{
			start_position_ = transform.position;
			has_start_ = true;
		}
		SetTarget( ui_control_.GetAnchor( anchor_ ) );
	}

	/// <summary> 移動前の位置に戻す </summary>
	public void Reset()
	{
		Stop();
		if( has_start_ )
		{
			transform.position = start_position_;
		}
	}
}
