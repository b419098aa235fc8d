/*
 * Base for the speedrun menu windows. Each subclass's Start calls the base Start, which spawns the
 * window frame into the "SpeedrunTop" pool under this object and applies the configured offset,
 * size and depth.
 */
using UnityEngine;

public class SpeedrunWindowBase : MenuPrefabBase {
	[SerializeField]
	protected Transform base_window_prefab_;
	[SerializeField]
	protected int window_height_init_;
	[SerializeField]
	protected int window_width_;
	[SerializeField]
	protected int window_height_;
	[SerializeField]
	protected int depth_;

	protected MenuWindowBase base_window_;

	/*************************************************************
		継承関数
		各クラス内でのStart()関数はwindowの出現位置を調整するために用意している
	**************************************************************/
	// 各ウィンドウの表示位置関係はここで調整する

	virtual public void Start(){
		Transform clone = null; 
		clone = GameSystem.instance.pool_system.Spawn("SpeedrunTop", base_window_prefab_, Vector3.zero, Quaternion.identity, null);
		// Reparented after spawning, and only then are local position and scale set, because
		// assigning Transform.parent keeps the world position rather than the local one.
		clone.parent = gameObject.transform;
		clone.localPosition = new Vector3(0, window_height_init_, 0);
		clone.localScale = Vector3.one;

		base_window_ = clone.GetComponent<MenuWindowBase>();
		base_window_.SetSize(window_width_,window_height_);
		
		base_window_.Depth(depth_);
	}
}
