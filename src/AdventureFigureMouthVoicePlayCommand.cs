/*
 * Looks up message data for scene 0 and the message id in param_int_[1], then passes its voice_
 * field to playMouthVoice on the figure at index param_int_[0]; adventure_command.is_end is false
 * during the lookup and call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using static AdventureData;

public class AdventureFigureMouthVoicePlayCommand
{
	public IEnumerator commandCoroutine( Command in_command, AdventureCtrl in_adventure_ctrl )
	{
		in_adventure_ctrl.adventure_command.is_end = false;

		int figure_id					= in_command.param_int_[0];
		int message_id					= in_command.param_int_[1];

		// The scene number is always 0 on this path.
		yield return in_adventure_ctrl.StartCoroutine( coroutine( in_adventure_ctrl, 0, figure_id, message_id ) );

		in_adventure_ctrl.adventure_command.is_end = true;

		yield return null;
	}

	public IEnumerator coroutine( AdventureCtrl in_adventure_ctrl, int in_scene_no, int in_figure_id, int in_message_id )
	{
		MessageCtrl message_ctrl = in_adventure_ctrl.message_ctrl;
		MessageData.Param param = message_ctrl.get_message_param( in_scene_no, in_message_id );

		in_adventure_ctrl.figure_ctrl.figure_model_list[ in_figure_id ].playMouthVoice( param.voice_ );

		yield break;
	}
	
}
