/*
 * Asks with a Select popup whether to resume the interrupted battle, and sends "Yes" or "No" as
 * the next state.
 */
using UnityEngine;
using AssemblyCSharp;

public class HomeSelectReturnBattle : MenuPrefabBase
{
	private PopupSystem					popup_system_;
	private PopupParam					popup_param_;
	
	void Start()
	{
		popup_system_					= GameSystem.instance.popup_system;

		popup_param_					= new PopupParam();
		popup_param_.popup_mode_		= PopupMode.Select;
		popup_param_.header_text_key_	= "return_battle";
		popup_param_.popup_text_key_	= "return_battle_text";
		popup_param_.ok_call_back_		= () =>{YesPush();};
		popup_param_.no_call_back_		= () =>{NoPush();};

		popup_system_.param_			= popup_param_;
		popup_system_.OpenWindow();
	}
	
	//============================================
	// Internal
	//============================================

	// Yesが押された
	public void YesPush()
	{
		popup_system_.Close();
		// Yes leaves return_mission_ set; only No resets it here.
		NextState("Yes");
	}

	// Noが押された
	public void NoPush()
	{
		//前の状態に戻しておく
		GameSystem.instance.data_system.data_param.return_mission_ = 0;
		// The popup is closed before the state changes.
		popup_system_.Close();
		NextState("No");
	}
}
