/*
 * Builds the quest screen's runtime controllers and connects them. CreateCtrl spawns five
 * controller objects from the serialized prefabs through the shared pool under the "Quest" tag,
 * which QuestMain.Start creates with CreateTag. It parents each one under state_obj_ and then
 * hands each the references it needs. The spawn order matters because later controllers are given
 * the earlier instances: figure goes before message, and background, figure and message all go
 * before adventure. At the end QuestMain receives the message, adventure and event instances, so
 * its own copies of those fields are replaced by the spawned ones.
 */
using UnityEngine;

public class QuestCtrl : MonoBehaviour {

	/// <summary>
	/// Filled only by CreateCtrl, so it stays null until that method runs.
	/// </summary>
	GameSystem				game_system_ = null;			//!< ゲームシステム

	/// <summary>
	/// These hold the spawned instances, not the prefabs, and are assigned only in CreateCtrl.
	/// </summary>
	BgCtrl					bg_ctrl_ = null;				//!< 背景管理
	FigureCtrl				figure_ctrl_ = null;			//!< 立ち絵管理
	MessageCtrl				message_ctrl_ = null;			//!< メッセージ管理
	AdventureCtrl			adventure_ctrl_ = null;			//!< アドベンチャー管理
	QuestEventCtrl			event_ctrl_ = null;				//!< イベント管理

	/// <summary>
	/// These are the inspector-assigned templates; CreateCtrl always spawns fresh copies of them
	/// rather than using them directly.
	/// </summary>
	[SerializeField] BgCtrl			prefab_bg_ctrl_ = null;			//!< 背景管理プレハブ
	[SerializeField] FigureCtrl		prefab_figure_ctrl_ = null;		//!< 立ち絵管理プレハブ
	[SerializeField] MessageCtrl	prefab_message_ctrl_ = null;	//!< メッセージ管理プレハブ
	[SerializeField] AdventureCtrl	prefab_adventure_ctrl_ = null;	//!< アドベンチャー管理プレハブ
	[SerializeField] QuestEventCtrl	prefab_event_ctrl_ = null;		//!< イベント管理プレハブ

	/// <summary>
	/// Common parent for all five spawned controllers.
	/// </summary>
	[SerializeField] GameObject		state_obj_ = null;				//!< 管理用オブジェクト

	[SerializeField] QuestMain		quest_main_ = null;				//!< クエストメイン

	[SerializeField] GameObject		camera_main_ = null;			//!< メインカメラ
	[SerializeField] GameObject		camera_sub_ = null;				//!< サブカメラ

	[SerializeField] CameraViewport	camera_viewport_ = null;		//!< カメラビューポート

	[SerializeField] GameObject		UITop_ = null;					//!< 上空UI
	[SerializeField] GameObject		UITopRight_ = null;				//!< 右上UI
	[SerializeField] GameObject		UITopLeft_ = null;				//!< 左上UI
	[SerializeField] GameObject		UICenter_ = null;				//!< 中央UI
	[SerializeField] GameObject		UIBottom_ = null;				//!< 下UI
	[SerializeField] GameObject		UIBottomCenter_ = null;			//!< 中央下UI
	[SerializeField] GameObject		rootMain_ = null;				//!< メインルート
	[SerializeField] GameObject		rootSub_ = null;				//!< サブルート

	/// <summary>
	/// These accessors return the prefab assets, not the live instances created by CreateCtrl.
	/// </summary>
	public BgCtrl	prefab_bg_ctrl { get { return	prefab_bg_ctrl_; } }			//!< 背景管理プレハブアクセッサ
	public FigureCtrl prefab_figure_ctrl { get { return prefab_figure_ctrl_; } }	//!< 立ち絵管理プレハブアクセッサ
	public MessageCtrl prefab_message_ctrl { get { return prefab_message_ctrl_; } }	//!< メッセージ管理プレハブアクセッサ
	public AdventureCtrl prefab_adventure_ctrl { get { return prefab_adventure_ctrl_; } }	//!< アドベンチャー管理プレハブアクセッサ
	public QuestEventCtrl prefab_event_ctrl { get { return prefab_event_ctrl_; } }	//!< イベント管理プレハブアクセッサ

