/*
 * Sets up the quest scene and runs the retire and exit path. Start caches the game system, hides
 * screen_obj_, registers the character pool, creates the "Quest", "Adventure" and "BackGround"
 * pool tags, and only then activates body_. Retiring runs as a coroutine: it fades to black and
 * waits for the fade, records a retire result, clears the backup load flag, destroys scenes 0 and
 * 1, and then ends the quest. The end step picks the next scene from the battle type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuestMain : MonoBehaviour {

	GameSystem				game_system_ = null;			//!< ゲームシステム
	SceneState				scene_state_ = null;


	public GameObject screen_obj_;					// スクリーンオブジェクト

	[SerializeField]
	GameObject body_ = null;
	[SerializeField]
	MessageCtrl message_ctrl_ = null;	// メッセージ管理
	[SerializeField]
	AdventureCtrl adventure_ctrl_ = null;	// アドベンチャー管理
	[SerializeField]
	QuestSceneCtrl scene_ctrl_ = null;		// シーン管理
	[SerializeField]
	QuestUICtrl UI_ctrl_ = null;			// UI管理
	[SerializeField]
	QuestEffectCtrl effect_ctrl_ = null;			// エフェクト管理
	[SerializeField]
	QuestEventCtrl event_ctrl_ = null;				//!< イベント管理
	[SerializeField]
	QuestCtrl quest_ctrl_ = null;					//!< クエスト管理

	/// <summary>
	/// The setters let QuestCtrl.CreateCtrl inject the spawned controllers after the scene has
	/// loaded.
	/// </summary>
	public SceneState scene_state { get { return scene_state_; } set { scene_state_ = value; } }
	public MessageCtrl message_ctrl { get { return message_ctrl_; } set { message_ctrl_ = value; } }
	public AdventureCtrl adventure_ctrl { get { return adventure_ctrl_; } set { adventure_ctrl_ = value; } }
	public QuestSceneCtrl scene_ctrl { get { return scene_ctrl_; } }
	public QuestUICtrl UI_ctrl { get { return UI_ctrl_; } }
	public QuestEffectCtrl effect_ctrl { get { return effect_ctrl_; } }
	public QuestEventCtrl event_ctrl { get { return event_ctrl_; } set { event_ctrl_ = value; } }
	public QuestCtrl quest_ctrl { get { return quest_ctrl_; } }

	void Start()
	{
		game_system_ = GameSystem.instance;
        screen_obj_.SetActive( false );

		//	キャラクターのプールの登録
		game_system_.common_resources.SetCharacterSpawnPool();

		//	専用プールの生成
		game_system_.pool_system.CreateTag( "Quest" );
		game_system_.pool_system.CreateTag( "Adventure" );
		game_system_.pool_system.CreateTag( "BackGround" );

		// body_ is activated only after the pools and tags above exist.
		body_.SetActive( true );
	}


	// リタイア
	public void OnRetire() {
		StartCoroutine( RetireWait() );
	}

	IEnumerator RetireWait()
	{
		var fade_ = Fade.instance;
		fade_.fade_out( Color.black, 0 );

		// Checks once per frame until the fade reports it is finished. Only after that are the
		// result and the scene change applied.
		while ( !fade_.is_end )
        {
			yield return null;
		}

		var battle_data_system = game_system_.data_system.battle_data_system;
		// The retire result is written before end() runs, so the scene reached afterwards sees
		// kRETIRE.
		battle_data_system.battle_result.result = BattleDataSystem.BATTLE_RESULT.kRETIRE;

		game_system_.backup_system.backup_load_flags = BackupSystem.BACKUP_SYSTEM_LOAD.kNONE_LOAD;


		clear();
		end();
	}

	public void clear()
	{
		scene_ctrl_.sceneDestroy( 0 );
		scene_ctrl_.sceneDestroy( 1 );
	}

	public void end()
	{
		game_system_.data_system.quest_data_system.QuestEnd();

		var battle_data_system = game_system_.data_system.battle_data_system;

		// A battle type outside the three cases leaves this empty, and the empty value is still
		// passed to setScene.
		string select_scene = string.Empty;

		switch ( battle_data_system.battle_type )
		{
			case BattleDataSystem.BATTLE_TYPE.NORMAL:
				select_scene = "QuestResult";
				break;
			case BattleDataSystem.BATTLE_TYPE.SPEED_RUN:
				select_scene = "SpeedrunResult";
				break;
			case BattleDataSystem.BATTLE_TYPE.ARENA:
				select_scene = "Menu_Arena";
				break;
		}

		game_system_.scene_ctrl.setScene( select_scene, false );
	}
}
