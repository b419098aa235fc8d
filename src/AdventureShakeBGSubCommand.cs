/*
 * Applies the same frame-counted random shake as the main background command to bg_ctrl.bg_sub.
 * The frame count comes from param_int_[1], the amplitude on each axis from param_float_[0..2],
 * and the starting position is restored afterwards.
 */
using UnityEngine;
using System.Collections;

public class AdventureShakeBGSubCommand
{
	public System.Collections.IEnumerator commandCoroutine (AdventureData.Command in_command, AdventureCtrl in_adventure_ctrl)
	{
		in_adventure_ctrl.adventure_command.is_end = false;

		int frame = in_command.param_int_[1];
		Vector3 vec = new Vector3(in_command.param_float_[0], in_command.param_float_[1], in_command.param_float_[2]);

		yield return in_adventure_ctrl.StartCoroutine(coroutine (in_adventure_ctrl, frame, vec));

		in_adventure_ctrl.adventure_command.is_end = true;

		yield return null;
	}

	public System.Collections.IEnumerator coroutine (AdventureCtrl in_adventure_ctrl, int in_frame, Vector3 in_vec)
	{
		BgObj bg_obj = in_adventure_ctrl.bg_ctrl.bg_sub;
		
		Vector3 pos_main = bg_obj.transform.localPosition;
		
		while (true)
		{
			// As in the main shake, N yields N shaken frames, and 0 or less goes straight to the
			// restore without a yield.
			in_frame --;
			
			if (in_frame < 0)
			{
				break;
			}
			
			// The float overload of Random.Range includes both ends, so an amplitude of 0.1 keeps
			// x within 0.1 of its start.
			float ran_x = Random.Range(-in_vec.x, in_vec.x);
			float ran_y = Random.Range(-in_vec.y, in_vec.y);
			float ran_z = Random.Range(-in_vec.z, in_vec.z);
			
			bg_obj.transform.localPosition = new Vector3(pos_main.x + ran_x, pos_main.y + ran_y, pos_main.z + ran_z);
			
			yield return null;
		}
		
		// The restore lands exactly on the start because each frame's offset was measured from
		// pos_main, not from the previous frame.
		bg_obj.transform.localPosition = pos_main;
	}
}
