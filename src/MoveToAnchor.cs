using System.Collections;
using UnityEngine;

/// <summary>
/// 画面のアンカーまで移動して戻る (the chain bonus reward flying to its place)
/// </summary>
public class MoveToAnchor : MonoBehaviour
{
	[SerializeField]
	Anchor	anchor_		= Anchor.TopRight;	//!< 移動先
	[SerializeField]
	float	move_time_	= 0.5f;				//!< 移動の秒数

	public BattleUIControl ui_control_;		//!< アンカーを持つUI

	Vector3 start_position_;
	bool has_start_ = false;

	public bool is_move { get; private set; }

	public void Play()
	{
		if( !has_start_ )
		{
			start_position_ = transform.position;
			has_start_ = true;
		}
		StopAllCoroutines();
		StartCoroutine( Move( ui_control_.GetAnchor( anchor_ ) ) );
	}

	/// <summary> 移動前の位置に戻す </summary>
	public void Reset()
	{
		StopAllCoroutines();
		is_move = false;
		if( has_start_ )
		{
			transform.position = start_position_;
		}
	}

	IEnumerator Move( Transform target )
	{
		is_move = true;
		Vector3 start = transform.position;
		float time = 0.0f;
		while( time < move_time_ )
		{
			time += Time.deltaTime;
			transform.position = Vector3.Lerp( start, target.position, Mathf.Clamp01( time / move_time_ ) );
			yield return null;
		}
		transform.position = target.position;
		is_move = false;
	}
}
