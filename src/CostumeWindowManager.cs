/*
 * Lazily spawns an EquipDetailWindow under this object and opens it for an owned equipment entry
 * or for a dictionary costume, passing the callback stored by SetCallBack.
 */
using UnityEngine;

public class CostumeWindowManager : MenuPrefabBase {

	public EquipDetailWindow window_ = null;
	public Transform window_prefab_ = null;

	public System.Action call_back_ = null;

	public void Start () {
		
		if(window_ == null)
		{
			Transform tmp = null;
			PoolSystem ps;
			ps = GameSystem.instance.pool_system;
			tmp = ps.Spawn("Menu",window_prefab_,Vector3.zero,Quaternion.identity,this.transform);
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
		// Calling Start here makes sure the window exists even if data arrives before Unity's own
		// Start; once window_ is set, Start does nothing.
		Start();
		window_.Open(param,null,call_back_);
	}


	//コスチュームウィンドウ閲覧用
	public void SetWindowData(DictionaryCostume costume)
	{
		Start();
		
		if(window_ != null)
		{
			// Only id and rare are filled from the costume; every other field keeps its default.
			UserEquipParam param = new UserEquipParam();
			param.id = costume.weapon_id;
			param.rare = costume.rare;
			window_.Open(param,null,call_back_);
		}
	}


}
