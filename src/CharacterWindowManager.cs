/*
 * Spawns a SkillInformationWindow from the pool under this object on Start and forwards data to
 * it. The data is either a weapon and costume pair, with an optional close callback kept on this
 * object, or an enemy id and level.
 */
using UnityEngine;

public class CharacterWindowManager : MenuPrefabBase {

	public System.Action on_window_closed_ = null;
	public UserEquipParam costume_param_;
	public UserEquipParam weapon_param_;
	public Transform window_prefab_ = null;
	/// <summary>
	/// Assigned only in Start, so either SetWindowData overload must be called after Start has run.
	/// </summary>
	SkillInformationWindow window_ = null;


	void Start () {

		Transform tmp = null;
		PoolSystem ps;
		ps = GameSystem.instance.pool_system;
		tmp = ps.Spawn("Menu",window_prefab_,Vector3.zero,Quaternion.identity,null);
		tmp.transform.parent = transform;
		tmp.transform.localPosition = Vector3.zero;
		tmp.transform.localScale = new Vector3(1,0,1);
		window_ = tmp.GetComponent<SkillInformationWindow>();

	}

	public void SetWindowData(UserEquipParam weapon_param, UserEquipParam costume_param, System.Action on_window_closed = null)
	{
		weapon_param_ = weapon_param;
		costume_param_ = costume_param;
		on_window_closed_ = on_window_closed;
		Debug.Log("SetWindowData");
		window_.Open(weapon_param_, costume_param_);

	}

	public void SetWindowData(int enemy_id,int enemy_lv)
	{
		Debug.Log("SetWindowData");
		window_.Open(enemy_id, enemy_lv);
	}


}
