/*
 * Syncs a toggle button with the skip_battle_motion user setting: toggle index 0 means skipping is
 * on and 1 means off. The setting is read on Start and written back on each toggle.
 */
using UnityEngine;

public class OptionCutBattleProductionButton : MonoBehaviour
{
    private const int kOn_ = 0;
    private const int kOff_ = 1;

    [SerializeField]
    private Common.UI.ToggleButtonMessaege toggle_button_;

	void Start ()
    {
        toggle_button_.toggleIndex = data_system.user_param.skip_battle_motion ? kOn_ : kOff_;
	}

    private void Toggled()
    {
        data_system.user_param.skip_battle_motion = toggle_button_.toggleIndex == kOn_;
    }

    private DataSystem data_system { get { return GameSystem.instance.data_system; } }
}
