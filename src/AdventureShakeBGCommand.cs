/*
 * Shakes the main background for the number of frames in param_int_[1]. Each frame it moves the
 * background to a random offset around its starting position, using param_float_[0..2] as the
 * amplitude on each axis, and restores that position at the end.
 */
using UnityEngine;
using System.Collections;

public class AdventureShakeBGCommand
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
		BgObj bg_obj = in_adventure_ctrl.bg_ctrl.bg_main;

		// Every offset is taken from this captured start, so offsets never accumulate and the
		// final restore undoes the whole shake.
		Vector3 pos_main = bg_obj.transform.localPosition;
		
		while (true)
		{
			// With in_frame 3, the counter reaches 2, 1 and 0 on three shaken frames, and -1 ends
			// the loop; a value of 0 or less shakes nothing.
			in_frame --;

			if (in_frame < 0)
			{
				break;
			}

			float ran_x = Random.Range(-in_vec.x, in_vec.x);
			float ran_y = Random.Range(-in_vec.y, in_vec.y);
			float ran_z = Random.Range(-in_vec.z, in_vec.z);

			bg_obj.transform.localPosition = new Vector3(pos_main.x + ran_x, pos_main.y + ran_y, pos_main.z + ran_z);
			
			yield return null;
		}
		
		bg_obj.transform.localPosition = pos_main;
	}
}
