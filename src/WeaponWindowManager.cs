using UnityEngine;

/// <summary>
/// Holder of a weapon's detail window: spawns the window under itself, shows a weapon in it, and despawns it again.
/// </summary>
public class WeaponWindowManager : MenuPrefabBase {

	public EquipDetailWindow window_ = null;
	public Transform window_prefab_ = null;

	public System.Action call_back_ = null;

	public void Start () {

		// Spawns only while no window is held, so callers may call Start before SetWindowData.
		if(window_ == null)
		{
			PoolSystem ps = GameSystem.instance.pool_system;
			Transform tmp = ps.Spawn("Menu",window_prefab_,Vector3.zero,Quaternion.identity,this.transform);
			tmp.transform.parent = transform;
			tmp.transform.localPosition = new Vector3(0,0,0);
			tmp.transform.localScale = Vector3.zero;
			window_ = tmp.GetComponent<EquipDetailWindow>();
		}
	}

	public void SetCallBack(System.Action in_call_back) {
		call_back_ = in_call_back;
	}

	public void SetWindowData(UserEquipParam param)
	{
		window_.Open(param,null,call_back_);
	}

	//武器ウィンドウ閲覧用
	public void SetWindowData(DictionaryWeapon weapon)
	{
		Start();

		if(window_ != null)
		{
			UserEquipParam param = new UserEquipParam();
			param.id = weapon.weapon_id;
			param.rare = weapon.rare;
			window_.Open(param,null,call_back_);
		}
	}

	/// <summary>
	/// Returns the window to the pool; the next Start spawns a new one.
	/// </summary>
	public void DeSpawnWindow()
	{
		if(window_ != null)
		{
			GameSystem.instance.pool_system.Despawn("Menu",window_.transform,0);
			window_ = null;
		}
	}
}
