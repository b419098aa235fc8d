/*
 * Thin animation wrapper driven by ModelControl that passes play, cross-fade and face calls on to
 * MotionControlBase. Start initializes it with false, Init sets playback speed to 1.2 and Run sets
 * it to 1.0.
 */
using UnityEngine;

public class MotionControl : MotionControlBase
{
	public ModelControl ctrl;

	void Start () 
	{
		Initialization (false);
	}

	public void Play(string in_motion_name)
	{
		AnimatorPlay(in_motion_name, true);
	}

	public void PlayRandom(string in_motion_name)
	{
		AnimatorPlayRandom (in_motion_name);
	}

	public void PlayCrossFade(string in_motion_name,int in_fade,float in_speed)
	{
		AnimatorCrossFade (in_motion_name,in_speed);
	}

	public void PlayCrossFadeRandom(string in_motion_name,float in_speed)
	{
		AnimatorCrossFadeRandom (in_motion_name,in_speed);
	}

	public void Face(int in_motion_id,int in_fade,float in_speed)
	{
		FaceCrossFade (in_motion_id,in_speed);
	}

	public void Run()
	{
		AnimatorPlaySpeedChange (1.0f);
	}
	
	public void Init()
	{
		AnimatorPlaySpeedChange (1.2f);
	}
}
