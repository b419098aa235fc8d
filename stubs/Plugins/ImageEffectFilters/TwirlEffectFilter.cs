// Stand-in for the twirl screen filter (TwirlEffectFilter): nothing is rendered here; the twirl asked for is kept.
using UnityEngine;

public class TwirlEffectFilter : MonoBehaviour
{
	float angle_;
	float time_;

	public void StartTwirl(float angle, float time)
	{
		angle_ = angle;
		time_ = time;
	}
}
