/*
 * Popup for leaving a speedrun. On a party death, or in a revenge run, it shows its own retire
 * confirmation; otherwise it spawns a return window listing every item gathered, whose OK runs
 * PushRetireButton and whose No goes back. Each button closes the popup with a callback that moves
 * menu_base_ to the "Back", "Retire", "Return", "Suspension", "HelpRetire" or "HelpReturn" state.
 * The is_start flag lets OnEnable reopen the popup only after Start has run once.
 */
using UnityEngine;

public class MenuStrategyRetireWindow : PopupBase
{
	private bool is_start;

	private MenuStrategyReturnWindow return_window_;

	[SerializeField]
	private MenuPrefabBase menu_base_;

	[SerializeField]
	private GameObject retire_window_object_;

	[SerializeField]
	private Transform return_window_trans_;

	[SerializeField]
	private LocalizeUILabel retire_button_text;

	[SerializeField]
	private LocalizeUILabel retire_text;

	[SerializeField]
	private LocalizeUILabel retire_title_;

	private void Start()
	{
		BattleDataSystem battle_data_system = GameSystem.instance.data_system.battle_data_system;
		// A revenge run is forced to SPEED_RUN with kDEADPARTY, so the retire branch below is
		// always taken.
		if (GameSystem.instance.data_system.speedrun_system.is_revenge)
		{
			battle_data_system.battle_type = BattleDataSystem.BATTLE_TYPE.SPEED_RUN;
			battle_data_system.battle_result.result = BattleDataSystem.BATTLE_RESULT.kDEADPARTY;
		}
		if (battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.SPEED_RUN && battle_data_system.battle_result.result == BattleDataSystem.BATTLE_RESULT.kDEADPARTY)
		{
			retire_window_object_.SetActive(value: true);
			retire_button_text.Key = "strategy_retire_button";
			retire_text.Key = "retire_confirm";
			retire_title_.Key = "retire_title";
		}
		else
		{
			Transform transform = null;
			transform = GameSystem.instance.pool_system.Spawn("Menu", return_window_trans_, Vector3.zero, Quaternion.identity, base.transform);
			transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one;
			return_window_ = transform.GetComponent<MenuStrategyReturnWindow>();
			return_window_.ok_call_back_ = PushRetireButton;
			return_window_.no_call_back_ = BackButtonCallBack;
			return_window_.SetItemIcon(GameSystem.instance.data_system.speedrun_system.result_data.get_all_item_data);
		}
		// The popup starts flattened on y before Open; each state-changing callback flattens it
		// again.
		base.transform.localScale = new Vector3(1f, 0f, 1f);
		Open();
		is_start = true;
	}

	/// <summary>
	/// OnEnable also runs before Start on first activation; is_start keeps Open from running twice
	/// then.
	/// </summary>
	private void OnEnable()
	{
		if (is_start)
		{
			Open();
		}
	}

	protected override void OnBackKey()
	{
		base.OnBackKey();
		Close(BackButtonCallBack);
	}

	public void PushRetireButton()
	{
		// Locks buttons, then resets the quest floor, heat gauge, party number, every dead-party
		// flag and the return mission before closing.
		GameSystem.instance.button_system.state = ButtonState.Off;
		SpeedrunSystem speedrun_system = GameSystem.instance.data_system.speedrun_system;
		GameSystem.instance.data_system.quest_data_system.quest_floor = 0;
		GameSystem.instance.data_system.battle_data_system.ResetHeatGauge();
		speedrun_system.party_number = 0;
		for (int i = 0; i < speedrun_system.is_dead_party_.Length; i++)
		{
			speedrun_system.is_dead_party_[i] = false;
		}
		GameSystem.instance.sound_ctrl.PlaySE("se_co_0001");
		GameSystem.instance.data_system.data_param.return_mission_ = 0;
		Close(RetireButtonCallBack);
	}

	public void PushSuspensionButton()
	{
		GameSystem.instance.sound_ctrl.PlaySE("se_co_0001");
		Close(SuspensionCButtonCallBack);
	}

	public void PushHelpButton()
	{
		Close(HelpButtonCallBack);
	}

	public void BackButtonCallBack()
	{
		Close();
		menu_base_.NextState("Back");
	}

	public void RetireButtonCallBack()
	{
		BattleDataSystem battle_data_system = GameSystem.instance.data_system.battle_data_system;
		GameSystem.instance.button_system.state = ButtonState.Off;
		base.transform.localScale = new Vector3(1f, 0f, 1f);
		// Same result test as the strategy screen: neither kCLEAR nor zero means a retire, which
		// drops the gathered items.
		if (battle_data_system.battle_result.result != BattleDataSystem.BATTLE_RESULT.kCLEAR && battle_data_system.battle_result.result != 0)
		{
			SpeedrunSystem speedrun_system = GameSystem.instance.data_system.speedrun_system;
			speedrun_system.get_item_data.Clear();
			speedrun_system.result_type_ = SpeedrunResultType.Retire;
			menu_base_.NextState("Retire");
		}
		else
		{
			DataSystem data_system = GameSystem.instance.data_system;
			// A return keeps the run's items by handing result_data's list to get_item_data.
			data_system.speedrun_system.get_item_data = data_system.speedrun_system.result_data.get_all_item_data;
			GameSystem.instance.data_system.speedrun_system.result_type_ = SpeedrunResultType.Return;
			menu_base_.NextState("Return");
		}
	}

	public void SuspensionCButtonCallBack()
	{
		base.transform.localScale = new Vector3(1f, 0f, 1f);
		menu_base_.NextState("Suspension");
	}

	public void HelpButtonCallBack()
	{
		DataSystem data_system = GameSystem.instance.data_system;
		base.transform.localScale = new Vector3(1f, 0f, 1f);
		// Picks the help page with the same result test used for retire and return.
		if (data_system.battle_data_system.battle_result.result != BattleDataSystem.BATTLE_RESULT.kCLEAR && data_system.battle_data_system.battle_result.result != 0)
		{
			menu_base_.NextState("HelpRetire");
		}
		else
		{
			menu_base_.NextState("HelpReturn");
		}
	}
}
