/*
 * Scene-level holder for the boss arena result screen: the result controller, the exp and point
 * plate prefabs with their parent transforms, and the plates spawned from them, all read by
 * BossArenaResultStateCtrl. On Start it registers the ArenaResult pool tag that those plates are
 * spawned under.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossArenaReslutMain : MenuMainBase {
	[SerializeField]
	BossArenaResultCtrl boss_arena_result_ctrl_ = null;
	public BossArenaResultCtrl boss_arena_result_ctrl { set { boss_arena_result_ctrl_ = value; } get { return boss_arena_result_ctrl_; } }

	[SerializeField]
	Transform exp_info_plate_parent_ = null;
	[SerializeField]
	Transform point_info_plate_parent_ = null;

	/// <summary>
	/// Set by the play state after spawning; later code reads them back to get the ExpResultCtrl
	/// and PointResultCtrl it closes.
	/// </summary>
	ResultExpInfoPlate exp_info_plate_ = null;
	ResultPointInfoPlate point_info_plate_ = null;

	public ResultExpInfoPlate exp_info_plate { set { exp_info_plate_ = value; } get { return exp_info_plate_; } }
	public ResultPointInfoPlate point_info_plate { set { point_info_plate_ = value; } get { return point_info_plate_; } }

	[SerializeField]
	ResultExpInfoPlate prefab_exp_info_plate_ = null;
	public ResultExpInfoPlate prefab_exp_info_plate { get { return prefab_exp_info_plate_; } }

	[SerializeField]
	ResultPointInfoPlate prefab_point_info_plate_ = null;
	public ResultPointInfoPlate prefab_point_info_plate { get { return prefab_point_info_plate_; } }

	public Transform exp_info_plate_parent { get { return exp_info_plate_parent_; } }
	public Transform point_info_plate_parent { get { return point_info_plate_parent_; } }

	[SerializeField]
	Transform back_ground_prefab_ = null;
	public Transform back_ground_prefab { get { return back_ground_prefab_; } }

	protected override void Start () {
		GameSystem game_system = GameSystem.instance;
		// This tag must exist before the play state spawns plates under it; the end state despawns
		// it.
		game_system.pool_system.CreateTag( "ArenaResult" );
	}
}
