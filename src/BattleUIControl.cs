/*
 * Builds the battle screen's UI. Start queues asynchronous Resources loads of each configured
 * prefab path; each prefab is spawned from a shared pool tag under one of the screen anchors,
 * registered in ui_list_, given this controller as ui_control, and handed to a callback that
 * stores it in a typed property. A counter limits how many loads run at once. is_Start reports
 * when queuing is done, no load is running and the loaded UIs have left ui_not_start_list.
 * SceneChange notifies every registered UI, shows the toggled elements again and parks the
 * controller outside the battle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleUIControl : MonoBehaviour, IAnchorHolder {
    //-- Const
    private const string battle_menu_pool_tag_ = "BattleMenu";

    //-- メンバー
    [SerializeField]
    private BattleMain battle_main_;
    [SerializeField]
    private Camera ui_camera_;
    /// <summary>
    /// Indexed by the Anchor enum value, so the array order has to match the enum's order.
    /// </summary>
    [SerializeField]
    private Transform[] anchors_;
    /// <summary>
    /// Every UI spawned through BattleUILoadAsync or BattleUIInstantiate; SceneChange notifies each
    /// entry.
    /// </summary>
    private List<BattleUIBase> ui_list_ = new List<BattleUIBase>();
    [SerializeField]
    private string skill_name_manager_path;
    [SerializeField]
    private string command_battle_menu_path;
    [SerializeField]
    private string anime_contrrol_path;
    [SerializeField]
    private string speed_control_path;
    [SerializeField]
    private string menu_control_path;
    [SerializeField]
    private string damage_sprite_manager_path;
    [SerializeField]
    private string buff_name_sprite_manager_path;
    [SerializeField]
    private string overkill_sprite_manager_path;
    [SerializeField]
    private string hit_sprite_manager_path;
    [SerializeField]
    private string battle_log_manager_path;
    [SerializeField]
    private string kizuna_gauge_path;
    [SerializeField]
	private string kizuna_gauge_enemy_path;
	[SerializeField]
	private string order_icon_maanager_path;
	[SerializeField]
	private string tresure_info_path;
	[SerializeField]
	private string wave_info_path;
	[SerializeField]
	private string friends_status_info_path;
	[SerializeField]
	private string unison_attack_line_path;
	[SerializeField]
	private string nav_bar_path;
    [SerializeField]
    private string skill_information_path;
    [SerializeField]
    private string chain_bonus_control_path;
    [SerializeField]
    private string hit_count_control_path;
    [SerializeField]
    private string passive_start_effect_path;
    [SerializeField]
	private string commandbattle_playerselect_path;



	public DamageNumberColor color_pallet;

    //-- プロパティ
    public BattleMain battle_main { get { return battle_main_; } }
    /// <summary>
    /// Each of these stays null until its prefab load finishes and its callback runs, so reading
    /// one early can return null.
    /// </summary>
    public DamageSpriteManager damage_sprite_manager { get; private set; }
    public OverkillSpriteManager overkill_sprite_manager { get; private set; }
    public BuffNameSpriteManager buff_name_sprite_manager { get; private set; }
    public HitSpriteManager hit_sprite_manager { get; private set; }
    public BattleAnimeControl anime_control { get; private set; }
    public BattleSpeedControl battle_speed_control { get; private set; }
    public QuestMenu menu_control { get; private set; }
    public SkillNameManager skill_name_manager { get; private set; }
    public CommandBattleMenuManager command_battle_menu_manager { get; private set; }
	public Battle.UI.BattleOrderIconManager order_icon_maanager { get; private set; }
	public BattlUITresureBoxInfo tresure_info { get; private set; }
	public BattlUIWaveInfo wave_info { get; private set; }
	public BattleUIFriendsStatusInfo friends_status_info { get; private set; }
	public BattleLogManager battle_log_manager { get; private set; }
	public KizunaGaugeController kizuna_gauge_controller{get;private set;}
	public KizunaGaugeControllerEnemy kizuna_gauge_controllerenemy{get;private set;}
	public UnisonAttackLineController unison_attack_line_controller { get; private set; }
	public PassiveStartEffectController passive_start_effect_controller { get; private set; }
	public BattleNavBarController navbar_controller { get; private set; }
    public BattleSkillInformation skill_information_controller { get; private set; }
    public BattleChainBonusController chain_bonus_controller { get; private set; }
    public BattlUIHitCountManager hit_count_manager { get; private set; }

    public CommandBattlePlayerSelect commandbattle_playerselect{get;private set;}

    public GameObject hp_gauge_anchor { get; private set; }

    /// <summary>
    /// Each asynchronous load adds its UI here; is_Start remains false until the list has been
    /// emptied.
    /// </summary>
    public List<BattleUIBase> ui_not_start_list = new List<BattleUIBase>();
    /// <summary>
    /// True only after Start has queued all loads, no load is between its increment and decrement
    /// of load_count, and ui_not_start_list is empty.
    /// </summary>
    public bool is_Start { get { return ui_not_start_list.Count == 0 && is_load_ && load_count == 0; } }

	[Space(15)]
	public List<GameObject> switch_display_list = new List<GameObject>();

	[SerializeField]
	private bool debug_enable_;


    bool is_load_ = false;
    /// <summary>
    /// Loads wait while load_count exceeds this value, so with 5 at most six loads are past the
    /// wait at the same time.
    /// </summary>
    private int load_max_count = 5;
    private int load_count = 0;
    public Camera ui_camera { get { return ui_camera_; } }
    //-- 関数
    public Transform GetAnchor(Anchor anchor)
    {
        // Casts the enum to an array index; a value at or beyond the array length throws.
        return anchors_[(int)anchor];
    }
    /// <summary>
    /// Stores the battle, activates the object and resets its local position and scale under its
    /// current parent.
    /// </summary>
    public void Initialize(BattleMain main)
    {
        battle_main_ = main;
        this.gameObject.SetActive(true);
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
    }
    public void SceneChange()
    {
        // Every registered UI is told about the scene change before the battle reference is
        // cleared.
        foreach(BattleUIBase ui in ui_list_)
        {
            ui.OnSceneChange();
        }
        // The toggled elements are set active again before the controller itself is deactivated.
        SwitchDisplayUI(true);
        battle_main_ = null;
		gameObject.SetActive(false);
		// Moves the deactivated controller under the transform of the battle resources manager.
		transform.parent = GameSystem.instance.data_system.battle_data_system.resources_manager_.transform;
    }
    public void SwitchDisplayUI(bool active)
    {
		foreach(GameObject o in switch_display_list)
		{
			o.SetActive(active);
		}
    }
	/// <summary>
	/// Every referenced component must already be loaded, or reading gameObject from its null
	/// property throws. Calling this twice adds each object twice.
	/// </summary>
	public void AddSwitchDisplay()
	{
		switch_display_list.Add(battle_speed_control.gameObject);
		switch_display_list.Add(menu_control.gameObject);
		switch_display_list.Add(tresure_info.gameObject);
		switch_display_list.Add(wave_info.gameObject);
		switch_display_list.Add(friends_status_info.gameObject);
		switch_display_list.Add(battle_log_manager.body_.gameObject);
		switch_display_list.Add(command_battle_menu_manager.body_);
		switch_display_list.Add(kizuna_gauge_controller.body);
		// Same condition as the enemy gauge load in Start, so the enemy gauge is listed only in
		// the cases where it was loaded.
		if(!EnabledChainBonus() && GameSystem.instance.data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.ARENA &&
		   GameSystem.instance.data_system.battle_data_system.wave_type != BattleDataSystem.WaveType.Boss)
			{
				switch_display_list.Add(kizuna_gauge_controllerenemy.body);
			}
				
		switch_display_list.Add(order_icon_maanager.body_object);
		switch_display_list.Add(navbar_controller.gameObject);
        switch_display_list.Add(chain_bonus_controller.gameObject);
        switch_display_list.Add(skill_information_controller.gameObject);
        switch_display_list.Add(hit_count_manager.gameObject);
	}

    void Start()
    {
        // Created first because every load below spawns under this tag.
        GameSystem.instance.pool_system.CreateTag(battle_menu_pool_tag_);
        // Each call only starts a coroutine, so the loads finish in any order, and the property
        // each callback sets is not ready when Start returns.
        BattleUILoad(menu_control_path, GetAnchor(Anchor.TopRight), (ui_base) =>
        {
            menu_control = (QuestMenu)ui_base;
            // The menu and the speed control each get their own UIPanel at depth 31 and a fixed
            // offset from the top-right anchor.
            menu_control.gameObject.AddComponent<UIPanel>().depth = 31;
            menu_control.transform.localPosition = new Vector3(-80, -40, 0);
        });
		BattleUILoad(order_icon_maanager_path, GetAnchor(Anchor.BottomRight),(ui_base)=>{
			order_icon_maanager = (Battle.UI.BattleOrderIconManager)ui_base;
			
		});
		BattleUILoad(tresure_info_path, GetAnchor(Anchor.TopRight), OnTresureInfoLoaded);
        BattleUILoad(speed_control_path, GetAnchor(Anchor.TopRight),  (ui_base) =>
        {
            battle_speed_control = (BattleSpeedControl)ui_base;
            battle_speed_control.transform.localPosition = new Vector3(-245, -40, 0);
            battle_speed_control.gameObject.AddComponent<UIPanel>().depth = 31;
        });
        BattleUILoad(damage_sprite_manager_path, GetAnchor(Anchor.Centor), OnDamageSpriteManagerLoaded);
		BattleUILoad(wave_info_path, GetAnchor(Anchor.TopLeft), OnWaveInfoLoaded);
        BattleUILoad(buff_name_sprite_manager_path, GetAnchor(Anchor.Centor), OnBuffNameSpriteManagerLoaded);
        BattleUILoad(anime_contrrol_path, GetAnchor(Anchor.Centor), OnAnimeControlLoaded);
        BattleUILoad(skill_name_manager_path, GetAnchor(Anchor.Centor), OnSkillNameManagerLoaded);
		BattleUILoad(unison_attack_line_path, GetAnchor(Anchor.Centor), OnUnisonAttackLineLoaded);
        BattleUILoad(passive_start_effect_path, GetAnchor(Anchor.Centor), OnPassiveStartEffectLoaded);
        BattleUILoad(battle_log_manager_path, GetAnchor(Anchor.CentorLeft), OnBattleLogManagerLoaded);
		BattleUILoad(friends_status_info_path, GetAnchor(Anchor.BottomLeft), OnFriendsStatusInfoLoaded);
        BattleUILoad(command_battle_menu_path, GetAnchor(Anchor.BottomRight), OnCommandBattleMenuLoaded);
		BattleUILoad(nav_bar_path, GetAnchor(Anchor.BottomLeft), OnNavBarLoaded);
        BattleUILoad(skill_information_path, GetAnchor(Anchor.Centor),OnSkillInformationLoaded);
        BattleUILoad(chain_bonus_control_path, GetAnchor(Anchor.TopLeft), OnChainBonusLoaded);
        BattleUILoad(hit_count_control_path, GetAnchor(Anchor.TopRight), OnHitCountManagerLoaded);
        // Created synchronously, so hp_gauge_anchor is set as soon as Start returns, unlike the
        // loaded UI.
        hp_gauge_anchor = MakeObject("HPGaugeAnchor", GetAnchor(Anchor.Centor));
        BattleUILoad(kizuna_gauge_path,GetAnchor(Anchor.TopRight),OnKizunaGaugeLoaded);

		BattleDataSystem battle_data_system = GameSystem.instance.data_system.battle_data_system;
		// The enemy gauge loads only in an arena battle that is not a boss wave and only while
		// chain bonus is off. debug_enable_ turns chain bonus on and so skips this load.
		if(!EnabledChainBonus() && battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.ARENA &&
		   battle_data_system.wave_type != BattleDataSystem.WaveType.Boss)
			{
				BattleUILoad(kizuna_gauge_enemy_path,GetAnchor(Anchor.TopLeft),OnKizunaGaugeEnemyLoaded);
			}


		BattleUILoad(commandbattle_playerselect_path,GetAnchor(Anchor.Centor),OnCommandBattlePlayerSelectLoaded);

		// Set once every load is queued, not finished; is_Start therefore also checks load_count
		// and ui_not_start_list.
		is_load_ = true;
    }

	public bool EnabledChainBonus()
	{
        // debug_enable_ forces chain bonus on without asking the battle.
        if (debug_enable_) { return true; }
        return battle_main_.EnabledChainBonus();
	}

	public void BattleUILoad(string path, Transform anchor, System.Action<BattleUIBase> call_back)
	{
		StartCoroutine(BattleUILoadAsync(path, anchor, call_back));
	}
	/// <summary>
	/// Throttled load: wait for a slot, load the prefab without blocking, spawn it under the
	/// anchor, register it, then run the callback before releasing the slot.
	/// </summary>
	IEnumerator BattleUILoadAsync(string path, Transform anchor, System.Action<BattleUIBase> call_back)
	{
		while(load_max_count < load_count) yield return null;//ロード限界を超えているか
		// StartCoroutine runs each coroutine up to its first yield at once. The first six calls
		// from Start therefore take slots immediately (load_count 0 to 6), and the seventh waits
		// because 6 > 5.
		load_count++;

		ResourceRequest trs_src = Resources.LoadAsync<Transform>(path);

		while(trs_src.isDone == false) yield return null;

		Transform src = trs_src.asset as Transform;
		// Spawned at the zero position under the anchor; local position and scale are then reset
		// so the prefab sits exactly on the anchor.
		Transform ui_trs = GameSystem.instance.pool_system.Spawn(
				battle_menu_pool_tag_
				, src
				, Vector3.zero
				, Quaternion.identity
				, anchor);

        ui_trs.name = src.name + "(Clone)";

        BattleUIBase base_ = ui_trs.GetComponent<BattleUIBase>();
		ui_list_.Add(base_);
        ui_trs.localPosition = Vector3.zero;
        ui_trs.localScale = Vector3.one;

        // Assigned before the callback, so the callback can already use ui_control through the UI.
        base_.ui_control = this;

        Utility.SetLayerAllChildren(ui_trs, LayerMask.NameToLayer("UIMain"));

        ui_not_start_list.Add(base_);

        // The callback runs while the slot is still held; load_count drops only afterwards.
        call_back(base_);
        load_count--;
	}
    /// <summary>
    /// Synchronous spawn for an already-loaded prefab. It registers the UI and sets ui_control but,
    /// unlike the async path, does not rename it, change its layer or add it to ui_not_start_list.
    /// </summary>
    public BattleUIBase BattleUIInstantiate(Transform src, Transform anchor)
    {
        Transform ui_trs = GameSystem.instance.pool_system.Spawn(
                battle_menu_pool_tag_
                , src
                , Vector3.zero
                , Quaternion.identity
                , anchor);

        BattleUIBase base_ = ui_trs.GetComponent<BattleUIBase>();
		ui_list_.Add(base_);
        base_.transform.parent = anchor;
        base_.transform.localPosition = Vector3.zero;
        base_.transform.localScale = Vector3.one;

        base_.ui_control = this;

        return base_;
    }

	/// <summary>
	/// Empty object parented to the anchor with zero local position and unit local scale.
	/// </summary>
	private GameObject MakeObject(string name, Transform anchor)
	{
		GameObject obj = new GameObject(name);
        obj.transform.parent = anchor;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        return obj;
	}

    private void OnMenuControlLoaded(BattleUIBase ui_base)
    {
        menu_control = (QuestMenu)ui_base;
        menu_control.gameObject.AddComponent<UIPanel>().depth = 31;
        menu_control.transform.localPosition = new Vector3(-80, -40, 0);
    }
	private void OnOrderIconManagerLoaded(BattleUIBase ui_base){
		order_icon_maanager = (Battle.UI.BattleOrderIconManager)ui_base;
	}
	private void OnTresureInfoLoaded(BattleUIBase ui_base){
		tresure_info = (BattlUITresureBoxInfo)ui_base;
	}

    private void OnSpeedControlLoaded(BattleUIBase ui_base)
    {
        battle_speed_control = (BattleSpeedControl)ui_base;
        battle_speed_control.transform.localPosition = new Vector3(-245, -40, 0);
        battle_speed_control.gameObject.AddComponent<UIPanel>().depth = 31;
    }
    private void OnDamageSpriteManagerLoaded(BattleUIBase ui_base)
    {
        damage_sprite_manager = (DamageSpriteManager)ui_base;
    }
	private void OnWaveInfoLoaded(BattleUIBase ui_base){
		wave_info = (BattlUIWaveInfo)ui_base;
	}
    private void OnBuffNameSpriteManagerLoaded(BattleUIBase ui_base)
    {
        buff_name_sprite_manager = (BuffNameSpriteManager)ui_base;
    }

    private void OnAnimeControlLoaded(BattleUIBase ui_base)
    {
        anime_control = (BattleAnimeControl)ui_base;
    }
    private void OnSkillNameManagerLoaded(BattleUIBase ui_base)
    {
        skill_name_manager = (SkillNameManager)ui_base;
    }
	private void OnUnisonAttackLineLoaded(BattleUIBase ui_base){
		unison_attack_line_controller = (UnisonAttackLineController)ui_base;
	}

    private void OnPassiveStartEffectLoaded(BattleUIBase ui_base)
    {
        passive_start_effect_controller = (PassiveStartEffectController)ui_base;
    }
    private void OnBattleLogManagerLoaded(BattleUIBase ui_base)
    {
        battle_log_manager = (BattleLogManager)ui_base;
    }
	private void OnFriendsStatusInfoLoaded(BattleUIBase ui_base){
		friends_status_info = (BattleUIFriendsStatusInfo)ui_base;
	}
    private void OnCommandBattleMenuLoaded(BattleUIBase ui_base)
    {
        command_battle_menu_manager = (CommandBattleMenuManager)ui_base;
    }
	private void OnNavBarLoaded(BattleUIBase ui_base){
		navbar_controller = (BattleNavBarController)ui_base;
	}

    private void OnSkillInformationLoaded(BattleUIBase ui_base)
    {
        skill_information_controller = (BattleSkillInformation)ui_base;
    }
    private void OnChainBonusLoaded(BattleUIBase ui_base)
    {
        chain_bonus_controller = (BattleChainBonusController)ui_base;
    }
    private void OnHitCountManagerLoaded(BattleUIBase ui_base)
    {
        hit_count_manager = (BattlUIHitCountManager)ui_base;
    }

	private void OnKizunaGaugeLoaded(BattleUIBase ui_base)
	{
		kizuna_gauge_controller = (KizunaGaugeController)ui_base;
	}
	private void OnKizunaGaugeEnemyLoaded(BattleUIBase ui_base)
	{
		kizuna_gauge_controllerenemy = (KizunaGaugeControllerEnemy)ui_base;
	}

    private void OnCommandBattlePlayerSelectLoaded(BattleUIBase ui_base)
    {
        commandbattle_playerselect = (CommandBattlePlayerSelect)ui_base;
    }
}
