/*
 * Drives the strategy screen shown between speedrun floors. Awake takes the running StrategyMain
 * from MenuMainBase.current_scene_main, builds the team windows, fills the stage, floor and
 * retire-or-return labels, pins the top and bottom groups to screen anchors, and then lays out one
 * area button per floor. The button handlers either change the menu state through NextState or
 * spawn popups from the "Menu" pool. Sortie first locks the buttons and sends the party index
 * request, and the speedrun bookkeeping and the move to "Sortie" happen only in its success
 * handler. The animation-flag methods read and write state kept in team_manager_.
 */
using UnityEngine;
using WebClient;
using WebClient.API.coupler;
using WebClient.API.dungeon;
using WebClient.API.returning;
using WebClient.API.speedrun;
using WebClient.Struct;

public class MenuStrategy : MenuPrefabBase
{
	[SerializeField]
	private Transform top_;

	[SerializeField]
	private Transform bottom_;

	[SerializeField]
	private UILabel difficulty_;

	[SerializeField]
	private UILabel floor_text_;

	[SerializeField]
	private UILabel retire_text_;

	[SerializeField]
	private MenuStrategyTeamManager team_manager_;

	[SerializeField]
	private Transform item_list_window_;

	[SerializeField]
	private UIGrid area_grid_;

	[SerializeField]
	private Transform area_button_trans_;

	[SerializeField]
	private UISprite area_bar_sprite_;

	[SerializeField]
	private Transform drop_item_detail_window_prefab_;

	[SerializeField]
	private Vector3 top_position_ = Vector3.zero;

	[SerializeField]
	private Vector3 bottom_position_ = Vector3.zero;

	private StrategyMain main_;

	private MissionDropWindow drop_detail_window_;

	private dungeonUpdatePartyIndexAPI update_party_api_ = new dungeonUpdatePartyIndexAPI();

	private void Awake()
	{
		BattleDataSystem battle_data_system = GameSystem.instance.data_system.battle_data_system;
		main_ = (StrategyMain)MenuMainBase.current_scene_main;
		team_manager_.CreateTeamWindow(main_);
		difficulty_.text = GameSystem.instance.text_manager.GetTextData("stage").text;
		floor_text_.text = main_.system.area_data_list[main_.system.select_area_data].name;
		int shown_floor = main_.floor_;
		if (shown_floor == 0 || !main_.system.is_return)
		{
			shown_floor++;
		}
		TextManager.TextData textData = null;
		// The retire label is chosen when the last result is neither kCLEAR nor the enum's zero
		// value; any other result shows the return label.
		if (battle_data_system.battle_result.result != BattleDataSystem.BATTLE_RESULT.kCLEAR && battle_data_system.battle_result.result != 0)
		{
			textData = GameSystem.instance.text_manager.GetTextData("strategy_retire_button");
			retire_text_.text = textData.text;
			retire_text_.bitmapFont = textData.font_;
		}
		else
		{
			textData = GameSystem.instance.text_manager.GetTextData("strategy_return_button");
			retire_text_.text = textData.text;
			retire_text_.bitmapFont = textData.font_;
		}
		// Revenge runs override the choice above, so they always show the retire label.
		if (GameSystem.instance.data_system.speedrun_system.is_revenge)
		{
			textData = GameSystem.instance.text_manager.GetTextData("strategy_retire_button");
			retire_text_.text = textData.text;
			retire_text_.bitmapFont = textData.font_;
		}
		// Registers this component with main_ so the scene main can call back into it.
		main_.menu_strategy_ = GetComponent<MenuStrategy>();
		// On the first floor the speedrun floor id is seeded with the current quest mission id.
		if (main_.system.is_first_floor)
		{
			GameSystem.instance.data_system.speedrun_system.floor_id = GameSystem.instance.data_system.quest_data_system.mission_id;
		}
		// Assigning parent keeps the world position, so the local position and scale are set again
		// right after each reparent.
		top_.parent = main_.prefab_manager_.GetAnchor(Anchor.Top);
		top_.localPosition = top_position_;
		top_.localScale = Vector3.one;
		bottom_.parent = main_.prefab_manager_.GetAnchor(Anchor.Bottom);
		bottom_.localPosition = bottom_position_;
		bottom_.localScale = Vector3.one;
		SetArea();
	}

	private void SetArea()
	{
		PoolSystem pool_system = GameSystem.instance.pool_system;
		Transform transform = null;
		int info_id = main_.system.floor_data.info_id;
		MenuStrategyAreaButton menuStrategyAreaButton = null;
		int floor_index = 0;
		// Spawns one pooled button per floor of the selected area; the x offset is only a start
		// value, because area_grid_.Reposition lays the buttons out at the end.
		foreach (FloorInfo floor in main_.system.area_data_list[main_.system.select_area_data].floor_list)
		{
			transform = pool_system.Spawn("Menu", area_button_trans_, Vector3.zero, Quaternion.identity, area_grid_.transform);
			transform.localPosition = new Vector3((float)(0 + floor_index), 0f, 0f);
			transform.localScale = Vector3.one;
			menuStrategyAreaButton = transform.GetComponent<MenuStrategyAreaButton>();
			// Only the last two digits of the mission id are shown, e.g. 1205 % 100 = 5, which the
			// button prints as "05".
			menuStrategyAreaButton.SetFloorLabel(floor.mission_id % 100);
			// The button whose mission id equals floor_data.info_id is marked as the current
			// floor.
			if (floor.mission_id == info_id)
			{
				menuStrategyAreaButton.SetNowArea();
			}
			if (floor.mission_type == 1)
			{
				menuStrategyAreaButton.SetBox();
			}
			floor_index++;
		}
		// The bar spans the gaps between buttons: 4 floors give (4 - 1) * 115 = 345. With a single
		// floor the width is left unchanged rather than set to 0.
		if (main_.system.area_data_list[main_.system.select_area_data].floor_list.Count != 1)
		{
			area_bar_sprite_.width = (main_.system.area_data_list[main_.system.select_area_data].floor_list.Count - 1) * 115;
		}
		area_grid_.Reposition();
	}

