//
//
//
using UnityEngine;


/// <summary>
/// Holds an Inspector reference to a ClearCacheSceneCtrl and exposes it read-only. Its Awake and
/// Start are empty.
/// </summary>
public class ClearCacheMain : MonoBehaviour {
	[SerializeField]
	private ClearCacheSceneCtrl	clear_cache_scene_ctrl_;
	public ClearCacheSceneCtrl clear_cache_scene_ctrl{
		get{return clear_cache_scene_ctrl_;}
	}
	// =========================================================
	// method
	// =========================================================
	void Awake(){
	}

	void Start () {
	}
}
