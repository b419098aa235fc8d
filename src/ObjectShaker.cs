using System.Collections;
using UnityEngine;

/// <summary>
/// 揺らす: shakes this object around its position for a moment.
/// </summary>
public class ObjectShaker : MonoBehaviour
{
	[SerializeField]
	float shake_time_	= 0.3f;		//!< 揺らす秒数
	[SerializeField]
	float shake_power_	= 0.1f;		//!< 揺れ幅

	bool is_shaking_ = false;

	public void Shake()
	{
		// Ignored while shaking, so origin is never taken from an already shaken position.
		if( !is_shaking_ )
		{
			StartCoroutine( ShakeCoroutine() );
		}
	}

	IEnumerator ShakeCoroutine()
	{
		is_shaking_ = true;
		Vector3 origin = transform.localPosition;
		float time = 0.0f;
		while( time < shake_time_ )
		{
			transform.localPosition = origin + Random.insideUnitSphere * shake_power_;
			time += Time.deltaTime;
			yield return null;
		}
		// Restores the exact origin; the last random offset would otherwise remain.
		transform.localPosition = origin;
		is_shaking_ = false;
	}
}