	public void ReloadParty(int num)
	{
		// Marks slot num's animation as done before its team window is rebuilt from
		// main_.party_data_.
		team_manager_.end_animation_flag_[num] = true;
		team_manager_.ReloadTeamWindow(main_.party_data_, num);
	}

	public bool AllAnimationEnd()
	{
		return team_manager_.all_animation_end_;
	}

	/// <summary>
	/// Sets the overall flag and every per-slot flag to the same value.
	/// </summary>
	public void ChangeAllAnimationFlag(bool flag)
	{
		team_manager_.all_animation_end_ = flag;
		for (int i = 0; i < team_manager_.end_animation_flag_.Count; i++)
		{
			team_manager_.end_animation_flag_[i] = flag;
		}
	}

	public void PushRetireButton()
	{
		NextState("Retire");
	}

	public void PushSortieButton()
	{
		DataSystem data_system = GameSystem.instance.data_system;
		GameSystem.instance.sound_ctrl.PlaySE("se_co_0002");
		// Proceeds only when buttons are in the Normal or All state, and sets them Off at once so
		// further taps are ignored.
		if (GameSystem.instance.button_system.state == ButtonState.Normal || GameSystem.instance.button_system.state == ButtonState.All)
		{
			GameSystem.instance.button_system.state = ButtonState.Off;
			update_party_api_ = new dungeonUpdatePartyIndexAPI();
			// Each tap that gets through makes a new request, so the handler runs once per request.
			update_party_api_.on_succeeded += delegate
			{
				// Success handler: clears the return mission and result type, points the speedrun
				// floor id at the current mission and stores the chosen party number.
				data_system.data_param.return_mission_ = 0;
				data_system.speedrun_system.floor_id = data_system.quest_data_system.mission_id;
				data_system.speedrun_system.result_type_ = SpeedrunResultType.None;
				data_system.user_param.select_party_id = team_manager_.select_party_.number;
				if (data_system.speedrun_system.is_first_floor)
				{
					data_system.speedrun_system.is_first_floor = false;
				}
				// After a party death the backup system is told to load with kENMEY_LOAD.
				if (data_system.battle_data_system.battle_result.result == BattleDataSystem.BATTLE_RESULT.kDEADPARTY)
				{
					GameSystem.instance.backup_system.backup_load_flags = BackupSystem.BACKUP_SYSTEM_LOAD.kENMEY_LOAD;
				}
				// Every drop of every event on this floor is appended to the item list gathered so
				// far.
				foreach (DropEventData event_item in main_.system.floor_data.event_item_list)
				{
					foreach (GetItemData drop_item in event_item.drop_item_list)
					{
						main_.system.get_item_data.Add(drop_item);
					}
				}
				// Loaded avatars are unloaded and the list emptied only when it holds any.
				if (data_system.speedrun_system.avatar_list.Count != 0)
				{
					GameSystem.instance.common_resources.ControlerUnload(data_system.speedrun_system.avatar_list);
					data_system.speedrun_system.avatar_list.Clear();
				}
				data_system.QuestDataReset();
				// Kizuna gauge slot 0 takes the stored point of the party at party_number, after
				// QuestDataReset has run; the state change comes last.
				data_system.battle_data_system.kizuna_gauge[0].kizuna_gauge_num = data_system.speedrun_system.is_party_kizuna_point[data_system.speedrun_system.party_number];
				NextState("Sortie");
			};
			update_party_api_.Request(team_manager_.select_party_.number);
		}
	}

	public void PushEnemyButton()
	{
		SetEnemyDetailWindow();
	}

	private void SetEnemyDetailWindow()
	{
		// The window is spawned without a parent, then attached to this object and started at zero
		// scale.
		Transform transform = GameSystem.instance.pool_system.Spawn("Menu", drop_item_detail_window_prefab_, Vector3.zero, Quaternion.identity, null);
		transform.SetParent(base.gameObject.transform);
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.zero;
		drop_detail_window_ = transform.GetComponent<MissionDropWindow>();
		// The close callback gives the window object passed back to it to the "Menu" pool.
		drop_detail_window_.callBack_button = delegate(GameObject obj)
		{
			GameSystem.instance.pool_system.Despawn("Menu", obj.transform);
		};
		drop_detail_window_.SetData(main_.system.floor_data.enemy_list, Seven.ID_Kind.Mission.ReturnSectionNumber(main_.system.floor_data.info_id));
	}

	public void PushItemListWindow()
	{
		Transform transform = null;
		MenuStrategyItemListWindow menuStrategyItemListWindow = null;
		// The item list starts flattened on y and is filled with every item gathered in this run,
		// as a NowGet list.
		transform = GameSystem.instance.pool_system.Spawn("Menu", item_list_window_, Vector3.zero, Quaternion.identity, base.transform);
		transform.localPosition = Vector3.zero;
		transform.localScale = new Vector3(1f, 0f, 1f);
		menuStrategyItemListWindow = transform.GetComponent<MenuStrategyItemListWindow>();
		menuStrategyItemListWindow.SetItemIcon(ItemListWindowType.NowGet, main_.system.result_data.get_all_item_data);
	}
}
