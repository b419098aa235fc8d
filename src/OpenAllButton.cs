/*
 * Keeps the open-all button's state in step with the mail list holder. Update compares
 * list_data_version each frame and recomputes the state only when it changes. A tap with the state
 * on moves the menu prefab to its next state; with it off, an error popup opens instead.
 */
using UnityEngine;
using Common.UI;

public class OpenAllButton : MonoBehaviour
{
	[SerializeField] private ButtonObj button_;
	[SerializeField] private MenuPrefabBase menu_prefab_base_;
	[SerializeField] private string text_key_header_on_error_;
	[SerializeField] private string text_key_no_gift_;
	[SerializeField] private string text_key_no_lump_target_;

	MailListHolder manager_;
	int my_list_version_;

	void Start()
	{
		button_.function_state = true ;
		// This requires the current scene main to be a MailboxMain.
		this.manager_ = ( MenuMainBase.current_scene_main as MailboxMain ).mail_list_holder ;
		SetButtonState();
	}

	void Update()
	{
		if( my_list_version_ != this.manager_.list_data_version )
		{
			my_list_version_ = this.manager_.list_data_version ;
			SetButtonState();
		}
	}

	void SetButtonState()
	{
		var mail_list = this.manager_.UnsortedMailList ;
		// Acts as an if: while the list is still null, the button keeps its current state.
		while( mail_list == null )
		{
			return ;
		}
		button_.function_state = manager_.any_items_in_lump ;
	}

	void OnOpenAllTapped( bool function_state )
	{
		if( function_state )
		{
			menu_prefab_base_.NextState();
		}
		else
		{
			PopupParam popup_param = new PopupParam();
			popup_param.header_text_key_ = text_key_header_on_error_;
			// The message says no target for opening all when unread gifts exist, and no gifts
			// otherwise.
			popup_param.popup_text_key_ = manager_.any_unread_gift ? text_key_no_lump_target_ : text_key_no_gift_;
			popup_param.popup_mode_ = PopupMode.Normal ;
			popup_param.ok_call_back_ = () => GameSystem.instance.popup_system.Close() ;

			GameSystem.instance.popup_system.OpenWindow( popup_param ) ;
		}
	}
}
