/*
 * Gives the result controllers the scene's UI anchors (center, right, bottom and background) and
 * the prefabs they spawn. It also holds the runtime result, result ADV and mission pay
 * controllers, which are assigned from outside through their setters. Start creates the pool tags
 * that spawns in this scene use, including "SpeedrunResult" for SpeedrunResultAdvCtrl.Init.
 */
using UnityEngine;

public class SpeedrunResultMain : MonoBehaviour {
	private SpeedrunResultCtrl speedrun_result_ctrl_;
	public SpeedrunResultCtrl speedrun_result_ctrl{ get { return speedrun_result_ctrl_; } set { speedrun_result_ctrl_ = value; }}
	private SpeedrunResultAdvCtrl speedrun_result_adv_ctrl_;
	public SpeedrunResultAdvCtrl speedrun_result_adv_ctrl{ get { return speedrun_result_adv_ctrl_; } set { speedrun_result_adv_ctrl_ = value; }}

	[SerializeField]
	private GameObject UICenter_;
	public GameObject UICenter { get { return UICenter_; } }
	[SerializeField]
	private GameObject UIRight_;
	public GameObject UIRight { get { return UIRight_; } }
	[SerializeField]
	private GameObject bottom_;
	public GameObject bottom { get { return bottom_; } }
	[SerializeField]
	private GameObject back_ground_;
	public GameObject back_ground { get { return back_ground_; } }
	
	[SerializeField]
	private SpeedrunResultCtrl prefab_speedrun_result_ctrl_;
	public SpeedrunResultCtrl prefab_speedrun_result_ctrl { get { return prefab_speedrun_result_ctrl_; } }

	[SerializeField]
	private Transform prefab_speedrun_result_adv_;
	public Transform prefab_speedrun_result_adv{ get { return prefab_speedrun_result_adv_; } }
	[SerializeField]
	private TransAnimation adv_figure_parent_;
	public TransAnimation adv_figure_parent { get { return adv_figure_parent_; } }

	[SerializeField]
	private Transform prefab_item_window_;
	public Transform prefab_item_window { get { return prefab_item_window_; } }

	[SerializeField]
	private GameObject prefab_mission_pay_;
	public GameObject prefab_mission_pay { get { return prefab_mission_pay_; } }
	private MissionPayCtrl mission_pay_ctrl_ = null;
	public MissionPayCtrl mission_pay_ctrl { get { return mission_pay_ctrl_; } set { mission_pay_ctrl_ = value; } }

	/// <summary>
	/// The tags are created here, so any pool spawn under them needs this Start to have run first.
	/// </summary>
	void Start () {
		GameSystem game_system = GameSystem.instance;
  	game_system.pool_system.CreateTag( "SpeedrunResult" );
  	game_system.pool_system.CreateTag( "Adventure" );
  	game_system.pool_system.CreateTag( "Menu" );
  }
}
