/*
 * Dispatches one parsed script command by its name to a newly made command object and runs that
 * object's coroutine on this component. Command coroutines such as the balloon ones clear and set
 * the is_end of adventure_ctrl.adventure_command around their work, and is_end here is exposed for
 * reading and writing. play returns at once and keeps no record of running commands.
 */
using UnityEngine;

public class AdventureCommand : MonoBehaviour
{
	/// <summary>
	/// Holds whatever value was last stored through the public setter; this class itself never
	/// writes it.
	/// </summary>
	private bool						is_end_;

	/// <summary>
	/// Assigned in the Inspector; the same controller is passed to every command, and a missing
	/// reference reaches each command as null.
	/// </summary>
	[SerializeField]
	private AdventureCtrl				adventure_ctrl_;

	// Propery //

	public bool							is_end{ get{ return is_end_; } set{ is_end_ = value; } }

	/// <summary>
	/// Each call builds a fresh command object, so no state carries over between commands. play
	/// does not look at is_end, so starting a second command before the first finishes runs both
	/// coroutines at once.
	/// </summary>
	public void							play( AdventureData.Command in_command )
	{
		// Names are compared exactly and match the keywords that AdventureData.makeCommand turns
		// into commands. An unknown name falls through every case, starts nothing and leaves
		// is_end as it was.
		switch( in_command.name_ )
		{
		case "wait":
			{
				AdventureWaitCommand	command = new AdventureWaitCommand();
				// StartCoroutine runs the command up to its first yield before returning. A
				// command that sets is_end on its first line, as the balloon commands do, has
				// therefore already done so by the time play returns.
				StartCoroutine( command.commandCoroutine( in_command, adventure_ctrl_ ) );
			}
			break;
		case "window_open":
			{
				AdventureWindowOpenCommand	command = new AdventureWindowOpenCommand();
				StartCoroutine( command.commandCoroutine( in_command, adventure_ctrl_ ) );
			}
			break;
		case "window_close":
			{
				AdventureWindowCloseCommand	command = new AdventureWindowCloseCommand();
				StartCoroutine( command.commandCoroutine( in_command, adventure_ctrl_ ) );
			}
			break;
		case "reset_message":
			{
				AdventureResetMessageCommand	command = new AdventureResetMessageCommand();
				StartCoroutine( command.commandCoroutine( in_command, adventure_ctrl_ ) );
			}
			break;
		case "show_message":
			{
				AdventureShowMessageCommand	command = new AdventureShowMessageCommand();
				StartCoroutine( command.commandCoroutine( in_command, adventure_ctrl_ ) );
			}
			break;
		case "wait_message":
			{
				AdventureWaitMessageCommand	command = new AdventureWaitMessageCommand();
				StartCoroutine( command.commandCoroutine( in_command, adventure_ctrl_ ) );
			}
			break;
		case "end_message":
			{
				AdventureEndMessageCommand	command = new AdventureEndMessageCommand();
				StartCoroutine( command.commandCoroutine( in_command, adventure_ctrl_ ) );
			}
			break;
		case "figure_in":
			{
				AdventureFigureInCommand	command = new AdventureFigureInCommand();
				StartCoroutine( command.commandCoroutine( in_command, adventure_ctrl_ ) );
			}
			break;
		case "figure_out":
			{
				AdventureFigureOutCommand	command = new AdventureFigureOutCommand();
				StartCoroutine( command.commandCoroutine( in_command, adventure_ctrl_ ) );
			}
			break;
		case "figure_col":
			{
				AdventureFigureColCommand	command = new AdventureFigureColCommand();
				StartCoroutine( command.commandCoroutine( in_command, adventure_ctrl_ ) );
			}
			break;
		case "figure_col_change":
			{
				AdventureFigureColChangeCommand	command = new AdventureFigureColChangeCommand();
				StartCoroutine( command.commandCoroutine( in_command, adventure_ctrl_ ) );
			}
			break;
		case "figure_flip":
			{
				AdventureFigureFlipCommand	command = new AdventureFigureFlipCommand();
				StartCoroutine( command.commandCoroutine( in_command, adventure_ctrl_ ) );
			}
			break;
		case "figure_pos":
			{
				AdventureFigurePosCommand	command = new AdventureFigurePosCommand();
				StartCoroutine( command.commandCoroutine( in_command, adventure_ctrl_ ) );
			}
			break;
		case "figure_move":
			{
				AdventureFigureMoveCommand	command = new AdventureFigureMoveCommand();
				StartCoroutine( command.commandCoroutine( in_command, adventure_ctrl_ ) );
			}
			break;
		case "figure_mouth_play":
			{
				AdventureFigureMouthPlayCommand	command = new AdventureFigureMouthPlayCommand();
				StartCoroutine( command.commandCoroutine( in_command, adventure_ctrl_ ) );
			}
			break;
		case "figure_mouth_stop":
			{
				AdventureFigureMouthStopCommand	command = new AdventureFigureMouthStopCommand();
				StartCoroutine( command.commandCoroutine( in_command, adventure_ctrl_ ) );
			}
			break;
		case "fade_in":
			{
				AdventureFadeInCommand	command = new AdventureFadeInCommand();
				StartCoroutine( command.commandCoroutine( in_command, adventure_ctrl_ ) );
			}
			break;
		case "fade_out":
			{
				AdventureFadeOutCommand	command = new AdventureFadeOutCommand();
				StartCoroutine( command.commandCoroutine( in_command, adventure_ctrl_ ) );
			}
			break;
		case "fade_wait":
			{
				AdventureFadeWaitCommand	command = new AdventureFadeWaitCommand();
				StartCoroutine( command.commandCoroutine( in_command, adventure_ctrl_ ) );
			}
			break;
		case "camera_shake":
			{
				AdventureCameraShakeCommand	command = new AdventureCameraShakeCommand();
				StartCoroutine( command.commandCoroutine( in_command, adventure_ctrl_ ) );
			}
			break;
		case "set_bg":
			{
				AdventureSetBGCommand	command = new AdventureSetBGCommand();
				StartCoroutine( command.commandCoroutine( in_command, adventure_ctrl_ ) );
			}
			break;
		case "set_bg_sub":
			{
				AdventureSetBGSubCommand	command = new AdventureSetBGSubCommand();
				StartCoroutine( command.commandCoroutine( in_command, adventure_ctrl_ ) );
			}
			break;
		case "camera_cross":
			{
				AdventureCameraCrossCommand	command = new AdventureCameraCrossCommand();
				StartCoroutine( command.commandCoroutine( in_command, adventure_ctrl_ ) );
			}
			break;
		}
	}
}
