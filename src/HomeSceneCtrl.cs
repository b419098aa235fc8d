/*
 * Home-room implementation of the quest scene commands, driving a single character model,
 * model_ctrl_, and ignoring the character, scene and chara ids it receives. Position, scale and
 * movement commands, including their timed wait variants, do nothing here. Rotation, motion, face,
 * look and icon commands go straight to model_ctrl_ and are skipped when it is null, with look
 * targets resolved to camera eye-line anchors. Delayed motions run as coroutines kept in a list so
 * that end() can stop them.
 */
using System.Collections.Generic;
using UnityEngine;

public class HomeSceneCtrl : QuestSceneCtrl
{
	/// <summary>
	/// This supplies the eye-line anchors for look commands and is used without a null check, so it
	/// must be set whenever a targeted look command arrives.
	/// </summary>
	public HomeRoomCamera home_camera_;

	[SerializeField]
	public ModelControl model_ctrl_;

	/// <summary>
	/// This holds every delayed motion coroutine started by the Wait variants, and end() stops each
	/// one in it.
	/// </summary>
	private List<System.Collections.IEnumerator> enumerator_list_ = new List<System.Collections.IEnumerator>();

	//! 指示.
	public override void load (int character_id, QuestData in_quest_data, int in_wave_id, bool is_download)
	{
	}
	//! 指示.
	public override void loadBGModel(int in_scene_no, int in_wave_id, string in_file_name, Vector3 in_camera_pos, Vector3 in_camera_rot, float in_camera_field, bool is_download)
	{
	}
	//! 指示.
	public override void loadCharaModel(int in_scene_no, int in_wave_id, Vector3 in_pos, Vector3 in_rot, Vector3 in_scl, int in_chara_id, bool is_download)
	{
	}
	//! 指示.
	public override void inScene (int character_id)
	{
	}
	//! 指示.
	public override void reset (int character_id, bool in_enable)
	{
	}
	//! 指示.
	public override void SetCharaPos(int character_id, Vector3 in_pos, int in_chara_id)
	{
	}
	//! 指示.
	public override void SetCharaRot(int character_id, Vector3 in_rot, int in_chara_id)
	{
		// The model's world rotation is set directly as Euler angles, with no interpolation;
		// SetCharaRotTarget is the form that takes a time.
		if (this.model_ctrl_ != null)
			this.model_ctrl_.transform.eulerAngles = in_rot;
	}
	//! 指示.
	public override void SetCharaScl(int character_id, Vector3 in_scl, int in_chara_id)
	{
	}
	//! 指示.
	public override void SetCharaMove(int character_id, Vector3 in_speed, float in_time, float in_swing, int in_chara_id)
	{
	}
	//! 指示.
	public override void SetCharaMoveRot(int character_id, Vector3 in_speed, float in_time, int in_chara_id)
	{
	}
	//! 指示.
	public override void SetCharaPosTarget(int character_id, Vector3 in_pos, float in_time, float in_swing, int in_chara_id)
	{
	}
	//! 指示.
	public override void SetCharaRotTarget(int character_id, Vector3 in_rot, float in_time, int in_chara_id)
	{
		// The timed rotation is handed to the model controller along with in_time.
		if (this.model_ctrl_ != null)
			this.model_ctrl_.SetCharaRotTarget( in_rot, in_time);
	}
	//! 指示.
	public override void SetMoiton(int character_id, string in_motion_name, int in_chara_id, int in_fade, float in_speed, int in_rand)
	{
		if (this.model_ctrl_ != null)
			this.model_ctrl_.SetMoiton( in_motion_name, in_fade, in_speed, in_rand);
	}
	//! 指示.
	public override void SetFaceMoiton(int character_id, string in_motion_name, int in_chara_id, int in_fade, float in_speed)
	{
		if (this.model_ctrl_ != null)
			this.model_ctrl_.SetFaceMoiton( in_motion_name, in_fade, in_speed);
	}
	//! 指示.
	public override void SetCharaLook(int character_id, int in_chara_id, int in_target_id, Vector3 in_chara_pos)
	{
		// The target id is cast straight to Anchor, so the script's numbers must match Anchor's
		// values. The camera's anchor then becomes the model's look target.
		if (this.model_ctrl_ != null)
			this.model_ctrl_.SetCharaLook(this.home_camera_.GetEyeLineAnchor ((Anchor)in_target_id));
	}
	//! 指示.
	public override void SetCharaEyeLook(int character_id, int in_chara_id, int in_target_id, Vector3 in_chara_pos)
	{
		// This uses the same anchor lookup as SetCharaLook but passes the result to
		// SetCharaEyeLook.
		if (this.model_ctrl_ != null)
			this.model_ctrl_.SetCharaEyeLook(this.home_camera_.GetEyeLineAnchor ((Anchor)in_target_id));
	}
	//! 指示.
	public override void SetCharaLookRot(int character_id, int in_chara_id, float in_angle)
	{
		if (this.model_ctrl_ != null)
			this.model_ctrl_.SetCharaLookAngle(in_angle);
	}
	//! 指示.
	public override void SetCharaLookOff(int character_id, int in_chara_id)
	{
		// Turning look off is expressed as a null target.
		if (this.model_ctrl_ != null)
			this.model_ctrl_.SetCharaLook(null);
	}
	//! 指示.
	public override void SetCharaPosWait(int character_id, Vector3 in_pos, float in_wait, int in_chara_id)
	{
	}
	//! 指示.
	public override void SetCharaRotWait(int character_id, Vector3 in_rot, float in_wait, int in_chara_id)
	{
	}
	//! 指示.
	public override void SetCharaSclWait(int character_id, Vector3 in_scl, float in_wait, int in_chara_id)
	{
	}
	//! 指示.
	public override void SetCharaMoveWait(int character_id, Vector3 in_speed, float in_time, float in_wait, float in_swing, int in_chara_id)
	{
	}
	//! 指示.
	public override void SetCharaMoveRotWait(int character_id, Vector3 in_speed, float in_time, float in_wait, int in_chara_id)
	{
	}
	//! 指示.
	public override void SetCharaRotTargetWait(int character_id, Vector3 in_rot, float in_time, float in_wait, int in_chara_id)
	{
	}
	//! 指示.
	public override void SetFaceCheekPower(int in_scene_no, int in_chara_id, float in_power)
	{
		// The cheek power is forwarded as given, with no range check here.
		if (this.model_ctrl_ != null)
			this.model_ctrl_.SetFaceCheekPower(in_power);
	}
	//! 指示.
	public override void SetCharaIconOn(int in_scene_no, int in_chara_id, int in_icon_type)
	{
		if (this.model_ctrl_ != null)
			this.model_ctrl_.SetCharaIconOn(in_icon_type);
	}
	//! 指示.
	public override void SetCharaIconOff(int in_scene_no, int in_chara_id, int in_icon_type)
	{
		if (this.model_ctrl_ != null)
			this.model_ctrl_.SetCharaIconOff(in_icon_type);
	}
	//! 指示.
	public override void SetCharaIconTime(int in_scene_no, int in_chara_id, int in_icon_type, float in_time)
	{
		if (this.model_ctrl_ != null)
			this.model_ctrl_.SetCharaIconTime(in_icon_type, in_time);
	}
	//! 指示.
	public override void SetCharaLookEye(int in_scene_no, int in_chara_id, int in_target_id, Vector3 in_chara_pos)
	{
	}
	//! 指示.
	public override void SetCharaLookRotEye(int in_scene_no, int in_chara_id, float in_angle)
	{
		// One angle drives both the look angle and the eye look angle, so the two stay matched.
		if (this.model_ctrl_ != null)
			this.model_ctrl_.SetCharaLookAngle(in_angle);
		if (this.model_ctrl_ != null)
			this.model_ctrl_.SetCharaEyeLookAngle(in_angle);
	}
	//! 指示.
	public override void SetCharaLookEyeOff(int in_scene_no, int in_chara_id)
	{
		// Only the look target is nulled here; SetCharaEyeLookOff handles the eye target.
		if (this.model_ctrl_ != null)
			this.model_ctrl_.SetCharaLook(null);
	}
	//! 指示.
	public override void SetCharaEyeLookOff(int in_scene_no, int in_chara_id)
	{
		if (this.model_ctrl_ != null)
			this.model_ctrl_.SetCharaEyeLook(null);
	}
	//! 指示.
	public override void SetMoitonWait(int character_id, string in_motion_name, int in_chara_id, int in_fade, float in_speed, float in_wait, int in_rand)
	{
		// in_wait is in seconds of scaled game time, as WaitForSeconds uses, e.g. 1.5 applies the
		// motion about 1.5 s later. The coroutine is recorded before it starts so that end() can
		// stop it.
		System.Collections.IEnumerator coroutine = this.SetMoitonWaitCoroutine(in_motion_name, in_chara_id, in_fade, in_speed, in_wait, in_rand);
		this.enumerator_list_.Add(coroutine);
		StartCoroutine(coroutine);
	}
	//! 指示.
	public override void SetFaceMoitonWait(int character_id, string in_motion_name, int in_chara_id, int in_fade, float in_speed, float in_wait)
	{
		System.Collections.IEnumerator coroutine = this.SetFaceMoitonWaitCoroutine(in_motion_name, in_fade, in_speed, in_wait);
		this.enumerator_list_.Add(coroutine);
		StartCoroutine(coroutine);
	}

	//! 指示.
	private System.Collections.IEnumerator SetMoitonWaitCoroutine(string in_motion_name, int in_chara_id, int in_fade, float in_speed, float in_wait, int in_rand)
	{
		yield return new WaitForSeconds(in_wait);

		// model_ctrl_ is checked when the delay ends, not when the command arrived, so a model
		// cleared during the wait is skipped.
		if (this.model_ctrl_ != null)
			this.model_ctrl_.SetMoiton( in_motion_name, in_fade, in_speed, in_rand);
	}

	//! 指示.
	private System.Collections.IEnumerator SetFaceMoitonWaitCoroutine(string in_motion_name, int in_fade, float in_speed, float in_wait)
	{
		yield return new WaitForSeconds(in_wait);

		if (this.model_ctrl_ != null)
			this.model_ctrl_.SetFaceMoiton( in_motion_name, in_fade, in_speed);
	}

	//! 指示.
	public override void end()
	{
		// Stopping every recorded coroutine prevents any pending delayed motion from firing after
		// end().
		foreach (var enumerator in this.enumerator_list_)
		{
			StopCoroutine(enumerator);
		}
	}
}
