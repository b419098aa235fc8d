/*
 * Spawns a MenuWindowBase from the pool on Start, offsets it vertically and applies the serialized
 * size and depth; the close button handler forwards to callback_tap.
 */
using UnityEngine;

public class DetailWindow : MonoBehaviour {

	public System.Action callback_tap = null;
	[SerializeField]
	Transform window_base_ = null;
	[SerializeField]
	int window_width_ = 0;
	[SerializeField]
	int window_height_ = 0;
	[SerializeField]
	float window_height_position_ = 0f;
	[SerializeField]
	int window_depth_ = 0;

	public MenuPrefabBase prefab_base_ = null;

	void Start () {

		//ウィンドウを生成
		Transform tmp = null;
		MenuWindowBase mwb = null;
		PoolSystem ps;
		ps = GameSystem.instance.pool_system;
		tmp = ps.Spawn("Menu",window_base_,Vector3.zero,Quaternion.identity,null);
		tmp.parent = transform;
		tmp.localPosition = new Vector3(0,window_height_position_,0);
		tmp.localScale = Vector3.one;
		mwb = tmp.GetComponent<MenuWindowBase>();
		mwb.SetSize(window_width_,window_height_);
		mwb.Depth(window_depth_);

	}
	//ボタンの挙動
	void PushCloseButton()
	{
		// Invoked without a null check, so callback_tap must be assigned before the close button
		// can be pushed.
		callback_tap();
	}



}
