/*
 * Retire confirmation popup. On spawn it collapses its y scale to 0 and picks localized text keys
 * from the current scene and the battle type. Its OK and back buttons, and the back key, call
 * ok_call_back_ or no_call_back_ when they are set.
 */
using UnityEngine;

public class RetirePopup : PopupBase
{
	public System.Action ok_call_back_;
	public System.Action no_call_back_;
	
	[SerializeField]
	private LocalizeUILabel localize_header_text_;
	
	[SerializeField]
	private LocalizeUILabel localize_popup_text_;
	
	[SerializeField]
	private LocalizeUILabel localize_yes_button_text_;
	
	[SerializeField]
	private LocalizeUILabel localize_no_button_text_;

    protected override void OnSpawned()
    {
        // Each spawn starts at y scale 0, and despawn resets it to 0 again.
        transform.localScale = new Vector3(1, 0, 1);
        SetDisplayData();
    }

    private void SetDisplayData()
    {
        localize_header_text_.Key = "retire_title";
        // The Adventure scene uses retire_confirm whatever the battle type, and only the body key
        // is set, so the button keys keep their earlier values.
        if (GameSystem.instance.scene_ctrl.current_scene.name_ == "Adventure")
        {
            localize_popup_text_.Key = "retire_confirm";
        }
        else
        {
            if (GameSystem.instance.data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.NORMAL)
            {
                localize_popup_text_.Key = "retire_mission";
                localize_yes_button_text_.Key = "retire_title";
                localize_no_button_text_.Key = "retire_return_battle";
            }
            else
            {
                // The arena also changes only the body text; the button labels keep whatever keys
                // they already had.
                if (GameSystem.instance.data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.ARENA)
                {
                    localize_popup_text_.Key = "arena_retire";
                }
                else
                {
                    if (GameSystem.instance.data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.SPEED_RUN)
                    {
                        localize_popup_text_.Key = "retire_speedrun";
                        localize_yes_button_text_.Key = "retire_title";
                        localize_no_button_text_.Key = "retire_return_battle";
                    }
                    else
                    {
                        localize_popup_text_.Key = "retire_confirm";
                        localize_yes_button_text_.Key = "retire_title";
                        localize_no_button_text_.Key = "retire_return_battle";
                    }
                }
            }
        }
    }

	private void PushOkButton()
	{
		if(ok_call_back_ != null)
		{
			ok_call_back_();
		}
	}

	private void PushBackButton()
	{
		if(no_call_back_ != null)
		{
			no_call_back_();
		}
	}

	protected override void OnBackKey()
	{
		// The back key plays a sound and then behaves like the back button.
		GameSystem.instance.sound_ctrl.PlaySE("se_co_0003");
		PushBackButton();
	}

    protected override void OnDespawned()
    {
        base.OnDespawned();
        // Marks the popup closed after the base despawn has run.
        is_open = false;
        transform.localScale = new Vector3(1, 0, 1);
    }
}
