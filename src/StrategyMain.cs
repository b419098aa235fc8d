/*
 * Holds shared state and scene setup for the strategy screen. StrategyDataController fills its
 * public lists, and menu prefabs such as MenuStrategyShopCheck read its selection fields after
 * finding it by the object name StrategyMain. Awake caches the speedrun system, copies the
 * selected party id, records and saves STRATEGY as the backup scene, and locks the buttons. Start
 * plays the BGM, loads the quest sounds and fades in. When is_speedrun_revenge is set, it first
 * waits for the defeat report to the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StrategyMain : MenuMainBase {
	#region structure
    public MenuStrategy menu_strategy_;
	public MenuStrategyShopSelectWindow shop_select_window_;

	public List<StrategyPartyData> party_data_ = new List<StrategyPartyData>();
	public List<StrategyShopData>  shop_data_  = new List<StrategyShopData >();

	public List<Transform>          party_window_trans_ = new List<Transform>();
	public List<MenuStrategyShopPlate> shop_plate_list = new List<MenuStrategyShopPlate> ();

    public StrategyPartyData    select_party_;
    public StrategyShopData     select_item_;

	public int item_Target_party_;
	public bool retire_;
	public int floor_;

    private SpeedrunSystem system_;
	#endregion

	#region accessor
	public SpeedrunSystem system{get{ return system_; }}
	#endregion

	#region mb
	protected override void Awake()
	{
		var game_system = GameSystem.instance;
		system_ = game_system.data_system.speedrun_system;

		//パーティー番号の持ち回り
		game_system.data_system.speedrun_system.party_number = game_system.data_system.user_param.select_party_id;

		//画面遷移時にシリアライズする
		game_system.backup_system.battle_backup_system_.backup_battle_param.backup_scene_ = BACKUP_SCENE.STRATEGY;
		game_system.backup_system.battle_backup_system_.SaveParam();
		
		game_system.button_system.state = ButtonState.Off;

		//画面遷移からの初期処理
		game_system.loading.end();
		base.Awake();
	}
	
	protected override void Start()
	{
		#region SE

		GameSystem.instance.sound_ctrl.FadeBGMIn("bgm", "bgm/", "bgm_speedrun_0001", true, 15.0f);
		
		base.Start();

		// 必要なSE読み込む
		GameSystem.instance.sound_ctrl.SoundDataLoadList("se/", "sound_quest", EndLoadSoundData);

		#endregion SE

		// 蘇生してたら
		if(GameSystem.instance.backup_system.battle_backup_system_.is_speedrun_revenge)
		{
			dungeonDefeatAPI dungeon_defeat_api = new dungeonDefeatAPI();
			// In this branch the fade-in starts only from the success handler.
			dungeon_defeat_api.on_succeeded += (WebClient.API.dungeon.dungeonDefeatResponse in_response) =>
			{
				StartCoroutine(FadeIn());
			};
			dungeon_defeat_api.Request();
		}
		else
		{
			StartCoroutine( FadeIn() );
		}
	}

	#region SE
	private void EndLoadSoundData()
	{
		GameSystem.instance.button_system.state = ButtonState.All;;
	}
	#endregion

	protected override void EndCallBack()
	{
		base.EndCallBack();
	} // protected override void EndCallBack()
	#endregion

	#region IEnum
	/// <summary>
	/// Returns one frame after the fade reports is_end.
	/// </summary>
	IEnumerator FadeIn() {
		//フェードインさせてスクリプト側からボタンから入力が入らないようにする
		Fade fade_ = null;
		fade_ = GameSystem.instance.fade;
		fade_.fade_in();
		while (true) {
			if (fade_.is_end) {
				break;
			}
			yield return null;
		}
		yield return null;
	}
	#endregion

} // public class StrategyMain : MenuMainBase
