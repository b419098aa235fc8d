/*
 * Status bar that opens the player's own profile window when its profile button is pressed. Only
 * one window exists at a time: profile_window_ stays set while it is open and is cleared by the
 * close callback, which also returns the window to the "Menu" pool, so a later press can open a
 * new one.
 */
using UnityEngine;
using Common.UI;

public class MenuHomeStatus : MenuStatusBar
{
	[SerializeField]
	private Transform profile_window_prefab_;
	private PlayerDetailWindow profile_window_;

	public void PushProfileButton()
	{
		if (profile_window_ == null) {
			GameSystem game_system = GameSystem.instance;
			// The window is parented to the scene object named "UICenter", found by name on each
			// open.
			Transform status_wind = game_system.pool_system.Spawn (
				                        "Menu",
				                        profile_window_prefab_,
				                        Vector3.zero,
				                        Quaternion.identity,
				                        GameObject.Find ("UICenter").transform);
			status_wind.localPosition = Vector3.zero;
			status_wind.localScale = Vector3.one;
			// Panel depth 300 places the window's drawing order above lower-depth panels.
			status_wind.GetComponent<UIPanel> ().depth = 300;

			profile_window_ = status_wind.GetComponent<PlayerDetailWindow> ();
			GameSystem.instance.sound_ctrl.PlaySE ("se_co_0006");
			// Opens the profile of the current user, found by the user's own friend_id.
			profile_window_.Open(null, GameSystem.instance.data_system.user_param.friend_id);
			profile_window_.end_call_back_ += ProfileCloseCallBack;
            // The end callback is added with +=, while the rename callback replaces any earlier
            // one, so renames are sent to SetName.
            profile_window_.new_name_call_back_ = SetName;
		}
	}

	private void ProfileCloseCallBack ()
	{
        GameSystem game_system = GameSystem.instance;
        game_system.pool_system.Despawn("Menu", profile_window_.transform, 0f);
        // Clearing the field here is what allows PushProfileButton to open the window again.
        profile_window_ = null;
	}
}
