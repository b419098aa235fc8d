/*
 * Slides this object to a target Transform over move_time_ seconds; SetTarget stops any running
 * move first, so only the latest target is followed, and is_moving reports the slide.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 指定したTransformまで移動する
/// </summary>
public class MoveToTransform : MonoBehaviour
{
	[SerializeField]
	float move_time_ = 0.5f;	//!< 移動の秒数

	public bool is_moving { get; private set; }

	public void SetTarget( Transform target )
	{
		Stop();
		StartCoroutine( Move( target ) );
	}

	/// <summary> 移動をやめる (where it is) </summary>
	protected void Stop()
	{
		StopAllCoroutines();
		is_moving = false;
	}

	IEnumerator Move( Transform target )
	{
		is_moving = true;
		Vector3 start = transform.position;
		float time = 0.0f;
		while( time < move_time_ )
		{
			time += Time.deltaTime;
			// target.position is read every frame, so a target that moves during the slide is
			// tracked.
			transform.position = Vector3.Lerp( start, target.position, Mathf.Clamp01( time / move_time_ ) );
			yield return null;
		}
		transform.position = target.position;
		is_moving = false;
	}
}
