// Stand-in for the NGUI toolkit: UITweener, the base of the Tween* components; it advances with the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay = 0f;
	public float duration = 1f;

	float mFactor = 0f;
	float mDirection = 1f;	//!< 1 playing forward, -1 in reverse
	float mStartTime = -1f;	//!< time the current play begins (after its delay), -1 until a frame has seen it
	readonly List<Action> mOnFinished = new List<Action>();

	/// Adds a callback run each time the tween reaches its end (a callback already held is not added twice).
	public void AddOnFinished(Action callback)
	{
		if (callback != null && !mOnFinished.Contains(callback)) mOnFinished.Add(callback);
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		mStartTime = -1f;
		enabled = true;
	}

	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? Time.unscaledTime : Time.time;
		if (mStartTime < 0f)
		{
			mStartTime = time + delay;
			return;
		}
		if (time < mStartTime) return;

		mFactor += (duration > 0f ? delta / duration : 1f) * mDirection;
		bool finished = false;
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
			else if (mFactor < 0f) mFactor += Mathf.Ceil(-mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 2f - mFactor;
				mDirection = -mDirection;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mDirection = -mDirection;
			}
		}
		else if (mFactor >= 1f || mFactor <= 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			finished = true;
		}

		Sample(mFactor, finished);
		if (!finished) return;
		enabled = false;
		foreach (var callback in mOnFinished.ToArray()) callback();
	}

	void Sample(float factor, bool is_finished)
	{
		float f = factor;
		if (method == Method.EaseIn) f = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - f));
		else if (method == Method.EaseOut) f = Mathf.Sin(0.5f * Mathf.PI * f);
		else if (method == Method.EaseInOut) f = f - Mathf.Sin(2f * Mathf.PI * f) / (2f * Mathf.PI);
		OnUpdate(f, is_finished);
	}

	/// Applies the tween at factor (0..1, eased).
	protected abstract void OnUpdate(float factor, bool is_finished);
}
