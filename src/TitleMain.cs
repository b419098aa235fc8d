using UnityEngine;

/// <summary>
/// Holds the scene controller for the title states, and sets the back key while the title waits for a tap.
/// </summary>
public class TitleMain : MonoBehaviour
{
	[SerializeField]
	private TitleSceneCtrl title_scene_ctrl_ = null;

	public TitleSceneCtrl title_scene_ctrl { get { return title_scene_ctrl_; } }

	/// <summary>
	/// The back key on the title ends the game. Each BuckKeyInit is paired with one BuckKeyEnd.
	/// </summary>
	public void BuckKeyInit()
	{
		AndroidBackKey back_key = GameSystem.instance.button_system.back_key;

		back_key.Push(Application.Quit);
		back_key.enabled = true;
	}

	public void BuckKeyEnd()
	{
		AndroidBackKey back_key = GameSystem.instance.button_system.back_key;

		back_key.Pop();
		back_key.enabled = false;
	}
}
