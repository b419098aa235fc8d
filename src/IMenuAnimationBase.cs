using UnityEngine;

/// <summary>
/// メニューのアニメーション: one that MenuAnimationManager keeps by its object's name, with a wait
/// before it starts and its own speeds.
/// </summary>
public interface IMenuAnimationBase : IAnimation
{
	BaseAnimation anim { get; }
	GameObject gameObject { get; }
	float wait_time { get; set; }
	float play_speed { get; set; }
	float reverse_speed { get; set; }

	void SetParam( float start, float end, int axis );
}
