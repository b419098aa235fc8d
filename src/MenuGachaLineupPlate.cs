/*
 * Shows one gacha lineup entry as a plate. SetPlate has to run first: it stores the entry data,
 * the callback and the shared pool, and writes the name label. SetIcon then spawns a pooled icon
 * from the prefab under the parent and remembers which id it loaded, so repeating the call for the
 * same id does nothing. PushLongTap passes the entry id back through the stored callback.
 */
using UnityEngine;

public class MenuGachaLineupPlate : MenuPrefabBase
{

	public MenuGachaLineupCallBack call_back_;
	
	int loaded_id_;
	private MenuGachaLineupData data_;
 	public MenuGachaLineupData lineup_data_ { get { return data_;} }
	private Transform memoria_icon_;
	[SerializeField] private Transform memoria_prefab_;
	[SerializeField] private Transform memoria_parent_;
	[SerializeField] private UILabel name_text_;
	private PoolSystem pool_;

	public void SetPlate(MenuGachaLineupData data,MenuGachaLineupCallBack in_call_back)
	{
		call_back_ = in_call_back;
		pool_ = GameSystem.instance.pool_system;
		
		data_ = data;

		SetName(data_.name_);
		SetRare (data_.rare_);
	}

	public void SetIcon()
	{
		// A nonzero id that is already loaded keeps the current icon, so no despawn or respawn
		// happens.
		if (data_.id_ != 0 && loaded_id_ == data_.id_) {
			return;
		}

		if (memoria_icon_ != null) {

			pool_.Despawn ("Menu", memoria_icon_);
		}
		
		// An id of 0 leaves loaded_id_ unchanged, so a later call tries the load again.
		if (data_.id_ == 0) {	// 仮決めで0（入る場合は存在しないキャラのコスチュームを作る？）
			Debug.LogWarning ("Costume Data ID is Zero");
			return;
		}

		memoria_icon_ = pool_.Spawn ("Menu", memoria_prefab_, Vector3.zero, Quaternion.identity ,memoria_parent_);

		
		memoria_icon_.localScale = Vector3.one;
		memoria_icon_.localPosition = Vector3.zero;
		
		
		var menu_common_icon = memoria_icon_.GetComponent<MenuCommonIcon> ();
		if (menu_common_icon != null) {
			UserEquipParam user_equip_param = new UserEquipParam ();
			
			user_equip_param.id = data_.id_;
			user_equip_param.instance_id = 0;
			user_equip_param.level = 1;
			user_equip_param.new_flag = false;
			user_equip_param.rare = data_.rare_;
			user_equip_param.rack = 0;
			
			// Shrinks the icon to 65% inside the plate, with unchanged depth scale.
			menu_common_icon.transform.localScale = new Vector3 (0.65f, 0.65f, 1f);
			menu_common_icon.SetIcon (user_equip_param.id);
			
			// LongTap用
			if(menu_common_icon.gameObject.GetComponent<MenuDragScrollView>() == null)
			{
				MenuDragScrollView mdrsv =  menu_common_icon.gameObject.AddComponent<MenuDragScrollView>();
				mdrsv.state_ = ButtonState.Popup;
			}
			
			// 当たり判定削除（長押しのリリース時に対象となる一覧のItemTapに引っかかるので、リリース時に変に入っても正確に反映されないので）
			var collider = menu_common_icon.gameObject.GetComponent<BoxCollider>();
			if(collider != null)
			{
				collider.enabled = false;
			}
			
			
		}
		// Set only after a successful spawn, so the check at the top skips later reloads of this
		// id.
		loaded_id_ = data_.id_;
	}

	private void SetName(string name) {
		name_text_.text = name;
	}

	void SetRare(int rare)
	{
		
		
	}
	
	void PushLongTap()
	{
		Debug.Log("MenuGachaLineupPlate PushLongTap " + data_.id_);
		
		// Throws if SetPlate was never called, because call_back_ is still null.
		call_back_(data_.id_);
	}
	

	


}
