/*
 * Holds the result screen's scene references: its controller, the background plate, three plate
 * prefabs and the parents they go under. It also has slots for the plate instances that
 * ArenaResultStateCtrl's play state spawns and assigns. Start registers the "ArenaResult" pool tag
 * that those spawns use and that the end state later despawns.
 */
using UnityEngine;

public class ArenaReslutMain : MenuMainBase
{
	[SerializeField]
	private ArenaResultCtrl arena_result_ctrl_;

	[SerializeField]
	private MenuBackGround bg_plate_;

	[SerializeField] private Transform pvp_info_plate_parent_;
	[SerializeField] private Transform exp_info_plate_parent_;
	[SerializeField] private Transform point_info_plate_parent_;
	/// <summary>
	/// Stays empty until the play state spawns each plate and stores its component here. The same
	/// state later reads these back to close the plates.
	/// </summary>
	private ArenaResultPvpInfoPlate pvp_info_plate_;
	private ResultExpInfoPlate exp_info_plate_;
	private ResultPointInfoPlate point_info_plate_;

	[SerializeField] private ArenaResultPvpInfoPlate prefab_pvp_info_plate_;
	[SerializeField] private ResultExpInfoPlate prefab_exp_info_plate_;
	[SerializeField] private ResultPointInfoPlate prefab_point_info_plate_;

	[SerializeField]
	private Transform back_ground_prefab_;	
	
	public ArenaResultCtrl arena_result_ctrl{ get{ return arena_result_ctrl_;} set{ arena_result_ctrl_ = value;}}
	public MenuBackGround bg_plate{ get{ return bg_plate_;} set{ bg_plate_ = value;}}

	public ResultExpInfoPlate exp_info_plate{ get{ return exp_info_plate_;} set{ exp_info_plate_ = value;}}
	public ResultPointInfoPlate point_info_plate{ get{ return point_info_plate_;} set{ point_info_plate_ = value;}}
	public ArenaResultPvpInfoPlate pvp_info_plate{ get{ return pvp_info_plate_;} set{ pvp_info_plate_ = value;}}
	
	public ArenaResultPvpInfoPlate prefab_pvp_info_plate{get{ return prefab_pvp_info_plate_;}}
	public ResultExpInfoPlate prefab_exp_info_plate{get{ return prefab_exp_info_plate_;}}
	public ResultPointInfoPlate prefab_point_info_plate{get{ return prefab_point_info_plate_;}}

	public Transform pvp_info_plate_parent{get { return pvp_info_plate_parent_;}}
	public Transform exp_info_plate_parent{get { return exp_info_plate_parent_;}}
	public Transform point_info_plate_parent{get { return point_info_plate_parent_;}}

	public Transform back_ground_prefab{ get { return back_ground_prefab_; } }	
	
	/// <summary>
	/// Creates the pool tag that the play state passes to Spawn for all three plates.
	/// </summary>
	protected override void Start () 
	{
		GameSystem game_system = GameSystem.instance;

		game_system.pool_system.CreateTag("ArenaResult");
	}
}
