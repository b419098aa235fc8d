/*
 * Move animation for menus. play and reverse wait wait_time seconds in a coroutine, then run the
 * base move. isEnd stays false until that wait ends and the component is disabled. SetParam sets
 * the start, the end and the axis; SetParam and SetSpeed both rerun base.Awake so the base
 * recomputes.
 */
using UnityEngine;
using System.Collections;

public class MenuMoveAnimation : MoveAnimation, IAnimation, IMenuAnimationBase
{
	//ウェイトタイム
	public float wait_time_ = 0.0f;
	bool is_wait_ = false;

	//自身参照
	public BaseAnimation anim
	{
		get { return this; }
	}

	public float wait_time
	{
		get { return wait_time_; }
		set { wait_time_ = value; }
	}

	//playspeed
	public float play_speed
	{
		get { return playSpeed; }
		set { playSpeed = value; }
	}

	//reverseSpeed
	public float reverse_speed
	{
		get { return reverseSpeed; }
		set { reverseSpeed = value; }
	}

	protected override void Awake()
	{
		// This Awake does not call base.Awake: it turns off auto play, stops when done, and uses a
		// 0-to-1 ease-in-out curve.
		auto_play_ = false;
		auto_stop_ = true;
		animation_ = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
	}

	public override void play()
	{
		StartCoroutine(WaitPlay());
	}

	IEnumerator WaitPlay()
	{
		is_wait_ = true;

		yield return new WaitForSeconds(wait_time_);

		is_wait_ = false;

		base.play();

	}

	public override void reverse()
	{
		StartCoroutine(WaitReverse());
	}

	IEnumerator WaitReverse()
	{
		is_wait_ = true;

		yield return new WaitForSeconds(wait_time_);

		is_wait_ = false;

		base.reverse();

	}

	public override bool isEnd()
	{
		// Both flags must agree: a disabled component with a delay still pending is not finished.
		return !(enabled) & !is_wait_;
	}

	//パラメータのセットをする関数
	public void SetParam(float start, float end, int axis)
	{
		param_start_ = start;
		param_end_ = end;
		// The int is cast directly to MoveAnimation.Axis, so callers pass that enum's underlying
		// value.
		axis_ = (MoveAnimation.Axis)axis;

		//パラメータが枝であるときはちゃんと計算させる
		base.Awake();
	}


	public void SetSpeed(float speed)
	{
		playSpeed = speed;
		base.Awake();
	}

	public void SetAnimationCurve(Keyframe start_key_frame, Keyframe end_key_frame) {
		animation_.MoveKey(0, start_key_frame);
		animation_.MoveKey(1, end_key_frame);
	}

	GameObject IMenuAnimationBase.gameObject
	{
		get
		{
			return gameObject;
		}
	}
}
