// Stand-in for the motion blur screen filter (MotionBlurEffectFilter): nothing is rendered here; the blur asked for is kept.
using UnityEngine;

public class MotionBlurEffectFilter : MonoBehaviour
{
	float power_;
	float speed_;
	float time_;

	public void StartBlur(float power, float speed, float time)
	{
		power_ = power;
		speed_ = speed;
		time_ = time;
	}
}
