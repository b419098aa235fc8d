/// <summary>
/// Turns the command's 0–255 RGB integers into an opaque color and starts a fade-out to it, keeping
/// adventure_command.is_end false until that has started and one more frame has passed.
/// </summary>
public class AdventureFadeOutCommand
{
	public System.Collections.IEnumerator commandCoroutine (AdventureData.Command in_command, AdventureCtrl in_adventure_ctrl)
	{
		in_adventure_ctrl.adventure_command.is_end = false;

		// For example, a value of 255 becomes 1.0 and 128 becomes about 0.502; alpha is always 1.
		UnityEngine.Color col = new UnityEngine.Color(in_command.param_int_[0] / 255.0f, in_command.param_int_[1] / 255.0f, in_command.param_int_[2] / 255.0f, 1.0f);

		yield return in_adventure_ctrl.StartCoroutine(coroutine (in_adventure_ctrl, col));

		yield return null;

		in_adventure_ctrl.adventure_command.is_end = true;
	}

	public System.Collections.IEnumerator coroutine (AdventureCtrl in_adventure_ctrl, UnityEngine.Color in_col)
	{
		// This only starts the fade; AdventureFadeWaitCommand is the step that waits, by polling
		// Fade.instance.is_end.
		Fade.instance.fade_out(in_col, 0);

		yield return null;
	}
}
