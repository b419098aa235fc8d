/*
 * Runs the battle command picker: an endless, wrapping scroll of buttons for the controlled
 * character's basic attack and skills. WindowActive resets the scroll, sets its range and opens
 * the panel. InitializeButton and OnInitializeItem map each spawned button to a command, and
 * OpenCoroutine centres the attack button and fades the panel in. GetHoveredObject picks the
 * centred button and calls OnCentor, which highlights it, hides its neighbours and reports the
 * choice. Tapping the centred button confirms it. callBack_ receives a command index on selection
 * and -1 on confirmation. Icons must first be loaded into wp_icon_dic_ through IconLoad.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CommandBattleMenuManager : BattleUIBase
{
	public GameObject body_;

	[SerializeField]
	private Common.UI.EndlessScrollElementController scroll_element_ctrl_;

	[SerializeField]
	private Common.UI.EndlessScroll endless_scroll_;

	[SerializeField]
	private EndlessScrollView scrol_view_;

	[SerializeField]
	private UIPanel body_panel_;

	[SerializeField]
	private UICenterOnChild centor_on_child_;

	[SerializeField]
	private GetHoveredObject hovered_obj_;

	[SerializeField]
	private VolumAnimation vol_anime_;

	public UIPanel panel_;

	private bool is_open;

	private bool asset_load;

	private bool is_icon_load_;

	/// <summary>
	/// -1 until a window has opened; afterwards 0 means the basic attack and 1..n index
	/// SkillParamList at n-1.
	/// </summary>
	private int select_kind = -1;

	private AssetsDataLoad.AssetsData icon_asset_;

	/// <summary>
	/// Keyed by command parameters; a value may be null when no matching icon texture was found.
	/// </summary>
	public Dictionary<MotionParamClass, Texture> wp_icon_dic_ = new Dictionary<MotionParamClass, Texture>();

	private CharacterControl target_;

	private List<CommandBattleButtonControl>          button_list_ = new List<CommandBattleButtonControl>();
	/// <summary>
	/// Holds the same controls as button_list_. The dictionary resolves the hovered GameObject, and
	/// the list is sorted by wrap_index in OnCentor.
	/// </summary>
	private Dictionary<GameObject, CommandBattleButtonControl> button_dic_  = new Dictionary<GameObject, CommandBattleButtonControl>();

	/// <summary>
	/// Set when a tap starts re-centring. It stops OnCentor from reporting drag selections, and it
	/// makes OnFinished confirm instead of select.
	/// </summary>
	private bool on_tap_;

	/// <summary>
	/// Called with the selected command index, or with -1 when a command is confirmed.
	/// </summary>
	public event Action<int> callBack_;

	public bool is_icon_load
	{
		get { return this.is_icon_load_; }
	}

	public bool open
	{
		get { return this.is_open; }
	}

	/// <summary>
	/// Each call adds at most one entry to wp_icon_dic_. The shared icon bundle is requested only
	/// once across all calls.
	/// </summary>
	public void IconLoad(MotionParamClass param)
	{
		this.StartCoroutine(this.icon_load_(param));
		return;
	}

	public void WindowActive(CharacterControl target)
	{
		this.is_open  = true;
		this.target_  = target;
		this.body_.SetActive(true);
		on_tap_ = false;
		vol_anime_.reset();
		hovered_obj_.current_hovered_object_ = null;
		scroll_element_ctrl_.Clear();
		button_dic_.Clear();
		button_list_.Clear();
		scroll_element_ctrl_.Initialize(new UIWrapContent.OnInitializeItem(OnInitializeItem), new Action<GameObject>(InitializeButton), "Button");
		// Range length is (skills+1)*2, at least 6 for an odd skill count or 5 for an even one,
		// and at most 99. For example, 0 skills gives 5, 1 skill gives 6 and 3 skills gives 8.
		scroll_element_ctrl_.SetRange(1, Mathf.Clamp((target_.SkillParamList.Count + 1) * 2, (target_.SkillParamList.Count % 2 != 0) ? 6 : 5, 99));
		endless_scroll_.ForceUpdateItem();
		// Index 0 is the basic attack, which OpenCoroutine centres on.
		select_kind  = 0;
		if (GameSystem.instance.data_system.user_param.show_battle_wait_time) {
			WaitTimeRender(true);
		} else {
			WaitTimeRender(false);
		}
		// These subscriptions are undone in WindowClose or OnTapButton; without that undo,
		// reopening would add duplicate handlers.
		ui_control.kizuna_gauge_controller.onpush_             += KizunaDriveButtonPush;
		ui_control.menu_control.callBack_retire                += ui_control.battle_main.battle_state.OnRetire;
		ui_control.menu_control.Open(QuestMenu.ScenType.BATTLE);
		ui_control.order_icon_maanager.SetGhostIcon(target_, target_.GetMotionParam(select_kind));
		StartCoroutine(OpenCoroutine());
	}

	/// <summary>
	/// Runs for each spawned item. The key check lets reused items keep their existing
	/// registration.
	/// </summary>
	private void InitializeButton(GameObject spawned_go)
	{
		if (!button_dic_.ContainsKey(spawned_go)) {
			CommandBattleButtonControl _ctrl = spawned_go.GetComponent<CommandBattleButtonControl>();
			_ctrl.hoverd_anchor_ = hovered_obj_;
			_ctrl.Select(false);
			_ctrl.ontap_ = OnTapButton;
			button_dic_.Add(spawned_go, _ctrl);
			button_list_.Add(_ctrl);
		}
	}

	private IEnumerator OpenCoroutine()
	{
		vol_anime_.play();

		// The wrap index equal to the skill count maps to button_index 0 in OnInitializeItem. For
		// 0 or 1 skills it is raised to 2 or 3, which still maps to 0. For example, 1 skill gives
		// 3 % 2 = 1, and 1 - 1 = 0.
		int centor_index = target_.SkillParamList.Count;
		if (centor_index < 2)
			centor_index += 2;
		foreach (var icon in button_dic_) {
			if (icon.Value.wrap_index == centor_index) {
				this.centor_on_child_.CenterOn(icon.Value.cached_transform_);
				break;
			}
		}

		foreach (var icon in button_dic_) {
			this.SetButton(icon.Value);
			icon.Value.ButtonDisable();
		}

		GameSystem.instance.sound_ctrl.PlaySE("se_bt_0019", false);

		// For 0.6 seconds the hovered button is cancelled and the centre state is reapplied every
		// frame while the buttons stay disabled.
		float time = 0;
		while (time < 0.6f) {
			time += Time.deltaTime;
			button_dic_[this.hovered_obj_.current_hovered_object_].Cancel();
			OnCentor(this.hovered_obj_.current_hovered_object_);
			yield return null;
		}

		// The window may have been closed during the intro, in which case the buttons stay
		// disabled.
		if (!this.is_open)
			yield break;

		foreach (var icon in button_dic_) {
			icon.Value.ButtonEnable();
		}
		button_dic_[this.hovered_obj_.current_hovered_object_].Cancel();

		SetExternalInput(true);
		GameSystem.instance.tutorial_system.Call_OnCommunicationEnded("BUTTON_APPEARED");
	}

	void OnInitializeItem(GameObject go, int wrap_index, int real_index)
	{
		this.button_dic_[go].wrap_index = wrap_index;
		// Wrap indices cycle through skills+1 commands in reverse order. For example, with 2
		// skills, wrap index 4 gives 4 % 3 = 1, so button_index is 2 - 1 = 1, which is
		// SkillParamList[0].
		int cycle_index = wrap_index % (this.target_.SkillParamList.Count + 1);
		this.button_dic_[go].button_index = (this.target_.SkillParamList.Count - cycle_index);
		this.SetButton(this.button_dic_[go]);
	}

	private void OnCentor()
	{
		this.OnCentor(this.hovered_obj_.current_hovered_object_);
	}

	private void OnCentor(GameObject target_obj)
	{
		foreach (var kvp in this.button_dic_) {
			kvp.Value.Select(kvp.Key == target_obj);
		}
		this.select_kind = this.button_dic_[target_obj].button_index;
		// Sorting by wrap_index makes list positions follow the on-screen order, so neighbours can
		// be found by position.
		this.button_list_.Sort((CommandBattleButtonControl a, CommandBattleButtonControl b) => {
			return a.wrap_index - b.wrap_index;
		});
		Color col = Color.white;
		col.a = 0f;
		// Neighbour positions are wrapped by GetLoopCount and then matched against each button's
		// wrap_index. Matching buttons get transparent white as their target colour.
		int button_index = this.button_list_.IndexOf(this.button_dic_[target_obj]);
		List<int> hidden_wrap_indices = new List<int>();
		if (this.target_.SkillParamList.Count > 0) {
			// One left neighbour is hidden when there is a single skill and two when there are
			// more. On the right, one is hidden for 3 skills and two for 4 or more.
			int left_count = (this.target_.SkillParamList.Count <= 1) ? 1 : 2;
			for (int j = 0; j < left_count; j++) {
				hidden_wrap_indices.Add(this.GetLoopCount(button_index - j - 1));
			}
		}
		if (this.target_.SkillParamList.Count > 2) {
			int right_count = (this.target_.SkillParamList.Count <= 3) ? 1 : 2;
			for (int k = 0; k < right_count; k++) {
				hidden_wrap_indices.Add(this.GetLoopCount(button_index + k + 1));
			}
		}
		for (int i = 0; i < hidden_wrap_indices.Count; i++) {
			foreach (CommandBattleButtonControl command_battle_button_control in this.button_list_) {
				if (hidden_wrap_indices[i] == command_battle_button_control.wrap_index) {
					command_battle_button_control.SetTargetColor(col);
				}
			}
		}
		// Reports the selection only for user drags; centring started by a tap is reported by
		// OnTapButton instead.
		if (this.scrol_view_.isDragging && on_tap_ == false) {
			GameSystem.instance.sound_ctrl.PlaySE("se_qu_00_000_65", false);
			if (this.callBack_ != null) {
				this.callBack_(this.select_kind);
			}
		}
	}

	/// <summary>
	/// Wraps a position by one list length only. For example, with 6 buttons, -1 becomes 5 and 7
	/// becomes 1.
	/// </summary>
	private int GetLoopCount(int count)
	{
		if (count < 0) {
			return this.button_list_.Count + count;
		}
		if (count > this.button_list_.Count - 1) {
			return count - this.button_list_.Count;
		}
		return count;
	}

	public void WindowClose()
	{
		if (!this.is_open)
			return;
		foreach (var icon in button_dic_) {
			icon.Value.ButtonDisable();
		}
		ui_control.kizuna_gauge_controller.onpush_ -= KizunaDriveButtonPush;
		// The retire handler is removed and the menu closed only while some handler is still
		// attached; OnTapButton may already have done both.
		if (ui_control.menu_control.callBack_retire != null) {
			ui_control.menu_control.callBack_retire -= ui_control.battle_main.battle_state.OnRetire;
			ui_control.menu_control.Close();
		}
		this.is_open = false;
		SetExternalInput(false);
		// Playing the volume animation in reverse fades the panel out through AlphaChange.
		this.vol_anime_.reverse();
	}

	void KizunaDriveButtonPush()
	{
		ui_control.battle_log_manager.StartKizunaDrive();
		ui_control.battle_main.battle_state.StartKizunaDrive();
		ui_control.menu_control.Close();
		this.WindowClose();
	}

	private void DragStart()
	{
		this.button_dic_[this.hovered_obj_.current_hovered_object_].Select(true);
		// A one-shot subscription, because OnFinished removes itself.
		centor_on_child_.onFinished += OnFinished;
	}

	private void OnFinished()
	{
		centor_on_child_.onFinished -= OnFinished;
		// After a drag, the newly centred command is reported. After a tap, the centred command is
		// confirmed with -1.
		if (this.on_tap_ == false) {
			this.button_dic_[this.hovered_obj_.current_hovered_object_].Cancel();
			this.select_kind = this.button_dic_[this.hovered_obj_.current_hovered_object_].button_index;
			if (this.callBack_ != null) {
				this.callBack_(this.select_kind);
			}
		} else {
			this.button_dic_[this.hovered_obj_.current_hovered_object_].OnEntor();
			if (this.callBack_ != null) {
				GameSystem.instance.tutorial_system.Call_OnCommunicationEnded("ON_SELECT_FINISHED");
				this.callBack_(-1);
			}
		}
	}

	private void OnTapButton(GameObject button_obj)
	{
		var ts = GameSystem.instance.tutorial_system;
		// During the tutorial's return flow, taps on disabled skill slots only play a sound.
		if (ts.is_newbie_tutorial && ts.is_returning_from_tutorial_mission && ts.disabled_skill_slots.Contains(button_dic_[button_obj].button_index)) {
			GameSystem.instance.sound_ctrl.PlaySE("se_co_0003", false);
			return;
		}
		ui_control.kizuna_gauge_controller.onpush_      -= KizunaDriveButtonPush;
		ui_control.menu_control.callBack_retire         -= ui_control.battle_main.battle_state.OnRetire;
		ui_control.menu_control.Close();
		SetExternalInput(false);
		GameSystem.instance.sound_ctrl.PlaySE("se_co_0001", false);
		foreach (var icon in button_dic_) {
			icon.Value.ButtonDisable();
		}
		// Tapping the button that is already centred confirms it at once. Any other button is
		// first centred, and OnFinished then confirms it.
		if (this.hovered_obj_.current_hovered_object_ == button_obj) {
			this.button_dic_[this.hovered_obj_.current_hovered_object_].OnEntor();
			if (this.callBack_ != null) {
				GameSystem.instance.tutorial_system.Call_OnCommunicationEnded("ON_SELECT_FINISHED");
				this.callBack_(-1);
			}
		} else {
			this.on_tap_		  = true;
			centor_on_child_.onFinished += OnFinished;
			this.select_kind = this.button_dic_[button_obj].button_index;
			this.centor_on_child_.CenterOn(button_obj.transform);
			if (this.callBack_ != null) {
				this.callBack_(this.select_kind);
			}
		}
	}

	public void WaitTimeRender(bool render)
	{
		foreach (var icon in button_dic_) {
			icon.Value.WaitTimeRender(render);
		}
	}

	private void SetButton(CommandBattleButtonControl button)
	{
		// The attack icon is read without a key check, so its IconLoad must have finished before
		// any button is set up.
		if (button.button_index == 0) {
			button.SetButton(this.target_.AttackParam, this.target_, this.wp_icon_dic_[this.target_.AttackParam]);
		} else {
			if (this.wp_icon_dic_.ContainsKey(this.target_.SkillParamList[button.button_index - 1]))
				button.SetButton(this.target_.SkillParamList[button.button_index - 1], this.target_, this.wp_icon_dic_[this.target_.SkillParamList[button.button_index - 1]]);
			else
				button.SetButton(this.target_.SkillParamList[button.button_index - 1], this.target_, null);
		}
	}

	protected override void Start()
	{
		// The volume animation drives the body panel's alpha.
		vol_anime_.OnTween += new System.Action<float>(AlphaChange);
		scrol_view_.onDragStarted += DragStart;
		vol_anime_.reset();
		hovered_obj_.onHovered += this.OnCentor;
		base.Start();
	}

	void AlphaChange(float vol)
	{
		this.body_panel_.alpha = vol;
	}

	private void SetExternalInput(bool active)
	{
		var ts = GameSystem.instance.tutorial_system;
		// During the tutorial's return flow, external input stays off whatever the caller asks.
		if (ts.is_newbie_tutorial && ts.is_returning_from_tutorial_mission) {
			active = false;
		}
		ui_control.order_icon_maanager.ButtonEnable(active);
		ui_control.battle_main.battle_debug_system.ActiveConditionManager(active);
		if (active)
			GameSystem.instance.debug_input_system.SetCallBackDebugStatus("EnemyAllDead", AllDead);
		else
			GameSystem.instance.debug_input_system.DeleteDebugStatus("EnemyAllDead");
	}

	void AllDead(string dummy)
	{
		ui_control.battle_main.battle_state.AllEnemyDead();
	}

	private IEnumerator AssetBundleLoad()
	{
		// The asset_load flag keeps the bundle request to one, even when IconLoad runs for several
		// commands.
		if (this.asset_load)
			yield break;
		this.asset_load = true;
		AssetsDataLoad assets_data_load = GameSystem.instance.assets_data_load;
		AssetsDataLoad.AssetsData data = new AssetsDataLoad.AssetsData {
			path        = "AssetBundle/Icon/" ,
			name        = "skillicon" ,
			is_platform = true ,
			callback    = this.LoadEnd
		};
		StartCoroutine(assets_data_load.loadAsset(data));
		yield return null;
		// Polls every frame until the loader marks the data finished; is_icon_load_ then releases
		// every waiting icon_load_.
		while (true) {
			bool is_end      = true;
			if (!data.is_end) {
				is_end = false;
			}
			if (is_end) {
				break;
			}
			yield return null;
		}
		this.is_icon_load_    = true;
		yield break;
	}

	private IEnumerator icon_load_(MotionParamClass param)
	{
		StartCoroutine(this.AssetBundleLoad());
		while (!this.is_icon_load_) {
			yield return null;
		}
		Texture tex = null;
		int     in_master_id = param.attack_data.skill_id;
		DictionaryDataSystem dictionary_   = GameSystem.instance.data_system.dictionary_data_system;
		string  icon_type    = string.Empty;
		// A skill_id of 0, or missing attack data, leaves icon_type empty, so a null texture is
		// stored.
		if (in_master_id != 0) {
			MotionAttackData attack_data = dictionary_.GetMotionAttackData(in_master_id);
			if (attack_data != null) {
				icon_type = attack_data.icon_type;
			}
		}
		int icon_id = 0;
		if (icon_type != string.Empty) {
			icon_id = int.Parse(icon_type);
			// The icon number is zero-padded to four digits; for example, icon_type "12" gives
			// skill_command_icon_0012.
			string file_name_ = string.Format("skill_command_icon_{0:D4}", icon_id);
			foreach (var texture in this.icon_asset_.assets_list) {
				if (texture is Texture) {
					Texture obj_ = texture as Texture;
					if (obj_.name == file_name_) {
						tex      = obj_;
						break;
					}
				}
			}
		}
		// The first result stored for a parameter is kept, and later loads do not replace it.
		if (!this.wp_icon_dic_.ContainsKey(param)) {
			this.wp_icon_dic_.Add(param, tex);
		}
		yield break;
	}

	private void LoadEnd(AssetsDataLoad.AssetsData asset)
	{
		this.icon_asset_ = asset;
	}

	private void OnDestroy()
	{
		// Clears the loaded asset list as well as the icon map.
		this.wp_icon_dic_.Clear();
		if (this.icon_asset_ != null)
			this.icon_asset_.assets_list.Clear();
		this.icon_asset_ = null;
	}
}