	public void CreateCtrl() {

		game_system_ = GameSystem.instance;

		// The object is spawned with no parent and reparented afterwards. Assigning
		// transform.parent keeps the world position, rotation and scale, so the local position and
		// scale are reset to zero and one after the move.
		bg_ctrl_ = game_system_.pool_system.Spawn( "Quest", prefab_bg_ctrl_.transform, Vector3.zero, Quaternion.identity, null ).GetComponent<BgCtrl>();
		bg_ctrl_.transform.parent = state_obj_.transform;
		bg_ctrl_.transform.localPosition = Vector3.zero;
		bg_ctrl_.transform.localScale = Vector3.one;
		bg_ctrl_.rootMain = rootMain_;
		bg_ctrl_.rootSub = rootSub_;

		// The figure controller has to exist before the message and adventure controllers, because
		// both are handed this instance.
		figure_ctrl_ = game_system_.pool_system.Spawn( "Quest", prefab_figure_ctrl_.transform, Vector3.zero, Quaternion.identity, null ).GetComponent<FigureCtrl>();
		figure_ctrl_.transform.parent = state_obj_.transform;
		figure_ctrl_.transform.localPosition = Vector3.zero;
		figure_ctrl_.transform.localScale = Vector3.one;
		figure_ctrl_.rootMain = rootMain_;
		figure_ctrl_.rootSub = rootSub_;

		// The message controller gets all six UI anchors plus the figure controller spawned just
		// above.
		message_ctrl_ = game_system_.pool_system.Spawn( "Quest", prefab_message_ctrl_.transform, Vector3.zero, Quaternion.identity, null ).GetComponent<MessageCtrl>();
		message_ctrl_.transform.parent = state_obj_.transform;
		message_ctrl_.transform.localPosition = Vector3.zero;
		message_ctrl_.transform.localScale = Vector3.one;
		message_ctrl_.UITop = UITop_;
		message_ctrl_.UITopRight = UITopRight_;
		message_ctrl_.UITopLeft = UITopLeft_;
		message_ctrl_.UICenter = UICenter_;
		message_ctrl_.UIBottom = UIBottom_;
		message_ctrl_.UIBottomCenter = UIBottomCenter_;
		message_ctrl_.figure_ctrl = figure_ctrl_;

		// This must follow the background, figure and message spawns, since it receives those
		// three instances. It gets only three of the six UI anchors.
		adventure_ctrl_ = game_system_.pool_system.Spawn( "Quest", prefab_adventure_ctrl_.transform, Vector3.zero, Quaternion.identity, null ).GetComponent<AdventureCtrl>();
		adventure_ctrl_.transform.parent = state_obj_.transform;
		adventure_ctrl_.transform.localPosition = Vector3.zero;
		adventure_ctrl_.transform.localScale = Vector3.one;
		adventure_ctrl_.camera_viewport = camera_viewport_;
		adventure_ctrl_.bg_ctrl = bg_ctrl_;
		adventure_ctrl_.figure_ctrl = figure_ctrl_;
		adventure_ctrl_.message_ctrl = message_ctrl_;
		adventure_ctrl_.camera_main = camera_main_;
		adventure_ctrl_.camera_sub = camera_sub_;
		adventure_ctrl_.UITop = UITop_;
		adventure_ctrl_.UITopRight = UITopRight_;
		adventure_ctrl_.UITopLeft = UITopLeft_;

		// The same QuestMain goes to the event controller and to three sibling components on the
		// same object. The event prefab is expected to carry QuestEventLoadCtrl,
		// QuestEventPlayCtrl and QuestEventLuaCtrl, because GetComponent yields null for a missing
		// component.
		event_ctrl_ = game_system_.pool_system.Spawn( "Quest", prefab_event_ctrl_.transform, Vector3.zero, Quaternion.identity, null ).GetComponent<QuestEventCtrl>();
		event_ctrl_.transform.parent = state_obj_.transform;
		event_ctrl_.transform.localPosition = Vector3.zero;
		event_ctrl_.transform.localScale = Vector3.one;
		event_ctrl_.quest_main = quest_main_;
		event_ctrl_.GetComponent<QuestEventLoadCtrl>().quest_main = quest_main_;
		event_ctrl_.GetComponent<QuestEventPlayCtrl>().quest_main = quest_main_;
		event_ctrl_.GetComponent<QuestEventLuaCtrl>().quest_main  = quest_main_;

		// Hands the spawned instances back to QuestMain through its setters, replacing whatever
		// was serialized there.
		quest_main_.message_ctrl = message_ctrl_;
		quest_main_.adventure_ctrl = adventure_ctrl_;
		quest_main_.event_ctrl = event_ctrl_;
	}
}
