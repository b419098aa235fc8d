/*
 * Sets each line particle system's start lifetime from a distance, then replays it.
 */
using UnityEngine;

public class LineSizeControl : MonoBehaviour
{   
	private const float	max = 6.7f;
	private const float	maxlifer = 1.8f;
	private const float	baseDistance = 5.0f;
	private const float baseLifetime = 1.2f;

	/// <summary>
	/// ラインパーティクル
	/// </summary>
	[SerializeField]
	ParticleSystem[] lines;

	/// <summary>
	/// ライン長さのセッター
	/// </summary>
	public float LineLength
	{
		set
		{
			LineLengthSet(value);
		}
	}

	/// <summary>
	/// ラインの長さを指定値に変更＆再生
	/// </summary>
	/// <param name="distance">指定値</param>
	void LineLengthSet(float distance)
	{
		foreach(var line in lines)
		{
			// Lifetime grows linearly: 1.2 at distance 5 and 1.8 at 6.7. For example, distance
			// 5.85 gives 1.2 + 0.6 × 0.85 / 1.7 = 1.5.
			line.startLifetime = baseLifetime + 0.6f * (distance - baseDistance) / (max - baseDistance);
			line.Play();
		}
	}
}
