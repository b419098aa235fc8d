/*
 * Plays a full-screen color flash on the controller's flash_effect: the sprite fades from
 * transparent to opaque, holds, and then fades back out, each phase counted in frames. The color
 * comes from param_float_[0..2] as 0–1 components, and the in, wait and out frame counts come from
 * param_int_[0..2]. The flash body is hidden at the end, and is_end turns true before one final
 * frame.
 */
using UnityEngine;
using System.Collections;

public class AdventureFlashCommand
{
	public System.Collections.IEnumerator commandCoroutine (AdventureData.Command in_command, AdventureCtrl in_adventure_ctrl)
	{
		in_adventure_ctrl.adventure_command.is_end = false;
		
		yield return in_adventure_ctrl.StartCoroutine(coroutine (in_adventure_ctrl, 0, in_command.param_float_[0], in_command.param_float_[1], in_command.param_float_[2], 
		                   in_command.param_int_[0], in_command.param_int_[1], in_command.param_int_[2]));
		
		in_adventure_ctrl.adventure_command.is_end = true;
		
		yield return null;
	}

	public System.Collections.IEnumerator coroutine (AdventureCtrl in_adventure_ctrl, int in_scene_no, float color_r, float color_g, float color_b, int time_in, int time_wait, int time_out)
	{
		FlashEffect flash_effect = in_adventure_ctrl.flash_effect;
		
		flash_effect.body.SetActive(true);
		
		Color color = new Color(color_r, color_g, color_b, 1.0f);
		
		float alpha_in = 0.0f;
		float alpha_out = 1.0f;
		// Each step is the reciprocal of a frame count, and a count of 0 makes it infinity; the
		// phase still exits at once, because the alpha is then set directly.
		float speed_in = 1.0f / time_in;
		float speed_out = 1.0f / time_out;
		
		flash_effect.sprite.color = new Color(color.r, color.g, color.b, alpha_in);
		
		while (true)
		{
			// With time_in 4, alpha goes 0.25, 0.5, 0.75 and 1.0 over four frames; then the count
			// reaches -1 and alpha is set to exactly 1.
			time_in--;
			
			if (time_in < 0)
			{
				flash_effect.sprite.color = new Color(color.r, color.g, color.b, 1.0f);
				break;
			}
			
			alpha_in += speed_in;
			
			flash_effect.sprite.color = new Color(color.r, color.g, color.b, alpha_in);
			
			yield return null;
		}

		while (true)
		{
			// A time_wait of N holds the opaque flash for N frames, and 0 skips the hold.
			time_wait--;
			
			if (time_wait < 0)
			{
				break;
			}
			
			yield return null;
		}
		
		while (true)
		{
			time_out--;
			
			if (time_out < 0)
			{
				flash_effect.sprite.color = new Color(color.r, color.g, color.b, 0.0f);
				break;
			}
			
			alpha_out -= speed_out;
			
			flash_effect.sprite.color = new Color(color.r, color.g, color.b, alpha_out);
			
			yield return null;
		}
		
		flash_effect.body.SetActive(false);
		
		yield return null;
	}
}
